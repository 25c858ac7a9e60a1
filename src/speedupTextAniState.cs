/// <summary>
/// Three steps, START, WAIT and DESTROY, valued 0, 1 and 2. START is the default.
/// </summary>
public enum speedupTextAniState 
{
	START,
	WAIT,
	DESTROY
}
