using UnityEngine;
using Xunit;

/// <summary>The lobby's popups: settings, mailbox, ranking, records, missions and messages.</summary>
public class PopupTests : GameTest
{
	/// <summary>
	/// Every test opens the lobby this way, giving it 0.1 s of simulated time before any label is
	/// read.
	/// </summary>
	void Lobby()
	{
		game.Start("UIMain");
		game.Wait(0.1f);
	}


	/// <summary>The text of a row's label: row `index` (item1, item2, ...) under the list root.</summary>
	static string Row(string root, int index, string label)
	{
		// Rows are children named item1, item2 and so on. A missing row makes `Find` return null,
		// and `GetComponent` then throws.
		return Active(root).transform.Find("item" + index + "/" + label).GetComponent<UILabel>().text;
	}

	static bool Checked(string box) { return Active(box).GetComponent<UICheckbox>().isChecked; }

	/// <summary>
	/// The lobby's music is the AudioSource on the GameMain object.
	/// </summary>
	static bool MusicPlaying { get { return Active("GameMain").GetComponent<AudioSource>().isPlaying; } }

	/// <summary>
	/// In the LEVELUP post at 582, value2 3 shows up in the row's text as LV.3.
	/// </summary>
	static PostData Post(PostType type, int value1, int value2, PostItemType itemType, int itemID, int count)
	{
		return new PostData { type = type, value1 = value1, value2 = value2, itemType = itemType, itemID = itemID, itemCount = count };
	}

	[Fact]
	public void SettingsTurnTheSoundOffAndOnAndTheLobbyMusicFollows()
	{
		Lobby();
		Assert.True(MusicPlaying);
		Run("send GameMain OnClickSetting");
		Assert.True(Checked("SoundBGM"));
		// While the settings popup is open, Panel3D is hidden. It comes back when the popup closes
		// at 538.
		Assert.Null(Active("Panel3D"));

		Run("send SoundBGM OnClick", "send SoundEffect OnClick", "send Popup_Setting OnClose");
		Assert.False(MusicPlaying);
		// The default of 1 means a missing key would fail this check, so the toggle must have
		// written 0. The default of 0 at 548 proves the same way that 1 was written.
		Assert.Equal(0, PlayerPrefs.GetInt("soundBGM", 1));
		Assert.False(ComData.soundEffect);
		Assert.Null(Active("Popup_Setting"));
		Assert.NotNull(Active("Panel3D"));

		// After the restart, the music stays off and both checkboxes load unchecked, so both sound
		// choices are saved.
		Restart();
		Lobby();
		Assert.False(MusicPlaying);
		Run("send GameMain OnClickSetting");
		Assert.False(Checked("SoundBGM"));
		Assert.False(Checked("SoundEffect"));
		Run("send SoundBGM OnClick");
		Assert.True(MusicPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("soundBGM", 0));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void SettingsOpenTheSupportMail()
	{
		Lobby();
		Run("send GameMain OnClickSetting", "send Popup_Setting OnInquire");
		// `Engine.lastOpenedURL` records what the inquiry button opened. It must be the support
		// mail link.
		Assert.Equal("mailto:support@studio.example", Engine.lastOpenedURL);
	}

	[Fact]
	public void SettingsFacebookButtonLogsOutOnlyWhenLoggedIn()
	{
		Lobby();
		// When logged out, the Facebook button logs nothing in and the login button stays visible.
		// After the login at 568, the same button logs out and the ranking is hidden again.
		Run("send GameMain OnClickSetting", "send Popup_Setting OnFacebook");
		Assert.False(FB.IsLoggedIn);
		Assert.NotNull(Active("FBLogin"));

		Run("send Popup_Setting OnClose", "send Panel_Main OnFacebookLogin");
		Assert.NotNull(Active("RankingRoot"));
		Assert.Null(Active("FBLogin"));
		Run("send GameMain OnClickSetting", "send Popup_Setting OnFacebook");
		Assert.False(FB.IsLoggedIn);
		Assert.Null(Active("RankingRoot"));
		Assert.NotNull(Active("FBLogin"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void MailboxListsTheSavedPostsNewestFirst()
	{
		Lobby();
		PostManager.addPostData(Post(PostType.LEVELUP, 1, 3, PostItemType.GOLD, 0, 500));
		PostManager.addPostData(Post(PostType.DAYMISSION, 0, 0, PostItemType.ITEM, 103, 2));

		// The posts are read back after a restart, so they come from storage.
		Restart();
		Lobby();
		Run("send GameMain OnClickPost");
		Assert.Equal(2, Active("GridRoot").transform.childCount);
		// Newest first: the day-mission post, added second, is row 1. Its icon count is the item
		// count 2, while row 2 shows the 500 gold.
		Assert.Equal("Daily mission completed.\n Obtain complete compensation.", Row("GridRoot", 1, "labelContent"));
		Assert.Equal("2", Row("GridRoot", 1, "labelIconCount"));
		Assert.Equal("\"Jack\"Character is now LV.3\n Obtain complete compensation.", Row("GridRoot", 2, "labelContent"));
		Assert.Equal("500", Row("GridRoot", 2, "labelIconCount"));

		// Closing and opening again shows the same list, not a second copy of it.
		Run("send Popup_Post OnClose");
		Assert.Null(Active("Popup_Post"));
		Run("send GameMain OnClickPost");
		// Reopening the mailbox still gives 2 rows.
		Assert.Equal(2, Active("GridRoot").transform.childCount);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void MailboxKeepsAtMostFiftyPostsAndAnEmptyOneShowsNoRows()
	{
		Lobby();
		Run("send GameMain OnClickPost");
		Assert.Equal(0, Active("GridRoot").transform.childCount);
		Run("send Popup_Post OnClose");

		// 51 posts, each with count i. After the restart there are 50 rows. Row 1 holds the 51st
		// post and row 50 holds the second, so the oldest post, with count 1, is the one dropped.
		for (int i = 1; i <= 51; i++) PostManager.addPostData(Post(PostType.LEVELUP, 1, i, PostItemType.STAR, 0, i));
		Restart();
		Lobby();
		Run("send GameMain OnClickPost");
		Assert.Equal(50, Active("GridRoot").transform.childCount);
		Assert.Equal("51", Row("GridRoot", 1, "labelIconCount"));
		Assert.Equal("2", Row("GridRoot", 50, "labelIconCount"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void FacebookLoginShowsTheRankingWithThePlayersHighScore()
	{
		FB.AddFriend("f1", "Ann", 500);
		FB.AddFriend("f2", "Bob", 3000);
		Lobby();
		ComData.user.SaveHighScore(1200);
		Assert.Null(Active("RankingRoot"));

		Run("send Panel_Main OnFacebookLogin");
		Assert.Null(Active("FBLogin"));
		// The two friends and the player sort by score from highest to lowest: 3000, 1200, 500.
		// Ranks are numbered from 1, the player shows as "Me", and scores get thousands
		// separators.
		Assert.Equal(3, Active("RankingRoot").transform.childCount);
		Assert.Equal(new[] { "1", "Bob", "3,000" }, new[] { Row("RankingRoot", 1, "labelRanking"), Row("RankingRoot", 1, "labelName"), Row("RankingRoot", 1, "labelScore") });
		Assert.Equal(new[] { "2", "Me", "1,200" }, new[] { Row("RankingRoot", 2, "labelRanking"), Row("RankingRoot", 2, "labelName"), Row("RankingRoot", 2, "labelScore") });
		Assert.Equal(new[] { "3", "Ann", "500" }, new[] { Row("RankingRoot", 3, "labelRanking"), Row("RankingRoot", 3, "labelName"), Row("RankingRoot", 3, "labelScore") });
		// Logging in also posts the saved 1200 as the player's Facebook score.
		Assert.Equal(1200, FB.scores["me"].Score);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AHigherFacebookScoreIsSavedAndInvitesGoOnlyWhenLoggedIn()
	{
		FB.AddFriend("me", "Me", 5000);
		Lobby();
		// Before login, the invite sends nothing. After login, one invite goes out at 650.
		Run("send GameMain OnClickInvite");
		Assert.Equal(0, FB.invitesSent);

		Run("send Panel_Main OnFacebookLogin");
		// The Facebook score of 5000 for "me" is written to the saved HighScore and shown in the
		// ranking.
		Assert.Equal(5000, CryptPrefs.GetInt("HighScore", 0));
		Assert.Equal("5,000", Row("RankingRoot", 1, "labelScore"));
		Run("send GameMain OnClickInvite");
		Assert.Equal(1, FB.invitesSent);
	}

	[Fact]
	public void RecordPopupShowsTheSavedBests()
	{
		Lobby();
		ComData.user.SaveHighScore(1234567);
		ComData.user.SaveHighDistance(2500);
		ComData.user.SaveTotalRun(12);
		ComData.user.SaveTotalRunTime(7384);

		Run("send Panel_Main OnRecordButtonClick");
		Assert.Equal("1,234,567", game.Label("labelHighScore"));
		Assert.Equal("2,500m", game.Label("labelHighDistance"));
		Assert.Equal("12", game.Label("labelTotalRun"));
		// 7384 s is 2 h (7200 s) plus 184 s, which is 3 min and 4 s. The label shows "2Hour 3Min"
		// and drops the seconds.
		Assert.Equal("2Hour 3Min", game.Label("labelTotalTime"));
		Assert.Null(Active("Panel3D"));

		Run("send Popup_Record OnRecordPopupConfirmClick");
		Assert.Null(Active("Popup_Record"));
		Assert.NotNull(Active("Panel3D"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void MissionPopupOpensOnTheDayTabAndItsTabsSwitchTheView()
	{
		Lobby();
		Run("send Panel_Main OnMissionButtonClick", "wait 0.1");
		Assert.True(Checked("TabDayMission"));
		Assert.Null(Active("SubMission"));
		DayMissionItem today = ComData.dayMissionInfo.todayMissionItem;
		Assert.Equal(today.rewardItem.itemNameKor, game.Label("rewardName"));
		Assert.StartsWith("[Remain: ", game.Label("remainTime"));
		string word = "";
		// The six icons' texture names, joined in order, must equal the day's fullName.
		for (int i = 1; i <= 6; i++) word += Active("DayMission").transform.Find("icon" + i).GetComponent<UITexture>().mainTexture.name;
		Assert.Equal(today.fullName, word);

		Run("send TabSubMission OnClick");
		Assert.False(Checked("TabDayMission"));
		Assert.Null(Active("DayMission"));
		Assert.Equal("1", game.Label("labelCurrentLevel"));
		Assert.Equal(ComData.subMissionTable.currentMission.getMisstionExplain1(), game.Label("mission1Desc"));
		Assert.Equal("0 / 500", game.Label("mission1ProgressLabel"));

		Run("send TabDeliveryMission OnClick");
		Assert.NotNull(Active("DeliveryMission"));
		Assert.Null(Active("SubMission"));

		Run("send Popup_Mission OnMissionPopupConfirmClick");
		Assert.Null(Active("Popup_Mission"));
		// After a close, the popup opens on the day tab again, even though the delivery tab was
		// the last one chosen.
		Run("send Panel_Main OnMissionButtonClick");
		Assert.NotNull(Active("DayMission"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AMessageOverAPopupClosesAloneAndItsButtonsAreSetAnew()
	{
		Lobby();
		Run("key Escape");
		Assert.NotNull(Active("ButtonExit"));
		// The first Escape shows the quit message with ButtonExit, and the second closes it. This
		// leaves the shared message set up for quitting before the purchase reuses it.
		Run("key Escape");
		ComData.user.SaveGoldCount(100);

		Run("send Panel_Main OnMissionButtonClick", "send TabSubMission OnClick", "send mission1BuyButton OnClick");
		Assert.Equal(PopupMessage.E_MSG004, game.Label("labelMessage"));
		// The reused message hides the exit and cancel buttons. It places No at x -116 and Yes at
		// 116, and points Yes at GameMain's OnBuyGoldClick.
		Assert.Null(Active("ButtonExit"));
		Assert.Null(Active("ButtonCancel"));
		Assert.Equal(-116, Active("ButtonNo").transform.localPosition.x);
		UIButtonMessage yes = Active("ButtonYes").GetComponent<UIButtonMessage>();
		Assert.Equal(116, yes.transform.localPosition.x);
		Assert.Equal(Active("GameMain"), yes.target);
		Assert.Equal("OnBuyGoldClick", yes.functionName);

		// No closes only the message. The mission popup stays open with Panel3D still hidden, and
		// the gold and goal progress are unchanged.
		Run("send ButtonNo OnClick");
		Assert.Null(Active("Popup_Message"));
		Assert.NotNull(Active("Popup_Mission"));
		Assert.Null(Active("Panel3D"));
		Assert.Equal(100, ComData.user.goldCount);
		Assert.Equal("0 / 500", game.Label("mission1ProgressLabel"));
		Assert.Empty(game.Errors);
	}
}
