/// <summary>
/// Eleven steps numbered 0 to 10. LOAD comes after END, at value 10.
/// </summary>
public enum TUTORIAL_STATE 
{
	INTRO,
	START,
	LEFT,
	RIGHT,
	JUMP,
	SLIDING,
	DASH,
	HELMET,
	OUTRO,
	END,
	LOAD
}
