/// <summary>
/// Two orientation modes: NODE is 0, the default, and TANGENT is 1.
/// </summary>
public enum eOrientationMode 
{
	NODE,
	TANGENT
}
