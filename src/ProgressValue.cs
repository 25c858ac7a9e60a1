/*
 * Shows an integer progressValue out of maxValue on a UISlider, refreshed every frame while
 * isActive, and messages target once the bar is full, or empty when decreasing. SetEffectValue
 * adds a half-second preview: the effect sprite shows the new fraction first, then the slider
 * catches up and the sprite is cleared. Unlike ProgressCircle, the bar follows a value set from
 * outside rather than elapsed time.
 */
using UnityEngine;

[System.Serializable]
public class ProgressValue : MonoBehaviour
{
    public GameObject target;
    public string functionName = "TimerDone";
    public GameObject progressUI;			//get UISlider component
    public bool isActive;					//control UISlider
    public bool isIncrease;					//UISlider direction
    /// <summary>
    /// Denominator of the bar fraction in Update, SetEffectValue and GetRemainValue.
    /// </summary>
    public int maxValue = 100;				//max value to be use as progress percent
    public int progressValue;				//current progress value
    public UISprite effectBar;				//effect time bar
	private bool isEffect = false;			//effect is currently played
	private float effectTime = 0;			//time for effect is already played
    private UISlider progressBar;
    private float initValue = 1;
    private bool isStart = false;
    private bool isEnd = false;

    public virtual void Start()
    {
		if(target == null) target = transform.parent.gameObject;				//set game object to send message back after progress end
		if(progressUI == null) progressUI = this.gameObject;					//if progressUI not set, use default target
		// The starting value follows the direction: an increasing bar starts empty and a
		// decreasing one full.
		if(isIncrease) initValue = 0;
		else initValue = 1;
		
		SetActiveProgressUI(isActive);
		
		if(isActive)
		{
			progressBar = (UISlider)progressUI.GetComponentInChildren(typeof(UISlider));
			if(progressBar==null) return;
			SetValue(initValue);
		}
	}

	public virtual void Update ()
	{
		if(isActive)
		{
			if(progressBar==null) progressBar = (UISlider)progressUI.GetComponentInChildren(typeof(UISlider));
			if(progressBar==null) return;
			float barValue = 0.0f;
			
			if(isEffect)
			{
				effectTime += Time.deltaTime;
				if(effectTime>=0.5f)
				{
					// Example: maxValue 100 and progressValue 40 set the slider to 0.4; this
					// branch ignores isIncrease and checks only for a full bar.
					barValue = (float)progressValue/maxValue;
					SetValue(barValue);
					if(progressBar.sliderValue==1)
					{
						isActive = false;
						isEnd = true;
						Send();
					}
					if(effectBar != null) effectBar.fillAmount=0;
					isEffect = false;
					effectTime = 0;
				}
			}
			else
			{
				// Example: decreasing with progressValue 25 of 100 gives 1 - 0.25 = 0.75.
				if(isIncrease) barValue = (float)progressValue/maxValue;
				else		 		barValue = 1-((float)progressValue/maxValue);
				
				SetValue(barValue);
				
				if(isIncrease)
				{
					if(progressBar.sliderValue==1)
					{
						isActive = false;
						isEnd = true;
						Send();
					}
				}
				else
				{
					if(progressBar.sliderValue==0)
					{
						isActive = false;
						isEnd = true;
						Send();
					}
				}
			}
		}
	}

	/// <summary>
	/// The Init overloads set the progress and the start and end flags only; isActive, and so
	/// whether Update runs, is unchanged.
	/// </summary>
	public virtual void Init()
	{
		progressValue = 0;
		isStart = false;
		isEnd = false;
	}

	public virtual void Init(bool _start, bool _end)
	{
		progressValue = 0;
		isStart = _start;
		isEnd = _end;
	}

	public virtual void Init(bool _start, bool _end, int _max)
	{
		progressValue = 0;
		maxValue = _max;
		isStart = _start;
		isEnd = _end;
	}

	public virtual void Init(bool _start, bool _end, int _init, int _max)
	{
		isStart = _start;
		isEnd = _end;
		progressValue = _init;
		maxValue = _max;
	}

	public virtual void SetProgressValue(int _value)
	{
		progressValue = _value;
	}

	public virtual void SetEffectValue(int _value)
	{
		// Values at or above maxValue skip the effect, are not clamped, and are shown by the
		// normal branch on the next frame.
		if(_value >= maxValue)
		{
			progressValue = _value;
		}
		else
		{
			progressValue = _value;
			
			float barValue = (float)_value;
			
			if(effectBar != null) effectBar.fillAmount=barValue/maxValue;
			
			isEffect = true;
			effectTime = 0;
		}
	}

	public virtual void SetValue(float _value)
	{
		if(progressBar!=null) progressBar.sliderValue = _value;
	}

	public virtual float GetValue()
	{
		if(progressBar!=null) return progressBar.sliderValue; else return 0;
	}

	public virtual int GetRemainValue()
	{
		float barValue = 0.0f;
		
		if (progressBar!=null) barValue = progressBar.sliderValue;
		
		if(isIncrease) barValue = 1-barValue;
		
		// Truncates: increasing with the slider at 0.374 and maxValue 100 gives (int)62.6 = 62.
		return (int)(barValue*maxValue);
	}

	public virtual bool GetActiveProgressUI()
	{
		return progressUI.activeSelf;
	}

	public virtual void SetActiveProgressUI(bool _isActive)
	{
		if(progressUI)
		{
			progressUI.SetActive(_isActive);
			isActive = _isActive;
		}
	}

	public virtual bool GetProgressPauseState()
	{
		return isActive;
	}

	/// <summary>
	/// Changes isActive without hiding or showing progressUI, unlike SetActiveProgressUI.
	/// </summary>
	public virtual void SetProgressPauseState(bool isPause)
	{
		isActive = isPause;
	}

	public virtual bool GetStartValue()
	{
		return isStart;
	}

	public virtual bool GetEndValue()
	{
		return isEnd;
	}

	public virtual void Send()
	{
		if(string.IsNullOrEmpty(functionName)) return;
		if(target==null) target = this.gameObject;
		target.SendMessage(functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
	}

	// Run
	public virtual void Main(){}
}
