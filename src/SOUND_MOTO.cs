/// <summary>
/// Four sounds with STOP at 0. RUN is 1 here but 0 in SOUND_MOTO2.
/// </summary>
public enum SOUND_MOTO 
{
	STOP,
	RUN,
	BOOSTER,
	SPEEDUP
}
