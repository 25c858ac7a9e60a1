/*
 * Holds the sub-mission tier table loaded from a tab-separated text resource and tracks which tier
 * is current, persisting the level through CryptPrefs under "CurrentSubMission". Progress calls
 * update one of the current tier's three slots. When all three are done, the tier is appended to
 * nowCompleteMissions, and below the last tier the level is advanced and saved. Callers read and
 * clear that queue to decide when to show a completion popup. initSubMission should run first,
 * since several methods read missionItems.Length.
 */
using UnityEngine;


[System.Serializable]
public class SubMissionInfo  {
	/// <summary>
	/// Tiers are kept in file order; lookups match each item's missionLevel, not its array index.
	/// </summary>
	public SubMissionItem[] missionItems;
	
	public int currentMissionLevel;	//현재 미션 단계
	public SubMissionItem currentMission;	//완료되지 않은 미션 중 가장 낮은 레벨의 미션이 현재 미션이다
	
	//자신 이전 단계의 미션이 모두 완료됐는지 여부는 getSubMissionItem.getMissionCompleteAll을 사용할 것.
	
	//팝업을 정해진 순서에 맞게 호출하기 위해서 이곳에 둔다. Submission과 관련된 것은 이곳에서 모두 처리
	public UnityScript.Lang.Array nowCompleteMissions;
	
	public SubMissionInfo () {
		currentMissionLevel = 1;
		nowCompleteMissions = new UnityScript.Lang.Array();
		
	}
	
	/// <summary>
	/// The saved level is read before the table so checkCurrentMission can resolve it and skip
	/// already-complete tiers, and the queue starts empty.
	/// </summary>
	public void initSubMission(string itemPath) {
		LoadCurrentSubmissionLevel();
		loadSubMissionFromResource (itemPath);
		this.checkCurrentMission();
		nowCompleteMissions.Clear();
	}
	
	/// <summary>
	/// Resolves currentMission from the level if unset, then advances past each fully complete
	/// tier, saving every level reached. Example: level 2 is saved, tiers 2 and 3 are complete and
	/// tier 4 is not, so it ends at level 4 after saving 3 and then 4. Does nothing at or past the
	/// last level. If it runs off the table, currentMission becomes null and the out-of-range level
	/// stays in memory unsaved.
	/// </summary>
	public void checkCurrentMission() {
		if( missionItems == null ) return;
		if( currentMission == null ) { 
			currentMission = getSubMissonItem(currentMissionLevel);
			if( currentMission == null ) return;
		}
		if( currentMission.getMissionCompleteAll() == false ) return;
		if( currentMissionLevel >= missionItems.Length ) return;
		
		while( currentMission.getMissionCompleteAll() == true )  {
			currentMissionLevel++;
			currentMission = getSubMissonItem(currentMissionLevel);
			if( currentMission == null ) {
				break;
			} else
				SaveCurrentSubmissionLevel( currentMissionLevel );
			
		}
	}
	
	public bool currentMissionIsMax()	{
		if( currentMissionLevel >= missionItems.Length ) return true;
		else return false;
	}
	
	/// <summary>
	/// Linear search on missionLevel that returns null for a level of 0 or less, an empty table or
	/// no match. The result is first passed to checkFacebookMission, so a lookup can complete a
	/// slot.
	/// </summary>
	public SubMissionItem getSubMissonItem(int level) {
		if( level > 0 ) {
			SubMissionItem sbItem = null;
			if( missionItems == null || missionItems.Length == 0 ) return null;
			for( int i=0 ; i<missionItems.Length ; ++i ) {
				if( missionItems[i].missionLevel == level ) {
					sbItem = missionItems[i];
					break;
				}
			}
			checkFacebookMission(sbItem);
			return sbItem;
		} else return null;
	}
	
	/// <summary>
	/// Adds progress to slot type 1 to 3; other values change no slot. Returns true only when that
	/// slot is complete after this call. If all three slots are then complete, the tier is queued
	/// and, below the last tier, the level advances and is saved.
	/// </summary>
	public bool addMissionCompleteValue(int type, int addValue) {
		if( currentMission == null ) return false;
		// The last tier, once complete, has already been queued; nothing more to record.
		if( currentMission.getMissionCompleteAll() == true && currentMissionLevel >= missionItems.Length ) return false;
		bool result = false;
		if( type == 1 ) {
			if( currentMission.getMissionComplete1() == false ) {
				currentMission.addMissionCompleteValue1(addValue);
				result = currentMission.getMissionComplete1();
			}
		} else if( type == 2 ) {
			if( currentMission.getMissionComplete2() == false ) {
				currentMission.addMissionCompleteValue2(addValue);
				result = currentMission.getMissionComplete2();
			}
		} else if( type == 3 ) {
			if( currentMission.getMissionComplete3() == false ) {
				currentMission.addMissionCompleteValue3(addValue);
				result = currentMission.getMissionComplete3();
			}
		}
		
		if( currentMission.getMissionCompleteAll() == true ) {
			//완료된 미션을 보관해놓는다
			AddCurrentMissionToNowComplete();
			if( currentMissionLevel >= missionItems.Length ) return result;
			currentMissionLevel++;
			SaveCurrentSubmissionLevel( currentMissionLevel );
			if( missionItems != null ) currentMission = getSubMissonItem(currentMissionLevel);
		}
		return result;
	}
	
	/// <summary>
	/// Same as addMissionCompleteValue, but it sets the slot's value instead of adding to it.
	/// </summary>
	public bool setMissionCompleteValue( int type, int setValue ) {
		if( currentMission == null ) return false;
		// The last tier, once complete, has already been queued; nothing more to record.
		if( currentMission.getMissionCompleteAll() == true && currentMissionLevel >= missionItems.Length ) return false;
		bool result = false;
		if( type == 1 ) {
			if( currentMission.getMissionComplete1() == false ) {
				currentMission.setMissionCompleteValue1(setValue);
				result = currentMission.getMissionComplete1();
			}
		} else if( type == 2 ) {
			if( currentMission.getMissionComplete2() == false ) {
				currentMission.setMissionCompleteValue2(setValue);
				result = currentMission.getMissionComplete2();
			}
		} else if( type == 3 ) {
			if( currentMission.getMissionComplete3() == false ) {
				currentMission.setMissionCompleteValue3(setValue);
				result = currentMission.getMissionComplete3();
			}
		}
		
		if( currentMission.getMissionCompleteAll() == true ) {
			//완료된 미션을 보관해놓는다
			AddCurrentMissionToNowComplete();
			if( currentMissionLevel >= missionItems.Length ) return result;
			currentMissionLevel++;
			SaveCurrentSubmissionLevel( currentMissionLevel );
			if( missionItems != null ) currentMission = getSubMissonItem(currentMissionLevel);
		}
		
		return result;
	}
	
	public void AddCurrentMissionToNowComplete() {
		if( currentMission != null ) {
			if( nowCompleteMissions == null ) nowCompleteMissions = new UnityScript.Lang.Array();
			nowCompleteMissions.Add(currentMission);
		}
	
	}
	
	/// <summary>
	/// When logged in to Facebook, completes the first still-open Facebook_Registeration slot with
	/// a value of 1; the else-if chain completes at most one slot per call.
	/// </summary>
	public static void checkFacebookMission(SubMissionItem item) {
		if (item == null)
			return;
		
		if (FB.IsLoggedIn == true) 
		{
			if (item.missionType1 == SubMissionType.Facebook_Registeration && item.getMissionComplete1() == false)
				item.setMissionCompleteValue1(1);
			else if (item.missionType2 == SubMissionType.Facebook_Registeration && item.getMissionComplete2() == false)
				item.setMissionCompleteValue2(1);
			else if (item.missionType3 == SubMissionType.Facebook_Registeration && item.getMissionComplete3() == false)
				item.setMissionCompleteValue3(1);
		}
	}
	
	//현재 미션단계 로딩
	public int LoadCurrentSubmissionLevel() {
		// Defaults to 1 when nothing is stored; a stored value of 0 or below is also reset to 1.
		currentMissionLevel = CryptPrefs.GetInt ("CurrentSubMission", 1); 
		if( currentMissionLevel <= 0 ) currentMissionLevel = 1;
		
		return currentMissionLevel;
	}
	
	//현재 미션단계 저장
	public void SaveCurrentSubmissionLevel ( int val ) {
		CryptPrefs.SetInt ("CurrentSubMission", val );
		currentMissionLevel = val;
	}	

	void addSubMissionItem (string line) {
		if( line != null ) {
			string[] data = line.Split('\t');
			// Rows without exactly 19 tab-separated columns, such as blank lines, are ignored.
			// Columns: level, reward type, reward value and reward text; then type, target and
			// text for each slot; then three buy types and three prices.
			if( data.Length == 19 ) {
				
				SubMissionItem[] temp = new SubMissionItem[1];
				temp[0] = new SubMissionItem();
				if( data[0] != null ) temp[0].missionLevel = DataParser.ToInt32(data[0]);
				if( data[1] != null ) temp[0].compensationType = (SubMissionCompensation)DataParser.ToInt32(data[1]);
				if( data[2] != null ) temp[0].compensationValue = DataParser.ToInt32(data[2]);
				if( data[3] != null ) temp[0].compensationExplain = data[3];
				
				
				if( data[4] != null ) temp[0].missionType1 = (SubMissionType)DataParser.ToInt32(data[4]);
				if( data[5] != null ) temp[0].missionValue1 = DataParser.ToInt32(data[5]);
				if( data[6] != null ) temp[0].missionExplain1 = data[6];
				
				if( data[7] != null ) temp[0].missionType2 = (SubMissionType)DataParser.ToInt32(data[7]);
				if( data[8] != null ) temp[0].missionValue2 = DataParser.ToInt32(data[8]);
				if( data[9] != null ) temp[0].missionExplain2 = data[9];
								
				if( data[10] != null ) temp[0].missionType3 = (SubMissionType)DataParser.ToInt32(data[10]);
				if( data[11] != null ) temp[0].missionValue3 = DataParser.ToInt32(data[11]);
				if( data[12] != null ) temp[0].missionExplain3 = data[12];
				
				if( data[13] != null ) temp[0].buyType1 = (MissionBuyType)DataParser.ToInt32(data[13]);
				if( data[14] != null ) temp[0].buyType2 = (MissionBuyType)DataParser.ToInt32(data[14]);
				if( data[15] != null ) temp[0].buyType3 = (MissionBuyType)DataParser.ToInt32(data[15]);
				
				if( data[16] != null ) temp[0].buyPriceValue1 = DataParser.ToInt32(data[16]);
				if( data[17] != null ) temp[0].buyPriceValue2 = DataParser.ToInt32(data[17]);
				if( data[18] != null ) temp[0].buyPriceValue3 = DataParser.ToInt32(data[18]);
				
				// init runs only after every field has been filled.
				temp[0].init();
				
				// Each row grows the array by concatenation, so the array keeps file order.
				if( missionItems == null ) missionItems = temp;
				else 
					missionItems = (SubMissionItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(SubMissionItem), missionItems, temp);
				
			}
		}
	}
	
	void loadSubMissionFromResource(string path) {
		if( path == null ) return;
		TextAsset t = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if( t == null ) return;
		// The raw text passes through DataParser.getTableData before it is split into one row per
		// newline.
		string itemdata = DataParser.getTableData(t.text);
		if( itemdata != null ) {
			string[] tempData = itemdata.Split ('\n');
			for( int i=0 ; i<tempData.Length ; ++i )
				addSubMissionItem (tempData[i]);		
		}
	}	
}
