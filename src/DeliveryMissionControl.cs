/*
 * Unity UI component that shows the current delivery mission held in ComData.deliveryMissionInfo.
 * It shows up to six icons for the required delivery count, a completion label, the reward's icon,
 * name and description, and a countdown to the end of the clock hour. displayInfo reloads the
 * mission before drawing, and that reload may roll a new mission. OnEnable calls displayInfo, and
 * Update calls it again once the stored mission hour stops matching the clock.
 */
using UnityEngine;
using System;

[Serializable]
public class DeliveryMissionControl : MonoBehaviour
{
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
	/// This array is indexed by the deliveryType value minus one, so the enum value 1 maps to
	/// element 0.
	/// </summary>
	public Texture2D[] iconTexture;

	public virtual void Update()
	{
		if (ComData.deliveryMissionInfo != null)
		{
			DateTime now = DateTime.Now;

			// A mission belongs to one month, day and hour, so any mismatch means the hour has
			// rolled over or the saved time is unset. displayInfo then regenerates the mission and
			// saves the current time. Later frames match again and show the countdown.
			if (now.Month != ComData.deliveryMissionInfo.missionMonth ||
			    now.Day != ComData.deliveryMissionInfo.missionDay ||
			    now.Hour != ComData.deliveryMissionInfo.missionHour)
			{
				if (ComData.isKoreaVersion)
					remainTime.text = "[남은 시간: 0분 0초]";
				else
					remainTime.text = "[Remain: 0 Min 0 Sec]";

				displayInfo();
			}
			else
			{
				// The countdown runs to the end of the current hour. At 14:20:15 it shows 39
				// minutes and 44 seconds.
				int Min = 59 - now.Minute;
				int Sec = 59 - now.Second;

				if (ComData.isKoreaVersion)
					remainTime.text = string.Format("[남은 시간: {0:#,0}분 {1:#,0}초]", Min, Sec);
				else
					remainTime.text = string.Format("[Remain: {0:#,0} Min {1:#,0} Sec]", Min, Sec);
			}
		}
	}

	public virtual void OnEnable()
	{
		displayInfo();
	}

	public virtual void displayInfo()
	{
		if (ComData.deliveryMissionInfo != null)
		{
			ComData.deliveryMissionInfo.reloadMissionItem();

			DeliveryMissionItem missionItem = ComData.deliveryMissionInfo.currentMissionItem;

			if (missionItem != null)
			{
				// A completed mission hides and clears all six delivery icons and shows only the
				// completion label.
				if (ComData.deliveryMissionInfo.GetMissionComplete())
				{
					if (labelComplete != null)
						labelComplete.SetActive(true);

					if (icon1 != null)
					{
						icon1.gameObject.SetActive(false);
						icon1.mainTexture = null;
					}

					if (icon2 != null)
					{
						icon2.gameObject.SetActive(false);
						icon2.mainTexture = null;
					}

					if (icon3 != null)
					{
						icon3.gameObject.SetActive(false);
						icon3.mainTexture = null;
					}

					if (icon4 != null)
					{
						icon4.gameObject.SetActive(false);
						icon4.mainTexture = null;
					}

					if (icon5 != null)
					{
						icon5.gameObject.SetActive(false);
						icon5.mainTexture = null;
					}

					if (icon6 != null)
					{
						icon6.gameObject.SetActive(false);
						icon6.mainTexture = null;
					}
				}
				else
				{
					if (labelComplete != null)
						labelComplete.SetActive(false);

					// Icon N is shown only when deliveryCount is at least N and iconTexture has an
					// entry for the delivery type. With deliveryCount 3, icons 1 to 3 show the
					// type's texture and icons 4 to 6 are hidden.
					if (icon1 != null && iconTexture.Length >= (int)missionItem.deliveryType && missionItem.deliveryCount >= 1)
					{
						icon1.gameObject.SetActive(true);
						icon1.mainTexture = iconTexture[(int)missionItem.deliveryType - 1];
					}
					else
					{
						icon1.gameObject.SetActive(false);
						icon1.mainTexture = null;
					}
					
					if (icon2 != null && iconTexture.Length >= (int)missionItem.deliveryType && missionItem.deliveryCount >= 2)
					{
						icon2.gameObject.SetActive(true);
						icon2.mainTexture = iconTexture[(int)missionItem.deliveryType - 1];
					}
					else
					{
						icon2.gameObject.SetActive(false);
						icon2.mainTexture = null;
					}

					if (icon3 != null && iconTexture.Length >= (int)missionItem.deliveryType && missionItem.deliveryCount >= 3)
					{
						icon3.gameObject.SetActive(true);
						icon3.mainTexture = iconTexture[(int)missionItem.deliveryType - 1];
					}
					else
					{
						icon3.gameObject.SetActive(false);
						icon3.mainTexture = null;
					}

					if (icon4 != null && iconTexture.Length >= (int)missionItem.deliveryType && missionItem.deliveryCount >= 4)
					{
						icon4.gameObject.SetActive(true);
						icon4.mainTexture = iconTexture[(int)missionItem.deliveryType - 1];
					}
					else
					{
						icon4.gameObject.SetActive(false);
						icon4.mainTexture = null;
					}

					if (icon5 != null && iconTexture.Length >= (int)missionItem.deliveryType && missionItem.deliveryCount >= 5)
					{
						icon5.gameObject.SetActive(true);
						icon5.mainTexture = iconTexture[(int)missionItem.deliveryType - 1];
					}
					else
					{
						icon5.gameObject.SetActive(false);
						icon5.mainTexture = null;
					}

					if (icon6 != null && iconTexture.Length >= (int)missionItem.deliveryType && missionItem.deliveryCount >= 6)
					{
						icon6.gameObject.SetActive(true);
						icon6.mainTexture = iconTexture[(int)missionItem.deliveryType - 1];
					}
					else
					{
						icon6.gameObject.SetActive(false);
						icon6.mainTexture = null;
					}
				}

				// The reward panel is filled whether or not the mission is complete. If rewardItem
				// is null, the previous icon and texts stay on screen.
				ItemInfo item = missionItem.rewardItem;

				if (item != null)
				{
					if (rewardIcon != null)
						rewardIcon.mainTexture = item.getIcon();

					if (rewardName != null)
						rewardName.text = item.itemNameKor;

					if (rewardDesc != null)
						rewardDesc.text = item.itemExplain;
				}
			}
		}
	}
}
