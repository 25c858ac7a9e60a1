/*
 * Drives a three-lane runner vehicle in Unity. Each frame, Update turns keyboard or touch input
 * into a lane index and jump or slide requests. It then resolves the flags that OnTriggerEnter
 * raised on collision through Bump and Dead, and steers toward the lane's x position, while
 * FixedUpdate pushes the body forward and applies a custom gravity. Trigger callbacks only set
 * flags, and the fixed order inside Update (timers, input, Bump, Dead, lane clamp, jump or slide
 * or fall, scoring, MoveSide) is what consumes them. Power-ups, danger mode and helmet use are
 * timed by CountdownTimer objects and a shared GUI progress bar, and their Done methods restore
 * the speeds and flags they changed. Speed is assembled in GetCurrentSpeed from the base speed
 * plus whichever burst, booster, dash or danger bonus applies, and progress and events go to a
 * mission manager by SendMessage.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class PlayerController2 : MonoBehaviour
{
	
	/// <summary>
	/// Inspector switches that each gate one behavior: forward motion, lane changes, jump, slide,
	/// bump handling, death and helmet double-tap. m_CanPowerDashSidePass lets side blocks be
	/// driven through during a power dash, and m_CanTestHelmet lets a double tap use a helmet
	/// without spending inventory.
	/// </summary>
	public bool m_CanMoveForward = true;
	public bool m_CanMoveSide = true;
	public bool m_CanJump = true;
	public bool m_CanSliding = true;
	public bool m_CanBump = true;
	public bool m_CanDanger = true;
	public bool m_CanDead = true;
	public bool m_CanDoubleTouch = true;
	public bool m_CanPowerDashSidePass = false;
	public bool m_CanTestHelmet = false;
	
	
	/// <summary>
	/// Base forward speed in units per second. GameSpeedUp raises it up to m_SpeedForwardMax, and
	/// SetMotoInfo overwrites both with the selected vehicle's values in Start.
	/// </summary>
	public float m_SpeedForward = 25.0f;
	public float m_SpeedForwardMax = 50.0f;
	public float m_SpeedSide = 18.0f;
	
	/// <summary>
	/// With currentJumpHeight, m_JumpPower sets the gravity used in FixedUpdate, g =
	/// -(power²)/(2·height). With 20 and 3.5, g is -400/7 ≈ -57.1, so a jump that adds 20 upward
	/// peaks about 3.5 units up.
	/// </summary>
	public float m_JumpPower = 20.0f;
	public float m_JumpHeight = 3.5f;
	/// <summary>
	/// How long danger mode lasts after a first side hit. dangerSpeedUpCount is the extra forward
	/// speed added while it lasts.
	/// </summary>
	public float m_DangerKeepupTime = 5.0f;
	public int dangerSpeedUpCount = 2;
	
	/// <summary>
	/// Replaced in Awake by SetHelmetDefaultTime from the helmet item's stored value.
	/// </summary>
	public float m_HelmetUsingTime = 10.0f;
	public float m_HelmetMoveSpeed = 10.0f;
	public float m_TruckSpeedUpRate = 1.2f;
	
	public float m_TapDelayTime = 0.5f;
	public float moveDelayTime = 0.05f;
	/// <summary>
	/// Distance in world units that must build up before SetScore awards points and reports
	/// distance.
	/// </summary>
	public int m_DistanceInterval = 1;
	public int m_ScoreDefault = 2;
	
	/// <summary>
	/// Every burstPointDefaultDistance units travelled, burstPointCount points go to the burst
	/// gauge. touchDefaultMoveDistance is the swipe threshold in pixels at a screen width of
	/// defaultScreenSize, and Awake scales it to the device.
	/// </summary>
	public int burstPointDefaultDistance = 5;
	public int burstPointCount = 1;
	public int touchDefaultMoveDistance = 20;
	
	public float defaultScreenSize = 720;
	
	/// <summary>
	/// The danger and speed-up timers receive m_TxtDanger and m_TxtSpeedUpField to display their
	/// countdown.
	/// </summary>
	public GUIText m_TxtDanger;
	public GUIText m_TxtSlowPower;
	public GUIText m_TxtJumpExtraPower;
	public GUIText m_TxtShieldPower;
	public GUIText m_TxtUndeadPower;
	public GUIText m_TxtSpeedUpField;
	public GUIText m_TxtResetPowerDash;
	
	/// <summary>
	/// X positions of the three lanes, indexed by dirX (0 left, 1 center, 2 right). Update clamps
	/// both dirX and the body's x to this range, and IsMoveCombo treats m_TrackX[2] as one lane
	/// spacing.
	/// </summary>
	public float[] m_TrackX = new float[3] { -4.6f, 0, 4.6f};
	
	
	public bool m_DebugMode = false;
	
	
	/// <summary>
	/// Position saved when a burst starts, with x forced to the center lane. BurstPowerUpDone
	/// teleports back to it.
	/// </summary>
	Vector3 currentBurstPosition;
	
	
	float currentJumpHeight;
	float recoverySpeed = 0.0f;
	float recoverySpeed_2 = 0.0f;
	float truckRecoverySpeed = 0.0f;
	/// <summary>
	/// Speed bonuses summed by GetCurrentSpeed. Each is reset to zero by the matching Done method
	/// or when a burst begins.
	/// </summary>
	float speedBurstValue = 0.0f;
	float speedDashValue = 0.0f;
	float speedBoosterValue = 0.0f;
	float speedDangerValue = 0.0f;
	/// <summary>
	/// Current lane index into m_TrackX. Input and bumps move it by one step and may push it
	/// outside 0..2 until Update clamps it.
	/// </summary>
	int dirX = 1;
	float currentTrackX;
	
	
	/// <summary>
	/// Collision outcome flags. OnTriggerEnter sets them, and Bump and Dead clear them in the
	/// following Update.
	/// </summary>
	bool isDead = false;
	bool isBump = false;
	bool isBumpKill = false;
	bool isBumpLeft = false;
	bool isBumpRight = false;
	bool isDangerous = false;
	bool isMovingLeft = false;
	bool isMovingRight = false;
	
	bool isDoubleTouch = false;
	bool isPrevLeftMoving = false;
	bool isMaxSpeed = false;
	/// <summary>
	/// jump is a pending request that Jump() consumes. isJumping stays true until Jump sees the
	/// body grounded again with no request.
	/// </summary>
	bool jump = false;
	bool isJumping = false;
	bool isJumpingReachedApex = false;
	/// <summary>
	/// isDown asks for a slide (or, in the air, a fast fall). isSliding is set by Sliding and
	/// cleared only by DidEnd.
	/// </summary>
	bool isDown = false;
	bool isSliding = false;
	bool isFalling = false;
	bool isSlowMode = false;
	bool isJumpExtraMode = false;
	bool isShieldMode = false;
	bool isUndeadMode = false;
	bool isSpeedUpMode = false;
	bool isDoubleTapMode = false;
	bool isTruckUp = false;
	
	
	/// <summary>
	/// These timers do not tick on their own: CheckTimer calls doCountdown on each every Update.
	/// The callback wrappers fire DangerDone and SpeedUpFieldDone when they expire.
	/// </summary>
	CountdownTimer dangerTimer = null;
	Boo.Lang.ICallable dangerTimerCallbackFunc;
	CountdownTimer speedUpFieldTimer = null;
	Boo.Lang.ICallable speedUpFieldTimerCallbackFunc;
	
	
	public Transform m_FX_Sliding;
	public Transform m_FX_Common;
	
	public Transform m_FXCollision;
	public Transform m_FXHelmetUse;
	public Transform m_FXHelmetCollision;
	
	/// <summary>
	/// Single live instances of persistent effects. Each Play method instantiates only while its
	/// field is null, and the matching Destroy method clears it, so repeated calls do not stack
	/// copies.
	/// </summary>
	Transform createdSpeedupFX = null;
	Transform createdCommonFX = null;
	Transform createdSlidingFX = null;
	
	float gravity;
	/// <summary>
	/// touchStart is where the current touch began. isMoving marks that this touch already produced
	/// an action, so one swipe gives at most one lane change, jump or slide.
	/// </summary>
	Vector2 touchStart;
	bool isMoving = false;
	/// <summary>
	/// True when the previous touch release was a tap, which a second tap needs in order to count
	/// as a double tap.
	/// </summary>
	bool isPrevTapped = false;
	float curTime;
	bool isMoveCombo = false;
	int touchMoveDistance;
	float timeSliding;
	bool nowSlidingKey;
	/// <summary>
	/// Both intervals build up the distance moved since lastPosition each Update and reset once
	/// their thresholds are reached.
	/// </summary>
	float moveInterval = 0;
	float burstPointInterval = 0;
	Vector3 lastPosition;
	
	string bumpName = string.Empty;
	
	
	public AudioClip m_AudioMotoRun;
	public float m_VolumeMotoRun = 1.0f;
	public AudioClip m_AudioMotoBooster;
	public float m_VolumeMotoBooster = 1.0f;
	public AudioClip m_AudioMotoSpeedup;
	public float m_VolumeMotoSpeedup = 1.0f;
	
	/// <summary>
	/// One AudioSource per SOUND_MOTO value, indexed by the enum's integer value. Entries stay null
	/// until initSound runs in Start, so the engine-sound code in Update and AudioPlayMoto needs
	/// Start to have run.
	/// </summary>
	AudioSource[] audioSources = new AudioSource[Enum.GetValues(typeof(SOUND_MOTO)).Length];
	float startTime;
	/// <summary>
	/// Root of the last obstacle hit. An obstacle with several trigger colliders under one parent
	/// therefore counts once, except for side variants that bypass this check.
	/// </summary>
	Transform lastHitTransform = null;
	
	/// <summary>
	/// Set by SetSafeZoneInfo and applied once, on the first later Update where the body is
	/// grounded.
	/// </summary>
	bool isSafeZone;
	Transform fxSafeZone;
	float safeZoneDistance;
	
	
	public GameObject dashCountUI;
	
	public GameObject missionManager;
	
	/// <summary>
	/// Latches that keep AlertOn from being sent every frame. While isHelmetAlertOn is true,
	/// CheckTimer stops calling CountDownHelmet.
	/// </summary>
	bool isShieldAlertOn = false;
	bool isHelmetAlertOn = false;
	
	
	/// <summary>
	/// Adapts a System.Action to Boo.Lang.ICallable so this class's methods can be handed to
	/// CountdownTimer as done callbacks. Call ignores its arguments and returns null.
	/// </summary>
	class CallbackAction : Boo.Lang.ICallable
	{
		System.Action action;
		
		public CallbackAction(System.Action action)
		{
			this.action = action;
		}
		
		public object Call(object[] args)
		{
			action();
			return null;
		}
	}
	
	
	public PlayerController2()
	{
		// The wrappers are built at construction so they exist before any SetTimer call that needs
		// them.
		dangerTimerCallbackFunc = new CallbackAction(DangerDone);
		speedUpFieldTimerCallbackFunc = new CallbackAction(SpeedUpFieldDone);
	}
	
	
	// Use this for initialization
	public void Awake()
	{
		// The width ratio is rounded to one decimal through a "f1" string round trip. On a
		// 1080-wide screen, 1.5 gives a threshold of 30 pixels; on 720 it stays at 20.
		float ratio = Screen.width / defaultScreenSize;
		float deviceQuality = float.Parse(ratio.ToString("f1"));
		touchMoveDistance = (int)(touchDefaultMoveDistance * deviceQuality);
		
		SetHelmetDefaultTime();
		
		if(missionManager == null)
			Debug.LogError("Mission Manager is not assigned!!!");
	}
	
	
	public void Start()
	{
		// On touch platforms the screen is locked to portrait and kept awake for the whole run.
		if(GameManager.m_SmartPlatform == true)
		{
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		
		dirX = 1;
		currentJumpHeight = m_JumpHeight;
		initSound ();
		SetMotoInfo();
	}
	
	/// <summary>
	/// Desktop input: GetButtonDown gives one lane step per press, and the movement locks block a
	/// repeat until the axis returns to rest or MoveSide reaches the lane. A lane change or jump
	/// while a power dash is ready ends it by setting isEndPowerDash.
	/// </summary>
	public void MoveNormal() {
		float dirHorizontal = Input.GetAxisRaw ("Horizontal");
		bool isBtnHorizontal = Input.GetButtonDown ("Horizontal");
		
		
		if(isBtnHorizontal && dirHorizontal > 0 && isMovingRight == false) {
			
			// dirX may reach 3 here; Update clamps it back to 2 after Bump.
			dirX++;
			
			isMovingRight = true;
			
			isPrevLeftMoving = false;
			
			
			AnimationController[] animators = null;
			animators = gameObject.GetComponentsInChildren<AnimationController>();
			
			foreach(AnimationController animator in animators) {
				animator.rewindAnimation (ANI_STATE.MOVE_RIGHT);
			}
			
			
			AudioPlayEffect (SOUND_EFFECT.MOVE, transform.position);
			
			
			if(PowerDashControl.isReadyPowerDash) {
				PowerDashControl.isEndPowerDash = true;
			}
		}
		else if (isBtnHorizontal && dirHorizontal < 0 && isMovingLeft == false) {
			
			dirX--;
			
			isMovingLeft = true;
			
			isPrevLeftMoving = true;
			
			
			AnimationController[] animators = null;
			animators = gameObject.GetComponentsInChildren<AnimationController>();
			
			foreach(AnimationController animator in animators) {
				animator.rewindAnimation (ANI_STATE.MOVE_LEFT);
			}
			
			
			AudioPlayEffect (SOUND_EFFECT.MOVE, transform.position);
			
			
			if(PowerDashControl.isReadyPowerDash) {
				PowerDashControl.isEndPowerDash = true;
			}
		}
		
		// The down arrow requests a slide (or a fast fall in the air) unless a slide is already
		// running.
		if (Input.GetKeyDown (KeyCode.DownArrow) && !isSliding) {
			isDown = true;
			timeSliding = 0;
		}
		
		// A new jump is refused while one is pending or in progress.
		if (Input.GetButtonDown ("Jump") && !jump && !isJumping) {
			jump = true;
			
			if(PowerDashControl.isReadyPowerDash) {
				PowerDashControl.isEndPowerDash = true;
			}
		}
		
		if (Input.GetButtonDown ("DoubleTap")) {
			isDoubleTapMode = true;
		}
		
		// Once the axis is at rest and no press happened this frame, both locks release so the
		// next press counts.
		if (!isBtnHorizontal && dirHorizontal == 0) {
			isMovingLeft = false;
			isMovingRight = false;
		} 
		
	}
	
	
	/// <summary>
	/// Touch input, reading only the first touch. Once a moved or released touch has gone farther
	/// than touchMoveDistance and has not yet acted, the dominant axis picks a lane change or a
	/// slide or jump. Screen y grows upward, so a start at (100,500) ending at (130,420) is
	/// vertical (30 &lt; 80) and downward, which means a slide.
	/// </summary>
	public void MoveSmart()
	{
		bool jumpSetNow = false;
		
		if(Input.touches.Length>0)
		{
			var touch = Input.touches[0];
			
			if(touch.phase == TouchPhase.Began)
			{
				touchStart = touch.position;
				isMoving = false;
			}
			else if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended)
			{
				var newPos = touch.position;
				var newMove = (touchStart - newPos).magnitude;
				
				
				
				// Distance is measured from the touch start, not from the last frame, so a slow
				// drag triggers as soon as its total length passes the threshold.
				if(!isMoving && newMove > touchMoveDistance)
				{
					if(Mathf.Abs(newPos.x - touchStart.x) > Mathf.Abs(newPos.y - touchStart.y)) // Side
					{
						if(touchStart.x > newPos.x && isMovingLeft == false)
						{
							dirX--;
							isMovingLeft = true;
							isMoving = true;
							isPrevLeftMoving = true;
							
							
							AnimationController[] animators = null;
							animators = gameObject.GetComponentsInChildren<AnimationController>();
							
							foreach(AnimationController animator in animators) {
								animator.rewindAnimation (ANI_STATE.MOVE_LEFT);
							}
							
							
							AudioPlayEffect (SOUND_EFFECT.MOVE, transform.position);
							
							
							if(PowerDashControl.isReadyPowerDash) {
								PowerDashControl.isEndPowerDash = true;
							}
						}
						else if(touchStart.x < newPos.x && isMovingRight == false)
						{
							dirX++;
							isMovingRight = true;
							isMoving = true;
							isPrevLeftMoving = false;
							
							
							AnimationController[] animators = gameObject.GetComponentsInChildren<AnimationController>();
							
							foreach(AnimationController animator in animators) {
								animator.rewindAnimation (ANI_STATE.MOVE_RIGHT);
							}
							
							
							AudioPlayEffect (SOUND_EFFECT.MOVE, transform.position);
							
							
							
							if(PowerDashControl.isReadyPowerDash) {
								PowerDashControl.isEndPowerDash = true;
							}
						}
					}
					else // Jump / Sliding
					{
						// A downward swipe requests a slide only when no slide, slide request or
						// jump request is pending. An upward swipe requests a jump unless one is
						// in progress.
						if(touchStart.y > newPos.y && isDown == false && jump == false && isSliding == false)
						{
							isDown = true;
							isMoving = true;
						}
						else if(touchStart.y < newPos.y && isJumping == false && jump == false)
						{
							jump = true;
							// Marks the jump as set in this very frame, so a swipe that ends on
							// the same frame is not cancelled by the release handling below.
							jumpSetNow = true;
							isMoving = true;
						}
					}
					
				}
				
				// On release the lane locks are cleared and any jump from an earlier frame not yet
				// consumed by Jump() is cancelled.
				if(touch.phase == TouchPhase.Ended)
				{
					isMovingLeft = false;
					isMovingRight = false;
					if(!jumpSetNow)
						jump = false;
					
					// A release within 10 pixels of the start counts as a tap. A tap with tapCount
					// of 2 or more that follows an earlier tap sets isDoubleTapMode, which Update
					// consumes for the helmet.
					if(newMove <= 10)
					{
						if(touch.tapCount>=2 && isPrevTapped)
						{
							isDoubleTapMode = true;
							isPrevTapped = false;
						}
						else
						{
							isPrevTapped = true;
							isDoubleTapMode = false;
						}
					}
					else {
						isPrevTapped = false;
						isDoubleTapMode = false;
					}
				}
			}
			
		}
		
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// Nothing below runs while dead or waiting, including timers, input and scoring.
		if(GameManager.state == STATE.DEAD || GameManager.state == STATE.WAIT)
			return;
		
		
		// The run loop restarts only when no engine loop is playing. The speed-up loop counts as
		// playing only during speed-up mode.
		if(!audioSources[(int)SOUND_MOTO.RUN].isPlaying && !audioSources[(int)SOUND_MOTO.BOOSTER].isPlaying && !(isSpeedUpMode && audioSources[(int)SOUND_MOTO.SPEEDUP].isPlaying))
			AudioPlayMoto (SOUND_MOTO.RUN);
		PlayCommonFX ();
		
		
		// Timers tick before input and Bump, so a danger timer that expires this frame has already
		// cleared isDangerous before a new bump is judged.
		CheckTimer ();
		
		
		if(GameManager.m_SmartPlatform)
			MoveSmart ();
		else
			MoveNormal ();
		
		
		// Bump turns trigger flags into lane steps or isDead, and Dead must follow in the same
		// frame to consume isDead. For example, a left bump in lane 0 makes dirX -1, which the
		// clamp below turns back to 0.
		Bump ();
		Dead ();
		
		if(dirX < 0)
			dirX = 0;
		
		if(dirX > 2)
			dirX = 2;
		
		var targetSideX = m_TrackX[dirX];
		
		// Jump and slide start only when the raycast finds ground or the body rests on a TRUCK_UP
		// collider. Airborne frames run Fall instead, so a slide request cuts a jump short.
		if(IsGrounded() || isTruckUp) {
			Jump();
			Sliding();
		}
		else {
			Fall();
		}
		
		// Both counters add the distance from the previous frame's final position, so forward
		// motion from FixedUpdate and sideways steering both count. At 25 units/s and 60 fps that
		// is about 0.42 per frame.
		moveInterval += Vector3.Distance(transform.position, lastPosition);
		burstPointInterval += Vector3.Distance(transform.position, lastPosition);
		
		SetScore ();
		CheckBurstPowerPoint ();
		
		// A double tap uses a helmet. In test mode it is free; otherwise the first HELMET entry in
		// the inventory is used if its count is above zero, and the search stops at that entry
		// even when its count is zero. m_CanDoubleTouch stays false until UndeadPowerUpReuseDone.
		if(m_CanDoubleTouch) {
			if(isDoubleTapMode) {
				
				if(m_CanTestHelmet) {
					HelmetUse.isUndeadMode = true;
					UndeadPowerUp(m_HelmetUsingTime, 0);
					SendMessageToMission("MissionHelmetUse", 1);
					isDoubleTapMode = false;
					m_CanDoubleTouch = false;
					FXPlay(m_FXHelmetUse, Vector3.zero);
				}
				else if(ComData.itemInfo != null) {
					foreach(ItemInfo info in ComData.itemInfo) {
						
						if(info == null)
							continue;
						
						if(info.itemSkillType == ItemSkillType.HELMET) {
							if(info.count>0) {
								info.SubtractCount();
								
								HelmetUse.isUndeadMode = true;
								UndeadPowerUp(m_HelmetUsingTime, info.count);
								SendMessageToMission("MissionHelmetUse", 1);
								isDoubleTapMode = false;
								m_CanDoubleTouch = false;
								FXPlay(m_FXHelmetUse, Vector3.zero);
							}
							
							break;
						}
					}
					
				}
				
			}
		}
		else {
			isDoubleTapMode = false;
		}
		
		
		// Steering runs after Bump and the clamp, so a lane step caused by a hit starts moving the
		// body in the same frame.
		MoveSide (targetSideX);
		
		// Keeps x between the outer lanes, so neither MoveSide nor external pushes can leave the
		// road.
		var posClampX = Mathf.Clamp(transform.position.x, m_TrackX[0], m_TrackX[2]);
		transform.position = new Vector3(posClampX = posClampX, transform.position.y, transform.position.z);
		
		
		// Saved after every position change this frame, so the next frame's distance delta starts
		// from here.
		lastPosition = transform.position;
		
		
		// The safe-zone effect and clearing wait until the player is grounded, then happen exactly
		// once.
		if(isSafeZone && IsGrounded()) {
			isSafeZone = false;
			
			PlayFX(fxSafeZone, Vector3.zero);
			DestroySafeZoneObject(safeZoneDistance);
		}
		
	}
	
	public void FixedUpdate()
	{
		// Forward motion happens only while running, but gravity is still applied in other
		// non-dead states such as WAIT.
		if(GameManager.state == STATE.DEAD)
			return;
		
		if(GameManager.state == STATE.RUNNING)
			MoveForward ();
		
		// Recomputed every step, so a change to currentJumpHeight (the jump power-up) changes
		// gravity on the next physics step.
		gravity = -(m_JumpPower * m_JumpPower) / (2 * currentJumpHeight);
		
		// Multiplying by mass makes the resulting acceleration equal gravity whatever the body's
		// mass.
		rigidbody.AddForce(rigidbody.mass * Vector3.up * gravity);
		
	}
	
	/// <summary>
	/// Sorts a trigger contact by tag and only sets flags; Bump and Dead resolve them in the next
	/// Update. While the shield is up, only BS_LEFT and BS_RIGHT push sideways, and BLOCK_CONE is
	/// handled in every mode.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		Message ("Runner - OnTriggerEnter Enter : " + other.tag);
		
		Transform hitTransform = null;
		
		
		if(!isShieldMode)
		{
			// BLOCK_PASS kills unless the player is sliding, which lets the player pass under it.
			if(other.tag == "BLOCK_PASS")
			{
				// The obstacle's identity is its parent when it has one, so lastHitTransform can
				// de-duplicate hits on several child colliders.
				hitTransform = other.transform.parent;
				if(hitTransform == null)
					hitTransform = other.transform;
				
				if(hitTransform != null && lastHitTransform != hitTransform) {
					lastHitTransform = hitTransform;
					
					if(!isSliding)
					{
						bumpName = other.tag;
						isBumpKill = true;
						
						if(hitTransform.tag == "CAR")
							SendMessageToMission("MissionCollideCar");
						
						
						// A power dash cancels the kill. Otherwise the CRASH_AVOID skill may grant
						// undead mode before Bump consumes isBumpKill.
						if(PowerDashControl.isPowerDashMode)
							isBumpKill = false;
						else
							SetUndeadBonus();
						
						
						AudioPlayEffect(SOUND_EFFECT.FRONT_COL, transform.position);
						
						if(isUndeadMode)
							FXPlayCollision(m_FXHelmetCollision, new Vector3(0, 1.5f, 0));
						else
							FXPlayCollision(m_FXCollision, new Vector3(0, 1.5f, 0));
						
						
						// With the helmet active, the obstacle's parent object is destroyed
						// outright.
						if(isUndeadMode)
							Destroy(other.transform.parent.gameObject);
						
					}
				}
				
			}
			
			// BLOCK_KILL is cancelled by a power dash or an active burst. BH_KILL is never
			// cancelled here, though Bump can still spare the player during a lane change or a
			// burst.
			if(other.tag == "BLOCK_KILL" || other.tag == "BH_KILL")
			{
				hitTransform = other.transform.parent;
				if(hitTransform == null)
					hitTransform = other.transform;
				
				if(hitTransform != null && lastHitTransform != hitTransform) {
					lastHitTransform = hitTransform;
					
					bumpName = other.tag;
					isBumpKill = true;
					
					if(hitTransform.tag == "CAR")
						SendMessageToMission("MissionCollideCar");
					
					if(other.tag == "BLOCK_KILL") {
						if(PowerDashControl.isPowerDashMode || BurstPowerControl.canBurstPower) {
							isBumpKill = false;
						}
					}
					
					if(!PowerDashControl.isPowerDashMode)
						SetUndeadBonus();
					
					
					AudioPlayEffect(SOUND_EFFECT.FRONT_COL, transform.position);
					
					if(!PowerDashControl.isPowerDashMode) {
						if(isUndeadMode)
							FXPlayCollision(m_FXHelmetCollision, new Vector3(0, 1.5f, 0));
						else
							FXPlayCollision(m_FXCollision, new Vector3(0, 1.5f, 0));
					}
					
					// With the helmet active, a BH_KILL obstacle's parent is hidden for one second
					// by coroutine rather than destroyed.
					if(isUndeadMode) {
						if(other.tag == "BH_KILL") {
							StartCoroutine(SetObjectActive(other.transform, false));
						}
						else {
							Destroy(other.transform.parent.gameObject);
						}
					}
					
					Message ("Runner - Hit Kill zone");
				}
			}
			
			
			// Side hits make Bump step dirX down by one. The BH_ and BS_ variants skip the
			// duplicate check, so every entry registers.
			if(other.tag == "BLOCK_LEFT" || other.tag == "BH_LEFT" || other.tag == "BS_LEFT")
			{
				hitTransform = other.transform.parent;
				if(hitTransform == null)
					hitTransform = other.transform;
				
				
				if((hitTransform != null && lastHitTransform != hitTransform) || (other.tag == "BH_LEFT" || other.tag == "BS_LEFT"))
				{
					lastHitTransform = hitTransform;
					
					bumpName = other.tag;
					isBumpLeft = true;
					
					if(hitTransform.tag == "CAR")
						SendMessageToMission("MissionCollideCar");
					
					// An active burst ignores a BLOCK_LEFT hit. A power dash ignores it only when
					// m_CanPowerDashSidePass is set.
					if(other.tag == "BLOCK_LEFT") {
						if(PowerDashControl.isPowerDashMode || BurstPowerControl.canBurstPower) {
							isBumpLeft = false;
							
							if(PowerDashControl.isPowerDashMode) {
								if(!m_CanPowerDashSidePass)
									isBumpLeft = true;
							}
						}
					}
					
					
					AudioPlayEffect(SOUND_EFFECT.SIDE_COL, transform.position);
					
					// The siren plays only when neither a dash nor a burst is active, matching the
					// hits that can start danger mode in Bump.
					if(!PowerDashControl.isPowerDashMode && !BurstPowerControl.canBurstPower) AudioPlayEffect(SOUND_EFFECT.SIREN, transform.position);
					
					
					if(!PowerDashControl.isPowerDashMode) {
						if(isUndeadMode)
							FXPlayCollision(m_FXHelmetCollision, new Vector3(0, 1.5f, 0));
						else if(!PowerDashControl.isPowerDashMode && !BurstPowerControl.canBurstPower)
							FXPlayCollision(m_FXCollision, new Vector3(0, 1.5f, 0));
					}
					
					
					Message ("Runner - Hit Left Block");
				}
			}
			
			// Mirror of the left-side handling. isBumpRight makes Bump step dirX up by one.
			if(other.tag == "BLOCK_RIGHT" || other.tag == "BH_RIGHT" || other.tag == "BS_RIGHT")
			{
				hitTransform = other.transform.parent;
				if(hitTransform == null)
					hitTransform = other.transform;
				
				if((hitTransform != null && lastHitTransform != hitTransform) || (other.tag == "BH_RIGHT" || other.tag == "BS_RIGHT"))
				{
					lastHitTransform = hitTransform;
					
					bumpName = other.tag;
					isBumpRight = true;
					
					if(hitTransform.tag == "CAR")
						SendMessageToMission("MissionCollideCar");
					
					if(other.tag == "BLOCK_RIGHT") {
						if(PowerDashControl.isPowerDashMode || BurstPowerControl.canBurstPower) {
							isBumpRight = false;
							
							if(PowerDashControl.isPowerDashMode) {
								if(!m_CanPowerDashSidePass)
									isBumpRight = true;
							}
						}
					}
					
					
					AudioPlayEffect(SOUND_EFFECT.SIDE_COL, transform.position);
					
					if(!PowerDashControl.isPowerDashMode && !BurstPowerControl.canBurstPower) AudioPlayEffect(SOUND_EFFECT.SIREN, transform.position);
					
					
					if(!PowerDashControl.isPowerDashMode) {
						if(isUndeadMode)
							FXPlayCollision(m_FXHelmetCollision, new Vector3(0, 1.5f, 0));
						else if(!PowerDashControl.isPowerDashMode && !BurstPowerControl.canBurstPower)
							FXPlayCollision(m_FXCollision, new Vector3(0, 1.5f, 0));
					}
					
					
					Message ("Runner - Hit Right Block");
				}
			}
		}
		else {
			// Under the shield, only BS_ pushes still move the player sideways. Bump returns
			// before danger logic in shield mode, so they cause no danger.
			if(other.tag == "BS_LEFT") {
				isBumpLeft = true;
				AudioPlayEffect(SOUND_EFFECT.SIDE_COL, transform.position);
			}
			else if(other.tag == "BS_RIGHT") {
				isBumpRight = true;
				AudioPlayEffect(SOUND_EFFECT.SIDE_COL, transform.position);
			}
		}
		
		
		// Cones are never lethal. They are released or hidden for a second, and their destroy
		// score is added and shown.
		if(other.tag == "BLOCK_CONE") {
			StartCoroutine(DestroyActiveObject(other.transform, false));
			AudioPlayEffect(SOUND_EFFECT.FRONT_COL, transform.position);
			
			FXPlayCollision(m_FXCollision, new Vector3(0, 1.5f, 0));
			
			DisplayDestroyScore(other.gameObject);
		}
		
	}
	
	public void OnCollisionEnter(Collision collisionInfo)
	{
		// Standing on a TRUCK_UP surface counts as grounded for Update even when the short ground
		// raycast misses.
		if(collisionInfo.gameObject.tag == "TRUCK_UP")
			isTruckUp = true;
	}
	
	public void OnCollisionExit(Collision collisionInfo)
	{
		if(collisionInfo.gameObject.tag == "TRUCK_UP")
			isTruckUp = false;
	}
	
	public bool IsGrounded()
	{
		Debug.DrawRay(transform.position, Vector3.down, Color.green);
		// Grounded means any collider lies within 0.3 units below the transform's pivot.
		return Physics.Raycast(transform.position, -Vector3.up, 0.3f); 
	}
	
	public bool IsApproximately(float a, float b, float tolerance)
	{
		return Mathf.Abs(a-b) < tolerance;
	}
	
	public float CalculateJumpVerticalSpeed(float targetJumpHeight)
	{
		return Mathf.Sqrt(2 * targetJumpHeight * gravity);
	}
	
	/// <summary>
	/// A move is a combo when the target is more than one lane spacing away, with a 0.05 tolerance.
	/// From x=-4.6, a target of 4.6 is 9.2 away and counts; a target of 0 is 4.6 away and does not.
	/// </summary>
	public bool IsMoveCombo(float moveToX)
	{
		var distance = Mathf.Abs(transform.position.x - moveToX);
		
		var isCombo = true;
		
		if(distance <= m_TrackX[2]) {
			isCombo = false;
		}
		else if(IsApproximately(distance, m_TrackX[2], 0.05f)) {
			isCombo = false;
		}
		
		return isCombo;
	}
	
	/// <summary>
	/// Translates along world z by speed × fixedDeltaTime, moving the transform directly rather
	/// than setting the rigidbody's velocity.
	/// </summary>
	public void MoveForward()
	{
		if(m_CanMoveForward)
		{
			var currSpeed = GetCurrentSpeed();
			
			
			var moveVector = Vector3.forward * currSpeed * Time.fixedDeltaTime;
			transform.Translate(moveVector, Space.World);
			
		}
	}
	
	/// <summary>
	/// MoveTowards caps each step at m_SpeedSide × deltaTime. At 18 units/s and 60 fps that is 0.3
	/// per frame, so a 4.6-unit lane change takes about 16 frames. Within 0.05 of the lane counts
	/// as arrived and releases the movement locks.
	/// </summary>
	public void MoveSide(float target)
	{
		if(m_CanMoveSide)
		{
			if(IsApproximately(transform.position.x, target, 0.05f) == false)
			{
				var moveSideX = Mathf.MoveTowards(transform.position.x, target, m_SpeedSide * Time.deltaTime);
				transform.position = new Vector3(moveSideX, transform.position.y, transform.position.z);
			}
			else {
				isMovingLeft = false;
				isMovingRight = false;
			}
		}
		
	}
	
	/// <summary>
	/// Awards points once moveInterval reaches m_DistanceInterval, using the multiplier from
	/// GetCurrentScoreMultiplier, and reports both score and distance to the mission manager.
	/// </summary>
	public void SetScore()
	{
		var scoreMultiplier = GetCurrentScoreMultiplier();
		
		
		if(moveInterval >= m_DistanceInterval)
		{
			ComData.drivedScore += m_ScoreDefault * scoreMultiplier;
			// Distance is rounded and the leftover is dropped when moveInterval resets. For
			// example, 1.4 adds 1 and the extra 0.4 is lost.
			ComData.drivedDistance += Mathf.RoundToInt(moveInterval);
			
			SendMessageToMission("MissionGetRunScore", m_ScoreDefault * scoreMultiplier);
			SendMessageToMission("MissionRunDistance", Mathf.RoundToInt(moveInterval));
			
			moveInterval = 0;
		}
		
	}
	
	public void CheckBurstPowerPoint()
	{
		if(burstPointInterval >= burstPointDefaultDistance)
		{
			// No burst points accrue while a burst is running, but the interval still resets.
			if(!BurstPowerControl.canBurstPower)
				BurstPowerControl.burstPowerPointScore += burstPointCount;
			
			burstPointInterval = 0;
		}
		
	}
	
	/// <summary>
	/// Setting lastPosition too makes the next Update's distance delta zero, so a teleport does not
	/// count as distance travelled.
	/// </summary>
	public void SetLastPosition(Vector3 position)
	{
		transform.position = position;
		lastPosition = position;
	}
	
	/// <summary>
	/// A pending request adds m_JumpPower to the vertical velocity. A later grounded call with no
	/// request clears isJumping and plays the landing sound. The existing vertical velocity is
	/// kept, not replaced.
	/// </summary>
	public void Jump()
	{
		
		if(m_CanJump)
		{
			if(jump)
			{
				startTime = Time.realtimeSinceStartup;
				
				
				jump = false;
				isJumping = true;
				rigidbody.velocity = rigidbody.velocity + Vector3.up * m_JumpPower;
				
				
				SendMessageToMission("MissionRunWithoutJump");
				
				
				AnimationController[] animators = null;
				animators = gameObject.GetComponentsInChildren<AnimationController>();
				
				foreach(AnimationController animator in animators) {
					animator.rewindAnimation (ANI_STATE.JUMP);
				}
				 
				
				AudioPlayEffect (SOUND_EFFECT.JUMP, transform.position);
			}
			else if(IsGrounded() && !jump && isJumping)
			{
				isJumping = false;
				
				
				AudioPlayEffect(SOUND_EFFECT.LANDING, transform.position);
			}
			
		}
		
	}
	
	/// <summary>
	/// Starts a slide from a pending request. isSliding stays set until DidEnd, and isFalling is
	/// reset so a later airborne slide request can trigger Fall again.
	/// </summary>
	public void Sliding()
	{
		if(m_CanSliding)
		{
			if(isDown && !isSliding)
			{
				isDown = false;
				isSliding = true;
				isFalling = false;
				
				SendMessageToMission("MissionSlidingCount");
				SendMessageToMission("MissionRunWithoutSliding");
				
				AudioPlayEffect(SOUND_EFFECT.SLIDING, transform.position);
				FXPlaySliding(new Vector3(0,0,0));
			}
		}
		
	}
	
	public void Fall()
	{
		// A slide request during a jump pulls the body down once by subtracting 50 from vertical
		// velocity. isFalling blocks a repeat until Sliding resets it.
		if(isDown && !isFalling && !jump && isJumping)
		{
			isFalling = true;
			
			rigidbody.velocity = rigidbody.velocity - Vector3.up * 50;
		}
	}
	
	/// <summary>
	/// Side hits first shift the lane. With the shield up nothing more happens, and the early
	/// return also skips the kill handling below. Otherwise a hit while already dangerous kills,
	/// and a first hit starts danger mode unless a dash or burst is active.
	/// </summary>
	public void Bump()
	{
		if(m_CanBump)
		{
			if(isBumpLeft || isBumpRight || isBump)
			{
				if(isBumpLeft)
				{
					dirX--;
					isBumpLeft = false;
				}
				
				if(isBumpRight)
				{
					dirX++;
					isBumpRight = false;
				}
				
				if(isBump)
				{
					isBump = false;
				}
				
				if(isShieldMode)
				{
					return;
				}
				
				
				if(isDangerous)
				{
					isDead = true;
					isDangerous = false;
				}
				else
				{
					if(!PowerDashControl.isPowerDashMode && !BurstPowerControl.canBurstPower)
					{
						isDangerous = true;
						speedDangerValue = dangerSpeedUpCount;
						SetDangerMode(true);
						// Each new danger period creates a fresh timer and replaces the reference
						// to the old one.
						dangerTimer = SetTimer(dangerTimerCallbackFunc, m_DangerKeepupTime, m_TxtDanger);
					}
				}
			}
			
			if(isBumpKill)
			{
				isBumpKill = false;
				
				// A kill hit during a lane change only starts or extends danger mode. For example,
				// hitting a BLOCK_KILL while sliding into another lane restarts the timer at
				// m_DangerKeepupTime instead of killing.
				if(isMovingLeft || isMovingRight)
				{
					isDangerous = true;
					speedDangerValue = dangerSpeedUpCount;
					
					if(dangerTimer == null) {
						dangerTimer = SetTimer(dangerTimerCallbackFunc, m_DangerKeepupTime, m_TxtDanger);
					}
					else {
						dangerTimer.setStartTime(m_DangerKeepupTime);
					}
				}
				else
				{
					isDead = true;
					
					
					// A running burst or burst undead state cancels the death.
					if(BurstPowerControl.canBurstPower || BurstPowerControl.isBurstUndead) {
						isDead = false;
					}
				}
				
			}
			
		}

	}
	
	public void Dead()
	{
		// An active helmet absorbs one death, ends undead mode and starts the reuse cooldown.
		// Otherwise the game enters DEAD, persistent effects and the siren stop, and the
		// CHARACTER-tagged object is detached from its parent.
		if(m_CanDead && isDead)
		{
			if(isUndeadMode)
			{
				isUndeadMode = false;
				isDead = false;
				
				UndeadPowerUpDone();
				HelmetUse.isHelmetMove = true;
			}
			else
			{
				GameManager.state = STATE.DEAD;
				isDead = false;
				
				DestroyCommonFX();
				DestroySpeedUpFX();
				
				AudioStopSiren();
				
				
				var objCharacter = GameObject.FindWithTag("CHARACTER");
				if(objCharacter != null) {
					objCharacter.transform.parent = null;
				}
			}
		}
	}
	
	public void DidEnd()
	{
		// Ends the slide state and removes its effect, which allows Sliding to start again.
		isSliding = false;
		DestroySlidingFX ();
	}
	
	public void DeadEnd()
	{
		GameManager.state = STATE.DEAD;
	}
	
	/// <summary>
	/// Ticks both timers and polls the shield and helmet alerts once per Update. The helmet poll
	/// stops once its alert is on.
	/// </summary>
	public void CheckTimer()
	{
		if(dangerTimer != null) {
			dangerTimer.doCountdown();
		}
		
		if(isShieldMode) {
			CountDownShield();
		}
		if(isUndeadMode && isHelmetAlertOn == false) {
			CountDownHelmet();
		}
		
		if(speedUpFieldTimer != null) {
			speedUpFieldTimer.doCountdown();
		}
		
	}
	
	public void ShowObject(Transform objectTrans)
	{
		// Toggles the renderer on the collider's parent object, leaving colliders and scripts
		// untouched.
		if(objectTrans != null && objectTrans.parent.gameObject.renderer != null) {
			objectTrans.parent.gameObject.renderer.enabled = true;
		}
	}
	
	public void HideObject(Transform objectTrans)
	{
		if(objectTrans != null && objectTrans.parent.gameObject.renderer != null) {
			objectTrans.parent.gameObject.renderer.enabled = false;
		}
	}
	
	public IEnumerator SetObjectActive(Transform objectTrans, bool isActive)
	{
		// Sets the parent's active state, waits one second, then reverses it. The coroutine runs
		// on this component, so it keeps going while the target object is inactive.
		if(objectTrans != null) {
			objectTrans.parent.gameObject.SetActive(isActive);
			
			yield return new WaitForSeconds(1);
			
			objectTrans.parent.gameObject.SetActive(!isActive);
		}
	}
	
	public IEnumerator SetObjectActiveSelf(GameObject @object, bool isActive)
	{
		if(@object != null) {
			@object.SetActive(isActive);
			
			yield return new WaitForSeconds(1);
			
			@object.SetActive(!isActive);
		}
	}
	
	public void DestroyObject(Transform objectTrans)
	{
		// An obstacle whose parent carries EnemyMoveAndRotate is set moving with direction 0
		// instead of being destroyed.
		if(objectTrans != null) {
			var enemyMoveScript = objectTrans.parent.GetComponent(typeof(EnemyMoveAndRotate)) as EnemyMoveAndRotate;
			
			if(enemyMoveScript != null)
			{
				enemyMoveScript.canMove = true;
				enemyMoveScript.direction = 0;
			}
			else
			{
				Destroy(objectTrans.parent.gameObject.gameObject);
			}
		}
	}
	
	public IEnumerator DestroyActiveObject(Transform objectTrans, bool isActive)
	{
		if(objectTrans != null) {
			// The same release as DestroyObject, but on the object itself and with canDestroy
			// cleared. Without the script, the object is hidden for one second.
			var enemyMoveScript = objectTrans.GetComponent(typeof(EnemyMoveAndRotate)) as EnemyMoveAndRotate;
			
			if(enemyMoveScript != null)
			{
				enemyMoveScript.canMove = true;
				enemyMoveScript.canDestroy = false;
				enemyMoveScript.direction = 0;
			}
			else
			{
				objectTrans.gameObject.SetActive(isActive);
				
				yield return new WaitForSeconds(1);
				
				objectTrans.gameObject.SetActive(!isActive);
			}
		}
	}
	
	public void CountDownShield()
	{
		var inGameItem = GameManager.guiProgress.GetItemProgressRemainTime((int)TIMER_TYPE.SHIELD);
		
		// The shield alert turns on once when the remaining time is between 0 and 3 and turns off
		// once the remaining time climbs back to 9.5 or more.
		if(inGameItem < 3 && inGameItem > 0 && !isShieldAlertOn)
		{
			SendMessage("AlertOn", ALERT_TYPE.SHIELD, SendMessageOptions.DontRequireReceiver);
			isShieldAlertOn = true;
		}
		
		if(inGameItem >= (10.0f-0.5f) && isShieldAlertOn)
		{
			SendMessage("AlertOff", ALERT_TYPE.SHIELD, SendMessageOptions.DontRequireReceiver);
			isShieldAlertOn = false;
		}
		
	}
	
	public void CountDownHelmet()
	{
		var inGameItem = GameManager.guiProgress.GetItemProgressRemainTime((int)TIMER_TYPE.HELMET);
		
		// Once isHelmetAlertOn is set, CheckTimer stops calling this until UndeadPowerUpDone
		// clears the latch.
		if(inGameItem < 3 && inGameItem > 0)
		{
			SendMessage("AlertOn", ALERT_TYPE.HELMET, SendMessageOptions.DontRequireReceiver);
			isHelmetAlertOn = true;
		}
		
	}
	
	/// <summary>
	/// Raises the base speed and caps it. For example, 45 + 10 gives 55, which is cut to 50 and
	/// sets isMaxSpeed, so later calls change nothing. The result is 0 in every case.
	/// </summary>
	public float GameSpeedUp(float speedUpCount)
	{
		if(isMaxSpeed)
			return 0;
			
		m_SpeedForward += speedUpCount;
		
		if(m_SpeedForward >= m_SpeedForwardMax)
		{
			m_SpeedForward = m_SpeedForwardMax;
			isMaxSpeed = true;
		}
		
		return 0;
	}
	
	public void JumpExtraPowerUp(float powerupTime, float jumpHeight)
	{
		// A greater height lowers the gravity computed in FixedUpdate while the jump velocity
		// stays the same, so jumps go higher. The duration grows with the character skill: 10 with
		// a skill of 0.2 gives 12.
		currentJumpHeight = jumpHeight;
		isJumpExtraMode = true;
		
		
		var skillValue = GameManager.charSkillValue.timeJumpExtra;
		var calcTime = powerupTime + (powerupTime * skillValue);
		
		SetLinkProgressGUI(TIMER_TYPE.WING, calcTime, 0);
	}
	
	public void ShieldPowerUp(float powerupTime)
	{
		// Same duration formula as the jump power-up. While shielded, OnTriggerEnter and Bump skip
		// all lethal handling.
		isShieldMode = true;
		
		
		var skillValue = GameManager.charSkillValue.timeShield;
		var calcTime = powerupTime + (powerupTime * skillValue);
		
		SetLinkProgressGUI(TIMER_TYPE.SHIELD, calcTime, 0);
	}
	
	public void UndeadPowerUp(float powerupTime, int count)
	{
		// Ignored while a helmet is already active, so a second use neither extends nor resets it.
		// count is passed to the progress bar for display.
		if(!isUndeadMode)
		{
			isUndeadMode = true;
			
			
			var skillValue = GameManager.charSkillValue.timeHelmet;
			var calcTime = powerupTime + (powerupTime * skillValue);
			
			SetLinkProgressGUI(TIMER_TYPE.HELMET, calcTime, count);
		}
	}
	
	public void SpeedUpField(float powerupTime, float speedUpCount)
	{
		// The first call sets the bonus, camera, sound and timer. During the mode, a later call
		// only restarts the timer with the new time and keeps the original bonus.
		if(!isSpeedUpMode)
		{
			speedBoosterValue = speedUpCount;
			isSpeedUpMode = true;
			
			
			if(!PowerDashControl.isPowerDashMode) SetCameraMode(true);
			
			AudioPlayMoto(SOUND_MOTO.SPEEDUP);
			
			speedUpFieldTimer = SetTimer(speedUpFieldTimerCallbackFunc, powerupTime, m_TxtSpeedUpField);
		}
		else
		{
			if(speedUpFieldTimer != null) {
				speedUpFieldTimer.setStartTime(powerupTime);
			}
		}
	}
	
	public void BurstPowerUp(float speedUpCount)
	{
		// The bonus is set and the other bonuses cleared only when no burst is active yet. The
		// centering, saved position and booster sound apply on every call.
		if(!BurstPowerControl.canBurstPower) {
			
			speedBurstValue = speedUpCount;
			
			speedDashValue = 0.0f;
			speedBoosterValue = 0.0f;
			speedDangerValue = 0.0f;
		}
		
		if(isDangerous) DangerDone();
		
		currentBurstPosition = transform.position;
		currentBurstPosition.x = 0;
		
		dirX = 1;
		
		// A saved y of 0.5 or less is raised by 10, so the return teleport places the body above
		// that point.
		if(currentBurstPosition.y <= 0.5f)
			currentBurstPosition.y += 10;
		
		
		AudioPlayMoto (SOUND_MOTO.BOOSTER);
	}
	
	public void PowerDashSpeedUp(float speedUpCount)
	{
		speedDashValue = speedUpCount;
	}
	
	public void DangerDone()
	{
		// Stops the timer, removes the speed bonus and tells the police follower to leave danger
		// mode. Calling it when not dangerous does nothing.
		if(isDangerous)
		{
			if(dangerTimer != null)
				dangerTimer.setTimerState(false);
			
			speedDangerValue = 0;
			isDangerous = false;
			
			SetDangerMode(false);
			
			AudioStopEffect(SOUND_EFFECT.SIREN);
		}
	}
	
	public void JumpPowerUpDone()
	{
		// Restoring the height brings gravity back to normal on the next FixedUpdate.
		currentJumpHeight = m_JumpHeight;
		isJumpExtraMode = false;
		
		
		GameManager.guiProgress.DeleteItemProgress((int)TIMER_TYPE.WING, false);
	}
	
	public void ShieldPowerUpDone()
	{
		isShieldMode = false;
		
		
		
		
		GameManager.guiProgress.DeleteItemProgress((int)TIMER_TYPE.SHIELD, false);
		
		SendMessage("AlertOff", ALERT_TYPE.SHIELD, SendMessageOptions.DontRequireReceiver);
		isShieldAlertOn = false;
	}
	
	public void UndeadPowerUpDone()
	{
		HelmetUse.isUndeadMode = false;
		
		// Cooldown = base × (1 - skill), where the base is the helmet item's value / 10, or 3 when
		// that is zero. For example, 50 gives 5, and a skill of 0.2 makes the cooldown 4.
		var timerSkillValue = GameManager.charSkillValue.timeHelmetReuse;
		float itemSkillValue = ItemInfoController.GetRequestValueFromType(ItemSkillType.HELMET, ComData.itemInfo) / 10;
		if(itemSkillValue == 0) itemSkillValue = 3.0f;
		var calcTime = itemSkillValue - (itemSkillValue * timerSkillValue);
		
		GameManager.guiProgress.DeleteItemProgress((int)TIMER_TYPE.HELMET, true);
		GameManager.guiProgress.ReuseItemProgress((int)TIMER_TYPE.HELMET_REUSE, calcTime);
		
		
		
		isUndeadMode = false;
		
		SendMessage("AlertOff", ALERT_TYPE.HELMET, SendMessageOptions.DontRequireReceiver);
		isHelmetAlertOn = false;
	}
	
	public void UndeadPowerUpReuseDone()
	{
		// Re-enables the double-tap helmet and shows the helmet bar again only if any helmets
		// remain.
		m_CanDoubleTouch = true;
		
		var helmetCount = GetItemSkillCount(ItemSkillType.HELMET);
		
		GameManager.guiProgress.DeleteItemProgress((int)TIMER_TYPE.HELMET_REUSE, false);
		
		if(helmetCount > 0)
			GameManager.guiProgress.DisplayItemProgress((int)TIMER_TYPE.HELMET, helmetCount);
	}
	
	public void SpeedUpFieldDone()
	{
		// The camera returns to normal only if no dash or burst still needs the burst camera.
		if(isSpeedUpMode)
		{
			speedBoosterValue = 0;
			isSpeedUpMode = false;
		}
		
		DestroySpeedUpFX();
		if(!PowerDashControl.isPowerDashMode && !BurstPowerControl.canBurstPower) SetCameraMode(false);
	}
	
	// 적용된 상태를 원상태로 돌리는 함수들.
	public void BurstPowerUpDone()
	{
		// Resets the lane to center and teleports to the position saved by BurstPowerUp.
		// lastPosition is not updated here, so the jump counts as travelled distance in the next
		// Update.
		speedBurstValue = 0;
		
		dirX = 1;
		
		transform.position = currentBurstPosition;
		
		
		AudioPlayMoto (SOUND_MOTO.RUN);
	}
	
	public void PowerDashDone()
	{
		speedDashValue = 0.0f;
	}
	
	// Object Related
	public void SetCameraMode(bool isEnter)
	{
		// Finds the camera by its MainCamera tag and assumes it exists; only a missing
		// jsCameraControl is tolerated.
		var objCamera = GameObject.FindWithTag("MainCamera");
		
		var cameraController = objCamera.GetComponent(typeof(jsCameraControl)) as jsCameraControl;
		
		if(cameraController != null) {
			cameraController.setBurstCamera(isEnter);
		}
	}
	
	public void SetCameraMode(bool isEnter, float upTime, float downTime, float distance)
	{
		var objCamera = GameObject.FindWithTag("MainCamera");
		
		var cameraController = objCamera.GetComponent(typeof(jsCameraControl)) as jsCameraControl;
		
		if(cameraController != null) {
			cameraController.setBurstCamera(isEnter, upTime, downTime, distance);
		}
	}
	
	public void SetDangerMode(bool mode)
	{
		// Tells the POLICE-tagged follower to switch danger mode, logging an error when either the
		// object or its script is missing.
		var objPolice = GameObject.FindWithTag("POLICE");
		
		if(objPolice != null)
		{
			var followControl = objPolice.GetComponent(typeof(FollowMoveController)) as FollowMoveController;
			
			if(followControl != null) {
				followControl.SetDangerMode(mode);
			}
			else {
				Debug.LogError("Can not find FollowMoveController Script");
			}
		}
		else
		{
			Debug.LogError("Can not find Follow Car Object");
		}
	}
	
	public void SetTimerPause(bool isPause)
	{
		if(dangerTimer != null) {
			dangerTimer.setTimerState(isPause);
		}
	}
	
	/// <summary>
	/// Returns a configured, running timer, or null when no callback is given. A supplied text is
	/// bound to the timer and tinted magenta.
	/// </summary>
	public CountdownTimer SetTimer(Boo.Lang.ICallable callbackFunc, float powerupTime, GUIText displayText)
	{
		if(callbackFunc == null) {
			Debug.LogError("Runner - Callback Function is NULL!!!");
		}
		else {
			var newTimer = new CountdownTimer();
			
			if(newTimer == null) {
				print ("Player - Countdown Timer Class is null");
			}
			else {
				newTimer.setStartTime(powerupTime);
				newTimer.setTimerDoneCallbackFunc(callbackFunc);
				newTimer.setTimerState(true);
				
				if(displayText != null) {
					newTimer.setGUIText(displayText);
					displayText.material.color = Color.magenta;
				}
				
				return newTimer;
			}
		}
		
		return null;
	}
	
	public void SetLinkProgressGUI(TIMER_TYPE id, float time, int count)
	{
		GameManager.guiProgress.SetItemProgress((int)id, time, count);
	}
	
	public float GetCurrentSpeed()
	{
		// A burst replaces every other bonus. Otherwise the dash bonus wins over the booster when
		// both are active, and the danger bonus stacks on top. For example, base 25, dash 10,
		// booster 5 and danger 2 give 37.
		var currentSpeed = m_SpeedForward;
		
		if(BurstPowerControl.canBurstPower)
			currentSpeed += speedBurstValue;
		else
		{
			if(isSpeedUpMode && !PowerDashControl.isPowerDashMode)
				currentSpeed += speedBoosterValue;
			else if(PowerDashControl.isPowerDashMode && !isSpeedUpMode)
				currentSpeed += speedDashValue;
			else if(PowerDashControl.isPowerDashMode && isSpeedUpMode)
				currentSpeed += speedDashValue;
			
			if(isDangerous)
				currentSpeed += speedDangerValue;
		}
		
		return currentSpeed;
	}
	
	public float GetRecoverySpeed()
	{
		return recoverySpeed;
	}
	
	public int GetCurrentScoreMultiplier()
	{
		return 0;
	}
	
	public int GetDestoryScore(GameObject @object)
	{
		// Objects without EnemyMoveAndRotate are worth 0.
		var enemyMoveScript = @object.GetComponent(typeof(EnemyMoveAndRotate)) as EnemyMoveAndRotate;
		
		if(enemyMoveScript == null) {
			return 0;
		}
		
		return enemyMoveScript.destroyScore;
	}
	
	public void initSound()
	{
		// Adds one looping, non-autoplaying AudioSource per SOUND_MOTO value and assigns clips by
		// the enum's integer value.
		var audioClips = new AudioClip[Enum.GetValues(typeof(SOUND_MOTO)).Length];
		
		audioClips [(int)SOUND_MOTO.RUN] = m_AudioMotoRun;
		audioClips [(int)SOUND_MOTO.BOOSTER] = m_AudioMotoBooster;
		audioClips [(int)SOUND_MOTO.SPEEDUP] = m_AudioMotoSpeedup;
		
		for(int count = 0; count < Enum.GetValues(typeof(SOUND_MOTO)).Length; count++)
		{
			audioSources[count] = (AudioSource)gameObject.AddComponent ("AudioSource");
			
			audioSources[count].Stop();
			audioSources[count].clip = audioClips[count];
			audioSources[count].loop = true;
			audioSources[count].playOnAwake = false;
		}
	}
	
	public void AudioPlayEffect (AudioClip audioEffect, Vector3 position, float volume)
	{
		// Plays a one-shot at a world position. A null clip is skipped.
		if (audioEffect != null)
			AudioSource.PlayClipAtPoint (audioEffect, position, volume);
	}
	
	public void AudioPlayEffect (SOUND_EFFECT audioType, Vector3 position) {
		// Delegates to the AudioManager on the GameManager-tagged object and does nothing when
		// that object is missing.
		var objManager = GameObject.FindWithTag ("GameManager");
		
		if (objManager != null) {
			var manager = objManager.GetComponent (typeof(AudioManager)) as AudioManager;
			
			manager.AudioPlayEffect(audioType, position);
		}
	}
	
	public void AudioStopEffect (SOUND_EFFECT audioType)
	{
	}
	
	public void AudioPlayMoto (SOUND_MOTO type) {
		// Stops every engine loop before starting the requested one, so only one engine sound
		// plays at a time. It changes nothing when sound is disabled.
		if(AudioManager.isSound == false) return;
		
		for(int count = 0; count < Enum.GetValues(typeof(SOUND_MOTO)).Length; count++)
			audioSources[count].Stop ();
		
		switch (type)
		{
		case SOUND_MOTO.RUN:
			audioSources[(int)SOUND_MOTO.RUN].Play ();
			audioSources[(int)SOUND_MOTO.RUN].volume = m_VolumeMotoRun;
			break;
		case SOUND_MOTO.BOOSTER:
			audioSources[(int)SOUND_MOTO.BOOSTER].Play ();
			audioSources[(int)SOUND_MOTO.BOOSTER].volume = m_VolumeMotoBooster;
			break;
		case SOUND_MOTO.SPEEDUP:
			audioSources[(int)SOUND_MOTO.SPEEDUP].Play ();
			audioSources[(int)SOUND_MOTO.SPEEDUP].volume = m_VolumeMotoSpeedup;
			break;
		default:
			break;
		}
	}
	
	public void AudioStopMoto () {
		for(int count = 0; count < Enum.GetValues(typeof(SOUND_MOTO)).Length; count++)
			audioSources[count].Stop ();
	}
	
	public void AudioStopSiren()
	{
		var objManager = GameObject.FindWithTag ("GameManager");
		
		if (objManager != null) {
			var audioManager = objManager.GetComponent (typeof(AudioManager)) as AudioManager;
			
			audioManager.StopSiren();
		}
	}
	
	public void FXPlaySliding(Vector3 position)
	{
		// Only one slide effect exists at a time. It is parented to the player so it follows it
		// until DestroySlidingFX.
		if(m_FX_Sliding != null && createdSlidingFX == null )
		{
			createdSlidingFX = Instantiate(m_FX_Sliding, position, Quaternion.identity) as Transform;
			
			if(createdSlidingFX)
			{
				createdSlidingFX.parent = transform;
				createdSlidingFX.localPosition = position;
			}
		}
	}
	
	public void DestroySlidingFX()
	{
		if(createdSlidingFX)
		{
			Destroy(createdSlidingFX.gameObject);
			createdSlidingFX = null;
		}
	}
	
	public void FXPlay(Transform fx_name, Vector3 position)
	{
		if(fx_name != null)
		{
			// Each call spawns a new instance parented to the player at a local offset and adds an
			// ObjectDestroy component to it.
			Transform fx = Instantiate(fx_name, position, Quaternion.identity) as Transform;
			
			if(fx != null)
			{
				fx.parent = transform;
				fx.localPosition = position;
				
				fx.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}
	}
	
	public void FXPlayCollision(Transform fx_name, Vector3 position)
	{
		if(fx_name != null)
		{
			// Like FXPlay but rotated 90 degrees about x. Collision handlers pass a 1.5-unit
			// upward offset.
			Transform fx = Instantiate(fx_name, position, Quaternion.Euler(90,0,0)) as Transform;
			
			if(fx != null)
			{
				fx.parent = transform;
				fx.localPosition = position;
				
				fx.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}
	}
	
	public void PlaySpeedUpFX(Transform instanceFX)
	{
		// Created only while no speed-up effect exists, so repeated calls keep a single instance.
		if(instanceFX != null && createdSpeedupFX == null)
		{
			createdSpeedupFX = Instantiate(instanceFX, new Vector3(0, 0.722975f, -0.16506f), Quaternion.Euler(275, 0, 0)) as Transform;
			createdSpeedupFX.parent = transform;
			createdSpeedupFX.localPosition = new Vector3(0, 0.722975f, -0.16506f);
		}
	}
	
	public void DestroySpeedUpFX()
	{
		if(createdSpeedupFX != null)
		{
			Destroy(createdSpeedupFX.gameObject);
			createdSpeedupFX = null;
		}
	}
	
	
	public void PlayCommonFX()
	{
		// Update calls this every frame, so the effect is recreated after DestroyCommonFX unless
		// the game state stops Update.
		if(m_FX_Common != null && createdCommonFX == null)
		{
			createdCommonFX = Instantiate(m_FX_Common, new Vector3(0, 1, 3), Quaternion.Euler(270, 0, 0)) as Transform;
			createdCommonFX.parent = transform;
			createdCommonFX.localPosition = new Vector3(0, 1, 3);
		}
	}
	
	public void PlayFX(Transform fxName, Vector3 position)
	{
		if(fxName != null)
		{
			// Same as FXPlay. The safe-zone effect is spawned through here.
			Transform fx = Instantiate(fxName, position, Quaternion.identity) as Transform;
			
			
			if(fx != null)
			{
				fx.parent = transform;
				fx.localPosition = position;
				
				fx.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}
	}
	
	public void DestroyCommonFX()
	{
		if(createdCommonFX != null)
		{
			Destroy(createdCommonFX.gameObject);
			createdCommonFX = null;
		}
	}
	
	public void SetMotoInfo()
	{
		if(ComData.selectedMoto == null) {
			Debug.LogWarning("Runner - Moto Information is null!!!");
		}
		else {
			var info = ComData.selectedMoto;
			var skillValue = GameManager.motoSkillValue;
			
			// Stored vehicle values for height and danger time are in tenths. For example,
			// jumpPowerHeight 35 becomes 3.5, and a jumpExtraBonus of 0.1 raises it to 3.85;
			// dangerKeepupTime 50 becomes 5, and a dangerTimeBonus of 0.2 lowers it to 4.
			m_SpeedForward = info.speedForward;
			m_SpeedForwardMax = info.speedForwardMax;
			m_SpeedSide = info.speedSide;
			
			m_JumpHeight = info.jumpPowerHeight / 10.0f;
			m_JumpPower = info.jumpPower;
			m_DangerKeepupTime = info.dangerKeepupTime / 10.0f;
			
			
			if(GameManager.motoSkillValue != null) {
				m_JumpHeight += m_JumpHeight * skillValue.jumpExtraBonus;
				m_DangerKeepupTime -= m_DangerKeepupTime * skillValue.dangerTimeBonus;
			}
		}
	}
	
	public void DisplayDestroyScore(GameObject @object)
	{
		// Adds the object's destroy score to the run total and shows it as a floating label.
		var destroyScore = GetDestoryScore(@object);
		
		ComData.destroyScore += destroyScore;
		
		DisplayDestroyScore(@object.transform.position, destroyScore);
	}
	
	public void DisplayDestroyScore(Vector3 targetPosition, int destroyScore)
	{
		var objCamera = GameObject.FindGameObjectWithTag("MainCamera");
		
		if(objCamera == null || dashCountUI == null)
			return;
		
		// Converts the screen point to a UI space scaled to a height of 1280, with its origin at
		// the center. On a 1080×1920 screen, hx ≈ 0.667, so the center pixel (540,960) maps to
		// (360,640) minus (360,640), which is (0,0).
		var targetScreenPosition = objCamera.camera.WorldToScreenPoint(targetPosition);
		
		var hx = 1280 / objCamera.camera.pixelHeight;
		var wx = objCamera.camera.pixelWidth * hx;
		
		var cameraScreenSize = new Vector3(wx, 1280, 0);
		var displayScreenPosition = new Vector3(targetScreenPosition.x * hx, targetScreenPosition.y * hx);
		
		var locPosition = new Vector3((displayScreenPosition.x - (cameraScreenSize.x / 2)), (displayScreenPosition.y - (cameraScreenSize.y / 2)));
		
		
		if(dashCountUI != null) {
			var objUIParent = dashCountUI.transform.parent;
			
			if(objUIParent != null) {
				// Clones the template label under its own parent, so the template stays untouched
				// for later scores.
				var instanceObj = NGUITools.AddChild(objUIParent.gameObject, dashCountUI);
				
				if(instanceObj != null) {
					instanceObj.transform.localPosition = (locPosition + new Vector3(0, 50, 0)); // up position
					instanceObj.transform.localScale = dashCountUI.transform.localScale;
					instanceObj.SetActive(true);
					
					var uiLabel = instanceObj.GetComponent(typeof(UILabel)) as UILabel;
					if(uiLabel != null) uiLabel.text = "+" + destroyScore;
				}
			}
		}
		
	}
	
	public int GetItemSkillCount(ItemSkillType itemSkillType)
	{
		// Returns 0 when there is no inventory or no matching entry. When several entries match,
		// the last one wins.
		if(ComData.itemInfo == null)
			return 0;
		
		var itemInfo = ComData.itemInfo;
		
		var count = 0;
		
		print ("Player - Item Info Count : " + itemInfo.Length);
		
		foreach(ItemInfo info in itemInfo) {
			if(info == null)
				continue;
			
			if(info.itemSkillType == itemSkillType)
				count = info.count;
		}
		
		return count;
	}
	
	public void SetHelmetDefaultTime()
	{
		// The stored value is in tenths: skillValue1 100 sets m_HelmetUsingTime to 10. The last
		// HELMET entry wins.
		if(ComData.itemInfo != null) {
			for(int count = 0; count < ComData.itemInfo.Length; count++) {
				if(ComData.itemInfo[count] == null)
					continue;
				
				if(ComData.itemInfo[count].itemSkillType == ItemSkillType.HELMET) {
					m_HelmetUsingTime = ComData.itemInfo[count].skillValue1 / 10.0f;
				}
			}
		}
	}
	
	public void SetUndeadBonus()
	{
		var info = ComData.selectedMoto;
		
		if(info == null)
			return;
		
		// Applies only with the CRASH_AVOID skill. A helmetBonus of 0.25 gives 25, and
		// Random.Range(1, 101) returns 1..100, so 25% of hits grant undead mode directly, without
		// any progress bar.
		if(info.motoSkillType1 == MotoSkillType.CRASH_AVOID || info.motoSkillType2 == MotoSkillType.CRASH_AVOID)
		{
			var skillValue = (int)(100 * GameManager.motoSkillValue.helmetBonus);
			
			var rand = UnityEngine.Random.Range(1, 101);
			
			if(rand <= skillValue) {
				isUndeadMode = true;
			}
		}
	}
	
	public void SetSafeZoneInfo(float distance, Transform fx)
	{
		// Only records the zone; Update applies it on the next grounded frame.
		isSafeZone = true;
		
		fxSafeZone = fx;
		
		safeZoneDistance = distance;
	}
	
	public int GetSafeZoneLayer()
	{
		// Builds one mask with the Coin, Item, Burst and Strike layers for the safe-zone sweep.
		var coinLayer = LayerMask.NameToLayer("Coin");
		var itemLayer = LayerMask.NameToLayer("Item");
		var burstLayer = LayerMask.NameToLayer("Burst");
		var strikeLayer = LayerMask.NameToLayer("Strike");
		
		var layerMask1 = 1 << coinLayer;
		var layerMask2 = 1 << itemLayer;
		var layerMask3 = 1 << burstLayer;
		var layerMask4 = 1 << strikeLayer;
		
		
		return layerMask1 | layerMask2 | layerMask3 | layerMask4;
	}
	
	public void SetSafeRange(Vector3 position, float distance)
	{
		// Destroys every CAR-tagged object whose collider overlaps the sphere; other tags are left
		// alone.
		Collider[] colliders = Physics.OverlapSphere(position, distance);
		foreach (Collider collider in colliders)
		{
			var tagName = collider.gameObject.tag;
			
			if(tagName == "CAR") {
				Destroy(collider.gameObject);
			}
		}
	}
	
	public void DestroySafeZoneObject(float distance)
	{
		var pos = transform.position;
		var layerMask = GetSafeZoneLayer();
		
		// Destroys the objects of all colliders on the safe-zone layers within the given radius
		// around the player.
		Collider[] colliders = Physics.OverlapSphere(pos, distance, layerMask);
		foreach (Collider collider in colliders)
		{
			Destroy(collider.gameObject);
		}
	}
	
	public void SendMessageToMission(string funcName)
	{
		// An empty name is logged and skipped. Without a mission manager the message is silently
		// dropped, and a missing receiver is tolerated.
		if(string.IsNullOrEmpty(funcName)) {
			Debug.Log("Receive Function Name is null");
			return;
		}
		
		if(missionManager != null) {
			missionManager.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void SendMessageToMission(string funcName, int val)
	{
		if(string.IsNullOrEmpty(funcName)) {
			Debug.Log("Receive Function Name is null");
			return;
		}
		
		// Same as the overload above, but passes an int argument to the receiver.
		if(missionManager != null) {
			missionManager.SendMessage(funcName, val, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	// DEBUGING
	public void Message(string text)
	{
		// These overloads log only when m_DebugMode is on.
		if(m_DebugMode) Debug.Log(text);
	}
	
	public void Message(float text)
	{
		if(m_DebugMode) Debug.Log(text);
	}
	
	public void Message(int text)
	{
		if(m_DebugMode) Debug.Log(text);
	}
	
	
	public Vector3 GetMaxBoxCollider(BoxCollider collider)
	{
		// Returns the world-space bounds maximum, or a zero vector after logging when the collider
		// is null.
		if(collider == null) {
			Debug.LogError("Runnder - Box Collider is NULL!!!");
		}
		else {
			var maxPosition = Vector3.zero;
			
			var bound = collider.bounds;
			
			if(bound != null) maxPosition = bound.max;
			
			return maxPosition;
		}
		
		return new Vector3();
	}
	
	public Vector3 GetMinBoxCollider(BoxCollider collider)
	{
		// Mirror of GetMaxBoxCollider for the bounds minimum.
		if(collider == null) {
			Debug.LogError("Runnder - Box Collider is NULL!!!");
		}
		else {
			var minPosition = Vector3.zero;
			
			var bound = collider.bounds;
			
			if(bound != null) minPosition = bound.min;
			
			return minPosition;
		}
		
		return new Vector3();
	}
	
	public void PrintBoxColliderInfo(BoxCollider collider)
	{
		// Prints both the local center and size and the world-space bounds for debugging.
		if(collider == null) {
			print ("Box Collider is null");
			return;
		}
		
		var center = collider.center;
		var size = collider.size;
		
		print ("Box Collider Info - Center : " + center + ", Size : " + size);
		
		var bound = collider.bounds;
		
		if(bound != null)
			print ("Box Collider Bounds - Center : " + bound.center + ", Size : " + bound.size + ", Extents : " + bound.extents + ", Min : " + bound.min + ", Max : " + bound.max);
	}
	
	public void PrintRaycastHitInfo(RaycastHit hit, string text)
	{
		// Appends the hit point, normal and distance to the caller's label and prints the result.
		var displayLog = text;
		
		displayLog += ", Point : " + hit.point + ", Normal : " + hit.normal + ", Distance : " + hit.distance;
		
		print (displayLog);
	}
	
	public void PrintBounds(Bounds bounds)
	{
		if(bounds != null)
			print ("BOUNDS - Center : " + bounds.center + ", Size : " + bounds.size + ", Extents : " + bounds.extents + ", Min : " + bounds.min + ", Max : " + bounds.max);
	}
}
