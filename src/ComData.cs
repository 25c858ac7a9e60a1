using UnityEngine;
using System;

[Serializable]
public class ComData : MonoBehaviour {
	
	//---------------------------------------------------------
	// Static variable area
	//---------------------------------------------------------
	[NonSerialized]
	public static bool isKoreaVersion;				// 한국어냐?
	[NonSerialized]
	public static bool isKakaoVersion;				// 카카오 버젼이냐?
	
	[NonSerialized]
	public static UserInfo		user;					// 사용자 정보
	[NonSerialized]	
	public static CharInfo[]	character;				// 캐릭터 정보
	[NonSerialized]
	public static MotoInfo[]	moto;					// 모토 정보
	[NonSerialized]
	public static CharExpInfo	levelupTable;			// 레벨 업 테이블 정보
	[NonSerialized]
	public static UpgradeInfo	upgradeTable;			// 업그레이드 테이블 정보
	[NonSerialized]
	public static ItemInfo[]	itemInfo;				// 아이템 정보
	[NonSerialized]
	public static SubMissionInfo subMissionTable;		// 서브 미션 테이블 정보
	[NonSerialized]
	public static DayMissionInfo dayMissionInfo;		// 데이 미션 테이블 정보
	[NonSerialized]
	public static DeliveryMissionInfo deliveryMissionInfo;	// 딜리버리 미션 테이블 정보
	
	[NonSerialized]
	public static bool	replayTutorial = false;			// 튜토리얼 다시보기
	
	[NonSerialized]
	public static CharInfo	selectedCharacter;			// 선택된 캐릭터
	[NonSerialized]
	public static CharInfo	relayCharacter;				// 인게임에서 보육원 갔다온 상태로 유지 됨
	[NonSerialized]
	public static MotoInfo	selectedMoto;				// 선택된 모토
	
	// In game
	[NonSerialized]
	public static bool isEndGame				 = false;	// 인게임 종료 유무
	[NonSerialized]
	public static bool isTutorialEnd			 = false;	// 튜토리얼 종료 유무
	[NonSerialized]
	public static bool isOfferTutorialBonus		 = false;	// 튜토리얼 끝난 후 밑에 버튼 보일 지
	
	[NonSerialized]
	public static float		drivedDistance		= 0;		// 운행 거리
	[NonSerialized]
	public static int		drivedScore			= 0;		// 운행 점수
	[NonSerialized]
	public static int		destroyCount		= 0;		// 파괴 한 장애물 횟수
	[NonSerialized]
	public static float		destroyScore		= 0;		// 파괴 점수
	
	[NonSerialized]
	public static int		coinCount			= 0;		// 획득 한 금화
	[NonSerialized]
	public static int		driveExpValue		= 0;		// 운행 보상치
	[NonSerialized]
	public static int		playedTime			= 0;		// 인게임 플레이 타임

	//---------------------------------------------------------
	// Game saving area
	// -- 사운드 저장
	//---------------------------------------------------------
	[NonSerialized]
	public static bool soundBGM = true;				// BGM 
	[NonSerialized]
	public static bool soundEffect = true;				// Effect
	
	public static bool loadSoundBGM()
	{
		// A missing key reads as 1, so BGM is on for a new install. Only a stored 0 turns it off.
		// This setting is kept in plain PlayerPrefs.
		int val = PlayerPrefs.GetInt("soundBGM", 1);
		if (val == 0)
		{
			soundBGM = false;
		}
		else
		{
			soundBGM = true;
		}
		return soundBGM;
	}
	
	public static void saveSoundBGM(bool val)
	{
		int saveValue = 0;
		if (val)
		{
			saveValue = 1;
		}

		PlayerPrefs.SetInt("soundBGM", saveValue);
		soundBGM = val;
	}
	
	public static bool loadSoundEffect()
	{
		// Effects have no key of their own. Their state comes from NGUITools.soundVolume, and any
		// volume above zero counts as on.
		if (NGUITools.soundVolume > 0)
		{
			soundEffect = true;
		}
		else
		{
			soundEffect = false;
		}
		return soundEffect;
	}
	
	public static void saveSoundEffect(bool val)
	{
		// Turning effects on always sets full volume 1, so any partial volume set elsewhere is
		// replaced.
		if (val)
		{
			NGUITools.soundVolume = 1;
		}
		else
		{
			NGUITools.soundVolume = 0;
		}
		soundEffect = val;
	}
	//---------------------------------------------------------
	// 드랍되는 보너스 아이템 저장 임시 보관용
	//---------------------------------------------------------
	[NonSerialized]
	public static BonusBoxInfo pickupBonusBox = new BonusBoxInfo();
	
	//	캐릭터 배열 검색함수
	public static CharInfo findCharWithID(int id)
	{
		// Returns the first entry whose charID matches. Null entries are skipped. Returns null if
		// the table is not loaded or no id matches.
		if (character == null)
		{
			return null;
		}
		
		CharInfo retCharInfo = null;
		for (int i=0; i<character.Length; ++i)
		{
			if (character[i] == null)
			{
				continue;
			}
			if (character[i].charID == id)
			{
				retCharInfo = character[i];
				break;
			}
		}
		
		return retCharInfo;
	}

	public virtual void Main ()
	{
	}
}
