/// <summary>
/// Twelve timer kinds numbered 0 to 11. NONE is the zero default.
/// </summary>
public enum TIMER_TYPE 
{
	NONE,
	MAGNET,
	SUPER_MAGNET,
	EXP_X2,
	SCORE_X2,
	GOLD_X2,
	WING,
	BURST,
	HELMET,
	HELMET_REUSE,
	RELAY,
	SHIELD
}
