/*
 * Runs the player vehicle's gameplay rules each frame in a Unity runner. Trigger callbacks record
 * which obstacle was hit and from which side as flags, and Update then turns those flags into lane
 * pushes, danger, or death. Two repeating invokes turn the distance travelled into score and burst
 * points. Item pickups, made directly or pulled in by the magnet coroutines, start timed
 * power-ups. Their durations are stretched by character and moto skill bonuses and sent to a
 * progress GUI, and each effect ends through an Invoke callback or a public Done method. The
 * static flags isDead, isSafeZone and isShieldMode are public and are reset in Awake so that each
 * scene load starts clean.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

/// <summary>
/// Flags are set in the physics callbacks and read later in Update, so a hit takes effect on the
/// next Update after the trigger fires.
/// </summary>
[System.Serializable]
public class PlayerController : MonoBehaviour 
{
    /// <summary>
    /// When true, SetHelmetEffectBonus rolls even without the CRASH_AVOID moto skill, and it uses a
    /// fixed 50-in-100 chance.
    /// </summary>
    public bool canHelmetEffectTest = false;    // 헬멧이펙트(10%확률:철거) 체크 : 테스트
    /// <summary>
    /// Makes Start call MagnetPowerUp(0) as if the moto's auto-gold skill were present.
    /// </summary>
    public bool canAutoGoldTest = false;        // 골드 자동획득 : 테스트
    /// <summary>
    /// Makes Start mark the super magnet as auto and launch SuperMagnetMode after half a second.
    /// </summary>
    public bool canAutoItemTest = false;        // 슈퍼마그넷 자동사용 : 테스트
    /// <summary>
    /// When false, the MagnetMode coroutine ends at once and pulls no coins.
    /// </summary>
    public bool canMagnetMode = true;           // 마그넷 모드 : 체크 : SPEC
    /// <summary>
    /// When false, the SuperMagnetMode coroutine ends at once and pulls no items.
    /// </summary>
    public bool canSuperMagnetMode = true;      // 슈퍼마그넷 모드 : 체크 : SPEC
    /// <summary>
    /// When false, Bump does nothing, so the side and kill flags set by triggers are neither
    /// applied nor cleared.
    /// </summary>
    public bool canBump = true;                 // 충돌 체크 : SPEC
    public bool canDanger = true;               // 위험 체크 : SPEC
    /// <summary>
    /// When false, Dead ignores isDead entirely.
    /// </summary>
    public bool canDead = true;                 // 죽음 체크 : SPEC
    /// <summary>
    /// Read only for BLOCK_LEFT and BLOCK_RIGHT hits during a power dash. Only when this is true is
    /// the side bump cancelled, which lets the player pass through.
    /// </summary>
    public bool canPowerDashSidePass = false;   // 파워대쉬 좌우통과 : SPEC
    /// <summary>
    /// Seconds that danger lasts. SetMotoInfo overwrites this at Start from the selected moto.
    /// </summary>
    public float dangerKeepupTime = 5f;         // 위험 시간 : SPEC
    /// <summary>
    /// Extra forward speed that GetModeSpeed adds while the player is in danger.
    /// </summary>
    public int dangerSpeedUpCount = 2;          // 위험 속도 : SPEC
    /// <summary>
    /// Seconds of invulnerability that UndeadMode grants, for example after a burst ends.
    /// </summary>
    public float undeadKeepupTime = 5f;         // 무적 시간 : SPEC
    /// <summary>
    /// Metres per score step. SetScore divides by it, so it must not be zero.
    /// </summary>
    public int distanceInterval = 1;            // 거리 인터벌 : SPEC
    /// <summary>
    /// Score for each step before GameManager.currentScoreMultiplier is applied.
    /// </summary>
    public int scoreDefault = 2;                // 점수 기본 인터벌 : SPEC
    /// <summary>
    /// Metres of travel per burst-point step in CheckBurstPowerPoint.
    /// </summary>
    public int burstPointDefaultDistance = 5;   // 버스트 기본 포인트 발생 거리
    /// <summary>
    /// Base burst points for each step, before the booster and skill bonuses are applied.
    /// </summary>
    public int burstPointCount = 1;             // 버스트 기본 포인트
    public ItemSettingInfo itemSettingInfo;     // 아이템 설정 정보 : 인스펙터
    public bool debugMode;
    
    /// <summary>
    /// Return point saved by BurstPowerUp, with x set to 0 and y possibly raised. BurstPowerUpDone
    /// teleports the player back here.
    /// </summary>
    private Vector3 currentBurstPosition;   // 버스트 모드 시작시점 포지션
    private float currentJumpHeight;        // 파워점프 현재 점프고도

    /// <summary>
    /// Returned by GetRecoverySpeed. No code in this class writes to it.
    /// </summary>
    private float recoverySpeed = 0;        // 복귀 스피드 : 현재사용
    private float recoverySpeed_2 = 0;      // 복귀 스피드 : 쓰지 않음
    private float truckRecoverySpeed = 0;   // 복귀 스피드 : 쓰지 않음
    /// <summary>
    /// Speed offset used only while BurstPowerControl.canBurstPower is set. It replaces every other
    /// mode offset in GetModeSpeed.
    /// </summary>
    private float speedBurstValue = 0;      // 버스트 스피드
    /// <summary>
    /// Power dash speed offset. PowerDashSpeedUp sets it and PowerDashDone clears it.
    /// </summary>
    private float speedDashValue = 0;       // 대쉬 스피드
    /// <summary>
    /// Booster offset. It applies only while isSpeedUpMode is on and no power dash is active.
    /// </summary>
    private float speedBoosterValue = 0;    // 부스터 스피드
    /// <summary>
    /// Danger offset. It is copied from dangerSpeedUpCount when danger starts and zeroed by
    /// DangerDone.
    /// </summary>
    private float speedDangerValue = 0;     // 위험 스피드
    
    /// <summary>
    /// Front hit that should kill. Triggers set it and Bump consumes and clears it.
    /// </summary>
    private bool isBumpKill;                // 범프킬:앞범프
    /// <summary>
    /// Left-side hit. Bump consumes it by shifting MoveController.directionX down by one.
    /// </summary>
    private bool isBumpLeft;                // 범프킬:좌
    /// <summary>
    /// Right-side hit. Bump consumes it by shifting MoveController.directionX up by one.
    /// </summary>
    private bool isBumpRight;               // 범프킬:우
    /// <summary>
    /// True between the first unshielded side hit and DangerDone. A second side hit in this window
    /// kills.
    /// </summary>
    private bool isDangerous;               // 위험 : turn on/off
    /// <summary>
    /// Booster state. SpeedUpField sets it only on first activation and SpeedUpFieldDone clears it.
    /// </summary>
    private bool isSpeedUpMode;             // 부스터 : turn on/off
    /// <summary>
    /// Tracks physical contact with a TRUCK_UP collider and is set and cleared by the collision
    /// callbacks.
    /// </summary>
    private bool isTruckUp;                 // 트럭교차 : turn on/off
    
    /// <summary>
    /// One stored save from a fatal hit. Dead consumes it by clearing isDead instead of ending the
    /// run.
    /// </summary>
    private bool isHelmetEffect;            // 헬멧이펙트 : turn on/off
    /// <summary>
    /// Marks a shield that came from an item, so UndeadModeDone does not end that shield early.
    /// </summary>
    private bool isShieldModeStart;         // 쉴드 효과 : turn on/off
    /// <summary>
    /// Once a helmet save has triggered, SetHelmetEffectBonus is never rolled again by this
    /// component.
    /// </summary>
    private bool isHelmetEffectEnd;         // 헬멧이펙트 발동완료 : turn on/off

    /// <summary>
    /// Centre of the magnet spheres, found by the MAGNET_SPAWN tag in Start when it was not already
    /// set.
    /// </summary>
    private Transform magnetSpawnPoint;     // 마그넷 발동 포지션
    /// <summary>
    /// Keeps MagnetMode looping. MagnetDone clears it.
    /// </summary>
    private bool isMagnetPowerUp;           // 마그넷 : turn on/off
    /// <summary>
    /// Guard that stops DoCheckMagnet from starting a second MagnetMode coroutine while one is
    /// still looping.
    /// </summary>
    private bool isMagnetLoopRunning;       // 마그넷 루프 동작중
    
    /// <summary>
    /// Danger countdown. DangerDone and SetTimerPause use it only when it is not null.
    /// </summary>
    private CountdownTimer dangerTimer;                 // 위험 타이머
    /// <summary>
    /// DangerDone wrapped as an ICallable so it can be passed to SetTimer.
    /// </summary>
    private ICallable dangerTimerCallbackFunc;  
    private CountdownTimer speedUpFieldTimer;           // 스피드업 타이머
    /// <summary>
    /// SpeedUpFieldDone wrapped as an ICallable so it can be passed to SetTimer.
    /// </summary>
    private ICallable speedUpFieldTimerCallbackFunc;
    
    /// <summary>
    /// At most one booster effect exists at a time, and null means none is alive.
    /// </summary>
    private Transform createdSpeedupFX;     // 부스트 사용시 생성된 이펙트:인스턴스 
    /// <summary>
    /// Persistent effect in front of the player. PlayCommonFX recreates it whenever it is null.
    /// </summary>
    private Transform createdCommonFX;      // 기본 이펙트 생성 : 인스턴스
    /// <summary>
    /// Shield effect instance. CreatShieldFX creates it and DestroyShieldFX removes it.
    /// </summary>
    private Transform createdShieldFX;      // 방탄 이펙트:인스턴스
    
    private float timeSliding;              // 슬라이딩하고 있는 시간
    private bool nowSlidingKey = false;     // 슬라이딩 하고 있는지 체크

    /// <summary>
    /// Distance added each frame in Update. SetScore drains it every 0.1 seconds once it reaches
    /// distanceInterval.
    /// </summary>
    private float moveInterval = 0f;        // 이동간격
    /// <summary>
    /// Same per-frame distance as moveInterval, kept separately and drained by
    /// CheckBurstPowerPoint.
    /// </summary>
    private float burstPointInterval = 0f;  // 버스트 포인트 체크를 위한 간격

    /// <summary>
    /// Position at the previous Update. Teleports reset it so the jump is not counted as travelled
    /// distance.
    /// </summary>
    private Vector3 lastPosition;           // 마지막 위치
    /// <summary>
    /// Tag of the collider from the most recent counted obstacle hit.
    /// </summary>
    private string bumpName;             // 최종 충돌 시점.
    
    public Transform fxCommon;              // 기본 이펙트 에셋
    public Transform fxCollision;           // 충돌 이펙트 에셋
    public Transform fxSafeZone;            // 일정거리 구간이펙트 에셋
    /// <summary>
    /// Radius used both for clearing objects on safe-zone landing and for stopping cars on death.
    /// </summary>
    public float safeZoneDistance = 100;    // 안전지대 거리

    /// <summary>
    /// Root transform of the last counted obstacle. It stops the several child colliders of one
    /// object from counting as several hits.
    /// </summary>
    private Transform lastHitTransform;             // 마지막 트리거 타겟
    /// <summary>
    /// Template label that DisplayDestroyScore clones under its parent. Nothing is shown if it is
    /// null.
    /// </summary>
    public GameObject dashCountUI;                  // 파괴점수UI 참조
    /// <summary>
    /// Receiver of the Mission* messages. SendMessageToMission sends nothing when it is null.
    /// </summary>
    public GameObject missionManager;               // 미션매니져 참조

    /// <summary>
    /// Makes sure the shield warning alert is sent once per shield, and lets ShieldPowerUp turn it
    /// off on renewal.
    /// </summary>
    private bool isShieldAlertOn;                   // 쉴드 알림 : turn on/off
    
	/// <summary>
	/// Set by Bump and consumed by Dead in the same Update. It is static so that other scripts can
	/// read it.
	/// </summary>
	public static bool isDead = false;              // 정지: 스코어 업 중지
	/// <summary>
	/// While true, the next grounded Update clears it and wipes nearby stage objects.
	/// </summary>
	public static bool isSafeZone = false;          // 안전발판
	/// <summary>
	/// Blocks most trigger handling in OnTriggerEnter and the danger logic in Bump. Both item
	/// shields and UndeadMode set it.
	/// </summary>
	public static bool isShieldMode = false;        // 실드 : 충돌 회피
    
    private Transform playerTransform;
	
    /// <summary>
    /// Builds the two ICallable wrappers once per instance so that SetTimer can be given DangerDone
    /// or SpeedUpFieldDone.
    /// </summary>
    public PlayerController()
    {
        dangerTimerCallbackFunc = new TimerCallback(DangerDone);
        speedUpFieldTimerCallbackFunc = new TimerCallback(SpeedUpFieldDone);
    }
	
	/// <summary>
	/// The static flags would otherwise keep their values from a previous run after a scene reload,
	/// so they are reset here before Start runs.
	/// </summary>
	public virtual void Awake() 
    {
        // Caches the transform because Update, the FX helpers and the teleport methods all read
        // it.
        playerTransform = transform;
		isDead = false;
		isSafeZone = false;
		isShieldMode = false;
	}
	
	/// <summary>
	/// Runs once after Awake. SetMotoInfo must run before the repeating invokes so that danger
	/// timing already reflects the moto.
	/// </summary>
	public virtual void Start()
    {
        if (GameManager.m_SmartPlatform)
        {
            Screen.orientation = ScreenOrientation.Portrait;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        
        // Replaces the inspector value of dangerKeepupTime when a moto is selected.
        SetMotoInfo();      // 드라이브 모터세팅시 사용되는 값들을 초기화 (단, 신규모드 이후 객체셋업 사용)
        
        if (magnetSpawnPoint == null)
        {
            // Expects an object tagged MAGNET_SPAWN in the scene, because the magnet coroutines
            // read its position every frame.
            magnetSpawnPoint = GameObject.FindWithTag("MAGNET_SPAWN").transform;
        }
        
        // Scoring runs ten times a second, starting one second after Start, rather than every
        // frame.
        InvokeRepeating("DoCheckDistance", 1f, 0.1f);       // 거리측정 설정 : 1초 지연
        // Checks every three seconds, starting after five, for a player who has fallen out of the
        // world.
        InvokeRepeating("DoCheckException", 5f, 3f);        // 이벤트 확인 : 5초 지연, 횟수 3초마다
        
        // With the auto-gold skill, the magnet effectively never stops, because MagnetMode's loop
        // also checks isAutoGoldBonus.
        if (canAutoGoldTest == true || GameManager.motoSkillValue.isAutoGoldBonus == true) MagnetPowerUp(0);
        if (canAutoItemTest == true || GameManager.motoSkillValue.isAutoItemBonus == true)
        {
            // Setting this flag is what keeps SuperMagnetMode looping after it starts.
            itemSettingInfo.superMagnetInfo.isAutoItemBonus = true;
            Invoke("DoCheckSuperMagnet", 0.5f);                 // 슈퍼마그넷 사용 설정, 0.5초 지연
        }
	}
	
    /// <summary>
    /// Does nothing while the game is dead or waiting. Otherwise it handles effects, then bump
    /// flags, then death, so a hit that Bump turns into isDead is resolved in this same frame.
    /// </summary>
    public virtual void Update()
    {
        if (GameManager.state == STATE.DEAD || GameManager.state == STATE.WAIT) return;

        PlayCommonFX();
        Bump();
        Dead();

        // Both accumulators receive the same frame distance, and each is drained on its own
        // schedule by the repeating DoCheckDistance.
        moveInterval += Vector3.Distance(playerTransform.position, lastPosition);
        burstPointInterval += Vector3.Distance(playerTransform.position, lastPosition);
        // Must follow the two accumulations, or the next frame would measure from a stale point.
        lastPosition = playerTransform.position;

        // The clearing happens only on the first Update in which a 0.3 m downward ray hits ground,
        // and then the flag is cleared so it runs once.
        if (isSafeZone == true)
        {
            if (IsGrounded() == true)
            {
                isSafeZone = false;
                PlayFX(fxSafeZone, Vector3.zero);
                // Removes coin, item, burst and strike layer objects within safeZoneDistance of
                // the landing point.
                DestroySafeZoneObject(safeZoneDistance);
            }
        }
    }
	
	/// <summary>
	/// Turns obstacle contacts into flags for Bump rather than acting at once. The checks are
	/// separate ifs, not else-ifs, so a collider whose tag matches one group runs only that group.
	/// Cones are handled after the shield branch and so are processed even while shielded.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
    {
        Transform parent = null;
        // Outside shield mode, every obstacle group is evaluated. With a shield, only the BS_ side
        // tags still push the player sideways.
        if (isShieldMode == false)
        {
            // Pass-through blocks can be avoided by sliding. While sliding they are remembered as
            // hit but have no effect.
            if (other.CompareTag("BLOCK_PASS") == true) 
            {
                parent = other.transform.parent;
                // An obstacle without a parent is treated as its own root, so deduplication works
                // for single-collider objects too.
                if (parent == null) parent = other.transform;
                // The same root object counts only once, even when several of its colliders are
                // entered in turn.
                if ( (parent != null) && (lastHitTransform != parent) ) 
                {
                    lastHitTransform = parent;
                    if (MoveController.isSliding == false)	//슬라이딩 중이 아닐때
                    {
                        bumpName = other.tag;

                        if (parent.CompareTag("CAR") == true) SendMessageToMission("MissionCollideCar");

                        // A power dash plows through pass blocks without a kill flag, and no
                        // helmet roll is made.
                        if (PowerDashControl.isPowerDashMode == true) isBumpKill = false;
                        else 
                        {
                            isBumpKill = true;
                            // Rolls for the helmet save only until it has fired once. A successful
                            // roll marks isHelmetEffect, which Dead later consumes.
                            if (isHelmetEffectEnd == false) SetHelmetEffectBonus();
                            // 헬멧이펙트
                            if (isHelmetEffect) 
                            {
                                // When the helmet fires, the obstacle is destroyed. isBumpKill
                                // stays set, so Bump sets isDead and Dead then spends the helmet
                                // instead of ending the run.
                                isHelmetEffectEnd = true;
                                Destroy(parent.gameObject);
                            }
                        }
                        AudioPlayEffect(SOUND_EFFECT.FRONT_COL, playerTransform.position);
                        // The collision effect is shown only when the helmet power-up is not
                        // active.
                        if (HelmetController.isHelmetMode == false) FXPlayCollision(fxCollision, new Vector3(0, 1.5f, 0));
                    }
                }
            }
            // Kill blocks set the kill flag at once. Only the BLOCK_KILL tag can be cancelled by
            // dash or burst, so a BH_KILL hit during a dash still reaches Bump. There, a burst or
            // the burst undead flag can still clear isDead.
            if (other.CompareTag("BLOCK_KILL") == true || other.CompareTag("BH_KILL") == true) 
            {
                parent = other.transform.parent;
                if (parent == null) parent = other.transform;
                if ( (parent != null) && (lastHitTransform != parent) ) 
                {
                    lastHitTransform = parent;
                    bumpName = other.tag;
                    isBumpKill = true;

                    if (parent.CompareTag("CAR") == true) SendMessageToMission("MissionCollideCar");
					
                    // During a dash or burst, BLOCK_KILL obstacles are ignored for killing.
                    if (other.CompareTag("BLOCK_KILL") == true) if (PowerDashControl.isPowerDashMode == true || BurstPowerControl.canBurstPower == true) isBumpKill = false;

                    // The helmet roll is skipped during a power dash, even for a BH_KILL hit that
                    // still kills.
                    if (PowerDashControl.isPowerDashMode == false)
                    {
                        if (isHelmetEffectEnd == false) SetHelmetEffectBonus();
                        // 헬멧이펙트
                        if (isHelmetEffect) 
                        {
                            isHelmetEffectEnd = true;
                            Destroy(parent.gameObject);
                        }
                    }
                    AudioPlayEffect(SOUND_EFFECT.FRONT_COL, playerTransform.position);
                    // The collision effect is hidden both during a dash and while the helmet
                    // power-up is active.
                    if (PowerDashControl.isPowerDashMode == false && HelmetController.isHelmetMode == false) FXPlayCollision(fxCollision, new Vector3(0, 1.5f, 0));
                }
            }
            // Left-side hits. The BH_ and BS_ variants bypass the same-object check, so every
            // entry into one of them counts again.
            if (other.CompareTag("BLOCK_LEFT") == true || other.CompareTag("BH_LEFT") == true || other.CompareTag("BS_LEFT") == true) 
            {
                parent = other.transform.parent;
                if (parent == null) parent = other.transform;
                // For BH_ and BS_ tags the dedup test is skipped, which lets repeated scrapes
                // along one long obstacle keep pushing.
                if ( ( (parent != null) && (lastHitTransform != parent) ) || (other.CompareTag("BH_LEFT") == true) || (other.CompareTag("BS_LEFT") == true) )
                {
                    lastHitTransform = parent; 
                    bumpName = other.tag;
                    isBumpLeft = true;

                    if (parent.CompareTag("CAR") == true) SendMessageToMission("MissionCollideCar");

                    // The flag is cleared in two cases: during a burst without a dash, or during a
                    // dash when canPowerDashSidePass is true. For example, during a dash with side
                    // pass off the flag stays set, so Bump pushes the lane. Bump's danger start
                    // then also declines because a dash is active, so no danger follows.
                    if (other.CompareTag("BLOCK_LEFT") == true) if (PowerDashControl.isPowerDashMode == true || BurstPowerControl.canBurstPower == true) if (PowerDashControl.isPowerDashMode == false || canPowerDashSidePass) isBumpLeft = false;

                    MoveController.PlayAnimation(ANI_STATE.COLLIDER);
                    AudioPlayEffect(SOUND_EFFECT.SIDE_COL, playerTransform.position);
                    // The siren sounds only for an ordinary side hit that may start danger.
                    if (PowerDashControl.isPowerDashMode == false && BurstPowerControl.canBurstPower == false && isShieldMode == false) AudioPlayEffect(SOUND_EFFECT.SIREN, playerTransform.position);
                    if (PowerDashControl.isPowerDashMode == false && BurstPowerControl.canBurstPower == false) FXPlayCollision(fxCollision, new Vector3(0, 1.5f, 0));
                }
            }
            
            // Mirror of the left-side handling, setting isBumpRight instead.
            if (other.CompareTag("BLOCK_RIGHT") == true || other.CompareTag("BH_RIGHT") == true || other.CompareTag("BS_RIGHT") == true) 
            {
                parent = other.transform.parent;
                if (parent == null) parent = other.transform;
                if ( ( (parent != null) && (lastHitTransform != parent) ) || (other.CompareTag("BH_RIGHT") == true) || (other.CompareTag("BS_RIGHT") == true) )
                {
                    lastHitTransform = parent; 
                    bumpName = other.tag;
                    isBumpRight = true;
                    
                    if (parent.CompareTag("CAR") == true) SendMessageToMission("MissionCollideCar");

                    // Same two cancel cases as the left side: a burst without a dash, or a dash
                    // with side pass allowed.
                    if (other.CompareTag("BLOCK_RIGHT") == true) if (PowerDashControl.isPowerDashMode == true || BurstPowerControl.canBurstPower == true) if (PowerDashControl.isPowerDashMode == false || canPowerDashSidePass) isBumpRight = false;

                    MoveController.PlayAnimation(ANI_STATE.COLLIDER);
                    AudioPlayEffect(SOUND_EFFECT.SIDE_COL, playerTransform.position);
                    if (PowerDashControl.isPowerDashMode == false && BurstPowerControl.canBurstPower == false && isShieldMode == false) AudioPlayEffect(SOUND_EFFECT.SIREN, playerTransform.position);
                    if (PowerDashControl.isPowerDashMode == false && BurstPowerControl.canBurstPower == false) FXPlayCollision(fxCollision, new Vector3(0, 1.5f, 0));
                }
            }
        }
        else    // 실드모드만 검사하여 처리
        {
            // Under a shield, BS_ side walls still push the player, but Bump returns before any
            // danger logic runs.
            if (other.CompareTag("BS_LEFT") == true) 
            {
                isBumpLeft = true;
                MoveController.PlayAnimation(ANI_STATE.COLLIDER);
                AudioPlayEffect(SOUND_EFFECT.SIDE_COL, playerTransform.position);
            }
            
            if (other.CompareTag("BS_RIGHT") == true) 
            {
                isBumpRight = true;
                MoveController.PlayAnimation(ANI_STATE.COLLIDER);
                AudioPlayEffect(SOUND_EFFECT.SIDE_COL, playerTransform.position);
            }
        }
 
        // Cones are always knocked aside and scored, whatever the shield, dash or burst state.
        if (other.CompareTag("BLOCK_CONE") == true) 
        {
            // Cones with an EnemyMoveAndRotate script are sent moving. Cones without one are
            // hidden and shown again one second later.
            StartCoroutine(DestroyActiveObject(other.transform, false));
            AudioPlayEffect(SOUND_EFFECT.FRONT_COL, playerTransform.position);
            FXPlayCollision(fxCollision, new Vector3(0, 1.5f, 0));
            // Adds the cone's destroyScore to ComData.destroyScore and floats a "+score" label
            // over it.
            DisplayDestroyScore(other.gameObject);
        }
    }

    /// <summary>
    /// Marks contact with a truck ramp while the physical collision lasts.
    /// </summary>
    public virtual void OnCollisionEnter(Collision collisionInfo)
    {
        // 트럭 굴곡점
        if (collisionInfo.gameObject.CompareTag("TRUCK_UP") == true) 
        {
            isTruckUp = true;
        }
    }
    
    public virtual void OnCollisionExit(Collision collisionInfo)
    {
        // 트럭 굴곡점
        if (collisionInfo.gameObject.CompareTag("TRUCK_UP") == true) 
        {
            // Cleared when the ramp contact ends, so the flag reflects current contact only.
            isTruckUp = false;
        }
    }
    
    /// <summary>
    /// Called every 0.1 seconds. It drains both distance accumulators into score and burst points.
    /// </summary>
    public virtual void DoCheckDistance()
    {
        SetScore();
        CheckBurstPowerPoint();
    }
    
    public virtual void DoCheckException()
    {
        // A fall below y = -100 ends the run directly, without going through Dead, the helmet or
        // the shield.
        if (playerTransform.position.y <= -100) GameManager.state = STATE.DEAD;
    }
    
    public virtual bool IsGrounded()
    {
        // Counts as grounded when any collider lies within 0.3 units straight below the player's
        // pivot.
        return Physics.Raycast(playerTransform.position, -Vector3.up, 0.3f);
    }
    
    /// <summary>
    /// Converts whole distance steps into score. For example, with moveInterval 2.7,
    /// distanceInterval 1, scoreDefault 2 and a multiplier of 2, temp is 2, so the score gains 8
    /// and the distance gains round(2.7) = 3.
    /// </summary>
    public virtual void SetScore()
    {
        if (moveInterval >= distanceInterval)
        {
            int temp = (int)(moveInterval / distanceInterval);
            // Uses the multiplier current at this tick, so a Double Score pickup applies from the
            // next 0.1 s tick onward.
            ComData.drivedScore += (scoreDefault * GameManager.currentScoreMultiplier) * temp;
            ComData.drivedDistance += Mathf.RoundToInt(moveInterval);
            
            // 미션관련 : 달린 점수
            SendMessageToMission("MissionGetRunScore", (scoreDefault * GameManager.currentScoreMultiplier) * temp);
            // 미션관련 : 달린 거리
            SendMessageToMission("MissionRunDistance", Mathf.RoundToInt(moveInterval));

            // The leftover fraction of a step is dropped rather than carried into the next tick.
            moveInterval = 0;
        }
    }
    
    /// <summary>
    /// Converts whole steps of burstPointDefaultDistance into burst points. No points are earned
    /// during an active burst, but the accumulator is still reset then.
    /// </summary>
    public virtual void CheckBurstPowerPoint()
    {
        if (burstPointInterval >= burstPointDefaultDistance)
        {
            if (BurstPowerControl.canBurstPower == false)
            {
                int temp = (int)(burstPointInterval / burstPointDefaultDistance);
                float defaultScore = burstPointCount * temp;
                // Example: with interval 12, step 5 and count 1, temp is 2 and defaultScore is 2.
                // A booster value of 0.5 makes it 3, and a burstPowerBonus of 0.1 adds 0.2 for a
                // total of 3.2.
                float boosterScore = defaultScore + (defaultScore * BurstPowerControl.powerdashBoosterValue);
                if (GameManager.motoSkillValue != null) boosterScore += (defaultScore * GameManager.motoSkillValue.burstPowerBonus);
                BurstPowerControl.burstPowerPointScore += boosterScore;
            }
            // Reset even while bursting, so distance covered in a burst never counts afterwards.
            burstPointInterval = 0;
        }
    }

    /// <summary>
    /// Teleports the player without the jump being counted as distance by Update.
    /// </summary>
    public virtual void SetLastPosition(Vector3 position)
    {
        playerTransform.position = position;
        lastPosition = position;
    }
    
    /// <summary>
    /// Applies the flags from the triggers. Side hits always shift MoveController.directionX.
    /// Without a shield, the first side hit starts danger and a second one while in danger sets
    /// isDead. A kill hit sets isDead unless the player is changing lanes or a burst grants
    /// immunity.
    /// </summary>
    public virtual void Bump()
    {
        if (canBump == true)
        {
            if (isBumpLeft || isBumpRight)
            {
                // 쉴드모드와 상관없이 좌우 범프값을 조작한다
                if (isBumpLeft) 
                {
                    // Each flag shifts directionX by exactly one, and a left and a right flag in
                    // the same frame cancel out.
                    MoveController.directionX--;
                    isBumpLeft = false;
                }
                if (isBumpRight)
                {
                    MoveController.directionX++;
                    isBumpRight = false;
                }
                
                // A shield absorbs the consequences but not the lateral push.
                if (isShieldMode == true) return;
                
                // 쉴드모드가 아닐때 위험 처리
                if (isDangerous == true)
                {
                    // A second side hit while in danger ends the danger state and marks death in
                    // the same step. Dead then runs later in this Update.
                    DangerDone();
                    isDead = true;	// 위험을 완료하자마자 죽는다        
                }
                else
                {
                    // Danger starts only outside dash and burst. The run also continues after a
                    // side hit in those modes.
                    if (PowerDashControl.isPowerDashMode == false && BurstPowerControl.canBurstPower == false)
                    {
                        isDangerous = true;
                        speedDangerValue = dangerSpeedUpCount;
                        SetDangerMode(true);            // 미사드 출현
                        // The danger window closes automatically after dangerKeepupTime seconds
                        // unless a second hit comes first.
                        Invoke("DangerDone", dangerKeepupTime);
                    }
                }
            }
            // A front kill during a lane change is downgraded to danger, because the sideways move
            // can make a side graze register as a front hit.
            if (isBumpKill == true) 
            {
                isBumpKill = false;
                // 좌우이동중일때 횡 범프값이 변경되어 생기는 현상
                if (MoveController.isMovingLeft == true || MoveController.isMovingRight == true)
                {
                    isDangerous = true;
                    speedDangerValue = dangerSpeedUpCount;
                    // Restarts the window so that danger lasts a full dangerKeepupTime from this
                    // hit.
                    if (IsInvoking("DangerDone")) CancelInvoke("DangerDone");
                    Invoke("DangerDone", dangerKeepupTime);
                }
                else
                {
                    isDead = true;
                    // Burst mode and the post-burst undead flag cancel the death that was just
                    // set.
                    if (BurstPowerControl.canBurstPower == true || BurstPowerControl.isBurstUndead == true) isDead = false;        // 버스트모드 무적
                }
            }
        }
    }
    
    /// <summary>
    /// Resolves isDead once per Update. A stored helmet save absorbs one death. While the helmet
    /// power-up is active, isDead is left set and is checked again every frame until that mode
    /// ends. Otherwise the run ends, nearby cars stop, effects are cleared and the siren stops.
    /// </summary>
    public virtual void Dead()
    {
        if (canDead == true) 
        {
            if (isDead == true)
            {
                // 헬멧을 착용 했을 경우
                if (isHelmetEffect)
                {
                    // The save is spent: the helmet flag and isDead are cleared and the safe-zone
                    // effect plays instead of death.
                    isHelmetEffect = false;
                    isDead = false;
                    PlayFX(fxSafeZone, Vector3.zero);
                }
                else
                {
                    if (HelmetController.isHelmetMode == false)
                    {
                        // Setting the DEAD state makes every later Update return early.
                        GameManager.state = STATE.DEAD;
                        isDead = false;
                        MoveController.PlayAnimation(ANI_STATE.DEAD);
                        // Freezes cars and truck ramps on the Burst layer within safeZoneDistance,
                        // so traffic stops around the crash.
                        StopMoveNPC(safeZoneDistance);
                        DestroyCommonFX();
                        DestroySpeedUpFX();
                        AudioStopSiren(true);

                        // 차량이 캐릭터 오브젝트를 따라 다니지 않도록 분리.
                        var chObject = GameObject.FindWithTag("CHARACTER");
                        // Unparents the character so it stays in place rather than moving with the
                        // vehicle after death.
                        if (chObject != null) chObject.transform.parent = null;
                    }
                }
            }
        }
    }
    
    public virtual void DeadEnd()
    {
        // Ends the run without any of Dead's cleanup.
        GameManager.state = STATE.DEAD;
    }
    
    public virtual void DoCheckMagnet()
    {
        // Coroutine guard. A pickup during an active loop only needs isMagnetPowerUp to stay true.
        if (isMagnetLoopRunning == true) return;
        StartCoroutine(MagnetMode());
    }

    public virtual void DoCheckSuperMagnet()
    {
        // Each call starts a new SuperMagnetMode coroutine.
        StartCoroutine(SuperMagnetMode());
    }
    
    /// <summary>
    /// Each frame, collects or pulls coins inside magnetRange around magnetSpawnPoint. The target
    /// is the spawn point moved forward by one frame of travel at the current speed, so coins aim
    /// where the player will be. Coins closer than minDistance are collected. Farther ones move
    /// toward the target at currentSpeed × magnetRange / dist, so a coin at half the range moves
    /// twice as fast.
    /// </summary>
    public virtual IEnumerator MagnetMode()
    {
        if (canMagnetMode == true) 
        {
            float magnetRange = itemSettingInfo.magnetInfo.range;
            float destroyCoinDistance = itemSettingInfo.magnetInfo.minDistance;
            // Range bonuses from the character and the moto skills are added on top of the item's
            // base range.
            if (GameManager.charSkillValue != null) magnetRange += GameManager.charSkillValue.magnetRange;
            if (GameManager.motoSkillValue != null) magnetRange += GameManager.motoSkillValue.magnetRange;
            
            int coinLayer = LayerMask.NameToLayer("Coin");
            
            isMagnetLoopRunning = true;
            // Keeps looping while the magnet item is on or the moto has auto gold. MagnetDone
            // clears only the former.
            while (isMagnetPowerUp == true || GameManager.motoSkillValue.isAutoGoldBonus == true)
            {
                Vector3 here = magnetSpawnPoint.position;

                float currentSpeed = GetCurrentSpeed();
                Vector3 movement = Vector3.forward * currentSpeed * Time.deltaTime;
                movement += here;
                
                // Only colliders on the Coin layer are considered.
                Collider[] coinColliders = Physics.OverlapSphere(here, magnetRange, (1 << coinLayer));

                foreach (Collider objCollider in coinColliders)
                {
                    Vector3 coinPos = objCollider.transform.position;
                    float dist = Vector3.Distance(coinPos, movement);
                    if (dist < destroyCoinDistance)
                    {                       
                        Destroy(objCollider.transform.gameObject);
                        // 점수
                        ComData.coinCount += GameManager.currentCoinCount;
                        // 미션관련
                        SendMessageToMission("MissionGetGold", GameManager.currentCoinCount);
                    }
                    else
                    {
                        if (dist <= magnetRange)
                        {
                            objCollider.transform.position = Vector3.MoveTowards(coinPos, movement, currentSpeed * (magnetRange / dist) * Time.deltaTime);
                        }
                    }
                }
                
                // One step per rendered frame, which is why the pull uses Time.deltaTime.
                yield return null;
            }
            // Cleared on exit so that a later DoCheckMagnet can start a fresh loop.
            isMagnetLoopRunning = false;
        }
    }

    /// <summary>
    /// Same pull-and-collect loop as MagnetMode, but for the Item layer. Collected items are
    /// applied through ProcessPowerUp and also give 10 × the experience multiplier.
    /// </summary>
    public virtual IEnumerator SuperMagnetMode()
    {
        if (canSuperMagnetMode == true)
        {
            float magnetRange = itemSettingInfo.superMagnetInfo.range;
            float destroyItemDistance = itemSettingInfo.superMagnetInfo.minDistance;
            
            int itemLayer = LayerMask.NameToLayer("Item");
            
            // Keeps looping while the super magnet item flag or the moto's auto-item skill is set.
            while (itemSettingInfo.superMagnetInfo.isAutoItemBonus == true || GameManager.motoSkillValue.isAutoItemBonus == true)
            {
                Vector3 here = magnetSpawnPoint.position;
                
                float currentSpeed = GetCurrentSpeed();
                Vector3 movement = Vector3.forward * currentSpeed * Time.deltaTime;
                
                movement += here;
                
                Collider[] tempItems = Physics.OverlapSphere(here, magnetRange, (1 << itemLayer));

                foreach (Collider objCollider in tempItems)
                {
                    Vector3 itemPos = objCollider.transform.position;
                    float dist = Vector3.Distance(itemPos, movement);
                    if (dist < destroyItemDistance)
                    {
                        // Applied before the object is destroyed, because ProcessPowerUp reads its
                        // tag.
                        ProcessPowerUp(objCollider.gameObject);
                        Destroy(objCollider.gameObject);
                        ComData.driveExpValue += GameManager.currentExpMultiplier * 10;
                    }
                    else
                    {
                        if (dist <= magnetRange)
                        {
                            objCollider.transform.position = Vector3.MoveTowards(itemPos, movement, currentSpeed * (magnetRange / dist) * Time.deltaTime);
                        }
                    }
                }
                
                yield return null;
            }
        }
    }
    
    /// <summary>
    /// Knocks an obstacle aside. If it has an EnemyMoveAndRotate, it is told to move and not be
    /// destroyed, with direction 0. Otherwise its active state is set to isActive and reversed one
    /// second later.
    /// </summary>
    public virtual IEnumerator DestroyActiveObject(Transform objectTrans, bool isActive)
    {
        if (objectTrans != null) 
        {
            EnemyMoveAndRotate enemyMoveScript = (EnemyMoveAndRotate)objectTrans.GetComponent(typeof(EnemyMoveAndRotate));
            if (enemyMoveScript != null)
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
    
    /// <summary>
    /// Called three seconds before a shield's computed end, and sends the shield alert only once.
    /// </summary>
    public virtual void CountDownShield()	// 3초전 카운터
    {
        if (isShieldAlertOn == false)
        {
            SendMessage("AlertOn", ALERT_TYPE.SHIELD, SendMessageOptions.DontRequireReceiver);
            isShieldAlertOn = true;
        }
    }
    
    /// <summary>
    /// Starts or renews the item shield. Example: a base time of 10 with bonuses of 0.1 and 0.2
    /// gives 13 seconds, and the warning fires at 10 seconds. This method schedules only the
    /// warning. Ending the shield happens when ShieldPowerUpDone is called.
    /// </summary>
    public virtual void ShieldPowerUp(float time)
    {
        float currentTime = itemSettingInfo.shieldItemInfo.time + time;
        // Marks this shield as coming from an item, so UndeadModeDone will not clear isShieldMode.
        isShieldModeStart = true;
        isShieldMode = true;
        CreatShieldFX(itemSettingInfo.shieldItemInfo.fxEffect);
        
        // 추가 스킬효과 반영
        float commonBonus = GameManager.charSkillValue.timeShield;
        float motoBonus = GameManager.motoSkillValue.timeShield;
        currentTime = currentTime + (currentTime * (commonBonus + motoBonus));
        
        // 프로그래스바 : 발동시 
        SetLinkProgressGUI(TIMER_TYPE.SHIELD, currentTime, 0);

        // On renewal, any warning already showing is withdrawn because the time has been extended.
        if (isShieldAlertOn)
        {
            isShieldAlertOn = false;
            SendMessage("AlertOff", ALERT_TYPE.SHIELD, SendMessageOptions.DontRequireReceiver);
        }

        // Cancelling first means only the newest shield's warning can fire.
        if (IsInvoking("CountDownShield")) CancelInvoke("CountDownShield");
        Invoke("CountDownShield", currentTime - 3);
    }
    
    /// <summary>
    /// Starts the booster or extends it. The first call sets the speed, the camera and the engine
    /// sound. A repeat call only restarts the end timer, so the original speedUpCount is kept.
    /// </summary>
    public virtual void SpeedUpField(float powerupTime, float speedUpCount)
    {
        if (isSpeedUpMode == false)
        {
            speedBoosterValue = speedUpCount;
            isSpeedUpMode = true;
            // The dash owns the camera while it runs, so the booster leaves it alone.
            if (PowerDashControl.isPowerDashMode == false)SetCameraMode(true);
            AudioController.soundMoto = SOUND_MOTO.SPEEDUP;
            Invoke("SpeedUpFieldDone", powerupTime);
        }
        else
        {
            if (IsInvoking("SpeedUpFieldDone")) CancelInvoke("SpeedUpFieldDone");
            Invoke("SpeedUpFieldDone", powerupTime);
        }
        MoveController.PlayAnimation(ANI_STATE.BOOSTER);
    }
    
    /// <summary>
    /// Enters burst. The first call sets the burst speed and zeroes the other offsets. Every call
    /// clears danger and saves a return point on the centre line.
    /// </summary>
    public virtual void BurstPowerUp(float speedUpCount)
    {
        if (BurstPowerControl.canBurstPower == false)
        {
            speedBurstValue = speedUpCount;
            speedDashValue = 0;
            speedBoosterValue = 0;
            speedDangerValue = 0;
        }
        if (isDangerous == true) DangerDone();
            
        currentBurstPosition = playerTransform.position;
        // The return point is forced onto x = 0, matching directionX = 1 set next.
        currentBurstPosition.x = 0;
        MoveController.directionX = 1;
        
        // A return point at or below 0.5 is raised by 10 units. For example, a start height of 0.3
        // returns the player at 10.3 when the burst ends.
        if (currentBurstPosition.y <= 0.5f) currentBurstPosition.y += 10;
        
        AudioController.soundMoto = SOUND_MOTO.BOOSTER;
        MoveController.PlayAnimation(ANI_STATE.BOOSTER);
    }
    
    /// <summary>
    /// Turns the coin magnet on and shows its duration. The duration is used only for the progress
    /// bar. The loop stops when MagnetDone clears isMagnetPowerUp.
    /// </summary>
    public virtual void MagnetPowerUp(float time)
    {
        isMagnetPowerUp = true;
        float currentTime = itemSettingInfo.magnetInfo.time + time;
        // Starts the coin loop on the next invoke tick. A repeat pickup while the loop is running
        // starts no second coroutine.
        Invoke("DoCheckMagnet", 0.01f);

        float commonBonus = GameManager.charSkillValue.timeMagnet;
        float motoBonus = GameManager.motoSkillValue.timeMagnet;
        // Example: a base of 8 seconds with bonuses of 0.25 and 0.25 gives 8 + 8 × 0.5 = 12
        // seconds.
        currentTime = currentTime + (currentTime * (commonBonus + motoBonus));
        SetLinkProgressGUI(TIMER_TYPE.MAGNET, currentTime, 0);
    }
    
    /// <summary>
    /// Sets the value of each coin to the item's multiplier and shows the boosted duration. No
    /// reset is scheduled here.
    /// </summary>
    public virtual void DoubleCoinPowerUp(float time)
    {
        float currentTime = itemSettingInfo.doubleGoldInfo.time + time;
        int multiplierValue = itemSettingInfo.doubleGoldInfo.multiplier;
        // MagnetMode and GoldMission read this value for each collected coin.
        GameManager.currentCoinCount = multiplierValue;
        
        float commonBonus = GameManager.charSkillValue.timeGoldX2;
        float motoBonus = GameManager.motoSkillValue.timeGoldX2;
        currentTime = currentTime + (currentTime * (commonBonus + motoBonus));
        SetLinkProgressGUI(TIMER_TYPE.GOLD_X2, currentTime, 0);
    }
    
    /// <summary>
    /// Sets the score multiplier used by SetScore and shows the boosted duration. No reset is
    /// scheduled here.
    /// </summary>
    public virtual void DoubleScorePowerUp(float time)
    {
        float currentTime = itemSettingInfo.doubleScoreInfo.time + time;
        int multiplierValue = itemSettingInfo.doubleScoreInfo.multiplier;
        GameManager.currentScoreMultiplier = multiplierValue;
        
        float commonBonus = GameManager.charSkillValue.timeScoreX2;
        float motoBonus = GameManager.motoSkillValue.timeScoreX2;
        currentTime = currentTime + (currentTime * (commonBonus + motoBonus));
        SetLinkProgressGUI(TIMER_TYPE.SCORE_X2, currentTime, 0);
    }
    
    public virtual void PowerDashSpeedUp(float speedUpCount)
    {
        // GetModeSpeed uses this only while PowerDashControl.isPowerDashMode is set.
        speedDashValue = speedUpCount;
    }
    
    /// <summary>
    /// Temporary invulnerability that reuses the shield flag. No shield effect is created, but the
    /// shield alert is shown.
    /// </summary>
    public virtual void UndeadMode()
    {
        // 처리방식 : isShieldMode 체크하여 범프처리 안됨
        // 무적효과 : ALERT_TYPE.SHEILD 출력
        isShieldMode = true;
        SendMessage("AlertOn", ALERT_TYPE.SHIELD, SendMessageOptions.DontRequireReceiver);
        // Ends after undeadKeepupTime seconds through UndeadModeDone.
        Invoke("UndeadModeDone", undeadKeepupTime);
    }
    
    /// <summary>
    /// Ends danger. Because of the guard, repeated calls from Invoke, Bump or BurstPowerUp are
    /// harmless once danger has ended.
    /// </summary>
    public virtual void DangerDone()
    {
        if (isDangerous == true) 
        {
            if (dangerTimer != null) dangerTimer.setTimerState(false);
            speedDangerValue = 0;
            isDangerous = false;
            SetDangerMode(false);
            // Passing false fades the siren out rather than cutting it.
            AudioStopSiren(false);
        }
    }
	
	/// <summary>
	/// Ends an item shield completely: flags, effect, progress bar and alert.
	/// </summary>
	public virtual void ShieldPowerUpDone()
	{
		isShieldModeStart = false;
		isShieldMode = false;
		DestroyShieldFX();
		GameManager.guiProgress.DeleteItemProgress((int)TIMER_TYPE.SHIELD, false);

        SendMessage("AlertOff", ALERT_TYPE.SHIELD, SendMessageOptions.DontRequireReceiver);
	    isShieldAlertOn = false;
	}
	
	/// <summary>
	/// Ends the booster. The camera is restored only if no dash or burst still needs the burst
	/// camera.
	/// </summary>
	public virtual void SpeedUpFieldDone()
	{
        if (isSpeedUpMode == true)
        {
            speedBoosterValue = 0;
            isSpeedUpMode = false;
        }
        DestroySpeedUpFX();
        if (PowerDashControl.isPowerDashMode == false && BurstPowerControl.canBurstPower == false) SetCameraMode(false);
	}
	
	/// <summary>
	/// Ends burst: clears its speed, teleports to the saved return point and grants undead time so
	/// the landing cannot kill at once.
	/// </summary>
	public virtual void BurstPowerUpDone()
	{
        speedBurstValue = 0;
        MoveController.directionX = 1;
        playerTransform.position = currentBurstPosition;
        // Updating lastPosition stops the teleport jump from being scored as distance.
        lastPosition = currentBurstPosition;
        AudioController.soundMoto = SOUND_MOTO.RUN;
        UndeadMode();
	}
	
	public virtual void PowerDashDone()
	{
		speedDashValue = 0;
	}

	/// <summary>
	/// Stops the magnet item. The parameter is not used. An auto-gold loop keeps running.
	/// </summary>
	public virtual void MagnetDone(GameObject obj)
	{
		isMagnetPowerUp = false;
		GameManager.guiProgress.DeleteItemProgress((int)TIMER_TYPE.MAGNET, false);
	}
	
	public virtual void UndeadModeDone()
	{
		// An item shield outlives the undead window, and only a shield created by UndeadMode is
		// removed here.
		if (isShieldModeStart == false) isShieldMode = false;
        SendMessage("AlertOff", ALERT_TYPE.SHIELD, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Switches the main camera's burst view, and does nothing if the camera has no
	/// jsCameraControl.
	/// </summary>
	public virtual void SetCameraMode(bool isEnter)
	{
        jsCameraControl cameraControl = (jsCameraControl)Camera.main.GetComponent(typeof(jsCameraControl));
        if (cameraControl != null) cameraControl.setBurstCamera(isEnter);
	}
	
	/// <summary>
	/// Same as the one-argument overload, but passes timing and distance values through.
	/// </summary>
	public virtual void SetCameraMode(bool isEnter, float upTime, float downTime, float distance)
	{
        jsCameraControl cameraControl = (jsCameraControl)Camera.main.GetComponent(typeof(jsCameraControl));
		if (cameraControl != null) cameraControl.setBurstCamera(isEnter, upTime, downTime, distance);
	}
	
	/// <summary>
	/// Tells the object tagged POLICE to enter or leave its danger behaviour. Nothing happens if it
	/// is missing.
	/// </summary>
	public virtual void SetDangerMode(bool mode)
	{
		GameObject NPC = GameObject.FindWithTag("POLICE");
		if (NPC != null)
		{
			FollowMoveController FMC = (FollowMoveController)NPC.GetComponent(typeof(FollowMoveController));
			if (FMC != null) FMC.SetDangerMode(mode);
		}
	}
	
    /// <summary>
    /// Stops CAR and TRUCK_UP objects on the Burst layer within the given distance of the player.
    /// </summary>
    public virtual void StopMoveNPC(float distance)
    {
        Vector3 here = playerTransform.position;
        int burstLayer = LayerMask.NameToLayer("Burst");
        Collider[] npcColliders = Physics.OverlapSphere(here, distance, (1 << burstLayer));
        foreach (Collider objCollider in npcColliders)
        {
            if (objCollider.CompareTag("CAR") == true || objCollider.CompareTag("TRUCK_UP") == true) 
            {
                EnemyMoveController emc = (EnemyMoveController)objCollider.GetComponent(typeof(EnemyMoveController));
                if (emc != null) emc.SetMoveState(false);
            }
        }
    }
    
	/// <summary>
	/// Forwards the flag to the danger timer when one exists.
	/// </summary>
	public virtual void SetTimerPause(bool isPause)
	{
		if (dangerTimer != null) dangerTimer.setTimerState(isPause);
	}
	
	/// <summary>
	/// Creates a running CountdownTimer that calls the callback when it finishes. It returns null
	/// when no callback is given and optionally binds a magenta GUIText display.
	/// </summary>
	public virtual CountdownTimer SetTimer(ICallable callbackFunc, float powerupTime, GUIText displayText)
	{
		if (callbackFunc == null)
		{
			return null;
		}
        
		CountdownTimer result = new CountdownTimer();
		if (result != null)
		{
			result.setStartTime(powerupTime);
			result.setTimerDoneCallbackFunc(callbackFunc);
			result.setTimerState(true);
			
			if (displayText != null) 
			{
				result.setGUIText(displayText);
				displayText.material.color = Color.magenta;
			}
			
			return result;
		}
		return null;
	}
    
    /// <summary>
    /// Exceptions from the progress GUI are swallowed, so a missing GUI never stops a power-up from
    /// applying.
    /// </summary>
    public virtual void SetLinkProgressGUI(TIMER_TYPE id, float time, int count)
    {
        try 
        {
            GameManager.guiProgress.SetItemProgress((int)id, time, count);
        }
        catch (System.Exception)
        {
        }
    }
    
    /// <summary>
    /// Returns the base forward speed plus the active mode offset. It is 0 when there is no
    /// MoveController on this object.
    /// </summary>
    public virtual float GetCurrentSpeed()
    {
        MoveController moveController = (MoveController)GetComponent(typeof(MoveController));
        if (moveController == null) return 0;

        float currentSpeed = moveController.speedForward;
        currentSpeed += GetModeSpeed();

        return currentSpeed;
    }
	
    /// <summary>
    /// Combines the mode offsets. Burst replaces everything else. Otherwise a dash beats the
    /// booster, and danger is added on top. Example: booster 3, dash 5 and danger 2 all active give
    /// 5 + 2 = 7. With burst at 10, the total is 10.
    /// </summary>
    public virtual float GetModeSpeed()
    {
        float modeSpeedTotal = 0;

        if (BurstPowerControl.canBurstPower == true)
        {
            modeSpeedTotal += speedBurstValue;
        } 
        else
        {
            if (isSpeedUpMode == true && PowerDashControl.isPowerDashMode == false)
            {
                modeSpeedTotal += speedBoosterValue;
            }
            else if (PowerDashControl.isPowerDashMode == true && isSpeedUpMode == false)
            {
                modeSpeedTotal += speedDashValue;
            }
            else if (PowerDashControl.isPowerDashMode == true && isSpeedUpMode == true)
            {
                modeSpeedTotal += speedDashValue;
            }
            if (isDangerous == true)
            {
                modeSpeedTotal += speedDangerValue;
            }
        }

        return modeSpeedTotal;
    }
    
    public virtual float GetRecoverySpeed() 
    {
        return recoverySpeed;
    }
    
	public virtual int GetDestoryScore(GameObject obj)
    {
		EnemyMoveAndRotate enemyMoveScript = (EnemyMoveAndRotate)obj.GetComponent(typeof(EnemyMoveAndRotate));
		return (enemyMoveScript == null) ? 0 : enemyMoveScript.destroyScore;
	}
	
	/// <summary>
	/// Plays a sound through the AudioManager on the object tagged GameManager, and does nothing if
	/// that object is missing.
	/// </summary>
	public virtual void AudioPlayEffect(SOUND_EFFECT audioType, Vector3 position)
	{
		GameObject source = GameObject.FindWithTag("GameManager");
		if (source != null) ((AudioManager)source.GetComponent(typeof(AudioManager))).AudioPlayEffect(audioType, position);
	}
	
	/// <summary>
	/// isNow stops the siren at once, as on death. Otherwise the siren fades through a coroutine
	/// run on this component.
	/// </summary>
	public virtual void AudioStopSiren(bool isNow)
	{
		GameObject source = GameObject.FindWithTag("GameManager");
		if (source != null)
		{
			if (isNow) ((AudioManager)source.GetComponent(typeof(AudioManager))).StopSiren();
			else StartCoroutine(((AudioManager)source.GetComponent(typeof(AudioManager))).StopSirenDecrease());
		}
	}
	
    /// <summary>
    /// Spawns a one-shot effect parented to the player at a local offset. The added ObjectDestroy
    /// component handles its cleanup.
    /// </summary>
    public virtual void FXPlay(Transform fx_name, Vector3 position)
    {
        if (fx_name != null)
        {
            Transform FXClone = (Transform)Instantiate(fx_name, position, Quaternion.identity);
            if (FXClone != null)
            {
                FXClone.parent = playerTransform;
                // Reparenting keeps the world position, so the offset is set again as a local
                // position to make it relative to the player.
                FXClone.localPosition = position;
                FXClone.gameObject.AddComponent(typeof(ObjectDestroy));
            }
        }
    }
    
    /// <summary>
    /// Same as FXPlay, but rotated 90 degrees about x.
    /// </summary>
    public virtual void FXPlayCollision(Transform fx_name, Vector3 position)
    {
        if (fx_name != null)
        {
            Transform FXClone = (Transform)Instantiate(fx_name, position, Quaternion.Euler(90, 0, 0));
            if (FXClone != null)
            {
                FXClone.parent = playerTransform;
                FXClone.localPosition = position;
                FXClone.gameObject.AddComponent(typeof(ObjectDestroy));
            }
        }
    }
    
    public virtual void PlaySpeedUpFX(Transform instanceFX)
    {
        if (instanceFX != null)
        {
            // Makes sure repeated boosts never stack a second booster effect.
            if (createdSpeedupFX == null)		// 2 중첩 방지목적
            {
                createdSpeedupFX = (Transform)Instantiate(instanceFX, new Vector3(0, 0.722975f, -0.16506f), Quaternion.Euler(275, 0, 0));
                createdSpeedupFX.parent = playerTransform;
                createdSpeedupFX.localPosition = new Vector3(0, 0.722975f, -0.16506f);
            }
        }
    }
    
    public virtual void DestroySpeedUpFX()
    {
        if (createdSpeedupFX != null)
        {
            Destroy(createdSpeedupFX.gameObject);
            createdSpeedupFX = null;
        }
    }

    public virtual void CreatShieldFX(Transform instanceFX)
    {
        if (instanceFX != null)
        {
            if (createdShieldFX == null)
            {
                createdShieldFX = (Transform)Instantiate(instanceFX, Vector3.zero, Quaternion.identity);
                createdShieldFX.parent = playerTransform;
                createdShieldFX.localPosition = Vector3.zero;
            }
        }
    }
    
    public virtual void DestroyShieldFX()
    {
        if (createdShieldFX != null)
        {
            Destroy(createdShieldFX.gameObject);
            createdShieldFX = null;
        }
    }
    
    /// <summary>
    /// Called every Update, so the effect comes back whenever it is missing while the game is
    /// running.
    /// </summary>
    public virtual void PlayCommonFX()
    {
        if (fxCommon != null)
        {
            if (createdCommonFX == null)
            {
                createdCommonFX = (Transform)Instantiate(fxCommon, new Vector3(0, 1, 3), Quaternion.Euler(270, 0, 0));
                createdCommonFX.parent = playerTransform;
                createdCommonFX.localPosition = new Vector3(0, 1, 3);
            }
        }
    }
    
    /// <summary>
    /// Same one-shot spawning as FXPlay. It is used for the safe-zone and helmet-save effects.
    /// </summary>
    public virtual void PlayFX(Transform fxName, Vector3 position)
    {
        if (fxName != null)
        {
            Transform FXClone = (Transform)Instantiate(fxName, position, Quaternion.identity);
            if (FXClone != null)
            {
                FXClone.parent = playerTransform;
                FXClone.localPosition = position;
                FXClone.gameObject.AddComponent(typeof(ObjectDestroy));
            }
        }
    }
    
    public virtual void DestroyCommonFX()
    {
        if (createdCommonFX != null)
        {
            Destroy(createdCommonFX.gameObject);
            createdCommonFX = null;
        }
    }
    
    /// <summary>
    /// Derives the danger duration from the selected moto. Example: a stored 50 gives 5 seconds,
    /// and a dangerTimeBonus of 0.2 shortens that to 4 seconds. With no moto selected, the
    /// inspector value stays.
    /// </summary>
    public virtual void SetMotoInfo()
    {
        if (ComData.selectedMoto == null) return;
        
        MotoInfo currentMoto = ComData.selectedMoto;
        dangerKeepupTime = currentMoto.dangerKeepupTime / 10f;
        if (GameManager.motoSkillValue != null) dangerKeepupTime = dangerKeepupTime - (dangerKeepupTime * GameManager.motoSkillValue.dangerTimeBonus);
    }
    
    /// <summary>
    /// Adds the object's destroyScore to the running total and shows it as a floating label.
    /// </summary>
    public virtual void DisplayDestroyScore(GameObject obj)
    {
        int score = GetDestoryScore(obj);	// 오브젝트 점수
        ComData.destroyScore += score;		// 누적 디스트로이 점수
        DisplayDestroyScore(obj.transform.position, score);
    }
    
    /// <summary>
    /// Places a copy of dashCountUI over a world point. The screen point is scaled by 1280 /
    /// pixelHeight, shifted so that the screen centre is the origin, and raised 50 units.
    /// </summary>
    public virtual void DisplayDestroyScore(Vector3 targetPosition, int destroyScore)
    {
        Camera camera = Camera.main;
        if (camera == null || dashCountUI == null) return;
            
        Vector3 objectPos = camera.WorldToScreenPoint(targetPosition);
        float correctValue = 1280 / camera.pixelHeight;
        
        Vector3 resolution_half = new Vector3(camera.pixelWidth * correctValue, 1280, 0);
        Vector3 tempPosition = new Vector3(objectPos.x * correctValue, objectPos.y * correctValue, 0);
        Vector3 relativePosition = new Vector3(tempPosition.x - resolution_half.x / 2, tempPosition.y - 640, 0);
       
        if (dashCountUI != null)
        {
            Transform parentInfo = dashCountUI.transform.parent;
            if (parentInfo != null)
            {
                // The clone is added under the template's parent so that it shares the same UI
                // coordinate space.
                GameObject createdDashCountUI = NGUITools.AddChild(parentInfo.gameObject, dashCountUI);
                if (createdDashCountUI != null)
                {
                    createdDashCountUI.transform.localPosition = relativePosition + new Vector3(0, 50, 0);
                    createdDashCountUI.transform.localScale = dashCountUI.transform.localScale;
                    createdDashCountUI.SetActive(true);
                    
                    UILabel uiLabel = (UILabel)createdDashCountUI.GetComponent(typeof(UILabel));
                    if (uiLabel != null) uiLabel.text = "+" + destroyScore;
                }
            }
        }
    }
    
    /// <summary>
    /// Rolls once for a helmet save. A moto with the CRASH_AVOID skill uses helmetBonus as the
    /// chance: 0.3 gives temp 30, and a roll of 1 to 100 at or below 30 succeeds. The test flag
    /// alone uses 50.
    /// </summary>
    public virtual void SetHelmetEffectBonus()
    {
        MotoInfo currentMoto = ComData.selectedMoto;
        bool isHelmet = false;
        if (currentMoto != null) if (currentMoto.motoSkillType1 == MotoSkillType.CRASH_AVOID || currentMoto.motoSkillType2 == MotoSkillType.CRASH_AVOID) isHelmet = true;
        
        if (canHelmetEffectTest || isHelmet)
        {
            int temp = 50;
            if (isHelmet) temp = (int)(100 * GameManager.motoSkillValue.helmetBonus);
            // The upper bound of the int Range is exclusive, so 101 yields a roll from 1 to 100
            // inclusive.
            int rnd = Random.Range(1, 100+1);
            if (rnd <= temp) isHelmetEffect = true;
        }
    }
    
    /// <summary>
    /// Layer mask covering the Coin, Item, Burst and Strike layers, used when the safe zone is
    /// cleared.
    /// </summary>
    public virtual int GetSafeZoneLayer()
    {
        int coinLayer = LayerMask.NameToLayer("Coin");
        int itemLayer = LayerMask.NameToLayer("Item");
        int burstLayer = LayerMask.NameToLayer("Burst");
        int strikeLayer = LayerMask.NameToLayer("Strike");
        
        int coinLayerBit = (1 << coinLayer);
        int itemLayerBit = (1 << itemLayer);
        int burstLayerBit = (1 << burstLayer);
        int strikeLayerBit = (1 << strikeLayer);
        
        return coinLayerBit | itemLayerBit | burstLayerBit | strikeLayerBit;
    }
    
    /// <summary>
    /// Destroys every CAR-tagged collider within the given distance of the position. All layers are
    /// queried.
    /// </summary>
    public virtual void SetSafeRange(Vector3 position, float distance)
    {
        // NOTE : distance 값만큼 중심점에 객체 생성 방지
        Collider[] targetObjects = Physics.OverlapSphere(position, distance);
        foreach (Collider objCollider in targetObjects)
        {
            Vector3 resultPos = objCollider.transform.position;
            float gap = Vector3.Distance(position, resultPos);
            bool isOver = (resultPos.z <= position.z ? false : true);
            
            if (objCollider.CompareTag("CAR")) Destroy(objCollider.gameObject);
        }
    }
    
    /// <summary>
    /// Destroys every object on the safe-zone layers within the given distance of the player.
    /// </summary>
    public virtual void DestroySafeZoneObject(float distance)
    {
        Vector3 position = playerTransform.position;
        int layerMask = GetSafeZoneLayer();
        Collider[] stageObjects = Physics.OverlapSphere(position, distance, layerMask);
        
        foreach (Collider objCollider in stageObjects) Destroy(objCollider.gameObject);
    }
    
    /// <summary>
    /// Empty names are ignored, and a mission manager with no matching method is tolerated.
    /// </summary>
    public virtual void SendMessageToMission(string funcName)
    {
        if (string.IsNullOrEmpty(funcName)) return;
        if (missionManager != null) missionManager.SendMessage( funcName, SendMessageOptions.DontRequireReceiver );
    }
    
    public virtual void SendMessageToMission(string funcName, int val)
    {
        if (string.IsNullOrEmpty(funcName)) return;
        if (missionManager != null) missionManager.SendMessage( funcName, val, SendMessageOptions.DontRequireReceiver );
    }
	
    /// <summary>
    /// Applies a collected item by its tag and reports it to the mission manager. Unknown tags do
    /// nothing. WING is passed on as a JumpPowerUp message to components on this same object.
    /// </summary>
    public virtual void ProcessPowerUp(GameObject targetObject)
    {
        string tagName = targetObject.tag;
        switch (tagName)
        {
            case "COIN_X2":
            SendMessageToMission("MissionGetGold2X");
            SendMessageToMission("MissionGetRunScore", itemSettingInfo.doubleGoldInfo.itemScore);
            DoubleCoinPowerUp(0);
            break;
            case "MAGNET":
            SendMessageToMission("MissionGetMagnet");
            SendMessageToMission("MissionGetRunScore", itemSettingInfo.magnetInfo.itemScore);
            MagnetPowerUp(0);
            break;
            case "SCORE_X2":
            SendMessageToMission("MissionGetScore2X");
            SendMessageToMission("MissionGetRunScore", itemSettingInfo.doubleScoreInfo.itemScore);
            DoubleScorePowerUp(0);
            break;
            case "SHIELD":
            SendMessageToMission("MissionGetShield");
            SendMessageToMission("MissionGetRunScore", itemSettingInfo.shieldItemInfo.itemScore);
            ShieldPowerUp(0);
            break;
            case "WING":
            SendMessageToMission("MissionGetWing");
            SendMessageToMission("MissionGetRunScore", itemSettingInfo.powerJumpItemInfo.itemScore);
            this.SendMessage("JumpPowerUp", 0f, SendMessageOptions.DontRequireReceiver);
            break;
        }
    }

    /// <summary>
    /// Reports a coin pickup to the missions: its score, the current coin value, and the
    /// gold-related mission message.
    /// </summary>
    public virtual void GoldMission(int score)
    {
        SendMessageToMission("MissionGetRunScore", score);
        SendMessageToMission("MissionGetGold", GameManager.currentCoinCount);
        SendMessageToMission("MissionRunWithoutGold");
    }

    public virtual void Main(){ }

    /// <summary>
    /// Adapts a plain Action to the ICallable interface that CountdownTimer accepts. Call ignores
    /// its arguments and always returns null.
    /// </summary>
    private sealed class TimerCallback : ICallable
    {
        private readonly System.Action action;

        public TimerCallback(System.Action action)
        {
            this.action = action;
        }

        public object Call(object[] args)
        {
            action();
            return null;
        }
    }
}
