/*
 * Drives the sub-mission panel: on each enable it redraws the current tier's level, reward and
 * three mission slots from the shared ComData.subMissionTable. Each slot's buy button lets the
 * player pay gold or stars to finish that slot outright. A purchase deducts the price through
 * ComData.user, writes the slot's target value into the table and redraws. It then either opens
 * the completion popup, when the table has queued a finished tier, or just refreshes the money
 * display. mainController is read from a static in Awake and may be null, so each use of it is
 * checked first.
 */
using UnityEngine;

[System.Serializable]
public class SubMissionControl : MonoBehaviour {
	
	/// <summary>
	/// Shows ComData.subMissionTable.currentMissionLevel; labelMaxLevel beside it shows the number
	/// of loaded tier rows.
	/// </summary>
	public UILabel labelCurrentLevel;
	public UILabel labelMaxLevel;
	
	public UILabel labelReward;
	
	public UILabel mission1Desc;
	public UILabel mission1Cost;
	public UILabel mission1ProgressLabel;
	/// <summary>
	/// Slot 1's bar shows completed value over target; a target of 0 shows as a full bar.
	/// </summary>
	public UISlider mission1Progress;	public Transform mission1GoldIcon;
	public Transform mission1StarIcon;	
	public UILabel mission2Desc;
	public UILabel mission2Cost;
	public UILabel mission2ProgressLabel;
	public UISlider mission2Progress;
	public Transform mission2GoldIcon;
	public Transform mission2StarIcon;

	public UILabel mission3Desc;
	public UILabel mission3Cost;
	public UILabel mission3ProgressLabel;
	public UISlider mission3Progress;	public Transform mission3GoldIcon;
	public Transform mission3StarIcon;	
	

	/// <summary>
	/// Each buy button is hidden and its matching complete icon shown once that slot is done;
	/// displayInfo toggles a pair only when both references are set.
	/// </summary>
	public GameObject mission1BuyButton;
	public GameObject mission2BuyButton;
	public GameObject mission3BuyButton;
	
	
	public GameObject mission1CompleteIcon;
	public GameObject mission2CompleteIcon;
	public GameObject mission3CompleteIcon;
	
	/// <summary>
	/// Copied from the static uiMainController.mainController in Awake; popups and money refreshes
	/// are skipped when it is null.
	/// </summary>
	uiMainController mainController;
	
	
	

	// Use this for initialization
	public virtual void Awake () {	
		mainController = uiMainController.mainController;
	}
	
	/// <summary>
	/// Redraws on every activation so the panel reflects progress made while it was hidden.
	/// </summary>
	public virtual void OnEnable () {
		displayInfo();
	}
	
	/// <summary>
	/// Buys slot 1 of the current tier. Returns without charging when the user or table is missing,
	/// there is no current mission, or the slot is already complete. Any buyType1 other than GOLD
	/// is paid in stars. When funds fall short, a NO/YES popup is shown whose YES names the main
	/// controller's OnBuyGoldClick or OnBuyStarClick handler, and nothing is deducted.
	/// </summary>
	public virtual void OnBuyButton1Click()
	{
		if( ComData.user == null || ComData.subMissionTable == null ) return;
		SubMissionItem curMission = ComData.subMissionTable.currentMission;
		if( curMission == null ) return;
		if( curMission.getMissionComplete1() == true ) return;
		if( curMission.buyType1 == MissionBuyType.GOLD ) {
			if( ComData.user.goldCount < curMission.buyPriceValue1 ) {
				if( mainController != null ) {
					MessageButtonInfo buttonLeft = new MessageButtonInfo(MessageButtonType.NO, null, null);
					MessageButtonInfo buttonRight = new MessageButtonInfo(MessageButtonType.YES, mainController.gameObject, "OnBuyGoldClick" );
					if( ComData.isKoreaVersion == true )
						mainController.LoadMessagePopup( PopupMessage.MSG004, buttonLeft, buttonRight ); //"금이 부족합니다."
					else 
						mainController.LoadMessagePopup( PopupMessage.E_MSG004, buttonLeft, buttonRight ); //"금이 부족합니다."
				}
				return;
			}
			
			// Payment is saved before progress is written. Example: 300 gold and a price of 120
			// saves 180.
			ComData.user.SaveGoldCount( ComData.user.goldCount - curMission.buyPriceValue1);
		} else {
			if( ComData.user.starCount < curMission.buyPriceValue1 ) {
				if( mainController != null ) {
					MessageButtonInfo buttonLeft = new MessageButtonInfo(MessageButtonType.NO, null, null);
					MessageButtonInfo buttonRight = new MessageButtonInfo(MessageButtonType.YES, mainController.gameObject, "OnBuyStarClick" );
					if( ComData.isKoreaVersion == true )					
						mainController.LoadMessagePopup( PopupMessage.MSG002, buttonLeft, buttonRight ); //"별이 부족합니다."
					else
						mainController.LoadMessagePopup( PopupMessage.E_MSG002, buttonLeft, buttonRight ); //"별이 부족합니다."
				}
				return;
			}
			ComData.user.SaveStarCount( ComData.user.starCount - curMission.buyPriceValue1);
		}
		bool isCompleteMission = false;
		// Setting the value to missionValue1, the slot's full target, completes the slot. If that
		// finishes all three slots, the table queues the tier in nowCompleteMissions and, below
		// the last tier, moves currentMission to the next level.
		ComData.subMissionTable.setMissionCompleteValue(1, curMission.missionValue1);
		// Redraws before any popup so the panel already shows the tier that is now current.
		displayInfo();
		// The queue is cleared here so the same completion cannot open a second popup on a later
		// purchase.
		if( ComData.subMissionTable.nowCompleteMissions != null && ComData.subMissionTable.nowCompleteMissions.length > 0 ) {
			ComData.subMissionTable.nowCompleteMissions.Clear();
			isCompleteMission = true;
		}
		// The completion popup takes the place of the money refresh; otherwise the reduced gold or
		// star count is pushed to the main controller's display.
		if( isCompleteMission != false ) loadSubMissionPopup();
		else if( mainController != null ) mainController.UpdateGameMoney();
		
	}
	
	/// <summary>
	/// Same flow as OnBuyButton1Click, using slot 2's buy type, price and target.
	/// </summary>
	public virtual void OnBuyButton2Click()
	{
		if( ComData.user == null || ComData.subMissionTable == null ) return;
		SubMissionItem curMission = ComData.subMissionTable.currentMission;
		if( curMission == null ) return;
		if( curMission.getMissionComplete2() == true ) return;
		if( curMission.buyType2 == MissionBuyType.GOLD ) {
			if( ComData.user.goldCount < curMission.buyPriceValue2 ) {
				if( mainController != null ) {
					MessageButtonInfo buttonLeft = new MessageButtonInfo(MessageButtonType.NO, null, null);
					MessageButtonInfo buttonRight = new MessageButtonInfo(MessageButtonType.YES, mainController.gameObject, "OnBuyGoldClick" );
					if( ComData.isKoreaVersion == true )
						mainController.LoadMessagePopup( PopupMessage.MSG004, buttonLeft, buttonRight ); //"금이 부족합니다."
					else
						mainController.LoadMessagePopup( PopupMessage.E_MSG004, buttonLeft, buttonRight ); //"금이 부족합니다."
				}
				return;
			}
			
			ComData.user.SaveGoldCount( ComData.user.goldCount - curMission.buyPriceValue2);
		} else {
			if( ComData.user.starCount < curMission.buyPriceValue2 ) {
				if( mainController != null ) {
					MessageButtonInfo buttonLeft = new MessageButtonInfo(MessageButtonType.NO, null, null);
					MessageButtonInfo buttonRight = new MessageButtonInfo(MessageButtonType.YES, mainController.gameObject, "OnBuyStarClick" );
					if( ComData.isKoreaVersion == true )
						mainController.LoadMessagePopup( PopupMessage.MSG002, buttonLeft, buttonRight ); //"별이 부족합니다."
					else
						mainController.LoadMessagePopup( PopupMessage.E_MSG002, buttonLeft, buttonRight ); //"별이 부족합니다."
				}
				return;
			}
			ComData.user.SaveStarCount( ComData.user.starCount - curMission.buyPriceValue2);
		}
		bool isCompleteMission = false;
		ComData.subMissionTable.setMissionCompleteValue(2, curMission.missionValue2);
		displayInfo();
		if( ComData.subMissionTable.nowCompleteMissions != null && ComData.subMissionTable.nowCompleteMissions.length > 0 ) {
			ComData.subMissionTable.nowCompleteMissions.Clear();
			isCompleteMission = true;
		}
		if( isCompleteMission != false ) loadSubMissionPopup();
		else if( mainController != null ) mainController.UpdateGameMoney();
		
	}
	
	/// <summary>
	/// Same flow as OnBuyButton1Click, using slot 3's buy type, price and target.
	/// </summary>
	public virtual void OnBuyButton3Click()
	{
		if( ComData.user == null || ComData.subMissionTable == null ) return;
		SubMissionItem curMission = ComData.subMissionTable.currentMission;
		if( curMission == null ) return;
		if( curMission.getMissionComplete3() == true ) return;
		if( curMission.buyType3 == MissionBuyType.GOLD ) {
			if( ComData.user.goldCount < curMission.buyPriceValue3 ) {
				if( mainController != null ) {
					MessageButtonInfo buttonLeft = new MessageButtonInfo(MessageButtonType.NO, null, null);
					MessageButtonInfo buttonRight = new MessageButtonInfo(MessageButtonType.YES, mainController.gameObject, "OnBuyGoldClick" );
					if( ComData.isKoreaVersion == true )
						mainController.LoadMessagePopup( PopupMessage.MSG004, buttonLeft, buttonRight ); //"금이 부족합니다."
					else
						mainController.LoadMessagePopup( PopupMessage.E_MSG004, buttonLeft, buttonRight ); //"금이 부족합니다."
				}
				return;
			}
			
			ComData.user.SaveGoldCount( ComData.user.goldCount - curMission.buyPriceValue3);
		} else {
			if( ComData.user.starCount < curMission.buyPriceValue3 ) {
				if( mainController != null ) {
					MessageButtonInfo buttonLeft = new MessageButtonInfo(MessageButtonType.NO, null, null);
					MessageButtonInfo buttonRight = new MessageButtonInfo(MessageButtonType.YES, mainController.gameObject, "OnBuyStarClick" );
					if( ComData.isKoreaVersion == true )
						mainController.LoadMessagePopup( PopupMessage.MSG002, buttonLeft, buttonRight ); //"별이 부족합니다."
					else
						mainController.LoadMessagePopup( PopupMessage.E_MSG002, buttonLeft, buttonRight ); //"별이 부족합니다."
				}
				return;
			}
			ComData.user.SaveStarCount( ComData.user.starCount - curMission.buyPriceValue3);
		}
		bool isCompleteMission = false;
		ComData.subMissionTable.setMissionCompleteValue(3, curMission.missionValue3);
		displayInfo();
		if( ComData.subMissionTable.nowCompleteMissions != null && ComData.subMissionTable.nowCompleteMissions.length > 0 ) {
			ComData.subMissionTable.nowCompleteMissions.Clear();
			isCompleteMission = true;
		}
		if( isCompleteMission != false ) loadSubMissionPopup();
		else if( mainController != null ) mainController.UpdateGameMoney();
		
	}
	
	/// <summary>
	/// Refreshes every widget from the table, skipping any that are unset. checkCurrentMission runs
	/// first so that fully complete tiers are passed over before anything is drawn, including tiers
	/// completed by the Facebook check inside getSubMissonItem. If the table or current mission is
	/// null, nothing is touched and the widgets keep their old contents.
	/// </summary>
	public virtual void displayInfo () {
		if( ComData.subMissionTable != null ) {
			ComData.subMissionTable.checkCurrentMission();
			SubMissionItem curMission = ComData.subMissionTable.currentMission;
			if( curMission != null ) {
				if( labelCurrentLevel != null ) labelCurrentLevel.text = ComData.subMissionTable.currentMissionLevel.ToString();
				// The max level is the count of loaded rows, not the highest missionLevel value.
				if( labelMaxLevel != null && ComData.subMissionTable.missionItems != null ) labelMaxLevel.text = ComData.subMissionTable.missionItems.Length.ToString();
				if( labelReward != null ) labelReward.text = curMission.getCompensationExplain();
				
				if( mission1Desc != null ) mission1Desc.text = curMission.getMisstionExplain1();
				if( mission1Cost != null ) mission1Cost.text = curMission.buyPriceValue1.ToString();
				
				// Exactly one of the gold and star icons is active; any type other than GOLD shows
				// the star.
				if( mission1GoldIcon != null && mission1StarIcon != null ) {
					if( curMission.buyType1 == MissionBuyType.GOLD ) {
						mission1GoldIcon.gameObject.SetActive(true);
						mission1StarIcon.gameObject.SetActive(false);
					} else {
						mission1GoldIcon.gameObject.SetActive(false);
						mission1StarIcon.gameObject.SetActive(true);
					}
				}
				
				if( mission1Progress != null && mission1ProgressLabel != null ) {
					// A zero target would divide by zero, so the bar is forced full and the ratio
					// below is skipped. Example: 3 of 10 gives 0.3.
					if( curMission.missionValue1 == 0 )	mission1Progress.sliderValue = 1;
					float totalValue = curMission.missionValue1;
					float curValue = curMission.getCompleteValue1();
					if( totalValue != 0 ) mission1Progress.sliderValue = curValue / totalValue;
					mission1ProgressLabel.text = curMission.getCompleteValue1().ToString() + " / " + curMission.missionValue1.ToString();
					// Colour rule: yellow when complete, a fixed custom colour when there is no
					// progress yet, white when progress is partial.
					if( curMission.getMissionComplete1() == true ) {
						mission1ProgressLabel.color = Color.yellow;
					} else if( curValue <= 0 ) {
						mission1ProgressLabel.color = new Color(0.8039216f, 0.07450981f, 0.07450981f);
					} else {
						mission1ProgressLabel.color = Color.white;
					}
				}
				if( mission1BuyButton != null && mission1CompleteIcon != null ) {
					if( curMission.getMissionComplete1() == true ) {
						mission1BuyButton.SetActive(false);
						mission1CompleteIcon.SetActive(true);
					} else {
						mission1BuyButton.SetActive(true);
						mission1CompleteIcon.SetActive(false);
					}
				}
				
				// Slot 2 follows the same text, icon, bar, colour and button rules as slot 1.
				if( mission2Desc != null ) mission2Desc.text = curMission.getMisstionExplain2();
				if( mission2Cost != null ) mission2Cost.text = curMission.buyPriceValue2.ToString();
				
				if( mission2GoldIcon != null && mission2StarIcon != null ) {
					if( curMission.buyType2 == MissionBuyType.GOLD ) {
						mission2GoldIcon.gameObject.SetActive(true);
						mission2StarIcon.gameObject.SetActive(false);
					} else {
						mission2GoldIcon.gameObject.SetActive(false);
						mission2StarIcon.gameObject.SetActive(true);
					}
				}				
				if( mission2Progress != null && mission2ProgressLabel != null ) {
					if( curMission.missionValue2 == 0 )	mission2Progress.sliderValue = 1;
					float totalValue = curMission.missionValue2;
					float curValue = curMission.getCompleteValue2();
					if( totalValue != 0 ) mission2Progress.sliderValue = curValue / totalValue;
					mission2ProgressLabel.text = curMission.getCompleteValue2().ToString() + " / " + curMission.missionValue2.ToString();					
					if( curMission.getMissionComplete2() == true ) {
						mission2ProgressLabel.color = Color.yellow;
					} else if( curValue <= 0 ) {
						mission2ProgressLabel.color = new Color(0.8039216f, 0.07450981f, 0.07450981f);
					} else {
						mission2ProgressLabel.color = Color.white;
					}
				}
				if( mission2BuyButton != null && mission2CompleteIcon != null ) {
					if( curMission.getMissionComplete2() == true ) {
						mission2BuyButton.SetActive(false);
						mission2CompleteIcon.SetActive(true);
					} else {
						mission2BuyButton.SetActive(true);
						mission2CompleteIcon.SetActive(false);
					}
				}				

				// Slot 3 follows the same rules as slot 1.
				if( mission3Desc != null ) mission3Desc.text = curMission.getMisstionExplain3();
				if( mission3Cost != null ) mission3Cost.text = curMission.buyPriceValue3.ToString();
					
				if( mission3GoldIcon != null && mission3StarIcon != null ) {
					if( curMission.buyType3 == MissionBuyType.GOLD ) {
						mission3GoldIcon.gameObject.SetActive(true);
						mission3StarIcon.gameObject.SetActive(false);
					} else {
						mission3GoldIcon.gameObject.SetActive(false);
						mission3StarIcon.gameObject.SetActive(true);
					}
				}
				
				if( mission3Progress != null && mission3ProgressLabel != null ) {
					if( curMission.missionValue3 == 0 )	mission3Progress.sliderValue = 1;
					float totalValue = curMission.missionValue3;
					float curValue = curMission.getCompleteValue3();
					if( totalValue != 0 ) mission3Progress.sliderValue = curValue / totalValue;
					mission3ProgressLabel.text = curMission.getCompleteValue3().ToString() + " / " + curMission.missionValue3.ToString();					
					if( curMission.getMissionComplete3() == true ) {
						mission3ProgressLabel.color = Color.yellow;
					} else if( curValue <= 0 ) {
						mission3ProgressLabel.color = new Color(0.8039216f, 0.07450981f, 0.07450981f);
					} else {
						mission3ProgressLabel.color = Color.white;
					}					
				}
				if( mission3BuyButton != null && mission3CompleteIcon != null ) {
					if( curMission.getMissionComplete3() == true ) {
						mission3BuyButton.SetActive(false);
						mission3CompleteIcon.SetActive(true);
					} else {
						mission3BuyButton.SetActive(true);
						mission3CompleteIcon.SetActive(false);
					}
				}				


			}
		}
	}
	
	
	/// <summary>
	/// Picks which tier the completion popup describes. Completing a tier below the last advances
	/// currentMissionLevel, so the finished tier is level - 1: completing tier 3 of 10 leaves level
	/// 4 and shows tier 3. At the last tier the level does not advance. When that tier is fully
	/// complete, the current mission itself is shown; otherwise the tier before it is shown.
	/// </summary>
	void loadSubMissionPopup()
	{
		if( ComData.subMissionTable == null ) { //미션이 모두 종료된 상태라면....
			displayInfo();
		} else if( mainController == null ) {
			displayInfo();
		} else {
			SubMissionItem nowMission = null;
			if( ComData.subMissionTable.currentMissionIsMax() == true ) { //최고 미션 단계에 도달한 경우
				nowMission = ComData.subMissionTable.currentMission;
				if( nowMission.getMissionCompleteAll() == false ) {
					nowMission = ComData.subMissionTable.getSubMissonItem(ComData.subMissionTable.currentMissionLevel - 1);
				}
			} else {
				nowMission = ComData.subMissionTable.getSubMissonItem(ComData.subMissionTable.currentMissionLevel - 1);
			}
					
			// When no tier matches, for example a level below 1, it falls back to a plain redraw
			// and money refresh, since no popup will follow.
			if( nowMission == null ) {
				displayInfo();
				mainController.UpdateGameMoney();
				return;
			}
			// The popup is given only the mission, with no callbacks.
			mainController.LoadSubMissionCompletePopup(nowMission, null, null);
		}
	}
	
}
