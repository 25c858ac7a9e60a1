using System;


/// <summary>
/// 스타트 아이템 설정
/// </summary>
[System.Serializable]
public class StartItemSetting
{
	//아이템 ID
	public int itemID;
	//아이템 갯수
	public int itemCount;
}
