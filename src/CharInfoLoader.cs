/*
 * Builds the CharInfo array from a text asset in Resources. DataParser.getTableData decrypts the
 * asset text, the result is split into lines, and each line with exactly 30 tab-separated columns
 * becomes one CharInfo, in table order. A null path, a missing asset or a failed decryption
 * returns null, while lines of any other width are skipped without notice. The returned objects
 * hold table data only; callers still need InitCharInfo to load the saved progress.
 */
using UnityEngine;
using System;

[Serializable]
public class CharInfoLoader
{
	public static CharInfo[] loadExpDataFromResource(string path)
	{
		if (path == null)
		{
			return null;
		}

		TextAsset textAsset = (TextAsset)Resources.Load(path, typeof(TextAsset));
		if (textAsset == null)
		{
			return null;
		}

		string tableData = DataParser.getTableData(textAsset.text);
		if (tableData == null)
		{
			return null;
		}

		// Rows are split on '\n' only. Blank lines and lines that do not have 30 columns produce
		// no item.
		string[] split = tableData.Split('\n');
		CharInfo[] info = new CharInfo[0];

		for (int i = 0; i < split.Length; ++i)
		{
			CharInfo item = makeCharInfoItem(split[i]);
			if (null != item)
			{
				// The array grows by one for each accepted row and copies all earlier entries each
				// time.
				CharInfo[] newInfo = new CharInfo[] { item };
				CharInfo[] merged = new CharInfo[info.Length + newInfo.Length];
				info.CopyTo(merged, 0);
				newInfo.CopyTo(merged, info.Length);
				info = merged;
			}
		}

		return info;
	}
	
	private static CharInfo makeCharInfoItem(string data)
	{
		if (data == null)
		{
			return null;
		}
		
		string[] split = data.Split('\t');
		CharInfo item = null;
		
		// Any other column count returns null, and the caller skips that row. An empty numeric
		// column becomes 0 through DataParser.ToInt32.
		if (split.Length == 30)
		{
			item = new CharInfo();
			
			int enumValue = 0;
			if (split[0] != null) 	item.charID = DataParser.ToInt32(split[0]);
			if (split[1] != null) 	item.charNameKOR = split[1];
			if (split[2] != null) 	item.charNameENG = split[2];
			if (split[3] != null) 	item.charSelectImage = split[3];
			if (split[4] != null) 	item.charFaceImage = split[4];
			if (split[5] != null) 	item.charUIObjectPath = split[5];
			if (split[6] != null) 	item.charGameObjectPath = split[6];
			if (split[7] != null) 	item.helmetPath = split[7];
			if (split[8] != null) 	item.charInfoKOR = split[8];
			if (split[9] != null) 	item.charInfoEng = split[9];
			
			// Enum columns are checked only against the member count, which treats the enum values
			// as running from 0 to n-1 without gaps. A value at or above the count falls back to
			// NONE.
			if (split[10] != null)
			{
				enumValue = DataParser.ToInt32(split[10]);
				if (enumValue >= Enum.GetValues(typeof(CharBuyType)).Length)
				{
					item.charBuyType = CharBuyType.NONE;
				}
				else
				{
					item.charBuyType = (CharBuyType)enumValue;
				}
			}
			if (split[11] != null)	item.charBuyTypeValue1 = DataParser.ToInt32(split[11]);
			if (split[12] != null)	item.charBuyTypeValue2 = DataParser.ToInt32(split[12]);
			
			// These two columns set the range that LoadLevel and SaveLevel clamp to, and that the
			// skill bonus formulas count from.
			if (split[13] != null) item.beginningCharLevel = DataParser.ToInt32(split[13]);			// 시작 가능 레벨
			if (split[14] != null) item.maxCharLevel = DataParser.ToInt32(split[14]);				// 최대 레벨
			
			if (split[15] != null) item.goldBuyPrice = DataParser.ToInt32(split[15]);				// 골드 구입 가격
			if (split[16] != null) item.goldSellPrice = DataParser.ToInt32(split[16]);				// 골드 판매 가격
			
			if (split[17] != null) item.starBuyPrice = DataParser.ToInt32(split[17]);				// 스타 구입 가격
			if (split[18] != null) item.starSellPrice = DataParser.ToInt32(split[18]);				// 스타 판매 가격

			if (split[19] != null)
			{
				enumValue = DataParser.ToInt32(split[19]);
				if (enumValue >= Enum.GetValues(typeof(CharSkillType)).Length)
				{
					item.charSkillType1 = CharSkillType.NONE;
				}
				else
				{
					item.charSkillType1 = (CharSkillType)enumValue;
				}
			}
			if (split[20] != null)	item.charSkillTypeValue1 = DataParser.ToInt32(split[20]);
			if (split[21] != null)	item.charSkillName1 = split[21];
			
			if (split[22] != null)
			{
				enumValue = DataParser.ToInt32(split[22]);
				if (enumValue >= Enum.GetValues(typeof(CharSkillType)).Length)
				{
					item.charSkillType2 = CharSkillType.NONE;
				}
				else
				{
					item.charSkillType2 = (CharSkillType)enumValue;
				}
			}
			if (split[23] != null)	item.charSkillTypeValue2 = DataParser.ToInt32(split[23]);
			if (split[24] != null)	item.charSkillName2 = split[24];

			if (split[25] != null) item.levelupValue1 = DataParser.ToInt32(split[25]);				// 레벨업 스킬 가산 1
			if (split[26] != null) item.levelupValue2 = DataParser.ToInt32(split[26]);				// 레벨업 스킬 가산 2

			// An out-of-range view type falls back to VIEW, which matches the constructor default.
			if (split[27] != null)
			{
				enumValue = DataParser.ToInt32(split[27]);
				if (enumValue >= Enum.GetValues(typeof(CharViewType)).Length)
				{
					item.charViewType = CharViewType.VIEW;
				}
				else
				{
					item.charViewType = (CharViewType)enumValue;
				}
			}
			
			if (split[28] != null)  
			{
				enumValue = DataParser.ToInt32(split[28]);
				if (enumValue >= Enum.GetValues(typeof(CharViewTypeValue)).Length)
				{
					item.charViewTypeValue1 = CharViewTypeValue.NONE;
				}
				else
				{
					item.charViewTypeValue1 = (CharViewTypeValue)enumValue;
				}
			}
			
			if (split[29] != null) item.charViewTypeValue2 = DataParser.ToInt32(split[29]);
		}

		
		return item;
	}
}
