/// <summary>
/// SOUND_MOTO without STOP, so RUN is 0 and SPEEDUP is 2, not 3.
/// </summary>
public enum SOUND_MOTO2 
{
	RUN,
	BOOSTER,
	SPEEDUP
}
