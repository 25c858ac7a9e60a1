/// <summary>
/// Seven button kinds with no NONE member. YES is 0, so it is the default.
/// </summary>
public enum MessageButtonType 
{
	YES,
	NO,
	CONFIRM,
	CLOSE,
	CANCEL,
	BUY,
	EXIT_GAME
}
