/// <summary>
/// Four ranking scopes numbered 0 to 3. NONE is the zero default.
/// </summary>
public enum DeliveryRankingType 
{
	NONE,
	PERSONAL,
	TEAM,
	REGION
	
}
