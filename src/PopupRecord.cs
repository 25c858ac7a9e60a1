/*
 * Fills a record popup with the user's best and cumulative stats each time it becomes active.
 * OnEnable calls displayRecord, which reads ComData.user and writes formatted values into
 * whichever labels are assigned, and the confirm button hands control back to the main controller.
 */
using UnityEngine;
using System;

[Serializable]
public class PopupRecord : MonoBehaviour
{
 	#region members
	
	/// <summary>
	/// Best single-run values; each label is optional and is left untouched when unassigned.
	/// </summary>
	public UILabel	labelHighRunScore;
	public UILabel	labelHighDestroyScore;
	public UILabel	labelHighDistance;
	public UILabel	labelHighGold;
	public UILabel	labelHighExp;
	public UILabel	labelHighScore;

	/// <summary>
	/// Cumulative values across all runs.
	/// </summary>
	public UILabel	labelTotalRun;
	public UILabel	labelTotalTime;
	public UILabel	labelTotalGold;
	public UILabel	labelTotalDestroy;
	
	#endregion
	
	
	#region monobihaviour methods
	
	public virtual void  Awake (){
		
	}
	
	// Use this for initialization
	public virtual void  Start (){
		
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	
	#endregion
	
	#region public methods
	
	/// <summary>
	/// Runs on every activation, so reopening the popup shows current values without extra calls.
	/// </summary>
	public virtual void OnEnable()
	{
		displayRecord();
	}
	
	#endregion
	
	#region private methods
	
	void displayRecord()
	{
		// With no loaded user nothing is written and the labels keep their prior text.
		if( ComData.user == null)	return;
	
		// Counts use "{0:#,0}", which groups thousands with the current culture's separator, e.g.
		// 1234567 becomes 1,234,567, and zero prints as 0.
		UserInfo userInfo = ComData.user;		
		
		// high score
		if( labelHighRunScore != null)
			labelHighRunScore.text = string.Format("{0:#,0}", userInfo.highRunScore);
		
		if( labelHighDestroyScore != null)
			labelHighDestroyScore.text = string.Format("{0:#,0}", userInfo.highDestroyScore);
		
		// Distance gets an "m" suffix after grouping, e.g. 2500 shows as 2,500m.
		if( labelHighDistance != null)
			labelHighDistance.text = string.Format("{0:#,0}", userInfo.highDistance) + "m";
	
		if( labelHighGold != null)
			labelHighGold.text = string.Format("{0:#,0}", userInfo.highGetGold);
		
		if( labelHighExp != null)
			labelHighExp.text = string.Format("{0:#,0}", userInfo.highExp);
		
		if( labelHighScore != null)
			labelHighScore.text = string.Format("{0:#,0}", userInfo.highScore);
		
		// total
		if( labelTotalRun != null)
			labelTotalRun.text = string.Format("{0:#,0}", userInfo.totalRun);
		
		if( labelTotalTime != null)
		{
			// totalRunTime is split by integer division, dropping leftover seconds: 7385 gives 123
			// minutes, which is 2 hours and 3 minutes.
			int minITime = userInfo.totalRunTime/60;
			int hourTime = minITime/60;
			int min = minITime%60;
			
			// The hour part appears only from 60 minutes up; below that only minutes show, so 59
			// seconds displays as 0 minutes.
			if( hourTime > 0)
			{				
				// ComData.isKoreaVersion picks Korean or English unit words in both branches.
				if( ComData.isKoreaVersion == true)
					labelTotalTime.text = hourTime + "시간 " + min + "분";
				else
					labelTotalTime.text = hourTime + "Hour " + min + "Min";
			}
			else
			{
				if( ComData.isKoreaVersion == true)
					labelTotalTime.text = "" + min + "분";
				else
					labelTotalTime.text = "" + min + "Min";
			}
		}
		
		if( labelTotalGold != null)
			labelTotalGold.text = string.Format("{0:#,0}", userInfo.totalGetGold);
		
		if( labelTotalDestroy != null)
			labelTotalDestroy.text = string.Format("{0:#,0}", userInfo.totalDestroy);		
	}
	
	#endregion
	
	#region popup event handle
	
	/// <summary>
	/// Closing is delegated; with no main controller the click does nothing.
	/// </summary>
	public virtual void OnRecordPopupConfirmClick()
	{
		if( uiMainController.mainController != null)
			uiMainController.mainController.OnRecordPopupConfirmClick();	
	}
		
	#endregion
}
