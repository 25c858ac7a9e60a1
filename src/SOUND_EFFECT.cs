/// <summary>
/// Eight effect sounds numbered 0 to 7, with FRONT_COL first and RELAY last.
/// </summary>
public enum SOUND_EFFECT 
{
	FRONT_COL,
	SIDE_COL,
	MOVE,
	JUMP,
	LANDING,
	SLIDING,
	SIREN,
	RELAY
}
