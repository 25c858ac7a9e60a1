/// <summary>
/// Steps of the result screen's effect sequence, running from STANDBY to END.
/// </summary>
public enum ResultEffectState 
{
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
