/// <summary>
/// Thirteen unlock conditions numbered 0 to 12. NONE, at 0, is the default.
/// </summary>
public enum CharBuyType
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
	CHAR_ITEM
}
