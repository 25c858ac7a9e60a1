/*
 * Loads the shared game tables into static ComData fields and restores the player's choices when
 * the main screen object wakes. Awake builds each table only while its ComData slot is null, so a
 * later Awake reuses loaded data and only resets each item's special selection. The user record is
 * created after the tables, and then InitSelection picks the character, moto and relay character
 * from saved IDs. Start and OnMainDataRandomBoxClose form a loop: each pending random box is
 * consumed and shown as a popup whose close callback re-enters OnMainDataRandomBoxClose. That
 * callback shows any level-up popups caused by the reward before checking for the next box.
 */
using System;
using UnityEngine;

[Serializable]
public class uiMainData : MonoBehaviour{
	
	[NonSerialized]
	public static uiMainData mainData;
	
	/// <summary>
	/// When set, Awake deletes all PlayerPrefs before anything is read, so every load below sees an
	/// empty save.
	/// </summary>
	public bool	clearSaveDataAtStart;

	public bool	isKoreaVersion;
	public bool	isKakaoVersion;
	
	//data
	public int		StartCharIndex = 1;
	/// <summary>
	/// StartCharIndex and StartMotoIndex are IDs matched by findCharWithID and findMotoWithID in
	/// InitSelection, used only when no selection has been saved.
	/// </summary>
	public int		StartMotoIndex = 1;
	/// <summary>
	/// Coin, glove and tire amounts are passed to UserInfo.LoadTatal only when ComData.user is
	/// first created.
	/// </summary>
	public int		StartCoin = 2000;
	public int		StartGlove = 10;
	public int		StartTire = 10;

	/// <summary>
	/// Items granted to a new player; CheckStartItem applies them.
	/// </summary>
	public StartItemSetting[]	StartItems;
	
	/// <summary>
	/// Each path is passed through DataParser.ToResourcesPath before it is loaded in Awake.
	/// </summary>
	public string charInfoTablePath;
	public string motoInfoTablePath;
	public string itemInfoTablePath;
	public string levelupTablePath;
	public string upgradeTablePath;
	public string subMissionTablePath;
	
	public string dayMissionTable;
	public string dayMissionMixTable;
	public string deliveryMissionTable;
	
	public string randomBoxTableRoot;
	
	/// <summary>
	/// Character level captured before the first random-box popup. OnMainDataRandomBoxClose
	/// compares it with the current level to step through level-ups, and 0 means no level was
	/// captured.
	/// </summary>
	private	int	oldCharLevel = 0;
	
	public void Awake(){

		mainData = this;
		
		// Runs before any PlayerPrefs read below, including the tutorial flags at the end of
		// Awake.
		if(clearSaveDataAtStart == true)
			PlayerPrefs.DeleteAll();
		
		ComData.isKoreaVersion = isKoreaVersion;
		ComData.isKakaoVersion = isKakaoVersion;
		
		int		i = 0;
		// Each table is built only if its ComData slot is still null, so a later Awake keeps the
		// data already in memory.
		if(ComData.levelupTable == null)
		{
			ComData.levelupTable = new CharExpInfo();
			ComData.levelupTable.loadExpInfo(DataParser.ToResourcesPath(levelupTablePath));
		}

		if(ComData.upgradeTable == null)
		{
			ComData.upgradeTable = new UpgradeInfo();
			ComData.upgradeTable.loadUpgradeInfo(DataParser.ToResourcesPath(upgradeTablePath));
		}
		

		if(ComData.character == null)
			ComData.character = CharInfoLoader.loadExpDataFromResource(DataParser.ToResourcesPath(charInfoTablePath));
		if(ComData.moto == null)
			ComData.moto = MotoInfoLoader.loadExpDataFromResource(DataParser.ToResourcesPath(motoInfoTablePath));
		// Item initialization and starting-item grants run only on the first load; on later loads
		// the else branch only clears each item's specialSelected flag.
		if(ComData.itemInfo == null){
			ComData.itemInfo = ItemInfoLoader.loadExpDataFromResource(DataParser.ToResourcesPath(itemInfoTablePath));
			if(ComData.itemInfo != null && ComData.itemInfo.Length > 0){
				for(i = 0; i < ComData.itemInfo.Length; i++)
					ComData.itemInfo[i].InitItemInfo();
			}			
			
			// Must follow the item initialization above, because it looks items up by ID in
			// ComData.itemInfo.
			CheckStartItem();
		}
		else
		{
			if(ComData.itemInfo != null && ComData.itemInfo.Length > 0){
				for(i = 0; i < ComData.itemInfo.Length; i++)
					ComData.itemInfo[i].specialSelected = false;
			}
		}
		
		
		if(ComData.subMissionTable == null){
			ComData.subMissionTable = new SubMissionInfo();
			if(ComData.subMissionTable != null)
				ComData.subMissionTable.initSubMission(DataParser.ToResourcesPath(subMissionTablePath));
		}

		//coin은 미션 테이블 초기화를 통해서 지급하므로 미션 테이블 초기화를 먼저 하자
		if(ComData.dayMissionInfo == null)
		{
			ComData.dayMissionInfo = new DayMissionInfo();
			if(ComData.dayMissionInfo != null)
				ComData.dayMissionInfo.initDayMissionInfo(DataParser.ToResourcesPath(dayMissionTable), DataParser.ToResourcesPath(dayMissionMixTable));
		}

		if(ComData.deliveryMissionInfo == null)
		{
			ComData.deliveryMissionInfo = new DeliveryMissionInfo();
			if(ComData.deliveryMissionInfo != null)
				ComData.deliveryMissionInfo.initDeliveryMissionInfo(DataParser.ToResourcesPath(deliveryMissionTable));
		}

		// Runs on every Awake, after the level-up table exists, because InitCharInfo receives
		// ComData.levelupTable.
		if(ComData.character != null && ComData.character.Length > 0){
			for(i = 0; i < ComData.character.Length; i++)
				ComData.character[i].InitCharInfo(ComData.levelupTable);
		}
		
		if(ComData.moto != null && ComData.moto.Length > 0){
			for(i = 0; i < ComData.moto.Length; i++)
				ComData.moto[i].InitMotoInfo();
		}

		
		// Created after the mission tables, as the note above requires; the start amounts apply
		// only on this first creation.
		if(ComData.user == null){
			ComData.user = new UserInfo();
			ComData.user.LoadTatal(StartCoin, StartGlove, StartTire);
		}
		
		// Depends on the character, moto and user data set up above.
		InitSelection();
		
		// Any positive stored value counts as complete; a missing key reads as 0 and gives false.
		int completeTutorial = PlayerPrefs.GetInt("TutorialComplete", 0);
		if(completeTutorial > 0)
			ComData.isTutorialEnd = true;
		else
			ComData.isTutorialEnd = false;

		int completeOfferTutorial = PlayerPrefs.GetInt("TutorialCompleteOffer", 0);
		if(completeOfferTutorial > 0)
			ComData.isOfferTutorialBonus = true;
		else
			ComData.isOfferTutorialBonus = false;

	}
	
	public void Start()
	{
		if(ComData.isEndGame == false)
		{
			// Skipped when ComData.isEndGame is set. Otherwise one pending random box is handled
			// here and the rest are chained through the popup close callback.
			ItemInfo randomCounted = DataParser.checkRandomBox();
			if(randomCounted != null && randomCounted.itemSkillType == ItemSkillType.RANDOM_BOX)
			{
				randomCounted.SubtractCount();
				uiMainController mainCont = (uiMainController)gameObject.GetComponent(typeof(uiMainController));
				if(mainCont != null)
				{
					// Level is captured before the reward is applied, so the close handler can
					// tell whether the box raised it.
					if(ComData.selectedCharacter != null)
						oldCharLevel = ComData.selectedCharacter.getLevel();
				
					// The popup calls back into this object by the method name
					// OnMainDataRandomBoxClose, so renaming that method breaks the chain.
					mainCont.LoadRandomBoxPopup(randomCounted.itemID, this.gameObject, "OnMainDataRandomBoxClose");

				}
			
			}
		}
	}
	
	public void OnDestroy()
	{
		int i;
		// Releases per-object resources, while the arrays themselves stay in ComData for a later
		// Awake to reuse.
		if(ComData.character != null && ComData.character.Length > 0){
			for(i = 0; i < ComData.character.Length; i++)
				ComData.character[i].destroyResources();
		}
		
		if(ComData.moto != null && ComData.moto.Length > 0){
			for(i = 0; i < ComData.moto.Length; i++)
				ComData.moto[i].destroyResources();
		}
		
		mainData = null;
	}	
	
	//--moto related func
	public int countMotoWithType(MotoType type)
	{
		// Counts the non-null motos whose type matches; returns 0 when the table is not loaded.
		if(ComData.moto == null)
			return 0;
		
		int	result = 0;
		for(var i = 0; i < ComData.moto.Length; i++){
			if(ComData.moto[i] == null){
				continue;
			}
			
			if(ComData.moto[i].motoType == type)
				result++;
		}
		
		return result;
	}
	
	//--character related func
	public CharInfo findCharWithID(int id)
	{
		// Returns the first non-null character with the given ID in array order, or null when the
		// table is missing or no ID matches.
		if(ComData.character == null)
			return null;
		
		CharInfo result = null;
		for(int i = 0; i < ComData.character.Length; i++){
			if(ComData.character[i] == null){
				continue;
			}
			
			if(ComData.character[i].charID == id){
				result = ComData.character[i];
				break;
			}
		}
		
		return result;
		
	}
	
	public MotoInfo findMotoWithID(int id)
	{
		// Same lookup as findCharWithID, applied to motos by motoID.
		if(ComData.moto == null)
			return null;
		
		MotoInfo result = null;
		for(var i = 0; i < ComData.moto.Length; i++){
			if(ComData.moto[i] == null){
				continue;
			}
			
			if(ComData.moto[i].motoID == id){
				result = ComData.moto[i];
				break;
			}
		}
		
		return result;
		
	}

	public void autoSetRelayCharacter()
	{
		if(ComData.character == null)
			return;
		
		// Continues only when the selected or relay character is unset, or when both are the same
		// character; a distinct relay that is already set is kept.
		if(ComData.selectedCharacter != null && ComData.relayCharacter != null && ComData.selectedCharacter.charID != ComData.relayCharacter.charID)
			return;
		
		UnityScript.Lang.Array	list = new UnityScript.Lang.Array();
		CharInfo	item;
		// Collects the owned characters other than the selected one, and the last in array order
		// becomes the relay. For example, with IDs 1, 3 and 5 owned and 1 selected, the candidates
		// are 3 and 5, and 5 is chosen.
		for(var i = 0; i < ComData.character.Length; i++){
			item = ComData.character[i];
			if(item == null){
				continue;
			}
			
			if(ComData.selectedCharacter != null && ComData.selectedCharacter.charID == item.charID){
				continue;
			}
			
			if(item.isPossession() == true)
				list.Add(item);
		}
		
		// Updates the saved relay ID and the in-memory relayCharacter together; with no candidates
		// nothing changes.
		if(list != null && list.length > 0 && ComData.user != null){
			item = list[list.length - 1] as CharInfo;
			if(item != null){
				ComData.user.SaveRelayChar(item.charID);
				ComData.relayCharacter = item;
			}
		}
		
	}
	
	
	//----------------------------------------------------------
	private void InitSelection()
	{
		if(ComData.character != null && ComData.character.Length > 0)
		{
			int		selectedID = 0;
			if(ComData.user != null)
				selectedID = ComData.user.LoadCharSelected();
			
			// A saved ID of zero or less means no choice yet: the start character is selected,
			// marked owned and challenge-complete, and its ID is saved.
			if(selectedID <= 0){
				//default
				ComData.selectedCharacter = findCharWithID(StartCharIndex);
				if(ComData.user != null && ComData.selectedCharacter != null){
					ComData.selectedCharacter.SaveChallengeComplete(true);
					ComData.selectedCharacter.SavePossession(true);
					ComData.user.SaveCharSelected(StartCharIndex);
				}
			}
			else{
				ComData.selectedCharacter = findCharWithID(selectedID);
			}
			
			// Falls back to the first array entry when neither the saved ID nor the start ID
			// matches a character.
			if(ComData.selectedCharacter == null)
				ComData.selectedCharacter = ComData.character[0];
			
			ComData.selectedCharacter.setSelected(true);
			
		}
		
		if(ComData.moto != null && ComData.moto.Length > 0)
		{
			int		selectedID = 0;
			if(ComData.user != null)
				selectedID = ComData.user.LoadMotoSelected();
			
			// Same rules as the character block, using StartMotoIndex and the saved moto ID.
			if(selectedID <= 0)
			{
				//default
				ComData.selectedMoto = findMotoWithID(StartMotoIndex);
				if(ComData.user != null && ComData.selectedMoto != null){
					ComData.selectedMoto.SaveChallengeComplete(true);
					ComData.selectedMoto.SavePossession(true);
					ComData.user.SaveMotoSelected(StartMotoIndex);
				}
			}
			else
			{
				ComData.selectedMoto = findMotoWithID(selectedID);
			}
			
			if(ComData.selectedMoto == null)
				ComData.selectedMoto = ComData.moto[0];
			
			ComData.selectedMoto.setSelected(true);
			
		}
		
		if(ComData.character != null && ComData.character.Length > 0)
		{
			int		relayID = 0;
			if(ComData.user != null)
				relayID = ComData.user.LoadRelayChar();
			
			// With no saved relay, relayCharacter keeps its current value. The return ends
			// InitSelection, and since this is the last block it skips nothing.
			if(relayID <= 0)
			{
				return;
			}
			else{
				ComData.relayCharacter = findCharWithID(relayID);
			}
			
		}

	}
	
	private void CheckStartItem(){
		if(StartItems == null)
			return;

		ItemInfo 	item;
		foreach(StartItemSetting setting in StartItems)
		{
			// Grants an item only if its configured count is positive and no encrypted count key
			// exists for it yet; the item's current count must also be zero or less.
			if(setting != null && setting.itemCount > 0 && !CryptPrefs.HasKey("I"+setting.itemID+"Count"))
			{
				item = ItemInfoController.getItemInfoFromID(setting.itemID, ComData.itemInfo);
				if(item != null && item.count <= 0)
					item.AddCount(setting.itemCount);
			}
		}
		
	}
	
	public void OnMainDataRandomBoxClose()
	{
		uiMainController mainCont = (uiMainController)gameObject.GetComponent(typeof(uiMainController));
		if(mainCont != null)
			mainCont.closeAllPopup();
		
		// Each call shows at most one popup: a level-up popup for the next level if the box raised
		// the level, otherwise the next random box. For example, with oldCharLevel 3 and a current
		// level of 5, successive calls show the level 4 popup, then the level 5 popup, and the
		// third call moves on to boxes.
		int		charLevel = ComData.selectedCharacter.getLevel();
		if(oldCharLevel > 0 && charLevel > oldCharLevel)
		{
			//레벨업 한거다.
			CharExpInfo.CharExpItem newCharLevel = ComData.levelupTable.getCharExpItem(oldCharLevel + 1);
			if(newCharLevel != null)
			{
				mainCont.LoadLevelupPopup(newCharLevel, this.gameObject, "OnMainDataRandomBoxClose");

			}
			oldCharLevel++;
			mainCont.UpdateGameMoney();
		}
		else{
			// oldCharLevel is not recaptured here, so later level-ups are measured from the level
			// already stepped to.
			ItemInfo randomCounted = DataParser.checkRandomBox();
			if(randomCounted != null && randomCounted.itemSkillType == ItemSkillType.RANDOM_BOX)
			{
				randomCounted.SubtractCount();
				if(mainCont != null)
				{
					mainCont.LoadRandomBoxPopup(randomCounted.itemID, this.gameObject, "OnMainDataRandomBoxClose");
					mainCont.UpdateGameMoney();
					return;
				}
			}
			
			mainCont.UpdateGameMoney();
		}
	}

}
