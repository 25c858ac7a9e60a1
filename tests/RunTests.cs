using Host;
using UnityEngine;
using Xunit;

/// <summary>A run: the start from the lobby, driving, steering, coins, crashes, the end and the pause.</summary>
public class RunTests : GameTest
{

	/// <summary>How far the police car runs behind the player (it closes in while the player is in danger).</summary>
	static float PoliceGap { get { return Player.transform.position.z - GameObject.FindWithTag("POLICE").transform.position.z; } }

	void StartRun()
	{
		OpenLobby();
		Run("send Panel_Main OnMainStartButtonClick");
		Assert.Equal("MainGame", game.Scene);
	}


	[Fact]
	public void OnKakaoARunTakesATireAndWithNoneLeftTheMessageOffersMore()
	{
		Builders.kakao = true;
		try
		{
			OpenLobby();
			Run("send Panel_Main OnMainStartButtonClick");
			Assert.Equal("MainGame", game.Scene);
			Assert.Equal(9, CryptPrefs.GetInt("TireCount"));

			// No tire left: the message popup offers more, and nothing starts.
			CryptPrefs.SetInt("TireCount", 0);
			Restart();
			OpenLobby();
			Run("send Panel_Main OnMainStartButtonClick");
			Assert.Equal("UIMain", game.Scene);
			Assert.Equal(PopupMessage.E_MSG0101, game.Label("labelMessage"));
			Run("send ButtonBuy OnClick");
			Assert.Equal(10, CryptPrefs.GetInt("TireCount"));
		}
		finally { Builders.kakao = false; }
	}

	[Fact]
	public void RandomBikeItemSpinsTheRouletteAndTheTappedBikeRidesTheRun()
	{
		OpenLobby();
		Item(112).specialSelected = true;
		Run("send Panel_Main OnMainStartButtonClick", "wait 1.3");
		Assert.Equal(2000 - Item(112).goldBuyPrice, CryptPrefs.GetInt("GoldCount"));
		Assert.Equal("Remaining 4Sec", game.Label("labelCountDown"));

		// The tap takes the bike shown, also the first one of the draw (another roll would give another).
		MotoInfo first = System.Array.Find(ComData.moto, m => m.canRandomSelect);
		UITexture shown = ((PopupRandomMoto)GameObject.Find("Popup_RandomMoto(Clone)").GetComponent(typeof(PopupRandomMoto))).textureMoto;
		for (int i = 0; i < 50 && shown.mainTexture != first.getTexture2D(); i++) Run("wait 0.1");
		UnityEngine.Random.generator = new Roll(1);
		Run("send ButtonSelectMoto OnClick");
		Assert.Equal("MainGame", game.Scene);
		MotoInfo moto = ComData.selectedMoto;
		Assert.Same(first, moto);
		Run("wait 0.1");
		string bike = DataParser.ToResourcesPath(moto.motoObjectPath);
		Assert.NotNull(Player.transform.Find(bike.Substring(bike.LastIndexOf('/') + 1) + "(Clone)"));
		// The roulette's bike is for this run only.
		Assert.Equal(1, CryptPrefs.GetInt("MotoSelectedID"));
	}

	[Fact]
	public void RouletteStartsTheRunByItselfWhenTheCountdownEnds()
	{
		OpenLobby();
		Item(112).specialSelected = true;
		// It counts 5 to 1 a second from 0.2 s, and starts on the next spin after 0.
		Run("send Panel_Main OnMainStartButtonClick", "wait 5.2");
		Assert.Equal("UIMain", game.Scene);
		Run("wait 0.2");
		Assert.Equal("MainGame", game.Scene);
		Assert.True(ComData.selectedMoto.canRandomSelect);
	}

	[Fact]
	public void TheRunDrivesOnTheChosenBikeCountsDistanceAndScoreAndSpeedsUpWithEachTheme()
	{
		StartRun();
		Run("wait 5");
		Assert.NotNull(Player.transform.Find("m1001(Clone)/c1001(Clone)"));
		Assert.InRange(ComData.drivedDistance, 185, 200);
		// Two points a metre (whole metres of each 0.1 s step).
		Assert.InRange(ComData.drivedScore, 1.8f * ComData.drivedDistance, 2 * ComData.drivedDistance);
		Assert.InRange(int.Parse(game.Label("labelDistance")), ComData.drivedDistance - 8, ComData.drivedDistance);
		Assert.InRange(int.Parse(game.Label("labelScore")), ComData.drivedScore - 16, ComData.drivedScore);
		// The road is laid piece after piece ahead of the player.
		Assert.Equal(2, Roads());

		// The first theme's three pieces are behind at about 500: the next theme is faster.
		MoveController move = Player.GetComponent<MoveController>();
		Assert.Equal(40, move.speedForward);
		Run("wait 9");
		Assert.Equal(42, move.speedForward);
		Assert.True(Shown("SpeedUpUI"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheFacebookPanelShowsThePlayersRankThenTheFriendAheadOnceTheRunPassesTheirBest()
	{
		FB.AddFriend("me", "Me", 300);
		FB.AddFriend("f1", "Ann", 100);
		FB.AddFriend("f2", "Bob", 1000);
		OpenLobby();
		Run("send Panel_Main OnFacebookLogin", "send Panel_Main OnMainStartButtonClick", "wait 0.1");
		Assert.Equal(new[] { "Me", "2", "300" }, new[] { game.Label("fb_FriendName"), game.Label("fb_Ranking"), game.Label("fb_Score") });
		Run("wait 5");
		Assert.Equal(new[] { "Bob", "1", "1000" }, new[] { game.Label("fb_FriendName"), game.Label("fb_Ranking"), game.Label("fb_Score") });
	}

	/// <summary>The road pieces laid out (the others wait, hidden, to be laid again).</summary>
	static int Roads()
	{
		int count = 0;
		foreach (GameObject go in GameObject.FindObjectsOfType(typeof(GameObject))) if (go.CompareTag("ROAD")) count++;
		return count;
	}

	[Fact]
	public void SteeringMovesOneLaneAtATimeWithinTheThreeLanesAndJumpsAndSlides()
	{
		StartRun();
		Run("wait 0.5", "axis Horizontal 1", "wait 0.5");
		Assert.Equal(4.6f, Player.transform.position.x, 3);
		Run("axis Horizontal 1", "wait 0.5");
		Assert.Equal(4.6f, Player.transform.position.x, 3);
		Run("axis Horizontal -1", "wait 0.5");
		Assert.Equal(0, Player.transform.position.x, 3);
		Run("axis Horizontal -1", "wait 0.5", "axis Horizontal -1", "wait 0.5");
		Assert.Equal(-4.6f, Player.transform.position.x, 3);

		// A jump throws the bike up at the bike's jump power (against the gravity of two frames).
		Rigidbody body = Player.GetComponent<Rigidbody>();
		float before = body.velocity.y;
		Run("button Jump");
		Assert.InRange(body.velocity.y - before, 17, 20);
		Assert.False(MoveController.isSliding);
		Run("key DownArrow");
		Assert.True(MoveController.isSliding);
		// The bike's slide clip ends the slide (SlideDone); then the next one can start.
		Run("wait 1.2");
		Assert.False(MoveController.isSliding);
		Run("key DownArrow");
		Assert.True(MoveController.isSliding);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void CoinsAddTheirScoreAndCountDoubledWhileACoinDoublerRuns()
	{
		StartRun();
		Run("wait 0.1", "touch Coin");
		Assert.Equal(1, ComData.coinCount);
		Assert.Equal(25, ComData.drivedScore);
		Run("touch GoldX2", "touch Coin", "wait 0.3");
		Assert.Equal(3, ComData.coinCount);
		Assert.Equal("3", game.Label("labelCoin"));
		Assert.True(Shown("ItemTimer05(Clone)"));

		// The doubler's timer runs out: a coin counts one again.
		Run("wait 10", "touch Coin");
		Assert.False(Shown("ItemTimer05(Clone)"));
		Assert.Equal(4, ComData.coinCount);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ASideBlockPushesAndBringsThePoliceAndASecondHitEndsTheRun()
	{
		StartRun();
		Run("wait 2", "touch Coin");
		Assert.Equal(18, PoliceGap, 1);
		Run("touch BlockLeft", "wait 0.5");
		Assert.Equal(0, MoveController.directionX);
		Assert.Equal(-4.6f, Player.transform.position.x, 3);
		Assert.Equal(13, PoliceGap, 1);
		Assert.Equal(STATE.RUNNING, GameManager.state);

		Run("touch BlockRight");
		Assert.Equal(STATE.DEAD, GameManager.state);
		Run("wait 1.4");
		Assert.Equal("MainGame", game.Scene);
		float distance = ComData.drivedDistance;
		int score = ComData.drivedScore;
		Run("wait 0.2");
		// Back to the lobby scene, which opens the results with the run's figures.
		Assert.Equal("UIMain", game.Scene);
		Assert.True(ComData.isEndGame);
		Assert.Equal(distance, ComData.drivedDistance);
		Assert.Equal(score, ComData.drivedScore);
		Assert.InRange(distance, 80, 110);
		Assert.Equal(1, ComData.coinCount);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void DangerPassesAfterTheBikesKeepUpTimeButAFrontBlockEndsTheRunAtOnce()
	{
		StartRun();
		Run("wait 0.1", "touch BlockLeft", "wait 0.5");
		Assert.Equal(13, PoliceGap, 1);
		// City Scooter: danger keeps up 5 s; then the police fall back (1 s), never past their
		// distance, and a side hit only warns again.
		for (int i = 0; i < 60; i++)
		{
			Run("wait 0.1");
			Assert.InRange(PoliceGap, 12, 19);
		}
		Assert.Equal(18, PoliceGap, 1);
		Run("touch BlockRight", "wait 0.5");
		Assert.Equal(STATE.RUNNING, GameManager.state);
		Assert.Equal(13, PoliceGap, 1);

		Run("touch BlockKill");
		Assert.Equal(STATE.DEAD, GameManager.state);
		Run("wait 1.6");
		Assert.Equal("UIMain", game.Scene);
	}

	[Fact]
	public void EscapePausesTheRunAndResumesItAfterThreeTwoOne()
	{
		StartRun();
		Run("wait 2", "key Escape");
		Assert.True(Shown("PauseUI"));
		Assert.Equal(0, Time.timeScale);
		float distance = ComData.drivedDistance;
		Run("wait 1");
		Assert.Equal(distance, ComData.drivedDistance);

		Run("key Escape");
		Assert.False(Shown("PauseUI"));
		Assert.Equal("3", game.Label("labelResumeCountdown"));
		Run("wait 1");
		Assert.Equal("2", game.Label("labelResumeCountdown"));
		Run("wait 1");
		Assert.Equal("1", game.Label("labelResumeCountdown"));
		Run("wait 1");
		Assert.False(Shown("ResumeUI"));
		Assert.Equal(1, Time.timeScale);
		Run("wait 1");
		Assert.True(ComData.drivedDistance > distance);

		// From the pause: a new game starts the run over; restart goes back to the lobby.
		Run("send ButtonPause OnClick", "send ButtonNewGame OnClick");
		Assert.Equal("MainGame", game.Scene);
		Assert.Equal(0, ComData.drivedDistance);
		Assert.Equal(1, Time.timeScale);
		Run("wait 1", "key Escape", "send ButtonRestart OnClick");
		Assert.Equal("UIMain", game.Scene);
		Assert.Equal(1, Time.timeScale);
		Run("wait 0.1");
		Assert.True(Shown("Panel_Main(Clone)"));
		Assert.Empty(game.Errors);
	}
}
