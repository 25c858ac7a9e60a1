/*
 * Drives the player's runner on three lanes: forward motion, lane changes, jumping, sliding and
 * fast falling, with the matching animations, sounds and mission messages. Update reads keyboard
 * or swipe input into request flags, clamps the lane index, then carries out jump and slide when
 * grounded or fast falls when airborne before easing toward the lane. FixedUpdate moves forward
 * while running and applies a custom downward force, sized so a jump of jumpPower peaks at
 * currentJumpHeight. Several flags and the animation controllers are static, so their values are
 * shared across all instances and can be read without a reference.
 */
using UnityEngine;

// 이동 컨트롤러
// 이동관련 애니메이션 관리

[System.Serializable]
public class MoveController : MonoBehaviour 
{	
   [System.NonSerialized]
   public static bool   isGround;
   [System.NonSerialized]
   public static bool	isSliding;
   [System.NonSerialized]
   public static bool 	isMovingLeft;
   [System.NonSerialized]
   public static bool 	isMovingRight;
   [System.NonSerialized]
   public static AnimationController[] aniControllers;
   [System.NonSerialized]
   public static int	touchMoveDistance;

   public  bool canMoveForward= true;
   public  bool canMoveSide= true;
   public  bool canJump= true;
   public  bool canSliding = true;
   public  bool canMission = true;
   
   public  float speedForward = 40f;
   public  float speedForwardMax = 60f;
   public  float speedSide = 18f;
   public  float jumpPower = 20f;
   public  float jumpHeight = 3.8f;
   /// <summary>
   /// Lane x positions chosen by directionX; the outer two values also bound the player's x in
   /// Update.
   /// </summary>
   public  float[] trackX = new float[]{-4.6f, 0f, 4.6f};
   [System.NonSerialized]
   public static int directionX = 1; // 0:left, 1:center, 2:right
   public  int touchDefaultMoveDistance = 20;
	public  float defaultScreenSize = 720f;  
   public  AudioManager audioManager;
   public  GameObject missionManager;
   public  ItemSettingInfo itemSettingInfo;
   public  Transform  fxSliding;
   /// <summary>
   /// Jump apex height used by the gravity formula; it starts from jumpHeight and is raised while a
   /// jump power-up is active.
   /// </summary>
   private float currentJumpHeight;	
   private float currentTrackX;
   private bool  isDoubleTouch;
   private bool  isPrevLeftMoving;
   private bool  isMaxSpeed;
   
   // 점프 처리
   private bool jump;
   private bool isJumping;
   private bool isJumpingReachedApex; // 점프 정점 도착
   
   // 슬라이딩 처리
   private bool isDown;
   /// <summary>
   /// Keeps the fast fall to one velocity kick per jump.
   /// </summary>
   private bool isFalling;
   private bool isTruckUp;

   // 스마트폰 이동
   private Vector2 touchStart;
   /// <summary>
   /// True once the current touch has already produced an action, so one swipe triggers at most one
   /// move.
   /// </summary>
   private bool isMoving;
   
   // 슬라이딩 처리
   private float timeSliding;	
	private bool  nowSlidingKey;
   private Transform createdSlidingFX;

   private float gravity;
   private Transform moveTransform;
   private Vector3 lastPosition;
   
   public virtual void Awake()
   {
	  // 사이즈에 따른 터치시 이동 거리
	  float sizeRate 	     = Screen.width / defaultScreenSize;
	  // The ratio is rounded to one decimal. With a 1080-pixel-wide screen: 1080 / 720 = 1.5,
	  // giving 20 * 1.5 = 30 pixels.
	  float fixCorrectionSize= float.Parse(sizeRate.ToString("f1"));
	  touchMoveDistance 	 = (int)(touchDefaultMoveDistance * fixCorrectionSize);
	  
	  moveTransform = this.transform;
      
      if(missionManager == null)
      {
      	// 미션 메니저 확인
      }
      
      // 관련 스킬정보 타임 셋팅
      SetMotoSkillTime();
      
      // 변수 초기화
      isGround = false;
      // The static state is reset here because it outlives any single instance.
      directionX = 1; // 0:left, 1:center, 2:right
      isSliding = false;
      isMovingLeft = false;
      isMovingRight = false;
   }
   
   public virtual void Start()
   {
   	  // 캐릭터의 모든 애니메이션 컨트롤러를 가지고 있음
   	  if(ComData.selectedMoto == null  || ComData.selectedCharacter == null)
      	aniControllers = gameObject.GetComponentsInChildren<AnimationController>();
        
      currentJumpHeight = jumpHeight;
   }
   
   public virtual void MoveNormal()
   {
      // 좌우 이동	
		float h = Input.GetAxisRaw("Horizontal");
		// GetButtonDown is true only on the frame the key is pressed, so holding a direction moves
		// just one lane.
		bool wasPressed = Input.GetButtonDown("Horizontal");

		if(wasPressed && h > 0 && isMovingRight == false)
		{
			RewindAnimation(ANI_STATE.MOVE_RIGHT);
			directionX ++;
			isMovingRight = true;
			isPrevLeftMoving = false;

			AudioPlayEffect(SOUND_EFFECT.MOVE, moveTransform.position);
		}
		else if(wasPressed && h < 0 && isMovingLeft == false)
		{
			RewindAnimation(ANI_STATE.MOVE_LEFT);
			directionX --;
			isMovingLeft = true;
			isPrevLeftMoving = true;
			
			AudioPlayEffect(SOUND_EFFECT.MOVE, moveTransform.position);
		}
		
		// 슬라이딩
		if(Input.GetKeyDown(KeyCode.DownArrow) && !isSliding)
		{
			isDown = true;
		}
		
		// 점프 명령
		if(Input.GetButtonDown("Jump") && !jump && !isJumping)
		{
			jump = true;
		}
				
		// 이동키 눌러지지 않게 되면 이동 처리 초기화
		if(wasPressed == false && h == 0)
		{
			isMovingLeft = false;
			isMovingRight = false;
		}		
   }
   
   /// <summary>
   /// Reads swipes from the first touch only. Once the distance from the start point exceeds
   /// touchMoveDistance, the larger axis decides the action. For example, moving from (100,200) to
   /// (60,210) covers about 41 pixels, beyond 30, and dx is 40 against dy of 10, so it counts as a
   /// left move.
   /// </summary>
   public virtual void MoveSmart()
   {	   
   	   int numberOfTouches = Input.touches.Length;
   	   if(numberOfTouches > 0)
   	   {
   	   	   Touch touch = Input.touches[0];   	   
   	   	   if(touch.phase == TouchPhase.Began)
   	   	   {
   	   	   		touchStart = touch.position;
   	   	   		isMoving = false;
   	   	   }
   	   	   else if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended)
   	   	   {
   	   	   	    Vector2 touchMove = touch.position;
   	   	   	    float touchMoveDelta = (touchStart - touchMove).magnitude;
   	   	   	    
   	   	   	    if(isMoving == false && touchMoveDelta > touchMoveDistance)
   	   	   	    {
   	   	   	    	if(Mathf.Abs(touchMove.x - touchStart.x) > Mathf.Abs(touchMove.y - touchStart.y))
   	   	   	    	{
   	   	   	    		// 좌우 이동
   	   	   	    		if(touchStart.x > touchMove.x && isMovingLeft == false)
							{
								directionX --;
								isMovingLeft = true;
								isMoving = true;
								isPrevLeftMoving = true;
								
								RewindAnimation(ANI_STATE.MOVE_LEFT);		
								AudioPlayEffect(SOUND_EFFECT.MOVE, moveTransform.position);
							}		
							else if(touchStart.x < touchMove.x && isMovingRight == false)
							{
								directionX ++;
								isMovingRight = true;
								isMoving = true;
								isPrevLeftMoving = false;
									
								RewindAnimation(ANI_STATE.MOVE_RIGHT);
								AudioPlayEffect(SOUND_EFFECT.MOVE, moveTransform.position);
							}
   	   	   	    	}
   	   	   	    	else
   	   	   	    	{
   	   	   	    		// 위, 아래 이동   	   	   	    		
   	   	   	    		if(touchStart.y > touchMove.y && isDown == false && jump == false && isSliding == false)
   	   	   	    		{
   	   	   	    			isDown = true;
   	   	   	    			isMoving = true;
   	   	   	    		}
   	   	   	    		else if(touchStart.y < touchMove.y && isJumping == false && jump == false)
   	   	   	    		{
   	   	   	    			jump = true;
   	   	   	    			isMoving = true;
   	   	   	    		}   	   	   	    		
   	   	   	    	}   	   	   	    	
   	   	   	    }
   	   	   	    
   	   	   	    // Lifting the finger clears the lane-change flags so the next swipe can change
   	   	   	    // lanes again.
   	   	   	    if(touch.phase == TouchPhase.Ended)
   	   	   	    {
   	   	   	    	isMovingLeft = false;
					isMovingRight = false;
   	   	   	    }
   	   	   }
   	   }
   }

   public virtual void Update () 
   {
   	  // 게임이 종료상태이면 리턴
   	  if(GameManager.state == STATE.DEAD || GameManager.state == STATE.WAIT)
   	  	return;
   	  
   	  if(GameManager.m_SmartPlatform)
   	  {
   	  		MoveSmart();
   	  }
   	  else
   	  {
   	  		MoveNormal();
   	  }

     // 좌우 이동
	  if(directionX < 0)
	  	directionX = 0;
	  if(directionX > 2)
	  	directionX = 2;

     float wantedX = trackX[directionX];
     
     // 점프 정점 도착전에 땅에 도착했다면 점프 초기화
     if(IsGrounded() || isTruckUp == true)
     {
        Jump();
       	Sliding();
     }
     else
     {
       Fall();
   	 }
   	 
   	 MoveSide(wantedX);
            
     // 카메라가 볼 수있는 위치만큼 Trackx 제한
     float posX = Mathf.Clamp(moveTransform.position.x, trackX[0], trackX[2]);
     moveTransform.position = new Vector3(posX, moveTransform.position.y, moveTransform.position.z);
     
	  // 마지막 좌표 기억
     lastPosition = moveTransform.position;
   }
  
   public virtual void FixedUpdate() 
   {
   	  // 게임이 종료상태이면 리턴
   	  if(GameManager.state == STATE.DEAD)
   	  	return;
   	  
   	  // Forward motion happens only while RUNNING, but the custom gravity applies in every state
   	  // except DEAD.
   	  if(GameManager.state == STATE.RUNNING)
      	MoveForward();
	    
	   // 중력가속계산(jumpPower가 점프높이를 벗어나지 않도록 계산)
	   gravity = -(jumpPower * jumpPower / (2 * currentJumpHeight));		
   	   rigidbody.AddForce (rigidbody.mass * Vector3.up * gravity);
   }
   
	public virtual bool IsGrounded() 
	{
		// The ray is 0.3 units long, cast from the pivot straight down, so the pivot must sit at
		// or just above the feet.
		isGround = Physics.Raycast(moveTransform.position, -Vector3.up, 0.3f);
		return isGround;
	}
	
	public virtual bool IsApproximately(float a, float b, float tolerance) 
	{
		return Mathf.Abs(a - b) < tolerance;
	}
	
	public virtual void MoveForward()
	{
    	if(canMoveForward == true)
    	{
			float currentSpeed = GetCurrentSpeed();
			
			// Uses the fixed timestep because it runs from FixedUpdate: 40 units per second at
			// 0.02 s is 0.8 units per step.
			Vector3 move = Vector3.forward * currentSpeed * Time.fixedDeltaTime;
			moveTransform.Translate(move, Space.World);
		}
	}
	
	public virtual void MoveSide(float target)
	{
   	 if(canMoveSide == true)
   	 {
	     // 가까이 도달하고 있으면 이동 중지
	     if(IsApproximately(moveTransform.position.x, target, 0.05f) == false)
	  	  {
	        // MoveTowards never overshoots, moving at most speedSide * deltaTime per frame (18 *
	        // 0.016, about 0.29 units).
	        float x = Mathf.MoveTowards(moveTransform.position.x, target, speedSide * Time.deltaTime);
	        moveTransform.position = new Vector3(x, moveTransform.position.y, moveTransform.position.z);
	     }
	     else
	     {
	       // Being within 0.05 of the lane counts as arrival and re-enables lane-change input.
	       isMovingLeft = false;
	       isMovingRight = false;
	     }
	   }
	}
   
   // 애니메이션 컨트롤러 지정
	public virtual void SetAnimationController(GameObject targetObject)
	{
		if(targetObject == null)
			return;
			
		if(aniControllers != null)
			aniControllers = null;
					
		aniControllers = targetObject.GetComponentsInChildren<AnimationController>();
	}
   
   // 점프
   public virtual void Jump()
   {
   	  if(canJump == true)
   	  {
	      if(jump == true)
	      {
	        jump = false;
	        isJumping = true;

	        // Adds to the current velocity rather than replacing it, so any existing vertical
	        // speed carries into the jump.
	        rigidbody.velocity = rigidbody.velocity + Vector3.up * jumpPower;
	        
	        // 점프없이 달리기 미션
	        if(canMission)
	        	SendMessage("SendMessageToMission", "MissionRunWithoutJump", SendMessageOptions.DontRequireReceiver);
	        
	   		  RewindAnimation(ANI_STATE.JUMP);
	   		  AudioPlayEffect(SOUND_EFFECT.JUMP, moveTransform.position);
	      }
	      else if(IsGrounded() && jump == false && isJumping == true)
	      {
	        isJumping = false;
	        
	        // 점프중이었다면 착지 사운드
	        AudioPlayEffect(SOUND_EFFECT.LANDING, moveTransform.position);
	      }
	   }
   }

   // 슬라이딩
   public virtual void Sliding()
   {
   	  if(canSliding == true)
   	  {
	      // A slide stays active until SlideDone clears isSliding; requests made during a slide
	      // are ignored.
	      if(isSliding == false && isDown == true)
	      {
	        isDown = false;
	        isSliding = true;
	        isFalling = false;
	        
	        if(canMission)
	        {
	        	// 일정횟수 슬라이딩 미션
	        	SendMessage("SendMessageToMission", "MissionSlidingCount", SendMessageOptions.DontRequireReceiver);
	        	
	        	// 일정시간동안 슬라이딩 하지않기 미션
	        	SendMessage("SendMessageToMission", "MissionRunWithoutSliding", SendMessageOptions.DontRequireReceiver);
	        }
	        
  			PlayAnimation(ANI_STATE.SLIDING);
	   		AudioPlayEffect(SOUND_EFFECT.SLIDING, moveTransform.position);

			// 슬라이딩 이펙트 시작
			FXPlaySliding(Vector3.zero);
	      }
	   }
   }
   
   // 착지 처리
   public virtual void Fall()
   {
     // Only a jump already in the air can be fast-fallen, and only once, until Sliding clears
     // isFalling.
     if(isDown == true && isFalling == false && jump == false && isJumping == true)
     {
        isFalling = true;
        rigidbody.velocity = rigidbody.velocity - Vector3.up * 50;
     }
   }
   
   // 스킬로 인한 스피드 업 질주
   public virtual float GameSpeedUp(float speedUpCount)
   {
   	  if(isMaxSpeed == true)
   	  	return 0;

	  speedForward = speedForward + speedUpCount;

	  // 질주 최대 속도(장비:버틀러의 질주시 최대 속도)
	  if(speedForward >= speedForwardMax)
	  {
	  	speedForward = speedForwardMax;
	   	isMaxSpeed = true;
	  }
	  
	  return 0;
   }
   
   // 스킬로 인한 점프 파워 업을 습득하였을때
   public virtual void JumpPowerUp(float time)
   {
   	  float powerTime = itemSettingInfo.powerJumpItemInfo.time + time;
	  float powerHeight = itemSettingInfo.powerJumpItemInfo.extraHeight;
	  
	  // Raising the apex height weakens the custom gravity, so the same jumpPower launches higher.
	  currentJumpHeight = powerHeight;
	  
	  // 캐릭터 스킬 추가 시간
	  float charTimeParam = GameManager.charSkillValue.timeJumpExtra;
	  
	  // 모토 스킬 추가 시간
	  float motoTimeParam = GameManager.motoSkillValue.timeJumpExtra;
	  
	  // Skill bonuses are fractions of the base duration: 10 seconds with bonuses of 0.1 and 0.2
	  // gives 13 seconds.
	  float totalTime = powerTime + (powerTime * (charTimeParam + motoTimeParam));
	  
	  // 아이템 UI 진행바에 추가
	  GameManager.guiProgress.SetItemProgress((int)TIMER_TYPE.WING, totalTime, 0);
   }
   
   // 스킬 효과 종료
   public virtual void JumpPowerUpDone()
   {
   	  // 기본값으로 점프 세팅
   	  currentJumpHeight = jumpHeight;
   	  
   	  // 아이템 UI 진행바에서 삭제
   	  GameManager.guiProgress.DeleteItemProgress((int)TIMER_TYPE.WING, false);
   }
   
   // 현재 스피드
   public virtual float GetCurrentSpeed()
   {
   	  // Base speed plus the per-mode speed from PlayerController when that component is present.
   	  float totalSpeed = speedForward;
   	  
   	  // 플레이어 컨트롤러 에서 모드별로 다른 스피드 추가
   	  PlayerController player = (PlayerController)gameObject.GetComponent(typeof(PlayerController));
   	  if(player != null)
   	  	 totalSpeed += player.GetModeSpeed();
   	  
   	  return totalSpeed;
   }
   
   // 슬라이딩 상태 리턴
   public virtual bool GetSliding()
   {
   		return isSliding;
   }
   
   // 이동 체크
   public virtual bool GetMoving()
   {
   		bool ret=isMovingLeft;
   		if(!ret){
   			ret=isMovingRight;
   		}
   		return ret;
   }
   
   // 슬라이딩 동작 끝남
   public virtual void SlideDone()
   {
   	   isSliding = false;
   
   	   // 슬라이딩 이펙트 끝
   	   DestroySlidingFX();
   }
	
	// 슬라이딩 이펙트 플레이
	public virtual void FXPlaySliding(Vector3 position)
	{
		// At most one slide effect exists at a time; a second call while one is alive does
		// nothing.
		if(fxSliding != null && createdSlidingFX == null)
		{
 			createdSlidingFX = (Transform)Instantiate(
 						fxSliding, 
 						position,
						Quaternion.identity);
			
			if(createdSlidingFX)
			{
				createdSlidingFX.parent = moveTransform;
				// The local position is set after parenting, so the argument is an offset from the
				// player.
				createdSlidingFX.localPosition = position;
			}
		}
	}
	
	// 슬라이딩 이펙트 제거
	public virtual void DestroySlidingFX()
	{
		if(createdSlidingFX)
		{
			Destroy(createdSlidingFX.gameObject);
			createdSlidingFX = null;
		}
	}
	
	// 사운드 실행
	public virtual void AudioPlayEffect(SOUND_EFFECT audioType, Vector3 position)
	{
		if(audioManager != null)
		{
			audioManager.AudioPlayEffect(audioType, position);
		}
	}
	
	// 캐릭터와 모토의 모든 애니메이션 플레이
	public static void PlayAnimation(ANI_STATE aniType)
	{
		// Static so other code can trigger animations without a reference; it does nothing until
		// the controllers are set.
		if(aniControllers != null)
		{
			foreach (AnimationController ani in aniControllers)
			{
			    ani.PlayAnimation(aniType);
			}
		}
	}
	
	// 캐릭터와 모토의 모든 애니메이션 리와인드후 플레이
	public virtual void RewindAnimation(ANI_STATE aniType)
	{
		if(aniControllers != null)
		{
			foreach (AnimationController ani in aniControllers)
			{
			    ani.rewindAnimation(aniType);
			}
		}
	}
	
	// 모토 스피드 설정
	public virtual void SetMotoSkillTime()
	{		
		if(ComData.selectedMoto == null)
			return;
		
		MotoInfo moto = ComData.selectedMoto;
		
		speedForward = moto.speedForward;
		speedForwardMax = moto.speedForwardMax;
		speedSide = moto.speedSide;
		jumpHeight = moto.jumpPowerHeight/10.0f;
		jumpPower = moto.jumpPower;
		
		// 보너스 값을 더해준다.
		if(GameManager.motoSkillValue != null)
			jumpHeight = jumpHeight + (jumpHeight * GameManager.motoSkillValue.jumpExtraBonus);	
	}
}
