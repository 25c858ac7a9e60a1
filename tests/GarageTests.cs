/*
 * Drives the riders and bikes screens through the host's command runner: each test saves a balance
 * or ownership flags, starts the lobby, sends button messages in order, and reads labels, popups
 * and scene objects after each step. Where a test restarts the game on the same preference file,
 * its final checks read only the reloaded data, so they show what the screens saved and not only
 * what they displayed. The "wait" commands advance time so that a newly opened panel or scrolled
 * item is in place before the next message. The refusal tests check that balances and ownership
 * are unchanged.
 */
using UnityEngine;
using Xunit;

/// <summary>The riders and bikes screens: browse, buy, level up, upgrade, choose, and where their buttons go.</summary>
public class GarageTests : GameTest
{
	/// <summary>The lobby with the given saved balance, then the player's press of a lobby button.</summary>
	void Open(string lobbyButton, int gold, int stars)
	{
		// The balance is saved before the scene starts so that the lobby loads it, and the same
		// values are read back after a restart.
		CryptPrefs.SetInt("GoldCount", gold);
		CryptPrefs.SetInt("StarCount", stars);
		game.Start("UIMain");
		Run("wait 0.1", "send Panel_Main " + lobbyButton, "wait 0.1");
	}

	static MotoInfo Moto(int id) { return System.Array.Find(ComData.moto, m => m.motoID == id); }

	[Fact]
	public void RidersAreBrowsedBoughtLevelledAndChosen()
	{
		CryptPrefs.SetInt("Char2Chall", 1);    // Mina's best distance was run
		Open("OnMainCharacterButtonClick", 4000, 60);
		Assert.Equal("Jack", game.Label("labelCharName"));
		// Level 1 costs 5 stars; after the level-up the cost rises to 8, and the 60 starting stars
		// drop to 55.
		Assert.Equal("5", game.Label("labelLevelupCost"));
		Run("send Panel_Character OnClickLevelupButton");
		Assert.Equal("2", game.Label("labelCharLevel"));
		Assert.Equal("8", game.Label("labelLevelupCost"));
		Assert.Equal("55", game.Label("labelStar"));

		Run("send Panel_Character OnRightClick", "wait 0.1");
		Assert.Equal("Mina", game.Label("labelCharName"));
		// Buying for 3000 leaves 4000 − 3000 = 1000 gold, the figure checked again after the
		// restart.
		Assert.Equal("3000", game.Label("labelBuyCost"));
		Run("send Panel_Character OnBuyButtonClick");
		Assert.Equal("1000", game.Label("labelGold"));
		Assert.NotNull(GameObject.Find("OwnedLayout"));

		Run("send item2 OnClick", "wait 0.1");
		Assert.Equal("Rex", game.Label("labelCharName"));
		// Unlocking for 50 stars leaves 55 − 50 = 5 stars, which the restart confirms.
		Assert.Equal("50", game.Label("labelUnlockCost"));
		Run("send Panel_Character OnLockedBuyButtonClick", "send Panel_Character OnRelayButtonClick");
		Assert.Equal(PopupMessage.E_MSG0102, game.Label("labelMessage"));
		// Yes confirms the relay choice: after the restart the saved relay rider is 3, the rider
		// unlocked here.
		Run("send ButtonYes OnClick");
		Assert.Null(GameObject.Find("Popup_Message(Clone)"));

		// The left scroll returns to the rider bought above; choosing and riding saves character 2
		// as the selected one.
		Run("send Panel_Character OnLeftClick", "wait 0.1", "send Panel_Character OnSelectItem", "send Panel_Character OnRidingButtonClick");
		Assert.Equal("Mina", game.Label("labelCharName"));
		Assert.NotNull(GameObject.Find("SelectedLayout"));
		Assert.NotNull(GameObject.Find("m1001(Clone)"));    // Mina on the chosen bike
		Assert.Empty(game.Errors);

		Run("quit");
		// A new Game on the same preference file reloads what the screens saved, so the checks
		// below read stored values only.
		Restart().Start("UIMain");
		Assert.Equal(1000, ComData.user.goldCount);
		Assert.Equal(5, ComData.user.starCount);
		Assert.True(ComData.findCharWithID(2).isPossession() && ComData.findCharWithID(3).isPossession());
		Assert.Equal(2, ComData.findCharWithID(1).getLevel());
		Assert.Equal(100, ComData.findCharWithID(1).getExperience());
		Assert.Equal(2, ComData.selectedCharacter.charID);
		Assert.Equal(3, ComData.user.LoadRelayChar());
	}

	[Fact]
	public void BikesAreUpgradedBoughtByTypeAndChosen()
	{
		CryptPrefs.SetInt("Moto2Chall", 1);    // Street Cub's best distance was run
		Open("OnMainMotoButtonClick", 10000, 60);
		Assert.Equal("City Scooter", game.Label("labelMotoName"));
		Run("send Upgrade2 OnClick");
		// The second upgrade row costs 500; after it, the shown value is 12, the next cost is
		// 1000, and gold is 10000 − 500 = 9500.
		Assert.Equal("500", game.Label("labelUpgradeCost"));
		Run("send Panel_Moto OnUpgradeButtonClick");
		Assert.Equal("12", game.Label("labelCurrent2"));
		Assert.Equal("1000", game.Label("labelUpgradeCost"));
		Assert.Equal("9500", game.Label("labelGold"));

		Run("send Panel_Moto OnRightClick", "wait 0.1");
		Assert.Equal("Cargo Scooter", game.Label("labelMotoName"));
		Run("send Panel_Moto OnLockedBuyButtonClick", "send Panel_Moto OnSelectItem");
		// The star unlock takes 50 of the 60 stars, leaving 10.
		Assert.Equal("10", game.Label("labelStar"));
		Assert.NotNull(GameObject.Find("SelectedLayout"));

		Run("send TabUnderbone OnClick", "wait 0.1");
		// The tab filters to the other bike type, whose first entry has its challenge flag set, so
		// it is offered for gold.
		Assert.Equal("Street Cub", game.Label("labelMotoName"));
		Assert.Equal("4000", game.Label("labelBuyCost"));
		Run("send Panel_Moto OnBuyButtonClick");
		// 9500 − 4000 = 5500 gold, checked again after the restart.
		Assert.Equal("5500", game.Label("labelGold"));
		Assert.NotNull(GameObject.Find("OwnedLayout"));
		Assert.Empty(game.Errors);

		Run("quit");
		Restart().Start("UIMain");
		Assert.Equal(5500, ComData.user.goldCount);
		Assert.Equal(10, ComData.user.starCount);
		Assert.True(Moto(2).isPossession() && Moto(4).isPossession());
		// The upgrade made on bike 1's second row is stored under this key as level 1.
		Assert.Equal(1, CryptPrefs.GetInt("Moto1UPG_GOL"));
		// The bike selected after the star unlock is id 4, so the later gold purchase did not
		// change the selection.
		Assert.Equal(4, ComData.selectedMoto.motoID);
		// Two scooters owned: Kai's "own 2 scooters" is met, so he is offered for gold.
		Run("wait 0.1", "send Panel_Main OnMainCharacterButtonClick", "wait 0.1", "send item3 OnClick");
		Assert.Equal("5000", game.Label("labelBuyCost"));
	}

	[Fact]
	public void TheScreensButtonsGoWhereTheirNamesSay()
	{
		// This test never sets TutorialComplete, which is why the start button at the end opens
		// the tutorial scene.
		Open("OnMainCharacterButtonClick", 2000, 10);
		Run("send Panel_Character OnCharacterMotoButtonClick");
		Assert.NotNull(GameObject.Find("Panel_Moto(Clone)"));
		Assert.Null(GameObject.Find("Panel_Character(Clone)"));
		Run("send Panel_Moto OnMotoCharacterButtonClick");
		Assert.NotNull(GameObject.Find("Panel_Character(Clone)"));
		Run("send Panel_Character OnCharacterMainButtonClick");
		Assert.NotNull(GameObject.Find("Panel_Main(Clone)"));
		Run("send Panel_Main OnMainMotoButtonClick", "send Panel_Moto OnMotoMainButtonClick");
		Assert.NotNull(GameObject.Find("Panel_Main(Clone)"));
		Assert.Empty(game.Errors);

		Run("send Panel_Main OnMainCharacterButtonClick", "send Panel_Character OnCharacterShopButtonClick");
		Assert.NotNull(GameObject.Find("Panel_Shop(Clone)"));
		Assert.Null(GameObject.Find("Panel_Character(Clone)"));

		// Start: the run's scene, the tutorial until it has been played.
		Run("key Escape", "send Panel_Main OnMainMotoButtonClick", "send Panel_Moto OnMotoStartButtonClick");
		Assert.Equal("Tutorial", game.Scene);
	}

	[Fact]
	public void ShortFundsOpenTheMessagePopupWhoseYesLeadsToThePurchasePopupAndChargeNothing()
	{
		CryptPrefs.SetInt("Char2Chall", 1);
		// Three stars cannot pay the 5-star level-up, and 2000 gold cannot pay the 3000-gold
		// rider, so each press opens a message popup instead.
		Open("OnMainCharacterButtonClick", 2000, 3);
		Run("send Panel_Character OnClickLevelupButton");
		Assert.Equal(PopupMessage.E_MSG002, game.Label("labelMessage"));
		Run("send ButtonNo OnClick", "send Panel_Character OnRightClick", "wait 0.1", "send Panel_Character OnBuyButtonClick");
		Assert.Equal(PopupMessage.E_MSG004, game.Label("labelMessage"));
		Run("send ButtonNo OnClick", "send item2 OnClick", "send Panel_Character OnLockedBuyButtonClick");
		Assert.Equal(PopupMessage.E_MSG002, game.Label("labelMessage"));
		// Yes on the short-funds message closes it and opens the purchase popup; nothing is
		// charged, as the checks below show.
		Run("send ButtonYes OnClick");
		Assert.Null(GameObject.Find("Popup_Message(Clone)"));
		Assert.NotNull(GameObject.Find("Popup_Purchase(Clone)"));

		Run("send Panel_Character OnCharacterMotoButtonClick", "send Upgrade6 OnClick");
		// Gold is cut to 400 after the upgrade row is chosen, so the upgrade press meets short
		// funds.
		ComData.user.SaveGoldCount(400);
		Run("send Panel_Moto OnUpgradeButtonClick");
		Assert.Equal(PopupMessage.E_MSG004, game.Label("labelMessage"));
		Run("send ButtonNo OnClick", "send Panel_Moto OnRightClick", "wait 0.1", "send Panel_Moto OnLockedBuyButtonClick");
		Assert.Equal(PopupMessage.E_MSG002, game.Label("labelMessage"));

		Assert.Equal(400, ComData.user.goldCount);
		Assert.Equal(3, ComData.user.starCount);
		Assert.Equal(1, ComData.findCharWithID(1).getLevel());
		Assert.False(ComData.findCharWithID(2).isPossession() || ComData.findCharWithID(3).isPossession() || Moto(4).isPossession());
		// The upgrade key stays 0, so the refused upgrade saved no level.
		Assert.Equal(0, CryptPrefs.GetInt("Moto1UPG_BUR"));
	}

	[Fact]
	public void TheRelayRiderChosenOnTheRidersScreenIsTheOneTheNextRunUses()
	{
		CryptPrefs.SetInt("Char2Possess", 1);
		CryptPrefs.SetInt("Char3Possess", 1);
		// Relay rider 2 is saved here, so the later check for rider 3 on the bike shows that the
		// on-screen choice replaced the saved one.
		CryptPrefs.SetInt("RelayCharID", 2);    // Mina, as the shop's relay popup saves her
		CryptPrefs.SetInt("I102Count", 1);
		PlayerPrefs.SetInt("TutorialComplete", 1);
		Open("OnMainCharacterButtonClick", 2000, 10);
		Assert.Equal(2, ComData.relayCharacter.charID);
		Run("send item2 OnClick", "wait 0.1", "send Panel_Character OnRelayButtonClick", "send ButtonYes OnClick");
		Run("send Panel_Character OnCharacterStartButtonClick", "wait 1", "touch BlockKill", "wait 1.6", "send ButtonRelay OnClick");
		Assert.Equal(3, ComData.user.LoadRelayChar());
		// The rider model under the bike is c1003 and not c1002, matching the relay id saved on
		// the riders screen.
		Assert.NotNull(Player.transform.Find("m1001(Clone)/c1003(Clone)"));
		Assert.Null(Player.transform.Find("m1001(Clone)/c1002(Clone)"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void WhatTheScreenDoesNotOfferIsRefused()
	{
		Open("OnMainMotoButtonClick", 20000, 10);
		// Level 5 is the top of this row, so the screen shows no cost and the upgrade press below
		// changes nothing.
		ComData.selectedMoto.SaveUpgradeLevel(UpgradeType.SCORE, 5);
		Run("send Upgrade2 OnClick", "send Upgrade1 OnClick");
		Assert.Equal("", game.Label("labelUpgradeCost"));
		Run("send Panel_Moto OnUpgradeButtonClick");           // no row past the top level
		// The next bike's challenge flag is not set, so it cannot be bought, and an unowned bike
		// cannot be upgraded.
		Run("send Panel_Moto OnRightClick", "wait 0.1", "send Panel_Moto OnBuyButtonClick", "send Panel_Moto OnUpgradeButtonClick");    // challenge not met; not owned
		Assert.Equal(20000, ComData.user.goldCount);
		Assert.Equal(5, ComData.selectedMoto.getUpgradeLevel(UpgradeType.SCORE));
		Assert.False(Moto(4).isPossession());

		Run("send Panel_Moto OnMotoCharacterButtonClick", "wait 0.1", "send Panel_Character OnRightClick", "wait 0.1");
		// The next rider has no challenge flag and is not owned, so purchase, level-up and relay
		// are all refused and both balances stay as they were.
		Run("send Panel_Character OnBuyButtonClick", "send Panel_Character OnClickLevelupButton", "send Panel_Character OnRelayButtonClick", "send ButtonYes OnClick");
		Assert.Equal(20000, ComData.user.goldCount);
		Assert.Equal(10, ComData.user.starCount);
		Assert.False(ComData.findCharWithID(2).isPossession());
		Assert.Equal(0, ComData.user.LoadRelayChar());    // an unowned rider is not taken as the relay rider
		Assert.Empty(game.Errors);
	}
}
