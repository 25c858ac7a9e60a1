/*
 * Runs the lobby scene's UI through one shared controller: Awake registers it in mainController,
 * Start opens the result or main screen, and Update maps Escape to closing popups, returning to
 * the main screen or asking to quit. Views and popups are loaded from Resources on first use,
 * instantiated once under ViewRoot and afterwards only toggled active, with panel3D hidden while
 * most popups are open. The Load...Popup methods supply a default close callback on this object
 * before filling the popup. loadMainGame charges for the start and the chosen items, updates
 * sub-missions, then leaves for the game scene, sometimes through a random bike or mission popup
 * first.
 */
using UnityEngine;

[System.Serializable()]
public class uiMainController : MonoBehaviour
{
    /// <summary>
    /// Prefab references. Any left unassigned in the inspector is loaded from a fixed path under
    /// the Resources folder "UI/View/" the first time its view or popup is requested, and the
    /// loaded prefab is kept here for later calls.
    /// </summary>
    public GameObject			pf_mainView;				// 게임의 메인 화면
    public GameObject			pf_shopView;				// 상점 화면
    public GameObject			pf_characterView;			// 실블리 보유 화면
    public GameObject			pf_motoView;				// 모토 정비소 화면
    public GameObject			pf_resultView;				// 결과화면
    public GameObject			pf_popupRecord;				// 기록하기 팝업
    public GameObject			pf_popupMessage;			// 메시지 팝업
    public GameObject			pf_popupLoadGame;			// 게임 로딩 팝업
    public GameObject			pf_popupMission;			// 보상미션 팝업
    public GameObject			pf_popupPurchase;			// 구매하기 팝업	
    public GameObject			pf_popupRandomBox;			// 랜덤박스 구매 팝업	
    public GameObject			pf_popupSelectRelay;		// 릴레이 선수 교체 팝업	
    public GameObject			pf_popupMaxscore;			// 출력 (오늘의 최고기록 갱신) 팝업
    public GameObject			pf_popupLevelup;			// 출력 (레벨업 축하)
    public GameObject			pf_popupMissionComplete;	// 출력 (미션 완료 축하)
    public GameObject			pf_popupSubmissionComplete; // 출력 (서브미션 완료 축하)
    public GameObject			pf_popupRankup;				// 출력 (랭크업 팝업)
    public GameObject			pf_popupRandomMoto;			// 랜덤바이크 뽑기 팝업
    public GameObject			pf_popupSetting;			// 설정 팝업
    public GameObject			pf_popupPost;				// 포스트 팝업
    public GameObject			pf_animationPopup;			// 애니메이션 팝업(텍스트위로 흐림)
	
	/// <summary>
    /// 로딩된 화면들
    /// </summary>
    public GameObject			mainView;					// 게임의 메인 화면
    /// <summary>
    /// Instances created from the prefabs above. Each stays null until first requested, is created
    /// once under ViewRoot, and is then hidden or shown rather than destroyed, so its state
    /// survives between openings.
    /// </summary>
    public GameObject			shopView;					// 상점 화면
    public GameObject			characterView;				// 실블리 보유 화면
    public GameObject			motoView;					// 모토 정비소 화면
    public GameObject			resultView;					// 결과화면
    public GameObject			popupRecord;				// 기록하기 팝업
    public GameObject			popupMessage;				// 메시지 팝업
    public GameObject			popupLoadGame;				// 게임 로딩 팝업
    public GameObject			popupMission;				// 보상미션 팝업
    public GameObject			popupPurchase;				// 구매하기 팝업
    public GameObject			popupRandomBox;				// 랜덤박스 구매 팝업
    public GameObject			popupSelectRelay;			// 릴레이 선수 교체 팝업	
    public GameObject			popupRandomMoto;			// 랜덤바이크 뽑기 팝업
    public GameObject			popupMaxscore;				// 출력 (오늘의 최고기록 갱신) 팝업
    public GameObject			popupLevelup;				// 출력 (레벨업 축하)
    public GameObject			popupMissionComplete;		// 출력 (미션 완료 축하)
    public GameObject			popupSubmissionComplete;	// 출력 (서브미션 완료 축하)
    public GameObject			popupRankup;				// 출력 (랭크업 팝업)
    public GameObject			popupSetting;				// 설정 팝업
    public GameObject			popupPost;				// 포스트 팝업
	/// <summary>
    /// 메인화면의 실블리, 바이크, 트랙을 보여주는 3D 오브젝트
    /// </summary>
    public GameObject			mainObjectRoot;				// 메인화면의 실블리, 바이크, 트랙을 보여주는 3D 오브젝트
    public GameObject			mainShadow;
    public GameObject			charObjectRoot;				// 캐릭터 선택시 나타나는 실블리
    public GameObject			charShadow;
    public GameObject			motoObjectRoot;				// 바이크 선택시 나타나는 바이크
    public GameObject			motoShadow;
	/// <summary>
	/// Receives the UpdateMoneyInfo, DisplayGold and DisplayStar messages; every send tolerates a
	/// missing receiver and is skipped while this is null.
	/// </summary>
	public GameObject			topView;
	/// <summary>
	/// Deactivated when a popup opens and reactivated when it closes, so it is hidden behind each
	/// popup opened through the loadPopup methods except the start-game loading popup.
	/// </summary>
	public Transform			panel3D;
    /// <summary>
    /// Parent for all views and popups; loadView returns without doing anything while it is null.
    /// </summary>
    public GameObject			ViewRoot;

	/// <summary>
	/// Static reference to the live controller, set in Awake and cleared in OnDestroy. Several
	/// methods route calls through it instead of this, so they rely on this object being the
	/// registered instance.
	/// </summary>
	[System.NonSerialized]
	static public uiMainController	mainController;
	
	/// <summary>
	/// Set true once loadMainGame gets past its entry checks; while true, Update ignores Escape.
	/// Only Awake clears it, on the next load of this scene.
	/// </summary>
	private bool					isLoadGame;					// 게임 대기연출을 한 상태인지 체크한다.
	/// <summary>
	/// Set in loadMainGame when a bought random-bike item is still selected after payment; it
	/// decides whether the random bike popup or the game scene comes next.
	/// </summary>
	private bool					selectedRandomMoto;			// 선택한 바이크 중 랜덤 바이크가 있는가?

    public virtual void Awake()
	{
		// Frees assets left unreferenced by the previous scene and forces a garbage collection
		// before the lobby UI builds its views.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		mainController	= this;
		// Time.timeScale is global and persists across scene loads, so it is reset to normal speed
		// here.
		Time.timeScale  = 1;
		
		isLoadGame 		= false;
		selectedRandomMoto	= false;
		
		// Sound settings are read only on a fresh entry; when returning from a finished game
		// (isEndGame) the values already held in ComData are kept. setBGMSound then starts or
		// stops the music in both cases.
		if( ComData.isEndGame == false )
		{
			ComData.loadSoundBGM();			// 배경음 셋팅을 불러온다.
			ComData.loadSoundEffect();		// 효과음 셋팅을 불러온다.
		}
		
		setBGMSound();
	}
	
	public virtual void Start()
	{
		// YES is just true; comparisons against it behave as plain boolean tests.
		bool		YES	= true;
		
		// After a game ends, the lobby opens on the result screen instead of the main screen.
		if( ComData.isEndGame == YES)
		{
			loadView( UI_VIEW_TYPE.RESULT_VIEW );
		}
		else
		{
			loadView( UI_VIEW_TYPE.MAIN_VIEW );
		}
	}

    public virtual void OnDestroy()
    {
        // Clears the static reference when this controller is destroyed, so mainController no
        // longer points at the destroyed object.
        uiMainController.mainController = null;
    }
	
	public virtual void Update()
	{
		bool	YES	= true;
		
		// Escape is handled on key release and is ignored entirely once a game start is under way
		// (isLoadGame).
		if (Input.GetKeyUp (KeyCode.Escape))
		{
			if (isLoadGame == false)
			{
				// On the main screen, Escape first closes any open popup; with none open and no
				// loading popup showing, it asks whether to quit.
				if( mainView != null && mainView.gameObject.activeSelf == YES )
				{
					if( this.isPopupLoaded() == YES )
					{
						closeAllPopup();
					}
					else if(popupLoadGame == null || ( popupLoadGame.gameObject.activeSelf == false ))
					{
						// The cancel button is created with a null target and function, which
						// LoadMessagePopup replaces with OnMessagePopupClose on this object. The
						// exit button calls OnExitGame here by SendMessage name.
						MessageButtonInfo	noButton  	= new MessageButtonInfo( MessageButtonType.CANCEL, null, null ); 
						MessageButtonInfo	okButton  	= new MessageButtonInfo( MessageButtonType.EXIT_GAME, this.gameObject, "OnExitGame" );
						
						// isKoreaVersion picks the Korean message key over its E_ counterpart;
						// loadMainGame makes the same choice.
						if( ComData.isKoreaVersion == YES )
						{
							LoadMessagePopup( PopupMessage.MSG010, noButton, okButton );
						}
						else
						{
							LoadMessagePopup( PopupMessage.E_MSG010, noButton, okButton );
						}
					}
				}
				else
				{
					// On any other screen, Escape closes open popups first and otherwise returns
					// to the main screen, unless the loading popup is showing.
					if( this.isPopupLoaded() == YES )
					{
						closeAllPopup();
					}
					else if(popupLoadGame == null || ( popupLoadGame.gameObject.activeSelf == false ))
					{
						loadView( UI_VIEW_TYPE.MAIN_VIEW );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Grants 10 ironbags per click, but only in the Kakao build and only when a user is loaded;
	/// other builds return at once.
	/// </summary>
	public virtual void OnIronBagButtonClick()
	{
		bool	YES	= true;
		
		// 카카오에서는 돈버튼 클릭시 후원코드 10개를 주게 된다.
		if( ComData.isKakaoVersion == false )
		{
			return;
		}
		
		if( ComData.user == null )
		{
			return;
		}
		
		// Example: with ironbagCount 3 the saved count becomes 13, and UpdateGameMoney then
		// refreshes the top bar and an open purchase popup.
		ComData.user.SaveIronbagCount( ComData.user.ironbagCount + 10 );			// 보유 후원코드를 증가시킨다.
		
		UpdateGameMoney();															// 금액 업데이트를 호출해준다.
		
		if( resultView != null && resultView.gameObject.activeSelf == YES)
		{
			resultView.SendMessage( "stopEffect", SendMessageOptions.DontRequireReceiver );		// 카운팅 잠시 멈춤 효과(진동, 소음)을 멈추게 한다.
		}
	}
	
	/// <summary>
	/// Opens the purchase popup on tab 1; OnGoldButtonClick does the same with tab 0, and
	/// OnBuyStarClick and OnBuyGoldClick repeat this after closing a message popup.
	/// </summary>
	public virtual void OnStarButtonClick()
	{
		bool	YES	= true;
		
		if( resultView != null && resultView.gameObject.activeSelf == YES)
		{
			resultView.SendMessage( "stopEffect", SendMessageOptions.DontRequireReceiver );		// 카운팅 잠시 멈춤 효과(진동, 소음)을 멈추게 한다.
		}
		
		this.loadPopupPurchase();
		
		// activateTab is sent only once the popup exists and is active, because loading fails
		// quietly when the prefab cannot be found.
		if( popupPurchase != null && popupPurchase.gameObject.activeSelf == YES )
		{
			popupPurchase.SendMessage( "activateTab", 1, SendMessageOptions.DontRequireReceiver );
		}
	}
	
	public virtual void OnGoldButtonClick()
	{
		bool	YES	= true;
		
		if( resultView != null && resultView.gameObject.activeSelf == YES)
		{
			resultView.SendMessage( "stopEffect", SendMessageOptions.DontRequireReceiver );		// 카운팅 잠시 멈춤 효과(진동, 소음)을 멈추게 한다.
		}
		
		this.loadPopupPurchase();
		
		if( popupPurchase != null && popupPurchase.gameObject.activeSelf == YES )
		{
			popupPurchase.SendMessage( "activateTab", 0, SendMessageOptions.DontRequireReceiver );
		}
	}
	
	/// <summary>
	/// Refreshes both places that show currency: the top bar whenever it is assigned, and the
	/// purchase popup only while it is visible. Every change to ironbag, gold or star counts in
	/// this class is followed by a call here.
	/// </summary>
	public virtual void UpdateGameMoney()
	{
		bool	YES	= true;
		
		if( topView != null )
		{
			topView.SendMessage( "UpdateMoneyInfo", SendMessageOptions.DontRequireReceiver );		// 메인 화면의 돈 정보를 갱신시킨다.
		}
		
		if( popupPurchase != null && popupPurchase.gameObject.activeSelf == YES )
		{
			popupPurchase.SendMessage( "displayGameMoney", SendMessageOptions.DontRequireReceiver );		// 상점 팝업의 돈 정보를 갱신시킨다.
		}
	}
	
	/// <summary>
	/// Shows a given gold figure in the top bar instead of re-reading the user's balance;
	/// DisplayStarValue does the same for stars.
	/// </summary>
	public virtual void DisplayGoldValue( int count )
	{
		if( topView != null )
		{
			topView.SendMessage( "DisplayGold", count, SendMessageOptions.DontRequireReceiver );		// 메인 화면의 돈 정보를 갱신시킨다.
		}
	}
	
	public virtual void DisplayStarValue( int count )
	{
		if( topView != null )
		{
			topView.SendMessage( "DisplayStar", count, SendMessageOptions.DontRequireReceiver );		// 메인 화면의 돈 정보를 갱신시킨다.
		}
	}
	
	/// <summary>
	/// Opens the Facebook invite through the FBController singleton, then halts the result screen's
	/// counting effect if that screen is showing.
	/// </summary>
	public virtual void OnClickInvite()
	{
		bool	YES	= true;
		
		FBController.Instance.Invite();
		
		if( resultView != null && resultView.gameObject.activeSelf == YES)
		{
			resultView.SendMessage( "stopEffect", SendMessageOptions.DontRequireReceiver );		// 카운팅 잠시 멈춤 효과(진동, 소음)을 멈추게 한다.
		}
	}

    /// <summary>
    /// Like the other top-bar buttons, this pauses the result screen effect before opening its
    /// popup; OnClickSetting below follows the same order.
    /// </summary>
    public virtual void OnClickPost()
    {
        if (resultView != null && resultView.gameObject.activeSelf)
        {
            resultView.SendMessage("stopEffect", SendMessageOptions.DontRequireReceiver);		// 카운팅 잠시 멈춤 효과(진동, 소음)을 멈추게 한다.
        }

        this.loadPopupPost();
    }

    public virtual void OnClickSetting()
    {
        if (resultView != null && resultView.gameObject.activeSelf)
        {
            resultView.SendMessage("stopEffect", SendMessageOptions.DontRequireReceiver);		// 카운팅 잠시 멈춤 효과(진동, 소음)을 멈추게 한다.
        }

        this.loadPopupSetting();
    }

    /// <summary>
    /// The paired Click and Confirm handlers below only forward to the private load and unload
    /// methods, so buttons can target them by name.
    /// </summary>
    public virtual void OnRecordButtonClick()
    {
        this.loadPopupRecord();
    }

    public virtual void OnRecordPopupConfirmClick()
    {
        this.unloadPopupRecord();
    }

    public virtual void OnMissionButtonClick()
    {
        this.loadPopupMission();
    }

    public virtual void OnMissionPopupConfirmClick()
    {
        this.unloadPopupMission();
    }

    public virtual void OnPurchasePopupConfirmClick()
    {
        this.unloadPopupPurchase();
    }

    /// <summary>
    /// Opens the max-score popup and passes it the score. The popup is loaded through
    /// mainController but read from this instance's field; the two match only while this is the
    /// registered controller.
    /// </summary>
    public virtual void OnLoadMaxScorePopup( int score )
    {
		uiMainController	ctr		= uiMainController.mainController;
		
        ctr.loadPopupMaxscore();
        if (popupMaxscore != null)
        {
            // GetComponent returns null when the prefab has no PopupMaxScore component, in which
            // case the popup shows without a score.
            PopupMaxScore ctrlr = (PopupMaxScore)popupMaxscore.gameObject.GetComponent(typeof(PopupMaxScore));
            if (ctrlr != null)
            {
                ctrlr.setScore(score);
            }
        }
    }

    public virtual void OnMaxScorePopupConfirmClick()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadPopupMaxscore();
    }

    public virtual void OnSettingPopupClose()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadPopupSetting();
    }

    public virtual void OnPostPopupClose()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadPopupPost();
    }

    /// <summary>
    /// Shows the message popup with one button, or nothing when info is null. A missing target or
    /// function is filled in on the caller's own info object, defaulting to OnMessagePopupClose on
    /// this object, so the button closes the popup unless told otherwise.
    /// </summary>
    public virtual void LoadMessagePopup( string msg, MessageButtonInfo info )
    {
		uiMainController	ctr		= uiMainController.mainController;
		
        if( info == null )
        {
            return;
        }

        // Unlike most popups, the message popup is loaded without hiding the others, so it can
        // appear on top of an open popup.
        ctr.loadPopupMessage();

        if( info.ButtonTarget == null )
        {
            info.ButtonTarget = this.gameObject;
        }

        if( info.ButtonFunction == null )
        {
            info.ButtonFunction = "OnMessagePopupClose";
        }

        if( popupMessage != null )
        {
            PopupMessage ctrlr = (PopupMessage)popupMessage.GetComponent( typeof( PopupMessage ) );
            if (ctrlr != null)
            {
                ctrlr.setMessageInfo( msg, info );
            }
        }
    }

    /// <summary>
    /// Two-button form. If either button info is null nothing is shown; otherwise each missing
    /// target or function gets the same defaults as in the one-button form.
    /// </summary>
    public virtual void LoadMessagePopup( string msg, MessageButtonInfo info1, MessageButtonInfo info2 )
    {
		uiMainController	ctr		= uiMainController.mainController;
		
        if( info1 == null || info2 == null )
        {
            return;
        }

        ctr.loadPopupMessage();

        if( info1.ButtonTarget == null )
        {
            info1.ButtonTarget = this.gameObject;
        }

        if( info1.ButtonFunction == null )
        {
            info1.ButtonFunction = "OnMessagePopupClose";
        }

        if( info2.ButtonTarget == null )
        {
            info2.ButtonTarget = this.gameObject;
        }

        if( info2.ButtonFunction == null )
        {
            info2.ButtonFunction = "OnMessagePopupClose";
        }

        if( popupMessage != null )
        {
            PopupMessage ctrlr = (PopupMessage)popupMessage.GetComponent( typeof( PopupMessage ) );
            if (ctrlr != null)
            {
                ctrlr.setMessageInfo( msg, info1, info2 );
            }
        }
    }

    /// <summary>
    /// Returns without showing anything for a null item. Otherwise it defaults the callback to
    /// OnLevelupPopupClose on this object and passes the item and callback to PopupLevelup after
    /// the popup is shown.
    /// </summary>
    public virtual void LoadLevelupPopup( CharExpInfo.CharExpItem item, GameObject ButtonTarget, string ButtonFunction )
    {
		uiMainController	ctr		= uiMainController.mainController;
		
        if( item == null )
        {
            return;
        }

        if( ButtonTarget == null )
        {
            ButtonTarget = this.gameObject;
        }

        if( ButtonFunction == null )
        {
            ButtonFunction = "OnLevelupPopupClose";
        }

        ctr.loadPopupLevelup();
        if( popupLevelup != null )
        {
            PopupLevelup ctrlr = (PopupLevelup)popupLevelup.GetComponent( typeof( PopupLevelup ) );
            if (ctrlr != null)
            {
                ctrlr.setInfo( item, ButtonTarget, ButtonFunction );
            }
        }
    }

    /// <summary>
    /// Delivery and day mission completions share popupMissionComplete. They differ only in item
    /// type and default close handler, and both close handlers hide that same popup.
    /// </summary>
    public virtual void LoadDeliveryCompletePopup( DeliveryMissionItem item, GameObject ButtonTarget, string ButtonFunction )
    {
		uiMainController	ctr		= uiMainController.mainController;
		
        if( item == null )
        {
            return;
        }

        if( ButtonTarget == null )
        {
            ButtonTarget = this.gameObject;
        }

        if( ButtonFunction == null )
        {
            ButtonFunction = "OnDeliveryCompletePopupClose";
        }

        ctr.loadPopupMissionComplete();
        if( popupMissionComplete != null )
        {
            PopupMissionComplete ctrlr = (PopupMissionComplete)popupMissionComplete.GetComponent( typeof( PopupMissionComplete ) );
            if (ctrlr != null)
            {
                ctrlr.setInfo( item, ButtonTarget, ButtonFunction );
            }
        }
    }

    public virtual void LoadDayMissionCompletePopup( DayMissionItem item, GameObject ButtonTarget, string ButtonFunction )
    {
		uiMainController	ctr		= uiMainController.mainController;
		
        if( item == null )
        {
            return;
        }

        if( ButtonTarget == null )
        {
            ButtonTarget = this.gameObject;
        }

        if( ButtonFunction == null )
        {
            ButtonFunction = "OnDayMissionCompletePopupClose";
        }

        ctr.loadPopupMissionComplete();
        if( popupMissionComplete != null )
        {
            PopupMissionComplete ctrlr = (PopupMissionComplete)popupMissionComplete.GetComponent( typeof( PopupMissionComplete ) );
            if (ctrlr != null)
            {
                ctrlr.setInfo( item, ButtonTarget, ButtonFunction );
            }
        }
    }

    /// <summary>
    /// Sub-mission completion uses its own popup. loadMainGame calls this with
    /// MissionCompleteInStartGame as the callback, so the game start resumes after the player
    /// closes it.
    /// </summary>
    public virtual void LoadSubMissionCompletePopup( SubMissionItem item, GameObject ButtonTarget, string ButtonFunction )
    {
		uiMainController	ctr		= uiMainController.mainController;
		
        if( item == null )
        {
            return;
        }

        if( ButtonTarget == null )
        {
            ButtonTarget = this.gameObject;
        }

        if( ButtonFunction == null )
        {
            ButtonFunction = "OnSubMissionCompletePopupClose";
        }

        ctr.loadSubMissionCompletePopup();
        if( popupSubmissionComplete != null )
        {
            PopupSubMissionComplete ctrlr = (PopupSubMissionComplete)popupSubmissionComplete.GetComponent( typeof( PopupSubMissionComplete ) );
            if (ctrlr != null)
            {
                ctrlr.setInfo( item, ButtonTarget, ButtonFunction );
            }
        }
    }

    /// <summary>
    /// Takes an index rather than an item, so there is no null check; only the callback receives
    /// defaults.
    /// </summary>
    public virtual void LoadRandomBoxPopup( int index, GameObject ButtonTarget, string ButtonFunction )
    {
		uiMainController	ctr		= uiMainController.mainController;
		
        if( ButtonTarget == null )
        {
            ButtonTarget = this.gameObject;
        }

        if( ButtonFunction == null )
        {
            ButtonFunction = "OnRandomBoxPopupClose";
        }

        ctr.loadPopupRandomBox();
        if( popupRandomBox != null )
        {
            PopupRandomBox ctrlr = (PopupRandomBox)popupRandomBox.GetComponent( typeof( PopupRandomBox ) );
            if (ctrlr != null)
            {
                ctrlr.setInfo( index, ButtonTarget, ButtonFunction );
            }
        }
    }

    /// <summary>
    /// data is passed on unchecked, so a null RankupData reaches PopupRankup as it is.
    /// </summary>
    public virtual void LoadRankupPopup( RankupData data, GameObject ButtonTarget, string ButtonFunction )
    {
		uiMainController	ctr		= uiMainController.mainController;

        if( ButtonTarget == null )
        {
            ButtonTarget = this.gameObject;
        }

        if( ButtonFunction == null )
        {
            ButtonFunction = "OnRankupPopupClose";
        }

        ctr.loadPopupRankup();

        if( popupRankup != null )
        {
            PopupRankup ctrlr = (PopupRankup)popupRankup.GetComponent( typeof( PopupRankup ) );
            if (ctrlr != null)
            {
                ctrlr.setInfo( data, ButtonTarget, ButtonFunction );

            }
        }
    }

    /// <summary>
    /// Opens the relay player selection popup; OnSelectRelayPopupClose hides it again.
    /// </summary>
    public virtual void LoadSelectRelayPopup()
    {
		uiMainController	ctr		= this;
		
        ctr.loadPopupSelectRelay();
    }

    /// <summary>
    /// Floating text popup. A new instance is added under ViewRoot on every call and no reference
    /// is kept, so nothing in this class hides or removes it.
    /// </summary>
    public virtual void LoadAnimationPopup( string message )
    {
        if( pf_animationPopup == null )
        {
            pf_animationPopup = (GameObject) Resources.Load( "UI/View/AnimationPopup", typeof( GameObject ) );
        }

        if(pf_animationPopup != null)
        {
            GameObject view 	= NGUITools.AddChild( ViewRoot, pf_animationPopup );
			
			if( view != null )
			{
	            // The z offset of -100 is far beyond the -10 and -20 offsets used for the popups.
	            view.transform.localPosition = new Vector3( 0, 0, -100 );

                // 팝업에 표시할 설명 문구를 전달한다.
                view.SendMessage("setDescription", message, SendMessageOptions.DontRequireReceiver);
			}
        }
    }

    /// <summary>
    /// Close handlers used as default button callbacks by the Load...Popup methods; each one hides
    /// its popup and shows panel3D again.
    /// </summary>
    public virtual void OnMessagePopupClose()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadPopupMessage();
    }

    public virtual void OnLevelupPopupClose()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadPopupLevelup();
    }

    public virtual void OnDeliveryCompletePopupClose()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadPopupMissionComplete();
    }

    public virtual void OnDayMissionCompletePopupClose()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadPopupMissionComplete();
    }

    public virtual void OnSubMissionCompletePopupClose()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadSubMissionCompletePopup();
    }

    public virtual void OnRandomBoxPopupClose()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadPopupRandomBox();
    }

    public virtual void OnSelectRelayPopupClose()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadPopupSelectRelay();
    }

    public virtual void OnRankupPopupClose()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadPopupRankup();
    }

    /// <summary>
    /// Answer to the buy prompt from loadMainGame. In the Kakao build it closes the prompt and
    /// grants 10 ironbags; in other builds it does nothing.
    /// </summary>
    public virtual void OnBuyIronbagClick()
    {
		uiMainController	ctr		= uiMainController.mainController;
		
        // 카카오에서는 구매 버튼 클릭시 후원코드 10개를 주게 된다.
        if( ComData.isKakaoVersion == false )
        {
            return;
        }

        ctr.unloadPopupMessage();

        if( ComData.user != null )
        {
            ComData.user.SaveIronbagCount( ComData.user.ironbagCount + 10 );			// 보유 후원코드를 증가시킨다.
        }

        UpdateGameMoney();															// 금액 업데이트를 호출해준다.
    }

    /// <summary>
    /// Closes the message popup, then opens the purchase popup on tab 0; OnBuyStarClick does the
    /// same with tab 1.
    /// </summary>
    public virtual void OnBuyGoldClick()
    {
		bool				YES		= true;
		uiMainController	ctr		= this;
		
        ctr.unloadPopupMessage();
        ctr.loadPopupPurchase();

        if( popupPurchase != null && popupPurchase.gameObject.activeSelf == YES )
        {
            popupPurchase.SendMessage( "activateTab", 0, SendMessageOptions.DontRequireReceiver );
        }
    }

    public virtual void OnBuyStarClick()
    {
		bool				YES		= true;
		uiMainController	ctr		= this;
		
        ctr.unloadPopupMessage();
        ctr.loadPopupPurchase();

        if( popupPurchase != null && popupPurchase.gameObject.activeSelf == YES )
        {
            popupPurchase.SendMessage( "activateTab", 1, SendMessageOptions.DontRequireReceiver );
        }
    }

    /// <summary>
    /// Target of the exit button in Update's quit confirmation.
    /// </summary>
    public virtual void OnExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Starts a game from the lobby. The order matters: the entry fee is charged, relay characters
    /// are set, selected paid items are bought, balances are refreshed and isLoadGame is set before
    /// any popup or scene change. Because of that, a sub-mission popup only defers the remaining
    /// steps to MissionCompleteInStartGame.
    /// </summary>
    public virtual void loadMainGame()
    {
		bool				YES				= true;
		uiMainController	ctr				= uiMainController.mainController;
        uiMainData			VData			= (uiMainData)this.gameObject.GetComponent(typeof(uiMainData)); 

        selectedRandomMoto = false;

        // 카카오에서는 보유 후원코드가 0인 상태로는 경기시작이 불가능 하도록 예외 처리해준다.
        if( ComData.isKakaoVersion == YES )
        {
            // 보유 후원코드가 없으면 구매하겠습니까? 라는 제안을 하는 팝업을 띄운다.
            if (ComData.user == null || ComData.user.ironbagCount <= 0)
            {
                MessageButtonInfo noButton = new MessageButtonInfo( MessageButtonType.CANCEL, null, null );
                MessageButtonInfo okButton = new MessageButtonInfo( MessageButtonType.BUY, this.gameObject, "OnBuyIronbagClick" );

                if( ComData.isKoreaVersion == true )
                {
                    LoadMessagePopup( PopupMessage.MSG0101, noButton, okButton );
                }
                else
                {
                    LoadMessagePopup( PopupMessage.E_MSG0101, noButton, okButton );
                }
            	return;
			}

			// One ironbag is consumed per start; for example, 5 becomes 4.
			ComData.user.SaveIronbagCount( ComData.user.ironbagCount - 1 );			// 보유 후원코드를 감소시킨다.

			UpdateGameMoney();																// 금액 업데이트를 호출해준다.
		}

        // 경기 시작 전 릴레이 경주의 캐릭터를 처리해준다.
        if( VData != null )
        {
            VData.autoSetRelayCharacter();
        }

        // 구매형 아이템의 경우 게임시작시 강제로 구매과정으로 들어가게 된다.
        int usingGold 	= 0;
        if(ComData.itemInfo != null)
        {
            for( int i=0; i<ComData.itemInfo.Length; i++ )
            {
                if( ComData.itemInfo[i] == null )
                {
                    continue;
                }

                // Only items in positions 8 to 12 inclusive, of type BUFFER and marked
                // specialSelected, are bought at game start; all other items are left untouched.
                if( ComData.itemInfo[i].itemPosition >= 8 && ComData.itemInfo[i].itemPosition <= 12 && ComData.itemInfo[i].itemType == ItemType.BUFFER && ComData.itemInfo[i].specialSelected == YES)
                {
                    if (ComData.user != null)
                    {
                        if (ComData.itemInfo[i].buyType == BuyType.GOLD)
                        {
                            // An item the player cannot afford is deselected instead of bought.
                            // Example: with 300 gold and a 500 gold price it is dropped; with 800
                            // gold the balance becomes 300 and usingGold grows by 500. Star items
                            // are checked the same way against starCount.
                            if (ComData.user.goldCount < ComData.itemInfo[i].goldBuyPrice)
                            {
                                ComData.itemInfo[i].specialSelected = false;
                            }
                            else
                            {
                                ComData.user.SaveGoldCount(ComData.user.goldCount - ComData.itemInfo[i].goldBuyPrice);
                                usingGold += ComData.itemInfo[i].goldBuyPrice;
                            }
                        }
                        else if (ComData.itemInfo[i].buyType == BuyType.STAR)
                        {
                            if (ComData.user.starCount < ComData.itemInfo[i].starBuyPrice)
                            {
                                ComData.itemInfo[i].specialSelected = false;
                            }
                            else
                            {
                                ComData.user.SaveStarCount(ComData.user.starCount - ComData.itemInfo[i].starBuyPrice);
                            }
                        }

                        // Checked after payment, so a random-bike item that was deselected for
                        // lack of money does not trigger the random bike popup.
                        if (ComData.itemInfo[i].specialSelected == YES && ComData.itemInfo[i].itemSkillType == ItemSkillType.RANDOM_MOTO)
                        {
                            selectedRandomMoto = true;
                        }
                    }
                    else
                    {
                        // With no user loaded, every qualifying item is deselected and nothing is
                        // charged.
                        ComData.itemInfo[i].specialSelected = false;
                    }
                }
            }
        }
		
		UpdateGameMoney();																	// 금액 업데이트를 호출해준다.
		
        // From here on, Escape is ignored for the rest of this scene.
        isLoadGame = true;

        // Short-circuit order matters: usingGoldMissionCheck runs only when the mission table
        // exists, and it records gold progress even when the level test after it fails. Only when
        // it reports a completion and currentMissionLevel is above 1 is the previous level's item
        // shown; for example, level 3 shows item 2.
        if( ComData.subMissionTable != null && ctr.usingGoldMissionCheck( usingGold ) == YES && ComData.subMissionTable.currentMissionLevel > 1)
        {
			SubMissionItem	subMissionItem	= ComData.subMissionTable.getSubMissonItem( ComData.subMissionTable.currentMissionLevel - 1 );

            if(subMissionItem != null)
            {
				ctr.LoadSubMissionCompletePopup( subMissionItem, this.gameObject, "MissionCompleteInStartGame" );
				// Returning here leaves the rest of the start to MissionCompleteInStartGame, which
				// runs when the popup's button is pressed.
				return;
            }
        }

        // A random bike pick shows its popup and loads no scene here. Otherwise the loading popup
        // is shown and MainGame is loaded, or Tutorial if the tutorial is not finished.
        if (selectedRandomMoto == YES)
        {
            ctr.loadPopupRandomMoto();
        }
        else
        {
            ctr.loadPopupStartGame();

            if (ComData.isTutorialEnd == YES)
            {
                Application.LoadLevel("MainGame");
            }
            else
            {
                Application.LoadLevel("Tutorial");
            }
        }
    }

    /// <summary>
    /// Shows one full-screen view and hides the others. The requested view is created on first use
    /// from its prefab, loaded from Resources if unassigned. If it cannot be created, or the type
    /// matches none of the five branches, the method returns and the current screen stays as it is.
    /// </summary>
    public virtual void loadView( UI_VIEW_TYPE viewType )
    {
        if( ViewRoot == null )
        {
            return;
        }

        GameObject 	loadedView 	= null;

        if( viewType == UI_VIEW_TYPE.MAIN_VIEW )
        {
            if( mainView == null )
            {
                if(pf_mainView == null)
                {
                    pf_mainView = (GameObject) Resources.Load( "UI/View/Panel_Main", typeof( GameObject ) );
                }

                if( pf_mainView != null )
                {
                    mainView = NGUITools.AddChild( ViewRoot, pf_mainView );
                }
            }

            loadedView = mainView;
        }
        else if( viewType == UI_VIEW_TYPE.SHOP_VIEW )
        {
            if( shopView == null )
            {
                if(pf_shopView == null)
                {
                    pf_shopView = (GameObject) Resources.Load( "UI/View/Panel_Shop", typeof( GameObject ) );
                }

                if( pf_shopView != null )
                {
                    shopView = NGUITools.AddChild( ViewRoot, pf_shopView );
                }
            }

            loadedView = shopView;
        }
        else if( viewType == UI_VIEW_TYPE.CHAR_VIEW )
        {
            if( characterView == null )
            {
                if(pf_characterView == null)
                {
                    pf_characterView = (GameObject) Resources.Load( "UI/View/Panel_Character", typeof( GameObject ) );
                }

                if( pf_characterView != null )
                {
                    characterView = NGUITools.AddChild( ViewRoot, pf_characterView );
                }
            }

            loadedView = characterView;
        }
        else if( viewType == UI_VIEW_TYPE.MOTO_VIEW )
        {
            if( motoView == null )
            {
                if(pf_motoView == null)
                {
                    pf_motoView = (GameObject) Resources.Load( "UI/View/Panel_Moto", typeof( GameObject ) );
                }

                if( pf_motoView != null )
                {
                    motoView = NGUITools.AddChild( ViewRoot, pf_motoView );
                }
            }

            loadedView = motoView;
        }
        else if( viewType == UI_VIEW_TYPE.RESULT_VIEW )
        {
            if( resultView == null )
            {
                if(pf_resultView == null)
                {
                    pf_resultView = (GameObject) Resources.Load( "UI/View/Panel_Result", typeof( GameObject ) );
                }

                if( pf_resultView != null )
                {
                    resultView = NGUITools.AddChild( ViewRoot, pf_resultView );
                }
            }

            loadedView = resultView;
        }

        if( loadedView == null )
        {
            return;
        }

        // Other views are deactivated, not destroyed, so their state remains when they are shown
        // again.
        if(mainView != null && viewType != UI_VIEW_TYPE.MAIN_VIEW)
        {
            mainView.gameObject.SetActive(false);
        }

        if(shopView != null && viewType != UI_VIEW_TYPE.SHOP_VIEW)
        {
            shopView.gameObject.SetActive(false);
        }

        if(characterView != null && viewType != UI_VIEW_TYPE.CHAR_VIEW)
        {
            characterView.gameObject.SetActive(false);
        }

        if( motoView != null && viewType != UI_VIEW_TYPE.MOTO_VIEW )
        {
            motoView.gameObject.SetActive(false);
        }

        if( resultView != null && viewType != UI_VIEW_TYPE.RESULT_VIEW )
        {
            resultView.gameObject.SetActive(false);
        }

        loadedView.SetActive(true);
    }

    /// <summary>
    /// Hides every popup and shows panel3D again; Update uses it when Escape is pressed over
    /// popups.
    /// </summary>
    public virtual void closeAllPopup()
    {
		uiMainController	ctr				= this;
		
        ctr.unloadAllPopup();

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Hides popups without touching panel3D. The loadPopup methods call it first so that only one
    /// such popup is visible at a time.
    /// </summary>
    private void unloadAllPopup()
    {
        if( popupRecord != null )
        {
            popupRecord.gameObject.SetActive(false);
        }

        if( popupMission != null )
        {
            popupMission.gameObject.SetActive(false);
        }

        if( popupMessage != null )
        {
            popupMessage.gameObject.SetActive(false);
        }

        if( popupLoadGame != null )
        {
            popupLoadGame.gameObject.SetActive(false);
        }

        if( popupPurchase != null )
        {
            popupPurchase.gameObject.SetActive(false);
        }

        if( popupRandomBox != null )
        {
            popupRandomBox.gameObject.SetActive(false);
        }

        if( popupSelectRelay != null )
        {
            popupSelectRelay.gameObject.SetActive(false);
        }

        if( popupMaxscore != null )
        {
            popupMaxscore.gameObject.SetActive(false);
        }

        if( popupLevelup != null )
        {
            popupLevelup.gameObject.SetActive(false);
        }

        if( popupMissionComplete != null )
        {
            popupMissionComplete.gameObject.SetActive(false);
        }

        if( popupSubmissionComplete != null )
        {
            popupSubmissionComplete.gameObject.SetActive(false);
        }

        if( popupRankup != null )
        {
            popupRankup.gameObject.SetActive(false);
        }

        if( popupSetting != null )
        {
            popupSetting.gameObject.SetActive(false);
        }

        if( popupPost != null )
        {
            popupPost.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True when any of the listed popups is active. popupLoadGame is not part of this check;
    /// Update tests it separately so that Escape does nothing while it shows.
    /// </summary>
    private bool isPopupLoaded()
    {
		bool		YES				= true;
		
        return( popupRecord != null && popupRecord.gameObject.activeSelf == YES ||
                popupMission != null && popupMission.gameObject.activeSelf == YES ||
                popupMessage != null && popupMessage.gameObject.activeSelf == YES ||
                popupPurchase != null && popupPurchase.gameObject.activeSelf == YES ||
                popupRandomBox != null && popupRandomBox.gameObject.activeSelf == YES ||
                popupSelectRelay != null && popupSelectRelay.gameObject.activeSelf == YES ||
                popupRandomMoto != null && popupRandomMoto.gameObject.activeSelf == YES ||
                popupMaxscore != null && popupMaxscore.gameObject.activeSelf == YES ||
                popupLevelup != null && popupLevelup.gameObject.activeSelf == YES ||
                popupMissionComplete != null && popupMissionComplete.gameObject.activeSelf == YES ||
                popupSubmissionComplete != null && popupSubmissionComplete.gameObject.activeSelf == YES ||
                popupRankup != null && popupRankup.gameObject.activeSelf == YES ||
                popupSetting != null && popupSetting.gameObject.activeSelf == YES ||
                popupPost != null && popupPost.gameObject.activeSelf == YES
              ); 
    }

    /// <summary>
    /// Pattern shared by the loadPopup methods below: hide other popups, load the prefab once,
    /// create the instance once under ViewRoot at z -10, activate it, and hide panel3D.
    /// </summary>
    private void loadPopupRecord()
    {
		uiMainController	ctr				= this;
		
        ctr.unloadAllPopup();

        if( popupRecord == null )
        {
			if( ctr.pf_popupRecord == null )
            {
				ctr.pf_popupRecord = (GameObject) Resources.Load( "UI/View/Popup_Record", typeof( GameObject ) );
            }

			if( ctr.pf_popupRecord != null )
            {
                popupRecord = NGUITools.AddChild( ViewRoot, ctr.pf_popupRecord );
				if( popupRecord != null )
				{
					popupRecord.transform.localPosition = new Vector3( 0, 0, -10 );
				}
            }
		}
		
        if( popupRecord != null )
        {
            popupRecord.gameObject.SetActive(true);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unload counterpart: hides the popup and reactivates panel3D regardless of other popups,
    /// unlike unloadPopupMessage.
    /// </summary>
    private void unloadPopupRecord()
    {
        if( popupRecord != null )
        {
            popupRecord.gameObject.SetActive(false);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Mission list popup, opened by OnMissionButtonClick and closed by OnMissionPopupConfirmClick.
    /// </summary>
    private void loadPopupMission()
    {
		uiMainController	ctr				= this;
		
        ctr.unloadAllPopup();

        if( popupMission == null )
        {
			if( ctr.pf_popupMission == null )
            {
				ctr.pf_popupMission = (GameObject) Resources.Load( "UI/View/Popup_Mission", typeof( GameObject ) );
            }
			
			if( ctr.pf_popupMission != null )
            {
                popupMission = NGUITools.AddChild( ViewRoot, ctr.pf_popupMission );
				if( popupMission != null )
				{
					popupMission.transform.localPosition = new Vector3( 0, 0, -10 );
				}
            }
		}
		
        if( popupMission != null )
        {
            popupMission.gameObject.SetActive(true);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    private void unloadPopupMission()
    {
        if( popupMission != null )
        {
            popupMission.gameObject.SetActive(false);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The message popup keeps other popups open and sits at z -20 instead of the usual -10, so it
    /// can be layered over them.
    /// </summary>
    private void loadPopupMessage()
    {
		uiMainController	ctr		= this;

        if( popupMessage == null )
        {
			if( ctr.pf_popupMessage == null )
            {
				ctr.pf_popupMessage= (GameObject) Resources.Load( "UI/View/Popup_Message", typeof( GameObject ) );
            }
			
			if( ctr.pf_popupMessage != null )
            {
                popupMessage = NGUITools.AddChild( ViewRoot, ctr.pf_popupMessage );
                if (popupMessage != null)
                {
                    popupMessage.transform.localPosition = new Vector3(0, 0, -20);
                }
            }
        }

        if( popupMessage != null )
        {
            popupMessage.gameObject.SetActive(true);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// panel3D comes back only if no other popup is still open, because this popup may have been
    /// shown over another one.
    /// </summary>
    private void unloadPopupMessage()
    {
		uiMainController	ctr		= this;
		
        if( popupMessage != null )
        {
            popupMessage.gameObject.SetActive(false);
        }

        if( ctr.isPopupLoaded() == false && panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Loading popup shown just before the scene change. It hides other popups but leaves panel3D
    /// as it is, and Update blocks Escape while it is active.
    /// </summary>
    private void loadPopupStartGame()
    {
		uiMainController ctr = this;
		
        ctr.unloadAllPopup();

        if( popupLoadGame == null )
        {
			if( ctr.pf_popupLoadGame == null )
            {
				ctr.pf_popupLoadGame = (GameObject) Resources.Load( "UI/View/Popup_LoadGame", typeof( GameObject ) );
            }

			if( ctr.pf_popupLoadGame != null )
            {
                popupLoadGame = NGUITools.AddChild( ViewRoot, ctr.pf_popupLoadGame );
				if( popupLoadGame != null )
				{
					popupLoadGame.transform.localPosition = new Vector3( 0, 0, -10 );
				}
			}
		}

        if( popupLoadGame != null )
        {
            popupLoadGame.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Purchase popup used by the currency buttons; UpdateGameMoney also refreshes it while it is
    /// active.
    /// </summary>
    private void loadPopupPurchase()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadAllPopup();

        if( popupPurchase == null )
        {
			if( ctr.pf_popupPurchase == null )
            {
				ctr.pf_popupPurchase = (GameObject) Resources.Load( "UI/View/Popup_Purchase", typeof( GameObject ) );
            }

            if( ctr.pf_popupPurchase != null )
            {
                popupPurchase = NGUITools.AddChild( ViewRoot, ctr.pf_popupPurchase );
                if (popupPurchase != null)
                {
                    popupPurchase.transform.localPosition = new Vector3(0, 0, -10);
                }
            }
        }

        if( popupPurchase != null )
        {
            popupPurchase.gameObject.SetActive(true);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    private void unloadPopupPurchase()
    {
        if( popupPurchase != null )
        {
            popupPurchase.gameObject.SetActive(false);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Random box popup, filled by LoadRandomBoxPopup after it is shown.
    /// </summary>
    private void loadPopupRandomBox()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadAllPopup();

        if( popupRandomBox == null )
        {
			if( ctr.pf_popupRandomBox == null )
            {
				ctr.pf_popupRandomBox = (GameObject) Resources.Load( "UI/View/Popup_RandomBox", typeof( GameObject ) );
            }

			if( ctr.pf_popupRandomBox != null )
            {
                popupRandomBox = NGUITools.AddChild( ViewRoot, ctr.pf_popupRandomBox );
				if( popupRandomBox != null )
				{
					popupRandomBox.transform.localPosition = new Vector3( 0, 0, -10 );
				}
            }
		}

        if( popupRandomBox != null )
        {
            popupRandomBox.gameObject.SetActive(true);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    private void unloadPopupRandomBox()
    {
        if( popupRandomBox != null )
        {
            popupRandomBox.gameObject.SetActive(false);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Relay selection popup, following the same pattern as loadPopupRecord.
    /// </summary>
    private void loadPopupSelectRelay()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadAllPopup();

        if( popupSelectRelay == null )
        {
			if( ctr.pf_popupSelectRelay == null )
            {
				ctr.pf_popupSelectRelay = (GameObject) Resources.Load( "UI/View/Popup_SelectRelay", typeof( GameObject ) );
            }

			if( ctr.pf_popupSelectRelay != null )
            {
                popupSelectRelay = NGUITools.AddChild( ViewRoot, ctr.pf_popupSelectRelay );
				if( popupSelectRelay != null )
				{
					popupSelectRelay.transform.localPosition = new Vector3( 0, 0, -10 );
				}
            }
        }

        if( popupSelectRelay != null )
        {
            popupSelectRelay.gameObject.SetActive(true);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    private void unloadPopupSelectRelay()
    {
        if( popupSelectRelay != null )
        {
            popupSelectRelay.gameObject.SetActive(false);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Random bike popup, shown by loadMainGame or MissionCompleteInStartGame in place of the
    /// direct scene load.
    /// </summary>
    private void loadPopupRandomMoto()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadAllPopup();

        if( popupRandomMoto == null )
        {
			if( ctr.pf_popupRandomMoto == null )
            {
				ctr.pf_popupRandomMoto = (GameObject) Resources.Load( "UI/View/Popup_RandomMoto", typeof( GameObject ) );
            }

			if( ctr.pf_popupRandomMoto != null )
            {
                popupRandomMoto = NGUITools.AddChild( ViewRoot, ctr.pf_popupRandomMoto );
				if( popupRandomMoto != null )
				{
					popupRandomMoto.transform.localPosition = new Vector3( 0, 0, -10 );
				}
            }
        }

        if( popupRandomMoto != null )
        {
            popupRandomMoto.gameObject.SetActive(true);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    private void unloadPopupRandomMoto()
    {
        if( popupRandomMoto != null )
        {
            popupRandomMoto.gameObject.SetActive(false);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Max score popup; OnLoadMaxScorePopup sets its score after this returns.
    /// </summary>
    private void loadPopupMaxscore()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadAllPopup();

        if( popupMaxscore == null )
        {
			if( ctr.pf_popupMaxscore == null )
            {
				ctr.pf_popupMaxscore = (GameObject) Resources.Load( "UI/View/Popup_MaxScore", typeof( GameObject ) );
            }

			if( ctr.pf_popupMaxscore != null )
            {
                popupMaxscore = NGUITools.AddChild( ViewRoot, ctr.pf_popupMaxscore );
				if( popupMaxscore != null )
				{
					popupMaxscore.transform.localPosition = new Vector3( 0, 0, -10 );
				}
            }
        }

        if( popupMaxscore != null )
        {
            popupMaxscore.gameObject.SetActive(true);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    private void unloadPopupMaxscore()
    {
        if( popupMaxscore != null )
        {
            popupMaxscore.gameObject.SetActive(false);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Level-up popup, filled by LoadLevelupPopup.
    /// </summary>
    private void loadPopupLevelup()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadAllPopup();

        if( popupLevelup == null )
        {
			if( ctr.pf_popupLevelup == null )
            {
				ctr.pf_popupLevelup = (GameObject) Resources.Load( "UI/View/Popup_Levelup", typeof( GameObject ) );
            }

			if( ctr.pf_popupLevelup != null )
            {
                popupLevelup = NGUITools.AddChild( ViewRoot, ctr.pf_popupLevelup );
				if( popupLevelup != null )
				{
					popupLevelup.transform.localPosition = new Vector3( 0, 0, -10 );
				}
            }
        }

        if( popupLevelup != null )
        {
            popupLevelup.gameObject.SetActive(true);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    private void unloadPopupLevelup()
    {
        if( popupLevelup != null )
        {
            popupLevelup.gameObject.SetActive(false);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }
	
    /// <summary>
    /// One instance serves both LoadDeliveryCompletePopup and LoadDayMissionCompletePopup.
    /// </summary>
    private void loadPopupMissionComplete()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadAllPopup();

        if( popupMissionComplete == null )
        {
			if( ctr.pf_popupMissionComplete == null )
            {
				ctr.pf_popupMissionComplete = (GameObject) Resources.Load( "UI/View/Popup_MissionComplete", typeof( GameObject ) );
            }

			if( ctr.pf_popupMissionComplete != null )
            {
                popupMissionComplete = NGUITools.AddChild( ViewRoot, ctr.pf_popupMissionComplete );
				if( popupMissionComplete != null )
				{
					popupMissionComplete.transform.localPosition = new Vector3( 0, 0, -10 );
				}
            }
        }

        if( popupMissionComplete != null )
        {
            popupMissionComplete.gameObject.SetActive(true);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    private void unloadPopupMissionComplete()
    {
        if( popupMissionComplete != null )
        {
            popupMissionComplete.gameObject.SetActive(false);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sub-mission completion popup, also shown in the middle of a game start by loadMainGame.
    /// </summary>
    private void loadSubMissionCompletePopup()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadAllPopup();

        if( popupSubmissionComplete == null )
        {
			if( ctr.pf_popupSubmissionComplete == null )
            {
				ctr.pf_popupSubmissionComplete = (GameObject) Resources.Load( "UI/View/Popup_SubmissionComplete", typeof( GameObject ) );
            }

			if( ctr.pf_popupSubmissionComplete != null )
            {
                popupSubmissionComplete = NGUITools.AddChild( ViewRoot, ctr.pf_popupSubmissionComplete );
				if( popupSubmissionComplete != null )
				{
					popupSubmissionComplete.transform.localPosition = new Vector3( 0, 0, -10 );
				}
            }
        }

        if( popupSubmissionComplete != null )
        {
            popupSubmissionComplete.gameObject.SetActive(true);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    private void unloadSubMissionCompletePopup()
    {
        if( popupSubmissionComplete != null )
        {
            popupSubmissionComplete.gameObject.SetActive(false);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Rank-up popup, filled by LoadRankupPopup.
    /// </summary>
    private void loadPopupRankup()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadAllPopup();

        if( popupRankup == null )
        {
			if( ctr.pf_popupRankup == null )
            {
				ctr.pf_popupRankup = (GameObject) Resources.Load( "UI/View/Popup_Rankup", typeof( GameObject ) );
            }

			if( ctr.pf_popupRankup != null )
            {
                popupRankup = NGUITools.AddChild( ViewRoot, ctr.pf_popupRankup );
				if( popupRankup != null )
				{
					popupRankup.transform.localPosition = new Vector3( 0, 0, -10 );
				}
            }
        }

        if( popupRankup != null )
        {
            popupRankup.gameObject.SetActive(true);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    private void unloadPopupRankup()
    {
        if( popupRankup != null )
        {
            popupRankup.gameObject.SetActive(false);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Settings popup, opened by OnClickSetting and closed by OnSettingPopupClose.
    /// </summary>
    private void loadPopupSetting()
    {
		uiMainController	ctr		= this;
		
        ctr.unloadAllPopup();

        if( popupSetting == null )
        {
			if( ctr.pf_popupSetting == null )
            {
				ctr.pf_popupSetting = (GameObject) Resources.Load( "UI/View/Popup_Setting", typeof( GameObject ) );
            }

            if (ctr.pf_popupSetting != null)
            {
                popupSetting = NGUITools.AddChild( ViewRoot, ctr.pf_popupSetting );
                if (popupSetting != null)
                {
                    popupSetting.transform.localPosition = new Vector3( 0, 0, -10 );
                }
            }
        }

        if( popupSetting != null )
        {
            popupSetting.gameObject.SetActive(true);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    private void unloadPopupSetting()
    {
        if( popupSetting != null )
        {
            popupSetting.gameObject.SetActive(false);
        }

        if( panel3D != null )
        {
            panel3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Post popup, opened by OnClickPost and closed by OnPostPopupClose.
    /// </summary>
    private void loadPopupPost()
    {
        uiMainController ctr = this;

        ctr.unloadAllPopup();

        if (popupPost == null)
        {
            if (ctr.pf_popupPost == null)
            {
                ctr.pf_popupPost = (GameObject)Resources.Load("UI/View/Popup_Post", typeof(GameObject));
            }

            if (ctr.pf_popupPost != null)
            {
                popupPost = NGUITools.AddChild(ViewRoot, ctr.pf_popupPost);
                if (popupPost != null)
                {
                    popupPost.transform.localPosition = new Vector3(0, 0, -10);
                }
            }
        }

        if (popupPost != null)
        {
            popupPost.gameObject.SetActive(true);
        }

        if (panel3D != null)
        {
            panel3D.gameObject.SetActive(false);
        }
    }

    private void unloadPopupPost()
    {
        if (popupPost != null)
        {
            popupPost.gameObject.SetActive(false);
        }

        if (panel3D != null)
        {
            panel3D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Adds the gold spent at game start to each unfinished Using_Gold slot of the current
    /// sub-mission and reports whether a mission was completed. Returns false for zero or negative
    /// gold or when there is no current mission. Expects ComData.subMissionTable to be non-null,
    /// which loadMainGame checks first.
    /// </summary>
    private bool usingGoldMissionCheck( int usingGold )
    {
        bool 			YES 				= true;
		uiMainController	ctr				= uiMainController.mainController;
		
        if( usingGold <= 0 )
        {
            return false;
        }

        SubMissionItem 	missionItem			= ComData.subMissionTable.currentMission;
        if( missionItem == null )
        {
            return false;
        }

        string 			missionDescription 	= null;
        // Each of the three slots is checked on its own. If several complete at once, later slots
        // overwrite missionDescription, so the text of the highest completed slot is shown; for
        // example, if slots 1 and 3 both complete, slot 3's explanation is animated.
        if(missionItem.missionType1 == SubMissionType.Using_Gold )
        {
            if( missionItem.getMissionComplete1() == false && ComData.subMissionTable.addMissionCompleteValue( 1, usingGold ) == YES )
            {
                missionDescription 	= missionItem.getMisstionExplain1();
            }
        }

        if(missionItem.missionType2 == SubMissionType.Using_Gold )
        {
            if( missionItem.getMissionComplete2() == false && ComData.subMissionTable.addMissionCompleteValue( 2, usingGold ) == YES )
            {
                missionDescription 	= missionItem.getMisstionExplain2();
            }
        }

        if(missionItem.missionType3 == SubMissionType.Using_Gold )
        {
            if( missionItem.getMissionComplete3() == false && ComData.subMissionTable.addMissionCompleteValue( 3, usingGold ) == YES )
            {
                missionDescription 	= missionItem.getMisstionExplain3();
            }
        }

        if( missionDescription != null )
        {
            ctr.LoadAnimationPopup( missionDescription );
        }

        // The result depends on nowCompleteMissions, not on the slots above. The list is cleared
        // here so the same completion is not reported twice.
        if(ComData.subMissionTable.nowCompleteMissions != null && ComData.subMissionTable.nowCompleteMissions.length > 0)
        {
            ComData.subMissionTable.nowCompleteMissions.Clear();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Callback of the sub-mission popup opened from loadMainGame. It hides that popup and resumes
    /// the start exactly as loadMainGame would have done.
    /// </summary>
    public virtual void MissionCompleteInStartGame()
    {
		bool				YES				= true;
		uiMainController	ctr				= this;
		
        ctr.unloadSubMissionCompletePopup();

        if (selectedRandomMoto == YES)
        {
            ctr.loadPopupRandomMoto();
        }
        else
        {
            ctr.loadPopupStartGame();

            if (ComData.isTutorialEnd == YES)
            {
                Application.LoadLevel("MainGame");
            }
            else
            {
                Application.LoadLevel("Tutorial");
            }
        }
    }

    /// <summary>
    /// Forwards a Facebook logout to the main view's controller, if the main view has been created.
    /// </summary>
    public virtual void OnFacebookLogout()
    {
        if (mainView != null)
        {
            uiMainViewController MV = (uiMainViewController)mainView.GetComponent(typeof(uiMainViewController));
            if (MV != null)
                MV.OnFacebookLogout();
        }
    }
	
	/// <summary>
	/// Plays or stops the AudioSource on this object according to ComData.soundBGM; Awake calls it
	/// after the settings are loaded.
	/// </summary>
	public virtual void setBGMSound()
	{
		bool			YES			= true;
		
        if(ComData.soundBGM == YES)
        {
            this.audio.Play();
        }
        else
        {
            this.audio.Stop();
        }
	}
}
