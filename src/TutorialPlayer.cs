/*
 * Runs the player bike through a lane-based tutorial. Trigger volumes tagged with a lesson name
 * set the shared TutorialManager.tutorialState and pause forward motion. Per-frame input (buttons
 * on desktop, swipes and taps on iOS and Android) acts only when it matches that lesson, then
 * unpauses and sends "EndTutorial" to the GameManager object. Update reads input, applies bump and
 * death flags, clamps dirX to lane index 0–2, runs jump and slide when grounded, and slides toward
 * trackValueX[dirX], while FixedUpdate adds custom gravity and forward motion. A death freezes
 * Time.timeScale until MoveRetryPosition has pulled the player back along z. Static flags on
 * PowerDashControl, HelmetController and BurstPowerControl are read and written here as shared
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class TutorialPlayer : MonoBehaviour
{
	/// <summary>
	/// Parameterless handler wrapped by TimerCallback so a CountdownTimer can call back into this
	/// component when its countdown ends.
	/// </summary>
	private delegate void TimerDoneHandler ();

	/// <summary>
	/// Adapts a TimerDoneHandler to Boo's ICallable, the callback type
	/// CountdownTimer.setTimerDoneCallbackFunc accepts.
	/// </summary>
	private class TimerCallback : ICallable
	{
		private TimerDoneHandler handler;

		public TimerCallback (TimerDoneHandler handler)
		{
			this.handler = handler;
		}

		/// <summary>
		/// Ignores any arguments, invokes the wrapped handler and returns null because ICallable
		/// requires a return value.
		/// </summary>
		public object Call (object[] args)
		{
			this.handler ();
			return null;
		}
	}

	/// <summary>
	/// These assignments are the field defaults; for public fields, values serialized on the
	/// component in the scene replace them after construction.
	/// </summary>
	public TutorialPlayer ()
	{
		this.canStopAction = true;
		this.canMoveForward = true;
		this.canMoveSide = true;
		this.canJump = true;
		this.canSliding = true;
		this.canBump = true;
		this.canDead = true;
		this.canDoubleTouch = true;
		this.speedForward = 25f;
		this.speedSide = 18f;
		this.jumpPower = 20f;
		this.jumpHeight = 3.5f;
		this.helmetUsingTime = 10f;
		this.helmetMoveSpeed = 10f;
		this.tapDelayTime = 0.5f;
		this.moveDelayTime = 0.05f;
		this.touchDefaultMoveDistance = 20;
		this.defaultScreenSize = 720f;
		// Lane x positions, left to right; dirX indexes this array, so the starting dirX of 1
		// means the centre lane at x 0 and each lane is 4.6 units apart.
		this.trackValueX = new float[]{-4.6f, 0f, 4.6f};
		this.SLIDING_POWERUP_TIME = 1f;
		this.blockConeDestroyScore = 10;
		this.tutorialTransitionDistance = 30f;
		this.speeddownTime = 1f;
		this.dirX = 1;
		// Bound once so SetTimer can be handed a ready ICallable; when the speed-up timer ends it
		// calls SpeedUpFieldDone on this instance.
		this.helmetTimerCallbackFunc = new TimerCallback (this.HelmetPowerUpDone);
		this.speedUpFieldTimerCallbackFunc = new TimerCallback (this.SpeedUpFieldDone);
		this.volumeMotoRun = 1;
		this.volumeMotoBooster = 1;
		this.volumeMotoSpeedup = 1;
		// One slot per SOUND_MOTO enum value, so the array length follows the enum.
		this.audioSources = new AudioSource[System.Enum.GetValues(typeof (SOUND_MOTO)).Length];
		// Indexed by (int)motoType - 1 in SetCharacterAnimation, so enum value 1 maps to the first
		// entry.
		this.charAniPath = new string[]{"Ani/m1000", "Ani/m2000", "Ani/m3000", "Ani/m4000", "Ani/m5000"};
	}
	
	static TutorialPlayer ()
	{
	}
	
	public bool canStopAction;
	public bool canMoveForward;
	public bool canMoveSide;
	public bool canJump;
	public bool canSliding;
	public bool canBump;
	public bool canDead;
	public bool canDoubleTouch;
	public float speedForward;
	public float speedSide;
	public float jumpPower;
	public float jumpHeight;
	public float helmetUsingTime;
	public float helmetMoveSpeed;
	public float tapDelayTime;
	public float moveDelayTime;
	public int touchDefaultMoveDistance;
	public float defaultScreenSize;
	public float[] trackValueX;
	public float SLIDING_POWERUP_TIME;
	public int blockConeDestroyScore;
	public float tutorialTransitionDistance;
	public float speeddownTime;
	public Transform fxSliding;
	public Transform fxCommon;
	public Transform fxCollision;
	public Transform fxHelmetUse;
	public Transform fxHelmetCollision;
	public ProgressController guiProgress;
	public GameObject dashCountUI;
	public GUIText m_TxtSpeedUpField;
	internal bool isTutorialFailed;
	internal float currentSpeed;
	internal float transitionTime;
	internal Vector3 lastPosition;
	/// <summary>
	/// Target lane index; input and bumps may push it outside 0..2 for a frame, and Update clamps
	/// it before indexing trackValueX.
	/// </summary>
	internal int dirX;
	internal bool isBump;
	internal bool isBumpKill;
	internal bool isBumpLeft;
	internal bool isBumpRight;
	internal bool isDangerous;
	internal bool isMovingLeft;
	internal bool isMovingRight;
	internal bool isPrevLeftMoving;
	internal bool jump;
	internal bool isJumping;
	internal bool isDown;
	internal bool isSliding;
	internal bool isFalling;
	internal bool isPause;
	internal bool isPrevTapped;
	/// <summary>
	/// Static and shared by every instance; Bump sets it and Dead consumes and clears it within the
	/// same Update.
	/// </summary>
	[System.NonSerialized]
	
	public static bool isDead;
	
	/// <summary>
	/// Swipe threshold in screen pixels, scaled from touchDefaultMoveDistance in Awake to the
	/// device width.
	/// </summary>
	internal int touchMoveDistance;
	/// <summary>
	/// Despite the name, this holds how long the dash button or touch has been held; reaching
	/// SLIDING_POWERUP_TIME arms the power dash.
	/// </summary>
	internal float timeSliding;
	internal bool nowSlidingKey;
	internal Vector2 touchStart;
	internal bool isMoving;
	internal bool isHelmetMode;
	internal bool isSpeedUpMode;
	internal bool isTruckUp;
	internal float speedDashValue;
	internal float speedBoosterValue;
	internal CountdownTimer helmetTimer;
	internal ICallable helmetTimerCallbackFunc;
	internal CountdownTimer speedUpFieldTimer;
	internal ICallable speedUpFieldTimerCallbackFunc;
	internal Transform createdSpeedupFX;
	internal Transform createdCommonFX;
	internal Transform createdSlidingFX;
	internal float gravity;
	public AudioClip audioMotoRun;
	public float volumeMotoRun;
	public AudioClip audioMotoBooster;
	public float volumeMotoBooster;
	public AudioClip audioMotoSpeedup;
	public float volumeMotoSpeedup;
	internal AudioSource[] audioSources;
	internal string[] charAniPath;

    public virtual void Awake()
    {
		// Scales the 20-pixel swipe threshold by screen width relative to 720, rounded to one
		// decimal: width 800 gives 1.11, rounded to 1.1, so the threshold is 22; width 1080 gives
		// 1.5, so it is 30.
		float ratio = Screen.width / this.defaultScreenSize;
		float roundedRatio = float.Parse(ratio.ToString("f1"));
		this.touchMoveDistance = (int) (this.touchDefaultMoveDistance * roundedRatio);
		// With no stored selection, the character already tagged CHARACTER in the scene gets
		// default clips; SetPlayerInfo then returns early in the same case.
		if (object.ReferenceEquals(ComData.selectedCharacter, null) || object.ReferenceEquals(ComData.selectedMoto, null))
		{
			this.SetDefaultAnimation();
		}
		this.SetPlayerInfo();
    }

    public virtual void Start()
    {
		// Only on mobile: locks portrait orientation and sets sleepTimeout to -1 so the screen
		// stays on during the tutorial.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.sleepTimeout = -1;
		}
		this.dirX = 1;
    }

    /// <summary>
    /// Desktop input. Each action is accepted only in its matching tutorial state; on acceptance it
    /// clears isPause (when canStopAction) and calls Send so the GameManager can end the lesson.
    /// </summary>
    public virtual void MoveNormal()
    {
		float h = Input.GetAxisRaw("Horizontal");
		bool isKeyPressed = Input.GetButtonDown("Horizontal");
		// GetButtonDown is true only on the press frame, and isMovingRight blocks a second right
		// move once one has happened.
		if (isKeyPressed && h > 0 && !this.isMovingRight && TutorialManager.tutorialState == TUTORIAL_STATE.RIGHT)
		{
			this.dirX++;
			this.isMovingRight = true;
			this.isPrevLeftMoving = false;
			this.PlayAnimation(ANI_STATE.MOVE_RIGHT);
			this.AudioPlayEffect(SOUND_EFFECT.MOVE, this.transform.position);
			// A lane change while a dash charge is ready marks the dash as ended, so the held
			// charge cannot fire on release.
			if (PowerDashControl.isReadyPowerDash)
			{
				PowerDashControl.isEndPowerDash = true;
			}
			
			if (canStopAction) {
				this.isPause = false;
			}
			
			this.Send();
		}
		else if (isKeyPressed && h < 0 && !this.isMovingLeft && TutorialManager.tutorialState == TUTORIAL_STATE.LEFT)
		{
			this.dirX--;
			this.isMovingLeft = true;
			this.isPrevLeftMoving = true;
			this.PlayAnimation(ANI_STATE.MOVE_LEFT);
			this.AudioPlayEffect(SOUND_EFFECT.MOVE, this.transform.position);
			if (PowerDashControl.isReadyPowerDash)
			{
				PowerDashControl.isEndPowerDash = true;
			}
			
			if (canStopAction) {
				this.isPause = false;
			}
			
			this.Send();
		}
		
		// 슬라이딩
		if (Input.GetKeyDown(KeyCode.DownArrow) && !this.isSliding && TutorialManager.tutorialState == TUTORIAL_STATE.SLIDING)
		{
			this.isDown = true;
			this.timeSliding = 0;
			
			if (canStopAction) {
				this.isPause = false;
			}
			
			this.Send();
		}
		
		// 대쉬 or 대쉬 부스터
		if (Input.GetButton("Fire1") && TutorialManager.tutorialState == TUTORIAL_STATE.DASH)
		{
			if (!PowerDashControl.isPowerDashMode && !PowerDashControl.isEndPowerDash)
			{
				this.timeSliding += Time.deltaTime;
				if (this.timeSliding >= this.SLIDING_POWERUP_TIME)
				{
					PowerDashControl.isReadyPowerDash = true;
				}
				else
				{
					PowerDashControl.isReadyPowerDash = false;
				}
			}
		}
		else if (Input.GetButtonUp("Fire1") && TutorialManager.tutorialState == TUTORIAL_STATE.DASH)
		{
			this.timeSliding = 0;
			PowerDashControl.isReadyPowerDash = false;
			PowerDashControl.isEndPowerDash = false;
			if (this.IsPowerDashStart())
			{
				
				if (canStopAction) {
					this.isPause = false;
				}
				
				this.Send();
				this.PlayAnimation(ANI_STATE.POWERDASH_RUN);
			}
		}
		
		// Only raises the jump request; Jump() consumes it in Update on a frame when the player is
		// grounded or on a truck.
		if (Input.GetButtonDown("Jump") && !this.jump && !this.isJumping && TutorialManager.tutorialState == TUTORIAL_STATE.JUMP)
		{
			this.jump = true;
			
			if (canStopAction) {
				this.isPause = false;
			}
			
			this.Send();
		}
		
		// The helmet lesson needs only the DoubleTap button press; nothing here switches helmet
		// mode on.
		if (Input.GetButtonDown("DoubleTap") && TutorialManager.tutorialState == TUTORIAL_STATE.HELMET)
		{
			if (canStopAction) {
				this.isPause = false;
			}
			
			this.Send();
		}
    }

    /// <summary>
    /// Touch input, reading only the first touch. Began records the start point and arms the dash
    /// hold; Moved or Ended past touchMoveDistance becomes one swipe, after which isMoving blocks
    /// more swipes until the next Began.
    /// </summary>
    public virtual void MoveSmart()
    {
		// Marks that this frame's swipe set the jump request, so the release handling below keeps
		// it rather than clearing it.
		bool jumpSetNow = false;
		if (Input.touches.Length > 0)
		{
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began)
			{
				this.touchStart = touch.position;
				this.isMoving = false;
				this.nowSlidingKey = true;
				this.timeSliding = 0;
			}
			else if ((touch.phase == TouchPhase.Moved) || (touch.phase == TouchPhase.Ended))
			{
				Vector2 position = touch.position;
				float distance = (this.touchStart - position).magnitude;
				// A swipe fires once per touch: it needs distance beyond the scaled threshold and
				// no earlier swipe in this touch.
				if (!this.isMoving && !(distance <= this.touchMoveDistance))
				{
				    // Vertical when the y change is at least the x change, so an exact diagonal
				    // counts as vertical.
				    if (!(Mathf.Abs(position.x - this.touchStart.x) > Mathf.Abs(position.y - this.touchStart.y)))
				    {
				        // Touch y grows upward on screen, so a start point above the current point
				        // is a downward swipe.
				        bool swipeDown = this.touchStart.y > position.y;
				        bool swipeUp = this.touchStart.y < position.y;
				        if (swipeDown && (!this.isDown && !this.jump && (!this.isSliding && TutorialManager.tutorialState == TUTORIAL_STATE.SLIDING)))
				        {
							this.isDown = true;
							this.isMoving = true;

							if (canStopAction) {
								this.isPause = false;
							}
							
							this.Send();
				        }
				        else if (swipeUp && (!this.isJumping && !this.jump && TutorialManager.tutorialState == TUTORIAL_STATE.JUMP))
				        {
							this.jump = true;
							jumpSetNow = true;
							this.isMoving = true;
							if (PowerDashControl.isReadyPowerDash)
							{
								PowerDashControl.isEndPowerDash = true;
							}

							if (canStopAction) {
								this.isPause = false;
							}
							
							this.Send();
				        }
				    }
					else
					{
						bool swipeLeft = this.touchStart.x > position.x;
						bool swipeRight = this.touchStart.x < position.x;
						if (swipeLeft && (!this.isMovingLeft && TutorialManager.tutorialState == TUTORIAL_STATE.LEFT))
						{
							this.dirX--;
							this.isMovingLeft = true;
							this.isMoving = true;
							this.isPrevLeftMoving = true;
							PlayAnimation(ANI_STATE.MOVE_LEFT);
							this.AudioPlayEffect(SOUND_EFFECT.MOVE, this.transform.position);
							if (PowerDashControl.isReadyPowerDash)
							{
								PowerDashControl.isEndPowerDash = true;
							}

							if (canStopAction) {
								this.isPause = false;
							}
							
							this.Send();
						}
						else if (swipeRight && (!this.isMovingRight && TutorialManager.tutorialState == TUTORIAL_STATE.RIGHT))
						{
							this.dirX++;
							this.isMovingRight = true;
							this.isMoving = true;
							this.PlayAnimation(ANI_STATE.MOVE_RIGHT);
							this.isPrevLeftMoving = false;
							this.AudioPlayEffect(SOUND_EFFECT.MOVE, this.transform.position);
							if (PowerDashControl.isReadyPowerDash)
							{
								PowerDashControl.isEndPowerDash = true;
							}

							if (canStopAction) {
								this.isPause = false;
							}
							
							this.Send();
						}
					}
					// Any swipe past the threshold ends the dash hold, even one that did not match
					// the current lesson.
					this.nowSlidingKey = false;
				}
				if (touch.phase == TouchPhase.Ended)
				{
					// On release, clear a jump request from an earlier frame and any dash charge
					// before checking whether a dash starts, so a finished touch never leaves the
					// dash armed.
					if (!jumpSetNow) this.jump = false;
					this.nowSlidingKey = false;
					PowerDashControl.isReadyPowerDash = false;
					PowerDashControl.isEndPowerDash = false;
					if (this.IsPowerDashStart())
					{

						if (canStopAction) {
							this.isPause = false;
						}
						
						this.Send();
						this.PlayAnimation(ANI_STATE.POWERDASH_RUN);
					}
					this.timeSliding = 0;
					// A release within 10 pixels of the start counts as a tap; this limit is fixed
					// and not scaled like touchMoveDistance.
					if (distance <= 10)
					{
						// Needs both the platform tap count of two or more and a tap recorded by
						// this code on the previous release; a lone tap only records itself.
						if (touch.tapCount >= 2 && this.isPrevTapped && TutorialManager.tutorialState == TUTORIAL_STATE.HELMET)
						{
							this.isPrevTapped = false;
							if (canStopAction) {
								this.isPause = false;
							}
							
							this.Send();
						}
						else
						{
							this.isPrevTapped = true;
						}
					}
					else
					{
						this.isPrevTapped = false;
					}
				}
			}
			// Charging continues each frame while the touch is held without becoming a swipe or
			// ending, and only while touches are present.
			if (this.nowSlidingKey && TutorialManager.tutorialState == TUTORIAL_STATE.DASH)
			{
				if (!PowerDashControl.isPowerDashMode)
				{
					this.timeSliding += Time.deltaTime;
					if (this.timeSliding >= this.SLIDING_POWERUP_TIME)
					{
						PowerDashControl.isReadyPowerDash = true;
					}
					else
					{
						PowerDashControl.isReadyPowerDash = false;
					}
				}
			}
		}
    }

    /// <summary>
    /// Order matters here: the timer ticks first, then input sets flags, Bump turns collision flags
    /// into lane changes or death, Dead freezes time, and only then is dirX clamped and used for
    /// movement.
    /// </summary>
    public virtual void Update()
    {
	    if (TutorialManager.tutorialState == TUTORIAL_STATE.INTRO)
	    {
	        return;
	    }
	    
		this.CheckTimer();
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			this.MoveSmart();
		}
		else
		{
			this.MoveNormal();
		}
		this.Bump();
		this.Dead();
		// Clamps after Bump so an out-of-range push snaps back: a left bump in lane 0 gives -1,
		// which becomes 0.
		if (this.dirX < 0)
		{
			this.dirX = 0;
		}
		if (this.dirX > 2)
		{
			this.dirX = 2;
		}
		float targetX = this.trackValueX[this.dirX];
		// Touching a TRUCK_UP collider also counts as footing, so jump and slide still run when
		// the short downward ray misses.
		if (this.IsGrounded() || this.isTruckUp)
		{
			this.Jump();
			this.Sliding();
		}
		if (!this.isPause)
		{
		    
			this.MoveSide(targetX);
		}
		// Keeps the player between the outer lanes, -4.6 and 4.6, even if physics pushed it
		// sideways.
		float clampedX = Mathf.Clamp(this.transform.position.x, this.trackValueX[0], this.trackValueX[2]);
		Vector3 position = this.transform.position;
		position.x = clampedX;
		this.transform.position = position;
		// Set by Dead; runs each frame until MoveRetryPosition restores the time scale.
		if (this.isTutorialFailed)
		{
			this.MoveRetryPosition();
		}
    }

    public virtual void FixedUpdate()
    {
		// Chosen so an upward launch at jumpPower under this acceleration alone peaks at
		// jumpHeight: with 20 and 3.5 it is -400/7, about -57.1, and 20²/(2·57.1) = 3.5.
		this.gravity = -(this.jumpPower * this.jumpPower) / (2 * this.jumpHeight);
		// The force is mass times a negative value along up, so it pulls downward; it is applied
		// even during INTRO, before the early return.
		this.rigidbody.AddForce(this.rigidbody.mass * Vector3.up * this.gravity);
	    if (TutorialManager.tutorialState == TUTORIAL_STATE.INTRO)
	    {
	        return;
	    }
	    
		if (!this.isPause)
		{
			this.MoveForward();
		}
    }

    /// <summary>
    /// Lesson-tagged triggers switch the tutorial state and stop the rider until the matching input
    /// unpauses it. STOP moves to OUTRO without pausing, and BLOCK_* tags only set flags or effects
    /// that Bump and Dead act on in the next Update.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
		string tag = other.tag;
		if (tag == "MOVE_LEFT")
		{
			TutorialManager.tutorialState = TUTORIAL_STATE.LEFT;

			if (canStopAction) {
				this.isPause = true;
			}
		}
		else if (tag == "MOVE_RIGHT")
		{
			TutorialManager.tutorialState = TUTORIAL_STATE.RIGHT;

			if (canStopAction) {
				this.isPause = true;
			}
		}
		else if (tag == "JUMP")
		{
			TutorialManager.tutorialState = TUTORIAL_STATE.JUMP;
			
			if (canStopAction) {
				this.isPause = true;
			}
		}
		else if (tag == "SLIDING")
		{
			TutorialManager.tutorialState = TUTORIAL_STATE.SLIDING;
			
			if (canStopAction) {
				this.isPause = true;
			}
		}
		else if (tag == "HELMET")
		{
			TutorialManager.tutorialState = TUTORIAL_STATE.HELMET;
			
			if (canStopAction) {
				this.isPause = true;
			}
		}
		else if (tag == "DASH")
		{
			TutorialManager.tutorialState = TUTORIAL_STATE.DASH;
			
			if (canStopAction) {
				this.isPause = true;
			}
		}
		else if (tag == "STOP")
		{
			TutorialManager.tutorialState = TUTORIAL_STATE.OUTRO;
		}
		else if (tag == "BLOCK_PASS")
		{
			// A sliding player passes under BLOCK_PASS with no effect; otherwise it kills unless a
			// power dash is active.
			if (!this.isSliding)
			{
				if (!PowerDashControl.isPowerDashMode)
				{
					this.isBumpKill = true;
				}
				
				this.AudioPlayEffect(SOUND_EFFECT.FRONT_COL, this.transform.position);
				if (HelmetController.isHelmetMode)
				{
					this.FXPlayCollision(this.fxHelmetCollision, new Vector3(0f, 1.5f, 0f));
					// With the helmet the obstacle is destroyed through its parent, so the trigger
					// is expected to sit on a child of the obstacle root.
					UnityEngine.Object.Destroy(other.transform.parent.gameObject);
				}
				else
				{
					this.FXPlayCollision(this.fxCollision, new Vector3(0f, 1.5f, 0f));
				}
			}
		}
		else if (tag == "BLOCK_KILL")
		{
			if (!PowerDashControl.isPowerDashMode && !BurstPowerControl.canBurstPower)
			{
				this.isBumpKill = true;
			}
			this.AudioPlayEffect(SOUND_EFFECT.FRONT_COL, this.transform.position);
			if (!PowerDashControl.isPowerDashMode && !HelmetController.isHelmetMode)
			{
				this.FXPlayCollision(this.fxCollision, new Vector3(0f, 1.5f, 0f));
			}
			if (HelmetController.isHelmetMode)
			{
				this.DestroyObject(other.transform);
			}
		}
		else if (tag == "BLOCK_LEFT")
		{
			// The side bump is skipped only when power dash and burst power are both active at
			// once.
			if (!PowerDashControl.isPowerDashMode || !BurstPowerControl.canBurstPower)
			{
				this.isBumpLeft = true;
			}
			PlayAnimation(ANI_STATE.COLLIDER);
			this.AudioPlayEffect(SOUND_EFFECT.SIDE_COL, this.transform.position);
			if (!PowerDashControl.isPowerDashMode)
			{
				if (HelmetController.isHelmetMode)
				{
					this.FXPlayCollision(this.fxHelmetCollision, new Vector3(0f, 1.5f, 0f));
				}
				else if (!PowerDashControl.isPowerDashMode)
				{
					if (!BurstPowerControl.canBurstPower)
					{
					    this.FXPlayCollision(this.fxCollision, new Vector3(0f, 1.5f, 0f));
					}
				}
			}
		}
		else if (tag == "BLOCK_RIGHT")
		{
			if (!PowerDashControl.isPowerDashMode || !BurstPowerControl.canBurstPower)
			{
				this.isBumpRight = true;
			}
			
				
			this.PlayAnimation(ANI_STATE.COLLIDER);
			this.AudioPlayEffect(SOUND_EFFECT.SIDE_COL, this.transform.position);
			if (!PowerDashControl.isPowerDashMode)
			{
				// Uses this component's own isHelmetMode, set by HelmetPowerUp, rather than the
				// HelmetController static flag.
				if (this.isHelmetMode)
				{
					this.FXPlayCollision(this.fxHelmetCollision, new Vector3(0f, 1.5f, 0f));
				}
				else if (!PowerDashControl.isPowerDashMode)
				{
					if (!BurstPowerControl.canBurstPower)
					{
					    this.FXPlayCollision(this.fxCollision, new Vector3(0f, 1.5f, 0f));
					}
				}
			}
		}
		else if (tag == "BLOCK_CONE")
		{
			// Hands the cone to its EnemyMoveAndRotate if it has one; otherwise it is hidden for
			// one second and then shown again.
			StartCoroutine(this.DestroyActiveObject(other.transform, false));
			this.AudioPlayEffect(SOUND_EFFECT.FRONT_COL, this.transform.position);
			this.FXPlayCollision(this.fxCollision, new Vector3(0f, 1.5f, 0f));
			this.DisplayDestroyScore(other.gameObject);
		}
    }

    public virtual void OnCollisionEnter(Collision collisionInfo)
    {
		// isTruckUp stays true from contact until OnCollisionExit with the same tag.
		if (collisionInfo.gameObject.CompareTag("TRUCK_UP"))
		{
			this.isTruckUp = true;
		}
    }

    public virtual void OnCollisionExit(Collision collisionInfo)
    {
		if (collisionInfo.gameObject.CompareTag("TRUCK_UP"))
		{
			this.isTruckUp = false;
		}
    }

    public virtual bool IsGrounded()
    {
		// Casts 0.3 units straight down from the transform origin, so the origin must sit at or
		// just above the collider's base.
		return Physics.Raycast(this.transform.position, -Vector3.up, 0.3f);
    }

    public virtual bool IsApproximately(float a, float b, float tolerance)
    {
		return Mathf.Abs(a - b) < tolerance;
    }

    public virtual float CalculateJumpVerticalSpeed(float targetJumpHeight)
    {
		return Mathf.Sqrt((2 * targetJumpHeight) * this.gravity);
    }

    public virtual bool IsMoveCombo(float moveToX)
    {
		// True only when the target is more than one lane width (4.6) away, e.g. moving from -4.6
		// to 4.6 gives 9.2. A one-lane move gives 4.6, which is not greater and is also within the
		// 0.05 tolerance.
		float distance = Mathf.Abs(this.transform.position.x - moveToX);
		bool isCombo = true;
		if (!(distance > this.trackValueX[2]))
		{
			isCombo = false;
		}
		else if (this.IsApproximately(distance, this.trackValueX[2], 0.05f))
		{
			isCombo = false;
		}
		return isCombo;
    }

    public virtual void MoveForward()
    {
		if (this.canMoveForward)
		{
			// Called from FixedUpdate, where Time.deltaTime returns the fixed step, so this moves
			// speedForward (25) units per simulated second.
			Vector3 movement = Vector3.forward * this.speedForward * Time.deltaTime;
			this.transform.Translate(movement, Space.World);
		}
    }

    public virtual void MoveSide(float target)
    {
		if (this.canMoveSide)
		{
			if (!this.IsApproximately(this.transform.position.x, target, 0.05f))
			{
				// Moves at most 18 units per second toward the lane, so a 4.6-unit lane change
				// takes about 0.26 seconds; within 0.05 it stops adjusting.
				float newX = Mathf.MoveTowards(this.transform.position.x, target, this.speedSide * Time.deltaTime);
				this.transform.position = new Vector3(newX, this.transform.position.y, this.transform.position.z);
			}
		}
    }

    public virtual void Send()
    {
		GameObject gameObject = GameObject.FindWithTag("GameManager");
		if (gameObject != null)
		{
			// DontRequireReceiver means nothing fails if no script on the GameManager handles
			// EndTutorial.
			gameObject.SendMessage("EndTutorial", SendMessageOptions.DontRequireReceiver);
		}
    }

    public virtual bool IsPowerDashStart()
    {
		PowerDashControl powerDash = (PowerDashControl) this.gameObject.GetComponent(typeof (PowerDashControl));
		// The Unity object test makes a missing PowerDashControl return false instead of calling
		// through it.
		return powerDash && powerDash.IsPowerDashStart();
    }

    public virtual void Jump()
    {
		if (this.canJump)
		{
			// A pending request is consumed once, adding jumpPower to the current vertical
			// velocity; a later grounded call with isJumping set counts as landing.
			if (this.jump)
			{
				this.jump = false;
				this.isJumping = true;
				this.rigidbody.velocity = this.rigidbody.velocity + (Vector3.up * this.jumpPower);
				this.PlayAnimation(ANI_STATE.JUMP);
				this.AudioPlayEffect(SOUND_EFFECT.JUMP, this.transform.position);
			}
			else if (this.IsGrounded() && !this.jump && this.isJumping)
			{
				this.isJumping = false;
				this.AudioPlayEffect(SOUND_EFFECT.LANDING, this.transform.position);
			}
		}
    }

    public virtual void Sliding()
    {
		// A slide starts once per isDown request and stays active until SlideDone clears isSliding
		// and removes the sliding effect.
		if (this.canSliding && (this.isDown && !this.isSliding))
		{
			this.isDown = false;
			this.isSliding = true;
			this.isFalling = false;
			PlayAnimation(ANI_STATE.SLIDING);
			this.FXPlaySliding(new Vector3(0f, 0f, 0f));
			this.AudioPlayEffect(SOUND_EFFECT.SLIDING, this.transform.position);
		}
    }

    public virtual void Bump()
    {
		if (this.canBump)
		{
			// Side bumps shift the lane index by one each, and both may apply in the same frame
			// and cancel out; clamping happens afterwards in Update.
			if (this.isBumpLeft || this.isBumpRight || this.isBump)
			{
				if (this.isBumpLeft)
				{
					this.dirX--;
					this.isBumpLeft = false;
				}
				if (this.isBumpRight)
				{
					this.dirX++;
					this.isBumpRight = false;
				}
				if (this.isBump)
				{
					this.isBump = false;
				}
				if (this.isDangerous)
				{
					TutorialPlayer.isDead = true;
					this.isDangerous = false;
				}
			}
			// Checked even without a side bump, since front hits set only isBumpKill.
			if (this.isBumpKill)
			{
				this.isBumpKill = false;
				TutorialPlayer.isDead = true;
			}
		}
    }

    public virtual void Dead()
    {
		// HelmetController's static helmet mode prevents death; otherwise the death flag is
		// consumed and time is frozen.
		if (this.canDead && (TutorialPlayer.isDead && !HelmetController.isHelmetMode))
		{
			// With timeScale at 0, scaled time and physics stop, which is why the retry uses
			// realtimeSinceStartup.
			Time.timeScale = 0.0f;
			TutorialPlayer.isDead = false;
			// Only the first death records the start time and position, so a repeat death during
			// the retry does not restart it.
			if (!this.isTutorialFailed)
			{
				this.isTutorialFailed = true;
				this.transitionTime = Time.realtimeSinceStartup;
				this.lastPosition = this.transform.position;
			}
			this.DestroySpeedUpFX();
		}
    }

    public virtual void SlideDone()
    {
		this.isSliding = false;
		this.DestroySlidingFX();
    }

    public virtual void CheckTimer()
    {
		// Only the speed-up timer is ticked, once per Update.
		if (this.speedUpFieldTimer != null)
		{
			this.speedUpFieldTimer.doCountdown();
		}
    }

    /// <summary>
    /// Coroutine; WaitForSeconds runs on scaled time, so while timeScale is 0 the hidden object
    /// stays hidden.
    /// </summary>
    public virtual IEnumerator DestroyActiveObject(Transform objectTrans, bool isActive)
    {
		if (objectTrans != null)
		{
			EnemyMoveAndRotate enemyMoveScript = (EnemyMoveAndRotate) objectTrans.GetComponent(typeof (EnemyMoveAndRotate));
			if (enemyMoveScript != null)
			{
				enemyMoveScript.canMove = true;
				enemyMoveScript.canDestroy = false;
				enemyMoveScript.direction = 0;
			}
			else
			{
				objectTrans.gameObject.SetActive(isActive);
				yield return new WaitForSeconds(1f);
				objectTrans.gameObject.SetActive(!isActive);
			}
		}
    }

    public virtual void DestroyObject(Transform objectTrans)
    {
		if (objectTrans != null)
		{
			// Works on the parent of the hit transform, matching the BLOCK_KILL trigger living on
			// a child of the obstacle.
			EnemyMoveAndRotate enemyMoveScript = (EnemyMoveAndRotate) objectTrans.parent.GetComponent(typeof (EnemyMoveAndRotate));
			if (enemyMoveScript != null)
			{
				enemyMoveScript.canMove = true;
				enemyMoveScript.direction = 0;
			}
			else
			{
				UnityEngine.Object.Destroy (objectTrans.parent.gameObject);
			}
		}
    }

    public virtual void DisplayDestroyScore(GameObject hitObject)
    {
		// A score popup appears only for objects carrying EnemyMoveAndRotate, using that script's
		// destroyScore.
		EnemyMoveAndRotate enemyMoveScript = (EnemyMoveAndRotate) hitObject.GetComponent(typeof (EnemyMoveAndRotate));
		if (enemyMoveScript != null)
		{
			this.DisplayDestroyScore(hitObject.transform.position, enemyMoveScript.destroyScore);
		}
    }

    public virtual void DisplayDestroyScore(Vector3 targetPosition, int destroyScore)
    {
		Camera mainCamera = Camera.main;
		// With no main camera or no label template, nothing is shown.
		if (mainCamera == null || this.dashCountUI == null)
		{
			return;
		}
		Vector3 screenPosition = mainCamera.WorldToScreenPoint(targetPosition);
		float uISizeRatio = 1280 / mainCamera.pixelHeight;
		Vector3 uiScreenSize = new Vector3(mainCamera.pixelWidth * uISizeRatio, 1280, 0f);
		Vector3 uiPosition = new Vector3(screenPosition.x * uISizeRatio, screenPosition.y * uISizeRatio, 0f);
		// Shifts UI coordinates so the screen centre becomes the origin, using 640 as half of the
		// 1280 reference height.
		Vector3 centredPosition = new Vector3(uiPosition.x - uiScreenSize.x / 2f, uiPosition.y - 640, 0f);
		if (this.dashCountUI != null)
		{
			Transform parent = this.dashCountUI.transform.parent;
			if (parent != null)
			{
				// Clones the hidden template under the same NGUI parent, then places the copy 50
				// units above the hit point with the template's scale and text such as "+10".
				GameObject mDestroyRestLabel = NGUITools.AddChild(parent.gameObject, this.dashCountUI);
				if (mDestroyRestLabel != null)
				{
					mDestroyRestLabel.transform.localPosition = centredPosition + new Vector3(0f, 50f, 0f);
					mDestroyRestLabel.transform.localScale = this.dashCountUI.transform.localScale;
					mDestroyRestLabel.SetActive(true);
					UILabel label = (UILabel) mDestroyRestLabel.GetComponent(typeof (UILabel));
					if (label != null)
					{
						label.text = "+" + destroyScore;
					}
				}
			}
		}
    }

    public virtual void HelmetPowerUp(float powerupTime, int count)
    {
		// The first call enters helmet mode and starts the progress display; a repeat call only
		// restarts helmetTimer if one exists.
		if (!this.isHelmetMode)
		{
			this.isHelmetMode = true;
			this.guiProgress.SetItemProgress((int)TIMER_TYPE.HELMET, powerupTime, count);
		}
		else if (this.helmetTimer != null)
		{
			this.helmetTimer.setStartTime(powerupTime);
		}
    }

    public virtual void HelmetPowerUpDone()
    {
		// Clears the undead flag and swaps the helmet progress for a 3-second reuse progress.
		HelmetUse.isUndeadMode = false;
		this.guiProgress.DeleteItemProgress((int)TIMER_TYPE.HELMET, true);
		this.guiProgress.ReuseItemProgress((int)TIMER_TYPE.HELMET_REUSE, 3f);
		this.isHelmetMode = false;
    }

    public virtual void SpeedUpField(float powerupTime, float speedUpCount)
    {
		// Speed is added only when neither burst nor dash is active. speedBoosterValue remembers
		// the amount so the Done handler can subtract the same value: 0 plus 5 gives 5, and then
		// back to 0.
		if (!this.isSpeedUpMode)
		{
			if (!BurstPowerControl.canBurstPower && !PowerDashControl.isPowerDashMode)
			{
				this.currentSpeed += speedUpCount;
				this.speedBoosterValue = speedUpCount;
			}
			this.isSpeedUpMode = true;
			this.SetCameraMode(true);
			
			AudioController.soundMoto = SOUND_MOTO.SPEEDUP;
			// The timer calls SpeedUpFieldDone through the bound callback; a repeat call while
			// active only restarts it.
			this.speedUpFieldTimer = this.SetTimer(this.speedUpFieldTimerCallbackFunc, powerupTime, this.m_TxtSpeedUpField);
		}
		else if (this.speedUpFieldTimer != null)
		{
			this.speedUpFieldTimer.setStartTime(powerupTime);
		}
		this.PlayAnimation(ANI_STATE.BOOSTER);
    }

    public virtual void SpeedUpFieldDone()
    {
		this.isSpeedUpMode = false;
		// Mirrors the condition in SpeedUpField, so the boost is removed only when it would have
		// been added under the same power states.
		if (!BurstPowerControl.canBurstPower && !PowerDashControl.isPowerDashMode)
		{
			this.currentSpeed -= this.speedBoosterValue;
		}
		this.DestroySpeedUpFX();
		if (!PowerDashControl.isPowerDashMode)
		{
			this.SetCameraMode(false);
		}
		Camera.main.SendMessage("FadeOut", SendMessageOptions.DontRequireReceiver);

		// Ending the speed-up closes this lesson: the camera fades out and the tutorial moves to
		// LOAD.
		TutorialManager.tutorialState = TUTORIAL_STATE.LOAD;
    }

    public virtual void PowerDashDone()
    {
		// Removes the dash speed unless a speed-up or burst is active at that moment.
		if (!this.isSpeedUpMode && !BurstPowerControl.canBurstPower)
		{
			this.currentSpeed -= this.speedDashValue;
		}
    }

    public virtual void SetCameraMode(bool isEnter)
    {
		jsCameraControl cameraControl = (jsCameraControl) Camera.main.GetComponent(typeof (jsCameraControl));
		if (cameraControl != null)
		{
			cameraControl.setBurstCamera(isEnter);
		}
    }

    public virtual CountdownTimer SetTimer(ICallable callbackFunc, float powerupTime, GUIText displayText)
    {
        CountdownTimer suc;
		if (callbackFunc == null)
		{
			suc = null;
		}
		else
		{
			CountdownTimer gUITimer = new CountdownTimer();
			if (gUITimer == null)
			{
				suc = null;
			}
			else
			{
				// The timer is given its duration and callback, then switched on; an optional
				// GUIText shows it, tinted magenta.
				gUITimer.setStartTime(powerupTime);
				gUITimer.setTimerDoneCallbackFunc(callbackFunc);
				gUITimer.setTimerState(true);
				if (displayText != null)
				{
					gUITimer.setGUIText(displayText);
					displayText.material.color = Color.magenta;
				}
				suc = gUITimer;
			}
		}
		return suc;
    }

    public virtual void AudioPlayEffect(AudioClip audioEffect, Vector3 position, float volume)
    {
		// Plays a one-shot clip at a world point only when the sound-effect setting is on.
		if (audioEffect != null && ComData.soundEffect)
		{
			AudioSource.PlayClipAtPoint(audioEffect, position, volume);
		}
    }

    public virtual void AudioPlayEffect(SOUND_EFFECT audioType, Vector3 position)
    {
		// Looks up the GameManager each call and forwards the effect type to its AudioManager.
		GameObject gameObject = GameObject.FindWithTag("GameManager");
		if (gameObject != null)
		{
			AudioManager audioScript = (AudioManager) gameObject.GetComponent(typeof (AudioManager));
			audioScript.AudioPlayEffect(audioType, position);
		}
    }

    public virtual void FXPlaySliding(Vector3 position)
    {
		// Keeps a single sliding effect; the reference is cleared in DestroySlidingFX so the next
		// slide can spawn a new one.
		if (this.fxSliding != null && this.createdSlidingFX == null)
		{
			this.createdSlidingFX = (Transform) UnityEngine.Object.Instantiate(this.fxSliding, position, Quaternion.identity);
			if (this.createdSlidingFX)
			{
				this.createdSlidingFX.parent = this.transform;
				this.createdSlidingFX.localPosition = position;
			}
		}
    }

    public virtual void DestroySlidingFX()
    {
		if (this.createdSlidingFX)
		{
			UnityEngine.Object.Destroy(this.createdSlidingFX.gameObject);
			this.createdSlidingFX = null;
		}
    }

    public virtual void FXPlay(Transform fx_name, Vector3 position)
    {
		if (fx_name != null)
		{
			Transform fx = (Transform) UnityEngine.Object.Instantiate(fx_name, position, Quaternion.identity);
			if (fx != null)
			{
				// Parenting before setting localPosition makes the offset relative to the player,
				// so it follows the rider.
				fx.parent = this.transform;
				fx.localPosition = position;
				fx.gameObject.AddComponent(typeof (ObjectDestroy));
			}
		}
    }

    public virtual void FXPlayCollision(Transform fx_name, Vector3 position)
    {
		if (fx_name != null)
		{
			// Same as FXPlay but rotated 90 degrees about x; each hit spawns a new instance that
			// gets an ObjectDestroy component, and no reference is kept here.
			Transform fx = (Transform) UnityEngine.Object.Instantiate(fx_name, position, Quaternion.Euler(90f, 0f, 0f));
			if (fx != null)
			{
				fx.parent = this.transform;
				fx.localPosition = position;
				fx.gameObject.AddComponent(typeof (ObjectDestroy));
			}
		}
    }

    public virtual void PlaySpeedUpFX(Transform instanceFX)
    {
		// A single speed-up effect at a fixed local offset, tilted 275 degrees about x;
		// DestroySpeedUpFX clears the reference so another can be created.
		if (instanceFX != null && this.createdSpeedupFX == null)
		{
			this.createdSpeedupFX = (Transform) UnityEngine.Object.Instantiate(instanceFX, new Vector3(0f, 0.722975f, -0.16506f), Quaternion.Euler(275f, 0f, 0f));
			this.createdSpeedupFX.parent = this.transform;
			this.createdSpeedupFX.localPosition = new Vector3(0f, 0.722975f, -0.16506f);
		}
    }

    public virtual void DestroySpeedUpFX()
    {
		if (this.createdSpeedupFX != null)
		{
			UnityEngine.Object.Destroy(this.createdSpeedupFX.gameObject);
			this.createdSpeedupFX = null;
		}
    }

    public virtual void MoveRetryPosition()
    {
		float f_interpolationTime = Time.realtimeSinceStartup - this.transitionTime;
		float lastZ = this.lastPosition.z;
		// Retry target: lastZ 100 with distance 30 gives 70. After 0.5 real seconds with
		// speeddownTime 1, Lerp gives 85; Lerp caps at 70, so the gap drops under 0.5 and time
		// resumes.
		float targetZ = lastZ - this.tutorialTransitionDistance;
		if (this.transform.position.z - targetZ < 0.5f)
		{
			this.isTutorialFailed = false;
			Time.timeScale = 1f;
		}
		else
		{
			float speeddownRateTime = f_interpolationTime / this.speeddownTime;
			float new_z = Mathf.Lerp(lastZ, targetZ, speeddownRateTime);
			Vector3 position = this.transform.position;
			position.z = new_z;
			this.transform.position = position;
		}
    }

    public virtual void SetPlayerInfo()
    {
		// Does nothing unless both a motorbike and a character are selected and both have prefab
		// paths.
		if (object.ReferenceEquals(ComData.selectedMoto, null) || object.ReferenceEquals(ComData.selectedCharacter, null))
		{
			return;
		}
		if (string.IsNullOrEmpty(ComData.selectedMoto.motoObjectPath) || string.IsNullOrEmpty(ComData.selectedCharacter.charGameObjectPath))
		{
			return;
		}
		// Replaces the bike already in the scene tagged MOTO with the selected prefab, turned 90
		// degrees about y and parented to the player.
		GameObject moto = GameObject.FindWithTag("MOTO");
		if (moto != null)
		{
			UnityEngine.Object.Destroy(moto);
		}
		moto = (GameObject) UnityEngine.Object.Instantiate(Resources.Load(DataParser.ToResourcesPath(ComData.selectedMoto.motoObjectPath), typeof (GameObject)), Vector3.zero, Quaternion.Euler(0f, 90f, 0f));
		if (moto != null)
		{
			moto.transform.parent = this.transform;
			Transform center = moto.transform.Find("center");
			// The character is parented to the bike and placed at the local position of its child
			// named "center".
			GameObject charObject = (GameObject) UnityEngine.Object.Instantiate(Resources.Load(DataParser.ToResourcesPath(ComData.selectedCharacter.charGameObjectPath), typeof (GameObject)), Vector3.zero, Quaternion.identity);
			if (charObject != null)
			{
				charObject.transform.parent = moto.transform;
				charObject.transform.localPosition = center.localPosition;
				this.SetCharacterAnimation(charObject, ComData.selectedMoto.motoType);
			}
		}
    }

    public virtual void SetCharacterAnimation(GameObject charObject, MotoType motoType)
    {
		if (motoType == MotoType.NONE)
		{
			return;
		}
		// Maps the bike type to its animation folder: int value 1 uses charAniPath[0], and NONE
		// returns before indexing.
		string aniPath = this.charAniPath[(int) motoType - 1];
		if (string.IsNullOrEmpty(aniPath))
		{
			return;
		}
		// Loads every AnimationClip in that resources folder and registers each on the character's
		// Animation component.
		object[] aniClips = Resources.LoadAll(DataParser.ToResourcesPath(aniPath), typeof (AnimationClip));
		if (aniClips != null)
		{
		    int i = 0;
		    for (int count = aniClips.Length; i < count; i++)
		    {
		        this.SetAnimationClip(charObject.animation, aniClips[i] as AnimationClip);
		    }
		}
    }

    public virtual void SetAnimationClip(Animation animation, AnimationClip aniClip)
    {
		if (animation == null)
		{
			return;
		}
		// Registers the clip under its own name; the one named "charrun" becomes the default clip
		// and plays automatically.
		animation.AddClip(aniClip, aniClip.name);
		if (aniClip.name == "charrun")
		{
			animation.clip = aniClip;
			animation.playAutomatically = true;
		}
    }

    public virtual void SetDefaultAnimation()
    {
		// Fallback when nothing is selected: uses the scene's CHARACTER-tagged object and the
		// REPLICA clip set.
		GameObject charObject = GameObject.FindWithTag("CHARACTER");
		this.SetCharacterAnimation(charObject, MotoType.REPLICA);
    }

    public virtual void PlayAnimation(ANI_STATE aniType)
    {
		// Forwards the state to every AnimationController on this object and its children, so the
		// bike and rider animate together.
		AnimationController[] componentsInChildren = this.gameObject.GetComponentsInChildren<AnimationController>();
		if (!object.ReferenceEquals(componentsInChildren, null))
		{
		    int i = 0;
		    int count = componentsInChildren.Length;
		    while (i < count)
			{
				componentsInChildren[i].PlayAnimation(aniType);
		        i++;
		    }
		}
    }

    public virtual void Main()
    {
    }

}
