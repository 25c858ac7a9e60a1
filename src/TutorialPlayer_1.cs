/*
 * Runs the player in a scripted tutorial. Trigger volumes tagged with an action name set
 * TutorialManager.tutorialState and can pause play. MoveNormal and MoveSmart read keyboard or
 * touch input, and when the input matches the current state they call Send, which asks the
 * GameManager-tagged object to end that step. Obstacle triggers set bump and kill flags that
 * Update handles in order (CheckTimer, Bump, Dead, then MoveRetryPosition): Dead freezes time and
 * records where the failure happened, and the retry move pulls the player back along z in real
 * time before restoring time. The class also builds the bike and rider from ComData selections,
 * loads their animation clips, spawns effects and score labels, and runs the speed-up countdown.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class TutorialPlayer_1 : MonoBehaviour {
	/// <summary>
	/// When true, entering a tutorial trigger sets isPause and completing the matching input clears
	/// it; when false, isPause is left alone in both places.
	/// </summary>
	public bool canStopAction = true;
	public bool canBump = true;
	public bool canDead = true;
	public bool canDoubleTouch = true;
	public int touchDefaultMoveDistance = 20;
	public float defaultScreenSize = 720f;
	public float[] trackValueX = new float[]{-4.6f, 0f, 4.6f};
	public int blockConeDestroyScore = 10;
	/// <summary>
	/// World units along z that the player is moved back after a failed attempt.
	/// </summary>
	public float tutorialTransitionDistance = 30f;
	/// <summary>
	/// Seconds of real time over which MoveRetryPosition moves the player back.
	/// </summary>
	public float speeddownTime = 1f;
	public Transform fxCommon;
	public Transform fxCollision;
	public ProgressController guiProgress;
	public GameObject dashCountUI;
	public GUIText m_TxtSpeedUpField;
	/// <summary>
	/// Set by Dead on the first failure and cleared when the retry move finishes; while it is true,
	/// Update calls MoveRetryPosition every frame.
	/// </summary>
	bool isTutorialFailed;
	float currentSpeed;
	/// <summary>
	/// Real time at the failure, stored as whole seconds because of the int cast.
	/// </summary>
	int transitionTime;
	/// <summary>
	/// Player position at the failure; the retry move starts from its z.
	/// </summary>
	Vector3 lastPosition;
	int dirX = 1;
	bool isDead;
	bool isBumpKill;
	/// <summary>
	/// The side-bump flags are set in OnTriggerEnter and consumed by Bump on the next Update.
	/// </summary>
	bool isBumpLeft;
	bool isBumpRight;
	/// <summary>
	/// When true, a side bump is fatal and not just a lane shift.
	/// </summary>
	bool isDangerous;
	bool isPrevLeftMoving;
	bool isPause;
	bool isPrevTapped;
	int touchMoveDistance;
	float timeSliding;
	bool nowSlidingKey;
	Vector2 touchStart;
	bool isMoving;
	bool isHelmetMode;
	bool isSpeedUpMode;
	bool isDoubleTapMode;
	bool isTruckUp;
	/// <summary>
	/// Speed added by a boost is remembered so the matching Done method can subtract the same
	/// amount.
	/// </summary>
	float speedDashValue;
	float speedBoosterValue;
	CountdownTimer helmetTimer;
	/// <summary>
	/// Timer callbacks are wrapped as Boo ICallable objects, the type CountdownTimer takes.
	/// </summary>
	private Boo.Lang.ICallable helmetTimerCallbackFunc;
	CountdownTimer speedUpFieldTimer;
	private Boo.Lang.ICallable speedUpFieldTimerCallbackFunc;
	Transform createdSpeedupFX;
	Transform createdCommonFX;
	Transform createdSlidingFX;
	/// <summary>
	/// One slot for each value of SOUND_MOTO.
	/// </summary>
	AudioSource[] audioSources = new AudioSource[System.Enum.GetValues(typeof(SOUND_MOTO)).Length];
	/// <summary>
	/// Indexed by (int)motoType - 1 in SetCharacterAnimation, so the first moto type after NONE
	/// maps to the first entry.
	/// </summary>
	string[] charAniPath = new string[]{"Ani/m1000", "Ani/m2000", "Ani/m3000", "Ani/m4000", "Ani/m5000"};
	AnimationController[] aniControllers;

	/// <summary>
	/// Adapts a parameterless delegate to Boo's ICallable; the call arguments are ignored and null
	/// is returned.
	/// </summary>
	private class ActionCallable : Boo.Lang.ICallable {
		readonly System.Action action;
		public ActionCallable(System.Action action) {
			this.action = action;
		}
		public object Call(object[] args) {
			action();
			return null;
		}
	}

	/// <summary>
	/// The callbacks are built at construction, so they exist before SetTimer hands one to a timer.
	/// </summary>
	public TutorialPlayer_1() {
		helmetTimerCallbackFunc = new ActionCallable(HelmetPowerUpDone);
		speedUpFieldTimerCallbackFunc = new ActionCallable(SpeedUpFieldDone);
	}
	public virtual  void Awake() {
		// With no selection, SetPlayerInfo returns early, so the default animation is applied to
		// the CHARACTER-tagged object instead.
		if (ComData.selectedCharacter == null || ComData.selectedMoto == null) SetDefaultAnimation();
		SetPlayerInfo();
	}
	public virtual  void Start() {
		// On mobile the screen is locked to portrait, and a sleep timeout of -1 keeps the display
		// from sleeping.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.sleepTimeout = -1;
		}
		// Collected in Start, after Awake has attached the bike and rider, so their
		// AnimationControllers are included; PlayAnimation does nothing before this runs.
		aniControllers = gameObject.GetComponentsInChildren<AnimationController>();
	}
	/// <summary>
	/// Each branch fires only when its input matches the current tutorial state, so input for any
	/// other action is ignored; a match unpauses (if allowed) and ends the step.
	/// </summary>
	public virtual  void MoveNormal() {
		float horizontal = Input.GetAxisRaw("Horizontal");
		bool buttonDown = Input.GetButtonDown("Horizontal");
		if (buttonDown && TutorialManager.tutorialState == TUTORIAL_STATE.RIGHT) {
			if (canStopAction) isPause = false;
			Send();
		} else if (buttonDown && TutorialManager.tutorialState == TUTORIAL_STATE.LEFT) {
			if (canStopAction) isPause = false;
			Send();
		}
		if (Input.GetKeyDown(KeyCode.DownArrow) && TutorialManager.tutorialState == TUTORIAL_STATE.SLIDING) {
			if (canStopAction) isPause = false;
			Send();
		}
		// Dash uses GetButton, so holding Fire1 counts, but only once the PowerDashControl reports
		// its dash has started.
		if (Input.GetButton("Fire1") && TutorialManager.tutorialState == TUTORIAL_STATE.DASH && IsPowerDashStart()) {
			if (canStopAction) isPause = false;
			Send();
		}
		if (Input.GetButtonDown("Jump") && TutorialManager.tutorialState == TUTORIAL_STATE.JUMP) {
			if (canStopAction) isPause = false;
			Send();
		}
		if (Input.GetButtonDown("DoubleTap") && TutorialManager.tutorialState == TUTORIAL_STATE.HELMET) {
			if (canStopAction) isPause = false;
			Send();
		}
	}
	/// <summary>
	/// Reads only the first touch. A swipe longer than touchMoveDistance is classified by its
	/// dominant axis. For example, a start at (100,200) and a current point at (40,210) give
	/// |dx|=60 &gt; |dy|=10 with x decreasing, which is a left swipe and completes only the LEFT
	/// state. Screen y grows upward, so a falling y means SLIDING and a rising y means JUMP.
	/// </summary>
	public virtual  void MoveSmart() {
		if (Input.touches.Length > 0) {
			Touch touch = Input.touches[0];
			// Each new touch resets the swipe origin and the sliding timer.
			if (touch.phase == TouchPhase.Began) {
				touchStart = touch.position;
				isMoving = false;
				nowSlidingKey = true;
				timeSliding = 0;
			} else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended) {
				Vector2 touchPosition = touch.position;
				float distance = (touchStart - touchPosition).magnitude;
				if (!isMoving && distance > touchMoveDistance) {
					if (Mathf.Abs(touchPosition.x - touchStart.x) > Mathf.Abs(touchPosition.y - touchStart.y)) {
						if (touchStart.x > touchPosition.x && TutorialManager.tutorialState == TUTORIAL_STATE.LEFT) {
							if (canStopAction) isPause = false;
							Send();
						} else if (touchStart.x < touchPosition.x && TutorialManager.tutorialState == TUTORIAL_STATE.RIGHT) {
							if (canStopAction) isPause = false;
							Send();
						}
					} else if (touchStart.y > touchPosition.y && TutorialManager.tutorialState == TUTORIAL_STATE.SLIDING) {
						if (canStopAction) isPause = false;
						Send();
					} else if (touchStart.y < touchPosition.y && TutorialManager.tutorialState == TUTORIAL_STATE.JUMP) {
						if (canStopAction) isPause = false;
						Send();
					}
				}
				// Release-only checks: a dash that has started completes the step, and a double
				// tap is tested here.
				if (touch.phase == TouchPhase.Ended) {
					if (IsPowerDashStart()) {
						if (canStopAction) isPause = false;
						Send();
					}
					// A double tap counts only if the finger moved 10 pixels or less, tapCount is
					// at least 2 and the previous touch was a tap.
					if (distance <= 10 && touch.tapCount >= 2 && isPrevTapped && TutorialManager.tutorialState == TUTORIAL_STATE.HELMET) {
						if (canStopAction) isPause = false;
						Send();
					}
					// Remembers whether this release was a tap (10 pixels or less), which the next
					// double-tap test needs.
					isPrevTapped = distance <= 10;
				}
			}
		}
	}
	/// <summary>
	/// Nothing runs during INTRO. Bump comes before Dead so that a flag raised by a trigger becomes
	/// a death in the same frame.
	/// </summary>
	public virtual  void Update() {
		if (TutorialManager.tutorialState == TUTORIAL_STATE.INTRO) {
			return ;
		}
		CheckTimer();
		Bump();
		Dead();
		if (isTutorialFailed) MoveRetryPosition();
	}
	/// <summary>
	/// Tutorial tags switch the state and pause, and STOP moves to OUTRO. BLOCK_PASS kills unless
	/// the player is sliding or power-dashing. BLOCK_KILL kills unless power dash or burst is
	/// active. Side blocks flag a bump unless both power dash and burst are active: with power dash
	/// on and burst off, the bump still happens. A helmet does not stop the kill flag; Dead checks
	/// it.
	/// </summary>
	public virtual  void OnTriggerEnter(Collider other) {
		Transform activeObjTrans = null;
		string otherTag = other.tag;
		if (otherTag == "MOVE_LEFT") {
			TutorialManager.tutorialState = TUTORIAL_STATE.LEFT;
			if (canStopAction) isPause = true;
		} else if (otherTag == "MOVE_RIGHT") {
			TutorialManager.tutorialState = TUTORIAL_STATE.RIGHT;
			if (canStopAction) isPause = true;
		} else if (otherTag == "JUMP") {
			TutorialManager.tutorialState = TUTORIAL_STATE.JUMP;
			if (canStopAction) isPause = true;
		} else if (otherTag == "SLIDING") {
			TutorialManager.tutorialState = TUTORIAL_STATE.SLIDING;
			if (canStopAction) isPause = true;
		} else if (otherTag == "HELMET") {
			TutorialManager.tutorialState = TUTORIAL_STATE.HELMET;
			if (canStopAction) isPause = true;
		} else if (otherTag == "DASH") {
			TutorialManager.tutorialState = TUTORIAL_STATE.DASH;
			if (canStopAction) isPause = true;
		} else if (otherTag == "STOP") TutorialManager.tutorialState = TUTORIAL_STATE.OUTRO; else if (otherTag == "BLOCK_PASS") {
			if (!MoveController.isSliding) {
				if (!PowerDashControl.isPowerDashMode) isBumpKill = true;
				AudioPlayEffect(SOUND_EFFECT.FRONT_COL, transform.position);
				if (!HelmetController.isHelmetMode) FXPlayCollision(fxCollision, new Vector3(0, 1.5f, 0));
			}
		} else if (otherTag == "BLOCK_KILL") {
			if (!PowerDashControl.isPowerDashMode && !BurstPowerControl.canBurstPower) isBumpKill = true;
			AudioPlayEffect(SOUND_EFFECT.FRONT_COL, transform.position);
			if (!PowerDashControl.isPowerDashMode && !HelmetController.isHelmetMode) FXPlayCollision(fxCollision, new Vector3(0, 1.5f, 0));
		} else if (otherTag == "BLOCK_LEFT") {
			if (!PowerDashControl.isPowerDashMode || !BurstPowerControl.canBurstPower) isBumpLeft = true;
			PlayAnimation(ANI_STATE.COLLIDER);
			AudioPlayEffect(SOUND_EFFECT.SIDE_COL, transform.position);
			if (!PowerDashControl.isPowerDashMode && !HelmetController.isHelmetMode && !PowerDashControl.isPowerDashMode && !BurstPowerControl.canBurstPower) FXPlayCollision(fxCollision, new Vector3(0, 1.5f, 0));
		} else if (otherTag == "BLOCK_RIGHT") {
			if (!PowerDashControl.isPowerDashMode || !BurstPowerControl.canBurstPower) isBumpRight = true;
			PlayAnimation(ANI_STATE.COLLIDER);
			AudioPlayEffect(SOUND_EFFECT.SIDE_COL, transform.position);
			if (!PowerDashControl.isPowerDashMode && !HelmetController.isHelmetMode && !PowerDashControl.isPowerDashMode && !BurstPowerControl.canBurstPower) FXPlayCollision(fxCollision, new Vector3(0, 1.5f, 0));
		} else if (otherTag == "BLOCK_CONE") {
			// Cones never kill; they are released or hidden, and a score label is shown.
			StartCoroutine(DestroyActiveObject(other.transform, false));
			AudioPlayEffect(SOUND_EFFECT.FRONT_COL, transform.position);
			FXPlayCollision(fxCollision, new Vector3(0, 1.5f, 0));
			DisplayDestroyScore(other.gameObject);
		}
	}
	public virtual  void OnCollisionEnter(Collision collisionInfo) {
		// isTruckUp is true while the player is in physical contact with a TRUCK_UP object.
		if (collisionInfo.gameObject.tag == "TRUCK_UP") isTruckUp = true;
	}
	public virtual  void OnCollisionExit(Collision collisionInfo) {
		if (collisionInfo.gameObject.tag == "TRUCK_UP") isTruckUp = false;
	}
	/// <summary>
	/// Grounded means the downward ray hits any collider within 0.3 units of the pivot.
	/// </summary>
	public virtual  bool IsGrounded() {
		return Physics.Raycast(transform.position, -Vector3.up, 0.3f);
	}
	/// <summary>
	/// DontRequireReceiver means no error is raised if the GameManager has no EndTutorial handler;
	/// with no GameManager found, nothing happens.
	/// </summary>
	public virtual  void Send() {
		GameObject gameManager = GameObject.FindWithTag("GameManager");
		if (gameManager != null) gameManager.SendMessage("EndTutorial", SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// Returns false when this object has no PowerDashControl.
	/// </summary>
	public virtual  bool IsPowerDashStart() {
		PowerDashControl cActive = (PowerDashControl) gameObject.GetComponent(typeof(PowerDashControl));
		if (cActive && cActive.IsPowerDashStart()) return true;
		return false;
	}
	/// <summary>
	/// A left bump decrements and a right bump increments MoveController.directionX, so both in one
	/// frame cancel out. While canBump is false, the flags stay set until it becomes true.
	/// </summary>
	public virtual  void Bump() {
		if (canBump) {
			if (isBumpLeft || isBumpRight) {
				if (isBumpLeft) {
					MoveController.directionX--;
					isBumpLeft = false;
				}
				if (isBumpRight) {
					MoveController.directionX++;
					isBumpRight = false;
				}
				if (isDangerous) {
					isDead = true;
					isDangerous = false;
				}
			}
			if (isBumpKill) {
				isBumpKill = false;
				isDead = true;
			}
		}
	}
	/// <summary>
	/// While HelmetController.isHelmetMode is set, isDead stays true, so the death takes effect as
	/// soon as helmet mode ends. Only the first failure records the time and position, so further
	/// deaths during the retry move do not reset where it started.
	/// </summary>
	public virtual  void Dead() {
		if (canDead && isDead && !HelmetController.isHelmetMode) {
			Time.timeScale = 0;
			isDead = false;
			if (!isTutorialFailed) {
				isTutorialFailed = true;
				transitionTime = (int) Time.realtimeSinceStartup;
				lastPosition = transform.position;
			}
			DestroyCommonFX();
			DestroySpeedUpFX();
		}
	}
	/// <summary>
	/// Only the speed-up timer is ticked, once per Update.
	/// </summary>
	public virtual  void CheckTimer() {
		if (speedUpFieldTimer != null) {
			speedUpFieldTimer.doCountdown();
		}
	}
	/// <summary>
	/// Objects with EnemyMoveAndRotate are set moving with direction 0 instead of being hidden.
	/// Others are set to isActive, then to the opposite after one second; for a cone (isActive
	/// false) that means hidden, then shown again. WaitForSeconds uses scaled time, so while
	/// timeScale is 0 the second step waits.
	/// </summary>
	public virtual  IEnumerator DestroyActiveObject(Transform objectTrans, bool isActive) {
		if (objectTrans != null) {
			EnemyMoveAndRotate enemyMoveScript = (EnemyMoveAndRotate) objectTrans.GetComponent(typeof(EnemyMoveAndRotate));
			if (enemyMoveScript != null) {
				enemyMoveScript.canMove = true;
				enemyMoveScript.canDestroy = false;
				enemyMoveScript.direction = 0;
			} else {
				objectTrans.gameObject.SetActive(isActive);
				yield return new WaitForSeconds(1f);
				objectTrans.gameObject.SetActive(!isActive);
			}
		}
	}
	/// <summary>
	/// Works on the parent of the given transform, so it expects the collider to be a child of the
	/// object being removed.
	/// </summary>
	public virtual  void DestroyObject(Transform objectTrans) {
		if (objectTrans != null) {
			EnemyMoveAndRotate enemyMoveScript = (EnemyMoveAndRotate) objectTrans.parent.GetComponent(typeof(EnemyMoveAndRotate));
			if (enemyMoveScript != null) {
				enemyMoveScript.canMove = true;
				enemyMoveScript.direction = 0;
			} else Destroy(objectTrans.parent.gameObject);
		}
	}
	/// <summary>
	/// A score is shown only for objects with EnemyMoveAndRotate, using its destroyScore.
	/// </summary>
	public virtual  void DisplayDestroyScore(GameObject targetObject) {
		EnemyMoveAndRotate enemyMoveScript = (EnemyMoveAndRotate) targetObject.GetComponent(typeof(EnemyMoveAndRotate));
		if (enemyMoveScript != null) DisplayDestroyScore(targetObject.transform.position, enemyMoveScript.destroyScore);
	}
	public virtual  void DisplayDestroyScore(Vector3 targetPosition, int destroyScore) {
		Camera mainCam = Camera.main;
		if (mainCam == null || dashCountUI == null) return ;
		Vector3 screenPos = mainCam.WorldToScreenPoint(targetPosition);
		// Scales screen pixels to a UI space 1280 units tall, then moves the origin to the centre.
		// For example, at 1280x720, ratio is 1.778, so the screen point (640,360) becomes
		// (1137.8,640), which centres to (0,0); the label then sits at (0,50).
		float ratio = 1280 / mainCam.pixelHeight;
		Vector3 sizeScreenSize = new Vector3(mainCam.pixelWidth * ratio, 1280, 0);
		Vector3 screenPos1280 = new Vector3(screenPos.x * ratio, screenPos.y * ratio, 0);
		Vector3 adjustCenterPos = new Vector3(screenPos1280.x - sizeScreenSize.x / 2, screenPos1280.y - 640, 0);
		if (dashCountUI != null) {
			Transform parent = dashCountUI.transform.parent;
			if (parent != null) {
				// Clones the template label under the template's own parent, so it shares that UI
				// space.
				GameObject newChild = NGUITools.AddChild(parent.gameObject, dashCountUI);
				if (newChild != null) {
					newChild.transform.localPosition = adjustCenterPos + new Vector3(0, 50, 0);
					newChild.transform.localScale = dashCountUI.transform.localScale;
					newChild.SetActive(true);
					UILabel newLabel = (UILabel) newChild.GetComponent(typeof(UILabel));
					if (newLabel != null) newLabel.text = "+" + destroyScore.ToString();
				}
			}
		}
	}
	/// <summary>
	/// The first call enables helmet mode and starts the progress bar; a call while active only
	/// resets the timer, and only if helmetTimer exists.
	/// </summary>
	public virtual  void HelmetPowerUp(float powerupTime, int count) {
		if (!isHelmetMode) {
			isHelmetMode = true;
			guiProgress.SetItemProgress((int)TIMER_TYPE.HELMET, powerupTime, count);
		} else if (helmetTimer != null) helmetTimer.setStartTime(powerupTime);
	}
	/// <summary>
	/// Clears the undead flag, swaps the helmet bar for the reuse bar starting at 3, and leaves
	/// helmet mode.
	/// </summary>
	public virtual  void HelmetPowerUpDone() {
		HelmetUse.isUndeadMode = false;
		float timerStartPercent = 3f;
		guiProgress.DeleteItemProgress((int)TIMER_TYPE.HELMET, true);
		guiProgress.ReuseItemProgress((int)TIMER_TYPE.HELMET_REUSE, timerStartPercent);
		isHelmetMode = false;
	}
	/// <summary>
	/// The boost is added to currentSpeed only when neither burst nor power dash is active. A call
	/// while active restarts the countdown and does not add speed again; the booster animation
	/// plays on every call.
	/// </summary>
	public virtual  void SpeedUpField(float powerupTime, float speedUpCount) {
		if (!isSpeedUpMode) {
			if (!BurstPowerControl.canBurstPower && !PowerDashControl.isPowerDashMode) {
				currentSpeed += speedUpCount;
				speedBoosterValue = speedUpCount;
			}
			isSpeedUpMode = true;
			SetCameraMode(true);
			AudioController.soundMoto = SOUND_MOTO.SPEEDUP;
			speedUpFieldTimer = SetTimer(speedUpFieldTimerCallbackFunc, powerupTime, m_TxtSpeedUpField);
		} else if (speedUpFieldTimer != null) speedUpFieldTimer.setStartTime(powerupTime);
		PlayAnimation(ANI_STATE.BOOSTER);
	}
	/// <summary>
	/// Runs when the speed-up countdown ends. It undoes the boost under the same condition used to
	/// add it, asks the camera to fade out, and moves the tutorial to LOAD.
	/// </summary>
	public virtual  void SpeedUpFieldDone() {
		isSpeedUpMode = false;
		if (!BurstPowerControl.canBurstPower && !PowerDashControl.isPowerDashMode) currentSpeed -= speedBoosterValue;
		DestroySpeedUpFX();
		if (!PowerDashControl.isPowerDashMode) SetCameraMode(false);
		Camera.main.SendMessage("FadeOut", SendMessageOptions.DontRequireReceiver);
		TutorialManager.tutorialState = TUTORIAL_STATE.LOAD;
	}
	public virtual  void PowerDashDone() {
		if (!isSpeedUpMode && !BurstPowerControl.canBurstPower) currentSpeed -= speedDashValue;
	}
	public virtual  void SetCameraMode(bool isEnter) {
		jsCameraControl burstCam = (jsCameraControl) Camera.main.GetComponent(typeof(jsCameraControl));
		if (burstCam != null) burstCam.setBurstCamera(isEnter);
	}
	/// <summary>
	/// Returns null without a callback. Otherwise it returns a running timer set to powerupTime; a
	/// given GUIText is attached and tinted magenta.
	/// </summary>
	public virtual  CountdownTimer SetTimer(Boo.Lang.ICallable callbackFunc, float powerupTime, GUIText displayText) {
		if (callbackFunc == null) {
			return null;
		}
		CountdownTimer timer = new CountdownTimer();
		if (timer == null) {
			return null;
		}
		timer.setStartTime(powerupTime);
		timer.setTimerDoneCallbackFunc(callbackFunc);
		timer.setTimerState(true);
		if (displayText != null) {
			timer.setGUIText(displayText);
			displayText.material.color = Color.magenta;
		}
		return timer;
	}
	public virtual  void AudioPlayEffect(AudioClip audioEffect, Vector3 position, float volume) {
		if (audioEffect != null) AudioSource.PlayClipAtPoint(audioEffect, position, volume);
	}
	/// <summary>
	/// Plays through the AudioManager on the GameManager-tagged object, which must carry that
	/// component.
	/// </summary>
	public virtual  void AudioPlayEffect(SOUND_EFFECT audioType, Vector3 position) {
		GameObject gameManager = GameObject.FindWithTag("GameManager");
		if (gameManager != null) ((AudioManager) gameManager.GetComponent(typeof(AudioManager))).AudioPlayEffect(audioType, position);
	}
	public virtual  void AudioStopEffect(SOUND_EFFECT audioType) {
		GameObject gameManager = GameObject.FindWithTag("GameManager");
		if (gameManager != null) {
		}
	}
	/// <summary>
	/// The spawned effect is reparented to the player and given the offset as localPosition, so the
	/// offset is relative to the player, not the world; ObjectDestroy is attached to each instance.
	/// </summary>
	public virtual  void FXPlay(Transform fx_name, Vector3 position) {
		if (fx_name != null) {
			Transform newFx = (Transform) Instantiate(fx_name, position, Quaternion.identity);
			if (newFx != null) {
				newFx.parent = transform;
				newFx.localPosition = position;
				newFx.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}
	}
	public virtual  void FXPlayCollision(Transform fx_name, Vector3 position) {
		if (fx_name != null) {
			// Same as FXPlay but rotated 90 degrees about x.
			Transform newFx = (Transform) Instantiate(fx_name, position, Quaternion.Euler(90, 0, 0));
			if (newFx != null) {
				newFx.parent = transform;
				newFx.localPosition = position;
				newFx.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}
	}
	/// <summary>
	/// At most one speed-up effect exists; the tracked instance lets DestroySpeedUpFX remove it.
	/// </summary>
	public virtual  void PlaySpeedUpFX(Transform instanceFX) {
		if (instanceFX != null && createdSpeedupFX == null) {
			createdSpeedupFX = (Transform) Instantiate(instanceFX, new Vector3(0, 0.722975f, -0.16506f), Quaternion.Euler(275, 0, 0));
			createdSpeedupFX.parent = transform;
			createdSpeedupFX.localPosition = new Vector3(0, 0.722975f, -0.16506f);
		}
	}
	public virtual  void DestroySpeedUpFX() {
		if (createdSpeedupFX != null) {
			Destroy(createdSpeedupFX.gameObject);
			createdSpeedupFX = null;
		}
	}
	public virtual  void PlayCommonFX() {
		if (fxCommon != null && createdCommonFX == null) {
			createdCommonFX = (Transform) Instantiate(fxCommon, new Vector3(0, 1, 3), Quaternion.Euler(270, 0, 0));
			createdCommonFX.parent = transform;
			createdCommonFX.localPosition = new Vector3(0, 1, 3);
		}
	}
	public virtual  void DestroyCommonFX() {
		if (createdCommonFX != null) {
			Destroy(createdCommonFX.gameObject);
			createdCommonFX = null;
		}
	}
	/// <summary>
	/// Tries the PROGRESS_GUI-tagged object first, then falls back to a scene-wide search.
	/// </summary>
	public virtual  void SetProgressGUIController() {
		GameObject gameObj = GameObject.FindWithTag("PROGRESS_GUI");
		if (gameObj != null) guiProgress = (ProgressController) gameObj.GetComponentInChildren(typeof(ProgressController));
		if (guiProgress == null) SearchGUIProgressScript();
		if (guiProgress == null) {
		}
	}
	public virtual  void SearchGUIProgressScript() {
		var progresss = (ProgressController[]) FindObjectsOfType(typeof(ProgressController));
		// With several controllers in the scene, the last one enumerated is kept.
		foreach( ProgressController progress in progresss)guiProgress = progress;
	}
	/// <summary>
	/// z is interpolated from the failure z to speeddownTime seconds of real time later; Lerp
	/// clamps rates above 1. For example, with distance 30 and 1 second, z is 15 back at 0.5 s and
	/// 30 back from 1 s on. Once within 0.5 of the destination, the method clears the failure and
	/// restores timeScale.
	/// </summary>
	public virtual  void MoveRetryPosition() {
		float currentTransitionTime = Time.realtimeSinceStartup - transitionTime;
		float currentPositionZ = lastPosition.z;
		float destPositionZ = currentPositionZ - tutorialTransitionDistance;
		if (transform.position.z - destPositionZ >= 0.5f) {
			float rateX = currentTransitionTime / speeddownTime;
			float moveToPosX = Mathf.Lerp(currentPositionZ, destPositionZ, rateX);
			Vector3 newPosition = transform.position;
			newPosition.z = moveToPosX;
			transform.position = newPosition;
		} else {
			isTutorialFailed = false;
			Time.timeScale = 1.0f;
		}
	}
	/// <summary>
	/// Uses position, not time, for the blend ratio: the ratio grows as the player nears the
	/// destination. Time resumes once the player is behind the destination.
	/// </summary>
	public virtual  void MoveRetryPosition1() {
		float currentTransitionTime = Time.realtimeSinceStartup - transitionTime;
		Vector3 destPosition = lastPosition;
		destPosition.z -= tutorialTransitionDistance;
		if (destPosition.z <= transform.position.z) {
			float distanceToTarget = Vector3.Distance(destPosition, transform.position);
			float ratio = (tutorialTransitionDistance - distanceToTarget) / tutorialTransitionDistance;
			Vector3 newPos = Vector3.Lerp(lastPosition, destPosition, ratio);
			transform.position = newPos;
		} else {
			isTutorialFailed = false;
			Time.timeScale = 1.0f;
		}
	}
	/// <summary>
	/// The local transitionTime hides the field. The loop runs to the end within this one call,
	/// timed by real seconds.
	/// </summary>
	public virtual  void MoveRetryPosition2() {
		float transitionTime = Time.realtimeSinceStartup;
		float currentTransitionTime = transform.position.z;
		float destTransitionTime = currentTransitionTime - tutorialTransitionDistance;
		float duringTime = Time.realtimeSinceStartup - transitionTime;
		while (duringTime < speeddownTime) {
			float speedrate = Mathf.Lerp(currentTransitionTime, destTransitionTime, (speeddownTime - duringTime) / speeddownTime);
			Vector3 newPosition = transform.position;
			newPosition.z = transform.position.z - speedrate;
			transform.position = newPosition;
			duringTime = Time.realtimeSinceStartup - transitionTime;
		}
		isTutorialFailed = false;
	}
	/// <summary>
	/// Needs both selections with non-empty paths. It replaces any MOTO-tagged object with the
	/// selected bike (turned 90 degrees about y) under the player, then places the rider under the
	/// bike at the local position of the bike's "center" child.
	/// </summary>
	public virtual  void SetPlayerInfo() {
		if (ComData.selectedMoto == null || ComData.selectedCharacter == null) return ;
		if (string.IsNullOrEmpty(ComData.selectedMoto.motoObjectPath) || string.IsNullOrEmpty(ComData.selectedCharacter.charGameObjectPath)) return ;
		GameObject foundObject = GameObject.FindWithTag("MOTO");
		if (foundObject != null) Destroy(foundObject);
		foundObject = (GameObject) Instantiate((GameObject) Resources.Load(DataParser.ToResourcesPath(ComData.selectedMoto.motoObjectPath), typeof(GameObject)), Vector3.zero, Quaternion.Euler(0, 90, 0));
		if (foundObject != null) {
			foundObject.transform.parent = transform;
			Transform placeTrans = foundObject.transform.Find("center");
			GameObject charObject = (GameObject) Instantiate((GameObject) Resources.Load(DataParser.ToResourcesPath(ComData.selectedCharacter.charGameObjectPath), typeof(GameObject)), Vector3.zero, Quaternion.identity);
			if (charObject != null) {
				charObject.transform.parent = foundObject.transform;
				charObject.transform.localPosition = placeTrans.localPosition;
				SetCharacterAnimation(charObject, ComData.selectedMoto.motoType);
			}
		}
	}
	/// <summary>
	/// MotoType.NONE is skipped because it has no entry in charAniPath.
	/// </summary>
	public virtual  void SetCharacterAnimation(GameObject charObject, MotoType motoType) {
		if (motoType == MotoType.NONE) return ;
		var aniPath = charAniPath[((int) motoType - 1)];
		if (string.IsNullOrEmpty(aniPath)) return ;
		var aniObjects = Resources.LoadAll(DataParser.ToResourcesPath(aniPath), typeof(AnimationClip));
		if (aniObjects != null) {
			foreach( var aniObject in aniObjects)SetAnimationClip(charObject.animation, (AnimationClip) aniObject);
		}
	}
	/// <summary>
	/// Each clip is added under its own name; "charrun" also becomes the default clip and plays
	/// automatically.
	/// </summary>
	public virtual  void SetAnimationClip(Animation animation, AnimationClip aniClip) {
		if (animation == null) return ;
		animation.AddClip(aniClip, aniClip.name);
		if (aniClip.name == "charrun") {
			animation.clip = aniClip;
			animation.playAutomatically = true;
		}
	}
	public virtual  void SetDefaultAnimation() {
		GameObject charObject = GameObject.FindWithTag("CHARACTER");
		SetCharacterAnimation(charObject, MotoType.REPLICA);
	}
	/// <summary>
	/// Forwards the state to every AnimationController collected in Start.
	/// </summary>
	public virtual  void PlayAnimation(ANI_STATE aniType) {
		if (aniControllers != null) {
			foreach( AnimationController aniController in aniControllers)aniController.PlayAnimation(aniType);
		}
	}
	public virtual  void Main() {
	}
}
