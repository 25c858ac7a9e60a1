/// <summary>
/// Same two members and values as GridStrechStyle, but a separate type.
/// </summary>
public enum UnitStrechStyle  
{
	Filled,
	Center
}
