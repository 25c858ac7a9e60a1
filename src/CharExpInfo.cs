/*
 * Holds a level table read from a tab-separated text resource and answers experience questions
 * about it. loadExpInfo loads the resource, splits it into lines and appends one CharExpItem per
 * line with exactly eight columns. getCharExpItem then finds a row by level, and the two display
 * methods compare that level's charExp threshold with the next level's to place an experience
 * value between them.
 */
using UnityEngine;
using System;

[Serializable]
public class CharExpInfo
{
	[Serializable]
	public class CharExpItem
	{
		public int  charLevel;
		public int  charExp;
		public int  starBuyPrice; // 별 1개당 
		public int  levelUpItemID; // 레벨업 해줄 수 있게 해주는 필요 아이템 ID
		public int  levelUpItemValue; // 레벨업 해줄 수 있게 해주는 필요 아이템 수
		public int  levelUpGold; // 레벨업 해줄 수 있게 해주는 필요 골드
		public int  levelUpIronbag; // 레벨업 해줄 수 있게 해주는 필요 쇠주머니
		public int  levelUpStar;		
	}
	
	public CharExpItem[] items;
	
	public virtual void loadExpInfo(string path)
	{
		this.loadExpDataFromResource(path);
	}
	
	/// <summary>
	/// Linear search that returns the first row whose charLevel matches, or null if none matches or
	/// nothing is loaded.
	/// </summary>
	public virtual CharExpItem getCharExpItem(int level)
	{		
		if(items == null || items.Length == 0)
			return null;

		CharExpItem result = null;
		for(int i = 0; i < items.Length; i++)
		{
			if(items[i].charLevel == level)
			{
				result = items[i];
				break;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Example: level 3 needs 100 and level 4 needs 250, so exp 175 gives cur 75 and max 150, which
	/// is 0.5. Returns 0 for the top level (no next row), for a non-positive span and for
	/// non-positive exp, and clamps to 1 above the next threshold.
	/// </summary>
	public virtual float getLevelExperiencePosition(int level, int exp)
	{
		CharExpItem currItem = this.getCharExpItem(level);
		CharExpItem nextItem = this.getCharExpItem(level + 1);
		if(currItem == null || nextItem == null)
		{
			return 0;
		}
		else 
		{
			int max = nextItem.charExp-currItem.charExp;
			int cur = exp-currItem.charExp;
			if(max <= 0 || exp <= 0)
				return 0;

			return Mathf.Clamp((float)cur / max, 0, 1);
											
		}
	}
	
	public virtual string getLevelExperienceString(int level, int exp)
	{		
		
		CharExpItem currItem = getCharExpItem(level);
		CharExpItem nextItem = getCharExpItem(level + 1);
		if(currItem == null || nextItem == null)
			return null;
		
		else 
		{
			int max = (int)(nextItem.charExp-currItem.charExp);
			int cur = (int)(exp-currItem.charExp);
			// Unlike the position method, exp of 0 and a zero span are allowed. With the example
			// above the text is "75 / 150", and #,0 adds group separators such as 1,500.
			if(max < 0 || exp < 0)
				return null;
			
			return string.Format("{0:#,0}", cur) + " / " + string.Format("{0:#,0}", max);;
		}
	}

	void addCharExpItem(string data)
	{
		if(data == null)
			return;
		
		String[] COL = data.Split('\t');     
		
		// Rows with any other column count, including blank lines, are skipped silently.
		if(COL.Length != 8)      
			return;
		
		CharExpItem[] tempItems = new CharExpItem[1];		
		tempItems[0] = new CharExpItem();
		
		if(COL[0] != null)
			tempItems[0].charLevel = DataParser.ToInt32(COL[0]);
		if(COL[1] != null)
			tempItems[0].charExp = DataParser.ToInt32(COL[1]);
		if(COL[2] != null)
			tempItems[0].starBuyPrice = DataParser.ToInt32(COL[2]);		
		if(COL[3] != null)
			tempItems[0].levelUpItemID = DataParser.ToInt32(COL[3]);
		if(COL[4] != null)
			tempItems[0].levelUpItemValue = DataParser.ToInt32(COL[4]);		
		if(COL[5] != null)
			tempItems[0].levelUpGold = DataParser.ToInt32(COL[5]);
		if(COL[6] != null)
			tempItems[0].levelUpIronbag = DataParser.ToInt32(COL[6]);
		if(COL[7] != null)
			tempItems[0].levelUpStar = DataParser.ToInt32(COL[7]);		
		
		
		// Each row grows the array by one, so rows keep file order and duplicate levels are kept,
		// with lookup returning the first.
		if(items == null)
			items = tempItems;
		else
			items = (CharExpItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(CharExpItem), items, tempItems);		
	}

	void loadExpDataFromResource(string path)
	{				
		if(path == null)		// 애초에 temp값인 null일 때는 검색할필요도 없으니...
			return;

		string tempPath = path;
		
		TextAsset textAsset = Resources.Load(tempPath, typeof(TextAsset)) as TextAsset;	
		if(textAsset == null)
			return;
		
		string csv = DataParser.getTableData(textAsset.text);
		
		if(csv == null)
			return;
		
		String[] data = csv.Split('\n');
		
		for (int i = 0; i < data.Length; i++)
		{			
			addCharExpItem(data[i]);
			
		}		
	}
}
