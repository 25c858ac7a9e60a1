/// <summary>
/// Six view conditions numbered 0 to 5. NONE holds the zero default.
/// </summary>
public enum CharViewTypeValue 
{
	NONE,
	PASS_AHEAD_FREIND,
	COUNT_INVITE,
	MAX_SCORE,
	TOTAL_PLAY_COUNT,
	TOTAL_GET_GOLD
}
