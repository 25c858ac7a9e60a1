// The lobby's other popups: settings, mailbox (with its row prefab), records, missions (with its
// three tabs) and the new-best popup.
using UnityEngine;

namespace Host
{
	public static partial class Builders
	{
		/// <summary>
		/// Registers the remaining lobby popups and the mailbox row prefab under their resource
		/// paths. The max-score popup is small enough to be built inline here.
		/// </summary>
		static void RegisterPopups()
		{
			Engine.prefabBuilders["UI/View/Popup_Setting"] = PopupSetting;
			Engine.prefabBuilders["UI/View/Popup_Post"] = PopupPost;
			Engine.prefabBuilders["UI/Item/PostItem"] = PostItem;
			Engine.prefabBuilders["UI/View/Popup_Record"] = PopupRecord;
			Engine.prefabBuilders["UI/View/Popup_Mission"] = PopupMission;
			Engine.prefabBuilders["UI/View/Popup_MaxScore"] = go => Add<PopupMaxScore>(go).labelScore = Label("labelScore", go);
		}

		static void PopupSetting(GameObject go)
		{
			PopupSetting popup = Add<PopupSetting>(go);
			// Both toggles use the popup's own object as the receiver and no radio root, so sound
			// and effects switch independently of each other.
			popup.SoundBGM = Toggle("SoundBGM", go, go, "OnActivateBGM");
			popup.SoundEffect = Toggle("SoundEffect", go, go, "OnActivateEffectSound");
		}

		static void PopupPost(GameObject go)
		{
			PopupPost popup = Add<PopupPost>(go);
			// Mail rows are made from the "UI/Item/PostItem" prefab (registered just above) and
			// are meant to go under GridRoot.
			popup.GridRoot = Obj("GridRoot", go).transform;
			popup.PostItem = Engine.Prefab("UI/Item/PostItem");
		}

		static void PostItem(GameObject go)
		{
			// A mail row has two icon slots, a sprite and a texture, plus count and content
			// labels.
			PostGridItemInfo row = Add<PostGridItemInfo>(go);
			row.IconSprite = Add<UISprite>("IconSprite", go);
			row.IconTexture = Add<UITexture>("IconTexture", go);
			row.labelIconCount = Label("labelIconCount", go);
			row.labelContent = Label("labelContent", go);
		}

		static void PopupRecord(GameObject go)
		{
			// All ten record labels start with empty text.
			PopupRecord popup = Add<PopupRecord>(go);
			popup.labelHighRunScore = Label("labelHighRunScore", go);
			popup.labelHighDestroyScore = Label("labelHighDestroyScore", go);
			popup.labelHighDistance = Label("labelHighDistance", go);
			popup.labelHighGold = Label("labelHighGold", go);
			popup.labelHighExp = Label("labelHighExp", go);
			popup.labelHighScore = Label("labelHighScore", go);
			popup.labelTotalRun = Label("labelTotalRun", go);
			popup.labelTotalTime = Label("labelTotalTime", go);
			popup.labelTotalGold = Label("labelTotalGold", go);
			popup.labelTotalDestroy = Label("labelTotalDestroy", go);
		}

		/// <summary>The popup, its three tabs (one radio group; opening it checks the day tab) and the tab views.</summary>
		static void PopupMission(GameObject go)
		{
			PopupMission popup = Add<PopupMission>(go);
			// The Tabs transform is both the parent and the radio root of the three checkboxes, so
			// checking one unchecks the other two.
			Transform tabs = Obj("Tabs", go).transform;
			Toggle("TabDeliveryMission", tabs.gameObject, go, "OnActivateDeliveryMission", tabs);
			// Only the day tab is kept on the popup; the delivery and sub mission tabs are reached
			// only through their OnActivate messages.
			popup.dayMissionTab = Toggle("TabDayMission", tabs.gameObject, go, "OnActivateDayMission", tabs);
			Toggle("TabSubMission", tabs.gameObject, go, "OnActivateSubMission", tabs);

			// Delivery: the icons and the remaining time are used unchecked; one goods picture per DeliveryType after NONE.
			GameObject delivery = Obj("DeliveryMission", go);
			DeliveryMissionControl deliveryControl = Add<DeliveryMissionControl>(delivery);
			// MissionIcons returns icon1..icon6 in order, so icons[0] goes to icon1 and so on.
			UITexture[] icons = MissionIcons(delivery);
			deliveryControl.icon1 = icons[0]; deliveryControl.icon2 = icons[1]; deliveryControl.icon3 = icons[2];
			deliveryControl.icon4 = icons[3]; deliveryControl.icon5 = icons[4]; deliveryControl.icon6 = icons[5];
			// labelComplete is a plain GameObject here, not a UILabel, unlike the reward and time
			// labels.
			deliveryControl.labelComplete = Obj("labelComplete", delivery);
			deliveryControl.rewardIcon = Add<UITexture>("rewardIcon", delivery);
			deliveryControl.rewardName = Label("rewardName", delivery);
			deliveryControl.rewardDesc = Label("rewardDesc", delivery);
			deliveryControl.remainTime = Label("remainTime", delivery);
			// skip 1 drops the enum's first name, so textures[0] is named after DeliveryType's
			// second name.
			deliveryControl.iconTexture = Textures(System.Enum.GetNames(typeof(DeliveryType)), 1);
			popup.viewDeliveryMission = delivery.transform;

			// Day: the letters of the day's word (alphabetTexture A..Z, indexed by the table's font types).
			GameObject day = Obj("DayMission", go);
			DayMissionControl dayControl = Add<DayMissionControl>(day);
			// The same icons variable is reused for a new array of six textures under the day
			// view.
			icons = MissionIcons(day);
			dayControl.icon1 = icons[0]; dayControl.icon2 = icons[1]; dayControl.icon3 = icons[2];
			dayControl.icon4 = icons[3]; dayControl.icon5 = icons[4]; dayControl.icon6 = icons[5];
			dayControl.labelComplete = Obj("labelComplete", day);
			dayControl.rewardIcon = Add<UITexture>("rewardIcon", day);
			dayControl.rewardName = Label("rewardName", day);
			dayControl.rewardDesc = Label("rewardDesc", day);
			dayControl.remainTime = Label("remainTime", day);
			var letters = new string[26];
			// 'A' + i runs from "A" at i = 0 to "Z" at i = 25; Textures with skip 0 keeps all 26.
			for (int i = 0; i < 26; i++) letters[i] = ((char)('A' + i)).ToString();
			dayControl.alphabetTexture = Textures(letters, 0);
			popup.viewDayMission = day.transform;

			// Sub missions: level, reward and per task its text, price (gold or star icon), progress and buy button / done mark.
			GameObject sub = Obj("SubMission", go);
			SubMissionControl subControl = Add<SubMissionControl>(sub);
			subControl.labelCurrentLevel = Label("labelCurrentLevel", sub);
			subControl.labelMaxLevel = Label("labelMaxLevel", sub);
			subControl.labelReward = Label("labelReward", sub);
			// The three tasks are built the same way under "mission1".."mission3". Each buy button
			// sends its own OnBuyButtonNClick to the sub mission view, not to the popup.
			GameObject task = Obj("mission1", sub);
			subControl.mission1Desc = Label("mission1Desc", task);
			subControl.mission1Cost = Label("mission1Cost", task);
			subControl.mission1GoldIcon = Obj("mission1GoldIcon", task).transform;
			subControl.mission1StarIcon = Obj("mission1StarIcon", task).transform;
			subControl.mission1Progress = Add<UISlider>("mission1Progress", task);
			subControl.mission1ProgressLabel = Label("mission1ProgressLabel", task);
			subControl.mission1BuyButton = Button("mission1BuyButton", task, sub, "OnBuyButton1Click");
			subControl.mission1CompleteIcon = Obj("mission1CompleteIcon", task);
			task = Obj("mission2", sub);
			subControl.mission2Desc = Label("mission2Desc", task);
			subControl.mission2Cost = Label("mission2Cost", task);
			subControl.mission2GoldIcon = Obj("mission2GoldIcon", task).transform;
			subControl.mission2StarIcon = Obj("mission2StarIcon", task).transform;
			subControl.mission2Progress = Add<UISlider>("mission2Progress", task);
			subControl.mission2ProgressLabel = Label("mission2ProgressLabel", task);
			subControl.mission2BuyButton = Button("mission2BuyButton", task, sub, "OnBuyButton2Click");
			subControl.mission2CompleteIcon = Obj("mission2CompleteIcon", task);
			task = Obj("mission3", sub);
			subControl.mission3Desc = Label("mission3Desc", task);
			subControl.mission3Cost = Label("mission3Cost", task);
			subControl.mission3GoldIcon = Obj("mission3GoldIcon", task).transform;
			subControl.mission3StarIcon = Obj("mission3StarIcon", task).transform;
			subControl.mission3Progress = Add<UISlider>("mission3Progress", task);
			subControl.mission3ProgressLabel = Label("mission3ProgressLabel", task);
			subControl.mission3BuyButton = Button("mission3BuyButton", task, sub, "OnBuyButton3Click");
			subControl.mission3CompleteIcon = Obj("mission3CompleteIcon", task);
			popup.viewSubMission = sub.transform;
		}

		/// <summary>
		/// Builds six textures named icon1 to icon6 under the view and returns them in that order.
		/// </summary>
		static UITexture[] MissionIcons(GameObject view)
		{
			var icons = new UITexture[6];
			for (int i = 0; i < 6; i++) icons[i] = Add<UITexture>("icon" + (i + 1), view);
			return icons;
		}

		/// <summary>Pictures set in the inspector, named after what they show (skipping the first `skip` names).</summary>
		static Texture2D[] Textures(string[] names, int skip)
		{
			// The array length is names.Length - skip. For example, 8 names with skip 1 give 7
			// textures, textures[0] named names[1]. A skip larger than names.Length gives a
			// negative size, and creating the array throws.
			var textures = new Texture2D[names.Length - skip];
			// Each texture is newly made and carries nothing but its name.
			for (int i = 0; i < textures.Length; i++) textures[i] = new Texture2D { name = names[i + skip] };
			return textures;
		}
	}
}
