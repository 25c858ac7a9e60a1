/// <summary>
/// Two compensation kinds: NONE is 0 and RUN_SCORE is 1.
/// </summary>
public enum SubMissionCompensation  
{
	NONE,
	RUN_SCORE
}
