/// <summary>
/// Which completion popup to show.
/// </summary>
public enum POPUP_TYPE  
{
	NONE,
	SUB_MISSION_ONE,	// 한개 끝냈을 때
	SUB_MISSION_ALL,	// 전부
	DELIVERY_ONE,
	DELIVERY_ALL,
	DAY_MISSION
}
