/// <summary>
/// Three view modes. VIEW is 0, so an unset field reads VIEW.
/// </summary>
public enum CharViewType  
{
	VIEW,
	HIDDEN,	
	VIEW_AFTER_MISSION
}
