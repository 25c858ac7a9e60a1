/// <summary>
/// Six upgrades. SCORE is set explicitly to 0, and BURSTMODE is last at 5.
/// </summary>
public enum UpgradeType  
{
	SCORE = 0,
	GOLD,
	MAGNET,
	WING,
	HELMET,
	BURSTMODE
}
