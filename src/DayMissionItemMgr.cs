using UnityEngine;
using Boo.Lang.Runtime;

/// <summary>
/// Daily mission spelled out by letters; each letter collected advances completeMissionIndex until
/// it reaches the length of fullName.
/// </summary>
[System.Serializable]
public class DayMissionItemMgr
{
	public int			index;									//순서
	public string		fullName;								//그림자 메세지
	public int 			fontType1, fontType2, fontType3;		//그림자 글자 타입 1 2 3
	public int 			fontType4, fontType5, fontType6 ;		//그림자 글자 타입 4 5 6

	private bool		missionCompleted; 						//데이터 완료 여부
	private int			completeMissionIndex;					//데이터 갯수
	private int			numberOfCharacter;						//그림자 글자의 수
	
	//초기화
	public virtual void Init()
	{
		// With an empty fullName numberOfCharacter stays 0, so the first addition completes the
		// mission.
		if(!string.IsNullOrEmpty(fullName))
			numberOfCharacter = fullName.Length;
		if( ComData.dayMissionInfo != null )
		{
			missionCompleted = ComData.dayMissionInfo.isMissionCompleted();
			completeMissionIndex = ComData.dayMissionInfo.getMissionCompleteIndex();
		}
	}
	
	//데이터 완료 여부
	public virtual bool GetMissionCompleted()
	{
		return missionCompleted;
	}
	
	//체크된 그림자 글자 수
	public virtual int GetCompleteMissionIndex()
	{
		return completeMissionIndex;
	}
	
	//데이터 갯수 지정
	public virtual void SetCompleteMissionIndex(int val)
	{
		completeMissionIndex = val;
	}
	
	//그림자 글자 체크 카운터
	public virtual void AddCompleteMissionIndex(int val)
	{
		
		if(missionCompleted)
			return;
		
		completeMissionIndex += val;
		
		if(!RuntimeServices.EqualityOperator(ComData.dayMissionInfo, null))
			ComData.dayMissionInfo.setMissionCompleteIndex(completeMissionIndex);
		
		if(completeMissionIndex >= numberOfCharacter)
		{
			missionCompleted = true;
			if(!RuntimeServices.EqualityOperator(ComData.dayMissionInfo, null))
				ComData.dayMissionInfo.nowComplete = true;
		}
	}
	
	/// <summary>
	/// Picks the font type for the next letter; an index of 6 or more yields -1.
	/// </summary>
	public virtual int GetDayMissionCharacterIndex()
	{
		int 	index = 0;
		
		switch(completeMissionIndex)
		{
			case 0 :	index = fontType1; break;
			case 1 :	index = fontType2; break;
			case 2 :	index = fontType3; break;
			case 3 :	index = fontType4; break;
			case 4 :	index = fontType5; break;
			case 5 :	index = fontType6; break;
		}
		
		index = index - 1; // char배열은 0부터 시작 하므로 이름과 매칭을 위해 1을 빼줌
		return index;
	}
}
