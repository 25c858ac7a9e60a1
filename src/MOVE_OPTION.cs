/// <summary>
/// Seven movement options numbered 0 to 6. NONE is the default and STOP is the highest.
/// </summary>
public enum MOVE_OPTION 
{
	NONE,
	MOVE,
	LEFT,
	RIGHT,
	TURN_LEFT,
	TURN_RIGHT,
	STOP
}
