/*
 * Tracks deliveries toward the target deliveryCount, marking completion once and formatting UI
 * messages from the current and target counts.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class DeliveryMissionItemMgr
{
	public int			index;
	public DeliveryType	deliveryType;
	public int			deliveryCount;
	
	private bool		missionCompleted; 			//데이터 완료 여부		
	private int			currentDeliveryCount;		//데이터 갯수	

	private string		message1, message2, message3;
	
	//초기 값 지정
	public DeliveryMissionItemMgr()
	{
		deliveryType = DeliveryType.PIZZA;
		deliveryCount = 1;
		message1 =  "배달미션 {0:0} 개 완료";
		message2 = "총 배달미션 {0:0} 개";
		message3 = "배달미션 완료";
	}
	
	//초기화
	public virtual void Init()
	{
		missionCompleted = false;
		currentDeliveryCount = 0;
	}
	
	//데이터 완료 여부
	public virtual bool GetMissionCompleted()
	{
		return missionCompleted;
	}

	//현재 배달수
	public virtual int GetCurrentDeliveryCount()
	{
		return currentDeliveryCount;
	}
	
	//배달수 추가 카운터
	public virtual void AddDeliveryCount(int val)
	{
		// After completion, further additions are ignored until Init clears the state.
		if(missionCompleted)
			return;
		
		currentDeliveryCount += val;
		if(currentDeliveryCount >= deliveryCount)
		{
			// The count is clamped to the target: with target 5 and count 4, adding 3 leaves 5.
			currentDeliveryCount = deliveryCount;
			missionCompleted = true;
			if(!RuntimeServices.EqualityOperator(ComData.deliveryMissionInfo, null))
				ComData.deliveryMissionInfo.nowComplete = true;
		}
	}
	
	//UI 표시용 메세지
	public virtual string GetMessage(int type)
	{
		string ret = null;
		// Types 1 and 2 format the current and target counts, 3 is fixed text, and any other type
		// returns null.
		if(type == 1)
			ret = string.Format(message1, currentDeliveryCount);
		else if(type == 2)
			ret = string.Format(message2, deliveryCount);
		else if(type == 3)
			ret = message3;
				
		return ret;
	}
}
