/*
 * Tracks a delivery mission that changes with each clock hour and persists its hour, chosen row
 * index and completion flag through CryptPrefs. initDeliveryMissionInfo stores the table resource
 * path, loads the saved time and completion, then calls reloadMissionItem. In the same hour, that
 * call keeps the mission, reloading the row by its saved index if none is in memory. When the hour
 * differs, it draws a random row from the table and clears completion. offerReward adds the reward
 * quantity to the item and posts a matching PostData entry.
 */
using System.Linq;
using UnityEngine;
using System;

[Serializable]
public class DeliveryMissionInfo
{
	/// <summary>
	/// This mirrors the DeliveryMissionComplete key and is set only by LoadMissionComplete and
	/// SaveMissionComplete.
	/// </summary>
	private bool missionCompleted;
	public bool nowComplete;

	public DeliveryMissionItem currentMissionItem;
	public int missionMonth;
	public int missionDay;
	public int missionHour;

	private string deliveryMissionTablePath;

	public virtual void initDeliveryMissionInfo(string tablePath)
	{
		// Both table loaders return null until this path is set, so this must run before any
		// reload.
		deliveryMissionTablePath = tablePath;

		LoadMissionTime();
		LoadMissionComplete();

		reloadMissionItem();
	}

	public virtual void reloadMissionItem()
	{
		DeliveryMissionInfo self = this;

		bool isNew = false;
		// Saved values outside valid calendar ranges, such as the 0 defaults on a first run, force
		// a new mission.
		if (missionMonth < 1 || missionMonth > 12 || missionDay < 1 || missionDay > 31 || missionHour < 0 || missionHour > 23)
			isNew = true;

		DateTime now = DateTime.Now;

		if (missionMonth != now.Month ||
		    missionDay != now.Day ||
		    missionHour != now.Hour)
			isNew = true;

		if (isNew)
		{
			missionMonth = 0;
			missionDay = 0;
			missionHour = 0;

			currentMissionItem = null;
			missionCompleted = false;

			// loadCurrentMissionItem sets the time fields to now, and SaveMissionTime then
			// persists them. The index key is written only when a row was found, so a failed load
			// leaves the older index stored.
			currentMissionItem = loadCurrentMissionItem(now);

			SaveMissionTime(now.Month, now.Day, now.Hour);

			if (currentMissionItem != null)
				SaveMissionIndex(currentMissionItem.index);

			SaveMissionComplete(false);
		}
		else
		{
			// The mission stays the same within the hour, for example after a restart, so it is
			// rebuilt from the saved index. If no row has that index, it stays null and is retried
			// on the next call.
			if (currentMissionItem == null)
				currentMissionItem = self.loadDeliveryMission(LoadMissionIndex());
		}
	}

	public virtual DeliveryMissionItem loadCurrentMissionItem(DateTime time)
	{
		DeliveryMissionInfo self = this;
		missionMonth = time.Month;
		missionDay = time.Day;
		missionHour = time.Hour;

		return self.loadDeliveryMission();
	}

	public virtual void offerReward()
	{
		if (currentMissionItem == null)
			return;

		ItemInfo item = currentMissionItem.rewardItem;
		if (item == null)
			return;

		// Completion is neither checked nor set here, so guarding against a repeated reward is
		// left to the caller.
		item.AddCount(currentMissionItem.itemQuantity);

		PostData postData = new PostData();
		postData.type = PostType.DELIVERYMISSION;
		postData.itemType = PostItemType.ITEM;
		postData.itemID = item.itemID;
		postData.itemCount = currentMissionItem.itemQuantity;
		PostManager.addPostData(postData);
	}

	public virtual void LoadMissionTime()
	{
		missionMonth = CryptPrefs.GetInt("DeliveryMissionMonth", 0);
		missionDay = CryptPrefs.GetInt("DeliveryMissionDay", 0);
		missionHour = CryptPrefs.GetInt("DeliveryMissionHour", 0);
	}

	public virtual void SaveMissionTime(int month, int day, int hour)
	{
		CryptPrefs.SetInt("DeliveryMissionMonth", month);
		CryptPrefs.SetInt("DeliveryMissionDay", day);
		CryptPrefs.SetInt("DeliveryMissionHour", hour);

		missionMonth = month;
		missionDay = day;
		missionHour = hour;
	}

	public virtual int LoadMissionIndex()
	{
		return CryptPrefs.GetInt("DeliveryMissionIndex", 0);
	}

	public virtual void SaveMissionIndex(int val)
	{
		CryptPrefs.SetInt("DeliveryMissionIndex", val);
	}

	public virtual bool LoadMissionComplete()
	{
		int val = CryptPrefs.GetInt("DeliveryMissionComplete", 0);

		if (val == 0)
			missionCompleted = false;
		else
			missionCompleted = true;

		return missionCompleted;
	}

	public virtual void SaveMissionComplete(bool val)
	{
		// nowComplete is cleared on every save, even when val is true.
		nowComplete = false;

		if (val)
			CryptPrefs.SetInt("DeliveryMissionComplete", 1);
		else
			CryptPrefs.SetInt("DeliveryMissionComplete", 0);

		missionCompleted = val;
	}

	private DeliveryMissionItem loadDeliveryMission()
	{
		DeliveryMissionInfo self = this;
		DeliveryMissionItem deliveryMissionItem = null;

		if (deliveryMissionTablePath == null)
			return null;

		TextAsset resObj = (TextAsset)Resources.Load(deliveryMissionTablePath, typeof(TextAsset));
		if (resObj == null)
			return null;

		string tableRecord = DataParser.getTableData(resObj.text);
		if (tableRecord == null)
			return null;

		// Each line is a row, and makeItem drops any line without exactly six tab-separated
		// fields, such as blank or header lines.
		string[] recList = tableRecord.Split('\n');

		DeliveryMissionItem[] missions = null;
		for (int i = 0; i < recList.Length; i++)
		{
			DeliveryMissionItem mission = self.makeItem(recList[i]);
			if (mission != null)
			{
				DeliveryMissionItem[] list = new DeliveryMissionItem[]{mission};
				if (missions != null)
					missions = missions.Concat(list).ToArray();
				else
					missions = list;
			}
		}

		if (missions != null && missions.Length > 0)
		{
			// The integer Random.Range excludes its maximum, so the index is always 0 to Length
			// minus 1 and every row has the same chance.
			int index = UnityEngine.Random.Range(0, missions.Length);
			if (index < missions.Length)
			{
				deliveryMissionItem = missions[index];
				if (deliveryMissionItem != null)
					deliveryMissionItem.init();
			}
		}

		return deliveryMissionItem;
	}

	private DeliveryMissionItem loadDeliveryMission(int index)
	{
		DeliveryMissionInfo self = this;
		DeliveryMissionItem deliveryMissionItem = null;

		if (deliveryMissionTablePath == null)
			return null;

		TextAsset resObj = (TextAsset)Resources.Load(deliveryMissionTablePath, typeof(TextAsset));
		if (resObj == null)
			return null;

		string tableRecord = DataParser.getTableData(resObj.text);
		if (tableRecord == null)
			return null;

		string[] recList = tableRecord.Split('\n');

		DeliveryMissionItem[] missions = null;
		for (int i = 0; i < recList.Length; i++)
		{
			DeliveryMissionItem mission = self.makeItem(recList[i]);
			if (mission != null)
			{
				DeliveryMissionItem[] list = new DeliveryMissionItem[]{mission};
				if (missions != null)
					missions = missions.Concat(list).ToArray();
				else
					missions = list;
			}
		}

		if (missions != null && missions.Length > 0)
		{
			for (int i = 0; i < missions.Length; i++)
			{
				// If several rows share an index, the first one in table order is used.
				if (missions[i] != null && missions[i].index == index)
				{
					deliveryMissionItem = missions[i];
					deliveryMissionItem.init();
					break;
				}
			}
		}

		return deliveryMissionItem;
	}

	private DeliveryMissionItem makeItem(string data)
	{
		if (data == null)
			return null;

		string[] record = data.Split('\t');
		// The fields are, in order: index, ranking type, delivery type, delivery count, reward
		// item ID and reward quantity.
		if (record.Length != 6)
			return null;

		DeliveryMissionItem item = new DeliveryMissionItem();

		if (record[0] != null) item.index = DataParser.ToInt32(record[0]);
		if (record[1] != null) item.rankingType = (DeliveryRankingType)DataParser.ToInt32(record[1]);
		if (record[2] != null) item.deliveryType = (DeliveryType)DataParser.ToInt32(record[2]);
		if (record[3] != null) item.deliveryCount = DataParser.ToInt32(record[3]);
		if (record[4] != null) item.itemID = DataParser.ToInt32(record[4]);
		if (record[5] != null) item.itemQuantity = DataParser.ToInt32(record[5]);

		return item;
	}

	public virtual bool GetMissionComplete()
	{
		return missionCompleted;
	}
}
