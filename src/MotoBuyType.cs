/// <summary>
/// Fourteen conditions numbered 0 to 13: CharBuyType's members in the same order and values, plus
/// CHAR_LEVEL at 13.
/// </summary>
public enum MotoBuyType 
{
	NONE,
	MAX_DISTANCE,
	MAX_SCORE,
	MAX_GOLD,
	MAX_DESTROY,
	SUB_MISSION,
	FREND_INVITE,
	SCOOTER_COUNT,
	UNDERBONE_COUNT,
	OFFROAD_COUNT,
	REPLICA_COUNT,
	CRUISER_COUNT,
	CHAR_ITEM,
	CHAR_LEVEL
}
