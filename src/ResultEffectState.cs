/// <summary>
/// Steps of the result screen's effect sequence, running from STANDBY to END; OFF (negative)
/// stops the sequence.
/// </summary>
public enum ResultEffectState 
{
	OFF = -1,
	STANDBY,
	LEVELUP,
	DELIVERYMISSION,
	DAYMISSION,
	SUBMISSION,
	RANKUP,
	RANDOMBOX,
	DIRVERSCORE,
	DESTROYSCORE,
	GOLD,
	EXP,
	END
}
