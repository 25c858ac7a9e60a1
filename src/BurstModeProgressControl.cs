/*
 * Counts down a burst started by startProgress, showing the remaining share on a slider and
 * messaging a target when time runs out.
 */
using UnityEngine;

[System.Serializable]
public class BurstModeProgressControl : MonoBehaviour
{
	public float burstTime;
	public UISlider progressbar;

	public GameObject target;
	public string functionName;

    private float currentTime;

    public virtual void Start()
    {
    }

	public virtual void Update()
    {
        // A zero burstTime means idle. Expiry does not clear burstTime, so Send repeats each frame
        // until startProgress or OnDisable resets it.
        if(burstTime > 0)
        {
            currentTime += Time.deltaTime;

            if (progressbar != null) {

                if(currentTime >= burstTime)
                {
                    progressbar.sliderValue = 0;
                    Send();
                }
                else
                    progressbar.sliderValue = 1 - currentTime / burstTime;
            }
        }
	}

	public virtual void OnDisable()
    {
        burstTime = 0;
		progressbar.sliderValue = 0;
	}

	public virtual void startProgress(float time)
    {
		burstTime = time;
        currentTime = 0;
	}

    public virtual float GetProgressValue()
    {
        return progressbar.sliderValue;    
    }

	
	public virtual void Send()
    {
		if(string.IsNullOrEmpty(functionName) || target == null)
			return;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
