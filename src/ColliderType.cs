/// <summary>
/// Internal to its assembly: four collision sides, with COL_NONE as 0.
/// </summary>
enum ColliderType  
{
	COL_NONE,
	COL_BACK,
	COL_LEFT,
	COL_RIGHT
}
