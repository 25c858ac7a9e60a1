/*
 * Runs the player's burst power mode around the static point gauge burstPowerPointScore, which
 * this class starts from burstPowerInitPointScore, lowers on BH_LEFT or BH_RIGHT hits outside
 * burst and compares with burstPowerMaxPoint. When the gauge is full, Update lifts the player for
 * burstReadyTime and then SetBurstMode freezes nearby enemies, raises speed and score multiplier,
 * recolors the theme map, switches camera and music and spawns lane effects. During burst, block
 * hits award destroy score, and a BLOCK_PASS or BH_KILL hit while not undead flags the end. A
 * timed coroutine fades colors back before BurstPowerDone reverses the rest and restarts frozen
 * enemies.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class BurstPowerControl : MonoBehaviour
{
	/// <summary>
	/// Master switch: when false, Update never checks the gauge or ends a burst, though an
	/// item-started burst still runs.
	/// </summary>
	public bool canBurstPowerMode = true;

	/// <summary>
	/// When set, pressing Fire2 outside burst fills the gauge to burstPowerMaxPoint at once.
	/// </summary>
	public bool canBurstModeTest;

	public bool canBurstPoint = true;

	/// <summary>
	/// Allows a burst to start at map load by spending one START_BURST_MODE item; see Start and
	/// Update.
	/// </summary>
	public bool canStartBurstMode;

	/// <summary>
	/// Start points granted once per device by CheckBurstPointBonus after the tutorial is
	/// completed.
	/// </summary>
	public int burstPointBonusValue = 500;

	/// <summary>
	/// Gauge threshold: once burstPowerPointScore reaches this value, the ready lift and then burst
	/// mode begin.
	/// </summary>
	public int burstPowerMaxPoint = 1000;

	public int burstPowerInitPointScore;

	/// <summary>
	/// Points removed for each BH_LEFT or BH_RIGHT trigger touched outside burst; nothing in this
	/// class clamps the gauge at zero.
	/// </summary>
	public int burstDamagePointCount = 10;

	/// <summary>
	/// Burst length in seconds; SetBurstPowerUpTime overwrites it from the selected vehicle's
	/// upgrade value whenever one is selected.
	/// </summary>
	public float burstPowerTime = 10f;

	/// <summary>
	/// Radius of the sphere SetSafeZoneObject searches around the player when burst begins.
	/// </summary>
	public float burstPowerDefaultDistance = 450f;

	public Color burstPowerColor = Color.blue;

	public Color burstPowerObjectColor = Color.green;

	public Transform burstPowerEffect;

	public float burstPowerEffectPositionX = 6.4f;

	public float burstPowerSpeedUpCount = 3f;

	public float burstPowerScoreMultiplier = 10f;

	public int burstPowerAppearDistance = 20;

	public Transform burstPowerCoin;

	public float burstPowerCoinGap = 5f;

	public float burstPowerCoinStartInterval = 50f;

	public float burstPowerCoinEndInterval = 20f;

	/// <summary>
	/// Seconds the player is lifted before burst starts; with burstMoveSpeed 30 the lift is 0.5 *
	/// 30 = 15 units upward.
	/// </summary>
	public float burstReadyTime = 0.5f;

	public float burstMoveSpeed = 30f;

	public SoundClip audioBurstPower = new SoundClip();

	public SoundClip soundBurstHit = new SoundClip();

	public Transform fxBurstPower;

	public Transform fxBurstPowerHit;

	public Transform fxBurstReady;

	public Transform fxBurstEffect;

	public int defaultDestroyScoreValue = 25;

	public int defaultDriveExpValue = 2;

	public GameObject burstProgressUI;

	public GameObject burstTimeUI;

	/// <summary>
	/// True when a START_BURST_MODE item is owned at Start; consumed on the first Update after the
	/// theme map finishes loading.
	/// </summary>
	private bool isStartBurstMode;

	[NonSerialized]
	public static bool canBurstPower;

	[NonSerialized]
	public static bool isBurstUndead;

	/// <summary>
	/// Set by OnTriggerEnter and read by the next Update, so BurstPowerDone runs from Update, not
	/// inside the physics callback.
	/// </summary>
	private bool isBurstEnd;

	private bool isReadyBurst;

	/// <summary>
	/// Seconds accumulated during the ready lift; reset to zero when burst mode starts.
	/// </summary>
	private float startTime;

	[NonSerialized]
	public static float burstPowerPointScore;

	[NonSerialized]
	public static float powerdashBoosterValue;

	public Vector3 burstModeStartPosition = new Vector3(0f, 1010f, 0f);

	public BurstModeProgressControl burstModeProgressUI;

	private GameManager gameManager;

	/// <summary>
	/// Filled only by ChangeBurstPowerColorTest with objects it hides.
	/// </summary>
	private Array burstObjects;

	/// <summary>
	/// Every object recolored for burst; TransitionBurstMode fades these back to white.
	/// </summary>
	private Array burstMapObjects;

	/// <summary>
	/// BurstMoveInfo records from SetSafeZoneObject, replayed and cleared by StartMoveEnemyObject
	/// when burst ends.
	/// </summary>
	private Array enemyObjects;

	/// <summary>
	/// Camera background saved when burst recolors it, restored by ChangeRunningMode.
	/// </summary>
	private Color mainCameraOriginalColor;

	/// <summary>
	/// Target color of the end-of-burst fade; white, so the tint fades out rather than returning to
	/// any stored material color.
	/// </summary>
	private Color burstOriginalColor = Color.white;

	private Transform burstEffectLeft;

	private Transform burstEffectRight;

	private Transform burstEffectReady;

	private Transform createdBurstEffectFX;

	private PlayerController playerController;

	private ProgressValue burstProgressBar;

	/// <summary>
	/// Last object hit during burst, so several colliders under one parent touched in a row count
	/// as a single hit.
	/// </summary>
	private Transform lastHitTransform;

	private Vector3 currentBurstPosition;

	/// <summary>
	/// Resets the shared static state only when burstProgressUI is assigned, and must run before
	/// Start because Start copies the possibly bonus-raised burstPowerInitPointScore into the
	/// gauge.
	/// </summary>
	public virtual void Awake()
	{
		GameObject gameObject = GameObject.FindWithTag("GameManager");
		if (gameObject != null)
		{
			gameManager = (GameManager)gameObject.GetComponent(typeof(GameManager));
		}
		playerController = (PlayerController)GetComponent(typeof(PlayerController));
		if (!(burstProgressUI == null))
		{
			burstProgressBar = (ProgressValue)burstProgressUI.GetComponent(typeof(ProgressValue));
			canBurstPower = false;
			isBurstUndead = false;
			burstPowerPointScore = 0f;
			powerdashBoosterValue = 0f;
			CheckBurstPointBonus();
		}
	}

	public virtual void Start()
	{
		burstObjects = new Array();
		burstMapObjects = new Array();
		enemyObjects = new Array();
		burstPowerPointScore = burstPowerInitPointScore;
		SetBurstPowerUpTime();
		SetBoosterValue();
		if (canStartBurstMode)
		{
			// Only records ownership here; the item is spent in Update once BurstThemeController
			// reports the map loaded.
			isStartBurstMode = GameManager.GetItemCount(ItemSkillType.START_BURST_MODE) > 0;
		}
	}

	public virtual void Update()
	{
		// Nothing, including the undead check, advances while dead or waiting.
		if (GameManager.state == STATE.DEAD || GameManager.state == STATE.WAIT)
		{
			return;
		}
		if (canStartBurstMode && isStartBurstMode && BurstThemeController.isMapLoadDone)
		{
			GameManager.SubtractItemCount(ItemSkillType.START_BURST_MODE);
			SetBurstMode();
			isStartBurstMode = false;
		}
		if (canBurstPowerMode)
		{
			if (canBurstPower)
			{
				if (isBurstEnd)
				{
					isBurstEnd = false;
					BurstPowerDone();
				}
			}
			else
			{
				if (canBurstModeTest && Input.GetButtonDown("Fire2"))
				{
					burstPowerPointScore = burstPowerMaxPoint;
				}
				// Below the threshold the gauge is only displayed; the ready lift runs while the
				// gauge stays at or above it.
				if (burstPowerPointScore < (float)burstPowerMaxPoint)
				{
					SetBurstProgressInfo();
				}
				else
				{
					// Each frame of the ready phase makes the body kinematic, plays the BURST
					// animation and spawns a fresh fxBurstReady instance, which PlayFX gives an
					// ObjectDestroy component.
					startTime += Time.deltaTime;
					rigidbody.isKinematic = true;
					isBurstUndead = true;
					MoveController.PlayAnimation(ANI_STATE.BURST);
					PlayFX(fxBurstReady, Vector3.zero);
					if (startTime < burstReadyTime)
					{
						transform.localPosition += new Vector3(0f, burstMoveSpeed * Time.deltaTime, 0f);
					}
					else
					{
						// Physics is restored before SetBurstMode sends the player to the burst
						// start position.
						rigidbody.isKinematic = false;
						startTime = 0f;
						SetBurstMode();
						SendBurstModeCount();
					}
				}
			}
		}
		// Checked every frame, so the undead window ends on the first frame the short ground ray
		// hits anything.
		if (isBurstUndead && IsGrounded())
		{
			isBurstUndead = false;
			PlayFX(fxBurstReady, Vector3.zero);
		}
	}

	public virtual bool IsGrounded()
	{
		// Casts only 0.1 units down from the transform pivot, so it succeeds only when the pivot
		// is almost touching a collider.
		return Physics.Raycast(transform.position, -Vector3.up, 0.1f);
	}

	/// <summary>
	/// Order matters: SetSafeZoneObject freezes nearby enemies before ChangeBurstPowerMode moves
	/// the player, and the bar is set to the current score before the gauge is zeroed.
	/// </summary>
	public virtual void SetBurstMode()
	{
		SetSafeZoneObject();
		burstProgressBar.SetProgressValue((int)burstPowerPointScore);
		burstProgressBar.SetProgressPauseState(isPause: false);
		DisplayBurstTimeMessage();
		ChangeBurstPowerMode();
		SetPowerDashState(isDash: false);
		canBurstPower = true;
		burstPowerPointScore = 0f;
		burstProgressUI.SetActive(value: false);
		if (burstModeProgressUI != null)
		{
			burstModeProgressUI.gameObject.SetActive(value: true);
			burstModeProgressUI.startProgress(burstPowerTime);
		}
		// Starts the three-second color fade so it ends near the burst time; with burstPowerTime
		// 10 it starts at 7 seconds.
		Invoke("CountDownBurst", burstPowerTime - 3f);
	}

	/// <summary>
	/// Undoes SetBurstMode and ChangeBurstPowerMode, and sets isBurstUndead so the landing is
	/// protected until IsGrounded succeeds.
	/// </summary>
	public virtual void BurstPowerDone()
	{
		isBurstUndead = true;
		canBurstPower = false;
		playerController.BurstPowerUpDone();
		gameManager.ResetScoreMultiplier();
		ChangeRunningMode();
		DestroyBurstEffect();
		DestroyBurstEffectFX();
		SetCameraMode(isEnter: false);
		((AudioManager)gameManager.GetComponent(typeof(AudioManager))).playStartBGM();
		SetPowerDashState(isDash: true);
		burstProgressUI.SetActive(value: true);
		if (burstModeProgressUI != null)
		{
			burstModeProgressUI.gameObject.SetActive(value: false);
		}
		burstProgressBar.Init();
		PlayerController.isSafeZone = true;
		StartMoveEnemyObject();
		((BurstThemeController)gameManager.GetComponent(typeof(BurstThemeController))).SetActiveTheme(isActive: false);
	}

	public virtual void CountDownBurst()
	{
		// Passing 3 matches the three seconds subtracted in SetBurstMode and the divisor in
		// TransitionBurstMode.
		StartCoroutine(TransitionBurstMode(3f));
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// In burst, tags are checked in a fixed order and each branch returns, so one trigger is
		// handled once.
		if (canBurstPower)
		{
			Transform transform = null;
			string tag = other.tag;
			if (tag == "BLOCK_KILL" || tag == "BLOCK_LEFT" || tag == "BLOCK_RIGHT")
			{
				// Hits are tracked by the collider's parent when there is one, so a multi-collider
				// block counts once.
				transform = other.transform.parent;
				if (transform == null)
				{
					transform = other.transform;
				}
				if (transform != null && lastHitTransform != transform)
				{
					lastHitTransform = transform;
					PlayFX(fxBurstPowerHit, Vector3.zero);
					PlaySound(soundBurstHit);
					// Only kill and side blocks are hidden and scored: 25 destroy score, a destroy
					// count and drive experience scaled by the current multiplier.
					StartCoroutine(DestroyActiveObject(other.transform, isActive: false));
					SendMessage("DisplayDestroyScore", transform.gameObject, SendMessageOptions.DontRequireReceiver);
					ComData.driveExpValue += GameManager.currentExpMultiplier * defaultDriveExpValue;
					ComData.destroyScore += defaultDestroyScoreValue;
					ComData.destroyCount++;
					SendMessage("SendMessageToMission", "MissionDestoryCount", SendMessageOptions.DontRequireReceiver);
				}
				return;
			}
			if (tag == "BH_LEFT" || tag == "BH_RIGHT")
			{
				transform = other.transform.parent;
				if (transform == null)
				{
					transform = other.transform;
				}
				if (transform != null && lastHitTransform != transform)
				{
					lastHitTransform = transform;
					PlayFX(fxBurstPowerHit, Vector3.zero);
					PlaySound(soundBurstHit);
				}
				return;
			}
			// Any other tag is ignored; BLOCK_PASS and BH_KILL flag the end of burst unless the
			// player is undead.
			if (tag != "BLOCK_PASS" && tag != "BH_KILL")
			{
				return;
			}
			if (!isBurstUndead)
			{
				isBurstEnd = true;
			}
			transform = other.transform.parent;
			if (transform == null)
			{
				transform = other.transform;
			}
			if (transform != null && lastHitTransform != transform)
			{
				lastHitTransform = transform;
				PlayFX(fxBurstPowerHit, Vector3.zero);
				PlaySound(soundBurstHit);
			}
		}
		else
		{
			if (other.CompareTag("BH_LEFT") || other.CompareTag("BH_RIGHT"))
			{
				// Outside burst, only BH side hits change the gauge, each one lowering it by
				// burstDamagePointCount.
				burstPowerPointScore -= burstDamagePointCount;
			}
		}
	}

	/// <summary>
	/// Power dash is switched off for the burst and back on afterwards; does nothing without a
	/// PowerDashControl.
	/// </summary>
	public virtual void SetPowerDashState(bool isDash)
	{
		PowerDashControl ci = (PowerDashControl)gameObject.GetComponent(typeof(PowerDashControl));
		if (ci != null)
		{
			ci.canPowerDash = isDash;
		}
	}

	/// <summary>
	/// The first call initializes the bar to the range burstPowerInitPointScore to
	/// burstPowerMaxPoint; later calls push the current score.
	/// </summary>
	public virtual void SetBurstProgressInfo()
	{
		if (!burstProgressUI.activeSelf)
		{
			burstProgressUI.SetActive(value: true);
		}
		if (burstProgressBar == null)
		{
			burstProgressBar = (ProgressValue)burstProgressUI.GetComponent(typeof(ProgressValue));
		}
		if (!burstProgressBar.GetStartValue())
		{
			burstProgressBar.Init(_start: true, _end: false, burstPowerInitPointScore, burstPowerMaxPoint);
			burstProgressBar.isIncrease = true;
			burstProgressBar.isActive = true;
		}
		else
		{
			burstProgressBar.SetProgressValue((int)burstPowerPointScore);
		}
	}

	/// <summary>
	/// Same setup as SetBurstProgressInfo, but always ends by passing the score to SetEffectValue
	/// instead of SetProgressValue.
	/// </summary>
	public virtual void SetBurstProgressEffect()
	{
		if (!burstProgressUI.activeSelf)
		{
			burstProgressUI.SetActive(value: true);
		}
		if (burstProgressBar == null)
		{
			burstProgressBar = (ProgressValue)burstProgressUI.GetComponent(typeof(ProgressValue));
		}
		if (!burstProgressBar.GetStartValue())
		{
			burstProgressBar.Init(_start: true, _end: false, burstPowerInitPointScore, burstPowerMaxPoint);
			burstProgressBar.isIncrease = true;
			burstProgressBar.isActive = true;
			burstProgressBar.SetEffectValue((int)burstPowerPointScore);
		}
		else
		{
			burstProgressBar.SetEffectValue((int)burstPowerPointScore);
		}
	}

	public virtual void ChangeBurstPowerMode()
	{
		playerController.BurstPowerUp(burstPowerSpeedUpCount);
		canBurstPower = true;
		// The float multiplier is truncated; 10f gives 10.
		GameManager.currentScoreMultiplier = (int)burstPowerScoreMultiplier;
		((BurstThemeController)gameManager.GetComponent(typeof(BurstThemeController))).SelectTheme();
		if (gameManager.m_CanTestMode)
		{
			ChangeBurstPowerColorTest(burstPowerColor);
		}
		else
		{
			ChangeBurstPowerColor(burstPowerColor);
		}
		// Lane effects start at the theme map's start offset, are raised 0.3 above
		// burstStartOffset, and are stretched along z by the theme map size.
		float themeMapSize = ((BurstThemeController)gameManager.GetComponent(typeof(BurstThemeController))).GetThemeMapSize();
		float themeMapStartOffset = ((BurstThemeController)gameManager.GetComponent(typeof(BurstThemeController))).GetThemeMapStartOffset();
		float burstStartOffset = ((BurstThemeController)gameManager.GetComponent(typeof(BurstThemeController))).burstStartOffset;
		Vector3 effectPosition = new Vector3(burstPowerEffectPositionX, burstStartOffset + 0.3f, themeMapStartOffset);
		MakeBurstEffect(themeMapSize, burstPowerEffect, effectPosition);
		// The position sent uses burstModeStartPosition.y with the theme start offset as z, so the
		// player's last position matches the burst map.
		Vector3 value = new Vector3(0f, burstModeStartPosition.y, themeMapStartOffset);
		SendMessage("SetLastPosition", value, SendMessageOptions.DontRequireReceiver);
		SetCameraMode(isEnter: true);
		((AudioManager)gameManager.GetComponent(typeof(AudioManager))).playboosterBGM();
		PlaySound(audioBurstPower);
		PlayFX(fxBurstPower, new Vector3(0f, 0.590889f, -3.931558f));
		PlayBurstEffectFX(fxBurstEffect, Vector3.zero);
	}

	/// <summary>
	/// True for the Coin, Item and Burst layers; used only by the test recolor.
	/// </summary>
	public virtual bool CheckBurstLayer(int layer)
	{
		bool result = false;
		if (layer == LayerMask.NameToLayer("Coin") || layer == LayerMask.NameToLayer("Item") || layer == LayerMask.NameToLayer("Burst"))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Test path: scans every GameObject in the scene, hides coins, items, burst objects and
	/// BOOSTER tags, and tints each renderer except those on the Player and HideCoin layers.
	/// </summary>
	public virtual void ChangeBurstPowerColorTest(Color color)
	{
		Vector3 position = transform.position;
		int hideCoinLayer = LayerMask.NameToLayer("HideCoin");
		GameObject[] allObjects = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		int i = 0;
		for (int length = allObjects.Length; i < length; i++)
		{
			if (CheckBurstLayer(allObjects[i].layer) || allObjects[i].CompareTag("BOOSTER"))
			{
				allObjects[i].SetActive(value: false);
				burstObjects.Add(allObjects[i]);
			}
			if (allObjects[i].layer != LayerMask.NameToLayer("Player") && allObjects[i].layer != hideCoinLayer && allObjects[i].renderer != null)
			{
				burstMapObjects.Add(allObjects[i].gameObject);
				allObjects[i].renderer.material.color = color;
			}
		}
		Camera camera = (Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera));
		camera.clearFlags = CameraClearFlags.SolidColor;
		mainCameraOriginalColor = camera.backgroundColor;
		camera.backgroundColor = color;
	}

	/// <summary>
	/// Tints only the theme transforms: Strike-layer objects get burstPowerObjectColor and the rest
	/// the burst color, all recorded for the fade.
	/// </summary>
	public virtual void ChangeBurstPowerColor(Color color)
	{
		Vector3 position = transform.position;
		int hideCoinLayer = LayerMask.NameToLayer("HideCoin");
		Transform[] burstTransform = ((BurstThemeController)gameManager.GetComponent(typeof(BurstThemeController))).GetBurstTransform();
		int i = 0;
		for (int length = burstTransform.Length; i < length; i++)
		{
			if (burstTransform[i].gameObject.layer != LayerMask.NameToLayer("Player") && burstTransform[i].gameObject.layer != hideCoinLayer && burstTransform[i].renderer != null)
			{
				if (burstTransform[i].gameObject.layer == LayerMask.NameToLayer("Strike"))
				{
					burstTransform[i].renderer.material.color = burstPowerObjectColor;
				}
				else
				{
					burstTransform[i].renderer.material.color = color;
				}
				burstMapObjects.Add(burstTransform[i].gameObject);
			}
		}
		Camera main = Camera.main;
		if (main != null)
		{
			main.clearFlags = CameraClearFlags.SolidColor;
			mainCameraOriginalColor = main.backgroundColor;
			main.backgroundColor = color;
		}
	}

	/// <summary>
	/// Collects every collider on the Coin, Item, Burst or Strike layers within
	/// burstPowerDefaultDistance, and stops moving CAR or TRUCK_UP enemies.
	/// </summary>
	public virtual void SetSafeZoneObject()
	{
		Vector3 position = transform.position;
		int safeZoneLayer = GetSafeZoneLayer();
		Collider[] colliders = Physics.OverlapSphere(position, burstPowerDefaultDistance, safeZoneLayer);
		int i = 0;
		for (int length = colliders.Length; i < length; i++)
		{
			BurstMoveInfo burstMoveInfo = new BurstMoveInfo(colliders[i].gameObject);
			if (colliders[i].CompareTag("CAR") || colliders[i].CompareTag("TRUCK_UP"))
			{
				EnemyMoveController enemyMoveController = (EnemyMoveController)colliders[i].GetComponent(typeof(EnemyMoveController));
				if (enemyMoveController != null && enemyMoveController.GetMoveState())
				{
					// Records that this enemy was moving so StartMoveEnemyObject restarts only
					// enemies that were moving before.
					burstMoveInfo.moveState = true;
					enemyMoveController.SetMoveState(moveState: false);
				}
			}
			if (!RuntimeServices.EqualityOperator(enemyObjects, null))
			{
				enemyObjects.Add(burstMoveInfo);
			}
		}
	}

	/// <summary>
	/// Restores each recorded enemy's move state, skipping destroyed objects, then clears the list
	/// for the next burst.
	/// </summary>
	public virtual void StartMoveEnemyObject()
	{
		for (int i = 0; i < enemyObjects.Count; i++)
		{
			object obj = enemyObjects[i];
			if (!(obj is BurstMoveInfo))
			{
				obj = RuntimeServices.Coerce(obj, typeof(BurstMoveInfo));
			}
			BurstMoveInfo burstMoveInfo = (BurstMoveInfo)obj;
			if (RuntimeServices.EqualityOperator(burstMoveInfo, null) || burstMoveInfo.burstObject == null)
			{
				continue;
			}
			GameObject burstObject = burstMoveInfo.burstObject;
			if (burstObject.CompareTag("CAR") || burstObject.CompareTag("TRUCK_UP"))
			{
				EnemyMoveController enemyMoveController = (EnemyMoveController)burstObject.GetComponent(typeof(EnemyMoveController));
				if (enemyMoveController != null)
				{
					enemyMoveController.SetMoveState(burstMoveInfo.moveState);
				}
			}
		}
		enemyObjects.Clear();
	}

	public virtual void SetCameraMode(bool isEnter)
	{
		jsCameraControl cameraControl = (jsCameraControl)Camera.main.GetComponent(typeof(jsCameraControl));
		if (cameraControl != null)
		{
			cameraControl.setBurstCamera(isEnter);
		}
	}

	/// <summary>
	/// Places a mirrored pair at plus and minus effectPositionX, height 0.2 and the player's
	/// current z, each scaled along z by distance.
	/// </summary>
	public virtual void MakeBurstEffect(float distance, Transform effect, float effectPositionX)
	{
		if (!(effect == null))
		{
			burstEffectRight = (Transform)UnityEngine.Object.Instantiate(effect, new Vector3(effectPositionX, 0.2f, transform.position.z), Quaternion.identity);
			burstEffectRight.localScale = new Vector3(1f, 1f, distance);
			burstEffectLeft = (Transform)UnityEngine.Object.Instantiate(effect, new Vector3(0f - effectPositionX, 0.2f, transform.position.z), Quaternion.identity);
			burstEffectLeft.localScale = new Vector3(1f, 1f, distance);
		}
	}

	public virtual void MakeBurstEffect(float distance, Transform effect, Vector3 effectPosition)
	{
		if (!(effect == null))
		{
			burstEffectRight = (Transform)UnityEngine.Object.Instantiate(effect, effectPosition, Quaternion.identity);
			burstEffectRight.localScale = new Vector3(1f, 1f, distance);
			// The same position is reused for the left copy with x negated; for x 6.4 the pair
			// sits at 6.4 and -6.4.
			effectPosition.x = 0f - effectPosition.x;
			burstEffectLeft = (Transform)UnityEngine.Object.Instantiate(effect, effectPosition, Quaternion.identity);
			burstEffectLeft.localScale = new Vector3(1f, 1f, distance);
		}
	}

	public virtual void PlaySound(SoundClip sound)
	{
		if (!RuntimeServices.EqualityOperator(sound, null))
		{
			sound.PlayClipAt(transform.position);
		}
	}

	/// <summary>
	/// Each effect is parented to the player, placed at the given local position and given
	/// ObjectDestroy.
	/// </summary>
	public virtual void PlayFX(Transform fxName, Vector3 position)
	{
		if (!(fxName == null))
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(fxName, position, Quaternion.identity);
			if (transform != null)
			{
				transform.parent = base.transform;
				transform.localPosition = position;
				transform.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}
	}

	/// <summary>
	/// Keeps at most one persistent burst effect; DestroyBurstEffectFX clears the reference so the
	/// next burst can create another.
	/// </summary>
	public virtual void PlayBurstEffectFX(Transform fxName, Vector3 position)
	{
		if (!(fxName == null) && !(createdBurstEffectFX != null))
		{
			createdBurstEffectFX = (Transform)UnityEngine.Object.Instantiate(fxName, position, Quaternion.identity);
			createdBurstEffectFX.parent = base.transform;
			createdBurstEffectFX.localPosition = position;
		}
	}

	public virtual void DestroyBurstEffectFX()
	{
		if (createdBurstEffectFX != null)
		{
			UnityEngine.Object.Destroy(createdBurstEffectFX.gameObject);
			createdBurstEffectFX = null;
		}
	}

	/// <summary>
	/// Bonuses scale the base time; base 10 with timeBurst 0.1 and burstModeBonus 0.05 gives 10 +
	/// 10 * 0.15 = 11.5 seconds.
	/// </summary>
	public virtual void SetBurstPowerUpTime()
	{
		if (!RuntimeServices.EqualityOperator(ComData.selectedMoto, null))
		{
			burstPowerTime = ComData.selectedMoto.getUpgradeValue(UpgradeType.BURSTMODE);
			float skillBonus = 0f;
			if (!RuntimeServices.EqualityOperator(GameManager.charSkillValue, null))
			{
				skillBonus = GameManager.charSkillValue.timeBurst;
			}
			if (!RuntimeServices.EqualityOperator(GameManager.motoSkillValue, null))
			{
				skillBonus += GameManager.motoSkillValue.burstModeBonus;
			}
			burstPowerTime += burstPowerTime * skillBonus;
		}
	}

	/// <summary>
	/// Converts a percent item value into a fraction: 20 becomes 0.2. Left unchanged when no item
	/// info exists.
	/// </summary>
	public virtual void SetBoosterValue()
	{
		if (RuntimeServices.op_Equality(ComData.itemInfo, null) || ComData.itemInfo.Length == 0)
		{
			return;
		}
		float itemSkillValueFromType = ItemInfoController.GetItemSkillValueFromType(ItemSkillType.POWERDASH_BOOSTER, ComData.itemInfo);
		powerdashBoosterValue = itemSkillValueFromType / 100f;
	}

	public virtual void ChangeRunningMode()
	{
		Camera main = Camera.main;
		if (main != null)
		{
			main.clearFlags = CameraClearFlags.Skybox;
			main.backgroundColor = mainCameraOriginalColor;
		}
	}

	/// <summary>
	/// Runs once per frame, not per second: f_t falls by 0.1 each frame from t, so the fade spans
	/// about 30 frames.
	/// </summary>
	public virtual IEnumerator TransitionBurstMode(float t)
	{
		float f_t = t;
		while (f_t >= 0f)
		{
			for (int i = 0; i < burstMapObjects.Count; i++)
			{
				object obj = burstMapObjects[i];
				if (!(obj is GameObject))
				{
					obj = RuntimeServices.Coerce(obj, typeof(GameObject));
				}
				GameObject tempObject = (GameObject)obj;
				if (tempObject == null)
				{
					continue;
				}
				// Progress reaches 1 only when t is 3; after 10 frames f_t is 2 and progress is
				// 1/3.
				float progress = (t - f_t) / 3f;
				Color changeColor = Color.Lerp(burstPowerColor, burstOriginalColor, progress);
				Color changeObjectColor = Color.Lerp(burstPowerObjectColor, burstOriginalColor, progress);
				if (tempObject.layer != LayerMask.NameToLayer("Player") && tempObject.layer != LayerMask.NameToLayer("HideCoin") && tempObject.renderer != null)
				{
					if (tempObject.gameObject.layer == LayerMask.NameToLayer("Strike"))
					{
						tempObject.renderer.material.color = changeObjectColor;
					}
					else
					{
						tempObject.renderer.material.color = changeColor;
					}
				}
			}
			yield return null;
			f_t -= 0.1f;
		}
	}

	/// <summary>
	/// Applies one fade step directly: t of 0 gives the burst colors and t of 1 or more gives white
	/// objects plus the saved camera color with the skybox restored.
	/// </summary>
	public virtual void _TransitionBurstMode(float t)
	{
		for (int i = 0; i < burstMapObjects.Count; i++)
		{
			object obj = burstMapObjects[i];
			if (!(obj is GameObject))
			{
				obj = RuntimeServices.Coerce(obj, typeof(GameObject));
			}
			GameObject gameObject = (GameObject)obj;
			if (!(gameObject == null))
			{
				Color changeColor = Color.Lerp(burstPowerColor, burstOriginalColor, t);
				Color changeObjectColor = Color.Lerp(burstPowerObjectColor, burstOriginalColor, t);
				if (gameObject.layer != LayerMask.NameToLayer("Player") && gameObject.layer != LayerMask.NameToLayer("HideCoin") && gameObject.renderer != null)
				{
					if (gameObject.gameObject.layer == LayerMask.NameToLayer("Strike"))
					{
						gameObject.renderer.material.color = changeObjectColor;
					}
					else
					{
						gameObject.renderer.material.color = changeColor;
					}
				}
			}
		}
		Camera camera = (Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera));
		Color backgroundColor = Color.Lerp(burstPowerColor, mainCameraOriginalColor, t);
		if (!(t < 1f))
		{
			camera.clearFlags = CameraClearFlags.Skybox;
			camera.backgroundColor = mainCameraOriginalColor;
		}
		else
		{
			camera.backgroundColor = backgroundColor;
		}
	}

	public virtual void DestroyBurstEffect()
	{
		if (burstEffectLeft != null)
		{
			UnityEngine.Object.Destroy(burstEffectLeft.gameObject);
		}
		if (burstEffectRight != null)
		{
			UnityEngine.Object.Destroy(burstEffectRight.gameObject);
		}
	}

	public virtual void DisplayBurstTimeMessage()
	{
		if (burstTimeUI != null && !burstTimeUI.activeSelf)
		{
			burstTimeUI.SetActive(value: true);
		}
	}

	/// <summary>
	/// Objects without EnemyMoveAndRotate on themselves or their parent are hidden for one second
	/// and then shown again; moving enemies are instead set to move with direction 0 and destroy
	/// disabled.
	/// </summary>
	public virtual IEnumerator DestroyActiveObject(Transform objectTrans, bool isActive)
	{
		if (!(objectTrans == null))
		{
			Transform destroyTrans = objectTrans;
			EnemyMoveAndRotate enemyMoveScript = (EnemyMoveAndRotate)destroyTrans.GetComponent(typeof(EnemyMoveAndRotate));
			if (enemyMoveScript == null)
			{
				destroyTrans = objectTrans.parent;
				enemyMoveScript = (EnemyMoveAndRotate)destroyTrans.GetComponent(typeof(EnemyMoveAndRotate));
			}
			if (!(enemyMoveScript != null))
			{
				destroyTrans.gameObject.SetActive(isActive);
				yield return new WaitForSeconds(1f);
				destroyTrans.gameObject.SetActive(!isActive);
				yield break;
			}
			enemyMoveScript.canMove = true;
			enemyMoveScript.canDestroy = false;
			enemyMoveScript.direction = 0;
		}
	}

	public virtual void SendBurstModeCount()
	{
		SendMessage("SendMessageToMission", "MissionBurstModeCount", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Grants bonus start points only once: after the tutorial is completed, it writes
	/// TutorialCompleteOffer so later runs skip the grant.
	/// </summary>
	public virtual void CheckBurstPointBonus()
	{
		int tutorialComplete = PlayerPrefs.GetInt("TutorialComplete", 0);
		int tutorialCompleteOffer = PlayerPrefs.GetInt("TutorialCompleteOffer", 0);
		if (tutorialComplete != 0 && !ComData.isOfferTutorialBonus && tutorialCompleteOffer == 0)
		{
			burstPowerInitPointScore = burstPointBonusValue;
			PlayerPrefs.SetInt("TutorialCompleteOffer", 1);
		}
	}

	/// <summary>
	/// Builds a bit mask with one bit per layer; a Coin layer of 8 contributes 1 &lt;&lt; 8 = 256.
	/// </summary>
	public virtual int GetSafeZoneLayer()
	{
		int coinLayer = LayerMask.NameToLayer("Coin");
		int itemLayer = LayerMask.NameToLayer("Item");
		int burstLayer = LayerMask.NameToLayer("Burst");
		int strikeLayer = LayerMask.NameToLayer("Strike");
		int coinMask = 1 << coinLayer;
		int itemMask = 1 << itemLayer;
		int burstMask = 1 << burstLayer;
		int strikeMask = 1 << strikeLayer;
		return coinMask | itemMask | burstMask | strikeMask;
	}
}
