/// <summary>
/// Two wrap modes: ONCE is the zero default and LOOP is 1.
/// </summary>
public enum eWrapMode 
{
	ONCE,
	LOOP
}
