/*
 * Holds one daily mission table row with five weighted reward slots (item ID, quantity, cumulative
 * rate) and display font fields, and resolves one slot into rewardItem and rewardItemQuantity.
 * init picks the slot at random and setRewardItem picks a given slot. Both look the item up
 * through ItemInfoController in ComData.itemInfo.
 */
using UnityEngine;
using System;

[Serializable]
public class DayMissionItem
{
	public int index;
	public string fullName;
	public int fontType1;
	public int fontType2;
	public int fontType3;
	public int fontType4;
	public int fontType5;
	public int fontType6;
	/// <summary>
	/// The five rates are used as rising cumulative thresholds, with itemRate5 as the total, not as
	/// separate chances.
	/// </summary>
	public int itemRate1;						// 아이템 획득 확률
	public int itemRate2;						// 아이템 획득 확률
	public int itemRate3;						// 아이템 획득 확률
	public int itemRate4;						// 아이템 획득 확률
	public int itemRate5;						// 아이템 획득 확률
	public int itemID1;				// 보상아템 인덱스
	public int itemID2;				// 보상아템 인덱스
	public int itemID3;				// 보상아템 인덱스
	public int itemID4;				// 보상아템 인덱스
	public int itemID5;				// 보상아템 인덱스
	public int itemQuantity1;
	public int itemQuantity2;
	public int itemQuantity3;
	public int itemQuantity4;
	public int itemQuantity5;

	public int rewardItemIndex;
	public ItemInfo rewardItem;
	public int rewardItemQuantity;

    public virtual void init()
    {
		// The roll runs from 1 to itemRate5 inclusive, and the first slot whose threshold is at
		// least the roll wins. For example, with rates 10, 30, 60, 90 and 100, a roll of 45
		// selects slot 3. If no threshold covers the roll, rewardItemIndex keeps its earlier
		// value.
		int rate = UnityEngine.Random.Range(1, itemRate5 + 1);
		if( rate <= itemRate1 ) rewardItemIndex = 1;
		else if( rate <= itemRate2 ) rewardItemIndex = 2;
		else if( rate <= itemRate3 ) rewardItemIndex = 3;
		else if( rate <= itemRate4 ) rewardItemIndex = 4;
		else if( rate <= itemRate5 ) rewardItemIndex = 5;
		
		if( rewardItemIndex == 1 )
		{
			rewardItem = ItemInfoController.getItemInfoFromID(itemID1, ComData.itemInfo);
			rewardItemQuantity = itemQuantity1;
		}
		else if( rewardItemIndex == 2 )
		{
			rewardItem = ItemInfoController.getItemInfoFromID(itemID2, ComData.itemInfo);
			rewardItemQuantity = itemQuantity2;
		}
		else if( rewardItemIndex == 3 )
		{
			rewardItem = ItemInfoController.getItemInfoFromID(itemID3, ComData.itemInfo);
			rewardItemQuantity = itemQuantity3;
		}
		else if( rewardItemIndex == 4 )
		{
			rewardItem = ItemInfoController.getItemInfoFromID(itemID4, ComData.itemInfo);
			rewardItemQuantity = itemQuantity4;
		}
		else if( rewardItemIndex == 5 )
		{
			rewardItem = ItemInfoController.getItemInfoFromID(itemID5, ComData.itemInfo);
			rewardItemQuantity = itemQuantity5;
		}
		else
		{
			// This is reached when rewardItemIndex is outside 1 to 5, such as its initial 0, and
			// slot 1 is used.
			rewardItem = ItemInfoController.getItemInfoFromID(itemID1, ComData.itemInfo);
			rewardItemQuantity = itemQuantity1;
		}
    }

	public virtual void setRewardItem(int index)
	{
		// An index outside 1 to 5 is stored as given, but the reward falls back to slot 1.
		rewardItemIndex = index;
		
		if( rewardItemIndex == 1 )
		{
			rewardItem = ItemInfoController.getItemInfoFromID(itemID1, ComData.itemInfo);
			rewardItemQuantity = itemQuantity1;
		}
		else if( rewardItemIndex == 2 )
		{
			rewardItem = ItemInfoController.getItemInfoFromID(itemID2, ComData.itemInfo);
			rewardItemQuantity = itemQuantity2;
		}
		else if( rewardItemIndex == 3 )
		{
			rewardItem = ItemInfoController.getItemInfoFromID(itemID3, ComData.itemInfo);
			rewardItemQuantity = itemQuantity3;
		}
		else if( rewardItemIndex == 4 )
		{
			rewardItem = ItemInfoController.getItemInfoFromID(itemID4, ComData.itemInfo);
			rewardItemQuantity = itemQuantity4;
		}
		else if( rewardItemIndex == 5 )
		{
			rewardItem = ItemInfoController.getItemInfoFromID(itemID5, ComData.itemInfo);
			rewardItemQuantity = itemQuantity5;
		}
		else
		{
			rewardItem = ItemInfoController.getItemInfoFromID(itemID1, ComData.itemInfo);
			rewardItemQuantity = itemQuantity1;
		}
	}
}
