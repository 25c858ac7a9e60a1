/*
 * Counts down from a set duration measured against Time.time, optionally writing the remaining
 * time after a label's original text. setStartTime and setTimerState(true) arm it, and doCountdown
 * must then be called repeatedly; on reaching zero it turns itself off, restores the label and
 * invokes the callback with 0.
 */
using UnityEngine;

[System.Serializable]
public class CountdownTimer
{
	public bool m_CanDisplayFraction = true;

	private	bool				isTimerActive ;
	private Boo.Lang.ICallable	callbackFunc ;
	private	float				remainsTime ;
	private	float				startTime ;
	private	float				timeLeft ;
	private	float				restTime ;
	
	private GUIText displayText;
	private string strText;

	public virtual float getRemainingTime() {
		return timeLeft ;
	}
	
	public virtual bool getTimerState() {
		return isTimerActive ;
	}
	
	/// <summary>
	/// Anything not already an ICallable is coerced through the Boo runtime before being stored.
	/// </summary>
	public virtual void setTimerDoneCallbackFunc( object timeDoneFunc ) {
		object func = timeDoneFunc ;
		if ( !(timeDoneFunc is Boo.Lang.ICallable) )
			func = Boo.Lang.Runtime.RuntimeServices.Coerce( func, typeof(Boo.Lang.ICallable) ) ;
		callbackFunc = (Boo.Lang.ICallable)func ;
	}
	
	public virtual void setTimerState( bool timerEnable ) {
		isTimerActive = timerEnable ;
	}
	
	public virtual void setStartTime( float time ) {
		remainsTime = time ;
		startTime = Time.time ;
	}
	
	public virtual void setGUIText(GUIText guiText)
	{
		if (guiText != null) 
		{
			displayText = guiText;
			// The label's current text becomes the fixed prefix for every later update.
			strText = guiText.text;
		}
	}
	
	public virtual void initGUIText(GUIText guiText)
	{
		if (guiText != null)
			guiText.text = strText;
	}
	
	public virtual void doCountdown() {
		if ( isTimerActive )
		{
			// A duration of 0 leaves the timer idle even while active, so the callback never
			// fires.
			if ( remainsTime != 0 ) 
			{
				
				restTime = Time.time - startTime ;
				timeLeft = remainsTime - restTime ;
				// Clamping makes the exact zero check below reachable.
				timeLeft = Mathf.Max( 0, timeLeft ) ;
				if ((bool)displayText) 
						displayText.text = strText + outReadableTime( timeLeft ) ;
				if ( timeLeft == 0 )
				{
					isTimerActive = false ;
					if ((bool)displayText) 
						displayText.text = strText;
					
					if ( callbackFunc != null ) callbackFunc.Call( new object[] { 0 } ) ;
				}
			}
		}
	}
	
	private string outReadableTime( float time_fp ) {
		int milliSeconds = 0;
		int	minutes ;                   /* compute minutes */
		int	seconds ;                   /* compute seconds */
		int	rest;
		int	time_temp;
		string strReturenTime = null;
		
		time_temp = (int)time_fp ;
		minutes = time_temp / 60;
		seconds = time_temp % 60;
		
		
		// The fraction is the hundredths left in the current second: after 2.5 s elapsed of 10,
		// 7.5 remain, seconds is 7 and rest is 100 - 50 = 50, shown as 07:50.
		if (time_fp > 0)
			rest = (int) (100 - (restTime * 100 % 100));
		else
			rest = (int) milliSeconds;

	    if (m_CanDisplayFraction)
		    strReturenTime = string.Format("{0:00}:{1:00}",seconds,rest); 
		else
		    strReturenTime = string.Format("{0:00}",seconds);
			
		return (strReturenTime) ;
	}
	
}
