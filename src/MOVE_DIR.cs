/// <summary>
/// Seven inputs numbered 0 to 6. NONE is the default, and TAB and TOUCH are 5 and 6.
/// </summary>
public enum MOVE_DIR 
{
	NONE,
	LEFT,
	RIGHT,
	UP,
	DOWN,
	TAB,
	TOUCH
}
