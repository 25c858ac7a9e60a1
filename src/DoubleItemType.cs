/// <summary>
/// Three doubling targets: NONE is 0, SCORE is 1 and COIN is 2.
/// </summary>
public enum DoubleItemType 
{
	NONE,
	SCORE,
	COIN
}
