using UnityEngine;

/// <summary>
/// Runtime state of one item, with resultTime counting down its duration.
/// </summary>
[System.Serializable]
public class ItemProgressInfo
{
	public int		itemID;				//아이템 ID
	public bool		isEnable;			//아이템 사용 가능 여부
	public int		positionNumber;		//포지션 위치 인덱스
	public float	resultTime;			//아이템 지속시간 카운터 용
}
