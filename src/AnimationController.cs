using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AnimationController : MonoBehaviour
{
	#region variables
	public bool m_CanUsingAnimation = true; //Boolean variable for instance of this script will be able to excute anytime when called
	public bool m_CanPlayMoveAni = true; //Boolean variable for allow to use movement animation
	public bool m_CanPlayJumpAni = true; //Boolean variable for allow to use jump animation
	public bool m_CanPlaySlideAni = true; //Boolean variable for allow to use slide animation
	public bool m_CanPlayFallAni = true; //Boolean variable for allow to use fall animation
	public bool m_CanPlayPowerDash = true; //Boolean variable for allow to use powerdash animation
	public bool m_CanPlayPowerDashRun = true; //Boolean variable for allow to use powerdashRun animation
	public bool m_CanPlayColliderAni = true; //Boolean variable for allow to use using collider animation
	public bool m_CanPlayBoosterAni = true; //Boolean variable for allow to use using booster animation
	public bool m_CanPlayBurstAni = true; //Boolean variable for allow to use using burst animation
	public bool m_CanPlayDead = true; //Boolean variable for allow to use dead animation
	public bool m_SendMessage = true; //Boolean variable for allow to send a message to other object
	
	public float m_AniMovingLeftSpeed = 1f; //Float variable for speed up moving left animation
	public float m_AniMovingRightSpeed = 1f; //Float variable for speed up moving right animation
	public float m_AniJumpSpeed_01 = 1f; //Float variable for speed up jumping animation
	public float m_AniJumpSpeed_02 = 1f; //Float variable for speed up jumping animation
	public float m_AniJumpSpeed_03 = 1f; //Float variable for speed up jumping animation
	public float m_AniFallSpeed = 1f; //Float variable for speed up falling animation
	public float m_AniSlideLeftSpeed = 1f; //Float variable for speed up sliding animation
	public float m_AniSlideRightSpeed = 1f; //Float variable for speed up sliding animation
	public float m_AniColliderLeftSpeed = 1f; //Float variable for speed up colliding animation
	public float m_AniColliderRightSpeed = 1f; //Float variable for speed up colliding animation
	public float m_AniBoosterSpeed = 1f; //Float variable for speed up booster time animation
	public float m_AniPowerDashSpeed = 1f; //Float variable for speed up powerdash animation
	public float m_AniPowerDashRunSpeed = 1f; //Float variable for speed up powerdashRun time animation
	public float m_AniBurstReadySpeed = 1f; //Float variable for speed up burstready animation
	public float m_AniBackseatSpeed = 1f; //Float variable for speed up backseat animation
	public float m_AniDeadSpeed = 1f; //Float variable for speed up dead animation
	
	public AnimationClip m_AniIdle; //AnimationClip variable for idle animation
	public AnimationClip m_AniMovingLeft; //AnimationClip variable for moving left animation
	public AnimationClip m_AniMovingRight; //AnimationClip variable for moving right animation
	public AnimationClip m_AniFall; //AnimationClip variable for fall animation
	public AnimationClip m_AniJump_01; //AnimationClip variable for jump_01 animation
	public AnimationClip m_AniJump_02; //AnimationClip variable for jump_02 animation
	public AnimationClip m_AniJump_03; //AnimationClip variable for jump_03 animation
	public AnimationClip m_AniSlideLeft; //AnimationClip variable for sliding left animation
	public AnimationClip m_AniSlideRight; //AnimationClip variable for sliding right animation
	public AnimationClip m_AniColliderLeft; //AnimationClip variable for colliding left animation
	public AnimationClip m_AniColliderRight; //AnimationClip variable for colliding right animation
	public AnimationClip m_AniBooster; //AnimationClip variable for treggering booster animation
	public AnimationClip m_AniPowerDash; //AnimationClip variable for powerdash animation
	public AnimationClip m_AniPowerDashRun; //AnimationClip variable for powerdashRun animation
	public AnimationClip m_AniBurstReady; //AnimationClip variable for burst Ready animation
	public AnimationClip m_AniBackseat; //AnimationClip variable for backseat animation
	public AnimationClip m_AniDead; //AnimationClip variable for dead animation
	public AnimationClip m_UIAni_Stop1; //AnimationClip variable for UIStop1 animation
	public AnimationClip m_UIAni_Stop2; //AnimationClip variable for UIStop2 animation
	public AnimationClip m_UIAni_Event; //AnimationClip variable for UIEvent animation
	public AnimationClip m_UIAni_Select; //AnimationClip variable for UISelect animation
	public GameObject playerObject; //GameObject variable to assign for player
	/// <summary>
	/// This is the duration, in seconds, of the ease back to the initial rotation in
	/// SetChangeRotation.
	/// </summary>
	public float changeTime = 0.3f; //float variable for change time for player turns to back when a player's object completed his dash
	bool isMoveLeft; //bool variable for check up whether character is turn left or not
	bool isRewind; //bool variable for check up whether char is rewined animation or not
	bool m_modeUI; //bool variable for check up whether current state is UI mode or not
	float m_uiEventTime; //float variable for use timer for when turn the UI_Event mode to UI_Stop mode.
	ANI_STATE m_AniState = ANI_STATE.IDLE; //ANI_STATE variable for check up current or previous ani state
	ANI_STATE prevAniState = ANI_STATE.IDLE; //ANI_STATE variable for check up current or previous ani state
	Quaternion initRotation; //Quaternion variable for is instance initial rotation state
	float transitionTime; //float variable for animation translation time & using for change back for last rotation
	bool isRelayChar; //bool variable for to check up whether current Character is relay mode or not
	#endregion
	
	#region enable / disable function
	
	public virtual void Start () 
	{
		if(!m_CanUsingAnimation) //If current variable is false
		{
			return; //return
		}
		if(playerObject == null) playerObject = FindPlayerObject(); //If playerObject was none, call FindPlayerObject function to find player object.
		// All clips are stopped before the clips are checked and the state is set, so an
		// auto-played default clip does not linger.
		animation.Stop(); //Stop all animation which had on playerObject 
		CheckAnimationClip(); //Check up whether animation clips are null or not
		SetAnimationInfo(); //Set animation information
		// In UI mode the idle start is skipped, and OnEnable or setUIAnimation chooses the pose.
		if(!m_modeUI) //If mode UI was false
		{
			m_AniState = ANI_STATE.IDLE; //Then, Assign ANI_STATE.IDLE to m_AniState
			PlayAnimation(ANI_STATE.IDLE); //And, Play animation which assigned with ANI_STATE.IDLE
		}
		
		initRotation = transform.rotation; //Assign quaternion rotation state to initRotation
		// Polling every half second returns the character to idle once a Once-wrapped clip has
		// finished and nothing else is playing.
		InvokeRepeating("DoCheckIdle",1,0.5f); //Invoke a function that check up idle animation after a second and repeating for each half second
	}
	
	public virtual void OnEnable()
	{
		if(m_modeUI == true) //If m_modeUI was true
		{
			PlayUIStop1(); //Play UI_Stop1_animation
			// The short delay defers the UI state change until after OnEnable returns. Stop1 is
			// already playing, so there is no blank frame.
			Invoke("UIModeIdleAnimaion",0.01f); //Invoke a function that play ui idle animation after 0.01 seconds
		}
	}
	
	public virtual void OnDisable()
	{
		CancelInvoke("UIModeAnimation"); //Cancel all functions which invoked UIModeAnimation function
		CancelInvoke("UIModeIdleAnimaion"); //Cancel all functions which invoked UIModeIdleAnimaion function
		// The state is reset so that re-enabling starts from the matching rest state. The cancels
		// stop a pending UI cycle from firing while disabled.
		if(m_modeUI == true) m_AniState = ANI_STATE.UI_STOP1; //If mode UI was true, Assign UI_STOP1, if not, Assign IDLE
		else m_AniState = ANI_STATE.IDLE; 
	}
	
	#endregion
	
	#region animation function
	
	public virtual void PlayAnimation(ANI_STATE aniType)
	{
		// The previous state is kept so that PlayMove and PlayJump can tell when the same action
		// is repeated and rewind instead of crossfading.
		prevAniState = m_AniState; //Assign current ani state to prevAniState
		m_AniState = aniType; //And Assign param variable to m_AniState
		
		switch(aniType) //By checking up aniType
		{
			case ANI_STATE.IDLE : //Is Idle?
			PlayIdle(); //Play idle animation
			// The character eases back to the rotation captured in Start whenever idle begins away
			// from it.
			if(transform.rotation != initRotation) StartCoroutine(SetChangeRotation()); //if transform.rotation and initRotation are not same, start SetChangeRotation function as Coroutine
			break;
			
			case ANI_STATE.MOVE_LEFT : //Is MoveLeft?
			PlayMove(true); //Play animation on left 
			isMoveLeft = true;
			break;
			
			case ANI_STATE.MOVE_RIGHT : //Is MoveRight?
			PlayMove(false); //Play animation on right
			isMoveLeft = false;
			break;
			
			case ANI_STATE.JUMP : //Is Jump?
			PlayJump(); //Play jump animation 
			break;
			
			case ANI_STATE.FALL : //Is fall?
			break;
			
			case ANI_STATE.SLIDING : //Is Sliding?
			// The slide direction follows the last horizontal move, which isMoveLeft records. If
			// no move has happened yet, it defaults to right.
			PlaySliding(isMoveLeft); //Plya Sliding animation
			break;
			
			case ANI_STATE.POWERDASH : //Is PowerDash?
			PlayPowerDash(); //Play PowerDash animation
			break;
			
			case ANI_STATE.POWERDASH_RUN : //Is PowerDash Run?
			// The power dash clip loops, so it never ends on its own. It is stopped outright only
			// when the dash run follows it directly, so the run clip starts without blending
			// against it.
			if(prevAniState == ANI_STATE.POWERDASH && IsPlay(m_AniPowerDash.name)) animation.Stop(); //stop all animation
			PlayPowerDashRun(); //Play PowerDashRun animation.
			break;
			
			case ANI_STATE.COLLIDER : //Is Collider?
			// The collision clip also uses the last horizontal move direction.
			PlayCollider(isMoveLeft); //Play Collider animation
			break;
			
			case ANI_STATE.BOOSTER : //Is Booster?
			PlayBooster(); //Play Booster animation
			break;
			
			case ANI_STATE.BURST : //Is Burst?
			PlayBurst(); //Play Burst animation
			break;
			
			case ANI_STATE.DEAD : //Is dead?
			PlayDead(); //Play dead animation
			break;
			
			case ANI_STATE.UI_STOP1 : //Is UI_Stop1?
			PlayUIStop1(); //Play UI_Stop1
			break;
			
			case ANI_STATE.UI_STOP2 : //Is UI_Stop2?
			PlayUIStop2(); //Play UI_Stop2
			break;
			
			case ANI_STATE.UI_EVENT : //Is UI_Event?
			PlayUIEvent(); //Play UI_Event
			break;
			
			case ANI_STATE.UI_SELECT : //Is UI_Select?
			PlayUISelect(); //Play UI_Select
			break;
		}
	}
	
	public virtual bool CheckAnimationPlay()
	{
		bool bIdle = IsPlay(m_AniIdle); //Is running m_AniIdle?
		bool bLeft = IsPlay(m_AniMovingLeft); //Is running m_AniMovingLeft?
		bool bRight = IsPlay(m_AniMovingRight); //Is running m_AniMovingRight?
		bool bJump1 = IsPlay(m_AniJump_01); //Is running m_AniJump_01?
		bool bJump2 = IsPlay(m_AniJump_02); //Is running m_AniJump_02?
		bool bJump3 = IsPlay(m_AniJump_03); //Is running m_AniJump_03?
		bool bSlideLeft = IsPlay(m_AniSlideLeft); //Is running m_AniSlideLeft?
		bool bSlideRight = IsPlay(m_AniSlideRight); //Is running m_AniSlideRight?
		bool bPowerDash = IsPlay(m_AniPowerDash); //Is running m_AniPowerDash?
		bool bPowerDashRun = IsPlay(m_AniPowerDashRun); //Is running m_AniPowerDashRun?
		bool bColliderLeft = IsPlay(m_AniColliderLeft); //Is running m_AniColliderLeft?
		bool bColliderRight = IsPlay(m_AniColliderRight); //Is running m_AniColliderRight?
		bool bBooster = IsPlay(m_AniBooster); //Is running m_AniBooster?
		bool bBurstReady = IsPlay(m_AniBurstReady); //Is running m_AniBurstReady?
		bool bDead = IsPlay(m_AniDead); //Is running m_AniDead?
		
		bool bUiStop2 = IsPlay(m_UIAni_Stop2); //Is running m_UIAni_Stop2?
		bool bUiEvent = IsPlay(m_UIAni_Event); //Is running m_UIAni_Event?
		bool bUiSelect = IsPlay(m_UIAni_Select); //Is running m_UIAni_Select?
		
		int nCount = 1; //Declare temporary local variable

		if(!m_modeUI) //If mode UI was false
		{
			if(!bLeft && !bRight && !bJump1 && !bJump2 && !bJump3 && !bSlideLeft && !bSlideRight && !bPowerDash &&
				!bPowerDashRun && !bColliderLeft && !bColliderRight && !bBooster && !bBurstReady && !bDead) //If there in't playing any animtion
			{
				nCount = 0; //Assign 0 to count variable
			} 
		}

		else //else 
		{
			if(!bUiStop2 && !bUiEvent && !bUiSelect) //If there in't playing any animtion
			{
				nCount = 0; //Assign 0 to count variable
			}
		}

		// Idle and UI_Stop1 are not counted. The method returns true only while some action clip
		// (or, in UI mode, a Stop2, Event or Select clip) is playing.
		if(nCount == 0) return false; //Then, Return false
		else return true; //if not, Return true
	}
	
	public virtual bool IsPlay(string name)
	{
		// This checks whether the named state is enabled, not its weight. A state that is
		// crossfading out still counts.
		return (name != null && animation[name].enabled); //Wheter param animation is playin or not
	}
	
	public virtual bool IsPlay(AnimationClip clip)
	{
		return (clip != null && animation.IsPlaying(clip.name)); //Wheter param animationclip is playing or not
	}
	#endregion
	
	#region Animation Clip function
	public virtual void CheckAnimationClip()
	{
		
		//getting first animation clip's name
		if(m_AniIdle == null) m_AniIdle = animation.clip;
		if(m_AniMovingLeft == null)	m_AniMovingLeft = animation.clip;
		if(m_AniMovingRight == null) m_AniMovingRight = animation.clip;
		if(m_AniFall == null) m_AniFall = animation.clip;
		if(m_AniJump_01 == null) m_AniJump_01 = animation.clip;
		if(m_AniJump_02 == null) m_AniJump_02 = animation.clip;
		if(m_AniJump_03 == null) m_AniJump_03 = animation.clip;
		if(m_AniSlideLeft == null) m_AniSlideLeft = animation.clip;
		if(m_AniSlideRight == null) m_AniSlideRight = animation.clip;
		if(m_AniPowerDash == null) m_AniPowerDash = animation.clip;
		if(m_AniPowerDashRun == null) m_AniPowerDashRun = animation.clip;
		if(m_AniColliderLeft == null) m_AniColliderLeft = animation.clip;
		if(m_AniColliderRight == null) m_AniColliderRight = animation.clip;
		if(m_AniBooster == null) m_AniBooster = animation.clip;
		if(m_AniBurstReady == null) m_AniBurstReady = animation.clip;
		if(m_AniBackseat == null) m_AniBackseat = animation.clip;
		if(m_AniDead == null) m_AniDead = animation.clip;
		
		if(m_UIAni_Stop1 == null) m_UIAni_Stop1 = animation.clip;
		if(m_UIAni_Stop2 == null) m_UIAni_Stop2 = animation.clip;
		if(m_UIAni_Event == null) m_UIAni_Event = animation.clip;
		if(m_UIAni_Select == null) m_UIAni_Select = animation.clip;
	}
	
	public virtual void SetAnimationInfo(AnimationClip[] aniClips,WrapMode wrapMode,float speed) //Set Animation Information
	{
		// Every array entry must be non-null and must name a clip held by this Animation
		// component.
		for(int i=0; i<aniClips.Length; i++)
		{
			string animationName = aniClips[i].name;
			animation[animationName].wrapMode = wrapMode;
			animation[animationName].speed = speed;
		}
	}
	
	public virtual void SetAnimationInfo() //Set Animation information function
	{
		if(m_AniIdle)
		{
			string animationName = m_AniIdle.name;
			// Idle always loops at speed 1 and ignores the speed fields.
			animation[animationName].wrapMode = WrapMode.Loop;
			animation[animationName].speed = 1f;
		}
		
		if(m_AniMovingLeft) 
		{
			string animationName = m_AniMovingLeft.name;
			animation[animationName].wrapMode = WrapMode.Once;
			animation[animationName].speed = m_AniMovingLeftSpeed;
		}
		
		if(m_AniMovingRight) 
		{
			string animationName = m_AniMovingRight.name;
			animation[animationName].wrapMode = WrapMode.Once;
			animation[animationName].speed = m_AniMovingRightSpeed;
		}
		
		if(m_AniJump_01) 
		{
			string animationName = m_AniJump_01.name;
			animation[animationName].wrapMode = WrapMode.Once;
			animation[animationName].speed = m_AniJumpSpeed_01;
		}
		
		if(m_AniJump_02) 
		{
			string animationName = m_AniJump_02.name;
			animation[animationName].wrapMode = WrapMode.Once;
			animation[animationName].speed = m_AniJumpSpeed_02;
		}
		
		if(m_AniJump_03) 
		{
			string animationName = m_AniJump_03.name;
			animation[animationName].wrapMode = WrapMode.Once;
			animation[animationName].speed = m_AniJumpSpeed_03;
		}
		
		if(m_AniSlideLeft) 
		{
			string animationName = m_AniSlideLeft.name;
			animation[animationName].wrapMode = WrapMode.Once;
			animation[animationName].speed = m_AniSlideLeftSpeed;
		}
		
		if(m_AniSlideRight) 
		{
			string animationName = m_AniSlideRight.name;
			animation[animationName].wrapMode = WrapMode.Once;
			animation[animationName].speed = m_AniSlideRightSpeed;
		}
		
		if(m_AniPowerDash) 
		{
			string animationName = m_AniPowerDash.name;
			// The power dash is the only gameplay clip besides idle that loops.
			animation[animationName].wrapMode = WrapMode.Loop;
			animation[animationName].speed = m_AniPowerDashSpeed;
		}
		
		if(m_AniPowerDashRun) 
		{
			string animationName = m_AniPowerDashRun.name;
			animation[animationName].wrapMode = WrapMode.Once;
			animation[animationName].speed = m_AniPowerDashRunSpeed;
		}
		
		if(m_AniColliderLeft) 
		{
			string animationName = m_AniColliderLeft.name;
			animation[animationName].wrapMode = WrapMode.Once;
			animation[animationName].speed = m_AniColliderLeftSpeed;
		}
		
		if(m_AniColliderRight) 
		{
			string animationName = m_AniColliderRight.name;
			animation[animationName].wrapMode = WrapMode.Once;
			animation[animationName].speed = m_AniColliderRightSpeed;
		}
		
		if(m_AniBooster) 
		{
			string animationName = m_AniBooster.name;
			animation[animationName].wrapMode = WrapMode.Once;
			animation[animationName].speed = m_AniBoosterSpeed;
		}
		
		if(m_AniBurstReady) 
		{
			string animationName = m_AniBurstReady.name;
			animation[animationName].wrapMode = WrapMode.Once;
			animation[animationName].speed = m_AniBurstReadySpeed;
		}
		
		if(m_AniBackseat) 
		{
			string animationName = m_AniBackseat.name;
			animation[animationName].wrapMode = WrapMode.Once;
			animation[animationName].speed = m_AniBackseatSpeed;
		}
		
		if(m_AniDead) 
		{
			string animationName = m_AniDead.name;
			// ClampForever holds the last frame, so the character stays in the dead pose after the
			// clip ends.
			animation[animationName].wrapMode = WrapMode.ClampForever;
			animation[animationName].speed = m_AniDeadSpeed;
		}
		
		// UI clips keep their imported speed. Only their wrap mode is set here.
		if(m_UIAni_Stop1) animation[m_UIAni_Stop1.name].wrapMode = WrapMode.Loop;
		if(m_UIAni_Stop2) animation[m_UIAni_Stop2.name].wrapMode = WrapMode.Once;
		if(m_UIAni_Event) animation[m_UIAni_Event.name].wrapMode = WrapMode.Once;
		if(m_UIAni_Select) animation[m_UIAni_Select.name].wrapMode = WrapMode.Once;
	}
	#endregion
	
	#region Animation declaretion function
	
	public virtual void PlayIdle()
	{
		if(!m_modeUI) //If mode UI was false
		{
			if(m_AniIdle != null)
			{
				animation.Play(m_AniIdle.name); //Play Idle Animaton
			}
		}
		else m_AniState = ANI_STATE.UI_STOP1; //if not then assign UI_STOP1
	}
	
	public virtual void PlayBackseat()
	{
		animation.Play(m_AniBackseat.name); //Play Backseat animation
	}
	
	public virtual void PlayMoveRight()
	{
		if(m_CanPlayMoveAni)
		{
			if(m_AniMovingRight != null) animation.CrossFade(m_AniMovingRight.name,0.2f); //Play Moving right animation using CrossFade function
		}
	}
	
	public virtual void PlayMoveLeft()
	{
		if(m_CanPlayMoveAni)
		{
			if(m_AniMovingLeft != null) animation.CrossFade(m_AniMovingLeft.name,0.2f); //Play Moving left animation using CrossFade function
		}
	}
	
	public virtual void PlayMove(bool isLeft)
	{
		if(m_CanPlayMoveAni) //If variable was true
		{
			AnimationClip clip = isLeft ? m_AniMovingLeft : m_AniMovingRight; //Check up whtehr current char is looking for left or not
			// The else pairs with the inner test, so a null clip does nothing at all. Repeating
			// the same move while its clip still plays restarts it from frame zero instead of
			// crossfading into itself.
			if(clip != null) if(prevAniState == m_AniState && IsPlay(clip.name)) //If previous ani state is same with current ani state, 
			{
				animation.Rewind(clip.name); //Then, Rewind current animation
				isRewind = true; //Assign true to isRewind variable
			}
			else animation.CrossFade(clip.name,0.2f); //If not Then, Play animation by CrossFade way
		}
	}
	
	public virtual void PlayJump()
	{
		if(m_CanPlayJumpAni) //If variable was true
		{
			AnimationClip clip = null; //AnimationClip Variable
			
			clip = m_AniJump_03;
			// Only Jump_03 is ever chosen here. Jump_01 and Jump_02 get speed and wrap settings
			// but are never started by this method. The rewind rule matches PlayMove's.
			if(clip != null) if(prevAniState == m_AniState && IsPlay(clip.name)) //If previous ani state is same with current ani state
			{
				animation.Rewind(clip.name); //Then, Rewind current animation
				isRewind = true; //Assign true to isRewind variable
			}
			else animation.CrossFade(clip.name,0.2f); //If not, Play jump animation by using CrossFade function
		}
	}
	

	public virtual void PlayFall()
	{
	}
	
	public virtual void PlaySliding(bool isLeft)
	{
		if(m_CanPlaySlideAni) //If variable was true
		{
			AnimationClip clip = isLeft ? m_AniSlideLeft : m_AniSlideRight; //Check up whether current char is looking for left or not.
			if(clip != null) animation.CrossFade(clip.name,0.2f); //Play animation by CrossFade function
			StartCoroutine(WaitAndSendMessageToParent(clip,"SlideDone")); //Start function as coroutine.
		}
	}
	
	public virtual void PlayPowerDash()
	{
		if(m_CanPlayPowerDash) //If variable was true
		{
			if(m_AniPowerDash != null) animation.CrossFade(m_AniPowerDash.name,0.2f); //Play animation by CrossFade function
		}
	}
	
	public virtual void PlayPowerDashRun()
	{
		if(m_CanPlayPowerDashRun) //If variable was true
		{
			if(m_AniPowerDashRun != null) animation.CrossFade(m_AniPowerDashRun.name,0.2f); //Play animation by CrossFade function
		}
	}
	
	public virtual void PlayCollider(bool isLeft)
	{
		if(m_CanPlayColliderAni) //If variable was true
		{
			AnimationClip clip = isLeft ? m_AniColliderLeft : m_AniColliderRight; //Check up whether current char is looking for left or not.
			if(clip != null) animation.CrossFade(clip.name,0.1f); //Play animation by CrossFade function
		}
	}


	public virtual void PlayBooster()
	{
		if(m_CanPlayBoosterAni) //If variable was true
		{
			if(m_AniBooster != null) animation.CrossFade(m_AniBooster.name,0.1f); //Play animation by CrossFade function
		}
	}
	
	public virtual void PlayBurst()
	{
		if(m_CanPlayBurstAni) //If variable was true
		{
			if(m_AniBurstReady != null) animation.CrossFade(m_AniBurstReady.name,0.1f); //Play animation by CrossFade function
		}
	}
	
	//Dead Animation
	public virtual void PlayDead()
	{
		if(m_CanPlayDead) //if variable was true
		{
			if(m_AniDead != null) animation.CrossFade(m_AniDead.name,0.1f); //Play animation by CrossFade function
			StartCoroutine(WaitAndSendMessageToManager(m_AniDead,"DeadEnd")); //Start function as coroutine 
		}
	}
	
	public virtual void PlayUIStop1()
	{
		// Unlike the other UI plays, this one uses Play rather than CrossFade, so Stop1 replaces
		// the current clip at once.
		if(m_UIAni_Stop1 == null) return; //If Ui animation 1 animationclip is null, Return
		animation.Play(m_UIAni_Stop1.name); //Play UI_Stop1
	}
	
	public virtual void PlayUIStop2()
	{
		if(m_UIAni_Stop2 != null) animation.CrossFade(m_UIAni_Stop2.name,0.1f); //Play UIStop2 animation by CrossFade function
		else
		{
			// Each UI fallback relies on m_UIAni_Stop1 having been filled in by
			// CheckAnimationClip.
			m_AniState = ANI_STATE.UI_STOP1; //Assign ANI_STATE.UI_STOP1 to m_AniState
			animation.Play(m_UIAni_Stop1.name); //Play UIStop1
		}
	}
	
	public virtual void PlayUIEvent()
	{
		if(m_UIAni_Event != null) animation.CrossFade(m_UIAni_Event.name,0.1f); //Play UIEvent by CrossFade function
		else
		{
			m_AniState = ANI_STATE.UI_STOP1;  //Assign ANI_STATE.UI_STOP1 to m_AniState
			animation.Play(m_UIAni_Stop1.name);//Play UIStop1
		}
	}
	
	public virtual void PlayUISelect()
	{
		if(m_UIAni_Select != null) animation.CrossFade(m_UIAni_Select.name,0.1f); //Play UISelect by CrossFade function
		else
		{
			m_AniState = ANI_STATE.UI_STOP1;  //Assign ANI_STATE.UI_STOP1 to m_AniState
			animation.Play(m_UIAni_Stop1.name); //Play UIStop1
		}
	}
	
	#endregion
	
	#region coroutines
	public virtual IEnumerator WaitForAnimation(AnimationClip aniClip)
	{
		// The delay is the raw clip length and ignores the clip's speed setting.
		yield return new WaitForSeconds(aniClip.length); //Whatis playing for aniClip.length time
		if(!m_modeUI) //if m_modeUI was false
		{
			// isRewind is cleared only if the state is unchanged since the clip started.
			if(prevAniState == m_AniState && isRewind) isRewind = false; //If previous ani state and current ani state were same, and isRewind was true, then Assign false to isRewind variable.
			m_AniState = ANI_STATE.IDLE; //Assign AniState.IDLE to m_AniState variable
			PlayIdle(); //Play Idle
		}
		else m_AniState = ANI_STATE.UI_STOP1; //if not, assign AniState.UI_STOP1 to m_AniState variable.
	}
	
	public virtual IEnumerator WaitAndSendMessageToParent(AnimationClip aniClip,string funcName) //Coroutine function for sending a message to a parent of this object
	{
		while(true) //Infinite loop
		{
			// Polling every 0.1 seconds means SlideDone reaches the parent up to 0.1 seconds after
			// the slide clip stops.
			if(animation.IsPlaying(aniClip.name)) //Whether aniClip animation is playing or not
			{
				yield return new WaitForSeconds(0.1f); //Wait for 0.1 seconds
			}
			else break;
		}

		// m_SendMessage silences both parent and manager notifications.
		if(m_SendMessage && funcName != null) //if m_SendMessage is true and funcName is not null
		{
			Transform t = transform.parent; //Transform variable for this object's parent transform

			if(t != null)
			{
				// DontRequireReceiver keeps a parent without a SlideDone method from logging an
				// error.
				t.SendMessage(funcName,SendMessageOptions.DontRequireReceiver); //Send a Message to this object's parent object
			}
		}
	}
	
	public virtual IEnumerator WaitAndSendMessageToManager(AnimationClip aniClip,string functionName) //Coroutine for sending a message for dead
	{
		// The wait uses the clip's length at speed 1. With m_AniDeadSpeed 2 the clip ends halfway
		// through this wait, so DeadEnd still arrives after the full length.
		yield return new WaitForSeconds(aniClip.length); //What for playing animation
		if(m_SendMessage && functionName != null) //whether m_SendMessage is true or false
		{
			// The death notice goes only to an object tagged GameManager. If there is none,
			// nothing is sent.
			GameObject gameManager = GameObject.FindWithTag("GameManager"); //Find gameobject which has a 'GameManager' tagname
			if(gameManager != null)
			{
				gameManager.SendMessage(functionName,SendMessageOptions.DontRequireReceiver); //Send a message when a player is dead
			}
		}
	}
	
	public virtual IEnumerator SetChangeRotation() //change rotation when a player at burst mode
	{
		float f = changeTime; //creating local float variable called f
		// The loop runs for about changeTime seconds of frames. With changeTime 0 or less it never
		// runs and the rotation is left as it is.
		while(f > 0) //while f is above 0,
		{
			TranslateRotation(initRotation,f); //Transrate rotation
			yield return null; 
			f -= Time.deltaTime; //Wait for delta Time & decrease f variable
		}
	}
	
	public virtual void TranslateRotation(Quaternion target,float time) //Translate rotation
	{
		// The blend fraction is (changeTime - time) / changeTime and rises from 0 toward 1. With
		// changeTime 0.3 and time 0.15 it is 0.5. Each frame starts from the already-turned
		// rotation, so the turn eases in faster than a linear sweep.
		transform.rotation = Quaternion.Slerp(transform.rotation,target,(changeTime - time)/changeTime); //Using quaternion, Slerp into char's rotation formula
	}
	#endregion
	
	#region UI Mode function
	public virtual void setUIAnimation(bool option) //Set UI animation function.
	{
		// The initial value is the enum's first member and is overwritten in both branches.
		ANI_STATE state = new ANI_STATE();
		if(option) //check up wehther param was true or not
		{
			state = ANI_STATE.UI_STOP1; //Assign UI_STOP1 to local variable
			m_modeUI = true; //Assign true to m_moduUI variable
			Invoke("UIModeIdleAnimaion",0.01f); //Invoke a function for UI mode after 0.01 seconds elapsed.
			// UI mode relies on the Stop1 and Event cycle instead of idle polling.
			CancelInvoke("DoCheckIdle"); //Cancel all functions which invoked DoCheckIdle
		}
		else
		{
			state = ANI_STATE.IDLE; //Assign IDLE to local variable
			m_modeUI = false; //Assign false to m_moduUI variable
			// Idle polling resumes only when leaving UI mode. UI mode cancels it so the poll does
			// not overwrite the menu poses.
			InvokeRepeating("DoCheckIdle",0.5f,0.5f); //Invoke a function for idle animation as repeating function, per 0.5 seconds
			CancelInvoke("UIModeAnimation"); //Cancel all functions which invoked UIModeAnimation.
			CancelInvoke("UIModeIdleAnimaion"); //Cancel all functions which invoked UIModeIdleAnimaion.
		}
		
		PlayAnimation(state); //play animation for state param
	}
	
	//ui event animation
	public virtual void playUIEventAnimation()
	{
		PlayAnimation(ANI_STATE.UI_SELECT); //Play Ui Select animation
		CancelInvoke("UIModeAnimation"); //Cancel all functions which invoked UIModeAnimation.
		CancelInvoke("UIModeIdleAnimaion"); //Cancel all functions which invoked UIModeIdleAnimaion.
		// Pending cycle calls are cancelled first, so only one chain is ever scheduled. Select
		// then stays on screen for 5 seconds before the random cycle resumes.
		Invoke("UIModeIdleAnimaion",5); //Invoke a function for UI Mode. it occur at after 5 seconds 
	}
	#endregion
	
	#region Main functions
	public virtual GameObject FindPlayerObject() //Find Player Object
	{
		GameObject playerObj = GameObject.FindWithTag("Player"); //Find object which has a 'Player' tag
		if(playerObj == null) return null; //if playerObject is null, retutn null
		
		// The component is first looked up on the tagged object itself. Only if it is absent are
		// its active descendants searched, and the first match is used.
		PlayerController pc = (PlayerController)playerObj.GetComponent("PlayerController"); //Variable for PlayerController class
		if(pc != null) //Is the playerObj which found previously have a playerController class? 
		{
			return playerObj; 
		}
		else
		{
			GameObject playerObj2 = null; 
			// GetComponentsInChildren also returns the root itself and skips inactive children.
			Transform[] playerTransform = playerObj.GetComponentsInChildren<Transform>(); //check up Player's childs' transform
			foreach(Transform transform in playerTransform) //for each transorm object
			{
				pc = (PlayerController)transform.gameObject.GetComponent(typeof(PlayerController)); //found its PlayerController class
				if(pc != null) //if not null
				{
					playerObj2 = transform.gameObject; //assign its gameobject to playerObj2.
					break;
				}
			}
			// null is returned when neither the tagged object nor any of its children has a
			// PlayerController.
			return playerObj2; //and return playerObj2
		}
	}
	
	public virtual void rewindAnimation(ANI_STATE state)
	{
		PlayAnimation(state); //Play animation which assigned with param
	}
	
	public virtual void SetRelayPlay(bool isRelay) //Set raly play
	{
		isRelayChar = isRelay; //Assign isRelay value to isRelayChar
	}

	public virtual void DoCheckIdle() //Check up idle state
	{
		if(!animation.isPlaying) //if animation is not playing
		{
			PlayIdle(); //Play Idle animation
		}
	}

	public virtual void UIModeIdleAnimaion() 
	{
		PlayAnimation(ANI_STATE.UI_STOP1); //Play UI_STOP1
		// This is one link in a self-sustaining cycle: UIModeIdleAnimaion waits 5 seconds,
		// UIModeAnimation plays Stop2 or Event, then schedules UIModeIdleAnimaion after that
		// clip's length. Only OnDisable, setUIAnimation(false) and playUIEventAnimation cancel it.
		Invoke("UIModeAnimation",5); //Invoke a function For UI Mode after 5 seconds
	}
	
	public virtual void UIModeAnimation()
	{
		// The else pairs with the inner random test, so it runs only in UI_STOP1 when Range(0,2)
		// returns 1. Range with ints excludes the upper bound, giving 0 or 1 at even odds. In any
		// other state this method does nothing and schedules nothing, which ends the idle-event
		// chain.
		if(m_AniState == ANI_STATE.UI_STOP1) if(UnityEngine.Random.Range(0,2) == 0) //determining event
		{
			m_AniState = ANI_STATE.UI_STOP2; //if it's UI_STOP2, Assign UI_STOP2
			PlayAnimation(m_AniState); //Play UI_STOP2
			// The next idle pose is timed to Stop2's length at speed 1. The 5-second fallback
			// covers an unassigned clip.
			if(m_UIAni_Stop2 != null) Invoke("UIModeIdleAnimaion",m_UIAni_Stop2.length); //Call a function which UIMode for IdleAnimation, m_UIAni_Stop2.length second elapsed.
			else Invoke("UIModeIdleAnimaion",5); //if the length is not valid, then Call function which for UI Mode after 5 seconds.
		}
		else 
		{
			m_AniState = ANI_STATE.UI_EVENT; //Assign UI_EVENT to m_AniState variable
			PlayAnimation(m_AniState); //Play UI Event Animation
			if(m_UIAni_Event != null) Invoke("UIModeIdleAnimaion",m_UIAni_Event.length); //Call a function which UIModeIdleAnimaion, after event animation is over. and the length is valid.
			else Invoke("UIModeIdleAnimaion",5); //Call a function which UIModeIdleAnimaion, after 5 seconds elapsed. and the length is invalid.
		}
	}
	#endregion
}
