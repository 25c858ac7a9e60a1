/*
 * Tracks the player's three-slot bonus missions, the delivery mission and the six-letter day
 * mission during a run, and announces progress and completions through one shared popup. Start
 * builds each mission manager from ComData, falls back to fixed test data when canTest is set, and
 * then paints the day-mission letter sprites. Gameplay code calls the public Mission* handlers,
 * which add progress and then route messages to the popup. A popup is drawn directly when the
 * popup root is hidden; otherwise it waits in popupMessageList, which Update drains one entry at a
 * time after the root is hidden again. When all three bonus slots are complete, the bonus mission
 * is advanced and rebuilt from ComData.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissionManager : MonoBehaviour
{
	/// <summary>
	/// When true, Start fills any mission that ComData did not provide with the fixed data from the
	/// SetXxxForTest methods.
	/// </summary>
	public bool canTest = false;
	/// <summary>
	/// Each can* flag, when false, makes the matching Mission* handlers return before touching
	/// progress or the popup.
	/// </summary>
	public bool canBonusMission = true;
	public bool canDeliveryMission = true;
	public bool canDayMission = true;

	public GameObject gameManager;
	public Transform player;

	// DayMission
	public GameObject dayMissionUI;
	/// <summary>
	/// Seconds the day-mission letter panel stays visible in ShowDayMissionUI before it is hidden
	/// again.
	/// </summary>
	public float dayMissionDisplayTime = 2.0f;

	/// <summary>
	/// Six letter slots of the day mission, in word order; GetDayMissionSprite maps indexes 0 to 5
	/// onto them.
	/// </summary>
	public UISprite dayMissionChar01;
	public UISprite dayMissionChar02;
	public UISprite dayMissionChar03;
	public UISprite dayMissionChar04;
	public UISprite dayMissionChar05;
	public UISprite dayMissionChar06;

	/// <summary>
	/// Prefix for letter sprite names; ChangeDayMissionItem appends a two-digit font index to it.
	/// </summary>
	public string dayMissionDefaultItemName = "08_1DayMission_Font_alphabet_";
	public Color dayMissionDefaultColor = Color.white;
	
	// Mission Item
	private SubMissionItemMgr subMission;
	/// <summary>
	/// Each of the three managers stays null when its ComData source is null, and every public
	/// handler checks for that null before use.
	/// </summary>
	private DayMissionItemMgr dayMission;
	private DeliveryMissionItemMgr deliveryMission;
	private bool startDayMission = false;

	public GameObject popupMessageUI;
	public GameObject missionCompleteUI;	
	public UILabel messageLabelTitle;
	public UILabel messageLabelSubTitle;
	public GameObject missionAllCompleteUI;
	public UILabel missionLabelComplete;

	/// <summary>
	/// FIFO queue of PopupMessageInfo entries that arrive while a popup is already on screen; Add
	/// appends and ProcessPopupMessage removes from the front with Shift.
	/// </summary>
	private UnityScript.Lang.Array popupMessageList = new UnityScript.Lang.Array();
	
	private float startTime = 0;
	private bool isStart = false;

	/// <summary>
	/// Localized popup titles, indexed the same in both arrays: 0 is a single bonus slot, 1 is the
	/// whole bonus set and 2 is the day mission. ComData.isKoreaVersion chooses the array.
	/// </summary>
	string[] missionMessageKor = new string[] { "미션완료", "미션 세트 완료", "일일미션 완료" };
	string[] missionMessageEng = new string[] { "Mission Complete", "Mission Set Complete", "Day Mission Complete" }; 
	
	void Start ()
	{
		// Inspector references take priority; a tag lookup is only the fallback, and the Player
		// lookup throws if no object carries that tag.
		if(gameManager == null)
			gameManager = GameObject.FindWithTag("GameManager");
		if(player == null)
			player = GameObject.FindWithTag("Player").transform;
		InitSubMission();
		InitDeliveryMission();
		InitDayMission();

		// Test data is only used for managers that are still null after the ComData-based init, so
		// real data always wins.
		if(canTest == true)
		{	
			if(subMission == null)
				SetSubMissionInfoForTest();
			if(deliveryMission == null)
				SetDeliveryMissionInfoForTest();
			if(dayMission == null)
				SetDayMissionInfoForTest();
		}

		// Letter sprites are named first and then lit up to the saved completion count, so a
		// resumed day mission shows its earlier letters as collected.
		ChangeDayMissionItem();
		ChangeDayMissionState();
	}

	void Update()
	{	
		// Runs every frame, so a queued popup is shown on the first frame after the popup root is
		// deactivated.
		ProcessPopupMessage();
	}

	public void InitSubMission()
	{
		// Without a mission table, subMission stays null and every bonus handler becomes a no-op.
		if(ComData.subMissionTable == null)
			return;
	
		subMission = new SubMissionItemMgr();
		if(subMission != null)
		{
			subMission.missionLevel = ComData.subMissionTable.currentMission.missionLevel;
			subMission.missionType1 = ComData.subMissionTable.currentMission.missionType1;
			subMission.missionValue1 = ComData.subMissionTable.currentMission.missionValue1;
			// The explanation is a format template whose {0} takes the slot's target, so a
			// template "Run {0}" with target 500 becomes "Run 500".
			subMission.missionExplain1 = string.Format(ComData.subMissionTable.currentMission.missionExplain1, subMission.missionValue1);
			
			subMission.missionType2 = ComData.subMissionTable.currentMission.missionType2;
			subMission.missionValue2 = ComData.subMissionTable.currentMission.missionValue2;
			subMission.missionExplain2 = string.Format(ComData.subMissionTable.currentMission.missionExplain2, subMission.missionValue2);

			subMission.missionType3 = ComData.subMissionTable.currentMission.missionType3;
			subMission.missionValue3 = ComData.subMissionTable.currentMission.missionValue3;
			subMission.missionExplain3 = string.Format(ComData.subMissionTable.currentMission.missionExplain3, subMission.missionValue3);

			// Stored progress is added on top of a fresh manager, so progress saved from earlier
			// runs carries into this run.
			int value = ComData.subMissionTable.currentMission.getCompleteValue1();
			subMission.AddMissionCompleteValue(1, value); 
			
			value = ComData.subMissionTable.currentMission.getCompleteValue2();
			subMission.AddMissionCompleteValue(2, value);
			
			value = ComData.subMissionTable.currentMission.getCompleteValue3();
			subMission.AddMissionCompleteValue(3, value);			
		}
	}

	public void InitDeliveryMission()
	{
		if(ComData.deliveryMissionInfo == null)
			return;

		deliveryMission = new DeliveryMissionItemMgr();
		if(deliveryMission != null)
		{
			// Copies the current delivery index, type and target count, then Init prepares the
			// manager's own progress state.
			deliveryMission.index = ComData.deliveryMissionInfo.currentMissionItem.index;
			deliveryMission.deliveryType = ComData.deliveryMissionInfo.currentMissionItem.deliveryType;
			deliveryMission.deliveryCount = ComData.deliveryMissionInfo.currentMissionItem.deliveryCount;
			
			deliveryMission.Init();
		}
	}

	public void InitDayMission()
	{
		if(ComData.dayMissionInfo == null)
			return;

		dayMission = new DayMissionItemMgr();
		if(dayMission != null)
		{
			 // Copies the word and its six per-letter font indexes for today, then Init prepares
			 // completion tracking.
			 dayMission.fullName = ComData.dayMissionInfo.todayMissionItem.fullName;
			 dayMission.fontType1 = ComData.dayMissionInfo.todayMissionItem.fontType1;
			 dayMission.fontType2 = ComData.dayMissionInfo.todayMissionItem.fontType2;
			 dayMission.fontType3 = ComData.dayMissionInfo.todayMissionItem.fontType3;
			 dayMission.fontType4 = ComData.dayMissionInfo.todayMissionItem.fontType4;
			 dayMission.fontType5 = ComData.dayMissionInfo.todayMissionItem.fontType5;
			 dayMission.fontType6 = ComData.dayMissionInfo.todayMissionItem.fontType6;

			 dayMission.Init();
		}
	}

	/// <summary>
	/// Every bonus handler follows the same pattern: each of the three slots whose type matches
	/// gets progress, and its message is shown; a matching slot that is already complete makes the
	/// method return at once, so later slots and LoadSubMission are not reached on that call.
	/// </summary>
	public void MissionCollideCar()
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Collide_Car)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Collide_Car)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Collide_Car)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		// After the increments, LoadSubMission advances the bonus set only if all three slots are
		// now complete.
		LoadSubMission();
	}

	public void MissionPowerDashCount()
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Powerdash_Count)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Powerdash_Count)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Powerdash_Count)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	public void MissionBurstModeCount()
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Burstmode_Count)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Burstmode_Count)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Burstmode_Count)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	public void MissionSlidingCount()
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Sliding_Count)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Sliding_Count)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Sliding_Count)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	/// <summary>
	/// Distance also counts toward the Run_Without_* slots, which are then reset to zero by
	/// MissionRunWithoutJump, MissionRunWithoutGold and MissionRunWithoutSliding when the forbidden
	/// action happens.
	/// </summary>
	public void MissionRunDistance(int val)
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Run_Distance ||
		   subMission.missionType1 == SubMissionType.Run_Without_Jump ||
		   subMission.missionType1 == SubMissionType.Run_Without_Gold ||
		   subMission.missionType1 == SubMissionType.Run_Without_Sliding)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			// Adds the distance amount passed in, not 1, so the caller decides the unit and step
			// size.
			subMission.AddMissionCompleteValue(1, val);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Run_Distance || 
		  subMission.missionType2 == SubMissionType.Run_Without_Jump ||
		  subMission.missionType2 == SubMissionType.Run_Without_Gold ||
		  subMission.missionType2 == SubMissionType.Run_Without_Sliding)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, val);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Run_Distance ||
		   subMission.missionType3 == SubMissionType.Run_Without_Jump ||
		   subMission.missionType3 == SubMissionType.Run_Without_Gold ||
		   subMission.missionType3 == SubMissionType.Run_Without_Sliding)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, val);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	/// <summary>
	/// Adds the gold amount picked up, so one call can add several units to the slot.
	/// </summary>
	public void MissionGetGold(int val)
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Get_Gold)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, val);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Get_Gold)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, val);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Get_Gold)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, val);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	/// <summary>
	/// Adds the score amount passed in, as MissionGetGold does for gold.
	/// </summary>
	public void MissionGetRunScore(int val)
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Get_RunScore)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, val);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Get_RunScore)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, val);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Get_RunScore)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, val);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	public void MissionDestoryCount()
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Destroy_Count)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Destroy_Count)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Destroy_Count)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	public void MissionHelmetUse()
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Using_Helmet)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Using_Helmet)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Using_Helmet)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	public void MissionGetMagnet()
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Get_Magnet)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Get_Magnet)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Get_Magnet)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	public void MissionGetSuperMagnet()
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Get_SuperMagnet)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Get_SuperMagnet)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Get_SuperMagnet)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	public void MissionGetExp2X()
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Get_Exp2X)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Get_Exp2X)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Get_Exp2X)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	public void MissionGetScore2X()
	{
		if(canBonusMission == false || subMission == null)
			return;		

		if(subMission.missionType1 == SubMissionType.Get_Score2X)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Get_Score2X)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Get_Score2X)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	public void MissionGetGold2X()
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Get_Gold2X)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Get_Gold2X)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Get_Gold2X)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	public void MissionGetWing()
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Get_Wing)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Get_Wing)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Get_Wing)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	public void MissionGetShield()
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Get_Shield)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Get_Shield)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Get_Shield)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	public void MissionGetRandomBox()
	{
		if(canBonusMission == false || subMission == null)
			return;

		if(subMission.missionType1 == SubMissionType.Get_Randombox)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.AddMissionCompleteValue(1, 1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Get_Randombox)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.AddMissionCompleteValue(2, 1);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Get_Randombox)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.AddMissionCompleteValue(3, 1);
			DisplaySuMissionMessage(3);
		}

		LoadSubMission();
	}

	/// <summary>
	/// Jumping clears progress on any Run_Without_Jump slot that is not yet complete, so that
	/// slot's distance has to be covered again without a jump; the popup is refreshed for it, but
	/// LoadSubMission is not called because a reset cannot complete the set.
	/// </summary>
	public void MissionRunWithoutJump()
	{
		if(canBonusMission == false || subMission == null)
			return;
		if(subMission.missionType1 == SubMissionType.Run_Without_Jump)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.InitMissionCompleteValue(1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Run_Without_Jump)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.InitMissionCompleteValue(2);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Run_Without_Jump)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.InitMissionCompleteValue(3);
			DisplaySuMissionMessage(3);
		}
	}

	/// <summary>
	/// Same reset as MissionRunWithoutJump, for Run_Without_Gold slots when gold is collected.
	/// </summary>
	public void MissionRunWithoutGold()
	{
		if(canBonusMission == false || subMission == null)
			return;
		if(subMission.missionType1 == SubMissionType.Run_Without_Gold)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.InitMissionCompleteValue(1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Run_Without_Gold)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.InitMissionCompleteValue(2);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Run_Without_Gold)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.InitMissionCompleteValue(3);
			DisplaySuMissionMessage(3);
		}
	}

	/// <summary>
	/// Same reset as MissionRunWithoutJump, for Run_Without_Sliding slots when the player slides.
	/// </summary>
	public void MissionRunWithoutSliding()
	{
		if(canBonusMission == false || subMission == null)
			return;
		if(subMission.missionType1 == SubMissionType.Run_Without_Sliding)
		{
			if(subMission.IsMissionComplete(1) == true)
			return;

			subMission.InitMissionCompleteValue(1);
			DisplaySuMissionMessage(1);
		}

		if(subMission.missionType2 == SubMissionType.Run_Without_Sliding)
		{
			if(subMission.IsMissionComplete(2) == true)
			return;

			subMission.InitMissionCompleteValue(2);
			DisplaySuMissionMessage(2);
		}	

		if(subMission.missionType3 == SubMissionType.Run_Without_Sliding)
		{
			if(subMission.IsMissionComplete(3) == true)
			return;

			subMission.InitMissionCompleteValue(3);
			DisplaySuMissionMessage(3);
		}
	}

	/// <summary>
	/// Must only be called with a non-null subMission; every caller in this class checks that
	/// first.
	/// </summary>
	public void LoadSubMission()
	{
		if(subMission.GetMissionCompleteAll() == false)
			return;
		
		// The manager advances the stored mission set, and then the local manager is thrown away
		// and rebuilt by InitSubMission from ComData.subMissionTable.currentMission, so the three
		// slots and their saved progress come from the newly loaded set.
		subMission.LoadNextSubMission();
		if(subMission != null)
		{
			subMission = null;
			InitSubMission();
		}
	}

	//Delivery
	public void MissionDelivery()
	{
		// Once the delivery target is reached, further deliveries are ignored, so the completion
		// popup appears only once.
		if(canDeliveryMission == false || deliveryMission == null || deliveryMission.GetMissionCompleted() == true)
			return;

		deliveryMission.AddDeliveryCount(1);
		DisplayDeliveryMessage();
	}
	
	// DayMission
	public void MissionDay()
	{
		// Each call marks one more letter collected, swaps the pickup character in the level and
		// plays the letter animation; calls after the word is finished are ignored.
		if(canDayMission == false || dayMission == null || dayMission.GetMissionCompleted() == true)
			return;

		dayMission.AddCompleteMissionIndex(1);

		ChangeDayMissionCharacter();

		StartCoroutine(ShowDayMissionUI());
	}

	/// <summary>
	/// Asks the level's current pickup point to spawn the day-mission pickup for the next letter
	/// index; DontRequireReceiver means nothing happens if that object has no CreateDayMission
	/// handler.
	/// </summary>
	public void CreateDayMissionItem()
	{
		if(gameManager == null || dayMission == null)
			return;

		int index = dayMission.GetDayMissionCharacterIndex();

		themeController tc = (themeController)gameManager.GetComponent(typeof(themeController));
		if(tc != null)
		{
			GameObject go = tc.GetPickupPoint();
			if(go != null)
				go.SendMessage("CreateDayMission", index, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// While letters remain, the pickup point is told which letter comes next; after the last
	/// letter it is told to remove the day-mission character.
	/// </summary>
	public void ChangeDayMissionCharacter()
	{
		if(gameManager == null || dayMission == null)
			return;

		int index = dayMission.GetDayMissionCharacterIndex();

		themeController tc = (themeController)gameManager.GetComponent(typeof(themeController));
		if(tc != null)
		{
			GameObject go = tc.GetPickupPoint();

			if(go != null)
			{
				if(dayMission.GetMissionCompleted() == false)
					go.SendMessage("ChangeDayMission", index, SendMessageOptions.DontRequireReceiver);
				else
					go.SendMessage("DestroyDayMissionCharacter", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Coroutine started by MissionDay; the completion popup is only raised after the panel has
	/// been shown and hidden, so it never overlaps the letter animation.
	/// </summary>
	public IEnumerator ShowDayMissionUI()
	{
		if(dayMissionUI == null)
			yield break;
		
		if(dayMissionUI.activeSelf == false)
			dayMissionUI.SetActive(true);
		
		// The completion index counts collected letters, so after the second letter the value 2
		// lights sprite index 1, dayMissionChar02.
		int dayMissionIndex = dayMission.GetCompleteMissionIndex();
		UISprite sprite = GetDayMissionSprite(dayMissionIndex - 1);
		if(sprite)
			sprite.color = Color.white;

		yield return new WaitForSeconds(dayMissionDisplayTime);

		dayMissionUI.SetActive(false);
	
		// Shows a popup only when this letter finished the whole word; DisplayDayMissionMessage
		// returns early otherwise.
		DisplayDayMissionMessage();
	}

	/// <summary>
	/// Builds each letter's sprite name from the prefix and a two-digit index, so font index 15
	/// gives prefix + "15" and index 1 gives prefix + "01"; missing slots are skipped.
	/// </summary>
	public void ChangeDayMissionItem()
	{
		string itemName;
		int index;

		if(dayMission != null && dayMission.fontType1 != null && dayMissionChar01 != null)
		{
			index = dayMission.fontType1;
			itemName = dayMissionDefaultItemName + string.Format("{0:00}", index);
			dayMissionChar01.spriteName = itemName;
		}

		if(dayMission != null && dayMission.fontType2 != null && dayMissionChar02 != null)
		{
			index = dayMission.fontType2;
			itemName = dayMissionDefaultItemName + string.Format("{0:00}", index);
			dayMissionChar02.spriteName = itemName;
		}

		if(dayMission != null && dayMission.fontType3 != null && dayMissionChar03 != null)
		{
			index = dayMission.fontType3;
			itemName = dayMissionDefaultItemName + string.Format("{0:00}", index); 
			dayMissionChar03.spriteName = itemName;
		}

		if(dayMission != null && dayMission.fontType4 != null && dayMissionChar04 != null)
		{
			index = dayMission.fontType4;
			itemName = dayMissionDefaultItemName + string.Format("{0:00}", index);
			dayMissionChar04.spriteName = itemName;
		}

		if(dayMission != null && dayMission.fontType5 != null && dayMissionChar05 != null)
		{
			index = dayMission.fontType5;
			itemName = dayMissionDefaultItemName + string.Format("{0:00}", index);
			dayMissionChar05.spriteName = itemName;
		}

		if(dayMission != null && dayMission.fontType6 != null && dayMissionChar06 != null)
		{
			index = dayMission.fontType6;
			itemName = dayMissionDefaultItemName + string.Format("{0:00}", index);
			dayMissionChar06.spriteName = itemName;
		}
	}

	/// <summary>
	/// Lights the first N letters, where N is the saved completion count, so a count of 3 turns
	/// sprites 0, 1 and 2 white and leaves the rest as they are.
	/// </summary>
	public void ChangeDayMissionState()
	{
		if(dayMission == null)
			return;

		int dayMissionIndex = dayMission.GetCompleteMissionIndex();

		for(int i = 0; i < dayMissionIndex; i++)
		{
			UISprite sprite = GetDayMissionSprite(i);
			if(sprite)
				sprite.color = Color.white;
		}
	}

	/// <summary>
	/// Zero-based: indexes 0 to 5 map to dayMissionChar01 to dayMissionChar06, and any other index
	/// returns null, which callers test with Unity's object truth check.
	/// </summary>
	public UISprite GetDayMissionSprite(int index)
	{
		UISprite sprite = null;
		switch(index)
		{
		case 0:
			sprite = dayMissionChar01;
			break;
		case 1:
			sprite = dayMissionChar02;
			break;
		case 2:
			sprite = dayMissionChar03;
			break;
		case 3:
			sprite = dayMissionChar04;
			break;
		case 4:
			sprite = dayMissionChar05;
			break;
		case 5:
			sprite = dayMissionChar06;
			break;
		}

		return sprite;
	}

	/// <summary>
	/// Slot numbers are 1 to 3; any other number returns an empty ComMissionValue with default
	/// fields, and the method returns null only when there is no bonus mission.
	/// </summary>
	public ComMissionValue GetSubMissionInfo(int index)
	{
		if(subMission == null)
			return null;

		ComMissionValue missionValue = new ComMissionValue();

		switch(index)
		{
		case 1:
			missionValue.missionValue = subMission.missionValue1;
			missionValue.completeValue = subMission.GetMissionCompleteValue(1);
			missionValue.missionExplain = subMission.missionExplain1;
			break;

		case 2:
			missionValue.missionValue = subMission.missionValue2;
			missionValue.completeValue = subMission.GetMissionCompleteValue(2);
			missionValue.missionExplain = subMission.missionExplain2;
			break;

		case 3:
			missionValue.missionValue = subMission.missionValue3;
			missionValue.completeValue = subMission.GetMissionCompleteValue(3);
			missionValue.missionExplain = subMission.missionExplain3;
			break;
		}

		return missionValue;
	}
	
	/// <summary>
	/// Type is the slot number 1 to 3; the single-slot popup appears only when that slot is
	/// complete, and a set-complete popup follows when all three are.
	/// </summary>
	public void DisplaySuMissionMessage(int type)
	{			
		if(subMission == null)
			return;

		if(subMission.IsMissionComplete(type) == true)
		{
			string message = null;
			string messageTitle;
			if(ComData.isKoreaVersion == true)
				messageTitle = missionMessageKor[0];
			else
				messageTitle = missionMessageEng[0];

			if(type == 1)
				message = subMission.missionExplain1;
			else if(type == 2)
				message = subMission.missionExplain2;
			else if(type == 3)
				message = subMission.missionExplain3;

			// The slot explanation goes into the title field and the localized "complete" text
			// into the subtitle, the same order on both the queued and direct paths.
			if(IsDisplayMessage() == true)
				InsertMessage(POPUP_TYPE.SUB_MISSION_ONE, message, messageTitle);
			else
				PopupSubMissionComplete(message, messageTitle);
		}

		// If the single-slot popup was just drawn directly, the root is now active, so this
		// set-complete message is queued behind it instead of being dropped.
		if(subMission.GetMissionCompleteAll() == true)
		{
			string messageTitle;
			if(ComData.isKoreaVersion == true)
				messageTitle = missionMessageKor[1];
			else
				messageTitle = missionMessageEng[1];

			if(IsDisplayMessage() == true)
				InsertMessage(POPUP_TYPE.SUB_MISSION_ALL, messageTitle);
			else
				PopupSubMissionCompleteAll(messageTitle);
		}
	}
	
	/// <summary>
	/// Does nothing while the popup root is already active, so callers check IsDisplayMessage first
	/// and queue instead; an empty title also shows nothing.
	/// </summary>
	public void PopupSubMissionComplete(string msgTitle, string msgSubTitle)
	{
		if(string.IsNullOrEmpty(msgTitle))
			return;
		
		if(popupMessageUI == null || missionCompleteUI == null || messageLabelTitle == null)
			return;
			
		if(popupMessageUI.activeSelf == false)
		{
			popupMessageUI.SetActive(true);
			
			if(missionCompleteUI.activeSelf == false)
				missionCompleteUI.SetActive(true);
				
			messageLabelTitle.text = msgTitle;
			messageLabelSubTitle.text = msgSubTitle;
		}
	}
	
	/// <summary>
	/// Uses the larger all-complete panel shared with delivery completion and day-mission
	/// completion; only the popup root's state decides whether it is drawn.
	/// </summary>
	public void PopupSubMissionCompleteAll(string message)
	{
		if(popupMessageUI == null || missionAllCompleteUI == null)
			return;
			
		if(popupMessageUI.activeSelf == false)
		{
			popupMessageUI.SetActive(true);
			
			if(missionAllCompleteUI.activeSelf == false)
				missionAllCompleteUI.SetActive(true);
				
			missionLabelComplete.text = message;
		}
	}
	
	/// <summary>
	/// Every delivery shows messages 1 and 2 as a progress popup; message 3 is added only when this
	/// delivery reached the target.
	/// </summary>
	public void DisplayDeliveryMessage()
	{
		if(deliveryMission == null)
			return;

		string message1 = deliveryMission.GetMessage(1);
		string message2 = deliveryMission.GetMessage(2);
		string message3 = deliveryMission.GetMessage(3);

		// An empty message 1 or 2 makes PopupDeliveryMessage return without activating the root,
		// in which case the completion popup below is drawn directly rather than queued.
		if(IsDisplayMessage() == true)
			InsertMessage(POPUP_TYPE.DELIVERY_ONE, message1, message2);
		else
			PopupDeliveryMessage(message1, message2);

		if(deliveryMission.GetMissionCompleted() == true)
		{
			if(IsDisplayMessage() == true)
				InsertMessage(POPUP_TYPE.DELIVERY_ALL, message3);
			else
				PopupDeliveryComplete(message3);
		}
	}
	
	/// <summary>
	/// Both strings must be non-empty and all four UI references set; otherwise the message is
	/// dropped silently.
	/// </summary>
	public void PopupDeliveryMessage(string msgTitle, string msgSubTitle)
	{
		if(string.IsNullOrEmpty(msgTitle) || string.IsNullOrEmpty(msgSubTitle))
			return;
		
		if(popupMessageUI == null || missionCompleteUI == null || messageLabelTitle == null || messageLabelSubTitle == null)
			return;
			
		if(popupMessageUI.activeSelf == false)
		{
			popupMessageUI.SetActive(true);
			
			if(missionCompleteUI.activeSelf == false)
				missionCompleteUI.SetActive(true);
				
			messageLabelTitle.text = msgTitle;
			messageLabelSubTitle.text = msgSubTitle;		
		}
	}
	
	/// <summary>
	/// Draws the delivery completion text on the all-complete panel, only when the text is
	/// non-empty and the popup root is hidden.
	/// </summary>
	public void PopupDeliveryComplete(string message)
	{
		if(string.IsNullOrEmpty(message))
			return;
		
		if(popupMessageUI == null || missionAllCompleteUI == null || missionLabelComplete == null)
			return;
			
		if(popupMessageUI.activeSelf == false)
		{
			popupMessageUI.SetActive(true);
			
			if(missionAllCompleteUI.activeSelf == false)
				missionAllCompleteUI.SetActive(true);
				
			missionLabelComplete.text = message;
		}
	}

	/// <summary>
	/// Only raises a popup once the whole word is collected; earlier letters are shown by
	/// ShowDayMissionUI alone.
	/// </summary>
	public void DisplayDayMissionMessage()
	{
		if(dayMission == null || dayMission.GetMissionCompleted() == false)
			return;

		string messageTitle;
		if(ComData.isKoreaVersion == true)
			messageTitle = missionMessageKor[2];
		else 
			messageTitle = missionMessageEng[2];

		if(IsDisplayMessage() == true)
			InsertMessage(POPUP_TYPE.DAY_MISSION, messageTitle);
		else
			PopupDayMissionComplete(messageTitle);
	}

	/// <summary>
	/// Same all-complete panel as PopupSubMissionCompleteAll, used here with the day-mission title.
	/// </summary>
	public void PopupDayMissionComplete(string message)
	{
		if(popupMessageUI == null || missionAllCompleteUI == null)
			return;

		if(popupMessageUI.activeSelf == false)
		{
			popupMessageUI.SetActive(true);
						
			if(missionAllCompleteUI.activeSelf == false)
				missionAllCompleteUI.SetActive(true);
				
			missionLabelComplete.text = message;
		}
	}

	/// <summary>
	/// An active popup root means a popup is on screen; with no root assigned this returns false,
	/// so messages go to the direct Popup* methods, which then return without drawing.
	/// </summary>
	public bool IsDisplayMessage()
	{
		return (popupMessageUI != null ? popupMessageUI.activeSelf : false);
	}
	
	/// <summary>
	/// One-string form, used for the set, delivery-complete and day-mission popups, which carry
	/// only a title.
	/// </summary>
	public void InsertMessage(POPUP_TYPE type, string message)
	{
		PopupMessageInfo messageInfo = new PopupMessageInfo(type, message);
		if(messageInfo != null)
			popupMessageList.Add(messageInfo);
	}

	/// <summary>
	/// Two-string form for popups that also fill the subtitle label.
	/// </summary>
	public void InsertMessage(POPUP_TYPE type, string message1, string message2)
	{
		PopupMessageInfo messageInfo = new PopupMessageInfo(type, message1, message2);
		if(messageInfo != null)
			popupMessageList.Add(messageInfo);
	}
	
	/// <summary>
	/// Shows at most one queued popup per frame and only while the root is hidden; each Popup* call
	/// activates the root, which blocks the rest of the queue until it is closed.
	/// </summary>
	public void ProcessPopupMessage()
	{
		if(IsDisplayMessage() == true)
			return;
			
		if(popupMessageList == null || popupMessageList.length <= 0)
			return;
				
		// Shift removes the oldest entry, so popups appear in the order they were raised.
		PopupMessageInfo messageInfo = (PopupMessageInfo)popupMessageList.Shift();
		if(messageInfo == null)
			return;
		
		POPUP_TYPE msgType = messageInfo.messageType;		
		// Dispatch by type to the matching Popup* method; an entry with any other type is removed
		// from the queue without being shown.
		if(msgType == POPUP_TYPE.SUB_MISSION_ONE)
			PopupSubMissionComplete(messageInfo.messageTitle, messageInfo.messageSubTitle);
		else if(msgType == POPUP_TYPE.SUB_MISSION_ALL)
			PopupSubMissionCompleteAll(messageInfo.messageTitle);
		else if(msgType == POPUP_TYPE.DELIVERY_ONE)		
			PopupDeliveryMessage(messageInfo.messageTitle, messageInfo.messageSubTitle);		
		else if(msgType == POPUP_TYPE.DELIVERY_ALL)
			PopupDeliveryComplete(messageInfo.messageTitle);
		else if(msgType == POPUP_TYPE.DAY_MISSION)
			PopupDayMissionComplete(messageInfo.messageTitle);
	}

	// Set Test Mission
	public void SetSubMissionInfoForTest()
	{
		// Builds three fixed slots with formatted explanations and no stored progress, then lets
		// Init prepare the manager.
		subMission = new SubMissionItemMgr();

		string collideCarExplain = "Collide Car {0:0} Using";
		string powerDashExplain = "Power Dash {0:0} Using";
		string burstModeExplain = "Burst Mode {0:0} Using";

		if(subMission != null)
		{
			subMission.missionType1 = SubMissionType.Collide_Car;
			subMission.missionValue1 = 2;
			subMission.missionExplain1 = string.Format(collideCarExplain, 2);
			
			subMission.missionType2 = SubMissionType.Powerdash_Count;
			subMission.missionValue2 = 2;
			subMission.missionExplain2 = string.Format(powerDashExplain, 2);
			
			subMission.missionType3 = SubMissionType.Run_Without_Sliding;
			subMission.missionValue3 = 1000;			
			subMission.missionExplain3 = string.Format(burstModeExplain, 1000);
			
			subMission.Init();
		}
	}

	/// <summary>
	/// Fixed delivery of three items so delivery popups can be tried without server data.
	/// </summary>
	public void SetDeliveryMissionInfoForTest()
	{
		deliveryMission = new DeliveryMissionItemMgr();
		if(deliveryMission != null)
		{
			deliveryMission.index = 1;
			deliveryMission.deliveryType = DeliveryType.PIZZA;
			deliveryMission.deliveryCount = 3;
			
			deliveryMission.Init();
		}
	}

	/// <summary>
	/// Fixed six-letter word with one font index per letter, used in place of today's data.
	/// </summary>
	public void SetDayMissionInfoForTest()
	{		
		dayMission = new DayMissionItemMgr();
		if(dayMission != null)
		{
			dayMission.index = 8;
			dayMission.fullName = "ORANGE";
			dayMission.fontType1 = 15;
			dayMission.fontType2 = 18;
			dayMission.fontType3 = 1;
			dayMission.fontType4 = 14;
			dayMission.fontType5 = 7;
			dayMission.fontType6 = 5;
	
			dayMission.Init();
		}

		// Mirrors the test word into a DayMissionItem and stores it in ComData.dayMissionInfo, so
		// code that reads ComData sees the same word as this manager.
		DayMissionItem item = new DayMissionItem();
		if(item != null)
		{
			item.index = dayMission.index;
			item.fullName = dayMission.fullName;
			item.fontType1 = dayMission.fontType1;
			item.fontType2 = dayMission.fontType2;
			item.fontType3 = dayMission.fontType3;
			item.fontType4 = dayMission.fontType4;
			item.fontType5 = dayMission.fontType5;
			item.fontType6 = dayMission.fontType6;
		}

		DayMissionInfo info = new DayMissionInfo();
		if(info != null)
			info.todayMissionItem = item;

		ComData.dayMissionInfo = info;
	}

	/// <summary>
	/// Coroutine that forces slots 1, 2 and 3 complete half a second apart and shows each result;
	/// after slot 3 DisplaySuMissionMessage also raises the set-complete popup, and LoadSubMission
	/// is not called.
	/// </summary>
	public IEnumerator TestSubMisissionComplete()
	{
		if(subMission != null)
		{
			subMission.SetMissionComplete(1);
			DisplaySuMissionMessage(1);

			yield return new WaitForSeconds(0.5f);

			subMission.SetMissionComplete(2);
			DisplaySuMissionMessage(2);

			yield return new WaitForSeconds(0.5f);

			subMission.SetMissionComplete(3);
			DisplaySuMissionMessage(3);
		}
	}
}
