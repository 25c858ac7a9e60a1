/*
 * Holds one value per character skill. SetSkillValue turns an integer upgrade value into the
 * stored float and GetSkillValue reads it back by the same skill type, so both switches must cover
 * the same types. NONE and types without a case leave every field unchanged on set and yield 0 on
 * get.
 */
using UnityEngine;

[System.Serializable]
public class CharSkillValue
{
	public float timeScoreX2;			//점수 2배 스킬 지속시간
	public float timeGoldX2;			//코인 2배 스킬 지속시간
	public float timeMagnet;			//자석 스킬 지속시간
	public float timeJumpExtra;			//점프상승 스킬 지속시간
	public float timeHelmet;			//투명 스킬 지속시간
	public float timeBurst;				//버스트모드 스킬 지속시간
	public float timeHelmetReuse;		//투명 리유스 스킬 지속시간
	public float timeDashCasting;		//스프린터 스킬 지속시간
	public float timeDash;				//스프린터 지속시간 스킬 지속시간
	public float timeShield;			//쉴드 스킬
	public float runScoreBonus;			//달리기 점수 보너스
	public float goldBonus;				//코인 보너스
	public float drivingBonus;			//경험치 보너스
	public float destroyBonus;			//파워 보너스
	public float magnetRange;			//자석 범위
	
	/// <summary>
	/// Timing and bonus values arrive scaled by 100: an upgradeValue of 250 is stored as 2.5.
	/// Casting to float before dividing keeps fractions, so 5 becomes 0.05 rather than 0.
	/// </summary>
	public virtual void SetSkillValue(CharSkillType type, int upgradeValue) 
	{
		switch(type) 
		{
		case CharSkillType.NONE:
		    break;
		case CharSkillType.SCORE_X2:
			timeScoreX2 = (float)upgradeValue / 100f;
			break;
		case CharSkillType.GOLD_X2:
			timeGoldX2 = (float)upgradeValue / 100f;
			break;
		case CharSkillType.MAGNET:
			timeMagnet = (float)upgradeValue / 100f;
			break;
		case CharSkillType.WING:
			timeJumpExtra = (float)upgradeValue / 100f ;
			break;
		case CharSkillType.HELMET:
			timeHelmet = (float)upgradeValue / 100f;
			break;
		case CharSkillType.BURST_MODE:
			timeBurst = (float)upgradeValue / 100f;
			break;
		case CharSkillType.HELMET_REUSE:
			timeHelmetReuse = (float)upgradeValue / 100f;
			break;
		case CharSkillType.DASH_CASTING:
			timeDashCasting = (float)upgradeValue / 100f;
			break;
		case CharSkillType.DASH_TIME:
			timeDash = (float)upgradeValue / 100f;
			break;
		case CharSkillType.RUNSCORE_BONUS:
			runScoreBonus = (float)upgradeValue / 100f;
			break;
		case CharSkillType.GOLD_BONUS:
			goldBonus = (float)upgradeValue / 100f;
			break;
		case CharSkillType.EXP_BONUS:
			drivingBonus = (float)upgradeValue / 100f;
			break;
		case CharSkillType.POWERSCORE_BONUS:
			destroyBonus = (float)upgradeValue / 100f;
			break;
		case CharSkillType.MAGNET_RANGE:
			// Magnet range is the one value stored unscaled, so 3 stays 3.
			magnetRange = (float)upgradeValue;
			break;
		}
	}
	
	/// <summary>
	/// Returns the stored float for the type without rescaling it.
	/// </summary>
	public virtual float GetSkillValue(CharSkillType type) 
	{
		// Stays 0 for NONE and for any type the switch does not handle.
		float value = 0;
		
		switch(type) 
		{
		case CharSkillType.NONE:
		    break;
		case CharSkillType.SCORE_X2:
			value = timeScoreX2;
			break;
		case CharSkillType.GOLD_X2:
			value = timeGoldX2;
			break;
		case CharSkillType.MAGNET:
			value = timeMagnet;
			break;
		case CharSkillType.WING:
			value = timeJumpExtra;
			break;
		case CharSkillType.HELMET:
			value = timeHelmet;
			break;
		case CharSkillType.BURST_MODE:
			value = timeBurst;
			break;
		case CharSkillType.HELMET_REUSE:
			value = timeHelmetReuse;
			break;
		case CharSkillType.DASH_CASTING:
			value = timeDashCasting;
			break;
		case CharSkillType.DASH_TIME:
			value = timeDash;
			break;
		case CharSkillType.RUNSCORE_BONUS:
			value = runScoreBonus;
			break;
		case CharSkillType.GOLD_BONUS:
			value = goldBonus;
			break;
		case CharSkillType.EXP_BONUS:
			value = drivingBonus;
			break;
		case CharSkillType.POWERSCORE_BONUS:
			value = destroyBonus;
			break;
		case CharSkillType.MAGNET_RANGE:
			value = magnetRange;
			break;
		}
		
		return value;
	}
}
