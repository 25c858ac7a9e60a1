/*
 * Random box popup that shows a box view until the player taps it. The tap draws one reward from
 * the box table row chosen by randomBoxIndex, grants it at once and shows it in the reward view.
 * Enabling or disabling the popup resets it to the box view and clears the last drawn item, so
 * getRandomBoxItem returns a result only after a tap during the current showing. setInfo must run
 * before the tap to set the box index and, optionally, to retarget the close button. Rewards
 * update ComData and can complete unlock challenges on locked characters and motos.
 */
using UnityEngine;

public class PopupRandomBox : MonoBehaviour
{
	public GameObject mButtonClose;
	
	public Transform randomBoxView;
	public Transform rewardView;
	
	public Transform iconGold;
	public Transform iconCash;
	public Transform iconExp;
	public UITexture iconItem;
	public UILabel labelCount;
	
	/// <summary>
	/// Row selector passed to RandomBoxInfo.init. It is set by setInfo and is not reset on enable.
	/// </summary>
	int randomBoxIndex;
	/// <summary>
	/// The last drawn reward. It is null before a tap, after enable or disable, or when the draw
	/// produced nothing.
	/// </summary>
	RandomBoxItem randomBoxItem;
	
	// Use this for initialization
	public void Start ()
	{
	
	}
	
	// Update is called once per frame
	public void Update ()
	{
	
	}
	
	public void OnEnable()
	{
		initView();
		randomBoxItem = null;
	}
	
	public void OnDisable()
	{
		initView();
		randomBoxItem = null;
	}
	
	public RandomBoxItem getRandomBoxItem()
	{
		return randomBoxItem;
	}
	
	/// <summary>
	/// The index is stored even when a button argument is null; in that case only the close-button
	/// rewiring is skipped.
	/// </summary>
	public void setInfo(int index, GameObject ButtonTarget, string ButtonFunction)
	{
		randomBoxIndex = index;
		
		if(ButtonTarget == null || ButtonFunction == null)
			return;
		
		if(mButtonClose != null)
		{
			UIButtonMessage bm = (UIButtonMessage)mButtonClose.gameObject.GetComponent(typeof(UIButtonMessage));
			if(bm != null)
			{
				bm.target = ButtonTarget;
				bm.functionName = ButtonFunction;
			}
		}
	}
	
	public void initView()
	{
		if(randomBoxView != null) randomBoxView.gameObject.SetActive(true);
		if(rewardView != null) rewardView.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The views switch whether or not getItem produced a reward.
	/// </summary>
	public void OnRandomBoxClick()
	{
		getItem();
		
		if(randomBoxView != null) randomBoxView.gameObject.SetActive(false);
		if(rewardView != null) rewardView.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Builds a new RandomBoxInfo from the table on every tap, picks one row and applies it by
	/// giveType. setValue1 is the id for ITEM, CHAR and MOTO. setValue2 is the amount for GOLD,
	/// CASH, EXP and ITEM.
	/// </summary>
	void getItem()
	{
		// Compared with ComData.isKakaoVersion below, so level-up iron bags are granted only when
		// that flag is true.
		bool useIronbagSystem = true;
		
		randomBoxItem = null;
		if(uiMainData.mainData == null)
			return;
		
		RandomBoxInfo tempInfo = new RandomBoxInfo();
		
		if(tempInfo != null)
			tempInfo.init(randomBoxIndex, DataParser.ToResourcesPath(uiMainData.mainData.randomBoxTableRoot));
		
		randomBoxItem = tempInfo.pickItem();
		
		if(randomBoxItem == null)
			return;
		
		int itemID = randomBoxItem.setValue1;
		int value = randomBoxItem.setValue2;
		
		// Hides every icon so that only the one for this giveType is switched on below. labelCount
		// is shown or hidden separately in each branch.
		disableIcons();
		
		// GOLD adds the amount to goldCount, and CASH adds it to starCount.
		if(randomBoxItem.giveType == RandomBoxGiveType.GOLD)
		{
			if(iconGold != null)
				iconGold.gameObject.SetActive(true);
			
			if(labelCount != null)
			{
				labelCount.gameObject.SetActive(true);
				labelCount.text = value.ToString();
			}
			
			if(ComData.user != null)
				ComData.user.SaveGoldCount(ComData.user.goldCount + value);
		}
		else if(randomBoxItem.giveType == RandomBoxGiveType.CASH)
		{
			if(iconCash != null)
				iconCash.gameObject.SetActive(true);
			
			if(labelCount != null)
			{
				labelCount.gameObject.SetActive(true);
				labelCount.text = value.ToString();
			}
			
			if(ComData.user != null)
				ComData.user.SaveStarCount(ComData.user.starCount + value);
		}
		else if(randomBoxItem.giveType == RandomBoxGiveType.EXP)
		{
			if(iconExp != null)
				iconExp.gameObject.SetActive(true);
			
			if(labelCount != null)
			{
				labelCount.gameObject.SetActive(true);
				labelCount.text = value.ToString();
			}
			
			// Experience is saved first. The loop then raises the level while the total reaches
			// the next level's charExp, so one grant can add several levels. Example: at level 3
			// with 90 experience, gaining 200 gives 290. If level 4 needs 150 and level 5 needs
			// 280, the character reaches level 5. The loop stops there when level 6 needs more or
			// has no table row.
			if(ComData.selectedCharacter != null)
			{
				ComData.selectedCharacter.SaveExperience(ComData.selectedCharacter.getExperience() + value);
				
				// The loop ends when the level-up table is missing, when the next level has no
				// row, or when experience falls short.
				while(true)
				{
					if(ComData.levelupTable != null)
					{
						CharExpInfo.CharExpItem item = ComData.levelupTable.getCharExpItem(ComData.selectedCharacter.getLevel()+1);
						
						if(item == null)
							break;
						
						if(ComData.selectedCharacter.getExperience() >= item.charExp)
						{
							// Each level reached grants that row's item, gold, star and iron bag
							// rewards. Each one is recorded as a LEVELUP post carrying the
							// character id and the new level.
							ComData.selectedCharacter.SaveLevel(ComData.selectedCharacter.getLevel()+1);
							
							// The item reward is added and posted only if its id is found in
							// ComData.itemInfo.
							ItemInfo tempItem = ItemInfoController.getItemInfoFromID(item.levelUpItemID, ComData.itemInfo);
							
							if(tempItem != null)
							{
								tempItem.AddCount(item.levelUpItemValue);
								
								PostData temp = new PostData();
								
								temp.type = PostType.LEVELUP;
								temp.value1 = ComData.selectedCharacter.charID;
								temp.value2 = ComData.selectedCharacter.getLevel();
								temp.itemType = PostItemType.ITEM;
								temp.itemID = tempItem.itemID;
								temp.itemCount = item.levelUpItemValue;
								
								PostManager.addPostData(temp);
							}
							
							if(ComData.user != null)
							{
								if(item.levelUpGold > 0)
									ComData.user.SaveGoldCount(ComData.user.goldCount + item.levelUpGold);
								
								if(item.levelUpGold > 0)
								{
									PostData temp = new PostData();
									
									temp.type = PostType.LEVELUP;
									temp.value1 = ComData.selectedCharacter.charID;
									temp.value2 = ComData.selectedCharacter.getLevel();
									temp.itemType = PostItemType.GOLD;
									temp.itemID = 0;
									temp.itemCount = item.levelUpGold;
									
									PostManager.addPostData(temp);
								}
								
								if(item.levelUpStar > 0)
									ComData.user.SaveStarCount(ComData.user.starCount + item.levelUpStar);
								
								if(item.levelUpStar > 0)
								{
									PostData temp = new PostData();
									
									temp.type = PostType.LEVELUP;
									temp.value1 = ComData.selectedCharacter.charID;
									temp.value2 = ComData.selectedCharacter.getLevel();
									temp.itemType = PostItemType.STAR;
									temp.itemID = 0;
									temp.itemCount = item.levelUpStar;
									
									PostManager.addPostData(temp);
								}
								
								// Iron bags need both a positive amount and the version flag equal
								// to useIronbagSystem, which is true.
								if(item.levelUpIronbag > 0 && ComData.isKakaoVersion == useIronbagSystem)
									ComData.user.SaveIronbagCount(ComData.user.ironbagCount + item.levelUpIronbag);
								
								if(item.levelUpIronbag > 0  && ComData.isKakaoVersion == useIronbagSystem)
								{
									PostData temp = new PostData();
									
									temp.type = PostType.LEVELUP;
									temp.value1 = ComData.selectedCharacter.charID;
									temp.value2 = ComData.selectedCharacter.getLevel();
									temp.itemType = PostItemType.TIRE;
									temp.itemID = 0;
									temp.itemCount = item.levelUpIronbag;
									
									PostManager.addPostData(temp);
								}
							}
						}
						else
							break;
					}
					else
						break;
				}
			}
		}
		else if(randomBoxItem.giveType == RandomBoxGiveType.ITEM)
		{
			// An item id that is not found grants nothing and hides both the icon and the count.
			ItemInfo tempItem = ItemInfoController.getItemInfoFromID(itemID, ComData.itemInfo);
			
			if(tempItem != null)
			{
				if(iconItem != null)
				{
					iconItem.gameObject.SetActive(true);
					iconItem.mainTexture = tempItem.getIcon();
				}
				
				if(labelCount != null)
				{
					labelCount.gameObject.SetActive(true);
					labelCount.text = value.ToString();
				}
				
				tempItem.AddCount(value);
				
				// After the count is added, characters whose CHAR_ITEM unlock needs this item are
				// checked again.
				checkChallengeCompleteForCharItem(tempItem);
			}
			else
			{
				if(iconItem != null)
					iconItem.gameObject.SetActive(false);
				
				if(labelCount != null)
					labelCount.gameObject.SetActive(false);
			}
		}
		else if(randomBoxItem.giveType == RandomBoxGiveType.CHAR)
		{
			// A character reward shows the face icon and marks the character as owned and its
			// challenge as complete. No count is shown.
			CharInfo tempChar = null;
			
			if(uiMainData.mainData != null)
				tempChar = uiMainData.mainData.findCharWithID(itemID);
			
			if(labelCount != null)
				labelCount.gameObject.SetActive(false);
			
			if(tempChar != null)
			{
				if(iconItem != null)
				{
					iconItem.gameObject.SetActive(true);
					iconItem.mainTexture = tempChar.getFaceIcon();
				}
				
				tempChar.SavePossession(true);
				
				tempChar.SaveChallengeComplete(true);
			}
			else
			{
				if(iconItem != null)
					iconItem.gameObject.SetActive(false);
			}
		}
		else if(randomBoxItem.giveType == RandomBoxGiveType.MOTO)
		{
			// A moto reward is marked as owned and its challenge as complete. Count-based
			// challenges for its moto type are then checked again.
			MotoInfo tempMoto = null;
			
			if(uiMainData.mainData != null)
				tempMoto = uiMainData.mainData.findMotoWithID(itemID);
			
			if(labelCount != null)
				labelCount.gameObject.SetActive(false);
			
			if(tempMoto != null)
			{
				if(iconItem != null)
				{
					iconItem.gameObject.SetActive(true);
					iconItem.mainTexture = tempMoto.getIcon();
				}
				
				tempMoto.SavePossession(true);
				
				tempMoto.SaveChallengeComplete(true);
				
				checkChallengeCompleteForBikePossession(tempMoto.motoType);
			}
			else
			{
				if(iconItem != null)
					iconItem.gameObject.SetActive(false);
			}
		}
	}
	
	void disableIcons()
	{
		if(iconGold != null)
			iconGold.gameObject.SetActive(false);
		
		if(iconCash != null)
			iconCash.gameObject.SetActive(false);
		
		if(iconExp != null)
			iconExp.gameObject.SetActive(false);
		
		if(iconItem != null)
			iconItem.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Maps the moto type to the matching count-based buy type for characters and for motos,
	/// leaving NONE for unlisted types. It then counts motos of that type. Each entry that is
	/// neither owned nor complete, has that buy type, and needs at most that count is marked
	/// complete. Example: if countMotoWithType returns 3 for CRUISER, a locked moto needing 3
	/// completes but one needing 4 does not.
	/// </summary>
	void checkChallengeCompleteForBikePossession(MotoType type)
	{
		bool isLock = true;
		
		CharBuyType charType = CharBuyType.NONE;
		MotoBuyType motoType = MotoBuyType.NONE;
		
		switch(type)
		{
		case MotoType.SCOOTER:
			charType = CharBuyType.SCOOTER_COUNT;
			motoType = MotoBuyType.SCOOTER_COUNT;
			break;
		case MotoType.UNDERBONE:
			charType = CharBuyType.UNDERBONE_COUNT;
			motoType = MotoBuyType.UNDERBONE_COUNT;
			break;
		case MotoType.OFFROAD:
			charType = CharBuyType.OFFROAD_COUNT;
			motoType = MotoBuyType.OFFROAD_COUNT;
			break;
		case MotoType.REPLICA:
			charType = CharBuyType.REPLICA_COUNT;
			motoType = MotoBuyType.REPLICA_COUNT;
			break;
		case MotoType.CRUISER:
			charType = CharBuyType.CRUISER_COUNT;
			motoType = MotoBuyType.CRUISER_COUNT;
			break;
		}
		
		int count = 0;
		
		if(uiMainData.mainData != null)
			count = uiMainData.mainData.countMotoWithType(type);
		
		if(ComData.character != null)
		{
			for(int i = 0; i < ComData.character.Length; i++)
			{
				CharInfo temp = ComData.character[i];
				if(temp == null)
					continue;
				
				// isLock is simply true, so any entry that is already owned or already complete is
				// skipped.
				if(temp.isPossession() == isLock || temp.isChallengeComplete() == isLock)
					continue;
				if(temp.charBuyType == charType)
					if(count >= temp.charBuyTypeValue2)
						temp.SaveChallengeComplete(true);
			}
		}
		
		if(ComData.moto != null)
		{
			for(int i = 0; i < ComData.moto.Length; i++)
			{
				MotoInfo temp = ComData.moto[i];
				if(temp == null)
					continue;
				
				if(temp.isPossession() == isLock || temp.isChallengeComplete() == isLock)
					continue;
				if(temp.motoBuyType == motoType)
					if(count >= temp.motoTypeValue2)
						temp.SaveChallengeComplete(true);
			}
		}
	}
	
	/// <summary>
	/// A null item does nothing. Otherwise, each locked character whose CHAR_ITEM condition names
	/// this item id, and whose required count is at most the item's count after the grant, is
	/// completed.
	/// </summary>
	void checkChallengeCompleteForCharItem(ItemInfo itemInfo)
	{
		bool isLock = true;
		
		if(itemInfo == null)
			return;
		
		if(ComData.character != null)
		{
			for(int i = 0; i < ComData.character.Length; i++)
			{
				CharInfo temp = ComData.character[i];
				if(temp == null)
					continue;
				
				if(temp.isPossession() == isLock || temp.isChallengeComplete() == isLock)
					continue;
				if(temp.charBuyType == CharBuyType.CHAR_ITEM)
					if(temp.charBuyTypeValue1 == itemInfo.itemID)
						if(temp.charBuyTypeValue2 <= itemInfo.count)
							temp.SaveChallengeComplete(true);
			}
		}
	}
}
