/*
 * Turns a held slide input into a timed power dash. Each frame Update reads keyboard or touch
 * input, which sets the static ready flag once the slide has been held for SLIDING_POWERUP_TIME,
 * and then starts the PowerDash coroutine. While ready, PowerDash fills a progress circle over
 * powerDashCastingTime. Once the circle is full it arms a CountdownTimer of powerDashResetTime,
 * and if that timer runs out, PowerDashReset cancels the charge. Releasing the slide after the
 * circle is full enters dash mode, which speeds the player up, switches the camera and lasts
 * powerDashInfo.powerUpTime seconds, during which trigger hits remove blocks and add experience
 * and burst points.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class DashScoreInfo
{
	public Vector3 targetPosition;
	public int destroyScore;
	public int burstPowerPoint;
}

[System.Serializable]
public class PowerDashControl : MonoBehaviour
{
	public bool canPowerDash = true;
	public bool canPowerDashBuffReuse = true;
	public GameObject powerDashProgressObject;
	public float powerDashCastingTime = 2.0f;
	public float powerDashResetTime = 3.0f;
	public int powerDashDriveExpValue = 2;
	public float powerDashSpeedUpCount = 3.0f;
	public burstModeInfo powerDashInfo = new burstModeInfo();
	public Transform fxPowerDashBuff;
	public Transform fxPowerDashReady;
	public Transform fxPowerDash;
	public Transform fxPowerDashHit;
	public SoundClip soundDashBuff = new SoundClip();
	public SoundClip soundDashReady = new SoundClip();
	public SoundClip soundDash = new SoundClip();
	public SoundClip soundDashHit = new SoundClip();
	public float SLIDING_POWERUP_TIME = 1f;
	/// <summary>
	/// Static, so one value is shared by every instance and readable elsewhere; it turns true once
	/// the slide has been held long enough and is cleared on key release, touch end or a swipe.
	/// </summary>
	public static bool isReadyPowerDash;
	/// <summary>
	/// True from the frame the dash is released until its slow-down finishes; OnTriggerEnter acts
	/// only while it is set, and slide holding does not build a charge meanwhile.
	/// </summary>
	public static bool isPowerDashMode;
	/// <summary>
	/// Cancels the current charge: set by a sideways or jump press while ready, or by
	/// PowerDashReset when the reset timer expires, and it keeps MoveNormal from building a new
	/// charge until the down key is released.
	/// </summary>
	public static bool isEndPowerDash;

	/// <summary>
	/// Built in the constructor so it exists before SetTimer is first called; when the reset timer
	/// fires it calls PowerDashReset on this instance.
	/// </summary>
	private Boo.Lang.ICallable powerDashResetTimerCallbackFunc;
	private ProgressCircle powerDashProgress;
	private CountdownTimer powerDashResetTimer;
	/// <summary>
	/// Set when the circle is full and consumed by the next frame in which the ready flag is false,
	/// which starts dash mode; PowerDashReset clears it so a release after a timeout does not dash.
	/// </summary>
	private bool isStartPowerDash;
	private bool isDashBuffSoundPlay;
	private bool isDashReadySoundPlay;
	private Transform createdDashBuffFX;
	private Transform createdDashReadyFX;
	private Transform createdDashFX;
	/// <summary>
	/// Last object struck during a dash; only consecutive hits on the same object are skipped, so
	/// an object hit again after a different one is counted again.
	/// </summary>
	private Transform lastHitTransform;
	private bool isPowerDashAlertOn;
	/// <summary>
	/// Seconds the slide has been held; compared against SLIDING_POWERUP_TIME and set back to zero
	/// whenever the slide ends.
	/// </summary>
	private float timeSliding;
	private bool nowSlidingKey;
	private Vector2 touchStart;
	private bool isMoving;
	/// <summary>
	/// One source per SOUND_DASH value, filled by initSound; enum values serve as indices, so they
	/// must run from zero to the count minus one.
	/// </summary>
	private AudioSource[] audioSources = new AudioSource[System.Enum.GetValues(typeof(SOUND_DASH)).Length];

	private sealed class ResetCallback : Boo.Lang.ICallable
	{
		private readonly PowerDashControl owner;

		public ResetCallback(PowerDashControl owner)
		{
			this.owner = owner;
		}

		public object Call(object[] args)
		{
			owner.PowerDashReset();
			return null;
		}
	}

	public PowerDashControl()
	{
		powerDashResetTimerCallbackFunc = new ResetCallback(this);
	}

	public void Awake()
	{
		// Cleared before the early return so a value left by an earlier instance is reset even
		// when no progress object is set.
		isReadyPowerDash = false;
		if (!powerDashProgressObject)
			return;
		powerDashProgress = powerDashProgressObject.GetComponent<ProgressCircle>();
		isReadyPowerDash = false;
		isPowerDashMode = false;
		isEndPowerDash = false;
	}

	public void Start()
	{
		// Skill values scale both durations by the summed character and vehicle fractions: a
		// powerUpTime of 10 with 0.1 and 0.2 becomes 10 + 10 * 0.3 = 13, and a casting time of 2
		// with 0.15 and 0.1 becomes 2 - 2 * 0.25 = 1.5.
		if (GameManager.charSkillValue != null)
		{
			float charDashTime = GameManager.charSkillValue.timeDash;
			float motoDashTime = GameManager.motoSkillValue.timeDash;
			powerDashInfo.powerUpTime += powerDashInfo.powerUpTime * (charDashTime + motoDashTime);
			float charCastingTime = GameManager.charSkillValue.timeDashCasting;
			float motoCastingTime = GameManager.motoSkillValue.timeDashCasting;
			powerDashCastingTime -= powerDashCastingTime * (charCastingTime + motoCastingTime);
		}
		// Must run before SoundPlayDash or SoundStopDash, which index audioSources directly.
		initSound();
	}

	/// <summary>
	/// Keyboard path: holding the down arrow accumulates timeSliding, so with SLIDING_POWERUP_TIME
	/// of 1 the ready flag turns on after one second; a sideways or jump press while ready marks
	/// the charge as ended.
	/// </summary>
	public void MoveNormal()
	{
		float horizontalValue = Input.GetAxisRaw("Horizontal");
		bool horiKey = Input.GetButtonDown("Horizontal");
		if (horiKey && horizontalValue > 0)
		{
			if (isReadyPowerDash)
				isEndPowerDash = true;
		}
		else if (horiKey && horizontalValue < 0)
		{
			if (isReadyPowerDash)
				isEndPowerDash = true;
		}
		if (Input.GetButtonDown("Jump"))
		{
			if (isReadyPowerDash)
				isEndPowerDash = true;
		}
		// Releasing the down arrow clears both flags, which lets PowerDash, running later in the
		// same Update, either clear an unfinished circle or start the dash if the circle had
		// filled.
		if (Input.GetKeyUp(KeyCode.DownArrow))
		{
			timeSliding = 0;
			isReadyPowerDash = false;
			isEndPowerDash = false;
		}
		else if (Input.GetKey(KeyCode.DownArrow) && !isPowerDashMode && !isEndPowerDash)
		{
			timeSliding += Time.deltaTime;
			if (timeSliding >= SLIDING_POWERUP_TIME)
				isReadyPowerDash = true;
			else
				isReadyPowerDash = false;
		}
	}

	/// <summary>
	/// Touch path: a touch that stays within MoveController.touchMoveDistance of where it began
	/// counts as a held slide, while moving farther turns it into a swipe and clears the charge;
	/// lifting the finger clears it too.
	/// </summary>
	public void MoveSmart()
	{
		if (Input.touches.Length > 0)
		{
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began)
			{
				touchStart = touch.position;
				isMoving = false;
				nowSlidingKey = true;
				timeSliding = 0;
			}
			else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended)
			{
				Vector2 touchEnd = touch.position;
				float touchDistance = (touchStart - touchEnd).magnitude;
				// isMoving makes the swipe reset happen once per touch rather than on every Moved
				// event.
				if (!isMoving && touchDistance > MoveController.touchMoveDistance)
				{
					isMoving = true;
					nowSlidingKey = false;
					isReadyPowerDash = false;
					isEndPowerDash = false;
					timeSliding = 0;
				}
				if (touch.phase == TouchPhase.Ended)
				{
					nowSlidingKey = false;
					isReadyPowerDash = false;
					isEndPowerDash = false;
					timeSliding = 0;
				}
			}
			// Runs after the phase checks, so on the frame the finger lifts nowSlidingKey is
			// already false and no time is added.
			if (nowSlidingKey && !isPowerDashMode)
			{
				timeSliding += Time.deltaTime;
				if (timeSliding >= SLIDING_POWERUP_TIME)
					isReadyPowerDash = true;
				else
					isReadyPowerDash = false;
			}
		}
	}

	public void Update()
	{
		// Input, timer ticks and the dash coroutine are all skipped while dead or waiting.
		if (GameManager.state == STATE.DEAD || GameManager.state == STATE.WAIT)
			return;
		if (GameManager.m_SmartPlatform)
			MoveSmart();
		else
			MoveNormal();
		if (canPowerDash)
		{
			// This call is what advances the reset timer, so the timer does not move on frames
			// where Update returns early.
			if (powerDashResetTimer != null)
				powerDashResetTimer.doCountdown();
			// A new coroutine starts every frame and runs until its first yield; only one that
			// enters the dash branch reaches the waits, and it clears isStartPowerDash before
			// yielding, so later frames do not start a second dash.
			StartCoroutine(PowerDash());
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		// BLOCK tags are removed and scored, while BH and BS tags only get the hit effect and
		// sound.
		if (isPowerDashMode)
		{
			string tag = other.tag;
			switch (tag)
			{
				case "BLOCK_PASS":
				case "BLOCK_KILL":
				case "BLOCK_LEFT":
				case "BLOCK_RIGHT":
					Transform objTrans = other.transform.parent;
					if (!objTrans)
						objTrans = other.transform;
					// Colliders sharing a parent resolve to one object, so a block made of several
					// colliders is scored once per hit.
					if (objTrans && lastHitTransform != objTrans)
					{
						lastHitTransform = objTrans;
						PlayFX(fxPowerDashHit, Vector3.zero);
						PlaySound(soundDashHit);
						DestroyObject(other.transform);
						ComData.driveExpValue += GameManager.currentExpMultiplier * powerDashDriveExpValue;
						ComData.destroyCount += 1;
						// Uses the parent when the collider has one, else the collider itself.
						SendMessage("DisplayDestroyScore", objTrans.gameObject, SendMessageOptions.DontRequireReceiver);
						SendMessage("SendMessageToMission", "MissionDestoryCount", SendMessageOptions.DontRequireReceiver);
						// Burst points are added only while burst power cannot yet be used: 10
						// points with a booster of 0.5 and a bonus of 0.2 add 10 + 5 + 2 = 17.
						if (!BurstPowerControl.canBurstPower)
						{
							int points = GetBurstPoint(objTrans);
							float addPoints = points + points * BurstPowerControl.powerdashBoosterValue;
							if (GameManager.motoSkillValue != null)
								addPoints += points * GameManager.motoSkillValue.burstPowerBonus;
							BurstPowerControl.burstPowerPointScore += addPoints;
							BurstPowerControl control = GetComponent<BurstPowerControl>();
							if (control)
								control.SetBurstProgressEffect();
						}
					}
					break;
				case "BH_KILL":
				case "BH_LEFT":
				case "BH_RIGHT":
				case "BS_LEFT":
				case "BS_RIGHT":
					Transform objTrans2 = other.transform.parent;
					if (!objTrans2)
						objTrans2 = other.transform;
					if (objTrans2 && lastHitTransform != objTrans2)
					{
						lastHitTransform = objTrans2;
						PlayFX(fxPowerDashHit, Vector3.zero);
						PlaySound(soundDashHit);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Returns the burstPowerPoint of an EnemyMoveAndRotate on the given object itself, or 0 when
	/// it has none.
	/// </summary>
	public int GetBurstPoint(Transform objTrans)
	{
		int points = 0;
		EnemyMoveAndRotate move = objTrans.GetComponent<EnemyMoveAndRotate>();
		if (move)
			points = move.burstPowerPoint;
		return points;
	}

	public IEnumerator PowerDash()
	{
		if (canPowerDash)
		{
			// Charging branch: the first frame starts the circle, and later frames wait for it to
			// fill, then show the ready effect, play its sound once and arm the reset timer once.
			if (isReadyPowerDash && !isEndPowerDash)
			{
				MoveController.PlayAnimation(ANI_STATE.POWERDASH);
				powerDashProgressObject.SetActive(true);
				if (!powerDashProgress)
				{
					powerDashProgress = powerDashProgressObject.GetComponent<ProgressCircle>();
					if (!powerDashProgress)
						yield break;
				}
				// A false start value means the circle is not yet running, so this block runs once
				// per charge; PlayDashBuffFX also ignores repeats while its effect exists.
				if (powerDashProgress.GetStartValue() == false)
				{
					powerDashProgress.Init(true, false);
					powerDashProgress.durationTime = powerDashCastingTime;
					powerDashProgress.isActive = true;
					powerDashProgress.isIncrease = true;
					PlayDashBuffFX(fxPowerDashBuff, Vector3.zero);
					PlaySound(soundDashBuff);
				}
				else
				{
					if (powerDashProgress.GetEndValue())
					{
						isStartPowerDash = true;
						DestroyDashBuffFX();
						PlayDashReadyFX(fxPowerDashReady, Vector3.zero);
						if (!isDashReadySoundPlay)
						{
							PlaySound(soundDashReady);
							isDashReadySoundPlay = true;
						}
						if (powerDashResetTimer == null)
							powerDashResetTimer = SetTimer(powerDashResetTimerCallbackFunc, powerDashResetTime, null);
					}
					isEndPowerDash = false;
				}
			}
			else if (powerDashProgress.GetStartValue())
			{
				powerDashProgress.Init();
				if (powerDashProgressObject.activeSelf)
					powerDashProgressObject.SetActive(false);
				DestroyDashBuffFX();
				DestroyDashReadyFX();
				MoveController.PlayAnimation(ANI_STATE.IDLE);
			}
			// Releasing after the circle filled starts the dash; the reset timer is stopped and
			// dropped so it cannot cancel a dash in progress.
			if (isReadyPowerDash == false && isStartPowerDash)
			{
				SpeedUp();
				ResetDangerMode();
				MoveController.PlayAnimation(ANI_STATE.POWERDASH_RUN);
				isStartPowerDash = false;
				isPowerDashMode = true;
				isDashReadySoundPlay = false;
				SetCameraMode(true, powerDashInfo.speedUpTime, powerDashInfo.speedDownTime, powerDashInfo.transitionDistance);
				SendPowerDashCount();
				DestroyDashReadyFX();
				PlayDashFX(fxPowerDash, Vector3.zero);
				PlaySound(soundDash);
				if (powerDashResetTimer != null)
				{
					powerDashResetTimer.setTimerState(false);
					powerDashResetTimer = null;
				}
				// The alert comes three seconds before the dash ends, so with a powerUpTime of 13
				// it fires after 10 seconds; the camera is restored only if burst power has not
				// taken over, and the speed drops after a further speedDownTime.
				yield return new WaitForSeconds(powerDashInfo.powerUpTime - 3);
				SendMessage("AlertOn", ALERT_TYPE.DASH, SendMessageOptions.DontRequireReceiver);
				isPowerDashAlertOn = true;
				yield return new WaitForSeconds(3);
				DestroyDashFX();
				if (!BurstPowerControl.canBurstPower)
					SetCameraMode(false, powerDashInfo.speedUpTime, powerDashInfo.speedDownTime, powerDashInfo.transitionDistance);
				yield return new WaitForSeconds(powerDashInfo.speedDownTime);
				SpeedDown();
				isPowerDashMode = false;
				DestroyDashFX();
				SendMessage("AlertOff", ALERT_TYPE.DASH, SendMessageOptions.DontRequireReceiver);
				isPowerDashAlertOn = false;
			}
		}
	}

	/// <summary>
	/// Called by the reset timer when the ready window runs out; setting isEndPowerDash keeps
	/// PowerDash from restarting the charge until the slide is released.
	/// </summary>
	public void PowerDashReset()
	{
		isEndPowerDash = true;
		powerDashProgress.Init();
		if (powerDashProgressObject.activeSelf)
			powerDashProgressObject.SetActive(false);
		isStartPowerDash = false;
		isDashReadySoundPlay = false;
		powerDashResetTimer = null;
		MoveController.PlayAnimation(ANI_STATE.IDLE);
	}

	public void SetCameraMode(bool isEnter)
	{
		jsCameraControl camControl = Camera.main.GetComponent<jsCameraControl>();
		if (camControl)
			camControl.setBurstCamera(isEnter);
	}

	public void SetCameraMode(bool isEnter, float upTime, float downTime, float distance)
	{
		jsCameraControl camControl = Camera.main.GetComponent<jsCameraControl>();
		if (camControl)
			camControl.setBurstCamera(isEnter, upTime, downTime, distance);
	}

	/// <summary>
	/// Returns null and arms nothing when no callback is given; the timer is switched on at once,
	/// and Update ticks it through doCountdown.
	/// </summary>
	public CountdownTimer SetTimer(Boo.Lang.ICallable callbackFunc, float powerupTime, GUIText displayText)
	{
		if (callbackFunc == null)
			return null;
		CountdownTimer timer = new CountdownTimer();
		timer.setStartTime(powerupTime);
		timer.setTimerDoneCallbackFunc(callbackFunc);
		timer.setTimerState(true);
		if (displayText)
		{
			timer.setGUIText(displayText);
			displayText.material.color = Color.magenta;
		}
		return timer;
	}

	/// <summary>
	/// Each of the three tracked effects keeps at most one instance, parented to this object so it
	/// follows it; Play does nothing while one exists, and Destroy clears the reference so it can
	/// be made again.
	/// </summary>
	public void PlayDashBuffFX(Transform fxName, Vector3 position)
	{
		if (fxName && !createdDashBuffFX)
		{
			createdDashBuffFX = (Transform)Instantiate(fxName, position, Quaternion.identity);
			createdDashBuffFX.parent = transform;
			createdDashBuffFX.localPosition = position;
		}
	}

	public void DestroyDashBuffFX()
	{
		if (createdDashBuffFX)
		{
			// The buff sound stops together with its effect, so finishing or cancelling the charge
			// silences it.
			StopSound(soundDashBuff);
			Destroy(createdDashBuffFX.gameObject);
			createdDashBuffFX = null;
		}
	}

	public void PlayDashReadyFX(Transform fxName, Vector3 position)
	{
		if (fxName && !createdDashReadyFX)
		{
			createdDashReadyFX = (Transform)Instantiate(fxName, position, Quaternion.identity);
			createdDashReadyFX.parent = transform;
			createdDashReadyFX.localPosition = position;
		}
	}

	public void DestroyDashReadyFX()
	{
		if (createdDashReadyFX)
		{
			Destroy(createdDashReadyFX.gameObject);
			createdDashReadyFX = null;
		}
	}

	public void PlayDashFX(Transform fxName, Vector3 position)
	{
		if (fxName && !createdDashFX)
		{
			createdDashFX = (Transform)Instantiate(fxName, position, Quaternion.identity);
			createdDashFX.parent = transform;
			createdDashFX.localPosition = position;
		}
	}

	public void DestroyDashFX()
	{
		if (createdDashFX)
		{
			Destroy(createdDashFX.gameObject);
			createdDashFX = null;
		}
	}

	/// <summary>
	/// Unlike the tracked effects, every call makes a new instance and leaves its removal to an
	/// ObjectDestroy component.
	/// </summary>
	public void PlayFX(Transform fxName, Vector3 position)
	{
		if (fxName)
		{
			Transform fx = (Transform)Instantiate(fxName, position, Quaternion.identity);
			if (fx)
			{
				fx.parent = transform;
				fx.localPosition = position;
				fx.gameObject.AddComponent<ObjectDestroy>();
			}
		}
	}

	public void PlaySound(AudioClip sndName, float volume)
	{
		if (sndName)
			AudioSource.PlayClipAtPoint(sndName, transform.position, volume);
	}

	public void PlaySound(SoundClip sound)
	{
		if (sound != null)
			sound.PlayClipAt(transform.position);
	}

	public void StopSound(SoundClip sound)
	{
		if (sound != null)
			sound.Stop();
	}

	/// <summary>
	/// Adds one AudioSource per SOUND_DASH value to this game object, each holding the matching
	/// clip, with looping and play-on-awake turned off.
	/// </summary>
	public void initSound()
	{
		int length = System.Enum.GetValues(typeof(SOUND_DASH)).Length;
		AudioClip[] sounds = new AudioClip[length];
		sounds[(int)SOUND_DASH.BUFF] = soundDashBuff.audioClip;
		sounds[(int)SOUND_DASH.READY] = soundDashReady.audioClip;
		sounds[(int)SOUND_DASH.DASH] = soundDash.audioClip;
		sounds[(int)SOUND_DASH.HIT] = soundDashHit.audioClip;
		for (int i = 0; i < length; i++)
		{
			audioSources[i] = gameObject.AddComponent<AudioSource>();
			audioSources[i].Stop();
			audioSources[i].clip = sounds[i];
			audioSources[i].loop = false;
			audioSources[i].playOnAwake = false;
		}
	}

	/// <summary>
	/// Stops every dash sound, then plays only the requested one at its SoundClip volume, so the
	/// four never overlap.
	/// </summary>
	public void SoundPlayDash(SOUND_DASH type)
	{
		int length = System.Enum.GetValues(typeof(SOUND_DASH)).Length;
		for (int i = 0; i < length; i++)
			audioSources[i].Stop();
		switch (type)
		{
			case SOUND_DASH.BUFF:
				audioSources[(int)SOUND_DASH.BUFF].Play();
				audioSources[(int)SOUND_DASH.BUFF].volume = soundDashBuff.audioVolume;
				break;
			case SOUND_DASH.READY:
				audioSources[(int)SOUND_DASH.READY].Play();
				audioSources[(int)SOUND_DASH.READY].volume = soundDashReady.audioVolume;
				break;
			case SOUND_DASH.DASH:
				audioSources[(int)SOUND_DASH.DASH].Play();
				audioSources[(int)SOUND_DASH.DASH].volume = soundDash.audioVolume;
				break;
			case SOUND_DASH.HIT:
				audioSources[(int)SOUND_DASH.HIT].Play();
				audioSources[(int)SOUND_DASH.HIT].volume = soundDashHit.audioVolume;
				break;
		}
	}

	public void SoundStopDash()
	{
		int length = System.Enum.GetValues(typeof(SOUND_DASH)).Length;
		for (int i = 0; i < length; i++)
			audioSources[i].Stop();
	}

	/// <summary>
	/// Sets the parent of the given object to isActive, then back to the opposite after one second;
	/// the object must have a parent.
	/// </summary>
	public IEnumerator SetObjectActive(Transform objectTrans, bool isActive)
	{
		if (objectTrans)
		{
			objectTrans.parent.gameObject.SetActive(isActive);
			yield return new WaitForSeconds(1);
			objectTrans.parent.gameObject.SetActive(!isActive);
		}
	}

	public void DestroyObject(Transform objectTrans)
	{
		if (objectTrans)
		{
			// Moving enemies are sent off instead of destroyed; everything else loses its whole
			// parent object, or itself when it has no parent.
			Transform target = objectTrans.parent ? objectTrans.parent : objectTrans;
			EnemyMoveAndRotate move = target.GetComponent<EnemyMoveAndRotate>();
			if (move)
			{
				move.canMove = true;
				move.direction = 0;
			}
			else
			{
				Destroy(target.gameObject);
			}
		}
	}

	/// <summary>
	/// Passes the object to DisplayDestroyScore, but only when a main camera exists.
	/// </summary>
	public void displayDashCount(GameObject @object)
	{
		Camera theCam = Camera.main;
		if (!theCam)
			return;
		SendMessage("DisplayDestroyScore", @object, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// This and the next three methods send messages to components on this same object; a missing
	/// receiver is ignored.
	/// </summary>
	public void SpeedUp()
	{
		SendMessage("PowerDashSpeedUp", powerDashSpeedUpCount, SendMessageOptions.DontRequireReceiver);
	}

	public void SpeedDown()
	{
		SendMessage("PowerDashDone", SendMessageOptions.DontRequireReceiver);
	}

	public void ResetDangerMode()
	{
		SendMessage("DangerDone", SendMessageOptions.DontRequireReceiver);
	}

	public void SendPowerDashCount()
	{
		SendMessage("SendMessageToMission", "MissionPowerDashCount", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// True in exactly the state that makes PowerDash start the dash: circle filled and slide
	/// released, before the next PowerDash call consumes it.
	/// </summary>
	public bool IsPowerDashStart()
	{
		bool result = false;
		if (isReadyPowerDash == false && isStartPowerDash)
			result = true;
		return result;
	}
}
