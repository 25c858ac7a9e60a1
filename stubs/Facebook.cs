// Plain stand-in for the Facebook SDK's sign-in service (not the SDK): logged out until a login.
// The signed-in player is "me"; friends and their scores are what this stand-in has been given
// (none unless the host or a test adds them). Each call answers at once.
using System.Collections.Generic;

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Error { get; internal set; }
	public List<FBScore> Scores { get; internal set; }
}

public class FBScore
{
	public string UserId { get; internal set; }
	public string Name { get; internal set; }
	public int Score { get; internal set; }
}

public static class FB
{
	internal static readonly Dictionary<string, FBScore> scores = new Dictionary<string, FBScore>();
	internal static int invitesSent;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get { return IsLoggedIn ? "me" : ""; } }

	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		if (!scores.ContainsKey("me")) scores["me"] = new FBScore { UserId = "me", Name = "Me" };
		if (callback != null) callback(new FBResult());
	}

	public static void Logout() { IsLoggedIn = false; }

	/// <summary>The scores of the player and the friends, in no particular order.</summary>
	public static void GetScores(FacebookDelegate callback)
	{
		var result = IsLoggedIn ? new FBResult { Scores = new List<FBScore>(scores.Values) } : new FBResult { Error = "not logged in" };
		if (callback != null) callback(result);
	}

	public static void PostScore(int score, FacebookDelegate callback)
	{
		if (IsLoggedIn) scores["me"].Score = score;
		if (callback != null) callback(IsLoggedIn ? new FBResult() : new FBResult { Error = "not logged in" });
	}

	public static void AppRequest(string message, FacebookDelegate callback)
	{
		if (IsLoggedIn) invitesSent++;
		if (callback != null) callback(IsLoggedIn ? new FBResult() : new FBResult { Error = "not logged in" });
	}

	internal static void AddFriend(string id, string name, int score) { scores[id] = new FBScore { UserId = id, Name = name, Score = score }; }

	internal static void Reset()
	{
		IsLoggedIn = false;
		scores.Clear();
		invitesSent = 0;
	}
}
