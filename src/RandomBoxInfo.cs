/*
 * Loads a random box's reward table from a tab-separated text resource and picks one row per draw.
 * init reads rows into items in file order, and pickItem treats each successRate as a cumulative
 * threshold out of 1000, returning the first row whose threshold reaches a random roll.
 */
using UnityEngine;
using System;

[Serializable]
public class RandomBoxInfo
{

	#region members
	
	public RandomBoxItem[]	items;
	
	#endregion
	
	#region constructors
	
	public RandomBoxInfo ()
	{
	}
	
	#endregion
	
	#region public methods
	
	/// <summary>
	/// Rows are appended to any existing items, since items is not reset here.
	/// </summary>
	public virtual void init(int index, string path)
	{
		loadRandomBoxInfoFromResource(index, path);
	}
	
	public virtual RandomBoxItem pickItem()
	{
		if( items == null || items.Length == 0)
			return null;
		
		int probmax = 0;
		
		// The last row's successRate is the cumulative total; if that row is missing or its rate
		// is not positive, nothing can be drawn.
		if( items[items.Length - 1] != null)
			probmax	= items[items.Length - 1].successRate;
		
		if( probmax <= 0)	return null;
		
		RandomBoxItem ret 	= null;
		// Range with int arguments excludes the upper bound, so rand is 1 to 1000.
		int rand			= UnityEngine.Random.Range(1,1001);
		
		// If no threshold reaches the roll, e.g. a last rate of 600 and a roll of 900, the loop
		// ends with ret on the last row.
		for( int i = 0; i < items.Length; i++)
		{
			ret = items[i];
			if( ret == null)	continue;
			
			// Rates must ascend; with rates 300, 800 and 1000, a roll of 450 returns the second
			// row and 900 the third.
			if( ret.successRate >= rand)
			{
				break;
			}
		}
		
		if( ret == null)
			ret = items[0];			
				
		return ret;
	}
	
	#endregion
	
	#region private methods
	
	private void addRandomBoxItem(string data)
	{
		if( data == null) return;
		
		string[] tableSplit = data.Split("\t"[0]);
		
		// Rows without exactly five tab-separated fields, such as blank lines, are ignored.
		if( tableSplit.Length != 5)	return;
		
		RandomBoxItem[] add = new RandomBoxItem[1];
		add[0] = new RandomBoxItem();

		// Column order: index, successRate, giveType, setValue1, setValue2.
		if( tableSplit[0] != null) add[0].index				= DataParser.ToInt32(tableSplit[0]);
		if( tableSplit[1] != null) add[0].successRate		= DataParser.ToInt32(tableSplit[1]);
		if( tableSplit[2] != null) add[0].giveType			= (RandomBoxGiveType)DataParser.ToInt32(tableSplit[2]);
		if( tableSplit[3] != null) add[0].setValue1			= DataParser.ToInt32(tableSplit[3]);
		if( tableSplit[4] != null) add[0].setValue2			= DataParser.ToInt32(tableSplit[4]);
		
		if( items == null)
		{
			items = add;
		}
		else
		{
			// The array grows by one per row, copying the existing entries each time.
			RandomBoxItem[] merged = new RandomBoxItem[items.Length + add.Length];
			items.CopyTo(merged, 0);
			add.CopyTo(merged, items.Length);
			items = merged;
		}
	}
	
	private void loadRandomBoxInfoFromResource(int index, string rootPath)
	{
		if( rootPath == null) return;
		
		// e.g. rootPath "Box" with index 3 loads the Resources path "Box/3".
		string path = rootPath + "/" + index.ToString();
		TextAsset asset	= (TextAsset)Resources.Load(path, typeof(TextAsset));

		if( asset == null) return;
		
		string parsedString = DataParser.getTableData(asset.text);
		
		if( parsedString == null) return;
		
		// Each line of the parsed table becomes one candidate row.
		string[] tableSplit = parsedString.Split("\n"[0]);	// 아이템 테이블 오픈
		
		for( int i = 0; i < tableSplit.Length; i++)
		{
			addRandomBoxItem(tableSplit[i]);
		}
	}

		
	#endregion
}

[Serializable]
public class RandomBoxItem
{	
	#region members
	
	public int					index;
	public int					successRate;
	public RandomBoxGiveType	giveType;
	public int					setValue1;
	public int					setValue2;
	
	#endregion
	
	#region constructors
	
	public RandomBoxItem()
	{
		giveType = RandomBoxGiveType.NONE;
	}
	
	#endregion
}
