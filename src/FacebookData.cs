using UnityEngine;
using System;

/// <summary>
/// One entry of the Facebook score list: a friend or the player (isMe).
/// </summary>
[Serializable]
public class FacebookData
{
	public string userID;
	public string name;
	public int score;
	public bool isMe;
	public Texture2D image;			// profile picture, null until one is known
	
	private UITexture imageTarget;
	
	public FacebookData(string _userID, string _name, int _score, bool _isMe)
	{
		userID = _userID;
		name = _name;
		score = _score;
		isMe = _isMe;
	}
	
	/// <summary>
	/// Shows the profile picture in the texture, now when it is known, or when it arrives.
	/// </summary>
	public virtual void SetImageTarget(UITexture target)
	{
		imageTarget = target;
		if (imageTarget != null && image != null)
			imageTarget.mainTexture = image;
	}
}
