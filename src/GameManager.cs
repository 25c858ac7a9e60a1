/*
 * Runs one play session of a riding game as a scene-level MonoBehaviour. Awake resets the shared
 * ComData result counters, rebuilds the skill values and spawns the chosen vehicle and rider under
 * gamePlayer. Start applies the multipliers, shows the item buttons and schedules the periodic HUD
 * refreshes. Update drives a small state machine held in the static state field: while RUNNING it
 * samples the frame rate, and while DEAD (a value this class never assigns) it waits, then either
 * offers the relay item or loads the UIMain scene. Pause, theme skip, lucky key and relay handlers
 * are entered from UI or SendMessage calls and change Time.timeScale, state and ComData counters.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
//================================================================
// GameManager class
public class GameManager : MonoBehaviour
{
    #region A
    /// <summary>
    /// Session state shared with other scripts. Being static, it keeps its last value across scene
    /// loads, so the IDLE initializer only applies on first use. That is why Start sets RUNNING
    /// again.
    /// </summary>
    [System.NonSerialized]
    public static STATE state = STATE.IDLE;	
	public bool m_CanTestMode = false;
	
    /// <summary>
    /// When true, the theme skip button appears even with no item, and ThemeSkip leaves the item
    /// count untouched.
    /// </summary>
    public bool canThemeSkipTest = false;
	/// <summary>
	/// When true, the lucky key button appears even with no item, and LuckyKey skips
	/// SubtractItemCount.
	/// </summary>
	public bool canLuckyKeyTest = false;
    //
    public bool m_CanPause = true;
	/// <summary>
	/// Gates ShowPlayerInfoUI, so the skill-name banner is shown only when this is true.
	/// </summary>
	public bool m_CanShowPlayerInfoUI = true;
    //
    public GameObject gamePlayer;
    public GameObject missionManager;
    public float destroyMapPosition = 20.0f;
    /// <summary>
    /// Set in Awake to true only on Android or iPhone players.
    /// </summary>
    [System.NonSerialized]
	public static bool m_SmartPlatform;

    /// <summary>
    /// Multiplies speed-up field scores in SetSpeedUpFieldScore. Power-ups overwrite it, and it is
    /// restored from m_OriginalScoreMultiplier.
    /// </summary>
    [System.NonSerialized]
    public static int currentScoreMultiplier = 1;
    /// <summary>
    /// Baseline score multiplier. InitMultiplierValue doubles it in place when the vehicle has the
    /// double score bonus, so an inspector value of 1 becomes 2.
    /// </summary>
    public int m_OriginalScoreMultiplier = 1; 

    /// <summary>
    /// Coins added per pickup when CollectedCoin receives a coin value of 1 or less.
    /// </summary>
    [System.NonSerialized]
    public static int currentCoinCount = 1;
    public int m_OriginalCoinCount = 1; 

    /// <summary>
    /// Zeroed in Awake and given its real value by InitMultiplierValue during Start.
    /// </summary>
    [System.NonSerialized]
    public static int currentExpMultiplier = 0;
    public int m_DefaultDriveExpMultiplier = 1;

    /// <summary>
    /// Recreated in every Awake and filled by SetCharSkillValue, so bonuses from an earlier session
    /// are not carried over in this static.
    /// </summary>
    [System.NonSerialized]
    public static CharSkillValue charSkillValue;
    [System.NonSerialized]
    public static MotoSkillValue motoSkillValue;

    /// <summary>
    /// Located by SetProgressGUIController. It is then used by DoubleScoreDone, DoubleCoinDone,
    /// RelayPlaySkill, SetLinkProgressGUI and DisplayProgressView to show item icons and timers.
    /// </summary>
    [System.NonSerialized]
    public static ProgressController guiProgress = null;

    // Debug UI
    public bool m_DebugMode = true;
    public bool m_ShowSpeed = true;
    public bool m_ShowFrame = true;
    public bool m_ShowMapName = true;
    public bool m_ShowBursPowerPoint = true;
    public bool m_ShowExpPoint = true;
    public bool m_ShowDestroyScore = true;

    // Common UI
    public UILabel labelScore;
    public UILabel labelCoin;
    public UILabel labelDistance;

    // Pause UI 
    public GameObject pauseUI;
    public GameObject resumeUI;
    public UILabel labelResumeCountdown;
    /// <summary>
    /// Number of one-second real-time countdown steps ResumeGame shows before play continues.
    /// </summary>
    public int resumeTime = 3;

    // ScoreState UI 
    public float scoreStateUITime = 2.0f;
    public GameObject scoreStateUI;
    public UILabel labelScoreStateTitle;
    public UILabel labelScoreStateScore;

    // PowerUp UI
    public float powerUpStateUITime = 3.0f;
    public GameObject powerUpStateUI;
    public UILabel labelCharPowerUp_01;
    public UILabel labelCharPowerUp_02;
    public UILabel labelMotoPowerUp_01;
    public UILabel labelMotoPowerUp_02;

    // Speed Up message
    public GameObject speedupUI;

    // CoinCount UI
    public float coinCountUIDisplayTime = 1.0f;
    
    // Facebook UI
    public GameObject facebookUI;
    public UILabel fb_FriendName;
    public UILabel fb_Ranking;
    public UILabel fb_Score;
    public UITexture fb_Picture;
    
    // Change Animator Control
    public MotoType defaultAnimationType = MotoType.SCOOTER;

    // Theme Skip
    public GameObject themeSkipUI;
    public UILabel themeSkipItemCount;
    /// <summary>
    /// Duration handed to the theme skip ProgressCircle.
    /// </summary>
    public float themeSkipUIDisplayTime = 5;
    /// <summary>
    /// Seconds of upward lift in DoThemeSkip. At themeSkipMoveSpeed 30 and 0.5 s, the player rises
    /// about 15 units.
    /// </summary>
    public float themeSkipReadyTime = 0.5f;
    public float themeSkipMoveSpeed = 30;
    public SoundClip audioThemeSkip = new SoundClip();
    public Transform fxThemeSkip;
    /// <summary>
    /// True from ThemeSkip until DoThemeSkip finishes the lift.
    /// </summary>
    private bool isThemeSkip = false;
    /// <summary>
    /// Lift time accumulated by DoThemeSkip. It is reset to 0 at the end so the next skip starts
    /// from zero.
    /// </summary>
    private float themeSkipStartTime;

    // Relay Player
    public GameObject relayPlayUI;
    public float relayUIDisplayTime = 5;    
    /// <summary>
    /// Height the player is moved to when the relay rider takes over.
    /// </summary>
    public float startRelayPositionY = 10;
    public SoundClip audioRelay = new SoundClip();
    public Transform fxRelay;

    // Item Safe Zone
    public float safeZoneDistance = 100;
    /// <summary>
    /// Set once RelayPlayWait has initialised the relay countdown. Until then, Update records
    /// relayStartTime every frame.
    /// </summary>
    private bool isRelayStart = false;
    /// <summary>
    /// Set in Start when a relay character and relay item exist. Cleared by RelayPlaySkill, so a
    /// second death goes straight to EndGame.
    /// </summary>
    private bool isRelayItem = false;
    /// <summary>
    /// Whole seconds of realtimeSinceStartup, taken when the relay countdown begins.
    /// </summary>
    private int relayStartTime;

    // Lucky Key
    public GameObject luckyKeyUI;
    public UILabel luckyKeyItemCount;
    public float luckyKeyUIDisplayTime = 5.0f;
    public SoundClip audioLuckyKey = new SoundClip();
    public Transform fxLuckyKey;
    
    // Debug Informations
    public GameObject debugInfoUI;
    public UILabel labelSpeed;
    public UILabel labelFrame;
    public UILabel labelMapName;
    public UILabel labelBurstPoint;
    public UILabel labelDriveExpValue;
    public UILabel labelDestroyScore;

    // PRIVATES
    private bool isPause = false;
    private bool isBoosterPowerUp = false;
    private float moveInterval = 0;
    private Vector3 lastPosition;
    private float magnetDistance = 0;
    private float coinDestroyDistance = 0;
    private bool isSuperMagnetPowerUp = false;
    private float superMagnetDistance = 0;
    private float itemDestroyDistance = 0;
    private float burstPointInterval = 0;
    private Transform playerTransform;
    private GameObject selectedMoto;
    private GameObject selectedCharObject;
    private GameObject selectedRelayCharObject;
    /// <summary>
    /// Rider rotation captured in Awake and applied to the relay rider, so the replacement sits
    /// like the original.
    /// </summary>
    private Quaternion selectedCharRotation;
    private PlayerController playerController;
    /// <summary>
    /// Accumulates frame time so the frame rate is sampled every 0.2 s instead of every frame.
    /// </summary>
    private float FrameCountTime = 0;
    private int lastFPS = 0;
    private bool isEnableInfoState;
    /// <summary>
    /// realtimeSinceStartup ignores timeScale, so paused time is included in ComData.playedTime.
    /// </summary>
    private float startPlayTime;
    /// <summary>
    /// Set by WaitTime or DeadEnd. While DEAD, Update does nothing further until it is true.
    /// </summary>
    private bool isWaitingEnd = false;
    /// <summary>
    /// Ensures only one WaitTime coroutine is started per death. RelayPlaySkill clears it for the
    /// next death.
    /// </summary>
    private bool isWaitTimerStart = false;
    private int playCharID = 0;
    private	int playMotoID = 0;
    private FBManager fbManager;
    [System.NonSerialized]
	public static string mapName;
    [System.NonSerialized]
    public static string[] charAniPath = 
    {
        "Ani/m1000",
        "Ani/m2000",
        "Ani/m3000",
        "Ani/m4000",
        "Ani/m5000",
    };
    #endregion 

    #region B
    /// <summary>
    /// Order matters here. SetPlayerInfo must run before the rotation capture below, because it
    /// sets selectedCharObject. InitResult must also clear the counters before Start begins a new
    /// run.
    /// </summary>
    public void Awake()
    {
		// Unloading unused level and GC profile clean up.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

        // Mobile detection covers only Android and iPhone players; every other platform gives
        // false.
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            m_SmartPlatform = true;
        else
            m_SmartPlatform = false;

        charSkillValue = new CharSkillValue();
        motoSkillValue = new MotoSkillValue();
       
		// With no menu selection, the scene's CHARACTER-tagged object gets the default animation
		// set. SetPlayerInfo then returns early for the same reason.
		if(ComData.selectedCharacter == null || ComData.selectedMoto == null)
			SetDefaultAnimation();
		
		SetPlayerInfo();

        InitResult();
        SetCharSkillValue();
        SetMotoSkillValue();
        SetProgressGUIController();

        // Cleared here; InitMultiplierValue in Start assigns the value actually used.
        currentExpMultiplier = 0;

        // Falls back to the scene's CHARACTER-tagged object when no rider was spawned. If neither
        // exists, the rotation stays at its default.
        if(selectedCharObject != null)
			selectedCharRotation = selectedCharObject.transform.localRotation;
		else
		{
			GameObject temp = GameObject.FindWithTag("CHARACTER");
			if(temp != null)
				selectedCharRotation = temp.transform.localRotation;
		}
		
		// Registers this object with FBController as its target.
		FBController.Instance.setTarget(this.gameObject);
    }
    
    /// <summary>
    /// Doubles the stored originals in place, so every call doubles them again. Start calls it once
    /// per session. Example: m_OriginalCoinCount 1 with isDoubleGoldBonus gives currentCoinCount 2.
    /// </summary>
    public void InitMultiplierValue()
    {
        // Without vehicle skills, the current multipliers keep their earlier values and
        // currentExpMultiplier stays at the 0 set in Awake.
        if(motoSkillValue == null)
            return;
        
        // Set init score multiplier
        if(motoSkillValue.isDoubleScoreBonus)
        {
            m_OriginalScoreMultiplier = m_OriginalScoreMultiplier * 2; 
        }
        
        currentScoreMultiplier = m_OriginalScoreMultiplier;
                
        // Set init coin multiplier
        if(motoSkillValue.isDoubleGoldBonus)
        {
            m_OriginalCoinCount = m_OriginalCoinCount * 2; 
        }
        
        currentCoinCount = m_OriginalCoinCount;
        
        // Set init exp multiplier
        if(motoSkillValue.isDoubleExpBonus)
        {
            m_DefaultDriveExpMultiplier = m_DefaultDriveExpMultiplier * 2;
        }
        
        currentExpMultiplier = m_DefaultDriveExpMultiplier;
    }

    // Use this for initialization
    public void Start()
    {
        // Requires gamePlayer to be assigned, because later handlers use playerTransform and
        // playerController without further checks.
        playerTransform = gamePlayer.transform;
        playerController = (PlayerController)gamePlayer.GetComponent(typeof(PlayerController));

        InitMultiplierValue();

        // The static state may still hold DEAD or PAUSE from the previous session, so it is forced
        // to RUNNING here.
        state = STATE.RUNNING;
        startPlayTime = Time.realtimeSinceStartup;
        ComData.drivedDistance = 0;
        isWaitingEnd = false;
        isWaitTimerStart = false;

        // Display Progress GUI view
        DisplayProgressView();

        // Check Theme Skip Item
        CheckThemeSkipItem();

        // Check Lucky Key Item ( Random Items)
        CheckLuckyKeyItem();

        // Check Relay Play Item
        if (ComData.relayCharacter != null && IsItemUse(ItemSkillType.RELAY_PLAY))
        {
            isRelayItem = true;
        }

        // selectedMoto is null if SetPlayerInfo returned early. DontRequireReceiver keeps a
        // missing handler from raising an error.
        gamePlayer.SendMessage("SetPlayerMetrials", selectedMoto, SendMessageOptions.DontRequireReceiver);
        gamePlayer.SendMessage("SetAnimationController", selectedMoto, SendMessageOptions.DontRequireReceiver);

        // Invoke timers run on scaled time, so these HUD refreshes stop while timeScale is 0.
        // Start's own delayed calls run on a later frame.
        InvokeRepeating("GameInfoData", 0.1f, 0.2f);
        Invoke("DisplayPlayerInfo", 0.01f);
        Invoke("DoCheckFacebook", 0.01f);

        if (m_DebugMode == true)
            InvokeRepeating("DebugInfoUpdate", 0.5f, 1);
    }

    // Update is called once per frame
    public void Update()
    {
        #region Pause Game
        // On Android the back button also reports as Escape, so it toggles pause too.
        if (Input.GetKeyDown(KeyCode.Escape))
            CancelGame();
        #endregion

        #region Game State
        if (state == STATE.DEAD)
        {
            // Recomputed every frame while DEAD and rounded to whole seconds; for example, 62.6 s
            // becomes 63.
            ComData.playedTime = (int)Mathf.Round((Time.realtimeSinceStartup - startPlayTime));

            // Freeze player y axis position rigidbody
            gamePlayer.rigidbody.constraints = gamePlayer.rigidbody.constraints | RigidbodyConstraints.FreezePositionY;

            // The 1.5 s wait uses WaitForSeconds, so it only advances while timeScale is above 0.
            if (isWaitTimerStart == false)
            {
                StartCoroutine(WaitTime(1.5f));
                isWaitTimerStart = true;
            }

            if (isWaitingEnd == false)
                return;

            // On the first waiting frame the start second is recorded and RelayPlayWait sets up
            // the countdown. Later frames only advance the progress bar until a relay handler
            // changes state.
            if (isRelayItem)
            {
                if (isRelayStart == false)
                    relayStartTime = (int)Time.realtimeSinceStartup;

                RelayPlayWait();
            }
            else
            {
                // Stops GameInfoData, DebugInfoUpdate and any pending Invoke before the menu scene
                // loads.
                CancelInvoke();
                EndGame();
            }
        }
        else if (state == STATE.RUNNING)
        {
            lastPosition = playerTransform.position;

            // Calculate frame count
            FrameCountTime += Time.deltaTime;
            // Samples a single frame, not an average. A deltaTime of 0.016 s gives 1 / 0.016 =
            // 62.5, truncated to 62.
            if (FrameCountTime >= 0.2f)
            {
                lastFPS = (int)(1 / Time.deltaTime);
                FrameCountTime = 0;
            }
        }
        #endregion
    }

    /// <summary>
    /// Copies ComData counters into the HUD every 0.2 s. Each label is optional.
    /// </summary>
    public void GameInfoData()
    {
        if (labelScore != null)
            labelScore.text = ComData.drivedScore.ToString();

        if (labelDistance != null)
            labelDistance.text = ComData.drivedDistance.ToString();

        if (labelCoin != null)
            labelCoin.text = ComData.coinCount.ToString();
    }

    /// <summary>
    /// Turns the debug panel on at the first call, then refreshes each label only if its flag is on
    /// and the label is assigned.
    /// </summary>
    public void DebugInfoUpdate()
    {
        if (m_DebugMode == true)
        {
            if (debugInfoUI != null && debugInfoUI.activeSelf == false)
                debugInfoUI.SetActive(true);
            
            if (m_ShowSpeed == true && labelSpeed != null)
            {
                float currentSpeed = GetCurrentSpeed();
                labelSpeed.text = "Speed: " + currentSpeed.ToString();
            }

            if (m_ShowFrame == true && labelFrame != null)
                labelFrame.text = "Frame: " + lastFPS.ToString();

            if (m_ShowMapName == true && labelMapName != null)
				labelMapName.text = mapName;

            if (m_ShowBursPowerPoint == true && labelBurstPoint != null)
                labelBurstPoint.text = "Burst: " + BurstPowerControl.burstPowerPointScore.ToString();

            if (m_ShowExpPoint == true && labelDriveExpValue != null)
                labelDriveExpValue.text = "Exp: " + ComData.driveExpValue.ToString();

            if (m_ShowDestroyScore == true && labelDestroyScore != null)
                labelDestroyScore.text = "Destroy : " + ComData.destroyScore.ToString();
        }
    }

    /// <summary>
    /// Same one-frame estimate Update uses: the reciprocal of deltaTime, truncated.
    /// </summary>
    public void FrameCount()
    {
        lastFPS = (int)(1 / Time.deltaTime);
    }
    
    /// <summary>
    /// A wrapper so Invoke, which takes a method name with no arguments, can start the coroutine
    /// with the current selection.
    /// </summary>
    public void DisplayPlayerInfo()
    {
        StartCoroutine(ShowPlayerInfoUI(ComData.selectedCharacter, ComData.selectedMoto));
    }

    /// <summary>
    /// Looks up MoveController on every call and returns 0 when the player has none.
    /// </summary>
    public float GetCurrentSpeed()
    {
        MoveController moveController = (MoveController)gamePlayer.GetComponent(typeof(MoveController));
        float currentSpeed = 0;

        if (moveController != null)
            currentSpeed = moveController.GetCurrentSpeed();

        return currentSpeed;
    }

    /// <summary>
    /// timeScale is global and outlives the scene, so it is restored before loading UIMain.
    /// ComData.isEndGame stays set for whatever reads it after the load.
    /// </summary>
    public void EndGame()
    {
        Time.timeScale = 1;
        isWaitingEnd = false;
        ComData.isEndGame = true;

        Application.LoadLevel("UIMain");
    }

    /// <summary>
    /// Lets another script end the post-death wait at once, without the 1.5 s WaitTime.
    /// </summary>
    public void DeadEnd()
    {
        isWaitingEnd = true;
    }

    /// <summary>
    /// The score is added unscaled. A coin value above 1 is added as is; otherwise currentCoinCount
    /// is used. For example, coin 1 with a doubled count of 2 adds 2, while coin 5 adds 5 even when
    /// doubling is active.
    /// </summary>
    public void CollectedCoin(int score, int coin)
    {
        int coinCount = 0;
        
        ComData.drivedScore = ComData.drivedScore + score;
        if (coin > 1)
        {
            ComData.coinCount = ComData.coinCount + coin;
            coinCount = coin;
        }
        else
        {
            ComData.coinCount = ComData.coinCount + currentCoinCount;
            coinCount = currentCoinCount;
        }

        // Mission scripts receive the raw score and the coins actually credited.
        playerController.SendMessageToMission("MissionGetRunScore", score);
        playerController.SendMessageToMission("MissionGetGold", coinCount);
        gamePlayer.SendMessage("SendMessageToMission", "MissionRunWithoutGold", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Overwrites rather than multiplies, so with overlapping power-ups the last call wins.
    /// </summary>
    public void SetScoreMultiplier(int multiplier)
    {
        currentScoreMultiplier = multiplier;
    }

    public void ResetScoreMultiplier()
    {
        currentScoreMultiplier = m_OriginalScoreMultiplier;
    }

    /// <summary>
    /// The score is scaled by the current multiplier, but the popup shows the raw value; 100 at x2
    /// adds 200 and displays 100.
    /// </summary>
    public void SetSpeedUpFieldScore(int score)
    {
        ComData.drivedScore = ComData.drivedScore + (score * currentScoreMultiplier);
        StartCoroutine(ShowScoreState(score));

        playerController.SendMessageToMission("MissionGetRunScore", (score * currentScoreMultiplier));
    }

    /// <summary>
    /// Timer callback for the end of double score. It restores the baseline and removes the
    /// SCORE_X2 icon.
    /// </summary>
    public void DoubleScoreDone()
    {
        currentScoreMultiplier = m_OriginalScoreMultiplier;
        guiProgress.DeleteItemProgress((int)TIMER_TYPE.SCORE_X2, false);
    }

    /// <summary>
    /// Timer callback for the end of double coins. It restores the baseline coin count and removes
    /// the GOLD_X2 icon.
    /// </summary>
    public void DoubleCoinDone()
    {
        currentCoinCount = m_OriginalCoinCount;
        guiProgress.DeleteItemProgress((int)TIMER_TYPE.GOLD_X2, false);
    }

    /// <summary>
    /// Builds a CountdownTimer that is already running, with the given duration and callback. If a
    /// GUIText is supplied, it is bound to the timer and tinted magenta.
    /// </summary>
    public CountdownTimer SetTimer(Boo.Lang.ICallable callbackFunc, float powerupTime, GUIText displayText)
    {        
        CountdownTimer _countdownTimer = new CountdownTimer();

        if (_countdownTimer == null)
        {
            return null;
        }
        else
        {
            _countdownTimer.setStartTime(powerupTime);
            _countdownTimer.setTimerDoneCallbackFunc(callbackFunc);
            _countdownTimer.setTimerState(true);

            if (displayText != null)
            {
                _countdownTimer.setGUIText(displayText);
                displayText.material.color = Color.magenta;
            }

            return _countdownTimer;
        }
    }
    
    // Pause UI script
    public void CancelGame()
    {
        if (pauseUI != null && pauseUI.activeSelf == true)
            StartCoroutine(ResumeGame());
        else
            PauseGame();
    }

    /// <summary>
    /// A timeScale of 0 freezes physics, WaitForSeconds and Invoke timers. Pausing is refused once
    /// the player is DEAD.
    /// </summary>
    public void PauseGame()
    {
        if (m_CanPause == true && pauseUI != null && isPause == false &&  state != STATE.DEAD)
        {
            pauseUI.SetActive(true);
            Time.timeScale = 0;
            isPause = true;

            if (state != STATE.DEAD) 
                state = STATE.PAUSE;
        }
    }

    /// <summary>
    /// The countdown waits on real time because timeScale is still 0. state stays WAIT until the
    /// end, so with resumeTime 3 the label shows 3, 2, 1 over about three seconds before RUNNING
    /// returns.
    /// </summary>
    public IEnumerator ResumeGame()
    {
        if (m_CanPause == true && pauseUI != null && isPause == true)
        {
            pauseUI.SetActive(false);

            if (resumeUI != null)
                resumeUI.SetActive(true);

            int countDown = resumeTime;
            while (countDown > 0)
            {
                if (state != STATE.DEAD)
                    state = STATE.WAIT;

                if (labelResumeCountdown != null)
                    labelResumeCountdown.text = countDown.ToString();

                yield return StartCoroutine(WaitRealTime(1));
                countDown--;
            }

            if (resumeUI != null)
                resumeUI.SetActive(false);

            Time.timeScale = 1;
            isPause = false;

            if (state != STATE.DEAD)
                state = STATE.RUNNING;
        }
    } 

    /// <summary>
    /// Reloads the current scene. Without resetting the global timeScale, the reloaded scene would
    /// start frozen.
    /// </summary>
    public void NewGame()
    {
        pauseUI.SetActive(false);
        Application.LoadLevel(Application.loadedLevelName);
        Time.timeScale = 1;
    } 

    /// <summary>
    /// Loads UIMain rather than the current scene, also restoring timeScale.
    /// </summary>
    public void Restart()
    {
        pauseUI.SetActive(false);
        Application.LoadLevel("UIMain");
        Time.timeScale = 1;
    }

    // Theme Skip Item script
    public void CheckThemeSkipItem()
    {
        int itemCount = GetItemCount(ItemSkillType.SKIP_THEME);

        if (itemCount > 0 || canThemeSkipTest)
        {
            if (themeSkipUI != null && themeSkipUI.activeSelf == false)
            {
                themeSkipUI.SetActive(true);

                ProgressCircle progressCircle = (ProgressCircle)themeSkipUI.GetComponent(typeof(ProgressCircle));
                if (progressCircle == null)
                    return;

                progressCircle.Init(true, false);
                progressCircle.durationTime = themeSkipUIDisplayTime;
                progressCircle.isIncrease = false;
                progressCircle.isActive = true;

                if (themeSkipItemCount != null)
                    themeSkipItemCount.text = itemCount.ToString();
            }
        }
    }

    /// <summary>
    /// Every SKIP_THEME entry with a count above 0 is processed; its count drops by one unless
    /// testing. Distance and score are set, not added, from skillValue1 and skillValue2, so the
    /// last such entry decides them.
    /// </summary>
    public void ThemeSkip()
    {
        ThemeSkipDone();
        isThemeSkip = true;

        if (ComData.itemInfo != null)
        {
            for (int index = 0; index < ComData.itemInfo.Length; index++)
            {
                if (ComData.itemInfo[index] != null && ComData.itemInfo[index].itemSkillType == ItemSkillType.SKIP_THEME
                    && ComData.itemInfo[index].count > 0)
                {
                    if (canThemeSkipTest == false)
                        ComData.itemInfo[index].SubtractCount();

                    ComData.drivedDistance = ComData.itemInfo[index].skillValue1;
                    ComData.drivedScore = ComData.itemInfo[index].skillValue2;
                }
            }
        }

        // The lift starts on a later frame through ApplyThemeSkip.
        Invoke("ApplyThemeSkip", 0.01f);
    }

    public void ThemeSkipDone()
    {
        if (themeSkipUI != null && themeSkipUI.activeSelf)
            themeSkipUI.SetActive(false);
    }
    
    public void ApplyThemeSkip()
    {
        StartCoroutine(DoThemeSkip());
    }

    /// <summary>
    /// The body is made kinematic so physics does not fight the manual upward move. The loop
    /// advances by scaled deltaTime, so it stalls while paused.
    /// </summary>
    public IEnumerator DoThemeSkip()
    {
        gamePlayer.rigidbody.isKinematic = true;
        MoveController.PlayAnimation(ANI_STATE.BURST);
        PlayFX(fxThemeSkip, Vector3.zero);

        while (themeSkipStartTime < themeSkipReadyTime)
        {
            themeSkipStartTime += Time.deltaTime;
            gamePlayer.transform.localPosition += new Vector3(0, (themeSkipMoveSpeed * Time.deltaTime), 0);

            yield return null;
        }

        // Restores physics and resets the accumulator before moving the player into the new theme.
        isThemeSkip = false;
        gamePlayer.rigidbody.isKinematic = false;
        themeSkipStartTime = 0;

        ChangeTheme();
    }

    /// <summary>
    /// Both calls fetch themeController from this object. The player keeps its height and is sent
    /// to x 0 and the new theme's start offset on z. Then a safe zone and the undead mode are
    /// switched on.
    /// </summary>
    public void ChangeTheme()
    {
        bool loadThemeResult = ((themeController)gameObject.GetComponent(typeof(themeController))).LoadNewTheme();
        float themeOffset = ((themeController)gameObject.GetComponent(typeof(themeController))).GetThemeStartOffset();

        Vector3 movePosition = new Vector3(0, gamePlayer.transform.localPosition.y, themeOffset);
        gamePlayer.SendMessage("SetLastPosition", movePosition, SendMessageOptions.DontRequireReceiver);

        PlaySound(audioThemeSkip);
        PlayerController.isSafeZone = true;
        gamePlayer.SendMessage("UndeadMode", SendMessageOptions.DontRequireReceiver);
    }

    // Lucky Key Item script
    public void CheckLuckyKeyItem()
    {
        int itemCount = GetItemCount(ItemSkillType.LUCKY_KEY);

        if (itemCount > 0 || canLuckyKeyTest)
        {
            if (luckyKeyUI != null && luckyKeyUI.activeSelf == false)
            {
                luckyKeyUI.SetActive(true);

                ProgressCircle progressCircle = (ProgressCircle)luckyKeyUI.GetComponent(typeof(ProgressCircle));
                if (progressCircle == null)
                    return;

                progressCircle.Init(true, false);
                progressCircle.durationTime = luckyKeyUIDisplayTime;
                progressCircle.isIncrease = false;
                progressCircle.isActive = true;

                if (luckyKeyItemCount != null)
                    luckyKeyItemCount.text = itemCount.ToString();
            }
        }
    }

    /// <summary>
    /// Hides the button, then consumes one key unless testing. It picks a random LuckyKeySkill and
    /// sends the matching power-up with a duration of skillValue / 10; for example, 50 gives 5.0.
    /// </summary>
    public void LuckyKey()
    {
        LuckyKeyDone();

        if (canLuckyKeyTest == false)
            SubtractItemCount(ItemSkillType.LUCKY_KEY);
        
        // The integer overload of Random.Range excludes its upper bound, so the draw runs from 0
        // to one less than the number of LuckyKeySkill values.
        int random = UnityEngine.Random.Range(0, Enum.GetValues(typeof(LuckyKeySkill)).Length);
        int skillValue = ItemInfoController.GetItemSkillValueFromType(ItemSkillType.LUCKY_KEY, ComData.itemInfo);
        float itemTime = skillValue / 10.0f;

        switch (random)
        {    
            case (int)LuckyKeySkill.Magnet:
                gamePlayer.SendMessage("MagnetPowerUp", itemTime, SendMessageOptions.DontRequireReceiver);
            break;

            case (int)LuckyKeySkill.ScoreX2:
                gamePlayer.SendMessage("DoubleScorePowerUp", itemTime, SendMessageOptions.DontRequireReceiver);
            break;
            
            case (int)LuckyKeySkill.GoldX2:
                gamePlayer.SendMessage("DoubleCoinPowerUp", itemTime, SendMessageOptions.DontRequireReceiver);
            break;
            
            case (int)LuckyKeySkill.Wing:
                gamePlayer.SendMessage("JumpPowerUp", itemTime, SendMessageOptions.DontRequireReceiver);
            break;
            
            case (int)LuckyKeySkill.Shield:
                gamePlayer.SendMessage("ShieldPowerUp", itemTime, SendMessageOptions.DontRequireReceiver);
            break;

            // A draw that matches no listed case sends nothing.
            default:
            break;
        }
    }

    public void LuckyKeyDone()
    {
        if (luckyKeyUI != null && luckyKeyUI.activeSelf)
            luckyKeyUI.SetActive(false);
    }

    // Utils
    public IEnumerator WaitRealTime(int waitTime)
    {
        int current = (int)Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - current < waitTime)
            yield return null;
    }

    /// <summary>
    /// Started from Update after death. It uses scaled time and then allows the end-of-game step to
    /// proceed.
    /// </summary>
    public IEnumerator WaitTime(float time)
    {
        yield return new WaitForSeconds(time);
        isWaitingEnd = true;
    }
   
    /// <summary>
    /// Does the same as EndGame, but only after a real-time delay.
    /// </summary>
    public IEnumerator WaitEnd(int waitTime)
    {
        yield return StartCoroutine(WaitRealTime(waitTime));

        Time.timeScale = 1;
        isWaitingEnd = false;
        ComData.isEndGame = true;

        Application.LoadLevel("UIMain");
    }
    
    // ScoreState UI script
    public IEnumerator ShowScoreState(int score)
    {
        if (scoreStateUI != null)
        {
            scoreStateUI.SetActive(true);

            if (labelScoreStateScore != null)
                labelScoreStateScore.text = score.ToString();

            yield return new WaitForSeconds(scoreStateUITime);
            scoreStateUI.SetActive(false);
        }
    }
    
    /// <summary>
    /// Fills the banner with the rider's and the vehicle's two skill names, then hides it after
    /// powerUpStateUITime. Missing info or labels are skipped.
    /// </summary>
    public IEnumerator ShowPlayerInfoUI(CharInfo charInfo, MotoInfo motoInfo)
    {
        if (m_CanShowPlayerInfoUI == true && powerUpStateUI != null)
        {
            powerUpStateUI.SetActive(true);

            if (charInfo != null)
            {
                if (labelCharPowerUp_01 != null)
                    labelCharPowerUp_01.text = charInfo.getCharSkillName1();

                if (labelCharPowerUp_02 != null)
                    labelCharPowerUp_02.text = charInfo.getCharSkillName2();
            }

            if (motoInfo != null)
            {
                if (labelMotoPowerUp_01 != null)
                    labelMotoPowerUp_01.text = motoInfo.getMotoSkillName1();

                if (labelMotoPowerUp_02 != null)
                    labelMotoPowerUp_02.text = motoInfo.getMotoSkillName2();
            }

            yield return new WaitForSeconds(powerUpStateUITime);
            powerUpStateUI.SetActive(false);
        }
    }

    /// <summary>
    /// Returns null unless both infos are given. It loads the rider prefab through
    /// DataParser.ToResourcesPath and applies the animation set for the vehicle's type.
    /// </summary>
    public GameObject CreateCharObject(CharInfo charInfo, MotoInfo motoInfo)
    {
        if (charInfo == null || motoInfo == null)
            return null;

        GameObject charObject = (GameObject)GameObject.Instantiate((GameObject)Resources.Load(DataParser.ToResourcesPath(charInfo.charGameObjectPath), typeof(GameObject)), 
                                                              Vector3.zero, Quaternion.identity);
        if (charObject != null)
            SetCharacterAnimation(charObject, motoInfo.motoType);

        return charObject;
    }

	/// <summary>
	/// Replaces any MOTO-tagged object in the scene with the selected vehicle, turned 90 degrees
	/// about Y and parented under gamePlayer. The rider goes inside it at the local position of its
	/// "center" child.
	/// </summary>
	public void SetPlayerInfo()
	{
		if(ComData.selectedMoto == null || ComData.selectedCharacter == null)
			return;
		
		if(string.IsNullOrEmpty(ComData.selectedMoto.motoObjectPath) || string.IsNullOrEmpty(ComData.selectedCharacter.charGameObjectPath))
			return;
		
		GameObject motoObject = GameObject.FindWithTag("MOTO");
		if(motoObject != null)
			Destroy(motoObject);
        
        motoObject = (GameObject)GameObject.Instantiate( (GameObject)Resources.Load(DataParser.ToResourcesPath(ComData.selectedMoto.motoObjectPath), typeof(GameObject)), 
                                                                    Vector3.zero, Quaternion.Euler(0, 90, 0));
        if (motoObject != null)
        {
			motoObject.transform.parent = gamePlayer.transform;
			Transform objectTransform = motoObject.transform.Find("center");
			selectedCharObject = (GameObject)GameObject.Instantiate((GameObject)Resources.Load(DataParser.ToResourcesPath(ComData.selectedCharacter.charGameObjectPath), typeof(GameObject)),
																			  Vector3.zero, Quaternion.identity);
			if(selectedCharObject != null)
			{
				selectedCharObject.transform.parent = motoObject.transform;
				// The "center" child's local position is reused as the rider's local offset within
				// the vehicle.
				selectedCharObject.transform.localPosition = objectTransform.localPosition;
				SetCharacterAnimation(selectedCharObject, ComData.selectedMoto.motoType);
			}

			selectedMoto = motoObject;
		}
	}


    /// <summary>
    /// Pre-creates the relay rider with the selected vehicle's animation set. It returns early
    /// without a vehicle object, an active relay item or a relay character path.
    /// </summary>
    public void SetRelayPlayer(GameObject motoObject)
    {

        if (motoObject == null)
            return;

        if (IsItemUse(ItemSkillType.RELAY_PLAY) == false)
            return;

        if (ComData.relayCharacter == null)
            return;

        if (string.IsNullOrEmpty(ComData.relayCharacter.charGameObjectPath))
            return;

        selectedRelayCharObject = (GameObject)GameObject.Instantiate( (GameObject)Resources.Load(DataParser.ToResourcesPath(ComData.relayCharacter.charGameObjectPath), typeof(GameObject)),
	                                                                    Vector3.zero, Quaternion.identity);
        if (selectedRelayCharObject != null)
            SetCharacterAnimation(selectedRelayCharObject, ComData.selectedMoto.motoType);
    }

    /// <summary>
    /// Moves the player to the given height and destroys the original rider. The relay rider is
    /// seated at the vehicle's "center" with the rotation captured in Awake, and it is created here
    /// if SetRelayPlayer did not already do so.
    /// </summary>
    public void ChangeRelayPlayer(float movePositionY)
    {
        // Change altitude Character, Gamd Player
        gamePlayer.transform.position = new Vector3(gamePlayer.transform.position.x, movePositionY, gamePlayer.transform.position.z);

        Vector3 objectPositionOffset = Vector3.zero;
		
		// Falls back to the scene's MOTO-tagged object when no vehicle was spawned.
		if(selectedMoto == null)
			selectedMoto = GameObject.FindWithTag("MOTO");
		
		if(selectedMoto)
		{
			Transform objectTransform = selectedMoto.transform.Find("center");
			objectPositionOffset = objectTransform.localPosition;
		}
		
		if(selectedCharObject)
        	Destroy(selectedCharObject);

        if (selectedRelayCharObject == null)
            selectedRelayCharObject = (GameObject)GameObject.Instantiate((GameObject)Resources.Load(DataParser.ToResourcesPath(ComData.relayCharacter.charGameObjectPath), typeof(GameObject)),
                                                                             Vector3.zero, Quaternion.identity);
		
		if(selectedRelayCharObject)
		{
	        selectedRelayCharObject.transform.parent = selectedMoto.transform;
	        selectedRelayCharObject.transform.localPosition = objectPositionOffset;
	        selectedRelayCharObject.transform.localRotation = selectedCharRotation;

	        if (ComData.selectedMoto != null)
	            SetCharacterAnimation(selectedRelayCharObject, ComData.selectedMoto.motoType);
	        else
	            SetCharacterAnimation(selectedRelayCharObject, defaultAnimationType);
		}
    }

    public void CheckRelayItem()
    {
        int itemCount = GetItemCount(ItemSkillType.RELAY_PLAY);

        // Test Codes
        itemCount = 1;
        if (itemCount > 0)
        {
            if (relayPlayUI != null && relayPlayUI.activeSelf == false)
            {
                // Shows the relay button with a shrinking ProgressCircle lasting
                // relayUIDisplayTime.
                relayPlayUI.SetActive(true);

                ProgressCircle progressCircle = (ProgressCircle)relayPlayUI.GetComponent(typeof(ProgressCircle));
                if (progressCircle == null)
                    return;

                progressCircle.Init(true, false);
                progressCircle.durationTime = relayUIDisplayTime;
                progressCircle.isIncrease = false;
                progressCircle.isActive = true;
            }
        }
    }

    /// <summary>
    /// Called every frame while waiting after death. The first call sets the ProgressValue range to
    /// relayUIDisplayTime * 100 (5 s gives 500). Later calls set elapsed real seconds * 100, so 2.3
    /// s gives 230.
    /// </summary>
    public void RelayPlayWait()
    {
        if (relayPlayUI == null)
            return;

        ProgressValue progressValue = (ProgressValue)relayPlayUI.GetComponent(typeof(ProgressValue));
        if (progressValue == null)
            return;

        if (isRelayStart == false)
        {
            if (relayPlayUI.activeSelf == false)
                relayPlayUI.SetActive(true);

            isRelayStart = true;
            progressValue.Init(true, false, 0, (int)(relayUIDisplayTime * 100));
            progressValue.isIncrease = false;
            progressValue.isActive = true;
        }
        else
        {
            float durationTime = Time.realtimeSinceStartup - (float)relayStartTime;
            progressValue.SetProgressValue((int)(durationTime * 100));
        }
    }

    /// <summary>
    /// Declining the relay hides its panel and ends the session.
    /// </summary>
    public void RelayPlayDone()
    {
        if (relayPlayUI != null && relayPlayUI.activeSelf)
            relayPlayUI.SetActive(false);

        EndGame();
    }

    /// <summary>
    /// Consumes one relay item. SubtractItemCount returns -1 when nothing was consumed, which
    /// removes the icon; otherwise the new count, which may be 0, is shown. The rider is then
    /// swapped and play resumes at startRelayPositionY.
    /// </summary>
    public void RelayPlaySkill()
    {               
        if (relayPlayUI != null && relayPlayUI.activeSelf)
            relayPlayUI.SetActive(false);

        int itemCount = SubtractItemCount(ItemSkillType.RELAY_PLAY);
        if (itemCount >= 0)
            guiProgress.UpdateItemCount((int)TIMER_TYPE.RELAY, itemCount);
        else
            guiProgress.DeleteItemProgress((int)TIMER_TYPE.RELAY, false);

        ChangeRelayPlayer(startRelayPositionY);
        Time.timeScale = 1;
        state = STATE.RUNNING;
        // Clearing both wait flags lets the next death start a fresh 1.5 s wait.
        isWaitingEnd = false;
        isWaitTimerStart = false;

        // XOR clears the FreezePositionY bit that Update OR-ed in while DEAD, so the player can
        // fall again.
        gamePlayer.rigidbody.constraints = gamePlayer.rigidbody.constraints ^ RigidbodyConstraints.FreezePositionY;

        PlayerController.isSafeZone = true;
        PlaySound(audioRelay);

        // With the flag cleared, the next death skips the relay offer and ends the game.
        isRelayItem = false;
        gamePlayer.SendMessage("UndeadMode", SendMessageOptions.DontRequireReceiver);
        gamePlayer.SendMessage("SetPlayerMetrials", selectedMoto, SendMessageOptions.DontRequireReceiver);
        gamePlayer.SendMessage("SetAnimationController", selectedMoto, SendMessageOptions.DontRequireReceiver);

        // Change character's helmet
        gamePlayer.SendMessage("SetCharacterHelmet", ComData.relayCharacter, SendMessageOptions.DontRequireReceiver);
        MoveController.PlayAnimation(ANI_STATE.IDLE);
    }

    // Common safe zone script
    public int GetSafeZoneLayer()
    {
        int coinLayer = LayerMask.NameToLayer("Coin");
        int itemLayer = LayerMask.NameToLayer("Item");
        int burstLayer = LayerMask.NameToLayer("Burst");
        int strikeLayer = LayerMask.NameToLayer("Strike");
        int coinLayerMask = 1 << coinLayer;
        int itemLayerMask = 1 << itemLayer;
        int burstLayerMask = 1 << burstLayer;
        int strikeLayerMask = 1 << strikeLayer;
        int safeZoneLayerMask = (coinLayerMask | itemLayerMask | burstLayerMask | strikeLayerMask);

        return safeZoneLayerMask;
    }

    /// <summary>
    /// Destroys the game object of every collider on those layers inside the sphere around
    /// position.
    /// </summary>
    public void DestroySafeZoneObject(Vector3 position, float distance)
    {
        int safeZoneLayerMask = GetSafeZoneLayer();
        
        Collider[] colliders = Physics.OverlapSphere(position, distance, safeZoneLayerMask);
        foreach (Collider collider in colliders)
        {
            Destroy(collider.gameObject);
        }
    }

    public void DoCheckFacebook()
    {
        StartCoroutine(CheckFacebookRank());
    }

    /// <summary>
    /// Shows the player's own ranking entry if it has a score. It then checks once a second whether
    /// this run's score has passed the stored best; if so, it shows the entry returned for that
    /// score, or hides the panel when none is returned.
    /// </summary>
    public IEnumerator CheckFacebookRank()
    {
        if (fbManager == null)
            fbManager = new FBManager();

        if (fbManager == null || fbManager.friendsData == null)
            yield break;

        if (fbManager.myScore > 0)
        {
            facebookUI.SetActive(true);

            if (fbManager.myName != null)
                fb_FriendName.text = fbManager.myName;

            if (fbManager.myRank > 0)
                fb_Ranking.text = fbManager.myRank.ToString();

            if (fbManager.myScore > 0)
                fb_Score.text = fbManager.myScore.ToString();

            if (fbManager.myImage != null)
                fb_Picture.mainTexture = fbManager.myImage;
        }

        int rank = fbManager.myRank;
        // This loop polls once a second for the life of the object and ends only when the object
        // is destroyed.
        while (true)
        {
            if (fbManager.myScore < ComData.drivedScore)
            {
                int newScore = ComData.drivedScore;
                FacebookData fbData = fbManager.GetFacebookDataWithScore(newScore);
                if (fbData != null)
                {
                    facebookUI.SetActive(true);
                    fb_FriendName.text = fbData.name;
                    fb_Ranking.text = fbManager.newRank.ToString();
                    fb_Score.text = fbData.score.ToString();
                    fb_Picture.mainTexture = fbData.image;
                }
                else
                {
                    facebookUI.SetActive(false);
                }
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Creates the manager on the first call; later calls ask it to refresh its data.
    /// </summary>
    public void OnFacebookDataUpdate()
    {
        if (fbManager == null)
            fbManager = new FBManager();
        else
            fbManager.UpdateFacebookData();
    }

    /// <summary>
    /// Frees unreferenced assets and forces a garbage collection.
    /// </summary>
    public void MemoryDealloc()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// NONE leaves the object unchanged. Otherwise every AnimationClip under the vehicle type's
    /// path is added to the object's Animation component.
    /// </summary>
    public static void SetCharacterAnimation(GameObject charObject, MotoType motoType)
    {
        if (motoType == MotoType.NONE)
            return;

        string aniPath = charAniPath[((int)motoType - 1)];
        if (string.IsNullOrEmpty(aniPath))
            return;

        UnityEngine.Object[] aniClips = Resources.LoadAll(DataParser.ToResourcesPath(aniPath), typeof(AnimationClip));
        if (aniClips != null)
        {
            foreach (AnimationClip aniClip in aniClips)
                SetAnimationClip(charObject.animation, aniClip);
        }
    }

	/// <summary>
	/// Keeps removing clips until the Animation component reports none left.
	/// </summary>
	public  void DeleteAnimationClip(Animation animation)
	{
		while (animation.GetClipCount () > 0) 
		{
			foreach (AnimationState animationState in animation) 
			{
				// Remove the animation clip from the animation component
				if (animationState && animationState.clip) 
				{
					animation.RemoveClip (animationState.clip);
				}
			}
		}
	}

    /// <summary>
    /// Each clip is stored under its own name. The one named "charrun" becomes the default clip and
    /// plays automatically.
    /// </summary>
    public static void SetAnimationClip(Animation animation, AnimationClip aniClip)
    {
        if (animation == null)
            return;

        animation.AddClip(aniClip, aniClip.name);
        
        if (aniClip.name == "charrun")
        {
            animation.clip = aniClip;
            animation.playAutomatically = true;
        }
    }

    // Animation script
    public void SetAnimationClipToScript(GameObject charObject, AnimationClip aniClip)
    {
        AnimationController aniController = (AnimationController)charObject.GetComponent(typeof(AnimationController));
        if (aniController)
        {
            switch (aniClip.name)
            {
                case "charbooster":
                    aniController.m_AniBooster = aniClip;
                    break;
                case "charjump01":
                    aniController.m_AniJump_01 = aniClip;
                    break;
                case "charjump02":
                    aniController.m_AniJump_02 = aniClip;
                    break;
                case "charjump03":
                    aniController.m_AniJump_03 = aniClip;
                    break;
                case "charleftcollide":
                    aniController.m_AniColliderLeft = aniClip;
                    break;
                case "charmove01":
                    aniController.m_AniMovingLeft = aniClip;
                    break;
                case "charmove02":
                    aniController.m_AniMovingRight = aniClip;
                    break;
                case "charpowerdash":
                    aniController.m_AniPowerDash = aniClip;
                    break;
                case "charrightcollide":
                    aniController.m_AniColliderRight = aniClip;
                    break;
                case "charrun":
                    aniController.m_AniIdle = aniClip;
                    break;
                case "charsliding01":
                    aniController.m_AniSlideLeft = aniClip;
                    break;
                case "charsliding02":
                    aniController.m_AniSlideRight = aniClip;
                    break;
            }
        }
    }

    /// <summary>
    /// Zeroes every per-run result counter in ComData before a session starts.
    /// </summary>
    public void InitResult()
    {
        ComData.drivedDistance = 0;
        ComData.drivedScore = 0;
        ComData.destroyCount = 0;
        ComData.destroyScore = 0;
        ComData.coinCount = 0;
        ComData.driveExpValue = 0;
    }

    /// <summary>
    /// Fills both character skill slots, taking the bonus values from the info's getters.
    /// </summary>
    public void SetCharSkillValue()
    {
        if (ComData.selectedCharacter == null)
            return;

        CharInfo charInfo = ComData.selectedCharacter;

        if (charSkillValue != null)
        {
            charSkillValue.SetSkillValue(charInfo.charSkillType1, charInfo.getSkillBonus1());
            charSkillValue.SetSkillValue(charInfo.charSkillType2, charInfo.getSkillBonus2());
        }
    }

    /// <summary>
    /// Fills both vehicle skill slots from the raw type values. InitMultiplierValue later reads the
    /// resulting bonus flags.
    /// </summary>
    public void SetMotoSkillValue()
    {
        if (ComData.selectedMoto == null)
            return;

        MotoInfo motoInfo = ComData.selectedMoto;

        if(motoSkillValue != null)
        {
            motoSkillValue.SetSkillValue(motoInfo.motoSkillType1, motoInfo.motoSkillTypeValue1);
            motoSkillValue.SetSkillValue(motoInfo.motoSkillType2, motoInfo.motoSkillTypeValue2);
        }
    }
    
    /// <summary>
    /// Searches under the PROGRESS_GUI-tagged object first and falls back to a scene-wide search.
    /// </summary>
    public void SetProgressGUIController()
    {
        GameObject obejct = GameObject.FindWithTag("PROGRESS_GUI");
        if (obejct != null)
            guiProgress = (ProgressController)obejct.GetComponentInChildren(typeof(ProgressController));

        if (guiProgress == null)
            SearchGUIProgressScript();
    }

    /// <summary>
    /// The loop keeps the last match; with no match, guiProgress is left unchanged.
    /// </summary>
    public void SearchGUIProgressScript()
    {
        ProgressController[] guiProgressArray = FindObjectsOfType(typeof(ProgressController)) as ProgressController[];
        foreach(ProgressController progressController in guiProgressArray)
        {
            guiProgress = progressController;
        }
    }

    public void SetLinkProgressGUI(TIMER_TYPE id, float time, int count)
    {
        guiProgress.SetItemProgress((int)id, time, count);
    }

    /// <summary>
    /// Only ever shows the speed-up message; this method never hides it.
    /// </summary>
    public void DisplayMessageUI()
    {
        if (speedupUI != null && speedupUI.activeSelf == false)
            speedupUI.SetActive(true);
    }

    /// <summary>
    /// Shows an icon for each item that is flagged for the slot view and has stock. An exception
    /// from any entry, including one from a null guiProgress, is swallowed and the loop moves on.
    /// </summary>
    public void DisplayProgressView()
    {
        ItemInfo[] itemInfoArray = ComData.itemInfo;
        TIMER_TYPE timerType = TIMER_TYPE.NONE;
        if (itemInfoArray == null)
            return;

        foreach (ItemInfo itemInfo in itemInfoArray)
        {
            if (itemInfo == null)
            {
                continue;
            }

            try
            {
                if (itemInfo.iconSoltView == true && itemInfo.count > 0)
                {
                    timerType = GetTimerType(itemInfo.itemSkillType);
                    guiProgress.DisplayItemProgress((int)timerType, itemInfo.count);
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
    
    /// <summary>
    /// Types without a case, such as SKIP_THEME or LUCKY_KEY, map to NONE.
    /// </summary>
    public TIMER_TYPE GetTimerType(ItemSkillType itemType)
    {
        TIMER_TYPE timerType = TIMER_TYPE.NONE;

        switch (itemType)
        {
            case ItemSkillType.RELAY_PLAY:
               timerType = TIMER_TYPE.RELAY;
            break;

            case ItemSkillType.HELMET:
               timerType = TIMER_TYPE.HELMET;
            break;

            case ItemSkillType.MAGNET:
               timerType = TIMER_TYPE.MAGNET;
            break;

            case ItemSkillType.SUPER_MAGNET:
               timerType = TIMER_TYPE.SUPER_MAGNET;
            break;

            case ItemSkillType.SCORE_X2:
               timerType = TIMER_TYPE.SCORE_X2;
            break;

            case ItemSkillType.GOLD_X2:
               timerType = TIMER_TYPE.GOLD_X2;
            break;

            case ItemSkillType.WING:
               timerType = TIMER_TYPE.WING;
            break;
        }

        return timerType;
    }
    
    /// <summary>
    /// True if any entry of that type has a count above 0.
    /// </summary>
    public bool IsItemUse(ItemSkillType itemSkillType)
    {
        bool isItemUse = false;

        if (ComData.itemInfo != null)
        {
            for (int index = 0; index < ComData.itemInfo.Length; index++)
            {
                if (ComData.itemInfo[index] != null && ComData.itemInfo[index].itemSkillType == itemSkillType
                    && ComData.itemInfo[index].count > 0)
                {
                    isItemUse = true;
                }
            }
        }

        return isItemUse;
    }

    /// <summary>
    /// Plays the clip at this manager's position, not at the player's.
    /// </summary>
    public void PlaySound(SoundClip sound)
    {
        if (sound != null)
            sound.PlayClipAt(transform.position);
    }
    
    /// <summary>
    /// The same position is used for the world spawn and then as the local offset under this
    /// object. Each effect gets an ObjectDestroy component.
    /// </summary>
    public void PlayFX(Transform fxName, Vector3 position)
    {
        if (fxName != null)
        {
            Transform transformTemp = ((UnityEngine.Transform)(UnityEngine.Object.Instantiate((UnityEngine.Transform)fxName, position,
                                                                    UnityEngine.Quaternion.identity)));
            if (transformTemp != null)
            {
                transformTemp.parent = transform;
                transformTemp.localPosition = position;

                // Add destroy components
                transformTemp.gameObject.AddComponent(typeof(ObjectDestroy));
            }
        }
    }
    
    // Temp data script
    public CharInfo SetCharInfo()
    {
        CharInfo charInfo = new CharInfo();
        if (charInfo == null)
            return null;

        charInfo.charID = 2;
        charInfo.charNameKOR = string.Empty;
        charInfo.charNameENG = "TEST4";
        charInfo.charSelectImage = "UI/c1021_char_select";
        charInfo.charUIObjectPath = "UI_c1021";
        charInfo.charGameObjectPath = "c1021";
        charInfo.helmetPath = "Helmet/pfh1021";
        charInfo.charInfoKOR = string.Empty;
        charInfo.charInfoEng = "TEST4";
        charInfo.charBuyType = CharBuyType.MAX_GOLD;
        charInfo.charBuyTypeValue1 = 0;
        charInfo.charBuyTypeValue2 = 100;
        charInfo.beginningCharLevel = 1;
        charInfo.maxCharLevel = 20;
        charInfo.goldBuyPrice = 2500;
        charInfo.goldSellPrice = 0;
        charInfo.starBuyPrice = 120;
        charInfo.starSellPrice = 0;
        charInfo.charSkillType1 = CharSkillType.WING;
        charInfo.charSkillTypeValue1 = 1;
        charInfo.charSkillName1 = string.Empty;
        charInfo.charSkillType2 = CharSkillType.EXP_BONUS;
        charInfo.charSkillTypeValue2 = 10;
        charInfo.charSkillName2 = string.Empty;
        charInfo.levelupValue1 = 3;
        charInfo.levelupValue2 = 2;
        charInfo.charViewType = CharViewType.VIEW;
        charInfo.charViewTypeValue1 = CharViewTypeValue.NONE;
        charInfo.charViewTypeValue2 = 0;

        return charInfo;
    }

    public void SetMotoInfo()
    {
        MotoInfo motoInfo = new MotoInfo();
        if (motoInfo == null)
            return;

        motoInfo.motoID = 1;
        motoInfo.motoNameKOR = string.Empty;
        motoInfo.motoNameENG = "Original Harley";
        motoInfo.motoImagePath = "UI/harley";
        motoInfo.motoObjectPath = "Test/Prefebs/pfHarleyDavidson_09";
        motoInfo.motoInfoKOR = string.Empty;
        motoInfo.motoInfoENG = "Original Harley";
        motoInfo.motoType = MotoType.CRUISER;
        motoInfo.motoBuyType = MotoBuyType.NONE;
        motoInfo.motoTypeValue1 = 0;
        motoInfo.motoTypeValue2 = 0;
        motoInfo.goldBuyPrice = 0;
        motoInfo.goldSellPrice = 0;
        motoInfo.starBuyPrice = 0;
        motoInfo.starSellPrice = 0;
        motoInfo.speedForward = 30;
        motoInfo.speedForwardMax = 50;
        motoInfo.jumpPower = 10;
        motoInfo.jumpPowerHeight = 3.5f;
        motoInfo.speedSide = 10;
        motoInfo.dangerKeepupTime = 10;
        motoInfo.motoSkillType1 = MotoSkillType.NONE;
        motoInfo.motoSkillTypeValue1 = 0;
        motoInfo.motoSkillType2 = MotoSkillType.NONE;
        motoInfo.motoSkillTypeValue2 = 0;
        motoInfo.viewType = CharViewType.VIEW;
        motoInfo.viewTypeValue1 = CharViewTypeValue.NONE;
        motoInfo.viewTypeValue1 = CharViewTypeValue.NONE;
    }

    /// <summary>
    /// Applies the default vehicle type's animation set to the scene's CHARACTER-tagged object.
    /// </summary>
    public void SetDefaultAnimation()
    {
        GameObject selectedChar = GameObject.FindWithTag("CHARACTER");
        SetCharacterAnimation(selectedChar, defaultAnimationType);
    }

    public void SetCharacterAnimationTest()
    {
        GameObject selectedChar = GameObject.FindWithTag("CHARACTER");
        SetCharacterAnimation(selectedChar, MotoType.REPLICA);
    }
    
    /// <summary>
    /// Returns the count of the last entry of that type, even when it is 0. With no matching entry
    /// or no item data, it returns 0.
    /// </summary>
    public static int GetItemCount(ItemSkillType itemSkillType)
    {
        int itemCounts = 0;

        if (ComData.itemInfo != null)
        {
            for (int index = 0; index < ComData.itemInfo.Length; index++)
            {
                if (ComData.itemInfo[index] != null && ComData.itemInfo[index].itemSkillType == itemSkillType)
                {
                    itemCounts = ComData.itemInfo[index].count;
                }
            }
        }

        return itemCounts;
    }

    /// <summary>
    /// Decrements every entry of that type that has stock and returns the count of the last one
    /// decremented. A count of 1 returns 0, and -1 means nothing was decremented.
    /// </summary>
    public static int SubtractItemCount(ItemSkillType itemSkillType)
    {
        int itemCounts = -1;

        if (ComData.itemInfo != null)
        {
            for (int index = 0; index < ComData.itemInfo.Length; index++)
            {
                if (ComData.itemInfo[index] != null && ComData.itemInfo[index].itemSkillType == itemSkillType
                    && ComData.itemInfo[index].count > 0)
                {
                    ComData.itemInfo[index].SubtractCount();
                    itemCounts = ComData.itemInfo[index].count;
                }
            }
        }

        return itemCounts;
    }
    #endregion
}
