using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The missions: sub mission levels, the day's word and the hour's delivery, in the lobby, in the run and at the results.</summary>
public class MissionTests : GameTest
{
	static MissionManager Missions { get { return GameObject.Find("MissionManager").GetComponent<MissionManager>(); } }

	void StartRun()
	{
		Run("send Panel_Main OnMainStartButtonClick");
		Assert.Equal("MainGame", game.Scene);
	}

	/// <summary>A crash into a front block; the run ends 1.5 s later and the lobby opens with the results.</summary>
	void EndRun()
	{
		Run("touch BlockKill", "wait 1.6");
		Assert.Equal("UIMain", game.Scene);
	}

	/// <summary>The nearest pickup of that mission ahead of the player, driving on until a road piece brings one.</summary>
	GameObject Ahead(string functionName)
	{
		for (int tries = 0; tries < 40; tries++)
		{
			float z = Player.transform.position.z;
			GameObject found = UnityEngine.Object.FindObjectsOfType(typeof(PickupMission)).Cast<PickupMission>()
				.Where(p => p.functionName == functionName && p.transform.position.z > z + 5)
				.OrderBy(p => p.transform.position.z).Select(p => p.gameObject).FirstOrDefault();
			if (found != null) return found;
			Run("wait 0.5");
		}
		throw new Xunit.Sdk.XunitException("no " + functionName + " pickup comes");
	}

	/// <summary>The text of the in-run notice's label once it shows (notices queue behind one another).</summary>
	string Notice(string label, float within)
	{
		for (float waited = 0; Active(label) == null; waited += 0.1f)
		{
			if (waited > within) throw new Xunit.Sdk.XunitException("no notice " + label);
			Run("wait 0.1");
		}
		return game.Label(label);
	}

	/// <summary>The pickups of that mission on the road.</summary>
	static int OnTheRoad(string functionName)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(PickupMission)).Cast<PickupMission>().Count(p => p.functionName == functionName);
	}

	/// <summary>The player runs into the pickup (the spawn points name their copies by number, so it is named for the touch).</summary>
	void PickUp(GameObject pickup)
	{
		pickup.name = "Picked";
		Run("touch Picked");
	}

	/// <summary>The power-ups the road's pickup spawn points hold (copies of "PickupItemLists").</summary>
	static int PowerUpsOnTheRoad()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(jsPickupController)).Cast<jsPickupController>()
			.Sum(c => c.GetComponentsInChildren<Transform>().Count(t => t.GetComponent<Collider>() != null && t.GetComponent<PickupMission>() == null));
	}

	static System.Collections.Generic.List<PostData> Posts() { return PostManager.getPostData() ?? new System.Collections.Generic.List<PostData>(); }

	static int Count(int itemID) { return CryptPrefs.GetInt("I" + itemID + "Count"); }

	string[] Goals() { return new[] { game.Label("mission1Desc"), game.Label("mission2Desc"), game.Label("mission3Desc") }; }

	//---------------------------------------------------------------- sub missions

	[Fact]
	public void SubMissionGoalsAreBoughtInTheLobbyCountedInTheRunAndAFullLevelMovesOnWithItsRewardAtTheResults()
	{
		OpenLobby();
		Run("send Panel_Main OnMissionButtonClick", "send TabSubMission OnClick");
		Assert.Equal("1", game.Label("labelCurrentLevel"));
		Assert.Equal("6", game.Label("labelMaxLevel"));
		Assert.Equal("Run score +5%", game.Label("labelReward"));
		Assert.Equal(new[] { "Run 500m", "Spend 500 gold", "Buy 1 helmet" }, Goals());
		Assert.Equal("5", game.Label("mission3Cost"));
		Assert.NotNull(Active("mission3StarIcon"));
		Assert.Null(Active("mission3GoldIcon"));

		// Goal 2 for 200 gold, goal 3 for 5 stars.
		Run("send mission2BuyButton OnClick", "send mission3BuyButton OnClick");
		Assert.Equal("500 / 500", game.Label("mission2ProgressLabel"));
		Assert.NotNull(Active("mission2CompleteIcon"));
		Assert.Null(Active("mission2BuyButton"));
		Assert.Equal("1 / 1", game.Label("mission3ProgressLabel"));
		Assert.Equal("1800", game.Label("labelGold"));
		Assert.Equal("5", game.Label("labelStar"));
		Assert.Equal((1800, 5), (CryptPrefs.GetInt("GoldCount"), CryptPrefs.GetInt("StarCount")));
		Assert.Equal((500, 1), (CryptPrefs.GetInt("Lv1SubMisComplete2"), CryptPrefs.GetInt("Lv1SubMisComplete3")));
		Assert.Equal("0 / 500", game.Label("mission1ProgressLabel"));

		// The run: nothing to show short of 500 m, then the goal's notice, then the level's.
		Run("send Popup_Mission OnMissionPopupConfirmClick");
		StartRun();
		Run("wait 12");
		Assert.InRange(ComData.drivedDistance, 400, 499);
		Assert.Null(Active("MissionNoticeUI"));
		Assert.Equal(0, CryptPrefs.GetInt("Lv1SubMisComplete1"));
		Run("wait 1.5");
		Assert.Equal("Run 500m", game.Label("labelMissionTitle"));
		Assert.Equal("Mission Complete", game.Label("labelMissionSubTitle"));
		Assert.Equal(500, CryptPrefs.GetInt("Lv1SubMisComplete1"));
		Assert.Equal(2, CryptPrefs.GetInt("CurrentSubMission"));
		Run("wait 4");
		Assert.Equal("Mission Set Complete", game.Label("labelMissionComplete"));
		Assert.Null(Active("labelMissionTitle"));

		// Level 2's goals count from here on.
		Assert.Equal("Collect 200 gold", Missions.GetSubMissionInfo(1).missionExplain);
		Run("touch Coin", "key DownArrow");
		Assert.Equal(1, Missions.GetSubMissionInfo(1).completeValue);
		Assert.Equal(1, Missions.GetSubMissionInfo(2).completeValue);

		// The results show the finished level's reward; the mission popup then shows level 2 as saved.
		EndRun();
		Run("wait 0.5");
		Assert.Equal("Run score +5%", game.Label("labelSubMissionReward"));
		Run("send ButtonSubMissionCompleteClose OnClick", "wait 5");
		Assert.Null(Active("Popup_SubmissionComplete"));
		Assert.Equal("+15%", game.Label("labelRunScoreBonus"));
		Run("send Panel_Result OnMissionButtonClick", "wait 0.6", "send TabSubMission OnClick");
		Assert.Equal("2", game.Label("labelCurrentLevel"));
		Assert.Equal(new[] { "Collect 200 gold", "Slide 10 times", "Log in to Facebook" }, Goals());
		Assert.Equal("0 / 200", game.Label("mission1ProgressLabel"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ARunScoreGoalCountsTheWholeScoreTheRideAdds()
	{
		CryptPrefs.SetInt("CurrentSubMission", 3);
		OpenLobby();
		StartRun();
		Run("wait 3");
		Assert.Equal("Score 20000 run points", Missions.GetSubMissionInfo(1).missionExplain);
		Assert.Equal(ComData.drivedScore, Missions.GetSubMissionInfo(1).completeValue);
	}

	[Fact]
	public void HelmetPowerUpAndCarBumpGoalsCountTheirOwnActionsAndTheirNoticesWaitTheirTurn()
	{
		// Level 5: use 1 helmet, pick up 1 magnet, bump into 1 car.
		CryptPrefs.SetInt("CurrentSubMission", 5);
		CryptPrefs.SetInt("I101Count", 1);
		OpenLobby();
		StartRun();
		Run("wait 0.5", "button DoubleTap", "wait 0.1");
		Assert.Equal(0, Count(101));
		Assert.Equal(1, CryptPrefs.GetInt("Lv5SubMisComplete1"));
		Assert.Equal("Use 1 helmet", game.Label("labelMissionTitle"));

		// The magnet's notice waits for the helmet's to go.
		Run("touch Magnet");
		Assert.Equal(1, CryptPrefs.GetInt("Lv5SubMisComplete2"));
		Assert.Equal("Use 1 helmet", game.Label("labelMissionTitle"));
		Run("wait 4");
		Assert.Equal("Pick up 1 magnet", game.Label("labelMissionTitle"));

		// A side block counts for nothing; a car's side does.
		Run("touch BlockLeft");
		Assert.Equal(0, Missions.GetSubMissionInfo(3).completeValue);
		Run("wait 6", "touch CarLeft");
		Assert.Equal(1, CryptPrefs.GetInt("Lv5SubMisComplete3"));
		Assert.Equal(6, CryptPrefs.GetInt("CurrentSubMission"));
		Assert.Equal("Bump into 1 car", game.Label("labelMissionTitle"));
		Run("wait 4");
		Assert.Equal("Mission Set Complete", game.Label("labelMissionComplete"));
		Assert.Equal("Run 500m without sliding", Missions.GetSubMissionInfo(1).missionExplain);
		Assert.Equal(STATE.RUNNING, GameManager.state);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AWithoutGoalStartsOverOnWhatItForbidsAndProgressShortOfAGoalIsNotKept()
	{
		// Level 6: run 500 m without sliding, 400 m without gold, pick up a shield.
		CryptPrefs.SetInt("CurrentSubMission", 6);
		OpenLobby();
		StartRun();
		Run("wait 4");
		int driven = Missions.GetSubMissionInfo(1).completeValue;
		Assert.InRange(driven, 140, 170);
		Assert.Equal(driven, Missions.GetSubMissionInfo(2).completeValue);
		Run("key DownArrow");
		Assert.InRange(Missions.GetSubMissionInfo(1).completeValue, 0, 5);
		Assert.InRange(Missions.GetSubMissionInfo(2).completeValue, driven, driven + 5);
		Run("wait 1", "touch Coin");
		Assert.InRange(Missions.GetSubMissionInfo(2).completeValue, 0, 5);
		Assert.InRange(Missions.GetSubMissionInfo(1).completeValue, 30, 50);

		// 400 m after the coin the gold goal is met; the sliding one is not, and keeps nothing.
		Run("wait 10.5");
		Assert.Equal(400, CryptPrefs.GetInt("Lv6SubMisComplete2"));
		Assert.Equal("Run 400m without gold", game.Label("labelMissionTitle"));
		Assert.InRange(Missions.GetSubMissionInfo(1).completeValue, 430, 480);
		EndRun();
		Assert.Equal(0, CryptPrefs.GetInt("Lv6SubMisComplete1"));
		Assert.Equal(6, CryptPrefs.GetInt("CurrentSubMission"));

		// The next run starts the sliding goal from nothing and keeps the met one.
		Run("send Panel_Result OnGameStartButtonClick", "wait 0.1");
		Assert.Equal("MainGame", game.Scene);
		Assert.Equal(0, Missions.GetSubMissionInfo(1).completeValue);
		Assert.Equal(400, Missions.GetSubMissionInfo(2).completeValue);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void BuyingAGoalShortOfStarsChargesNothingAndBuyingTheLastOneShowsTheLevelsRewardAndTheNextLevel()
	{
		CryptPrefs.SetInt("Lv1SubMisComplete1", 500);
		CryptPrefs.SetInt("Lv1SubMisComplete2", 500);
		CryptPrefs.SetInt("StarCount", 4);
		OpenLobby();
		Run("send Panel_Main OnMissionButtonClick", "send TabSubMission OnClick", "send mission3BuyButton OnClick");
		Assert.Equal(PopupMessage.E_MSG002, game.Label("labelMessage"));
		Assert.Equal("OnBuyStarClick", Active("ButtonYes").GetComponent<UIButtonMessage>().functionName);
		Run("send ButtonNo OnClick");
		Assert.Equal(4, CryptPrefs.GetInt("StarCount"));
		Assert.Equal(0, CryptPrefs.GetInt("Lv1SubMisComplete3"));
		Assert.Equal("0 / 1", game.Label("mission3ProgressLabel"));

		ComData.user.SaveStarCount(10);
		Run("send mission3BuyButton OnClick");
		Assert.Equal(5, CryptPrefs.GetInt("StarCount"));
		Assert.Equal(2, CryptPrefs.GetInt("CurrentSubMission"));
		Assert.Null(Active("Popup_Mission"));
		Assert.Equal("Run score +5%", game.Label("labelSubMissionReward"));
		Run("send ButtonSubMissionCompleteClose OnClick");
		Assert.Null(Active("Popup_SubmissionComplete"));
		Run("send Panel_Main OnMissionButtonClick", "send TabSubMission OnClick");
		Assert.Equal("2", game.Label("labelCurrentLevel"));
		Assert.Equal("Collect 200 gold", game.Label("mission1Desc"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void GoldSpentOnStartItemsCanFinishALevelWhosePopupComesBeforeTheRace()
	{
		// Level 1 with 300 of the 500 gold spent and the other goals met; the dash booster costs 200.
		CryptPrefs.SetInt("Lv1SubMisComplete1", 500);
		CryptPrefs.SetInt("Lv1SubMisComplete2", 300);
		CryptPrefs.SetInt("Lv1SubMisComplete3", 1);
		OpenLobby();
		Item(111).specialSelected = true;
		Run("send Panel_Main OnMainStartButtonClick");
		Assert.Equal("UIMain", game.Scene);
		Assert.Equal(1800, CryptPrefs.GetInt("GoldCount"));
		// The goal met floats up, as a purchase in the shop shows it.
		Assert.Equal(ComData.subMissionTable.getSubMissonItem(1).getMisstionExplain2(), game.Label("labelDesc"));
		Assert.Equal(2, CryptPrefs.GetInt("CurrentSubMission"));
		Assert.Equal("Run score +5%", game.Label("labelSubMissionReward"));
		Run("send ButtonSubMissionCompleteClose OnClick");
		Assert.Equal("MainGame", game.Scene);
		Assert.Empty(game.Errors);
	}

	//---------------------------------------------------------------- day mission

	[Fact]
	public void TheDaysWordIsPickedUpLetterByLetterAndItsRewardComesWithTheResults()
	{
		OpenLobby();
		DayMissionItem today = ComData.dayMissionInfo.todayMissionItem;
		int[] fonts = { today.fontType1, today.fontType2, today.fontType3, today.fontType4, today.fontType5, today.fontType6 };
		int owned = today.rewardItem.count;
		StartRun();
		Run("wait 0.5");
		Assert.NotEqual(0, OnTheRoad("MissionDay"));
		Assert.Equal(0, PowerUpsOnTheRoad());
		for (int i = 1; i <= 6; i++)
		{
			PickUp(Ahead("MissionDay"));
			Assert.Equal(i, CryptPrefs.GetInt("DayMissionComplete"));
			for (int k = 1; k <= 6; k++)
			{
				UISprite letter = Active("dayMissionChar0" + k).GetComponent<UISprite>();
				Assert.Equal("08_1DayMission_Font_alphabet_" + fonts[k - 1].ToString("00"), letter.spriteName);
				Assert.Equal(k <= i, letter.color.Equals(Color.white));
			}
		}
		// The strip hides, then the notice; the road's next pieces carry power-ups instead of letters.
		Run("wait 2.1");
		Assert.Null(Active("DayMissionUI"));
		Assert.Equal("Day Mission Complete", game.Label("labelMissionComplete"));
		Run("wait 6");
		Assert.NotEqual(0, PowerUpsOnTheRoad());

		EndRun();
		Assert.Equal(owned + today.rewardItemQuantity, Count(today.rewardItem.itemID));
		PostData post = Posts().Single();
		Assert.Equal((PostType.DAYMISSION, PostItemType.ITEM, today.rewardItem.itemID, today.rewardItemQuantity), (post.type, post.itemType, post.itemID, post.itemCount));
		Run("wait 0.5");
		Assert.NotNull(Active("titleDayMission"));
		Assert.Null(Active("titleDeliveryMission"));
		Assert.Equal("x" + today.rewardItemQuantity, game.Label("labelMissionItem"));
		Run("send ButtonMissionCompleteClose OnClick", "wait 5");
		Assert.Null(Active("Popup_MissionComplete"));
		Run("send Panel_Result OnMissionButtonClick", "wait 0.6");
		Assert.NotNull(Active("labelComplete"));
		Assert.Null(Active("icon1"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheDaysProgressAndRewardSurviveARestartAnotherDayStartsAfreshAndADoneWordLeavesTheRoadToPowerUps()
	{
		// Three letters found today, the reward drawn as slot 2.
		DateTime now = DateTime.Now;
		CryptPrefs.SetInt("DayMissionMonth", now.Month);
		CryptPrefs.SetInt("DayMissionDay", now.Day);
		CryptPrefs.SetInt("DayMissionComplete", 3);
		CryptPrefs.SetInt("DayMissionReward", 2);
		OpenLobby();
		DayMissionItem today = ComData.dayMissionInfo.todayMissionItem;
		Assert.Equal(today.itemID2, today.rewardItem.itemID);
		StartRun();
		PickUp(Ahead("MissionDay"));
		Assert.Equal(4, CryptPrefs.GetInt("DayMissionComplete"));
		Assert.True(Active("dayMissionChar04").GetComponent<UISprite>().color.Equals(Color.white));
		Assert.False(Active("dayMissionChar05").GetComponent<UISprite>().color.Equals(Color.white));
		EndRun();
		Assert.Empty(Posts());
		Assert.Equal(0, Count(today.itemID2));

		// The stored day is another one: its progress goes, today's word starts at its first letter.
		CryptPrefs.SetInt("DayMissionMonth", now.Month % 12 + 1);
		Restart();
		OpenLobby();
		Assert.Equal(0, CryptPrefs.GetInt("DayMissionComplete"));
		Assert.Equal(now.Month, CryptPrefs.GetInt("DayMissionMonth"));

		// Done today: no letters on the road, power-ups from the first piece, no second reward.
		CryptPrefs.SetInt("DayMissionComplete", 6);
		Restart();
		OpenLobby();
		StartRun();
		Run("wait 0.5");
		Assert.Equal(0, OnTheRoad("MissionDay"));
		Assert.NotEqual(0, PowerUpsOnTheRoad());
		EndRun();
		Run("wait 6");
		Assert.Null(Active("Popup_MissionComplete"));
		Assert.Empty(Posts());
		Assert.Empty(game.Errors);
	}

	//---------------------------------------------------------------- delivery mission

	[Fact]
	public void TheHoursDeliveryIsShownCountedInTheRunAndRewardedWithItsItemAndAPost()
	{
		OpenLobby();
		DeliveryMissionItem order = ComData.deliveryMissionInfo.currentMissionItem;
		Assert.NotNull(order);
		int owned = order.rewardItem.count;
		Run("send Panel_Main OnMissionButtonClick", "send TabDeliveryMission OnClick", "wait 0.1");
		for (int i = 1; i <= 6; i++)
		{
			GameObject icon = Active("DeliveryMission").transform.Find("icon" + i).gameObject;
			Assert.Equal(i <= order.deliveryCount, icon.activeSelf);
			if (i <= order.deliveryCount) Assert.Equal(order.deliveryType.ToString(), icon.GetComponent<UITexture>().mainTexture.name);
		}
		Assert.Equal(order.rewardItem.itemNameKor, game.Label("rewardName"));
		Assert.StartsWith("[Remain: ", game.Label("remainTime"));
		Assert.Null(Active("labelComplete"));

		Run("send Popup_Mission OnMissionPopupConfirmClick");
		StartRun();
		PickUp(Ahead("MissionDelivery"));
		Assert.Equal("배달미션 1 개 완료", game.Label("labelMissionTitle"));
		Assert.Equal("총 배달미션 " + order.deliveryCount + " 개", game.Label("labelMissionSubTitle"));
		for (int i = 2; i <= order.deliveryCount; i++) PickUp(Ahead("MissionDelivery"));
		Assert.True(ComData.deliveryMissionInfo.nowComplete);
		Assert.Equal("배달미션 완료", Notice("labelMissionComplete", 4 * order.deliveryCount));

		EndRun();
		Assert.Equal(1, CryptPrefs.GetInt("DeliveryMissionComplete"));
		Assert.Equal(owned + order.itemQuantity, Count(order.itemID));
		PostData post = Posts().Single();
		Assert.Equal((PostType.DELIVERYMISSION, PostItemType.ITEM, order.itemID, order.itemQuantity), (post.type, post.itemType, post.itemID, post.itemCount));
		Run("wait 0.5");
		Assert.NotNull(Active("titleDeliveryMission"));
		Assert.NotNull(Active("labelDeliveryMission"));
		Assert.Null(Active("titleDayMission"));
		Assert.Equal("x" + order.itemQuantity, game.Label("labelMissionItem"));
		Run("send ButtonMissionCompleteClose OnClick", "wait 5");
		Assert.Null(Active("Popup_MissionComplete"));
		Run("send Panel_Result OnMissionButtonClick", "wait 0.6", "send TabDeliveryMission OnClick");
		Assert.NotNull(Active("labelComplete"));
		Assert.Null(Active("icon1"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void DeliveriesCountWithinOneRunADoneDeliveryBringsNoMoreGoodsAndTheNextHourBringsANewOne()
	{
		OpenLobby();
		DeliveryMissionItem order = ComData.deliveryMissionInfo.currentMissionItem;
		StartRun();
		for (int i = 1; i < order.deliveryCount; i++) PickUp(Ahead("MissionDelivery"));
		EndRun();
		Assert.Equal(0, CryptPrefs.GetInt("DeliveryMissionComplete"));
		Assert.Empty(Posts());

		// The next run counts from one again.
		Run("send Panel_Result OnGameStartButtonClick", "wait 0.1");
		PickUp(Ahead("MissionDelivery"));
		Assert.Equal("배달미션 1 개 완료", game.Label("labelMissionTitle"));

		// Done this hour: the road brings no goods, and a restart keeps the same order.
		CryptPrefs.SetInt("DeliveryMissionComplete", 1);
		Restart();
		OpenLobby();
		Assert.Equal(order.index, ComData.deliveryMissionInfo.currentMissionItem.index);
		StartRun();
		Run("wait 6");
		Assert.Equal(0, OnTheRoad("MissionDelivery"));

		// Stored for another hour: a new order, not done, and its goods are on the road.
		CryptPrefs.SetInt("DeliveryMissionHour", (DateTime.Now.Hour + 1) % 24);
		Restart();
		OpenLobby();
		Assert.Equal(0, CryptPrefs.GetInt("DeliveryMissionComplete"));
		Assert.Equal(DateTime.Now.Hour, CryptPrefs.GetInt("DeliveryMissionHour"));
		StartRun();
		Run("wait 0.5");
		Assert.NotEqual(0, OnTheRoad("MissionDelivery"));
		Assert.Empty(game.Errors);
	}
}
