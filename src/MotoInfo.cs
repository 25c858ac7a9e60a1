/*
 * Holds one motorbike's table data (names, prices, handling, skills, view settings) together with
 * per-player state kept in CryptPrefs: upgrade levels, challenge completion and ownership.
 * InitMotoInfo must run after motoID is set, because every storage key is built from it; it reads
 * all upgrade levels first, then the challenge and ownership flags. Image, icon and prefab are
 * loaded lazily from Resources on first request and cached until destroyResources. Selection lives
 * only in memory, while each Save method writes storage first and then updates the cached field.
 */
using System;
using System.Xml.Serialization;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class MotoInfo
{
	public int motoID;

	public string motoNameKOR;

	public string motoNameENG;

	public string motoImagePath;

	public string motoIconPath;

	public string motoObjectPath;

	public string motoInfoKOR;

	public string motoInfoENG;

	public MotoType motoType;

	public MotoBuyType motoBuyType;

	public int motoTypeValue1;

	public int motoTypeValue2;

	public int goldBuyPrice;

	public int goldSellPrice;

	public int starBuyPrice;

	public int starSellPrice;

	public float speedForward;

	public float speedForwardMax;

	public float jumpPower;

	public float jumpPowerHeight;

	public float speedSide;

	public float dangerKeepupTime;

	public MotoSkillType motoSkillType1;

	public int motoSkillTypeValue1;

	public string motoSkillName1;

	public MotoSkillType motoSkillType2;

	public int motoSkillTypeValue2;

	public string motoSkillName2;

	public CharViewType viewType;

	public CharViewTypeValue viewTypeValue1;

	public int viewTypeValue2;

	public bool canRandomSelect;

	private Texture2D texture;

	private Texture2D iconImage;

	private GameObject uiObject;

	private bool challengeComplete;

	private bool possession;

	private bool selected;

	public int[] upgradeLevel;

	public MotoInfo()
	{
		motoType = MotoType.NONE;
		motoBuyType = MotoBuyType.NONE;
		motoSkillType1 = MotoSkillType.NONE;
		motoSkillType2 = MotoSkillType.NONE;
		viewType = CharViewType.VIEW;
		viewTypeValue1 = CharViewTypeValue.NONE;
		// One slot per declared UpgradeType value, indexed by the enum's integer value in the
		// load, save and getter methods.
		upgradeLevel = new int[Enum.GetValues(typeof(UpgradeType)).Length];
	}

	public virtual void InitMotoInfo()
	{
		// Casts each index from 0 to count-1 to UpgradeType, so every type is reached only if the
		// enum values run from 0 without gaps.
		int upgradeTypeCount = Enum.GetValues(typeof(UpgradeType)).Length;
		for (var i = 0; i < upgradeTypeCount; i = i + 1)
		{
			LoadUpgradeLevel((UpgradeType)i);
		}
		LoadChallengeComplete();
		LoadPossession();
	}

	/// <summary>
	/// Texture and icon are unloaded from memory, while the prefab reference is only dropped; any
	/// later getter call loads again from its path.
	/// </summary>
	public virtual void destroyResources()
	{
		if (texture != null)
		{
			Resources.UnloadAsset(texture);
			texture = null;
		}
		if (iconImage != null)
		{
			Resources.UnloadAsset(iconImage);
			iconImage = null;
		}
		uiObject = null;
	}

	/// <summary>
	/// Loads once and caches; with a null path and nothing cached it returns null. The path goes
	/// through DataParser.ToResourcesPath before Resources.Load.
	/// </summary>
	public virtual Texture2D getTexture2D()
	{
		if (texture == null && motoImagePath != null)
		{
			texture = (Texture2D)Resources.Load(DataParser.ToResourcesPath(motoImagePath), typeof(Texture2D));
		}
		return texture;
	}

	public virtual Texture2D getIcon()
	{
		if (iconImage == null && motoIconPath != null)
		{
			iconImage = (Texture2D)Resources.Load(DataParser.ToResourcesPath(motoIconPath), typeof(Texture2D));
		}
		return iconImage;
	}

	public virtual GameObject getObjectPrefeb()
	{
		if (uiObject == null && motoObjectPath != null)
		{
			uiObject = (GameObject)Resources.Load(DataParser.ToResourcesPath(motoObjectPath), typeof(GameObject));
		}
		return uiObject;
	}

	public virtual bool isChallengeComplete()
	{
		return challengeComplete;
	}

	/// <summary>
	/// Bikes whose buy type is NONE count as owned whatever the stored flag says.
	/// </summary>
	public virtual bool isPossession()
	{
		return motoBuyType == MotoBuyType.NONE || possession;
	}

	public virtual bool isSelected()
	{
		return selected;
	}

	/// <summary>
	/// Kept in memory only; nothing here writes it to storage, so it starts false on every new
	/// instance.
	/// </summary>
	public virtual void setSelected(bool sel)
	{
		selected = sel;
	}

	public virtual int getUpgradeLevel(UpgradeType type)
	{
		// Returns 0 for a type whose integer value falls outside the array instead of throwing.
		return (int)type < upgradeLevel.Length ? upgradeLevel[(int)type] : 0;
	}

	/// <summary>
	/// Looks up the entry for the stored level in ComData.upgradeTable and divides its
	/// motoUpgradeValue by 10, so 15 gives 1.5. Returns 0 when the table or the entry is missing.
	/// Here the type's integer value must lie within the upgradeLevel array, as it is used as an
	/// index directly.
	/// </summary>
	public virtual float getUpgradeValue(UpgradeType type)
	{
		float upgradeValue;
		if (RuntimeServices.EqualityOperator(ComData.upgradeTable, null))
		{
			upgradeValue = 0;
		}
		else
		{
			UpgradeInfo.UpgradeInfoItem upgradeInfoItem = ComData.upgradeTable.getUpgradeInfoItem(type, upgradeLevel[(int)type]);
			if (RuntimeServices.EqualityOperator(upgradeInfoItem, null))
			{
				upgradeValue = 0;
			}
			else
			{
				float motoUpgradeValue = upgradeInfoItem.motoUpgradeValue;
				upgradeValue = motoUpgradeValue / 10f;
			}
		}
		return upgradeValue;
	}

	/// <summary>
	/// Picks the Korean or English label by ComData.isKoreaVersion; NONE and any type not listed
	/// give an empty string.
	/// </summary>
	public virtual string getTypeName()
	{
		string text = string.Empty;
		if (ComData.isKoreaVersion)
		{
			if (motoType == MotoType.NONE)
			{
				text = string.Empty;
			}
			else if (motoType == MotoType.SCOOTER)
			{
				text = "스쿠터";
			}
			else if (motoType == MotoType.UNDERBONE)
			{
				text = "언더본";
			}
			else if (motoType == MotoType.OFFROAD)
			{
				text = "오프로드";
			}
			else if (motoType == MotoType.REPLICA)
			{
				text = "레플리카";
			}
			else if (motoType == MotoType.CRUISER)
			{
				text = "크루져";
			}
		}
		else if (motoType == MotoType.NONE)
		{
			text = string.Empty;
		}
		else if (motoType == MotoType.SCOOTER)
		{
			text = "SCOOTER";
		}
		else if (motoType == MotoType.UNDERBONE)
		{
			text = "UNDERBORN";
		}
		else if (motoType == MotoType.OFFROAD)
		{
			text = "OFFROLD";
		}
		else if (motoType == MotoType.REPLICA)
		{
			text = "REPLICA";
		}
		else if (motoType == MotoType.CRUISER)
		{
			text = "CRUISER";
		}
		return text;
	}

	public virtual string getMotoSkillName1()
	{
		// motoSkillName1 serves as a format string whose {0} receives motoSkillTypeValue1; a null
		// name yields null rather than a formatting call.
		return !(motoSkillName1 == null) ? string.Format(motoSkillName1, motoSkillTypeValue1) : null;
	}

	public virtual string getMotoSkillName2()
	{
		return !(motoSkillName2 == null) ? string.Format(motoSkillName2, motoSkillTypeValue2) : null;
	}

	/// <summary>
	/// The key is "Moto" + motoID + "UPG_" + a three-letter suffix, so motoID 3 with MAGNET gives
	/// Moto3UPG_MAG; a missing key reads as 0. Types outside the six listed return 0 and leave the
	/// array untouched.
	/// </summary>
	public virtual int LoadUpgradeLevel(UpgradeType type)
	{
		string text = null;
		if (type == UpgradeType.SCORE)
		{
			text = "Moto" + motoID + "UPG_" + "SCO";
		}
		else if (type == UpgradeType.GOLD)
		{
			text = "Moto" + motoID + "UPG_" + "GOL";
		}
		else if (type == UpgradeType.MAGNET)
		{
			text = "Moto" + motoID + "UPG_" + "MAG";
		}
		else if (type == UpgradeType.WING)
		{
			text = "Moto" + motoID + "UPG_" + "WIN";
		}
		else if (type == UpgradeType.HELMET)
		{
			text = "Moto" + motoID + "UPG_" + "HEL";
		}
		else if (type == UpgradeType.BURSTMODE)
		{
			text = "Moto" + motoID + "UPG_" + "BUR";
		}
		int result;
		if (text == null)
		{
			result = 0;
		}
		else
		{
			upgradeLevel[(int)type] = CryptPrefs.GetInt(text, 0);
			result = upgradeLevel[(int)type];
		}
		return result;
	}

	/// <summary>
	/// Builds the same keys as LoadUpgradeLevel, so the two suffix lists must stay identical;
	/// unlisted types return without saving or changing the array.
	/// </summary>
	public virtual void SaveUpgradeLevel(UpgradeType type, int val)
	{
		string text = null;
		if (type == UpgradeType.SCORE)
		{
			text = "Moto" + motoID + "UPG_" + "SCO";
		}
		else if (type == UpgradeType.GOLD)
		{
			text = "Moto" + motoID + "UPG_" + "GOL";
		}
		else if (type == UpgradeType.MAGNET)
		{
			text = "Moto" + motoID + "UPG_" + "MAG";
		}
		else if (type == UpgradeType.WING)
		{
			text = "Moto" + motoID + "UPG_" + "WIN";
		}
		else if (type == UpgradeType.HELMET)
		{
			text = "Moto" + motoID + "UPG_" + "HEL";
		}
		else if (type == UpgradeType.BURSTMODE)
		{
			text = "Moto" + motoID + "UPG_" + "BUR";
		}
		if (text == null)
		{
			return;
		}
		CryptPrefs.SetInt(text, val);
		upgradeLevel[(int)type] = val;
	}

	public virtual bool LoadChallengeComplete()
	{
		// Any nonzero stored value counts as complete; SaveChallengeComplete writes 1 or 0.
		int saved = CryptPrefs.GetInt("Moto" + motoID + "Chall", 0);
		if (saved != 0)
		{
			challengeComplete = true;
		}
		else
		{
			challengeComplete = false;
		}
		return challengeComplete;
	}

	public virtual void SaveChallengeComplete(bool val)
	{
		int saveValue = 0;
		if (val)
		{
			saveValue = 1;
		}
		CryptPrefs.SetInt("Moto" + motoID + "Chall", saveValue);
		challengeComplete = val;
	}

	public virtual bool LoadPossession()
	{
		// The key is "Moto" + motoID + "Possess", the same string SavePossession builds, so both
		// must change together.
		int num = CryptPrefs.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Moto", motoID), "Possess"), 0);
		if (num != 0)
		{
			possession = true;
		}
		else
		{
			possession = false;
		}
		return possession;
	}

	public virtual void SavePossession(bool val)
	{
		int num = 0;
		if (val)
		{
			num = 1;
		}
		CryptPrefs.SetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Moto", motoID), "Possess"), num);
		possession = val;
	}

	/// <summary>
	/// Static, so no instance is needed; val is placed into the sentence as the target amount.
	/// MAX_DISTANCE with 500 in the non-Korean branch gives "Best Race distance 500m Complete".
	/// Types not listed, such as NONE, give an empty string.
	/// </summary>
	public static string MotoBuyTypeDescription(MotoBuyType type, int val)
	{
		string result = string.Empty;
		if (ComData.isKoreaVersion)
		{
			if (type == MotoBuyType.MAX_DISTANCE)
			{
				result = "최고 주행 거리 " + val + "m 달성";
			}
			else if (type == MotoBuyType.MAX_SCORE)
			{
				result = "최고 주행 점수 " + val + "점 달성";
			}
			else if (type == MotoBuyType.MAX_GOLD)
			{
				result = "최고 골드 획득 수량 " + val + "골드 달성";
			}
			else if (type == MotoBuyType.MAX_DESTROY)
			{
				result = "최고 파괴 장애물 수량 " + val + " 달성";
			}
			else if (type == MotoBuyType.SUB_MISSION)
			{
				result = "보너스 미션 완료 단계 " + val + " 달성";
			}
			else if (type == MotoBuyType.FREND_INVITE)
			{
				result = "친구" + val + "명 초대";
			}
			else if (type == MotoBuyType.SCOOTER_COUNT)
			{
				result = "스쿠터 오토바이 " + val + "대 소지";
			}
			else if (type == MotoBuyType.UNDERBONE_COUNT)
			{
				result = "언더본 오토바이 " + val + "대 소지";
			}
			else if (type == MotoBuyType.OFFROAD_COUNT)
			{
				result = "오프로드 오토바이 " + val + "대 소지";
			}
			else if (type == MotoBuyType.REPLICA_COUNT)
			{
				result = "레플리카 오토바이 " + val + "대 소지";
			}
			else if (type == MotoBuyType.CRUISER_COUNT)
			{
				result = "크루져 오토바이 " + val + "대 소지";
			}
			else if (type == MotoBuyType.CHAR_ITEM)
			{
				result = "캐릭터 전용 아이템 " + val + "개 획득";
			}
			else if (type == MotoBuyType.CHAR_LEVEL)
			{
				result = "캐릭터 " + val + "레벨 달성";
			}
		}
		else
		{
			if (type == MotoBuyType.MAX_DISTANCE)
			{
				result = "Best Race distance " + val + "m Complete";
			}
			else if (type == MotoBuyType.MAX_SCORE)
			{
				result = "Best Race scores " + val + " Complete";
			}
			else if (type == MotoBuyType.MAX_GOLD)
			{
				result = "Most obtained gold " + val + " Gold Complete";
			}
			else if (type == MotoBuyType.MAX_DESTROY)
			{
				result = "Total destruction count " + val + " Complete";
			}
			else if (type == MotoBuyType.SUB_MISSION)
			{
				result = "Bonus mission completion stage " + val + " Complete";
			}
			else if (type == MotoBuyType.FREND_INVITE)
			{
				result = "Friend " + val + " Invitation";
			}
			else if (type == MotoBuyType.SCOOTER_COUNT)
			{
				result = "Scooter " + val + " Possession";
			}
			else if (type == MotoBuyType.UNDERBONE_COUNT)
			{
				result = "Underborn " + val + " Possession";
			}
			else if (type == MotoBuyType.OFFROAD_COUNT)
			{
				result = "OffRoad " + val + " Possession";
			}
			else if (type == MotoBuyType.REPLICA_COUNT)
			{
				result = "Replica " + val + " Possession";
			}
			else if (type == MotoBuyType.CRUISER_COUNT)
			{
				result = "Cruiser " + val + " Possession";
			}
			else if (type == MotoBuyType.CHAR_ITEM)
			{
				result = "Character items " + val + " Count";
			}
			else if (type == MotoBuyType.CHAR_LEVEL)
			{
				result = "Character " + val + "LV complete";
			}
		}
		return result;
	}
}
