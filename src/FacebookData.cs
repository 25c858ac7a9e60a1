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
	
	public FacebookData(string _userID, string _name, int _score, bool _isMe)
	{
		userID = _userID;
		name = _name;
		score = _score;
		isMe = _isMe;
	}
	
	/// <summary>
	/// Shows the profile picture in the texture, when one is known.
	/// </summary>
	public virtual void SetImageTarget(UITexture target)
	{
		if (target != null && image != null)
			target.mainTexture = image;
	}
}
