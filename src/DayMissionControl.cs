/*
 * Drives the day-mission panel from the shared ComData.dayMissionInfo: six letter icons, the
 * reward, and a countdown to midnight. OnEnable draws the panel, and Update refreshes the
 * countdown every frame. Once the stored mission date stops matching today, the countdown shows
 * zero and displayInfo reloads, which rolls the mission over to the new day.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DayMissionControl : MonoBehaviour
{
	/// <summary>
	/// Six letter slots in order. Slot n is lit once the completion index reaches n and dimmed
	/// before that. All six are hidden when the mission is done.
	/// </summary>
	public UITexture icon1;
	public UITexture icon2;
	public UITexture icon3;
	public UITexture icon4;
	public UITexture icon5;
	public UITexture icon6;
	public GameObject labelComplete;
	public UITexture rewardIcon;
	public UILabel rewardName;
	public UILabel rewardDesc;
	public UILabel remainTime;
	
	/// <summary>
	/// Indexed by a mission's font type minus one, so font type 1 uses element 0. A font type of 0,
	/// or one beyond the array length, leaves that slot untouched.
	/// </summary>
	public Texture2D[] alphabetTexture;
	
	
	public virtual void Update ()
	{
		if (ComData.dayMissionInfo != null) {
			DateTime curTime = DateTime.Now;
			
			// A stored date that differs from today means the day rolled over. displayInfo then
			// reloads and saves today's date, so later frames take the countdown branch.
			if ((curTime.Month != ComData.dayMissionInfo.missionMonth) || (curTime.Day != ComData.dayMissionInfo.missionDay)) {
				if (ComData.isKoreaVersion == true)
					remainTime.text = "[남은 시간: 0시간 0분 0초]";
				else
					remainTime.text = "[Remain: 0 Hour 0 Min 0 Sec]";
				
				displayInfo ();
			} else// remain
			{
				// Time left until midnight. For example, at 14:30:15 this gives 9 h 29 min 44 s,
				// and at 23:59:59 it reads 0 0 0.
				int hour = 23 - curTime.Hour;
				int minute = 59 - curTime.Minute;
				int second = 59 - curTime.Second;
				
				if (ComData.isKoreaVersion == true)
					remainTime.text = string.Format ("[남은 시간: {0:#,0}시간 {1:#,0}분 {2:#,0}초]", hour, minute, second);
				else
					remainTime.text = string.Format ("[Remain: {0:#,0} Hour {1:#,0} Min {2:#,0} Sec]", hour, minute, second);
			}
		}
	}
	
	public virtual void OnEnable ()
	{
		displayInfo ();
	}
	
	public virtual void displayInfo ()
	{
		if (ComData.dayMissionInfo != null) {
			// Reloading first lets a day change take effect before the item and the completion
			// index are read below.
			ComData.dayMissionInfo.reloadDayMissionItem ();
			
			DayMissionItem missionItem = ComData.dayMissionInfo.todayMissionItem;
			int completeIndex = ComData.dayMissionInfo.getMissionCompleteIndex ();
			
			if (missionItem != null) {
				
				// A completion index of 6 or more hides all six letters and clears their textures,
				// leaving only the complete label.
				if (ComData.dayMissionInfo.isMissionCompleted() == true) {
					if (labelComplete != null)
						labelComplete.SetActive (true);
					
					if (icon1 != null) {
						icon1.gameObject.SetActive (false);
						icon1.mainTexture = null;
					}
					
					if (icon2 != null) {
						icon2.gameObject.SetActive (false);
						icon2.mainTexture = null;
					}
					
					if (icon3 != null) {
						icon3.gameObject.SetActive (false);
						icon3.mainTexture = null;
					}
					
					if (icon4 != null) {
						icon4.gameObject.SetActive (false);
						icon4.mainTexture = null;
					}
					
					if (icon5 != null) {
						icon5.gameObject.SetActive (false);
						icon5.mainTexture = null;
					}
					
					if (icon6 != null) {
						icon6.gameObject.SetActive (false);
						icon6.mainTexture = null;
					}
					
				} else {
					
					if (labelComplete != null)
						labelComplete.SetActive (false);
					
					if (icon1 != null && missionItem.fontType1 > 0 && alphabetTexture.Length >= missionItem.fontType1) {
						icon1.gameObject.SetActive (true);
						icon1.mainTexture = alphabetTexture [missionItem.fontType1 - 1];
						
						// Collected letters are opaque and the rest stay at 32/255 (about 0.13)
						// alpha. With completeIndex 2, slots 1 and 2 are bright and slots 3 to 6
						// are faint.
						if (completeIndex >= 1)
							icon1.alpha = 1.0f;
						else
							icon1.alpha = 32f / 255f;
					}
					
					if (icon2 != null && missionItem.fontType2 > 0 && alphabetTexture.Length >= missionItem.fontType2) {
						icon2.gameObject.SetActive (true);
						icon2.mainTexture = alphabetTexture [missionItem.fontType2 - 1];
						
						if (completeIndex >= 2)
							icon2.alpha = 1.0f;
						else
							icon2.alpha = 32f / 255f;
					}
					
					if (icon3 != null && missionItem.fontType3 > 0 && alphabetTexture.Length >= missionItem.fontType3) {
						icon3.gameObject.SetActive (true);
						icon3.mainTexture = alphabetTexture [missionItem.fontType3 - 1];
						
						if (completeIndex >= 3)
							icon3.alpha = 1.0f;
						else
							icon3.alpha = 32f / 255f;
					}
					
					if (icon4 != null && missionItem.fontType4 > 0 && alphabetTexture.Length >= missionItem.fontType4) {
						icon4.gameObject.SetActive (true);
						icon4.mainTexture = alphabetTexture [missionItem.fontType4 - 1];
						
						if (completeIndex >= 4)
							icon4.alpha = 1.0f;
						else
							icon4.alpha = 32f / 255f;
					}
					
					if (icon5 != null && missionItem.fontType5 > 0 && alphabetTexture.Length >= missionItem.fontType5) {
						icon5.gameObject.SetActive (true);
						icon5.mainTexture = alphabetTexture [missionItem.fontType5 - 1];
						
						if (completeIndex >= 5)
							icon5.alpha = 1.0f;
						else
							icon5.alpha = 32f / 255f;
					}
					
					if (icon6 != null && missionItem.fontType6 > 0 && alphabetTexture.Length >= missionItem.fontType6) {
						icon6.gameObject.SetActive (true);
						icon6.mainTexture = alphabetTexture [missionItem.fontType6 - 1];
						
						if (completeIndex >= 6)
							icon6.alpha = 1.0f;
						else
							icon6.alpha = 32f / 255f;
					}
				}
				
				// Reward fields update in both branches. A null reward leaves the previous icon
				// and text in place.
				ItemInfo reward = missionItem.rewardItem;
				if (reward != null) {
					if (rewardIcon != null)
						rewardIcon.mainTexture = reward.getIcon ();
					if (rewardName != null)
						rewardName.text = reward.itemNameKor;
					if (rewardDesc != null)
						rewardDesc.text = reward.itemExplain;
				}
				
			}
		}
	}
}
