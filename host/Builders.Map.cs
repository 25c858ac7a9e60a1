// The road of the run: the blank road piece, the three item sets laid on it (coins, blocks, cars,
// power-up pickups, pickup spawn points), the burst mode's sky items, and the pickup templates the
// spawn points copy from the scene lists "PickupItemLists" and "DayMissionItemLists".
using UnityEngine;

namespace Host
{
	public static partial class Builders
	{
		/// <summary>Length of one road piece; a piece is laid when the player is 100 into the one before (themeController).</summary>
		const float pieceLength = 200;

		/// <summary>MoveController.trackX: the left, centre and right lanes.</summary>
		static readonly float[] lanes = { -4.6f, 0f, 4.6f };

		static void RegisterMap()
		{
			// One blank road per theme (GameManager.mapName shows the piece's name).
			foreach (string road in new[] { "Map/CityRoad", "Map/HarborRoad", "Map/SkyRoad" }) Engine.prefabBuilders[road] = RoadPiece;
			Engine.prefabBuilders["Map/ItemsA"] = ItemsA;
			Engine.prefabBuilders["Map/ItemsB"] = ItemsB;
			Engine.prefabBuilders["Map/ItemsC"] = ItemsC;
			Engine.prefabBuilders["Map/BurstItems"] = BurstItems;
		}

		/// <summary>A theme of the road: its pieces, each the theme's blank road with one item set, laid in order.</summary>
		static mapTheme RoadTheme(int number, string road, params string[] items)
		{
			var theme = new mapTheme { themeNumber = number, mapRandom = false, rollCount = 1 };
			theme.mapInfo = new mapInformation[items.Length];
			for (int i = 0; i < items.Length; i++)
				theme.mapInfo[i] = new mapInformation { map = Engine.Prefab(road), item = Engine.Prefab(items[i]) };
			return theme;
		}

		/// <summary>
		/// The blank road: its ROAD child carries the renderer themeController measures the piece by
		/// and the collider the player's ground check (a ray 0.3 down) meets; the top is at y 0.
		/// </summary>
		static void RoadPiece(GameObject go)
		{
			GameObject road = Obj("Road", go, "ROAD");
			road.transform.localPosition = new Vector3(0, -0.5f, pieceLength / 2);
			road.transform.localScale = new Vector3(14, 1, pieceLength);
			Add<Renderer>(road);
			Add<BoxCollider>(road);
		}

		static GameObject Place(GameObject go, int lane, float z, float y = 0)
		{
			go.transform.localPosition = new Vector3(lanes[lane], y, z);
			return go;
		}

		/// <summary>A row of coins along a lane (layer Coin, which the magnet pulls).</summary>
		static void CoinRow(GameObject parent, string name, int lane, float from, int count)
		{
			for (int i = 0; i < count; i++)
			{
				GameObject coin = Place(Obj(name, parent), lane, from + i * 8, 1);
				coin.layer = LayerMask.NameToLayer("Coin");
				Add<BoxCollider>(coin);
				Add<PickUpCoin>(coin);
				Add<ObjectRotate>(coin);
			}
		}

		/// <summary>
		/// An obstacle: a root with one collider child carrying the block's tag (the player keys a
		/// hit to the parent, so that one obstacle counts once).
		/// </summary>
		static GameObject Block(GameObject parent, string rootName, string name, string tag, int lane, float z)
		{
			GameObject obstacle = Place(Obj(rootName, parent), lane, z);
			GameObject hit = Obj(name, obstacle, tag);
			hit.layer = LayerMask.NameToLayer("Strike");
			hit.transform.localPosition = new Vector3(0, 1, 0);
			Add<BoxCollider>(hit).size = new Vector3(3, 2, 1);
			return obstacle;
		}

		/// <summary>A car (tag CAR, layer Burst): front kills, sides push; smashed away by dash or burst.</summary>
		static GameObject Car(GameObject parent, string name, int lane, float z)
		{
			GameObject car = Place(Obj(name, parent, "CAR"), lane, z);
			car.layer = LayerMask.NameToLayer("Burst");
			Add<BoxCollider>(car).size = new Vector3(2, 2, 4);
			Add<EnemyMoveAndRotate>(car);
			GameObject front = Obj(name + "Front", car, "BLOCK_KILL");
			front.transform.localPosition = new Vector3(0, 1, -2);
			Add<BoxCollider>(front).size = new Vector3(2, 2, 0.5f);
			GameObject left = Obj(name + "Left", car, "BLOCK_LEFT");
			left.transform.localPosition = new Vector3(-1, 1, 0);
			Add<BoxCollider>(left).size = new Vector3(0.5f, 2, 4);
			GameObject right = Obj(name + "Right", car, "BLOCK_RIGHT");
			right.transform.localPosition = new Vector3(1, 1, 0);
			Add<BoxCollider>(right).size = new Vector3(0.5f, 2, 4);
			return car;
		}

		/// <summary>A pickup (layer Item, which the super magnet pulls), bobbing above the road.</summary>
		static T Pickup<T>(GameObject parent, string name, string tag) where T : MonoBehaviour
		{
			GameObject go = Obj(name, parent, tag);
			go.layer = LayerMask.NameToLayer("Item");
			go.transform.localPosition = new Vector3(0, 1, 0);
			Add<BoxCollider>(go);
			Add<ObjectUpAndDown>(go);
			return Add<T>(go);
		}

		/// <summary>The power-up pickups of the game (the item pieces and the list "PickupItemLists" hold one of each).</summary>
		static GameObject[] PowerUps(GameObject parent)
		{
			return new[]
			{
				Pickup<ItemPowerUp>(parent, "Magnet", "MAGNET").gameObject,
				Pickup<ItemPowerUp>(parent, "ScoreX2", "SCORE_X2").gameObject,
				Pickup<ItemPowerUp>(parent, "GoldX2", "COIN_X2").gameObject,
				Pickup<ItemPowerUp>(parent, "Wing", "WING").gameObject,
				Pickup<ItemPowerUp>(parent, "Shield", "SHIELD").gameObject,
				Pickup<SuperMagnetPowerUp>(parent, "SuperMagnet", null).gameObject,
				Pickup<DoubleDriveExpPowerUp>(parent, "ExpX2", "EXP_X2").gameObject,
				Pickup<RandomBoxPickUp>(parent, "RandomBox", "SECRET").gameObject,
			};
		}

		/// <summary>
		/// Where pickups appear: the day mission's next letter until the day mission is done, then
		/// power-ups (themeController.GetPickupPoint finds it by name; the missions talk to it).
		/// </summary>
		static void SpawnPoints(GameObject parent, float z)
		{
			GameObject points = Obj("PickupSpawnPoints", parent);
			points.transform.localPosition = new Vector3(0, 0, z);
			Add<jsPickupController>(points);
			Add<PickupDayMissionController>(points);
			for (int lane = 0; lane < 3; lane++) Place(Obj("SpawnPoint" + (lane + 1), points), lane, 0, 1);
			DeliverySpawnPoints(parent);
		}

		/// <summary>The blocks on every piece: one that pushes left, one that pushes right, one in front.</summary>
		static void Blocks(GameObject go, float z)
		{
			Block(go, "BarrierLeft", "BlockLeft", "BLOCK_LEFT", 2, z);
			Block(go, "BarrierRight", "BlockRight", "BLOCK_RIGHT", 0, z + 20);
			Block(go, "BarrierKill", "BlockKill", "BLOCK_KILL", 1, z + 40);
		}

		/// <summary>The first piece: coins, blocks, a coin doubler and a magnet.</summary>
		static void ItemsA(GameObject go)
		{
			CoinRow(go, "Coin", 1, 20, 5);
			Blocks(go, 80);
			Place(Pickup<ItemPowerUp>(go, "GoldX2", "COIN_X2").gameObject, 0, 60, 1);
			Place(Pickup<ItemPowerUp>(go, "Magnet", "MAGNET").gameObject, 2, 120, 1);
			SpawnPoints(go, 170);
		}

		/// <summary>The second piece: blocks, a bar to slide under, a cone, a booster, a balloon and more pickups.</summary>
		static void ItemsB(GameObject go)
		{
			CoinRow(go, "Coin", 0, 20, 5);
			Blocks(go, 60);
			Block(go, "Gate", "BlockPass", "BLOCK_PASS", 1, 70);
			GameObject cone = Place(Obj("Cone", go, "BLOCK_CONE"), 2, 90, 0.5f);
			Add<BoxCollider>(cone);
			Add<EnemyMoveAndRotate>(cone);
			GameObject booster = Place(Obj("Booster", go, "BOOSTER"), 1, 110);
			Add<BoxCollider>(booster).size = new Vector3(3, 1, 3);
			Add<SpeedUpField>(booster);
			// Scenery that rises and turns as the player comes near.
			GameObject balloon = Obj("Balloon", go);
			balloon.transform.localPosition = new Vector3(-9, 2, 130);
			EnvMoveAndRoate rise = Add<EnvMoveAndRoate>(balloon);
			rise.moveRotation = new Vector3(0, 45, 0);
			Place(Pickup<ItemPowerUp>(go, "Shield", "SHIELD").gameObject, 0, 150, 1);
			Place(Pickup<ItemPowerUp>(go, "Wing", "WING").gameObject, 2, 160, 1);
			Place(Pickup<ItemPowerUp>(go, "ScoreX2", "SCORE_X2").gameObject, 1, 180, 1);
			SpawnPoints(go, 190);
		}

		/// <summary>The third piece: blocks, a car ahead, a car that cuts in along a path, a speed-up gate and the rarer pickups.</summary>
		static void ItemsC(GameObject go)
		{
			CoinRow(go, "Coin", 2, 20, 5);
			Blocks(go, 110);
			Add<EnemyMoveController>(Car(go, "Car", 0, 60));
			// The path car waits until the player is 80 away, then swerves from the left lane into
			// the centre along its nodes (MovePathController drives it through SplineInterpolator).
			GameObject nodes = Obj("PathNodes", go);
			Place(Obj("Node1", nodes), 0, 170);
			Place(Obj("Node2", nodes), 0, 150);
			Place(Obj("Node3", nodes), 1, 120);
			MovePathController path = Add<MovePathController>(Car(go, "PathCar", 0, 170));
			path.selectObject = true;
			path.targetParentObject = nodes;
			path.autoStart = false;
			path.autoClose = false;
			path.moveDistance = 80;
			path.durationTime = 2;
			GameObject gate = Place(Obj("SpeedUpGate", go), 1, 100);
			Add<BoxCollider>(gate).size = new Vector3(14, 4, 1);
			Add<GameSpeedUp>(gate);
			Place(Pickup<SuperMagnetPowerUp>(go, "SuperMagnet", null).gameObject, 1, 40, 1);
			Place(Pickup<DoubleDriveExpPowerUp>(go, "ExpX2", "EXP_X2").gameObject, 2, 90, 1);
			Add<RotateControl>(Place(Pickup<RandomBoxPickUp>(go, "RandomBox", "SECRET").gameObject, 1, 140, 1));
			SpawnPoints(go, 190);
		}

		/// <summary>The burst mode's sky road items: coins on every lane and blocks to smash.</summary>
		static void BurstItems(GameObject go)
		{
			for (int lane = 0; lane < 3; lane++) CoinRow(go, "BurstCoin", lane, 20, 20);
			Block(go, "BurstBarrier", "BurstBlock", "BLOCK_KILL", 1, 100);
		}

		/// <summary>
		/// The scene's pickup lists: inactive templates that the spawn points copy and switch on
		/// (found by name, so the holders stay active).
		/// </summary>
		static void PickupLists()
		{
			GameObject items = Obj("PickupItemLists");
			foreach (GameObject pickup in PowerUps(items)) pickup.SetActive(false);
			// One letter pickup per alphabet letter; DayMission fontType n picks child n-1.
			GameObject letters = Obj("DayMissionItemLists");
			for (int i = 1; i <= 26; i++)
			{
				PickupMission letter = Pickup<PickupMission>(letters, "DayLetter" + i.ToString("00"), null);
				letter.functionName = "MissionDay";
				letter.gameObject.SetActive(false);
			}
		}
	}
}
