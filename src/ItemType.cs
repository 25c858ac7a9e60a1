/// <summary>
/// Five item kinds numbered 0 to 4. NORMAL is the zero default.
/// </summary>
public enum ItemType 
{
	NORMAL,
	BUFFER,
	SPECIAL,
	SKILL,
	CHARACTER
	
}
