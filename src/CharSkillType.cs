/// <summary>
/// Fifteen skill kinds numbered 0 to 14. NONE is the zero default.
/// </summary>
public enum CharSkillType  
{
	NONE,
	SCORE_X2,
	GOLD_X2,
	MAGNET,
	WING,
	HELMET,
	BURST_MODE,
	HELMET_REUSE,
	DASH_CASTING,
	DASH_TIME,
	RUNSCORE_BONUS,
	GOLD_BONUS,
	EXP_BONUS,
	POWERSCORE_BONUS,
	MAGNET_RANGE
}
