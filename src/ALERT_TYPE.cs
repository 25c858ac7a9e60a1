/// <summary>
/// Four alert kinds. NONE is 0, so it is the enum's default value.
/// </summary>
public enum ALERT_TYPE 
{
	NONE,
	HELMET,
	SHIELD,
	DASH
}
