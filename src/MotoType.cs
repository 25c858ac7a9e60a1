/// <summary>
/// Six kinds. NONE is 0, then SCOOTER through CRUISER are 1 to 5.
/// </summary>
public enum MotoType 
{
	NONE,
	SCOOTER,
	UNDERBONE,
	OFFROAD,
	REPLICA,
	CRUISER
}
