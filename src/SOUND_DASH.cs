/// <summary>
/// Four dash sound slots, from BUFF at 0 through HIT at 3.
/// </summary>
public enum SOUND_DASH 
{
	BUFF,
	READY,
	DASH,
	HIT
}
