/*
 * Takes the friend list from FBController.Instance, treats its order as the ranking, and finds the
 * player's own entry by its isMe flag to fill the my fields with a 1-based rank. The lookups by
 * rank or by score also record the matched position in newRank.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class FBManager
{
	public ArrayList friendsData;			//fb 친구 리스트
	public int myRank;						//내 순위
	public int myScore;						//내 점수
	public string myName;					//내 이름
	public Texture2D myImage;				//내 사진
	public int newRank;						//새로운 순위
	
	//초기 값 지정
	public FBManager()
	{
		friendsData = FBController.Instance.friendsData;
		
		if(RuntimeServices.EqualityOperator(friendsData, null))
			return;
		
		// Either way the player is the entry flagged isMe.
		if(friendsData.Count > 1)
			InitFacebookData();
		else
			InitMyData();
		// If no entry is flagged isMe, myRank stays 0 and so does newRank.
		newRank = myRank;
	}
	
	//데이터 갱신
	public virtual void UpdateFacebookData()
	{
		friendsData = FBController.Instance.friendsData;
	}
	
	//rank 와 같은 순위의 친구 정보 가시고 옴
	public virtual FacebookData GetFacebookDataWithRank(int rank)
	{
		if(RuntimeServices.EqualityOperator(friendsData, null))
			return null;
		
		for(int i = 0; i < friendsData.Count; i++)
		{
			// Rank is 1-based, so rank 1 is index 0; a rank past the list returns null and leaves
			// newRank unchanged.
			if(i == (rank - 1))
			{
				FacebookData obj = friendsData[i] as FacebookData;
				newRank = rank;
				return obj;
			}
		}
		
		return null;
	}	

	//score 와 같거나 큰 친구 정보 가시고 옴
	public virtual FacebookData GetFacebookDataWithScore(int score)
	{
		if(RuntimeServices.EqualityOperator(friendsData, null))
			return null;
		
		FacebookData rtnData = null;
		// Stays 0 when the first entry already scores below the given score.
		newRank = 0;
		
		for(int i = 0; i < friendsData.Count; i++)
		{
			FacebookData obj = friendsData[i] as FacebookData;
			if(RuntimeServices.EqualityOperator(obj, null))
				continue;
			
			// Scans from the top and stops at the first lower score; with scores 900, 700, 500 and
			// a score of 600 it returns the 700 entry with newRank 2.
			if(obj.score < score)
				break;
			
			rtnData = obj;
			newRank = i + 1;
		}
			
		return rtnData;
	}
	
	//본인 정보 저장
	[Boo.Lang.DuckTypedAttribute()]
	private object InitMyData()
	{
		if(RuntimeServices.EqualityOperator(friendsData, null))
			return null;
		
		for(int i = 0; i < friendsData.Count; i++)
		{
			FacebookData obj = friendsData[i] as FacebookData;	
			if(RuntimeServices.EqualityOperator(obj, null))
				continue;
			
			if(obj.isMe)
			{
				myRank = i + 1;
				myName = obj.name;
				myScore = obj.score;
				myImage = obj.image;
				break;
			}
		}
		
		return null;
	}
	
	
	//친구정보 저장
	void InitFacebookData()
	{
		if(RuntimeServices.EqualityOperator(friendsData, null))
			return;
		
		FacebookData fbData = null;
		int i = friendsData.Count - 1;
		
		// Searches from the end, so if several entries are flagged the last one wins, unlike
		// InitMyData, which takes the first.
		for(; i >= 0 ; i--) 
		{
			FacebookData obj = friendsData[i] as FacebookData;
			if(RuntimeServices.EqualityOperator(obj, null))
				continue;
			
			if(obj.isMe)
			{
				fbData = obj;
				break;
			}
		}
		
		if(!RuntimeServices.EqualityOperator(fbData, null))
		{
			myRank = i+1;
			myName = fbData.name;
			myScore = fbData.score;
			myImage = fbData.image;
		}
	}
}
