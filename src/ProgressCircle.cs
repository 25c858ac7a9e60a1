/*
 * Drives a UISlider as a countdown or count-up timer and, when it finishes, plays a blinking
 * warning and messages a target object. Start finds the slider under progressUI and shows the
 * initial value. One of the Init overloads then sets the duration and the start flag, and Update
 * advances elapsed time only while both isStart and isActive are true. On completion Send calls
 * functionName on target with this object as the argument. The warning sequence runs on later
 * frames because isActive is then false and isEnd is true. ProgressController uses the Init
 * overload that takes a UI object and an id.
 */
using UnityEngine;

[System.Serializable]
public class ProgressCircle : MonoBehaviour
{
    public GameObject target;
    public string functionName = "TimerDone";
    public GameObject progressUI;			//get UISlider component
    public bool isActive;					//control UISlider
    
    public float initValue = 1;				//initial value for UISlider
    public bool isIncrease; 				//UISlider direction
    public float durationTime=10;			//time to display until be destroyed
    
    public GameObject powerDashProgressWarningOn;
    public GameObject powerDashProgressWarningOff;

    private UISlider progressBar;
    private int itemID;
    private bool isStart = false;
    private bool isEnd = false;
    private float progressTime = 0;			//use for calculate slider progress, compare with duration_time
    private float warningTime = 0;
    /// <summary>
    /// Blink phase after the end: 0 waits one second, then 1 and 2 alternate every 0.1 seconds.
    /// </summary>
    private int warningState = 0;

    public virtual void Start()
    {
		if(target == null) target = transform.parent.gameObject;			//set game object to send message back after progress end
		if(progressUI == null) progressUI = this.gameObject;				//if progressUI not set, use default target
		
		SetProgressActiveState(isActive);
		
		if(isActive)
		{
			// Searched here only when active at start; Update repeats the search on later frames
			// if the slider was not found or the bar was activated afterwards.
			progressBar = (UISlider)progressUI.GetComponentInChildren(typeof(UISlider));
			if(progressBar==null) return;
			SetValue(initValue);
		}
	}

	public virtual void Update ()
	{
		if(isStart && isActive)
		{
			if(progressBar==null) progressBar = (UISlider)progressUI.GetComponentInChildren(typeof(UISlider));
			if(progressBar==null) return;
			float barValue = 0.0f;
			
			progressTime += Time.deltaTime;
			// Example: durationTime 10, decreasing, after 2.5 seconds progressTime is 2.5 and the
			// bar is set to 1 - 0.25 = 0.75.
			if(isIncrease)	barValue = progressTime / durationTime;
			else		 	barValue = 1-(progressTime / durationTime);
			
			SetValue(barValue);
			
			if(isIncrease)
			{
				// The finish check reads the slider back rather than barValue, so it fires only
				// when the slider reports exactly 1, or exactly 0 when decreasing.
				if(progressBar.sliderValue==1)
				{
					// Clearing isActive stops further progress and, from the next frame, moves
					// Update into the warning branch.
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
		else
		{
			// Entered whenever the timer is not both started and active, so a paused timer does
			// nothing unless isEnd is set.
			if(isEnd)
			{
				warningTime += Time.deltaTime;
				if(warningState == 0)
				{
					if(warningTime >= 1)
					{
						warningState = 1;
						warningTime = 0;
						// Net effect: the bar disappears a second after finishing, and WarningOn
						// stays shown while WarningOff is switched on and off every 0.1 seconds.
						if(progressUI != null) progressUI.SetActive(false);							//1. hide progress ui
						if(powerDashProgressWarningOn != null) powerDashProgressWarningOn.SetActive(true);	//2. show warning1 ui
						
					}
				}
				else if(warningState == 1)
				{
					if(warningTime >= 0.1f)
					{
						warningState = 2;
						warningTime = 0;
						if(powerDashProgressWarningOff != null) powerDashProgressWarningOff.SetActive(true);	//3. show warning2 ui
					}
				}
				else
				{
					if(warningTime >= 0.1f)
					{
						warningState = 1;
						warningTime = 0;
						
						if(powerDashProgressWarningOff != null) powerDashProgressWarningOff.SetActive(false);//4. hide warning2 ui
					}
				}
			}
		}
	}

	/// <summary>
	/// Each Init overload zeroes the warning state and hides both warning objects so a reused timer
	/// stops blinking; they differ in which of start, end, duration and elapsed time they also set.
	/// </summary>
	public virtual void Init()
	{
		progressTime = 0;
		isStart = false;
		isEnd = false;
		warningTime = 0;
		warningState = 0;
		
		if(powerDashProgressWarningOn != null) powerDashProgressWarningOn.SetActive(false);							
		if(powerDashProgressWarningOff != null) powerDashProgressWarningOff.SetActive(false);
	}

	public virtual void Init(bool _start, bool _end)
	{
		progressTime = 0;
		isStart = _start;
		isEnd = _end;
		warningTime = 0;
		warningState = 0;
		
		if(powerDashProgressWarningOn != null) powerDashProgressWarningOn.SetActive(false);							
		if(powerDashProgressWarningOff != null) powerDashProgressWarningOff.SetActive(false);
	}

	public virtual void Init(bool _start, bool _end, float _time)
	{
		progressTime = 0;
		durationTime = _time;
		isStart = _start;
		isEnd = _end;
		warningTime = 0;
		warningState = 0;
		
		if(powerDashProgressWarningOn != null) powerDashProgressWarningOn.SetActive(false);							
		if(powerDashProgressWarningOff != null) powerDashProgressWarningOff.SetActive(false);
	}

	public virtual void Init(bool _start, bool _end, float _time, float _initValue)
	{
		isStart = _start;
		isEnd = _end;
		durationTime = _time;
		// _initValue is taken as seconds already elapsed, not as a slider fraction; with
		// durationTime 10 and 4 the bar starts at 0.4 along its direction.
		progressTime = _initValue;
		warningTime = 0;
		warningState = 0;
		
		if(powerDashProgressWarningOn != null) powerDashProgressWarningOn.SetActive(false);							
		if(powerDashProgressWarningOff != null) powerDashProgressWarningOff.SetActive(false);
	}

	/// <summary>
	/// The slider is looked up immediately so SetValue works before Start; isEnd is left unchanged
	/// by this overload.
	/// </summary>
	public virtual void Init(GameObject _uiObject, int _id, float _value, float _time, bool _start)
	{
		progressUI = _uiObject;
		if(progressUI==null) progressUI = this.gameObject;
		progressBar = (UISlider)progressUI.GetComponentInChildren(typeof(UISlider));
		
		itemID = _id;
		initValue = _value;
		durationTime = _time;
		progressTime = 0;
		warningTime = 0;
		warningState = 0;
		
		if(powerDashProgressWarningOn != null) powerDashProgressWarningOn.SetActive(false);			
		if(powerDashProgressWarningOff != null) powerDashProgressWarningOff.SetActive(false);	
		
		// An initial value of exactly 1 makes the bar drain from full; any other value makes it
		// fill.
		if(_value==1) isIncrease = false;
		else isIncrease = true;
		isStart = _start;
	}		

	/// <summary>
	/// Restarts elapsed time without touching isStart, isEnd or the duration; UpdateItemInfo sets
	/// the new duration before calling it.
	/// </summary>
	public virtual void ResetTime()
	{
		progressTime = 0;
		warningTime = 0;
		warningState = 0;
		
		if(powerDashProgressWarningOn != null) powerDashProgressWarningOn.SetActive(false);			
		if(powerDashProgressWarningOff != null) powerDashProgressWarningOff.SetActive(false);	
	}

	public virtual void SetValue(float _value)
	{
		if(progressBar!=null) progressBar.sliderValue = _value;
	}

	public virtual float GetValue()
	{
		if(progressBar!=null) return progressBar.sliderValue; else return 0;
	}

	public virtual float GetRemainTime()
	{
		float barValue = 0.0f;
		
		// Without a slider the remaining fraction counts as 0 for a decreasing bar and 1 for an
		// increasing one.
		if (progressBar!=null) barValue = progressBar.sliderValue;
		
		if(isIncrease) barValue = 1-barValue;
		
		// Example: durationTime 10 with the slider at 0.75 decreasing, or at 0.25 increasing,
		// gives 7.5 seconds.
		return barValue*durationTime;
	}

	public virtual bool GetProgressActiveState()
	{
		return progressUI.activeSelf;
	}

	/// <summary>
	/// Does nothing when progressUI is null, so isActive then keeps its old value.
	/// </summary>
	public virtual void SetProgressActiveState(bool _isActive)
	{
		if(progressUI)
		{
			progressUI.SetActive(_isActive);
			isActive = _isActive;
		}
	}

	public virtual bool GetProgressState()
	{
		return isStart;
	}

	public virtual void SetProgressState(bool isPause) //isPause is used as isStart
	{
		isStart = isPause;
	}

	public virtual bool GetStartValue()
	{
		return isStart;
	}

	public virtual bool GetEndValue()
	{
		return isEnd;
	}

	public virtual int GetItemID()
	{
		return itemID;
	}

	public virtual void Send()
	{
		if(string.IsNullOrEmpty(functionName)) return;
		if(target==null) target = this.gameObject;
		// DontRequireReceiver means no error is raised when nothing on the target handles the
		// message.
		target.SendMessage(functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
	}

	// Run
	public virtual void Main(){}
}
