/// <summary>
/// Three steps, IN, WAIT and OUT, valued 0 to 2. IN is the default.
/// </summary>
public enum showAniState 
{
	IN,
	WAIT,
	OUT
}
