/*
 * Builds six upgrade tables from a tab-separated text resource and answers lookups on them.
 * loadUpgradeInfo reads the resource, splits it into lines and passes each line to
 * addUpgradeInfoItem, which routes rows by ID range into the table for that upgrade type.
 * getUpgradeInfoItem and getLevelPosition then read those tables through getUpgradeTable. Tables
 * stay null until a row for them is loaded, and a second load appends to the existing arrays
 * rather than replacing them.
 */
using UnityEngine;

[System.Serializable()]
public class UpgradeInfo{
	[System.Serializable()]
	public class UpgradeInfoItem{
		public int					motoUpgradeID;
		public int					motoUpgradeLevel;
		public int					motoUpgradeValue;
		public int					goldBuyPrice;
	}
	public UpgradeInfoItem[]	scoreTable;
	public UpgradeInfoItem[]	goldTable;
	public UpgradeInfoItem[]	magnetTable;	
	public UpgradeInfoItem[]	wingTable;	
	public UpgradeInfoItem[]	helmetTable;	
	public UpgradeInfoItem[]	burstmodeTable;	
	
	/** Public Function */
	
	public virtual void loadUpgradeInfo(string path){
		loadExpDataFromResource(path);
	}
	
	/// <summary>
	/// Returns null for a type with no case here or whose table has not been loaded.
	/// </summary>
	public virtual UpgradeInfoItem[] getUpgradeTable(UpgradeType type){
		UpgradeInfoItem[]	ret = null;
		
		switch(type){
			case UpgradeType.SCORE: ret = scoreTable; break;
			case UpgradeType.GOLD: ret = goldTable; break;
			case UpgradeType.MAGNET: ret = magnetTable; break;
			case UpgradeType.WING: ret = wingTable; break;
			case UpgradeType.HELMET: ret = helmetTable; break;
			case UpgradeType.BURSTMODE: ret = burstmodeTable; break;
		}
		
		return ret;
	}
	
	public virtual UpgradeInfoItem getUpgradeInfoItem(UpgradeType type, int level){
		UpgradeInfoItem		ret = null;
		UpgradeInfoItem[]	table = getUpgradeTable(type);
		
		if(table == null || table.Length == 0) return null;
		// The scan is keyed on the level column, not the array index, so the first row with a
		// matching level wins and null comes back if none matches.
		for(int i = 0 ; i < table.Length ; i++){
			if(table[i].motoUpgradeLevel == level){
				ret = table[i];
				break;
			}
		}
		
		return ret;
	}
	
	public virtual float getLevelPosition(UpgradeType type, int level){
		UpgradeInfoItem[]	table = getUpgradeTable(type);
		
		if(table == null || table.Length == 0) return 0;
		// Position is the level over the highest index, clamped to 0..1. With five rows, level 2
		// gives 2/4 = 0.5 and level 6 gives 1; a single-row table gives 0.
		float	maxLevel = (float)table.Length - 1;
		float	targetLevel = level;
		if(maxLevel <= 0)  return 0;
		if(targetLevel <= 0)  return 0;
		
		float 	tmp = targetLevel / maxLevel;
		return (tmp <= 1) ? ((tmp > 0) ? tmp : 0) : (1); 
	}
	
	/** Private Function */
	
	private void addUpgradeInfoItem(string data){
		if(data == null)	return;
		
		string[]	strsUpgradeInput = data.Split(new char[]{'\t'});
		// Lines without exactly four tab-separated fields, including empty lines, are skipped.
		if(strsUpgradeInput.Length != 4) return;
			
		// A one-element array lets the row be concatenated onto the matching table or become that
		// table outright.
		UpgradeInfoItem[]	item = {new UpgradeInfoItem()};
		if(strsUpgradeInput[0] != null) item[0].motoUpgradeID = DataParser.ToInt32(strsUpgradeInput[0]);
		if(strsUpgradeInput[1] != null) item[0].motoUpgradeLevel = DataParser.ToInt32(strsUpgradeInput[1]);
		if(strsUpgradeInput[2] != null) item[0].motoUpgradeValue = DataParser.ToInt32(strsUpgradeInput[2]);
		if(strsUpgradeInput[3] != null) item[0].goldBuyPrice = DataParser.ToInt32(strsUpgradeInput[3]);
		// The ID range selects the table, so ID 2005 lands in goldTable; IDs outside every range
		// are parsed and then dropped.
		if(item[0].motoUpgradeID >= 1000 && item[0].motoUpgradeID < 1999)
			if(scoreTable == null) scoreTable = item;
			else scoreTable = (UpgradeInfoItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UpgradeInfoItem), scoreTable, item);
		if(item[0].motoUpgradeID >= 2000 && item[0].motoUpgradeID < 2999)
			if(goldTable == null) goldTable = item;
			else goldTable = (UpgradeInfoItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UpgradeInfoItem), goldTable, item);
		if(item[0].motoUpgradeID >= 3000 && item[0].motoUpgradeID < 3999)
			if(magnetTable == null) magnetTable = item;
			else magnetTable = (UpgradeInfoItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UpgradeInfoItem), magnetTable, item);
		if(item[0].motoUpgradeID >= 4000 && item[0].motoUpgradeID < 4999)
			if(wingTable == null) wingTable = item;
			else wingTable = (UpgradeInfoItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UpgradeInfoItem), wingTable, item);
		if(item[0].motoUpgradeID >= 5000 && item[0].motoUpgradeID < 5999)
			if(helmetTable == null) helmetTable = item;
			else helmetTable = (UpgradeInfoItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UpgradeInfoItem), helmetTable, item);
		if(item[0].motoUpgradeID >= 6000 && item[0].motoUpgradeID < 6999)
			if(burstmodeTable == null) burstmodeTable = item;
			else burstmodeTable = (UpgradeInfoItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UpgradeInfoItem), burstmodeTable, item);
	}
	
	
	private void loadExpDataFromResource(string path){
		if(path == null) return;
		TextAsset	asset = (TextAsset)Resources.Load(path, typeof(TextAsset));
		if(asset == null)	return;
		
		string		tmps = DataParser.getTableData(asset.text);
		if(tmps == null) return;
		
		// datas 분리
		string[]	strs = tmps.Split(new char[]{'\n'});
		for(int i = 0 ; i < strs.Length ; i++){
			addUpgradeInfoItem(strs[i]);
		}
	}
}
