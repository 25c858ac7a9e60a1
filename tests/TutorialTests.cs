/*
 * Plays the tutorial scene through scripted touches, inputs and waits, checking TutorialManager's
 * state, which hint panels are shown and where the player is. It covers each trigger point, the
 * end pad and the switch to the race, the completion flags, and a later start that skips the
 * tutorial. It also covers the replay from the settings popup and the rewind after a crash. The
 * time spent in each wait decides which step is reached.
 */
using UnityEngine;
using Xunit;

/// <summary>The tutorial: first start, its steps, its end, the replay from the settings.</summary>
public class TutorialTests : GameTest
{
	/// <summary>
	/// Read anew on every use, so each snapshot is the player's position at that moment.
	/// </summary>
	static Vector3 PlayerAt { get { return Player.transform.position; } }

	/// <summary>From a first start, the lobby's start button opens the tutorial, which shows its intro and starts the ride.</summary>
	void StartFromTheLobby()
	{
		game.Start("UIMain");
		Run("wait 0.1", "send Panel_Main OnMainStartButtonClick", "wait 0.1");
		Assert.Equal("Tutorial", game.Scene);
		Assert.True(Shown("IntroUI"));
		// The intro panel is shown for about 3 s before the ride starts.
		Run("wait 3.1");
		Assert.False(Shown("IntroUI"));
		Assert.Equal(TUTORIAL_STATE.START, TutorialManager.tutorialState);
	}

	[Fact]
	public void EachTriggerPointAsksForItsMoveAndTakesOnlyThatOne()
	{
		StartFromTheLobby();
		Assert.True(PlayerAt.z > 0);
		Assert.NotNull(GameObject.Find("Player").transform.Find("m1001(Clone)/c1001(Clone)"));
		// The car ahead drives at the tutorial player's speed (25) while the player is far behind.
		Assert.InRange(GameObject.Find("TrafficCar").transform.position.z, 80 + 25 * 3.1f, 80 + 25 * 3.3f);

		var steps = new[]
		{
			("MoveLeft", TUTORIAL_STATE.LEFT, "MoveLeftUI", "axis Horizontal -1"),
			("MoveRight", TUTORIAL_STATE.RIGHT, "MoveRightUI", "axis Horizontal 1"),
			("Jump", TUTORIAL_STATE.JUMP, "JumpUI", "button Jump"),
			("Sliding", TUTORIAL_STATE.SLIDING, "SlidingUI", "key DownArrow"),
			("Dash", TUTORIAL_STATE.DASH, "PowerDashUI", "hold Fire1 3.5"),
			("Helmet", TUTORIAL_STATE.HELMET, "HelmetUI", "button DoubleTap"),
		};
		// It starts as the last step's input, so each step is first given another step's input and
		// must ignore it.
		string previous = "button DoubleTap";
		foreach (var (trigger, state, ui, input) in steps)
		{
			Run("touch " + trigger, "wait 0.1");
			Assert.Equal(state, TutorialManager.tutorialState);
			Assert.True(Shown(ui), ui);
			// The ride waits for the move; another step's input leaves the step open.
			float z = PlayerAt.z;
			Run(previous, "wait 1.1");
			Assert.True(Shown(ui), ui + " after " + previous);
			Assert.Equal(z, PlayerAt.z);
			Run(input, "wait 1.1");
			Assert.False(Shown(ui), ui + " after " + input);
			Assert.Equal(TUTORIAL_STATE.START, TutorialManager.tutorialState);
			Assert.True(PlayerAt.z > z, trigger);
			previous = input;
		}
		Run("touch Stop", "wait 0.1");
		Assert.True(Shown("OutroUI"));
		Assert.Equal(TUTORIAL_STATE.END, TutorialManager.tutorialState);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheSpeedUpPadEndsItThenTheRaceStartsWithTheTutorialBonus()
	{
		StartFromTheLobby();
		// The end pad keeps the outro up for about 2 s. Completion is saved only once the state
		// moves to LOAD.
		Run("touch Stop", "wait 0.1", "touch SpeedUp", "wait 1.9");
		Assert.True(Shown("OutroUI"));
		Assert.Equal(0, PlayerPrefs.GetInt("TutorialComplete", 0));
		Run("wait 0.2");
		Assert.Equal(TUTORIAL_STATE.LOAD, TutorialManager.tutorialState);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialComplete", 0));
		// The race scene loads between 1.4 and 1.6 s after that.
		Run("wait 1.4");
		Assert.Equal("Tutorial", game.Scene);
		Run("wait 0.2");
		Assert.Equal("MainGame", game.Scene);
		// The first race after the tutorial starts with a 500 burst bonus and records that the
		// bonus has been given.
		Assert.Equal(500, Player.GetComponent<BurstPowerControl>().burstPowerInitPointScore);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialCompleteOffer", 0));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void OnceDoneARunStartsTheRaceAndTheBonusIsNotGivenAgain()
	{
		PlayerPrefs.SetInt("TutorialComplete", 1);
		PlayerPrefs.SetInt("TutorialCompleteOffer", 1);
		game.Start("UIMain");
		Run("wait 0.1", "send Panel_Main OnMainStartButtonClick", "wait 0.1");
		Assert.Equal("MainGame", game.Scene);
		Assert.Equal(0, Player.GetComponent<BurstPowerControl>().burstPowerInitPointScore);
	}

	[Fact]
	public void TheReplayFromTheSettingsPlaysItAgainAndReturnsToTheLobby()
	{
		PlayerPrefs.SetInt("TutorialComplete", 1);
		game.Start("UIMain");
		// Run twice to show that the replay flag is cleared and set again on each replay.
		for (int replay = 0; replay < 2; replay++)
		{
			Run("wait 0.1", "send GameMain OnClickSetting", "send Popup_Setting OnTutorial", "wait 0.1");
			Assert.Equal("Tutorial", game.Scene);
			Assert.True(ComData.replayTutorial);
			Run("wait 3.1", "touch MoveLeft", "wait 0.1");
			Assert.True(Shown("MoveLeftUI"));
			// Skipping returns to the lobby after 1.45 to 1.55 s.
			Run("send ButtonSkip OnClick", "wait 1.45");
			Assert.Equal("Tutorial", game.Scene);
			Run("wait 0.1");
			Assert.Equal("UIMain", game.Scene);
			Assert.False(ComData.replayTutorial);
		}
		// Escape during the tutorial quits the game.
		Run("wait 0.1", "send GameMain OnClickSetting", "send Popup_Setting OnTutorial", "wait 0.1", "key Escape");
		Assert.True(game.Quit);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ACrashRewindsTheRideAndTheStepStaysOpen()
	{
		StartFromTheLobby();
		Run("touch Jump", "wait 0.1");
		float z = PlayerAt.z;
		Run("touch JumpBlock");
		// A crash freezes time while the ride rewinds.
		Assert.Equal(0f, Time.timeScale);
		Run("wait 0.5");
		Assert.True(PlayerAt.z < z && PlayerAt.z > z - 30);
		Run("wait 0.6");
		Assert.Equal(1f, Time.timeScale);
		// After about 1.1 s, time resumes 30 units behind the crash point; the last argument sets
		// the comparison precision.
		Assert.Equal(z - 30, PlayerAt.z, 1);
		Assert.Equal(TUTORIAL_STATE.JUMP, TutorialManager.tutorialState);
		Assert.True(Shown("JumpUI"));
		Run("button Jump", "wait 1.1");
		Assert.False(Shown("JumpUI"));

		// Riding into the bar upright is a crash; sliding under it passes it.
		Run("touch Sliding", "touch SlideBlock");
		Assert.Equal(0f, Time.timeScale);
		// After the rewind, sliding before the bar lets the player pass under it, so time is not
		// frozen again.
		Run("wait 1.1", "key DownArrow", "touch SlideBlock");
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(game.Errors);
	}
}
