/// <summary>
/// Sixteen animation states numbered 0 to 15. IDLE, at 0, is the default.
/// </summary>
public enum ANI_STATE  
{
	IDLE,
	MOVE_LEFT,
	MOVE_RIGHT,
	JUMP,
	FALL,
	SLIDING,
	POWERDASH,
	POWERDASH_RUN,
	COLLIDER,
	BOOSTER,
	BURST,
	DEAD,
	UI_STOP1,
	UI_STOP2,
	UI_EVENT,
	UI_SELECT
}
