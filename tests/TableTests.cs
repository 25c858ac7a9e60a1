/*
 * Loads each shipped data table through the game's own loaders and checks the entries that the
 * game reads. It looks up every shop position, the first character level, level 3 of each upgrade
 * type and the current sub mission. It also checks a day mission with a reward for each day of one
 * year, and the random box table.
 */
using System;
using System.Linq;
using Xunit;

public class TableTests : GameTest
{
	[Fact]
	public void TheShippedTablesLoadThroughTheGamesLoaders()
	{
		Assert.True(CharInfoLoader.loadExpDataFromResource("Table/CharInfo").Length >= 3);
		Assert.True(MotoInfoLoader.loadExpDataFromResource("Table/MotoInfo").Length >= 3);
		ItemInfo[] items = ComData.itemInfo = ItemInfoLoader.loadExpDataFromResource("Table/ItemInfo");
		// Each of the 12 shop positions must resolve to an item in the loaded table.
		for (int position = 1; position <= 12; position++) Assert.NotNull(ItemInfoController.getItemInfoFromPosition(position, items));

		var levels = new CharExpInfo();
		levels.loadExpInfo("Table/CharExp");
		Assert.Equal(0, levels.getCharExpItem(1).charExp);
		var upgrades = new UpgradeInfo();
		upgrades.loadUpgradeInfo("Table/Upgrade");
		foreach (UpgradeType type in Enum.GetValues(typeof(UpgradeType))) Assert.NotNull(upgrades.getUpgradeInfoItem(type, 3));
		var missions = new SubMissionInfo();
		missions.initSubMission("Table/SubMission");
		Assert.NotNull(missions.currentMission);

		var day = new DayMissionInfo();
		day.initDayMissionInfo("Table/DayMission", "Table/DayMissionMix");
		// Every day of the year must map to a day mission that has a reward.
		for (var date = new DateTime(2024, 1, 1); date.Year == 2024; date = date.AddDays(1))
			Assert.NotNull(day.loadDayMissionItem(date).rewardItem);
		var delivery = new DeliveryMissionInfo();
		delivery.initDeliveryMissionInfo("Table/DeliveryMission");
		Assert.NotNull(delivery.currentMissionItem.rewardItem);
		var box = new RandomBoxInfo();
		box.init(106, "Table/RandomBox");
		// The rates are cumulative thresholds, so the last row must reach 1000.
		Assert.Equal(1000, box.items.Last().successRate);
		// The box must offer all six kinds of reward.
		Assert.Equal(6, box.items.Select(i => i.giveType).Distinct().Count());
	}
}
