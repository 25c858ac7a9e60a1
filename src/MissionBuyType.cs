/// <summary>
/// Two currencies with no NONE member. GOLD, at 0, is the default.
/// </summary>
public enum MissionBuyType 
{
	GOLD,
	STAR
}
