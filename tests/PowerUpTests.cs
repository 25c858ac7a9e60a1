using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

/// <summary>A run's power-ups and items: pickups, power dash, helmet, burst mode, theme skip, lucky key and relay.</summary>
public class PowerUpTests : GameTest
{
	static bool Timer(TIMER_TYPE type) { return Shown("ItemTimer" + ((int)type).ToString("00") + "(Clone)"); }
	static float Speed { get { return Player.GetComponent<MoveController>().GetCurrentSpeed(); } }

	/// <summary>Takes the mission messages the player sends, beside the mission manager that counts them.</summary>
	class MissionLog : MonoBehaviour
	{
		public readonly List<string> sent = new List<string>();
		void MissionGetMagnet() { sent.Add("MissionGetMagnet"); }
		void MissionGetSuperMagnet() { sent.Add("MissionGetSuperMagnet"); }
		void MissionGetScore2X() { sent.Add("MissionGetScore2X"); }
		void MissionGetGold2X() { sent.Add("MissionGetGold2X"); }
		void MissionGetExp2X() { sent.Add("MissionGetExp2X"); }
		void MissionGetWing() { sent.Add("MissionGetWing"); }
		void MissionGetShield() { sent.Add("MissionGetShield"); }
		void MissionGetRandomBox() { sent.Add("MissionGetRandomBox"); }
		void MissionHelmetUse() { sent.Add("MissionHelmetUse"); }
		void MissionPowerDashCount() { sent.Add("MissionPowerDashCount"); }
		void MissionDestoryCount() { sent.Add("MissionDestoryCount"); }
		void MissionBurstModeCount() { sent.Add("MissionBurstModeCount"); }
	}

	MissionLog missions;

	/// <summary>Opens the lobby with the given items owned (saved counts, as the shop saves them), then starts a run.</summary>
	void StartRun(params int[] ownedItems)
	{
		PlayerPrefs.SetInt("TutorialComplete", 1);
		foreach (int id in ownedItems) CryptPrefs.SetInt("I" + id + "Count", 1);
		game.Start("UIMain");
		game.Wait(0.1f);
		Run("send Panel_Main OnMainStartButtonClick");
		Assert.Equal("MainGame", game.Scene);
		missions = (MissionLog)GameObject.Find("MissionManager").AddComponent(typeof(MissionLog));
	}

	/// <summary>The player runs into a pickup: what that frame added to the score and the exp.</summary>
	(int score, int exp) Pick(string name)
	{
		int score = ComData.drivedScore, exp = ComData.driveExpValue;
		Run("touch " + name);
		return (ComData.drivedScore - score, ComData.driveExpValue - exp);
	}

	/// <summary>Picks up a power-up: its score (a frame's driving may add up to 16 distance points), exp and mission message; it is gone.</summary>
	void PickUp(string name, int score, int exp, string mission)
	{
		var got = Pick(name);
		Assert.InRange(got.score, score, score + 16);
		Assert.Equal(exp, got.exp);
		Assert.Contains(mission, missions.sent);
		Assert.False(Shown(name));
	}

	[Fact]
	public void PickupsAddTheirScoreAndExpSendTheirMissionAndStartTheirPowerUps()
	{
		StartRun();
		Run("wait 0.5");
		PickUp("Magnet", 25, 10, "MissionGetMagnet");
		PickUp("GoldX2", 25, 10, "MissionGetGold2X");
		// The second and third pieces of road are laid.
		Run("wait 8.5");
		PickUp("Wing", 25, 10, "MissionGetWing");
		PickUp("Shield", 25, 10, "MissionGetShield");
		PickUp("SuperMagnet", 25, 10, "MissionGetSuperMagnet");
		PickUp("ExpX2", 25, 10, "MissionGetExp2X");
		PickUp("RandomBox", 25, 1, "MissionGetRandomBox");
		PickUp("ScoreX2", 25, 10, "MissionGetScore2X");
		Assert.True(Timer(TIMER_TYPE.MAGNET) && Timer(TIMER_TYPE.GOLD_X2) && Timer(TIMER_TYPE.WING) && Timer(TIMER_TYPE.SHIELD) && Timer(TIMER_TYPE.SCORE_X2));
		Assert.Equal(2, GameManager.currentCoinCount);
		Assert.Equal(2, GameManager.currentScoreMultiplier);
		Assert.True(PlayerController.isShieldMode);
		// The box is counted for the results.
		Assert.Equal(1, ComData.pickupBonusBox.count);

		// The booster pad: its points plus a bonus shown (doubled while the score doubler runs),
		// and 3 faster for 2 s; the speed-up gate raises the road speed for good.
		var booster = Pick("Booster");
		Assert.InRange(booster.score, 20 + 2 * 10, 20 + 2 * 10 + 16);
		Assert.Equal(5, booster.exp);
		Assert.Equal("10", game.Label("labelScoreStateScore"));
		Assert.Equal(43, Speed);
		Run("wait 2.1");
		Assert.Equal(40, Speed);
		Run("touch SpeedUpGate");
		Assert.Equal(43, Speed);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void DoublersAndTheWingLastTheirTimeAndEndOnTheirTimer()
	{
		StartRun();
		Run("wait 4", "touch ScoreX2", "touch Wing", "wait 0.5");
		// Two points a metre, doubled.
		int score = ComData.drivedScore;
		float distance = ComData.drivedDistance;
		Run("wait 1");
		Assert.InRange(ComData.drivedScore - score, 4 * (ComData.drivedDistance - distance) - 16, 4 * (ComData.drivedDistance - distance));
		// The wing: a jump rises to 6 instead of the bike's 3.8.
		Assert.InRange(JumpHeight(), 5.5f, 6.5f);

		// Both last the bike's upgrade time (10 s at level 0); their timers then end them.
		Run("wait 7");
		Assert.True(Timer(TIMER_TYPE.SCORE_X2) && Timer(TIMER_TYPE.WING));
		Run("wait 1.5");
		Assert.False(Timer(TIMER_TYPE.SCORE_X2) || Timer(TIMER_TYPE.WING));
		Assert.Equal(1, GameManager.currentScoreMultiplier);
		Assert.InRange(JumpHeight(), 3.4f, 4.2f);
		Assert.Empty(game.Errors);
	}

	/// <summary>Jumps and returns the highest the bike got until it landed.</summary>
	float JumpHeight()
	{
		float ground = Player.transform.position.y, top = ground;
		Run("button Jump");
		for (int i = 0; i < 100 && Player.transform.position.y > ground; i++)
		{
			top = Mathf.Max(top, Player.transform.position.y);
			Run("wait 0.02");
		}
		return top - ground;
	}

	[Fact]
	public void TheShieldTakesCrashesOnlyWhileItsTimerRuns()
	{
		StartRun();
		Run("wait 4", "touch Shield", "touch BlockKill", "touch BlockRight", "wait 0.5");
		Assert.Equal(STATE.RUNNING, GameManager.state);
		// The shield item's time: 8 s.
		Run("wait 7");
		Assert.True(Timer(TIMER_TYPE.SHIELD));
		Run("wait 1", "touch BlockKill");
		Assert.False(Timer(TIMER_TYPE.SHIELD));
		Assert.Equal(STATE.DEAD, GameManager.state);
	}

	/// <summary>The coins of the piece of road laid with that item set (only two pieces lie at a time).</summary>
	static List<Transform> Coins(string items)
	{
		var coins = new List<Transform>();
		foreach (GameObject go in GameObject.FindObjectsOfType(typeof(GameObject)))
			if (go.name == "Coin" && go.transform.parent.name == items + "(Clone)") coins.Add(go.transform);
		Assert.Equal(5, coins.Count);
		return coins;
	}

	[Fact]
	public void TheMagnetPullsTheCoinsInRangeAlongWithTheBikeUntilItsTimerEnds()
	{
		StartRun();
		Run("wait 0.1", "touch Magnet", "wait 2");
		// The first piece's coins (20 to 52 on) ride along just ahead of the bike, until the bike
		// runs into them; the second's, in the left lane (4.6 off, within the magnet's 6), are
		// pulled into the bike's lane as it passes them (220 to 252 on).
		Assert.All(Coins("ItemsA"), coin => Assert.InRange(coin.position.z - Player.transform.position.z, 1, 3));
		Run("wait 5");
		Assert.All(Coins("ItemsB"), coin => Assert.Equal(0, coin.position.x, 1));
		Run("touch Coin");
		Assert.Equal(1, ComData.coinCount);

		// Its 10 s are over before the third piece's coins (420 on, right lane): they stay in their lane.
		Run("wait 3.2");
		Assert.False(Timer(TIMER_TYPE.MAGNET));
		Run("wait 1.8");
		Assert.All(Coins("ItemsC"), coin => Assert.Equal(4.6f, coin.position.x, 3));

		// The older magnet pickup carries its own time (the item's 10 s), added to the bike's 10 s.
		Run("touch MagnetPickup", "wait 15");
		Assert.True(Timer(TIMER_TYPE.MAGNET));
		Run("wait 5.5");
		Assert.False(Timer(TIMER_TYPE.MAGNET));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void HoldingDownFillsTheDashGaugeAndReleasingDashesThroughBlocks()
	{
		StartRun();
		Run("wait 9");
		// A second held for the charge, then the gauge fills in 2 s; letting go dashes.
		Run("hold DownArrow 3.1");
		Assert.True(PowerDashControl.isPowerDashMode);
		Assert.Equal(43, Speed);
		Assert.Contains("MissionPowerDashCount", missions.sent);

		// A car ahead is smashed away: exp, a destroyed block, its points shown and its burst points.
		float burst = BurstPowerControl.burstPowerPointScore;
		Run("touch CarFront");
		Assert.Equal(STATE.RUNNING, GameManager.state);
		Assert.Equal(1, ComData.destroyCount);
		Assert.Equal(25, ComData.destroyScore);
		Assert.Equal(2, ComData.driveExpValue);
		Assert.Equal("+25", game.Label("DestroyCount(Clone)"));
		Assert.InRange(BurstPowerControl.burstPowerPointScore - burst, 5, 6);
		Assert.Contains("MissionDestoryCount", missions.sent);
		Run("touch BlockKill");
		Assert.Equal(2, ComData.destroyCount);
		Assert.Equal(STATE.RUNNING, GameManager.state);

		// The dash lasts its 3 s and a second's slow-down (the road has meanwhile sped up to 42).
		Run("wait 4.1");
		Assert.False(PowerDashControl.isPowerDashMode);
		Assert.Equal(42, Speed);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void SteeringCancelsTheChargeAndAShortHoldDoesNotDash()
	{
		StartRun();
		Run("wait 1", "hold DownArrow 1.5");
		Assert.False(PowerDashControl.isPowerDashMode);
		Assert.False(Shown("PowerDashProgress"));

		// Held on, with a lane change while the gauge fills: the charge is dropped.
		Input.down.Add("DownArrow");
		Input.held.Add("DownArrow");
		Run("wait 1.5");
		Assert.True(Shown("PowerDashProgress"));
		Run("axis Horizontal 1", "wait 2");
		Assert.False(Shown("PowerDashProgress"));
		Input.held.Remove("DownArrow");
		Input.up.Add("DownArrow");
		Run("wait 0.5");
		Assert.False(PowerDashControl.isPowerDashMode);
		Assert.Equal(40, Speed);
	}

	/// <summary>The head bone of the rider on the bike.</summary>
	static Transform Head(string rider) { return Player.transform.Find("m1001(Clone)/" + rider + "(Clone)/Bip001 Head"); }

	[Fact]
	public void DoubleTapPutsOnAnOwnedHelmetThatTakesOneCrash()
	{
		StartRun(101);
		Run("wait 1");
		Assert.Equal("1", game.Label("labelCount"));
		Run("button DoubleTap");
		Assert.Equal(0, CryptPrefs.GetInt("I101Count"));
		Assert.NotNull(Head("c1001").Find("h1001(Clone)"));
		Assert.True(Timer(TIMER_TYPE.HELMET));
		Assert.Contains("MissionHelmetUse", missions.sent);

		// The crash knocks the helmet off instead of the rider: the block is gone, the helmet flies
		// off and its reuse wait begins.
		Run("touch BlockKill", "wait 0.1");
		Assert.Equal(STATE.RUNNING, GameManager.state);
		Assert.False(Shown("BarrierKill"));
		Assert.Equal(0, Head("c1001").childCount);
		Assert.True(Timer(TIMER_TYPE.HELMET_REUSE));
		Assert.False(Timer(TIMER_TYPE.HELMET));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheHelmetEndsWithItsTimerAndWithNoneLeftADoubleTapStartsNothing()
	{
		StartRun(101);
		Run("wait 1", "button DoubleTap");
		// The bike's helmet time (5 s at level 0), then 3 s before a double tap counts again.
		Run("wait 5.1");
		Assert.False(Timer(TIMER_TYPE.HELMET));
		Assert.True(Timer(TIMER_TYPE.HELMET_REUSE));
		Run("wait 3");
		Assert.False(Timer(TIMER_TYPE.HELMET_REUSE));
		Assert.Equal(0, Head("c1001").childCount);

		Run("button DoubleTap");
		Assert.Equal(0, Head("c1001").childCount);
		Assert.False(Timer(TIMER_TYPE.HELMET));
		Assert.Single(missions.sent.FindAll(m => m == "MissionHelmetUse"));
		Run("touch BlockKill");
		Assert.Equal(STATE.DEAD, GameManager.state);
	}

	static float BurstMeter { get { return GameObject.Find("BurstProgress").transform.Find("slider").GetComponent<UISlider>().sliderValue; } }

	[Fact]
	public void AFullBurstMeterLiftsTheBikeToTheSkyTrackForItsTimeAndBringsItDown()
	{
		StartRun();
		// The first run after the tutorial starts the meter at 500 of 1000; a point for every 5 m.
		Run("wait 40");
		Assert.InRange(BurstMeter, 0.68f, 0.72f);
		Assert.Equal(BurstPowerControl.burstPowerPointScore / 1000, BurstMeter, 2);

		// Full at about 84 s: the bike rises, then drives the sky track 1000 up at ten times the score.
		Run("wait 45");
		Assert.True(BurstPowerControl.canBurstPower);
		Assert.Equal(1000, Player.transform.position.y, 3);
		Assert.True(Shown("BurstTimeUI"));
		Assert.True(Shown("BurstModeProgress"));
		Assert.Equal(10, GameManager.currentScoreMultiplier);
		Assert.Contains("MissionBurstModeCount", missions.sent);
		Run("touch BurstBlock");
		Assert.Equal(STATE.RUNNING, GameManager.state);
		Assert.Equal(1, ComData.destroyCount);
		Assert.Equal(25, ComData.destroyScore);
		Assert.Equal(2, ComData.driveExpValue);

		// The bike's burst time (8 s at level 0) over: back down on the road where it rose, the
		// meter empty and counting again.
		Run("wait 8");
		Assert.False(BurstPowerControl.canBurstPower);
		Assert.Equal(0, Player.transform.position.y, 3);
		Assert.False(BurstPowerControl.isBurstUndead);
		Assert.Equal(1, GameManager.currentScoreMultiplier);
		Assert.True(Shown("BurstProgress"));
		Assert.InRange(BurstPowerControl.burstPowerPointScore, 1, 30);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheStartBurstItemIsSpentOnTheBurstAtTheStart()
	{
		StartRun(105);
		Run("wait 1");
		Assert.True(BurstPowerControl.canBurstPower);
		Assert.Equal(0, CryptPrefs.GetInt("I105Count"));
		Assert.Equal(1000, Player.transform.position.y, 3);
		Run("wait 8");
		Assert.False(BurstPowerControl.canBurstPower);
		Assert.Equal(0, Player.transform.position.y, 3);
		Assert.Equal(0, CryptPrefs.GetInt("I105Count"));
	}

	/// <summary>The name of the road piece under the bike.</summary>
	static string RoadUnder()
	{
		Vector3 p = Player.transform.position;
		foreach (GameObject go in GameObject.FindObjectsOfType(typeof(GameObject)))
		{
			Bounds b = go.GetComponent<Renderer>() != null && go.CompareTag("ROAD") ? go.GetComponent<Renderer>().bounds : default;
			if (b.size.z > 0 && p.z >= b.min.z && p.z <= b.max.z) return go.transform.parent.name;
		}
		return null;
	}

	[Fact]
	public void ThemeSkipJumpsToTheNextThemeWithItsScoreAndLuckyKeyStartsAPowerUp()
	{
		StartRun(103, 104);
		Run("wait 0.5");
		Assert.Equal("1", game.Label("labelThemeSkipCount"));
		Assert.Equal("1", game.Label("labelLuckyKeyCount"));

		// Theme skip: the distance and score of the item (1000 m, 5000), up and over to the next
		// theme's road, down on it.
		Run("send ButtonThemeSkip OnClick");
		Assert.Equal(0, CryptPrefs.GetInt("I103Count"));
		Assert.False(Shown("ThemeSkipUI"));
		Assert.Equal(1000, ComData.drivedDistance);
		Assert.Equal(5000, ComData.drivedScore);
		Run("wait 2");
		Assert.Equal("HarborRoad(Clone)", RoadUnder());
		Assert.Equal(0, Player.transform.position.y, 3);
		Assert.InRange(ComData.drivedDistance, 1080, 1120);

		// Lucky key: spent, then one of five power-ups for the bike's time plus the key's 10 s
		// (the draw here: the wing).
		UnityEngine.Random.generator = new Roll(3);
		Run("send ButtonLuckyKey OnClick");
		UnityEngine.Random.generator = new System.Random();
		Assert.Equal(0, CryptPrefs.GetInt("I104Count"));
		Assert.False(Shown("LuckyKeyUI"));
		Assert.True(Timer(TIMER_TYPE.WING));
		Run("wait 19");
		Assert.True(Timer(TIMER_TYPE.WING));
		Run("wait 1.1");
		Assert.False(Timer(TIMER_TYPE.WING));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheItemOffersShowOnlyWithTheItemAndLapseUnusedAfterFiveSeconds()
	{
		StartRun();
		Run("wait 0.5");
		Assert.False(Shown("ThemeSkipUI") || Shown("LuckyKeyUI"));

		Restart();
		StartRun(103, 104);
		Run("wait 4.5");
		Assert.True(Shown("ThemeSkipUI") && Shown("LuckyKeyUI"));
		Run("wait 1");
		Assert.False(Shown("ThemeSkipUI") || Shown("LuckyKeyUI"));
		Assert.Equal(1, CryptPrefs.GetInt("I103Count"));
		Assert.Equal(1, CryptPrefs.GetInt("I104Count"));
		Assert.Equal("CityRoad(Clone)", RoadUnder());
	}

	/// <summary>Mina owned and chosen as the relay rider (as the relay popup saves her).</summary>
	static void ChooseRelayRider()
	{
		CryptPrefs.SetInt("Char2Possess", 1);
		CryptPrefs.SetInt("RelayCharID", 2);
	}

	[Fact]
	public void AfterACrashTheRelayRiderTakesOverAndTheRunGoesOn()
	{
		ChooseRelayRider();
		StartRun(102, 101);
		Run("wait 1", "touch BlockKill", "wait 1.6");
		Assert.Equal(STATE.DEAD, GameManager.state);
		Assert.True(Shown("RelayPlayUI"));

		Run("send ButtonRelay OnClick");
		Assert.Equal(0, CryptPrefs.GetInt("I102Count"));
		Assert.Equal(STATE.RUNNING, GameManager.state);
		Assert.False(Shown("RelayPlayUI"));
		Assert.Null(Head("c1001"));
		Assert.NotNull(Head("c1002"));
		// Dropped in 10 up, the bike lands and drives on.
		Assert.Equal(10, Player.transform.position.y, 3);
		float distance = ComData.drivedDistance;
		Run("wait 1");
		Assert.Equal(0, Player.transform.position.y, 3);
		Assert.True(ComData.drivedDistance > distance + 30);

		// Mina's own helmet goes on Mina's head.
		Run("button DoubleTap");
		Assert.NotNull(Head("c1002").Find("h1002(Clone)"));
		Assert.Equal("MainGame", game.Scene);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ARelayLeftToRunOutEndsTheRunAndARelayIsOncePerRun()
	{
		ChooseRelayRider();
		StartRun(102);
		Run("wait 1", "touch BlockKill", "wait 1.6");
		Assert.True(Shown("RelayPlayUI"));
		Run("wait 5");
		Assert.Equal("UIMain", game.Scene);
		Assert.Equal(1, CryptPrefs.GetInt("I102Count"));

		// Taken: after its 5 s of grace the next crash ends the run, even with a relay item left.
		CryptPrefs.SetInt("I102Count", 2);
		Restart();
		StartRun();
		Run("wait 1", "touch BlockKill", "wait 1.6", "send ButtonRelay OnClick", "wait 6", "touch BlockKill", "wait 1.6");
		Assert.Equal("UIMain", game.Scene);
		Assert.Equal(1, CryptPrefs.GetInt("I102Count"));
	}
}
