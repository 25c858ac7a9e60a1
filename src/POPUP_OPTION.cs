/// <summary>
/// Five popup options. NONE is 0, and LEFT through DOWN are 1 to 4.
/// </summary>
public enum POPUP_OPTION  
{
	NONE,
	LEFT,
	RIGHT,
	UP,
	DOWN
}
