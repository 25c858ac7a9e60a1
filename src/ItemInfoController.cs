using UnityEngine;
using System;


[System.Serializable]
public class ItemInfoController
{
	public ItemInfo[] items;
	
	public ItemInfoController ()
	{
	}
	
	
	/// <summary>
	/// 아이템 정보에 저장된 아이템 껍질을 가져온다
	/// </summary>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	public virtual ItemInfo getItemInfoFromID (int id)
	{
		return null;
	}
	
	/// <summary>
	/// Gets the item info from position.
	/// </summary>
	/// <returns>
	/// The item info from position.
	/// </returns>
	/// <param name='pos'>
	/// Position.
	/// </param>
	public virtual ItemInfo getItemInfoFromPosition (int pos)
	{
		return null;
	}
	
	/// <summary>
	/// Gets the item info from I.
	/// </summary>
	/// <returns>
	/// The item info from I.
	/// </returns>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	/// <param name='itemInfos'>
	/// Item infos.
	/// </param>
	public static ItemInfo getItemInfoFromID (int id, ItemInfo[] itemInfos)
	{
		ItemInfo item = null;
		
		if (itemInfos == null || itemInfos.Length == 0)
			return null;
		
		for (int i = 0; i < itemInfos.Length; i++) {
			// Every element must be non-null; a null entry throws here.
			if (itemInfos[i].itemID == id) {
				item = itemInfos[i];
				break;
			}
		}
		
		return item;
	}
	
	/// <summary>
	/// Gets the item info from position.
	/// </summary>
	/// <returns>
	/// The item info from position.
	/// </returns>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='itemInfos'>
	/// Item infos.
	/// </param>
	public static ItemInfo getItemInfoFromPosition (int pos, ItemInfo[] itemInfos)
	{
		ItemInfo item = null;
		
		if (itemInfos == null || itemInfos.Length == 0)
			return null;
		
		for (int i = 0; i < itemInfos.Length; i++) {
			// When several items share a position, the first one wins.
			if (itemInfos[i].itemPosition == pos) {
				item = itemInfos[i];
				break;
			}
		}
		
		return item;
	}
	
	/// <summary>
	/// Gets the item info from skil type.
	/// </summary>
	/// <returns>
	/// The item info from skil type.
	/// </returns>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='itemInfos'>
	/// Item infos.
	/// </param>
	public static ItemInfo GetItemInfoFromSkillType (ItemSkillType type, ItemInfo[] itemInfos)
	{
		ItemInfo item = null;
		
		if (itemInfos == null || itemInfos.Length == 0) {
			return item;
		}
		
		foreach (ItemInfo it in itemInfos) {
			if (it.itemSkillType == type) {
				item = it;
				break;
			}
		}
		
		return item;
	}
	
	/// <summary>
	/// 스킬 타입을 통해 아이템의 수치1을 반환한다.
	/// </summary>
	/// <returns>
	/// 
	/// The item skill value from type.
	/// 
	/// </returns>
	/// <param name='type'>
	///
	/// Type.
	///
	/// </param>
	public static int GetItemSkillValueFromType (ItemSkillType type, ItemInfo[] itemInfos)
	{
		int value = 0;
		
		if (itemInfos == null || itemInfos.Length == 0) {
			return value;
		}
		
		// Only the first item with this skill type counts. An unselected POWERDASH_BOOSTER yields
		// 0 even if a later item matches.
		foreach (ItemInfo it in itemInfos) {
			if (it.itemSkillType == type) {
				value = it.skillValue1;
				// 파워대시 부스터는 선택된 경우에만 수치를 적용한다
				if (type == ItemSkillType.POWERDASH_BOOSTER && it.specialSelected == false)
					value = 0;
				break;
			}
		}
		
		return value;
	}
	
	public static int GetRequestValueFromType (ItemSkillType type, ItemInfo[] itemInfos)
	{
		int value = 0;
		
		if (itemInfos == null || itemInfos.Length == 0) {
			return value;
		}
		
		foreach (ItemInfo it in itemInfos) {
			if (it.itemSkillType == type) {
				// The cast truncates toward zero. For example, 2.9 becomes 2.
				value = (int)(it.itemRequestTime);
				break;
			}
		}
		
		return value;
	}	
}
