/*
 * Builds the item list from a tab-separated text table in Resources, after DataParser.getTableData
 * prepares the text. Each newline-separated line becomes one ItemInfo when it has exactly 25
 * columns, and other lines are dropped. Enum columns fall back to defaults when out of range, and
 * flag columns become booleans.
 */
using System;
using System.IO;
using UnityEngine;


[System.Serializable]
public class ItemInfoLoader
{
	public ItemInfoLoader ()
	{
	}
	
	/// <summary>
	/// Loads the exp data from resource.
	/// </summary>
	/// <returns>
	/// The exp data from resource.
	/// </returns>
	/// <param name='path'>
	/// Path.
	/// </param>
	public static ItemInfo[] loadExpDataFromResource (string path)
	{			
		if (path == null)
			return null;
		
		// Returns null when the path is null, the resource is missing or getTableData yields null.
		// Otherwise it returns an array, which may be empty.
		TextAsset file = (TextAsset)Resources.Load (path, typeof(TextAsset));	
		if (file != null) {
			String data = DataParser.getTableData (file.text);
			if (data != null) {
				String[] lineData = data.Split ("\n" [0]);
				// Grows by one for each accepted row, keeping table order. Array.Resize copies
				// every element each time.
				ItemInfo[] info = new ItemInfo[0];	
				for (int i = 0; i < lineData.Length; i++) {
					ItemInfo tempInfo = makeItemInfo (lineData [i]);
					if (tempInfo != null) {
						Array.Resize (ref info, info.Length + 1);
						info [info.Length - 1] = tempInfo;
					}
				}
				return info;
			}			
		}	
		return null;
	}
		
	/// <summary>
	/// 아이템 정보 한 줄이 들어있는 데이터에서 아이템 정보를 생성해 반환 하는 메서드
	/// 이미 한 줄만 따로 파싱해서 들어온다.
	/// </summary>
	/// <returns>
	/// The item info.
	/// </returns>
	/// <param name='data'>
	/// Data.
	/// </param>
	private static ItemInfo makeItemInfo (string data)
	{
		
		if (data == null)
			return null;
		
		// A line without exactly 25 tab-separated columns, such as an empty trailing line with one
		// column, yields null, and the caller skips it.
		string[] split = data.Split ("\t" [0]);
		
		if (split.Length != 25) // 엑셀 데이터 컬럼 개수를 체크
			return null;
		
		ItemInfo itemInfo = new ItemInfo ();
		// Reused for the four enum columns (4, 6, 13, 19). A value equal to or above the enum's
		// member count takes the default, so 7 becomes NORMAL if ItemType has 7 or fewer members.
		int typeValue = 0;
		
		if (split [0] != null)
			itemInfo.itemID = DataParser.ToInt32 (split [0]);
		if (split [1] != null)
			itemInfo.itemNameKor = split [1];
		if (split [2] != null)
			itemInfo.itemNameEng = split [2];
		if (split [3] != null)
			itemInfo.iconFileName = split [3];
		
		if (split [4] != null) {
			typeValue = DataParser.ToInt32 (split [4]);
			if (typeValue >= Enum.GetValues (typeof(ItemType)).Length)
				itemInfo.itemType = ItemType.NORMAL;
			else
				itemInfo.itemType = (ItemType)typeValue;
		}
		if (split [5] != null)
			itemInfo.itemPosition = DataParser.ToInt32 (split [5]);
		if (split [6] != null) {
			typeValue = DataParser.ToInt32 (split [6]);
			if (typeValue >= Enum.GetValues (typeof(ItemClass)).Length)
				itemInfo.itemClass = ItemClass.NORMAL;
			else
				itemInfo.itemClass = (ItemClass)typeValue;
		}
		if (split [7] != null)
			itemInfo.packageCount = DataParser.ToInt32 (split [7]);
		// Flag columns 8, 10, 11 and 24: any nonzero number sets true.
		if (split [8] != null)
			if (DataParser.ToInt32 (split [8]) != 0)
				itemInfo.combineType = true;
			else
				itemInfo.combineType = false;
		if (split [9] != null)
			itemInfo.maxCombine = DataParser.ToInt32 (split [9]);
		if (split [10] != null)
			if (DataParser.ToInt32 (split [10]) != 0)
				itemInfo.sellSetting = true;
			else
				itemInfo.sellSetting = false;
		if (split [11] != null)
			if (DataParser.ToInt32 (split [11]) != 0)
				itemInfo.trade = true;
			else
				itemInfo.trade = false;
		if (split [12] != null)
			itemInfo.level = DataParser.ToInt32 (split [12]);
		if (split [13] != null) {
			typeValue = DataParser.ToInt32 (split [13]);
			if (typeValue >= Enum.GetValues (typeof(BuyType)).Length) {
				itemInfo.buyType = BuyType.NONE;
			} else {
				itemInfo.buyType = (BuyType)typeValue;
			}
		}
		if (split [14] != null)
			itemInfo.goldBuyPrice = DataParser.ToInt32 (split [14]);
		if (split [15] != null)
			itemInfo.goldSellPrice = DataParser.ToInt32 (split [15]);
		if (split [16] != null)
			itemInfo.starBuyPrice = DataParser.ToInt32 (split [16]);
		if (split [17] != null)
			itemInfo.starSellPrice = DataParser.ToInt32 (split [17]);
		if (split [18] != null)
			itemInfo.itemExplain = split [18];
		if (split [19] != null) {
			typeValue = DataParser.ToInt32 (split [19]);
			if (typeValue >= Enum.GetValues (typeof(ItemSkillType)).Length)
				itemInfo.itemSkillType = ItemSkillType.NONE;
			else
				itemInfo.itemSkillType = (ItemSkillType)typeValue;
		}
		if (split [20] != null)
			itemInfo.skillValue1 = DataParser.ToInt32 (split [20]);
		if (split [21] != null)
			itemInfo.skillValue2 = DataParser.ToInt32 (split [21]);
		if (split [22] != null)
			itemInfo.skillValue3 = DataParser.ToInt32 (split [22]);
		// Parsed as double, then narrowed to float.
		if (split [23] != null)
			itemInfo.itemRequestTime = (float)DataParser.ToDouble (split [23]);
		
		if (split [24] != null)
			if (DataParser.ToInt32 (split [24]) != 0)
				itemInfo.iconSoltView = true;
			else
				itemInfo.iconSoltView = false;
		
		return itemInfo;
	}
}
