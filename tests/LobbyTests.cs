/*
 * Drives the game from its start through the lobby and checks what the player sees there. The
 * `game` harness starts a scene, advances simulated time and reads label text. `Restart` shows
 * which values are saved across a new start. Escape, sent with `Run`, opens the quit message and
 * also backs out of other views.
 */
using UnityEngine;
using Xunit;

/// <summary>The start: Intro, then the lobby with the tables and saved progress.</summary>
public class LobbyTests : GameTest
{
	[Fact]
	public void IntroShowsItsPanelsThenLoadsTheLobby()
	{
		game.Start();
		Assert.NotNull(GameObject.Find("panelCompany"));
		// At 1.1 s the Intro scene is still showing. By 1.3 s UIMain has loaded, so the switch to
		// the lobby falls between those two waits.
		game.Wait(1.1f);
		Assert.Equal("Intro", game.Scene);
		game.Wait(0.2f);
		Assert.Equal("UIMain", game.Scene);
	}

	[Fact]
	public void FirstStartGivesTheStartValuesAndTheLobbyShowsThem()
	{
		game.Start("UIMain");
		game.Wait(0.1f);
		Assert.Equal("2000", game.Label("labelGold"));
		Assert.Equal("10", game.Label("labelStar"));
		Assert.Equal(ComData.findCharWithID(1).charNameKOR, game.Label("labelCharName"));
		Assert.Equal(ComData.selectedMoto.motoNameKOR, game.Label("labelMotoName"));
		Assert.True(ComData.selectedCharacter.isPossession());

		ComData.user.SaveGoldCount(1234);
		// The gold saved before `Restart` must come back after the new start. Selected character 1
		// must also survive, not only what was shown on screen.
		Restart().Start("UIMain");
		game.Wait(0.1f);
		Assert.Equal("1234", game.Label("labelGold"));
		Assert.Equal(1, ComData.user.LoadCharSelected());
	}

	[Fact]
	public void EscapeOnTheLobbyAsksToQuit()
	{
		game.Start("UIMain");
		Run("wait 0.1", "key Escape");
		Assert.Equal(PopupMessage.E_MSG010, game.Label("labelMessage"));
		Run("send ButtonCancel OnClick");
		Assert.Null(GameObject.Find("Popup_Message(Clone)"));
		// From the shop view, Escape returns to the main view instead of raising the quit message.
		Run("send Panel_Main OnMainShopButtonClick", "wait 0.1", "key Escape");
		Assert.True(uiMainController.mainController.mainView.activeSelf);

		// A second Escape on the main view brings the quit message back, and its exit button sets
		// `game.Quit`.
		Run("key Escape", "send ButtonExit OnClick");
		Assert.True(game.Quit);
	}
}
