/// <summary>
/// Reward kind a random box gives. ITEM uses page numbers starting from 1.
/// </summary>
public enum RandomBoxGiveType 
{
	NONE,
	GOLD,	//골드 수치 변경으로 바뀌도록,
	CASH,	// 미구현
	EXP,	// 미구현
	ITEM,	// 페이지 번호 리턴 (startItem 제외) : 아이템과 스킬아이템 설계를 분할함으로서, int는 1부터 시작한다.
	CHAR,	// 랜덤 캐릭터 정보 획득
	MOTO	// 랜덤 모토 정보 획득
}
