/*
 * Describes one level of bonus missions: up to three goals, each with a type, target, explanation
 * text and price, plus a reward. Progress for each goal is persisted in CryptPrefs under a key
 * built from missionLevel, so missionLevel must be set before init. init loads the saved progress
 * and derives the completion flags; the add and set methods then advance progress, clamp it to the
 * target, raise the flags and save after every change.
 */
using System;
using System.Xml.Serialization;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SubMissionItem
{
	public int missionLevel;

	public SubMissionCompensation compensationType;

	public int compensationValue;

	public string compensationExplain;

	public SubMissionType missionType1;

	public int missionValue1;

	public string missionExplain1;

	public SubMissionType missionType2;

	public int missionValue2;

	public string missionExplain2;

	public SubMissionType missionType3;

	public int missionValue3;

	public string missionExplain3;

	public MissionBuyType buyType1;

	public MissionBuyType buyType2;

	public MissionBuyType buyType3;

	public int buyPriceValue1;

	public int buyPriceValue2;

	public int buyPriceValue3;

	/// <summary>
	/// Saved progress per goal, clamped to that goal's target by the add and set methods.
	/// </summary>
	private int completeValue1;

	private int completeValue2;

	private int completeValue3;

	private bool missionCompleted1;

	private bool missionCompleted2;

	private bool missionCompleted3;

	/// <summary>
	/// True once all three goals are complete; recomputed only in init and in the add and set
	/// methods.
	/// </summary>
	private bool missionCompletedAll;

	public SubMissionItem()
	{
		// Levels start at 1; the storage keys include this number.
		missionLevel = 1;
		compensationType = SubMissionCompensation.NONE;
		missionType1 = SubMissionType.NONE;
		missionType2 = SubMissionType.NONE;
		missionType3 = SubMissionType.NONE;
		buyType1 = MissionBuyType.GOLD;
		buyType2 = MissionBuyType.GOLD;
		buyType3 = MissionBuyType.GOLD;
	}

	/// <summary>
	/// A goal with type NONE counts as complete at once, as does one whose saved progress already
	/// reaches its target. Flags are only raised here, never cleared.
	/// </summary>
	public virtual void init()
	{
		LoadCompleteValue1();
		LoadCompleteValue2();
		LoadCompleteValue3();
		if (missionType1 == SubMissionType.NONE || missionValue1 <= completeValue1)
		{
			missionCompleted1 = true;
		}
		if (missionType2 == SubMissionType.NONE || missionValue2 <= completeValue2)
		{
			missionCompleted2 = true;
		}
		if (missionType3 == SubMissionType.NONE || missionValue3 <= completeValue3)
		{
			missionCompleted3 = true;
		}
		if (missionCompleted1 && missionCompleted2 && missionCompleted3)
		{
			missionCompletedAll = true;
		}
	}

	public virtual int getCompleteValue1()
	{
		return completeValue1;
	}

	public virtual int getCompleteValue2()
	{
		return completeValue2;
	}

	public virtual int getCompleteValue3()
	{
		return completeValue3;
	}

	public virtual bool getMissionComplete1()
	{
		return missionCompleted1;
	}

	public virtual bool getMissionComplete2()
	{
		return missionCompleted2;
	}

	public virtual bool getMissionComplete3()
	{
		return missionCompleted3;
	}

	public virtual bool getMissionCompleteAll()
	{
		return missionCompletedAll;
	}

	public virtual string getCompensationExplain()
	{
		// compensationExplain is a format string whose {0} receives compensationValue; the mission
		// explanations work the same way with their targets.
		return string.Format(compensationExplain, compensationValue);
	}

	public virtual string getMisstionExplain1()
	{
		return string.Format(missionExplain1, missionValue1);
	}

	public virtual string getMisstionExplain2()
	{
		return string.Format(missionExplain2, missionValue2);
	}

	public virtual string getMisstionExplain3()
	{
		return string.Format(missionExplain3, missionValue3);
	}

	/// <summary>
	/// Ignored once the goal is complete, so progress never passes the target. With target 100 and
	/// progress 90, adding 25 gives 115, which is clamped to 100 and marked complete. The result is
	/// saved on every call, even while the goal is still open.
	/// </summary>
	public virtual void addMissionCompleteValue1(int addValue)
	{
		if (missionCompleted1)
		{
			return;
		}
		completeValue1 += addValue;
		if (completeValue1 >= missionValue1)
		{
			completeValue1 = missionValue1;
			missionCompleted1 = true;
		}
		if (missionCompleted1 && missionCompleted2 && missionCompleted3)
		{
			missionCompletedAll = true;
		}
		SaveCompleteValue1(completeValue1);
	}

	public virtual void addMissionCompleteValue2(int addValue)
	{
		if (missionCompleted2)
		{
			return;
		}
		completeValue2 += addValue;
		if (completeValue2 >= missionValue2)
		{
			completeValue2 = missionValue2;
			missionCompleted2 = true;
		}
		if (missionCompleted1 && missionCompleted2 && missionCompleted3)
		{
			missionCompletedAll = true;
		}
		SaveCompleteValue2(completeValue2);
	}

	public virtual void addMissionCompleteValue3(int addValue)
	{
		if (missionCompleted3)
		{
			return;
		}
		completeValue3 += addValue;
		if (completeValue3 >= missionValue3)
		{
			completeValue3 = missionValue3;
			missionCompleted3 = true;
		}
		if (missionCompleted1 && missionCompleted2 && missionCompleted3)
		{
			missionCompletedAll = true;
		}
		SaveCompleteValue3(completeValue3);
	}

	/// <summary>
	/// Replaces progress instead of adding, so a lower value is accepted while the goal is open;
	/// reaching the target clamps and completes it as the add method does.
	/// </summary>
	public virtual void setMissionCompleteValue1(int setValue)
	{
		if (missionCompleted1)
		{
			return;
		}
		completeValue1 = setValue;
		if (completeValue1 >= missionValue1)
		{
			completeValue1 = missionValue1;
			missionCompleted1 = true;
		}
		if (missionCompleted1 && missionCompleted2 && missionCompleted3)
		{
			missionCompletedAll = true;
		}
		SaveCompleteValue1(completeValue1);
	}

	public virtual void setMissionCompleteValue2(int setValue)
	{
		if (missionCompleted2)
		{
			return;
		}
		completeValue2 = setValue;
		if (completeValue2 >= missionValue2)
		{
			completeValue2 = missionValue2;
			missionCompleted2 = true;
		}
		if (missionCompleted1 && missionCompleted2 && missionCompleted3)
		{
			missionCompletedAll = true;
		}
		SaveCompleteValue2(completeValue2);
	}

	public virtual void setMissionCompleteValue3(int setValue)
	{
		if (missionCompleted3)
		{
			return;
		}
		completeValue3 = setValue;
		if (completeValue3 >= missionValue3)
		{
			completeValue3 = missionValue3;
			missionCompleted3 = true;
		}
		if (missionCompleted1 && missionCompleted2 && missionCompleted3)
		{
			missionCompletedAll = true;
		}
		SaveCompleteValue3(completeValue3);
	}

	public virtual int LoadCompleteValue1()
	{
		// The key is "Lv" + missionLevel + "SubMisComplete1", so level 4 uses Lv4SubMisComplete1;
		// a missing key reads as 0.
		completeValue1 = CryptPrefs.GetInt("Lv" + missionLevel + "SubMisComplete1", 0);
		return completeValue1;
	}

	/// <summary>
	/// Writes storage first, then the cached field; it does not update the completion flags.
	/// </summary>
	public virtual void SaveCompleteValue1(int val)
	{
		CryptPrefs.SetInt("Lv" + missionLevel + "SubMisComplete1", val);
		completeValue1 = val;
	}

	public virtual int LoadCompleteValue2()
	{
		completeValue2 = CryptPrefs.GetInt("Lv" + missionLevel + "SubMisComplete2", 0);
		return completeValue2;
	}

	public virtual void SaveCompleteValue2(int val)
	{
		CryptPrefs.SetInt("Lv" + missionLevel + "SubMisComplete2", val);
		completeValue2 = val;
	}

	public virtual int LoadCompleteValue3()
	{
		completeValue3 = CryptPrefs.GetInt("Lv" + missionLevel + "SubMisComplete3", 0);
		return completeValue3;
	}

	public virtual void SaveCompleteValue3(int val)
	{
		CryptPrefs.SetInt("Lv" + missionLevel + "SubMisComplete3", val);
		completeValue3 = val;
	}
}
