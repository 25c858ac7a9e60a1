/// <summary>
/// Three purchase kinds. NONE is 0, so it is the default value.
/// </summary>
public enum BuyType  
{
	NONE,
	GOLD,
	STAR
}
