/// <summary>
/// Three endpoint modes. AUTO, at 0, is the default value.
/// </summary>
public enum eEndPointsMode  
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}
