/// <summary>
/// Four post contents with no NONE member. GOLD, at 0, is the default.
/// </summary>
public enum PostItemType 
{
	GOLD,
	STAR,
	TIRE,
	ITEM
}
