/// <summary>
/// Twenty-eight sub-mission kinds numbered 0 to 27, with NONE as the zero default. Inserting a
/// member mid-list shifts every later value, such as Buy_SkipTheme's 27.
/// </summary>
public enum SubMissionType  
{
	NONE,
	Collide_Car,
	Powerdash_Count,
	Burstmode_Count,
	Sliding_Count,
	Run_Distance,
	Get_Gold,
	Get_RunScore,
	Destroy_Count,
	Using_Helmet,
	Get_Magnet,
	Get_SuperMagnet,
	Get_Exp2X,
	Get_Score2X,
	Get_Gold2X,
	Get_Wing,
	Get_Shield,
	Get_Randombox,
	Run_Without_Jump,
	Run_Without_Gold,
	Run_Without_Sliding,
	Facebook_Registeration,
	Buy_Helmet,
	Buy_Randombox,
	Buy_Relay,
	Buy_StartBurst,
	Using_Gold,
	Buy_SkipTheme
}
