/// <summary>
/// Two stretch styles. Filled is 0, so it is the default value.
/// </summary>
public enum GridStrechStyle  
{
	Filled,
	Center
}
