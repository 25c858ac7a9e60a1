/*
 * Mirrors the daily and bonus mission state onto pause-screen widgets each time this component is
 * enabled. OnEnable runs both refreshes, and each one looks up MissionManager on missionObject and
 * quietly stops if either is missing. Day missions copy the sprite name and tint of six manager
 * sprites, indices 0 to 5, into the six local slots. Bonus missions pull mission info for indices
 * 1 to 3 and write the description, a "done / goal" label and a fill ratio into the matching row.
 */
using UnityEngine;

// 일시정지시 보여지는 데일리 미션
// 보너스 미션

[System.Serializable]
public class MissionPauseInfo : MonoBehaviour 
{	
	// UI
	public GameObject missionObject;
		
	/// <summary>
	/// Six day-mission slots, filled by SetDayMissionCharacter for indices 0 to 5 in declaration
	/// order.
	/// </summary>
	public UISprite dayMissionChar01;
	public UISprite dayMissionChar02;
	public UISprite dayMissionChar03;
	public UISprite dayMissionChar04;	
	public UISprite dayMissionChar05;
	public UISprite dayMissionChar06;
	
	/// <summary>
	/// Bonus rows are numbered from 1, matching the 1-based indices passed by BonusMissionInfo.
	/// </summary>
	public UILabel 	labelBonusMissionTitle_01;
	public UILabel 	labelBonusMissionComplete_01;
	public UISlider progressBonusMission_01;
	
	public UILabel 	labelBonusMissionTitle_02;
	public UILabel 	labelBonusMissionComplete_02;
	public UISlider progressBonusMission_02;
	
	public UILabel 	labelBonusMissionTitle_03;
	public UILabel 	labelBonusMissionComplete_03;
	public UISlider progressBonusMission_03;
	
	
	/// <summary>
	/// Runs each time the pause panel becomes active, so the widgets show the mission values
	/// current at that moment.
	/// </summary>
	public virtual void OnEnable()
	{	
		DayMissionInfo();
		BonusMissionInfo();
	}
	
	public virtual void DayMissionInfo()
	{
		if(missionObject == null)
			return;
			
		MissionManager missionManager = (MissionManager)missionObject.GetComponent(typeof(MissionManager));
		if(missionManager == null)
			return;
		
		// A null sprite from the manager leaves that slot showing whatever it displayed before.
		for(int i=0; i<6; i++)
		{
		   UISprite charSprite = missionManager.GetDayMissionSprite(i);
		   if(charSprite != null)
		   		SetDayMissionCharacter(i, charSprite);
		}
	}
	
	public virtual void BonusMissionInfo()
	{		
		if(missionObject == null)
			return;
		
		MissionManager missionManager = (MissionManager)missionObject.GetComponent(typeof(MissionManager));
		if(missionManager == null)
			return;
			
		// Bonus missions are read from index 1 up to 3, not from 0.
		for(int i=1; i<4; i++)
		{
			ComMissionValue missionInfo = missionManager.GetSubMissionInfo(i);
			if(missionInfo != null)
				SetBonusMission(i, missionInfo);		
		}
	}
	
	
	/// <summary>
	/// Copies only the look (atlas sprite name and tint) onto the local slot; the manager's sprite
	/// object is never reparented. An index outside 0 to 5 matches no case and changes nothing.
	/// </summary>
	public virtual void SetDayMissionCharacter(int index, UISprite sprite)
	{
		if(sprite == null)
			return;
		
		string spriteName = sprite.spriteName;
		Color spriteColor = sprite.color;
		
		UISprite charSprite = null;
		
		switch(index)
		{
		  case 0:
		    charSprite = dayMissionChar01;
		    break;
		  case 1:
		    charSprite = dayMissionChar02;
		    break;
		  case 2:
		    charSprite = dayMissionChar03;
		    break;
		  case 3:
		    charSprite = dayMissionChar04;
		    break;
		  case 4:
		    charSprite = dayMissionChar05;
		    break;
		  case 5:
		    charSprite = dayMissionChar06;
		    break;		    		  
		}
		
		if(charSprite != null)
		{
			charSprite.spriteName = spriteName;
			charSprite.color = spriteColor;
		}
	}
	
	public virtual void SetBonusMission(int index, ComMissionValue missionInfo)
	{
		if(missionInfo == null)
			return;
		
		// The "{0:0}" format rounds to a whole number, so a complete value of 2.6 against a goal
		// of 5 shows as "3 / 5".
		string progressText = string.Format("{0:0}", missionInfo.completeValue) + " / " + string.Format("{0:0}", missionInfo.missionValue);	
		// The slider fill is the ratio of the two values; for 2.6 of 5 that gives 0.52.
		float  progressValue = missionInfo.completeValue / missionInfo.missionValue;
		
		// An index outside 1 to 3 updates no row.
		switch(index)
		{
		  case 1:
		    labelBonusMissionTitle_01.text = 	missionInfo.missionExplain;
		    labelBonusMissionComplete_01.text = progressText;
		    progressBonusMission_01.sliderValue = progressValue;
		    break;
		  case 2:
		  	labelBonusMissionTitle_02.text = 		missionInfo.missionExplain;
		    labelBonusMissionComplete_02.text = 	progressText;
		    progressBonusMission_02.sliderValue = 	progressValue;
		    break;
		  case 3:
		  	labelBonusMissionTitle_03.text = 		missionInfo.missionExplain;
		    labelBonusMissionComplete_03.text = 	progressText;
		    progressBonusMission_03.sliderValue = 	progressValue;
		    break;
		}		
	}
}
