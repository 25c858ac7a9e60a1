/*
 * Keeps today's mission and its progress, persisting date, reward index and completion index
 * through CryptPrefs. initDayMissionInfo stores the two table paths, restores the saved state,
 * then calls reloadDayMissionItem. If the saved date is invalid or not today, reloadDayMissionItem
 * resets progress, looks up the calendar table for today's value and builds the matching row from
 * the mission table. Otherwise it rebuilds a missing item and reattaches the saved reward.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DayMissionInfo 
{
	public bool nowComplete = false;
	
	//today mission item
	public DayMissionItem todayMissionItem;
	
	//mission state
	private int todayMissionCompleteIndex = 0;	//mission state
	public int missionMonth = 0;	// 미션 월/일
	public int missionDay = 0;
	/// <summary>
	/// Resource paths of the mission table and the calendar table. Only initDayMissionInfo sets
	/// them, and loadDayMission returns null until then.
	/// </summary>
	private string dayMissionTablePath;
	private string dayMissionMixTablePath;
	
	
	/// <summary>
	/// Order matters here. Without the saved date loaded first, the month would read 0 and the
	/// reload would reset, saving a completion index of 0 over stored progress.
	/// </summary>
	public virtual void initDayMissionInfo(string missionPath, string missionMixPath)
	{
		dayMissionTablePath = missionPath;
		dayMissionMixTablePath = missionMixPath;
		
		LoadTodayMissionTime();
		LoadCompleteIndex();
		
		reloadDayMissionItem();
	}
	
	// 데이미션 아이템을 다시 로딩한다.
	public virtual void reloadDayMissionItem()
	{
		bool reloadMissionItem = false;
		
		// Invalid Value check
		if (missionMonth < 1 || missionMonth > 12 || missionDay < 1 || missionDay > 31)
			reloadMissionItem = true;

		DateTime curTime = DateTime.Now;
		
		// Day check
		if ((missionMonth != curTime.Month) || (missionDay != curTime.Day)) {
			reloadMissionItem = true;
		}
		
		// Read up front but used only by the restore branch below.
		int rewardIndex = LoadRewardIndex ();
		
		// 날짜가 바뀌었으면 새로운 미션을 불러옴.
		if (reloadMissionItem == true) {
			// Cleared before loading; loadDayMissionItem sets month and day again from curTime.
			missionMonth = 0;
			missionDay = 0;
			todayMissionItem = null;
			todayMissionCompleteIndex = 0;

			// 미션 내용 로딩
			todayMissionItem = loadDayMissionItem (curTime);
			
			// 오늘의 미션 시간 저장
			SaveTodayMissionTime (curTime.Month, curTime.Day);
			
			// 보상 아이템 인덱스 저장
			if (todayMissionItem != null)
				SaveRewardIndex (todayMissionItem.rewardItemIndex);
			
			// 컴플릿 인덱스 저장 
			SaveCompleteIndex (0);
		} else if (todayMissionItem == null) {
			// 오늘의 미션을 저장된 보상 아이템으로 복원
			todayMissionItem = loadDayMissionItem (curTime);
			// The restored item is given the reward index that was saved when today's mission was
			// first loaded.
			if (todayMissionItem != null)
				todayMissionItem.setRewardItem (rewardIndex);
		}
	}
	
	public virtual DayMissionItem loadDayMissionItem (DateTime time)
	{
		// Side effect: the mission date fields take the given time even when no mission is found.
		missionMonth = time.Month;
		missionDay = time.Day;
		return (loadDayMission(missionMonth, missionDay));
	}
	
	public virtual bool isMissionCompleted (){
		// Six collected letters complete the mission, one per letter icon.
		return ((todayMissionCompleteIndex >= 6) ? true : false);
	}
	
	public virtual int getMissionCompleteIndex(){
		return todayMissionCompleteIndex;
	}
	
	public virtual void setMissionCompleteIndex(int index){
		// 미션 컴플릿 인덱스 저장
		SaveCompleteIndex (index);
	}
	
	/// <summary>
	/// Adds the quantity to the reward's stored count and posts a DAYMISSION item record with the
	/// same ID and quantity. Returns early when there is no mission or no reward.
	/// </summary>
	public virtual void offerReward (){
		if (todayMissionItem == null)
			return;
		
		ItemInfo rewardItem = todayMissionItem.rewardItem;
		if (rewardItem == null)
			return;
		
		rewardItem.AddCount (todayMissionItem.rewardItemQuantity);

		PostData postData = new PostData ();
		postData.type = PostType.DAYMISSION;
		postData.itemType = PostItemType.ITEM;
		postData.itemID = rewardItem.itemID;
		postData.itemCount = todayMissionItem.rewardItemQuantity;
		PostManager.addPostData(postData);
	}
	#region Save/Load Value
	/// <summary>
	/// Missing keys read as 0, which reloadDayMissionItem treats as an invalid date and answers by
	/// starting a new mission.
	/// </summary>
	public virtual void LoadTodayMissionTime ()
	{
		missionMonth = CryptPrefs.GetInt ("DayMissionMonth", 0);
		missionDay = CryptPrefs.GetInt ("DayMissionDay", 0);
	}
	
	public virtual void SaveTodayMissionTime (int month, int day)
	{
		CryptPrefs.SetInt ("DayMissionMonth", month);
		CryptPrefs.SetInt ("DayMissionDay", day);
		missionMonth = month;
		missionDay = day;
	}
	
	public virtual int LoadRewardIndex ()
	{
		return CryptPrefs.GetInt ("DayMissionReward", 0);
	}
	
	public virtual void SaveRewardIndex (int index)
	{
		CryptPrefs.SetInt ("DayMissionReward", index);
	}
	
	public virtual int LoadCompleteIndex ()
	{
		todayMissionCompleteIndex = CryptPrefs.GetInt ("DayMissionComplete", 0);
		return todayMissionCompleteIndex;
	}
	
	public virtual void SaveCompleteIndex (int index)
	{
		CryptPrefs.SetInt ("DayMissionComplete", index);
		todayMissionCompleteIndex = index;
	}
	#endregion	
	
	/// <summary>
	/// Loads the day mission.
	/// </summary>
	/// <returns>The day mission.</returns>
	/// <param name="month">Month.</param>
	/// <param name="day">Day.</param>
	private DayMissionItem loadDayMission (int month, int day)
	{
		DayMissionItem missionItem = null;
		
		if (dayMissionTablePath == null || dayMissionMixTablePath == null) 
			return null;
		
		//일자별 val
		int val = loadDayMissionCalendar(month, day);
		// The calendar value selects the mission row. A value of 0 or below means there is no
		// mission for that date.
		if (val <= 0) {
			return null;
		}
		TextAsset file = (TextAsset)Resources.Load(dayMissionTablePath, typeof(TextAsset));
		if (file != null) {
			String data = DataParser.getTableData(file.text);
			if (data != null) {
				// Rows split on newline and columns on tab. The first row whose column 0 equals
				// the calendar value is used, and the search stops there.
				String[] lineData = data.Split("\n"[0]);
				for(int i = 0; i < lineData.Length; i++){
					if(lineData [i] == null){
						continue;	
					}
					String[] split = lineData [i].Split("\t"[0]);
					if(split == null && split.Length <= 0){
						continue;	
					}								
					if (DataParser.ToInt32 (split [0]) == val) {
						missionItem = makeDayMission (split);
						if (missionItem != null)
							missionItem.init ();
						break;
					}			
				}
			}			
		}
		
		return missionItem;
	}
	
	/// <summary>
	/// Loads the day mission calendar.
	/// </summary>
	/// <returns>The day mission calendar.</returns>
	/// <param name="month">Month.</param>
	/// <param name="day">Day.</param>
	private int loadDayMissionCalendar (int month, int day)
	{
		// The calendar has one row per day: column 0 holds the day and column n holds the value
		// for month n. So 5 March reads column 3 of the row whose column 0 is 5. The loop does not
		// stop at a match, so a later row for the same day wins. No match returns 0.
		int val = 0;
		
		if (dayMissionMixTablePath == null)
			return 0;
		
		TextAsset file = (TextAsset)Resources.Load(dayMissionMixTablePath, typeof(TextAsset));
		if (file != null) {
			String data = DataParser.getTableData(file.text);
			if (data != null) {
				String[] lineData = data.Split("\n"[0]);
				for(int i = 0; i < lineData.Length; i++){
					if(lineData [i] == null){
						continue;	
					}
					String[] split = lineData [i].Split("\t"[0]);
					if(split == null && split.Length <= 13){
						continue;	
					}			
					if (DataParser.ToInt32 (split [0]) == day)
						val = DataParser.ToInt32 (split [month]);
				}
			}			
		}
		return val;
	}
	
	/// <summary>
	/// Makes the day mission.
	/// </summary>
	/// <returns>The day mission.</returns>
	/// <param name="data">Data.</param>
	private DayMissionItem makeDayMission (
										string[] data
										)
	{
		// Accepts only rows of exactly 23 columns: index, name, six letter font types, then five
		// each of rates, item IDs and quantities.
		if(data == null || data.Length != 23)
			return null;
		
		DayMissionItem missionItem = new DayMissionItem();
		
		if(data[0] != null)
			missionItem.index = DataParser.ToInt32(data[0]);
		if(data[1] != null)
			missionItem.fullName = data[1];
		if(data[2] != null)
			missionItem.fontType1 = DataParser.ToInt32(data[2]);
		if(data[3] != null)
			missionItem.fontType2 = DataParser.ToInt32(data[3]);
		if(data[4] != null)
			missionItem.fontType3 = DataParser.ToInt32(data[4]);
		if(data[5] != null)
			missionItem.fontType4 = DataParser.ToInt32(data[5]);
		if(data[6] != null)
			missionItem.fontType5 = DataParser.ToInt32(data[6]);
		if(data[7] != null)
			missionItem.fontType6 = DataParser.ToInt32(data[7]);
		if(data[8] != null)
			missionItem.itemRate1 = DataParser.ToInt32(data[8]);
		if(data[9] != null)
			missionItem.itemRate2 = DataParser.ToInt32(data[9]);
		if(data[10] != null)
			missionItem.itemRate3 = DataParser.ToInt32(data[10]);
		if(data[11] != null)
			missionItem.itemRate4 = DataParser.ToInt32(data[11]);
		if(data[12] != null)
			missionItem.itemRate5 = DataParser.ToInt32(data[12]);
		if(data[13] != null)
			missionItem.itemID1 = DataParser.ToInt32(data[13]);
		if(data[14] != null)
			missionItem.itemID2 = DataParser.ToInt32(data[14]);
		if(data[15] != null)
			missionItem.itemID3 = DataParser.ToInt32(data[15]);
		if(data[16] != null)
			missionItem.itemID4 = DataParser.ToInt32(data[16]);
		if(data[17] != null)
			missionItem.itemID5 = DataParser.ToInt32(data[17]);
		if(data[18] != null)
			missionItem.itemQuantity1 = DataParser.ToInt32(data[18]);
		if(data[19] != null)
			missionItem.itemQuantity2 = DataParser.ToInt32(data[19]);
		if(data[20] != null)
			missionItem.itemQuantity3 = DataParser.ToInt32(data[20]);
		if(data[21] != null)
			missionItem.itemQuantity4 = DataParser.ToInt32(data[21]);
		if(data[22] != null)
			missionItem.itemQuantity5 = DataParser.ToInt32(data[22]);
				
		return missionItem;
	}
}
