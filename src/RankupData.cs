using System;
using System.Collections;

/// <summary>
/// The player's rank among the Facebook friends before (prevRank) and after (upRank) a new score,
/// both 1-based, and the friends passed, in rank order: the last of them is the one now at the
/// player's previous rank.
/// </summary>
[Serializable]
public class RankupData
{
	public int prevRank;
	public int upRank;
	public FacebookData meData;
	public ArrayList RankupFriendData = new ArrayList();
}
