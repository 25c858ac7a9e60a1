/// <summary>
/// Three item classes. NORMAL, the zero value, is the default.
/// </summary>
public enum ItemClass 
{
	NORMAL,
	MISSION,
	SELLED
}
