// The scene "MainGame" (a run) and the bike roulette popup shown before a run with the random-bike
// item: the game manager with the road themes and the HUD, the player with its controllers, the
// mission manager, the item timer row, the camera, the police car behind and the pickup lists.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Builders
	{
		/// <summary>
		/// What later parts add to the run's scene, by part name: each runs after the scene is built
		/// and before its Awake (find the objects by name or tag and wire them).
		/// </summary>
		public static readonly Dictionary<string, Action> mainGameParts = new Dictionary<string, Action>();

		static void RegisterRun()
		{
			Engine.sceneBuilders["MainGame"] = MainGame;
			Engine.prefabBuilders["UI/View/Popup_RandomMoto"] = PopupRandomMotoView;
		}

		static void PopupRandomMotoView(GameObject go)
		{
			PopupRandomMoto popup = Add<PopupRandomMoto>(go);
			popup.labelCountDown = Label("labelCountDown", go);
			popup.textureMoto = Add<UITexture>("textureMoto", go);
			Button("ButtonSelectMoto", go, go, "OnSelectMoto");
		}

		/// <summary>A panel hidden until the script shows it.</summary>
		static GameObject Hidden(string name, GameObject parent)
		{
			GameObject go = Obj(name, parent);
			go.SetActive(false);
			return go;
		}

		/// <summary>A gauge: the script drives the slider of its child.</summary>
		static T Gauge<T>(string name, GameObject parent, GameObject target = null, string functionName = null) where T : MonoBehaviour
		{
			GameObject go = Hidden(name, parent);
			Add<UISlider>("slider", go);
			T gauge = Add<T>(go);
			if (gauge is ProgressCircle circle)
			{
				circle.target = target;
				if (functionName != null) circle.functionName = functionName;
			}
			else if (gauge is ProgressValue value)
			{
				value.target = target;
				if (functionName != null) value.functionName = functionName;
			}
			return gauge;
		}

		static AudioClip Sound(string name) { return (AudioClip)Resources.Load("Sound/" + name, typeof(AudioClip)); }

		static void MainGame()
		{
			GameObject camera = Obj("Main Camera", null, "MainCamera");
			Add<Camera>(camera);
			camera.transform.position = new Vector3(0, 6, -8);
			jsCameraControl follow = Add<jsCameraControl>(camera);
			Add<jsCameraShake>(camera);

			// Built before the player, so that its Awake (skills, bike and rider) runs first.
			GameObject managerObject = Obj("GameManager", null, "GameManager");
			Add<AudioSource>(managerObject);
			GameManager manager = Add<GameManager>(managerObject);
			themeController themes = Add<themeController>(managerObject);
			themes.themeRandom = false;
			themes.themes = new[]
			{
				RoadTheme(1, "Map/CityRoad", "Map/ItemsA", "Map/ItemsB", "Map/ItemsC"),
				RoadTheme(2, "Map/HarborRoad", "Map/ItemsA", "Map/ItemsB", "Map/ItemsC"),
			};
			BurstThemeController burstThemes = Add<BurstThemeController>(managerObject);
			burstThemes.themes = new[] { RoadTheme(1, "Map/SkyRoad", "Map/BurstItems", "Map/BurstItems") };
			AudioManager audio = Add<AudioManager>(managerObject);
			audio.m_AudioSiren = Sound("siren");

			GameObject missionObject = Obj("MissionManager");
			MissionManager missions = Add<MissionManager>(missionObject);

			GameObject player = Obj("Player", null, "Player");
			player.layer = LayerMask.NameToLayer("Player");
			Add<Rigidbody>(player);
			Add<BoxCollider>(player).size = new Vector3(1, 2, 2);
			ItemSettingInfo itemSettings = Add<ItemSettingInfo>(player);
			PlayerController controller = Add<PlayerController>(player);
			MoveController move = Add<MoveController>(player);
			PowerDashControl dash = Add<PowerDashControl>(player);
			HelmetController helmet = Add<HelmetController>(player);
			BurstPowerControl burst = Add<BurstPowerControl>(player);
			Add<AlertNotice>(player).target = player;
			// The stand-in bike and rider that GameManager replaces with the chosen ones.
			GameObject bike = Obj("pfMoto", player);
			Bike(bike);
			Rider(Obj("pfChar", bike.transform.Find("center").gameObject, "CHARACTER"));
			Place(Obj("MagnetSpawn", player, "MAGNET_SPAWN"), 1, 1, 1);
			GameObject shadow = Obj("Shadow", player);
			Add<Renderer>(shadow);
			Add<jsShadow>(shadow);
			follow.target = player.transform;

			GameObject police = Obj("Police", null, "POLICE");
			police.transform.position = new Vector3(0, 0, -18);
			Add<FollowMoveController>(police).targetPlayer = player.transform;

			// The screen.
			GameObject uiRoot = Obj("UI Root");
			Add<UIRoot>(uiRoot);
			GameObject hud = Obj("Anchor", uiRoot);
			manager.labelScore = Label("labelScore", hud, "0");
			manager.labelDistance = Label("labelDistance", hud, "0");
			manager.labelCoin = Label("labelCoin", hud, "0");
			Button("ButtonPause", hud, managerObject, "CancelGame");

			manager.pauseUI = Hidden("PauseUI", hud);
			Label("labelPause", manager.pauseUI, "Pause");
			Button("ButtonResume", manager.pauseUI, managerObject, "CancelGame");
			Button("ButtonNewGame", manager.pauseUI, managerObject, "NewGame");
			Button("ButtonRestart", manager.pauseUI, managerObject, "Restart");
			manager.resumeUI = Hidden("ResumeUI", hud);
			manager.labelResumeCountdown = Label("labelResumeCountdown", manager.resumeUI);

			// The banner a new theme shows when the road speeds up; it flies off and hides itself.
			manager.speedupUI = Hidden("SpeedUpUI", hud);
			Label("labelSpeedUp", manager.speedupUI, "Speed Up!");
			Add<SpeedupTextAnimation>(manager.speedupUI);
			Add<MoveAnimation>("arrow", manager.speedupUI).moveDirection = MOVE_DIR.RIGHT;

			manager.scoreStateUI = Hidden("ScoreStateUI", hud);
			manager.labelScoreStateTitle = Label("labelScoreStateTitle", manager.scoreStateUI, "Bonus");
			manager.labelScoreStateScore = Label("labelScoreStateScore", manager.scoreStateUI);
			manager.powerUpStateUI = Hidden("PowerUpStateUI", hud);
			manager.labelCharPowerUp_01 = Label("labelCharPowerUp_01", manager.powerUpStateUI);
			manager.labelCharPowerUp_02 = Label("labelCharPowerUp_02", manager.powerUpStateUI);
			manager.labelMotoPowerUp_01 = Label("labelMotoPowerUp_01", manager.powerUpStateUI);
			manager.labelMotoPowerUp_02 = Label("labelMotoPowerUp_02", manager.powerUpStateUI);

			// The friend to beat (GameManager.CheckFacebookRank uses these unchecked once scores are known).
			manager.facebookUI = Hidden("FacebookUI", hud);
			manager.fb_FriendName = Label("fb_FriendName", manager.facebookUI);
			manager.fb_Ranking = Label("fb_Ranking", manager.facebookUI);
			manager.fb_Score = Label("fb_Score", manager.facebookUI);
			manager.fb_Picture = Add<UITexture>("fb_Picture", manager.facebookUI);

			// The offers a run opens with (theme skip, lucky key) and the relay after a crash: each
			// counts down on its gauge and ends with its Done message unless its button is pressed.
			manager.themeSkipUI = Gauge<ProgressCircle>("ThemeSkipUI", hud, managerObject, "ThemeSkipDone").gameObject;
			manager.themeSkipItemCount = Label("labelThemeSkipCount", manager.themeSkipUI);
			Button("ButtonThemeSkip", manager.themeSkipUI, managerObject, "ThemeSkip");
			manager.luckyKeyUI = Gauge<ProgressCircle>("LuckyKeyUI", hud, managerObject, "LuckyKeyDone").gameObject;
			manager.luckyKeyItemCount = Label("labelLuckyKeyCount", manager.luckyKeyUI);
			Button("ButtonLuckyKey", manager.luckyKeyUI, managerObject, "LuckyKey");
			manager.relayPlayUI = Gauge<ProgressValue>("RelayPlayUI", hud, managerObject, "RelayPlayDone").gameObject;
			Button("ButtonRelay", manager.relayPlayUI, managerObject, "RelayPlaySkill");

			// The score that floats up where an obstacle was smashed (PlayerController copies it).
			GameObject destroyCount = Hidden("DestroyCount", hud);
			Add<UILabel>(destroyCount);
			Add<DestroyCountAnimation>(destroyCount);

			// The row of item timers: each template's name ends in its TIMER_TYPE number; a copy
			// counts down and then tells its target (by default the row itself) that it is done.
			GameObject progressObject = Obj("ProgressGUI", hud, "PROGRESS_GUI");
			ProgressController progress = Add<ProgressController>(progressObject);
			progress.itemPosition = new ItemPosition[8];
			for (int i = 0; i < progress.itemPosition.Length; i++)
				progress.itemPosition[i] = new ItemPosition { id = i, position = new Vector3(-280 + 80 * i, 560, 0) };
			progress.itemObjectLists = Hidden("ItemTimerLists", progressObject);
			var timerDone = new Dictionary<TIMER_TYPE, (GameObject, string)>
			{
				[TIMER_TYPE.MAGNET] = (player, "MagnetDone"),
				[TIMER_TYPE.SCORE_X2] = (managerObject, "DoubleScoreDone"),
				[TIMER_TYPE.GOLD_X2] = (managerObject, "DoubleCoinDone"),
				[TIMER_TYPE.WING] = (player, "JumpPowerUpDone"),
				[TIMER_TYPE.HELMET] = (player, "HelmetPowerUpDone"),
				[TIMER_TYPE.HELMET_REUSE] = (player, "HelemtPowerUpReuseDone"),
				[TIMER_TYPE.SHIELD] = (player, "ShieldPowerUpDone"),
			};
			for (var type = TIMER_TYPE.MAGNET; type <= TIMER_TYPE.SHIELD; type++)
			{
				timerDone.TryGetValue(type, out var done);
				GameObject timer = Obj("ItemTimer" + ((int)type).ToString("00"), progress.itemObjectLists);
				Add<UISlider>("slider", timer);
				Label("labelCount", timer);
				ProgressCircle circle = Add<ProgressCircle>(timer);
				circle.target = done.Item1;
				if (done.Item2 != null) circle.functionName = done.Item2;
			}

			// The player's wiring.
			controller.itemSettingInfo = itemSettings;
			controller.missionManager = missionObject;
			controller.dashCountUI = destroyCount;
			move.itemSettingInfo = itemSettings;
			move.missionManager = missionObject;
			move.audioManager = audio;
			dash.powerDashProgressObject = Gauge<ProgressCircle>("PowerDashProgress", hud).gameObject;
			helmet.guiProgress = progress;
			burst.canStartBurstMode = true;
			burst.burstProgressUI = Gauge<ProgressValue>("BurstProgress", hud).gameObject;
			burst.burstModeProgressUI = Gauge<BurstModeProgressControl>("BurstModeProgress", hud);
			burst.burstModeProgressUI.progressbar = burst.burstModeProgressUI.transform.Find("slider").GetComponent<UISlider>();
			burst.burstModeProgressUI.target = player;
			burst.burstModeProgressUI.functionName = "BurstPowerDone";
			burst.burstTimeUI = Hidden("BurstTimeUI", hud);
			Label("labelBurstTime", burst.burstTimeUI, "Burst!");
			Add<SpeedupTextAnimation>(burst.burstTimeUI);

			manager.gamePlayer = player;
			manager.missionManager = missionObject;
			missions.gameManager = managerObject;
			missions.player = player.transform;

			PickupLists();

			foreach (Action part in mainGameParts.Values) part();
		}
	}
}
