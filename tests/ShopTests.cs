/*
 * Drives the lobby's shop through scripted messages and checks the screen labels, the saved counts
 * and the sub-mission counters. Each test starts from the default save, which holds 2000 gold.
 * Most tests open the shop with OpenShop and then send button handlers to Panel_Shop or its
 * popups. The cases cover buying an item, refusing a purchase, start items paid when a run begins,
 * exchanging stars for gold, store purchases, random boxes and choosing the relay rider. The relay
 * tests also restart the game and read the saved choice back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop: items, start items, gold for stars, random boxes and the relay rider.</summary>
public class ShopTests : GameTest
{
	/// <summary>
	/// Waits 0.1 s after the lobby loads before sending the click, so that Panel_Main is there to
	/// receive it.
	/// </summary>
	void OpenShop()
	{
		game.Start("UIMain");
		Run("wait 0.1", "send Panel_Main OnMainShopButtonClick");
	}

	[Fact]
	public void BuyingAnItemChargesItsPriceSavesItsCountAndCountsForTheSubMission()
	{
		OpenShop();
		Run("send Panel_Shop OnItemButton1Clicked");
		Assert.Equal("Helmet", game.Label("labelName"));
		Assert.Equal("300", game.Label("labelPrice"));

		Run("send Panel_Shop OnBuyButtonClick");
		// 2000 default gold minus the 300 price leaves 1700.
		Assert.Equal("1700", game.Label("labelGold"));
		Assert.Equal("1", game.Label("labelCount1"));
		Assert.Equal(1700, CryptPrefs.GetInt("GoldCount"));
		Assert.Equal(1, CryptPrefs.GetInt("I101Count"));
		// Sub mission 1: "Spend 500 gold" (goal 2) and "Buy 1 helmet" (goal 3).
		Assert.Equal(300, CryptPrefs.GetInt("Lv1SubMisComplete2"));
		Assert.Equal(1, CryptPrefs.GetInt("Lv1SubMisComplete3"));
		Assert.Equal("Buy 1 helmet", game.Label("labelDesc"));

		// Item 7 is paid from the star balance, since labelStar drops to 0. The gold-spent counter
		// below stays at 300, so star purchases do not count toward it.
		Run("send Panel_Shop OnItemButton7Clicked", "send Panel_Shop OnBuyButtonClick");
		Assert.Equal("0", game.Label("labelStar"));
		Assert.Equal("1", game.Label("labelCount7"));
		Assert.Equal(1, CryptPrefs.GetInt("I107Count"));
		Assert.Equal(300, CryptPrefs.GetInt("Lv1SubMisComplete2"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ShortOfMoneyOrAtTheItemsLimitNothingIsCharged()
	{
		// Both counts are already at their item's limit, so each buy below is refused without
		// charging anything and without a popup.
		CryptPrefs.SetInt("I101Count", 99);
		CryptPrefs.SetInt("I107Count", 1);
		OpenShop();
		Run("send Panel_Shop OnItemButton1Clicked", "send Panel_Shop OnBuyButtonClick");
		Run("send Panel_Shop OnItemButton7Clicked", "send Panel_Shop OnBuyButtonClick");
		Assert.Equal(99, CryptPrefs.GetInt("I101Count"));
		Assert.Equal(1, CryptPrefs.GetInt("I107Count"));
		Assert.Null(GameObject.Find("Popup_Message(Clone)"));

		// 150 gold is below the price of item 3. The same message comes up when start item 11 is
		// ticked, and that item stays unticked.
		ComData.user.SaveGoldCount(150);
		Run("send Panel_Shop OnItemButton3Clicked", "send Panel_Shop OnBuyButtonClick");
		Assert.Equal(PopupMessage.E_MSG004, game.Label("labelMessage"));
		Run("send ButtonNo OnClick", "send Panel_Shop OnItemButton11Clicked");
		Assert.Equal(PopupMessage.E_MSG004, game.Label("labelMessage"));
		Assert.Equal("Not Checked", game.Label("labelDescItemCount"));
		// Item 9 gets a different message, and answering Yes opens a view that shows the 10 stars
		// still held.
		Run("send ButtonNo OnClick", "send Panel_Shop OnItemButton9Clicked", "send Panel_Shop OnBuyButtonClick");
		Assert.Equal(PopupMessage.E_MSG002, game.Label("labelMessage"));
		Run("send ButtonYes OnClick");
		Assert.Equal("10", game.Label("labelStarCount"));

		// None of the refused purchases changed a balance, an item count or the gold-spent
		// counter.
		Assert.Equal(150, CryptPrefs.GetInt("GoldCount"));
		Assert.Equal(10, CryptPrefs.GetInt("StarCount"));
		Assert.Equal(0, CryptPrefs.GetInt("I103Count") + CryptPrefs.GetInt("I109Count"));
		Assert.Equal(0, CryptPrefs.GetInt("Lv1SubMisComplete2"));
	}

	[Fact]
	public void StartItemsToggleAndArePaidWhenARunStarts()
	{
		OpenShop();
		// Start items toggle on each click, so clicking item 12 twice leaves it unticked, and
		// ticking or buying one charges nothing yet.
		Run("send Panel_Shop OnItemButton11Clicked");
		Assert.Equal("Checked", game.Label("labelDescItemCount"));
		Run("send Panel_Shop OnItemButton12Clicked", "send Panel_Shop OnItemButton12Clicked");
		Assert.Equal("Not Checked", game.Label("labelDescItemCount"));
		Run("send Panel_Shop OnBuyButtonClick", "send Panel_Shop OnShopMainButtonClick");
		Assert.Equal("2000", game.Label("labelGold"));

		// The start button's message, checked before the frame ends and the run's scene loads.
		Host.Game.Find("Panel_Main").SendMessage("OnMainStartButtonClick", SendMessageOptions.RequireReceiver);
		Assert.Equal("Tutorial", Engine.pendingLevel);
		Assert.NotNull(Active("Popup_LoadGame"));
		// Only ticked item 11 is paid when the run starts: 2000 − 200 = 1800, and the 200 counts
		// as gold spent.
		Assert.Equal("1800", game.Label("labelGold"));
		Assert.Equal(1800, CryptPrefs.GetInt("GoldCount"));
		Assert.Equal(200, CryptPrefs.GetInt("Lv1SubMisComplete2"));
		Assert.True(Item(111).specialSelected);
		Assert.False(Item(112).specialSelected);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AStartItemNoLongerAffordableIsDroppedAndNotCountedAsSpent()
	{
		OpenShop();
		// With 350 gold, ticking item 11 costs nothing, then the helmet takes 300 and leaves 50.
		// That is less than item 11's 200 at start, so the item is unticked and not charged.
		ComData.user.SaveGoldCount(350);
		Run("send Panel_Shop OnItemButton11Clicked", "send Panel_Shop OnItemButton1Clicked", "send Panel_Shop OnBuyButtonClick");
		Host.Game.Find("Panel_Shop").SendMessage("OnShopStartButtonClick", SendMessageOptions.RequireReceiver);
		Assert.Equal("Tutorial", Engine.pendingLevel);
		Assert.Equal(50, CryptPrefs.GetInt("GoldCount"));
		Assert.False(Item(111).specialSelected);
		Assert.Equal(300, CryptPrefs.GetInt("Lv1SubMisComplete2"));
	}

	[Fact]
	public void StarsBuyGoldAndTheStoreCreditsStarsOnlyWhenItPays()
	{
		OpenShop();
		// The first gold pack trades the default stars for 1000 gold: 2000 + 1000 = 3000, with 0
		// stars left.
		Run("send Panel_Shop OnItemButton8Clicked", "send Popup_Purchase OnGoldBuy1Click");
		Assert.Equal("3000", game.Label("labelGoldCount"));
		Assert.Equal("0", game.Label("labelStarCount"));
		Assert.Equal("3000", game.Label("labelGold"));
		Assert.Equal(3000, CryptPrefs.GetInt("GoldCount"));
		Assert.Equal(0, CryptPrefs.GetInt("StarCount"));

		// With no stars left, a second exchange shows the other message and leaves gold unchanged.
		Run("send Popup_Purchase OnGoldBuy1Click");
		Assert.Equal(PopupMessage.E_MSG002, game.Label("labelMessage"));
		Assert.Equal(3000, CryptPrefs.GetInt("GoldCount"));

		Run("send ButtonNo OnClick", "send Popup_Purchase OnStarBuy1Click");
		// Buying stars only records a BuyItem call with the product id and adds no stars by
		// itself.
		Assert.Equal("BuyItem(golden_glove_slot1)", AndroidJavaObject.calls.Last());
		Assert.Equal(0, CryptPrefs.GetInt("StarCount"));
		// The scripted send form throws here and credits nothing.
		Assert.Throws<System.ArgumentException>(() => Run("send GameMain PurchaseOK golden_glove_slot1"));
		Assert.Equal(0, CryptPrefs.GetInt("StarCount"));
		// The store's answer, which the Java activity sends back when it has been paid.
		Host.Game.Find("GameMain").SendMessage("PurchaseOK", "golden_glove_slot1", SendMessageOptions.RequireReceiver);
		Assert.Equal("10", game.Label("labelStarCount"));
		Assert.Equal(10, CryptPrefs.GetInt("StarCount"));

		Run("send Popup_Purchase OnPurchasePopupConfirmClick");
		Assert.Null(GameObject.Find("Popup_Purchase(Clone)"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ABoughtRandomBoxOpensAndGivesItsDraw()
	{
		OpenShop();
		Run("send Panel_Shop OnItemButton6Clicked", "send Panel_Shop OnBuyButtonClick");
		Assert.Equal("1000", game.Label("labelGold"));
		Assert.Equal(0, CryptPrefs.GetInt("I106Count"));

		// Roll(1) falls in the first row of the box table, which pays gold: 1000 + 500 = 1500.
		// Opening the box does not add one to the owned count.
		UnityEngine.Random.generator = new Roll(1);
		Run("send Popup_RandomBox OnRandomBoxClick");
		Assert.Equal("500", game.Label("labelCount"));
		Assert.Equal(1500, CryptPrefs.GetInt("GoldCount"));
		Run("send ButtonRandomBoxClose OnClick");
		Assert.Null(GameObject.Find("Popup_RandomBox(Clone)"));
		Assert.Equal("1500", game.Label("labelGold"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void OwnedRandomBoxesOpenInTurnAndGiveEachKindOfReward()
	{
		// Five owned boxes make the lobby show the box popup once per box.
		CryptPrefs.SetInt("I106Count", 5);
		CryptPrefs.SetInt("Char1Exp", 250);
		game.Start("UIMain");
		Run("wait 0.1");
		// Rows of Table/RandomBox/106: to 300 gold, 450 stars, 650 exp, 900 item, 950 rider, 1000 bike.
		foreach (int roll in new[] { 301, 651, 901, 951, 451 })
		{
			Assert.NotNull(GameObject.Find("Popup_RandomBox(Clone)"));
			UnityEngine.Random.generator = new Roll(roll);
			Run("send Popup_RandomBox OnRandomBoxClick");
			// The last popup stays open, so labelCount still shows its 200 exp.
			if (roll != 451) Run("send ButtonRandomBoxClose OnClick");
		}
		Assert.Equal("200", game.Label("labelCount"));
		Assert.Equal(0, CryptPrefs.GetInt("I106Count"));
		// 10 default stars, plus 5 drawn, plus 1 from level 3, give 16.
		Assert.Equal(16, CryptPrefs.GetInt("StarCount"));
		Assert.Equal(1, CryptPrefs.GetInt("Char3Possess"));
		Assert.Equal(1, CryptPrefs.GetInt("Moto3Possess"));
		// 250 + 200 exp passes levels 2 (100) and 3 (300): a helmet and 200 gold, then a theme
		// skip, 300 gold and a star, on top of the 2 helmets and 5 stars drawn.
		Assert.Equal(450, CryptPrefs.GetInt("Char1Exp"));
		Assert.Equal(3, CryptPrefs.GetInt("Char1Level"));
		Assert.Equal(3, CryptPrefs.GetInt("I101Count"));
		Assert.Equal(1, CryptPrefs.GetInt("I103Count"));
		// 2000 + 200 + 300 from the two level-ups.
		Assert.Equal(2500, CryptPrefs.GetInt("GoldCount"));
		// Two rewards at level 2 plus three at level 3.
		Assert.Equal(5, PostManager.getPostData().Count(p => p.type == PostType.LEVELUP));
	}

	[Fact]
	public void TheRelayPopupChoosesAnotherOwnedRiderAndSavesIt()
	{
		CryptPrefs.SetInt("Char2Possess", 1);
		CryptPrefs.SetInt("Char3Possess", 1);
		OpenShop();
		// The popup lists only riders other than the current one, in slots 1 and 2, so there is no
		// slot 3.
		Run("send Panel_Shop OnItemButton2Clicked");
		// Mina and Rex (Jack rides); with no choice saved yet the last one is taken.
		Assert.NotNull(GameObject.Find("charImage2"));
		Assert.Null(GameObject.Find("charImage3"));
		Assert.NotNull(GameObject.Find("selectIcon2"));
		Assert.Equal(3, CryptPrefs.GetInt("RelayCharID"));

		// Slot 3 is empty, so its click is ignored and slot 1 stays selected. Slot 1 holds rider
		// 2, which is saved when the popup closes.
		Run("send Popup_SelectRelay OnChar1Clicked", "send Popup_SelectRelay OnChar3Clicked");
		Assert.NotNull(GameObject.Find("selectIcon1"));
		Assert.Null(GameObject.Find("selectIcon2"));
		Run("send Popup_SelectRelay OnCloseButtonClick");
		Assert.Null(GameObject.Find("Popup_SelectRelay(Clone)"));
		Assert.Equal(2, CryptPrefs.GetInt("RelayCharID"));

		// The choice is read back from the save after a restart.
		Restart().Start("UIMain");
		Assert.Equal(2, ComData.relayCharacter.charID);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void WithNoOtherRiderTheRelayPopupSavesNothing()
	{
		OpenShop();
		// With no other rider owned, the popup is empty, the click selects nothing and closing it
		// saves no ID.
		Run("send Panel_Shop OnItemButton2Clicked", "send Popup_SelectRelay OnChar1Clicked");
		Assert.Null(GameObject.Find("charImage1"));
		Assert.Null(GameObject.Find("selectIcon1"));
		Run("send Popup_SelectRelay OnCloseButtonClick");
		Assert.Equal(0, CryptPrefs.GetInt("RelayCharID"));
		Assert.Null(ComData.relayCharacter);
	}
}
