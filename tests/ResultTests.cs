using Host;
using UnityEngine;
using Xunit;

/// <summary>The results after a run: tally, records, level-up, rank-up, challenges, random boxes and the screen's buttons.</summary>
public class ResultTests : GameTest
{
	/// <summary>The run's figures as the results found them (they reset them once counted).</summary>
	int score, coins, exp;
	float distance;


	/// <summary>A run from the lobby's start button (see EndRun).</summary>
	void PlayRun(float drive, params string[] commands)
	{
		Run("send Panel_Main OnMainStartButtonClick");
		EndRun(drive, commands);
	}

	/// <summary>
	/// The run going on: `drive` seconds on the road, the given commands (coins and pickups
	/// touched, more driving), then a crash into a front block; the lobby opens with the results.
	/// </summary>
	void EndRun(float drive, params string[] commands)
	{
		Assert.Equal("MainGame", game.Scene);
		Run("wait " + drive);
		Run(commands);
		Run("touch BlockKill");
		Assert.Equal(STATE.DEAD, GameManager.state);
		// 1.5 s after the crash the run ends and the lobby opens.
		Run("wait 1.6");
		Assert.Equal("UIMain", game.Scene);
		Assert.True(ComData.isEndGame);
		score = ComData.drivedScore;
		coins = ComData.coinCount;
		exp = ComData.driveExpValue;
		distance = ComData.drivedDistance;
		Assert.NotNull(Active("Panel_Result"));
	}

	[Fact]
	public void TallyCountsUpTheRunWithItsBonusesAndSavesGoldExpAndRecords()
	{
		// Owned: a gold doubler and an exp doubler; sub mission level 1 done (its reward: run score +5%).
		CryptPrefs.SetInt("I107Count", 1);
		CryptPrefs.SetInt("I109Count", 1);
		CryptPrefs.SetInt("CurrentSubMission", 2);
		OpenLobby();
		PlayRun(2, "touch Coin", "touch Coin", "touch GoldX2", "touch Coin");
		Assert.Equal(4, coins);
		Assert.Equal(10, exp);
		Assert.Equal("0", game.Label("labelRunScore"));
		Assert.Equal("0", game.Label("labelTotalScore"));
		Assert.Equal("0", game.Label("labelHighScore"));
		Assert.Equal(((int)distance).ToString(), game.Label("labelRunDistance"));
		Assert.Equal("8", game.Label("labelGetGold"));
		Assert.Equal("+100%", game.Label("labelGetGoldBonus"));
		Assert.Equal("20", game.Label("labelGetExp"));
		Assert.Equal("+100%", game.Label("labelGetExpBonus"));
		Assert.Equal("2000", game.Label("labelGold"));
		// Saved at once: 4 coins doubled, 10 exp doubled, the score with +5% (rider) +5% (bike) +5% (sub mission).
		int total = score + score * 15 / 100;
		Assert.Equal(2008, CryptPrefs.GetInt("GoldCount"));
		Assert.Equal(20, CryptPrefs.GetInt("Char1Exp"));
		Assert.Equal(total, CryptPrefs.GetInt("HighScore"));
		Assert.Equal(total, CryptPrefs.GetInt("HighRunScore"));
		Assert.Equal((int)distance, CryptPrefs.GetInt("HighDistance"));
		Assert.Equal(8, CryptPrefs.GetInt("HighGetGold"));
		Assert.Equal(20, CryptPrefs.GetInt("HighExp"));
		Assert.Equal(8, CryptPrefs.GetInt("TotalGetGold"));
		Assert.Equal(1, CryptPrefs.GetInt("TotalRun"));

		// The score counts up (the bonus after the base), then the gold moves to the header, then the exp.
		Run("wait 1.2");
		Assert.InRange(int.Parse(game.Label("labelRunScore").Replace(",", "")), score, total - 1);
		Assert.Equal("+15%", game.Label("labelRunScoreBonus"));
		Assert.Equal(game.Label("labelRunScore"), game.Label("labelTotalScore"));
		Run("wait 1.5");
		Assert.Equal(total.ToString("#,0"), game.Label("labelTotalScore"));
		int shown = int.Parse(game.Label("labelGold")) - 2000;
		Assert.InRange(shown, 1, 7);
		Assert.Equal(8 - shown, int.Parse(game.Label("labelGetGold")));
		Run("wait 2");
		Assert.Equal("0", game.Label("labelGetGold"));
		Assert.Equal("2008", game.Label("labelGold"));
		Assert.Equal("0", game.Label("labelGetExp"));
		Assert.Equal("20 / 100", game.Label("labelResultCharExp"));
		Assert.Equal(total.ToString("#,0"), game.Label("labelHighScore"));
		Assert.False(ComData.isEndGame);
		Assert.Equal(2008, CryptPrefs.GetInt("GoldCount"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ExpPastTheNextLevelRaisesTheRiderGivesTheRowsRewardsAndShowsTheLevelUpPopup()
	{
		CryptPrefs.SetInt("Char1Exp", 95);
		OpenLobby();
		PlayRun(2, "touch Coin", "touch GoldX2");
		Assert.Equal(10, exp);
		// CharExp row 2 (100 exp): a helmet, 200 gold and a tire (Kakao only).
		Assert.Equal(2, CryptPrefs.GetInt("Char1Level"));
		Assert.Equal(105, CryptPrefs.GetInt("Char1Exp"));
		Assert.Equal(1, CryptPrefs.GetInt("I101Count"));
		Assert.Equal(2000 + 1 + 200, CryptPrefs.GetInt("GoldCount"));
		Assert.Equal(0, CryptPrefs.GetInt("TireCount"));
		var posts = PostManager.getPostData();
		Assert.Equal(2, posts.Count);
		Assert.All(posts, p => Assert.Equal((PostType.LEVELUP, 1, 2), (p.type, p.value1, p.value2)));
		Assert.Contains(posts, p => p.itemType == PostItemType.ITEM && p.itemID == 101 && p.itemCount == 1);
		Assert.Contains(posts, p => p.itemType == PostItemType.GOLD && p.itemCount == 200);

		Run("wait 1");
		Assert.Equal("2", game.Label("labelLevel"));
		Assert.Equal("x1", game.Label("labelItem"));
		Assert.Equal("200", game.Label("labelLevelupGold"));
		Assert.Null(Active("labelLevelupStar"));
		Assert.Equal("2200", game.Label("labelGold"));
		// The tally waits for the popup.
		Run("wait 2");
		Assert.Equal("0", game.Label("labelRunScore"));

		Run("send ButtonLevelupClose OnClick");
		Assert.Null(Active("Popup_Levelup"));
		Run("wait 5");
		Assert.Equal("2", game.Label("labelResultCharLevel"));
		Assert.Equal("5 / 200", game.Label("labelResultCharExp"));
		Assert.Equal("2201", game.Label("labelGold"));
		Assert.NotNull(Active("Popup_MaxScore"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void OnKakaoEachLevelGainedShowsItsOwnPopupInTurnAndGivesTiresToo()
	{
		Builders.kakao = true;
		try
		{
			CryptPrefs.SetInt("Char1Exp", 295);
			OpenLobby();
			PlayRun(2, "touch GoldX2");
			Assert.Equal(3, CryptPrefs.GetInt("Char1Level"));
			// 10 tires, one paid for the race, one from each of rows 2 and 3.
			Assert.Equal(11, CryptPrefs.GetInt("TireCount"));
			Assert.Equal(2000 + 200 + 300, CryptPrefs.GetInt("GoldCount"));
			Assert.Equal(11, CryptPrefs.GetInt("StarCount"));
			Assert.Equal(1, CryptPrefs.GetInt("I103Count"));
			Assert.Equal(7, PostManager.getPostData().Count);
			Assert.Equal(2, PostManager.getPostData().FindAll(p => p.itemType == PostItemType.TIRE).Count);

			Run("wait 1");
			Assert.Equal("2", game.Label("labelLevel"));
			Assert.Null(Active("labelLevelupStar"));
			Run("send ButtonLevelupClose OnClick", "wait 0.1");
			Assert.Null(Active("Popup_Levelup"));
			Run("wait 0.3");
			Assert.Equal("3", game.Label("labelLevel"));
			Assert.Equal("300", game.Label("labelLevelupGold"));
			Assert.Equal("1", game.Label("labelLevelupStar"));
			Assert.Equal("2500", game.Label("labelGold"));
			Assert.Equal("11", game.Label("labelStar"));
			Run("send ButtonLevelupClose OnClick", "wait 5");
			Assert.Null(Active("Popup_Levelup"));
			Assert.Equal("3", game.Label("labelResultCharLevel"));
			Assert.Empty(game.Errors);
		}
		finally { Builders.kakao = false; }
	}

	[Fact]
	public void ANewBestGoesToTheRankingAndPassingFriendsShowsTheRankUpWithItsGoldBeforeTheMaxScore()
	{
		FB.AddFriend("f1", "Ann", 100);
		FB.AddFriend("f2", "Bob", 150);
		FB.AddFriend("f3", "Cal", 5000);
		OpenLobby();
		Run("send Panel_Main OnFacebookLogin");
		// Cal, Bob, Ann, then the player with no score yet: rank 4.
		PlayRun(2, "touch GoldX2", "touch Coin", "touch Coin", "touch Coin", "touch Coin", "touch Coin");
		Assert.Equal(10, coins);
		int best = score + score * 10 / 100;
		Assert.InRange(best, 151, 4999);
		Assert.Equal(best, CryptPrefs.GetInt("HighScore"));
		Assert.Equal(best, FB.scores["me"].Score);
		// Rank 4 to 2: +10% of the 10 coins on top of them.
		Assert.Equal(2000 + 10 + 1, CryptPrefs.GetInt("GoldCount"));
		Assert.Equal("+10%", game.Label("labelGetGoldBonus"));

		Run("wait 1");
		Assert.Equal("Rank was a 2step rise.", game.Label("labelRankupDesc"));
		Assert.Equal(new[] { "Me", best.ToString(), "2" }, new[] { game.Label("labelUpName"), game.Label("labelUpScore"), game.Label("labelUpRank") });
		// Ann, passed last, now sits at the player's old rank.
		Assert.Equal(new[] { "Ann", "100", "4" }, new[] { game.Label("labelOldName"), game.Label("labelOldScore"), game.Label("labelOldRank") });
		Run("wait 2");
		Assert.Null(Active("Popup_MaxScore"));
		Assert.Equal("0", game.Label("labelRunScore"));

		Run("send ButtonRankupClose OnClick");
		Assert.Null(Active("Popup_Rankup"));
		Run("wait 5");
		Assert.Equal("2011", game.Label("labelGold"));
		Assert.Equal(best.ToString("#,0"), game.Label("labelScore"));

		// The lobby's ranking lists the player second.
		Run("send Popup_MaxScore OnMaxScorePopupConfirmClick", "send Panel_Result OnMainButtonClick", "wait 1");
		Assert.Equal("Me", Active("RankingRoot").transform.Find("item2/labelName").GetComponent<UILabel>().text);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheRecordsUnlockTheRidersAndBikesWhoseChallengesTheyMeet()
	{
		// 5 exp short of level 3: the run's pickup takes rider 1 there.
		CryptPrefs.SetInt("Char1Exp", 295);
		OpenLobby();
		PlayRun(2, "touch GoldX2", "wait 24");
		Assert.InRange(distance, 1000, 1499);
		Assert.Equal((int)distance, CryptPrefs.GetInt("HighDistance"));
		Assert.Equal(3, CryptPrefs.GetInt("Char1Level"));
		// Mina: best distance 1000; Cargo Scooter: rider 1 at level 3.
		Assert.Equal(1, CryptPrefs.GetInt("Char2Chall"));
		Assert.Equal(1, CryptPrefs.GetInt("Moto4Chall"));
		// Street Cub wants 1500, Rex and Trail King far higher scores; none of them is bought.
		Assert.Equal(0, CryptPrefs.GetInt("Moto2Chall"));
		Assert.Equal(0, CryptPrefs.GetInt("Char3Chall"));
		Assert.Equal(0, CryptPrefs.GetInt("Moto3Chall"));
		Assert.Equal(0, CryptPrefs.GetInt("Char2Possess"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void RandomBoxesPickedUpInTheRunAreAddedToTheRandomBoxItemAndOpenedAfterTheResults()
	{
		OpenLobby();
		PlayRun(9, "touch RandomBox");
		Assert.Equal(1, CryptPrefs.GetInt("I106Count"));
		Assert.Null(Active("Popup_RandomBox"));

		Run("wait 1");
		Assert.Equal(0, CryptPrefs.GetInt("I106Count"));
		Assert.Equal("0", game.Label("labelRunScore"));
		UnityEngine.Random.generator = new Roll(1);
		Run("send Popup_RandomBox OnRandomBoxClick");
		UnityEngine.Random.generator = new System.Random();
		Assert.Equal("500", game.Label("labelCount"));
		Assert.Equal(2500, CryptPrefs.GetInt("GoldCount"));
		Run("send ButtonRandomBoxClose OnClick");
		Assert.Null(Active("Popup_RandomBox"));
		Assert.Equal("2500", game.Label("labelGold"));

		Run("wait 5");
		Assert.Equal((score + score * 10 / 100).ToString("#,0"), game.Label("labelRunScore"));
		Assert.Equal("2500", game.Label("labelGold"));
		Assert.Equal(0, ComData.pickupBonusBox.count);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ABoxsExpRewardRaisesTheLevelAndItsLevelUpPopupComesBeforeTheCountUp()
	{
		CryptPrefs.SetInt("Char1Exp", 95);
		OpenLobby();
		PlayRun(9, "touch RandomBox");
		Assert.Equal("1", game.Label("labelResultCharLevel"));
		Run("wait 1");
		UnityEngine.Random.generator = new Roll(451);
		Run("send Popup_RandomBox OnRandomBoxClick");
		UnityEngine.Random.generator = new System.Random();
		Assert.Equal("200", game.Label("labelCount"));
		Assert.Equal(296, CryptPrefs.GetInt("Char1Exp"));
		Assert.Equal(2, CryptPrefs.GetInt("Char1Level"));

		Run("send ButtonRandomBoxClose OnClick");
		Assert.Null(Active("Popup_RandomBox"));
		Assert.Equal("2", game.Label("labelLevel"));
		Assert.Equal("2200", game.Label("labelGold"));
		Run("wait 1");
		Assert.Equal("0", game.Label("labelRunScore"));
		Run("send ButtonLevelupClose OnClick", "wait 5");
		Assert.Null(Active("Popup_Levelup"));
		Assert.Null(Active("Popup_RandomBox"));
		Assert.Equal("2", game.Label("labelResultCharLevel"));
		Assert.Equal("196 / 200", game.Label("labelResultCharExp"));
		Assert.Equal(2200, CryptPrefs.GetInt("GoldCount"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void NoRankUpWithoutPlacesGainedAndARunBelowTheBestShowsNoMaxScoreAndSendsNoScore()
	{
		FB.AddFriend("f1", "Cal", 5000);
		OpenLobby();
		Run("send Panel_Main OnFacebookLogin");
		// A new best, but Cal stays ahead: still rank 2, no popup and no extra gold.
		PlayRun(3, "touch Coin");
		int best = score + score * 10 / 100;
		Run("wait 6");
		Assert.Null(Active("Popup_Rankup"));
		Assert.NotNull(Active("Popup_MaxScore"));
		Assert.Equal(best, FB.scores["me"].Score);
		Assert.Equal(2001, CryptPrefs.GetInt("GoldCount"));
		Assert.Equal("", game.Label("labelGetGoldBonus"));

		// Again from the results: a shorter run, below the best.
		Run("send Popup_MaxScore OnMaxScorePopupConfirmClick", "send Panel_Result OnGameStartButtonClick");
		EndRun(1, "touch Coin");
		Assert.InRange(score + score * 10 / 100, 1, best - 1);
		Run("wait 6");
		Assert.Null(Active("Popup_MaxScore"));
		Assert.Equal(best.ToString("#,0"), game.Label("labelHighScore"));
		Assert.Equal(best, CryptPrefs.GetInt("HighScore"));
		Assert.Equal(best, FB.scores["me"].Score);
		Assert.Equal(2002, CryptPrefs.GetInt("GoldCount"));
		Assert.Equal(2, CryptPrefs.GetInt("TotalRun"));
		Assert.Empty(game.Errors);
	}

	[Theory]
	[InlineData("OnMainButtonClick", "Panel_Main")]
	[InlineData("OnCharacterButtonClick", "Panel_Character")]
	[InlineData("OnShopButtonClick", "Panel_Shop")]
	[InlineData("OnGameStartButtonClick", "GameManager")]
	[InlineData("OnMissionButtonClick", "Popup_Mission")]
	[InlineData("OnGoldButtonClick", "Popup_Purchase")]
	public void EachButtonEndsTheCountAndGoesWhereItsNameSaysWithTheRunCountedOnce(string button, string opens)
	{
		OpenLobby();
		PlayRun(2, "touch Coin", "touch Coin");
		Run("wait 0.6", "send Panel_Result " + button, "wait 1");
		Assert.NotNull(Active(opens));
		Assert.False(ComData.isEndGame);
		Assert.Equal(2002, CryptPrefs.GetInt("GoldCount"));
		Assert.Equal(1, CryptPrefs.GetInt("TotalRun"));
		if (opens.StartsWith("Popup"))
		{
			// The results stay behind the popup, at their final figures, and count no more.
			Assert.Equal((score + score * 10 / 100).ToString("#,0"), game.Label("labelTotalScore"));
			Assert.Equal("0", game.Label("labelGetGold"));
			Run("wait 5");
			Assert.Null(Active("Popup_MaxScore"));
		}
		else Assert.Null(Active("Panel_Result"));
		Assert.Empty(game.Errors);
	}
}
