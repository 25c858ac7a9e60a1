// The missions' parts: in the run, the mission manager's notices (a goal met, a set done, a
// delivery made, the day's word found), the day word's letter strip, the delivery goods that the
// spawn points copy from the scene list "PickupMissionLists" and the spawn points on each road
// piece; in the lobby, the popups the results (and the mission popup's buy buttons) open when a
// delivery, the day mission or a sub mission level is done.
using UnityEngine;

namespace Host
{
	public static partial class Builders
	{
		static void RegisterMissions()
		{
			mainGameParts["Missions"] = MissionParts;
			Engine.prefabBuilders["UI/View/Popup_MissionComplete"] = MissionCompletePopup;
			Engine.prefabBuilders["UI/View/Popup_SubmissionComplete"] = SubMissionCompletePopup;
		}

		/// <summary>The goods of the delivery missions, in DeliveryType order after NONE (MissionPickupController picks child type-1).</summary>
		static readonly string[] deliveryGoods = { "Pizza", "Hamburger", "Chicken", "Noodles", "Coffee", "Drink", "IceCream" };

		/// <summary>The run's mission HUD and the delivery goods list, wired to the scene's MissionManager.</summary>
		static void MissionParts()
		{
			MissionManager missions = GameObject.Find("MissionManager").GetComponent<MissionManager>();
			GameObject hud = GameObject.Find("Anchor");

			// The day's word: one letter sprite a slot (named by MissionManager from the table's font
			// types), grey until collected; shown for a moment after each letter picked up.
			missions.dayMissionUI = Hidden("DayMissionUI", hud);
			var letters = new UISprite[6];
			for (int i = 0; i < 6; i++)
			{
				letters[i] = Add<UISprite>("dayMissionChar0" + (i + 1), missions.dayMissionUI);
				letters[i].color = new Color(0.4f, 0.4f, 0.4f);
			}
			missions.dayMissionChar01 = letters[0];
			missions.dayMissionChar02 = letters[1];
			missions.dayMissionChar03 = letters[2];
			missions.dayMissionChar04 = letters[3];
			missions.dayMissionChar05 = letters[4];
			missions.dayMissionChar06 = letters[5];

			// The notice: the frame drops in, stays and goes up again, hiding itself (MissionManager
			// shows the next queued message once it is hidden); its text slides in and hides a
			// little before the frame, so that the next message shows only its own text.
			GameObject notice = Hidden("MissionNoticeUI", hud);
			notice.transform.localPosition = new Vector3(0, 300, 0);
			PopupAnimation drop = Add<PopupAnimation>(notice);
			drop.popupOption = POPUP_OPTION.UP;
			drop.showTime = 2.5f;
			missions.popupMessageUI = notice;
			missions.missionCompleteUI = NoticeText("MissionCompleteUI", notice);
			missions.messageLabelTitle = Label("labelMissionTitle", missions.missionCompleteUI);
			missions.messageLabelSubTitle = Label("labelMissionSubTitle", missions.missionCompleteUI);
			missions.missionAllCompleteUI = NoticeText("MissionAllCompleteUI", notice);
			missions.missionLabelComplete = Label("labelMissionComplete", missions.missionAllCompleteUI);

			// Today's delivery goods, inactive templates (found by name, so the holder stays active).
			GameObject goods = Obj("PickupMissionLists");
			foreach (string name in deliveryGoods)
			{
				PickupMission pickup = Pickup<PickupMission>(goods, "Delivery" + name, null);
				pickup.functionName = "MissionDelivery";
				pickup.gameObject.SetActive(false);
			}
		}

		static GameObject NoticeText(string name, GameObject notice)
		{
			GameObject go = Hidden(name, notice);
			Add<ShowAnimation>(go).moveSpeed = 500;
			return go;
		}

		/// <summary>Where a road piece's delivery goods appear (one of today's kind a piece, until the delivery mission is done).</summary>
		static void DeliverySpawnPoints(GameObject piece)
		{
			GameObject points = Obj("MissionSpawnPoints", piece);
			points.transform.localPosition = new Vector3(0, 0, 10);
			Add<MissionPickupController>(points);
			for (int lane = 0; lane < 3; lane++) Place(Obj("MissionPoint" + (lane + 1), points), lane, 0, 1);
		}

		/// <summary>The delivery / day mission reward popup: the title and text of its kind, the reward item and the close button setInfo retargets.</summary>
		static void MissionCompletePopup(GameObject go)
		{
			PopupMissionComplete popup = Add<PopupMissionComplete>(go);
			popup.mButtonClose = Button("ButtonMissionCompleteClose", go);
			popup.popupTitleDelivery = Label("titleDeliveryMission", go, "Delivery Mission Complete").gameObject;
			popup.popupTitleDay = Label("titleDayMission", go, "Day Mission Complete").gameObject;
			popup.labelDeliveryMission = Label("labelDeliveryMission", go, "Today's order is delivered!").gameObject;
			popup.labelDayMission = Label("labelDayMission", go, "Today's word is found!").gameObject;
			popup.iconItem = Add<UITexture>("iconMissionItem", go);
			popup.labelItem = Label("labelMissionItem", go);
		}

		/// <summary>The sub mission level popup: the level's reward and the close button setInfo retargets.</summary>
		static void SubMissionCompletePopup(GameObject go)
		{
			PopupSubMissionComplete popup = Add<PopupSubMissionComplete>(go);
			popup.mButtonClose = Button("ButtonSubMissionCompleteClose", go);
			popup.labelReward = Label("labelSubMissionReward", go);
		}
	}
}
