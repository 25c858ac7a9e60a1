using UnityEngine;

/// <summary>
/// Bike skills: boolean flags and rates stored in hundredths.
/// </summary>
[System.Serializable]
public class MotoSkillValue
{
	public float 	helmetBonus;		//투명 스킬 사용 거리 보너스
	public bool		isAutoGoldBonus;	//코인 자동 획득 스킬 사용
	public bool		isAutoItemBonus;	//아이템 자동 획득 스킬 사용
	public bool		isDoubleExpBonus;	//경험치 2배 스킬 사용
	public bool		isDoubleScoreBonus;	//점수 2배 스킬 사용
	public bool		isDoubleGoldBonus;	//코인 2배 스킬 사용

	public float 	burstModeBonus;		//버스트모드 에너지 증가율
	public float 	dangerTimeBonus;	//위험도 타임 보너스
	public float 	jumpExtraBonus;		//점프 높이 보너스

	public float 	timeScoreX2;		//점수 2배 스킬 사용 거리
	public float 	timeGoldX2;			//코인 2배 스킬 사용 거리
	public float 	timeMagnet;			//자석 스킬 사용 거리
	public float 	timeJumpExtra;		//점프상승 스킬 사용 거리
	public float 	timeHelmet;			//투명 스킬 사용 거리
	public float 	timeHelmetReuse;	//투명 리유스 스킬 사용 거리
	public float 	timeDashCasting;	//스프린터 스킬 사용 거리
	public float 	timeDash;			//스프린터 스킬 사용 거리
	public float 	timeShield;			//쉴드 스킬 사용 거리

	public float 	runScoreBonus;		//달리기 점수 보너스 배율
	public float 	goldBonus;			//코인 보너스 배율
	public float 	drivingBonus;		//경험치 보너스 배율
	public float 	destroyBonus;		//파워 보너스 배율
	public float 	magnetRange;		//자석 범위

	public float 	burstPowerBonus;	//버스트모드 BT 보너스 배율
	
	//스킬 값 지정
	public virtual void SetSkillValue(MotoSkillType type, int val)
	{
		switch(type)
		{
			case MotoSkillType.CRASH_AVOID :	
				helmetBonus = (float)val / 100f;	//투명 스킬 사용 거리 보너스
				break;
			case MotoSkillType.AUTO_GOLD_GET :	
				isAutoGoldBonus = val == 0 ? false : true;	//코인 자동 획득 스킬 사용
				break;
			case MotoSkillType.AUTO_ITEM_GET :	
				isAutoItemBonus = val == 0 ? false : true;	//아이템 자동 획득 스킬 사용
			    break;
			case MotoSkillType.DOUBLE_EXP :		
				isDoubleExpBonus = val == 0 ? false : true;	//경험치 2배 스킬 사용
				break;
			case MotoSkillType.DOUBLE_SCORE :	
				isDoubleScoreBonus = val == 0 ? false : true;	//점수 2배 스킬 사용
				break;
			case MotoSkillType.DOUBLE_GOLD :	
				isDoubleGoldBonus = val == 0 ? false : true;	//코인 2배 스킬 사용
				break;
			case MotoSkillType.BURST_MODE :		
				burstModeBonus = (float)val / 100f;	//버스트모드 에너지 증가율
				break;
			case MotoSkillType.DANGER_TIME :	
				dangerTimeBonus = (float)val / 100f;	//위험도 타임 보너스
				break;
			case MotoSkillType.JUMP_HEIGHT :	
				jumpExtraBonus = (float)val / 100f;	//점프 높이 보너스
				break;
			case MotoSkillType.SCORE_X2 :
				timeScoreX2 = (float)val / 100f;	//점수 2배 스킬 사용 거리
				break;
			case MotoSkillType.GOLD_X2 :
				timeGoldX2 = (float)val / 100f;	//코인 2배 스킬 사용 거리
				break;
			case MotoSkillType.MAGNET :
				timeMagnet = (float)val / 100f;	//자석 스킬 사용 거리
				break;
			case MotoSkillType.WING :
				timeJumpExtra = (float)val / 100f;	//점프상승 스킬 사용 거리
				break;
			case MotoSkillType.HELMET :
				timeHelmet = (float)val / 100f;		//투명 스킬 사용 거리
				break;
			case MotoSkillType.HELMET_REUSE :
				timeHelmetReuse = (float)val / 100f;	//투명 리유스 스킬 사용 거리
				break;
			case MotoSkillType.DASH_CASTING :
				timeDashCasting = (float)val / 100f;	//스프린터 스킬 사용 거리
				break;
			case MotoSkillType.DASH_TIME :
				timeDash = (float)val / 100f;	//스프린터 스킬 사용 거리
				break;
			case MotoSkillType.RUNSCORE_BONUS :
				runScoreBonus = (float)val / 100f;	//달리기 점수 보너스 배율
				break;
			case MotoSkillType.GOLD_BONUS :
				goldBonus = (float)val / 100f;	//코인 보너스 배율
				break;
			case MotoSkillType.EXP_BONUS :
				drivingBonus = (float)val / 100f;	//경험치 보너스 배율
				break;
			case MotoSkillType.POWERSCORE_BONUS :
				destroyBonus = (float)val / 100f;	//파워 보너스 배율
				break;
			case MotoSkillType.MAGNET_RANGE :
				magnetRange = (float)val ;			//자석 범위
				break;
			case MotoSkillType.BURST_POWER_BONUS :
				burstPowerBonus = (float)val / 100f;	//버스트모드 BT 보너스 배율
				break;
		}
	}
	
	//스킬 보너스 값 가시고 옴
	public virtual bool GetSkillBonusValue(MotoSkillType type)
	{
		bool ret = false;
		switch(type)
		{
		    case MotoSkillType.AUTO_GOLD_GET :	
				ret = isAutoGoldBonus;	//코인 자동 획득 스킬 사용
				break;
			case MotoSkillType.AUTO_ITEM_GET :	
				ret = isAutoItemBonus;	//아이템 자동 획득 스킬 사용
				break;
			case MotoSkillType.DOUBLE_EXP :		
				ret = isDoubleExpBonus;	//경험치 2배 스킬 사용
				break;
			case MotoSkillType.DOUBLE_SCORE :	
				ret = isDoubleScoreBonus;	//점수 2배 스킬 사용
				break;
			case MotoSkillType.DOUBLE_GOLD :	
				ret = isDoubleGoldBonus;	//코인 2배 스킬 사용
				break;
		}
		return ret;
	}
	
	//스킬 시간 값 가시고 옴
	public virtual float GetSkillTimeValue(MotoSkillType type)
	{
		float ret = 0;
		switch(type)
		{
			case MotoSkillType.CRASH_AVOID :		
				ret = helmetBonus;	//투명 스킬 사용 거리 보너스
				break;
			case MotoSkillType.BURST_MODE :			
				ret = burstModeBonus;	//버스트모드 에너지 증가율
				break;
			case MotoSkillType.DANGER_TIME :	
				ret = dangerTimeBonus;	//위험도 타임 보너스
				break;
			case MotoSkillType.JUMP_HEIGHT :	
				ret = jumpExtraBonus;	//점프 높이 보너스
				break;
			case MotoSkillType.SCORE_X2 :
				ret = timeScoreX2;	//점수 2배 스킬 사용 거리
				break;
			case MotoSkillType.GOLD_X2 :
				ret = timeGoldX2;	//코인 2배 스킬 사용 거리
				break;
			case MotoSkillType.MAGNET :
				ret = timeMagnet;	//자석 스킬 사용 거리
				break;
			case MotoSkillType.WING :
				ret = timeJumpExtra;	//점프상승 스킬 사용 거리
				break;
			case MotoSkillType.HELMET :
				ret = timeHelmet;	//투명 스킬 사용 거리
				break;
			case MotoSkillType.HELMET_REUSE :
				ret = timeHelmetReuse;	//투명 리유스 스킬 사용 거리
				break;
			case MotoSkillType.DASH_CASTING :
				ret = timeDashCasting;	//스프린터 스킬 사용 거리
				break;
			case MotoSkillType.DASH_TIME :
				ret = timeDash;	//스프린터 스킬 사용 거리
				break;
			case MotoSkillType.RUNSCORE_BONUS :
				ret = runScoreBonus;	//달리기 점수 보너스 배율
				break;
			case MotoSkillType.GOLD_BONUS :
				ret = goldBonus;	//코인 보너스 배율
				break;
			case MotoSkillType.EXP_BONUS :
				ret = drivingBonus;	//경험치 보너스 배율
				break;
			case MotoSkillType.POWERSCORE_BONUS :
				ret = destroyBonus;	//파워 보너스 배율
				break;
			case MotoSkillType.MAGNET_RANGE :
				ret = magnetRange;	//자석 범위
				break;
			case MotoSkillType.BURST_POWER_BONUS :
				ret = burstPowerBonus;	//버스트모드 BT 보너스 배율
				break;
		}
		return ret;
	}

}
