/*
 * One delivery mission row, holding ranking and delivery type, the number of deliveries, and the
 * reward item ID and quantity. init resolves that ID into rewardItem.
 */
using UnityEngine;
using System;

[Serializable]
public class DeliveryMissionItem
{
	public int index;
	
	public DeliveryRankingType rankingType;
	public DeliveryType deliveryType;
	public int deliveryCount;

	public int itemID;
	public int itemQuantity;

	public ItemInfo rewardItem;

	public DeliveryMissionItem()
	{
		rankingType = DeliveryRankingType.PERSONAL;
		deliveryType = DeliveryType.PIZZA;
		deliveryCount = 1;
	}

	public virtual void init()
	{
		rewardItem = ItemInfoController.getItemInfoFromID(itemID, ComData.itemInfo);
	}
}
