using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The game's link to Facebook: login, invites, and the scores of the player and the friends.
/// friendsData holds FacebookData in rank order (highest score first, index i is rank i+1), or null
/// while no scores are known. When scores arrive, the target object is sent OnFacebookDataUpdate.
/// </summary>
[Serializable]
public class FBController
{
	private static FBController instance;
	
	public ArrayList friendsData;			// FacebookData, highest score first
	private GameObject target;				// receives OnFacebookDataUpdate
	
	public static FBController Instance
	{
		get
		{
			if (instance == null)
				instance = new FBController();
			return instance;
		}
	}
	
	public virtual void setTarget(GameObject _target)
	{
		target = _target;
	}
	
	public virtual void Login()
	{
		FB.Login("publish_actions", OnLogin);
	}
	
	private void OnLogin(FBResult result)
	{
		getScoreData();
	}
	
	public virtual void Invite()
	{
		FB.AppRequest("Ride with me!", null);
	}
	
	/// <summary>
	/// Reads the scores again; without a login the list is cleared. Either way the target hears of it.
	/// </summary>
	public virtual void getScoreData()
	{
		if (FB.IsLoggedIn)
			FB.GetScores(OnScores);
		else
		{
			friendsData = null;
			NotifyTarget();
		}
	}
	
	private void OnScores(FBResult result)
	{
		if (result.Error != null || result.Scores == null)
		{
			friendsData = null;
		}
		else
		{
			friendsData = new ArrayList();
			foreach (FBScore score in result.Scores)
				friendsData.Add(new FacebookData(score.UserId, score.Name, score.Score, score.UserId == FB.UserId));
			friendsData.Sort(new RankOrder());
		}
		NotifyTarget();
	}
	
	private void NotifyTarget()
	{
		if (target != null)
			target.SendMessage("OnFacebookDataUpdate", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Posts the score; the list is put back in rank order, since a caller may have raised the
	/// player's entry first (the lobby does).
	/// </summary>
	public virtual void saveScore(int score)
	{
		if (FB.IsLoggedIn)
			FB.PostScore(score, null);
		if (friendsData != null)
			friendsData.Sort(new RankOrder());
	}
	
	/// <summary>Highest score first; on equal scores the player comes behind the friends.</summary>
	private class RankOrder : IComparer
	{
		public int Compare(object x, object y)
		{
			FacebookData a = (FacebookData)x, b = (FacebookData)y;
			return b.score != a.score ? b.score.CompareTo(a.score) : a.isMe.CompareTo(b.isMe);
		}
	}
	
	public virtual FacebookData findMeData()
	{
		if (friendsData == null)
			return null;
		
		foreach (FacebookData data in friendsData)
		{
			if (data.isMe)
				return data;
		}
		return null;
	}
	
	/// <summary>
	/// The rank the list gives the player now and the rank a new score gives, with the friends that
	/// score passes; null while the player is not in the list or when the score passes no one (the
	/// results show the rank-up popup for any data).
	/// </summary>
	public virtual RankupData getRankupData(int score)
	{
		FacebookData me = findMeData();
		if (me == null)
			return null;
		
		RankupData data = new RankupData();
		data.prevRank = friendsData.IndexOf(me) + 1;
		data.upRank = 1;
		data.meData = new FacebookData(me.userID, me.name, score, true);
		data.meData.image = me.image;
		
		foreach (FacebookData friend in friendsData)
		{
			if (friend.isMe)
				continue;
			
			if (friend.score > score)
				data.upRank++;
			else if (friend.score >= me.score && friendsData.IndexOf(friend) < friendsData.IndexOf(me))
				data.RankupFriendData.Add(friend);
		}
		return data.upRank < data.prevRank ? data : null;
	}
}
