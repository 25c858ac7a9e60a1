/// <summary>
/// Three post kinds. LEVELUP is 0, so it is the default value.
/// </summary>
public enum PostType 
{
	LEVELUP,
	DAYMISSION,
	DELIVERYMISSION
	
}
