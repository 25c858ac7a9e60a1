/*
 * Holds one character's table definition together with the player's saved progress for it, and
 * loads its images and UI prefab from Resources the first time they are asked for. The loader
 * fills the table fields first, and InitCharInfo must run after that: it reads level, experience,
 * challenge and possession from CryptPrefs under keys built from charID, and clamps the level with
 * beginningCharLevel and maxCharLevel. Skill bonuses grow linearly with each level above
 * beginningCharLevel and are placed into the skill name format strings. CharBuyTypeDescription
 * builds the text for the buy condition in Korean or English, depending on ComData.isKoreaVersion.
 */
using UnityEngine;
using System;

[Serializable]
public class CharInfo
{
	/// <summary>
	/// These defaults stay only when the loader does not overwrite them. maxCharLevel stays 0 here,
	/// so until it is set isMaxLevel returns true and LoadLevel clamps the level down to 0.
	/// </summary>
	public CharInfo()
	{
		this.charBuyType = CharBuyType.NONE;
		this.beginningCharLevel = 1;
		this.charSkillType1 = CharSkillType.NONE;
		this.charSkillType2 = CharSkillType.NONE;
		this.charViewType = CharViewType.VIEW;
		this.charViewTypeValue1 = CharViewTypeValue.NONE;
		this.level = 1;
	}

	// Use this for initialization
	public virtual void InitCharInfo(CharExpInfo expInfo)
	{
		// A minimum experience applies only to characters that start above level 1, and it is the
		// charExp of the entry for beginningCharLevel. If expInfo is null or the entry is missing,
		// minExperience keeps its current value, which is 0 on a new instance.
		if (null != expInfo && beginningCharLevel > 1)
		{
			CharExpInfo.CharExpItem expItem = expInfo.getCharExpItem(beginningCharLevel);
			if (null != expItem)
			{
				minExperience = expItem.charExp;	// 최소 경험치 확인용
			}
		}
		
		LoadLevel();
		LoadExperience();
		LoadChallengeComplete();
		LoadPossession();
		
		// This check must follow LoadExperience, because loading would otherwise overwrite the
		// raised value. For example, a character with beginningCharLevel 5 whose entry has charExp
		// 1200, and whose saved experience is 0, gets 1200 written back to storage.
		if (experience < minExperience)
		{
			SaveExperience(minExperience);
		}
	}
	
	/// <summary>
	/// Unloads both cached textures and clears the fields, so the next getTexture2D or getFaceIcon
	/// call loads them again. The prefab reference is only dropped, not unloaded.
	/// </summary>
	public virtual void destroyResources()
	{
		if (null != selectTexture)
		{
			Resources.UnloadAsset(selectTexture);
			selectTexture = null;
		}
		if (null != faceTexture)
		{
			Resources.UnloadAsset(faceTexture);
			faceTexture = null;
		}
		uiObject = null;
	}
	
	/// <summary>
	/// Loads the image only while the cache is empty. It returns null when charSelectImage is null
	/// or the asset is not found, and a null result means the next call tries to load it again.
	/// </summary>
	public virtual Texture2D getTexture2D()
	{
		if (selectTexture == null)
		{
			if (charSelectImage != null)
			{
				selectTexture = (Texture2D)Resources.Load(DataParser.ToResourcesPath(charSelectImage), typeof(Texture2D));
			}
		}
		return selectTexture;
	}
	
	public virtual Texture2D getFaceIcon()
	{
		if (faceTexture == null)
		{
			if (charFaceImage != null)
			{
				faceTexture = (Texture2D)Resources.Load(DataParser.ToResourcesPath(charFaceImage), typeof(Texture2D));
			}
		}
		return faceTexture;
	}
	
	/// <summary>
	/// Uses the same lazy, retry-on-null caching as the texture getters, but destroyResources does
	/// not unload this prefab.
	/// </summary>
	public virtual GameObject getObjectPrefeb()
	{
		if (uiObject == null)
		{
			if (charUIObjectPath != null)
			{
				uiObject = (GameObject)Resources.Load(DataParser.ToResourcesPath(charUIObjectPath), typeof(GameObject));
			}
		}
		return uiObject;
	}

	public virtual int getLevel()
	{
		return level;
	}

	public virtual bool isMaxLevel()
	{
		return level >= maxCharLevel;
	}

	public virtual int getExperience()
	{
		return experience;
	}
	
	public virtual bool isChallengeComplete()
	{
		return challengeComplete;
	}
	
	/// <summary>
	/// A character with no buy condition counts as owned whatever the saved possession flag holds.
	/// </summary>
	public virtual bool isPossession()
	{
		if (CharBuyType.NONE == charBuyType)
		{
			return true;
		}
		return possession;
	}
	
	public virtual bool isSelected()
	{
		return selected;
	}
	
	public virtual void setSelected(bool sel)
	{
		selected = sel;
	}

	/// <summary>
	/// Example: with charSkillTypeValue1 10, levelupValue1 2, beginningCharLevel 1 and level 4, the
	/// bonus is 10 + 2*3 = 16. At or below the beginning level, only the base value is returned.
	/// </summary>
	public virtual int getSkillBonus1()
	{
		if (level > beginningCharLevel)
		{
			return charSkillTypeValue1 + levelupValue1 * (level-beginningCharLevel);
		}
		
		return charSkillTypeValue1;
	}
	
	public virtual int getSkillBonus2()
	{
		if (level > beginningCharLevel)
		{
			return charSkillTypeValue2 + levelupValue2 * (level-beginningCharLevel);
		}
		
		return charSkillTypeValue2;
	}
	
	/// <summary>
	/// Gives the bonus the character would have after the next level-up. With the numbers above and
	/// maxCharLevel 10, level 4 gives 10 + 2*4 = 18. At the beginning level it gives the base plus
	/// one step, and at the max level it equals the current bonus because there is no next level.
	/// </summary>
	public virtual int getNextSkillBonus1()
	{
		if (level <= beginningCharLevel)
		{
			return charSkillTypeValue1 + levelupValue1;
		}
		else if (level < maxCharLevel)
		{
			return charSkillTypeValue1 + levelupValue1 * (level - beginningCharLevel + 1);
		}
		// maxLevel
		return charSkillTypeValue1 + levelupValue1 * (level - beginningCharLevel);
	}
	
	public virtual int getNextSkillBonus2()
	{
		if (level <= beginningCharLevel)
		{
			return charSkillTypeValue2 + levelupValue2;
		}
		else if (level < maxCharLevel)
		{
			return charSkillTypeValue2 + levelupValue2 * (level - beginningCharLevel + 1);
		}
		// maxLevel
		return charSkillTypeValue2 + levelupValue2 * (level - beginningCharLevel);
	}
	
	/// <summary>
	/// The skill name works as a format string whose {0} receives the current bonus. A null name
	/// gives null.
	/// </summary>
	public virtual string getCharSkillName1()
	{
		if (charSkillName1 != null)
		{
			return string.Format(charSkillName1, getSkillBonus1());
		}
		return null;
	}
	
	public virtual string getCharSkillName2()
	{
		if (charSkillName2 != null)
		{
			return string.Format(charSkillName2, getSkillBonus2());
		}
		return null;
	}
	
	/// <summary>
	/// Uses the same format string as getCharSkillName1 but fills it with the next-level bonus, for
	/// before/after displays.
	/// </summary>
	public virtual string getNextCharSkillName1()
	{
		if (charSkillName1 != null)
		{
			return string.Format(charSkillName1, getNextSkillBonus1());
		}
		return null;
	}
	
	public virtual string getNextCharSkillName2()
	{
		if (charSkillName2 != null)
		{
			return string.Format(charSkillName2, getNextSkillBonus2());
		}
		return null;
	}
	
	public virtual int LoadLevel()
	{
		// Keys are per character; for example, charID 3 reads "Char3Level". A missing or
		// undecodable entry yields beginningCharLevel. The value is clamped to the range from
		// beginningCharLevel to maxCharLevel, and the max check runs last, so it wins if the table
		// sets the max below the beginning level.
		int lev = CryptPrefs.GetInt("Char" + charID + "Level", beginningCharLevel);
		// Check
		if (lev < beginningCharLevel)
		{
			lev = beginningCharLevel;
		}
		if (lev > maxCharLevel)
		{
			lev = maxCharLevel;
		}
		
		level = lev;

		return level;
	}
	
	/// <summary>
	/// Clamps the same way as LoadLevel before writing, so the stored level and the level in memory
	/// stay equal. For example, with a range of 1 to 10, saving 12 stores 10.
	/// </summary>
	public virtual void SaveLevel(int val)
	{
		int lev = val;

		// Check
		if (val < beginningCharLevel)
		{
			lev = beginningCharLevel;
		}
		if (val > maxCharLevel)
		{
			lev = maxCharLevel;
		}

		CryptPrefs.SetInt("Char" + charID + "Level", lev);
		level = lev;
	}
	
	/// <summary>
	/// A missing entry reads as 0. This method does no clamping; InitCharInfo applies the minimum
	/// afterwards.
	/// </summary>
	public virtual int LoadExperience()
	{
		experience = CryptPrefs.GetInt("Char" + charID + "Exp", 0);
		return experience;
	}
	
	public virtual void SaveExperience(int val)
	{
		CryptPrefs.SetInt("Char" + charID + "Exp", val);
		experience = val;
	}
	
	/// <summary>
	/// Booleans are stored as integers. Any nonzero value reads as true, and SaveChallengeComplete
	/// writes 1 or 0.
	/// </summary>
	public virtual bool LoadChallengeComplete()
	{
		int val = CryptPrefs.GetInt("Char" + charID + "Chall", 0);
		if (val != 0)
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
		
		CryptPrefs.SetInt("Char" + charID + "Chall", saveValue);
		challengeComplete = val;
	}
	
	/// <summary>
	/// Uses the same 0/1 encoding under the "Possess" suffix. isPossession still reports true for
	/// CharBuyType.NONE, whatever is stored here.
	/// </summary>
	public virtual bool LoadPossession()
	{
		int val = CryptPrefs.GetInt("Char" + charID + "Possess", 0);
		if (val != 0)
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
		int saveValue = 0;
		if (val)
		{
			saveValue = 1;
		}
		
		CryptPrefs.SetInt("Char" + charID + "Possess", saveValue);
		possession = val;
	}

	/// <summary>
	/// Puts val into the condition text. NONE and any type not listed return an empty string. Only
	/// ComData.isKoreaVersion selects the language.
	/// </summary>
	public static string CharBuyTypeDescription(CharBuyType type, int val)
	{
		string desc = string.Empty;
		if (ComData.isKoreaVersion)
		{
			switch(type)
			{
			case CharBuyType.NONE:
				break;
			case CharBuyType.MAX_DISTANCE:
				desc = "최고 주행 거리 " + val + "m 달성";
				break;
			case CharBuyType.MAX_SCORE:
				desc = "최고 주행 점수 " + val + "점 달성";
				break;
			case CharBuyType.MAX_GOLD:
				desc = "최고 골드 획득 수량 " + val + "골드 달성";
				break;
			case CharBuyType.MAX_DESTROY:
				desc = "최고 파괴 장애물 수량 " + val + " 달성";
				break;
			case CharBuyType.SUB_MISSION:
				desc = "보너스 미션 완료 단계 " + val + " 달성";
				break;
			case CharBuyType.FREND_INVITE:
				desc = "친구" + val + "명 초대";
				break;
			case CharBuyType.SCOOTER_COUNT:
				desc = "스쿠터 오토바이 " + val + "대 소지";
				break;
			case CharBuyType.UNDERBONE_COUNT:
				desc = "언더본 오토바이 " + val + "대 소지";
				break;
			case CharBuyType.OFFROAD_COUNT:
				desc = "오프로드 오토바이 " + val + "대 소지";
				break;
			case CharBuyType.REPLICA_COUNT:
				desc = "레플리카 오토바이 " + val + "대 소지";
				break;
			case CharBuyType.CRUISER_COUNT:
				desc = "크루져 오토바이 " + val + "대 소지";
				break;
			case CharBuyType.CHAR_ITEM:
				desc = "캐릭터 전용 아이템 " + val + "개 획득";
				break;
			}
		}
		else
		{
			switch(type)
			{
			case CharBuyType.NONE:
				break;
			case CharBuyType.MAX_DISTANCE:
				desc = "Best Race distance " + val + "m Complete";
				break;
			case CharBuyType.MAX_SCORE:
				desc = "Best Race scores " + val + " Complete";
				break;
			case CharBuyType.MAX_GOLD:
				desc = "Most obtained gold " + val + " Gold Complete";
				break;
			case CharBuyType.MAX_DESTROY:
				desc = "Total destruction count " + val + " Complete";
				break;
			case CharBuyType.SUB_MISSION:
				desc = "Bonus mission completion stage " + val + " Complete";
				break;
			case CharBuyType.FREND_INVITE:
				desc = "Friend " + val + " Invitation";
				break;
			case CharBuyType.SCOOTER_COUNT:
				desc = "Scooter " + val + " Possession";
				break;
			case CharBuyType.UNDERBONE_COUNT:
				desc = "Underborn " + val + " Possession";
				break;
			case CharBuyType.OFFROAD_COUNT:
				desc = "OffRoad " + val + " Possession";
				break;
			case CharBuyType.REPLICA_COUNT:
				desc = "Replica " + val + " Possession";
				break;
			case CharBuyType.CRUISER_COUNT:
				desc = "Cruiser " + val + " Possession";
				break;
			case CharBuyType.CHAR_ITEM:
				desc = "Character items " + val + " Count";
				break;
			}
		}

		return desc;
	}

	public int charID;
	public string charNameKOR;
	public string charNameENG;
	public string charSelectImage;				// 리스트 사진
	public string charFaceImage;				// 인게임 UI 얼굴 아이콘
	public string charUIObjectPath;				// 배치 화면용 리소스
	public string charGameObjectPath;			// 인게임 용 리소스
	public string helmetPath;					// 캐릭터 헬멧
	public string charInfoKOR;
	public string charInfoEng;

	public CharBuyType charBuyType;				// 구매 조건 종류
	public int charBuyTypeValue1;				// 수치 값
	public int charBuyTypeValue2;				// 추가 값

	/// <summary>
	/// This is the lower bound for the level, the level from which skill growth is counted, and the
	/// level looked up for the minimum experience.
	/// </summary>
	public int beginningCharLevel;				// 시작 가능 레벨
	public int maxCharLevel;					// 최대 레벨

	public int goldBuyPrice;					// 골드 구입 가격
	public int goldSellPrice;					// 골드 판매 가격

	public int starBuyPrice;					// 스타 구입 가격
	public int starSellPrice;					// 스타 판매 가격

	public CharSkillType charSkillType1;		// 캐릭터 스킬 1
	public int charSkillTypeValue1;				// 캐릭터 스킬 수치 1
	public string charSkillName1;				// 캐릭터 스킬 설명 1
	public CharSkillType charSkillType2;		// 캐릭터 스킬 2
	public int charSkillTypeValue2;				// 캐릭터 스킬 수치 2
	public string charSkillName2;				// 캐릭터 스킬 설명 2

	public int levelupValue1;					// 레벨업 스킬 가산 1
	public int levelupValue2;					// 레벨업 스킬 가산 2

	public CharViewType charViewType;			// 캐릭터 출력 타입
	public CharViewTypeValue charViewTypeValue1;	// 출력 타입 위치
	public int charViewTypeValue2;				// 출력 타입 추가 값

	/// <summary>
	/// These three caches are filled lazily by the getters and cleared by destroyResources.
	/// </summary>
	private Texture2D selectTexture;			// 선택화면 이미지
	private Texture2D faceTexture;				// 인게임 UI 얼굴 아이콘
	private GameObject uiObject;				// 배치 UI용 리소스
	/// <summary>
	/// level, experience, challengeComplete and possession copy the CryptPrefs entries. The Load
	/// methods refresh them, and each Save method writes storage and the field together.
	/// </summary>
	private int level = 1;						// 현재 레벨
	private int experience;						// 경험치
	private bool challengeComplete;				// 챌린지 완료
	private bool possession;					// 캐릭터 소유한 상태
	/// <summary>
	/// This field is kept in memory only; nothing here saves it.
	/// </summary>
	private bool selected;						// 선택 되었냐? 체크용
	private int minExperience;					// 캐릭터 최소 경험치
}
