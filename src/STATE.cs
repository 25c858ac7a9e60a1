/// <summary>
/// Six states numbered 0 to 5. IDLE, at zero, is the default value.
/// </summary>
public enum STATE  
{
	IDLE,
	WAIT,
	RUNNING,
	PAUSE,
	DANGER,
	DEAD
}
