/// <summary>
/// Internal enum of five skills, from Magnet at 0 through Shield at 4.
/// </summary>
enum LuckyKeySkill  
{
	Magnet,
	ScoreX2,
	GoldX2,
	Wing,
	Shield
}
