/// <summary>
/// Passive skills of a motorcycle. The trailing comments name each effect. NONE means no skill.
/// </summary>
public enum MotoSkillType 
{
	NONE,
	CRASH_AVOID,	//장애물충돌피하기
	AUTO_GOLD_GET,	//골드자동획득
	AUTO_ITEM_GET,	//아이템자동획득
	DOUBLE_EXP,	//경험치 2배
	DOUBLE_SCORE,	//점수 2배
	DOUBLE_GOLD,	//골드 2배
	BURST_MODE,		//버스트모드시간 증가
	DANGER_TIME,	//장애물충돌 딜래이 상승
	JUMP_HEIGHT,	//높은점프
	SCORE_X2,		//x2
	GOLD_X2,		//x2
	MAGNET,			//개수증가
	WING,			//개수증가
	HELMET,			//개수증가
	HELMET_REUSE,	//다시사용
	DASH_CASTING,	//캐스팅속도 감소
	DASH_TIME,		//대쉬가속도증가
	RUNSCORE_BONUS,	//마일리지 증가
	GOLD_BONUS,		//코인떨어지는 수량 증가
	EXP_BONUS,		//경험치 증가
	POWERSCORE_BONUS,//대쉬하면서 얻는코인 증가
	MAGNET_RANGE,	//자석범위,
	BURST_POWER_BONUS
}
