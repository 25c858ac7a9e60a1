/*
 * Shows a message popup with one or two buttons. MessageButtonInfo bundles a button kind with the
 * object and method name the button should call. Each setMessageInfo call sets the text, hides all
 * seven buttons, then activates, positions and wires the chosen ones through UIButtonMessage. A
 * single button sits at the center, and a pair sits to the left and right. The static strings are
 * Korean message texts paired with English ones of the same suffix, for callers to pass in.
 */
using UnityEngine;
using System;

/// <summary>
/// 메세지 팝업의 버튼 정보.
/// </summary>
[System.Serializable]
public class MessageButtonInfo
{
	public MessageButtonType ButtonType;
	public GameObject ButtonTarget;
	public string ButtonFunction;

	/// <summary>
	/// Initializes a new instance of the <see cref="MessageButtonInfo"/> class.
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='target'>
	/// Target.
	/// </param>
	/// <param name='fncName'>
	/// Function Name.
	/// </param>
	public MessageButtonInfo( MessageButtonType type, GameObject target, string fncName )
	{
		ButtonType = MessageButtonType.YES;
		ButtonType = type;
		ButtonTarget = target;
		ButtonFunction = fncName;
	}
}

/// <summary>
/// Popup message.
/// </summary>
[System.Serializable]
public class PopupMessage : MonoBehaviour
{
	public UILabel labelMessage;		//메세지 내용;

	public GameObject mButtonYes;
	public GameObject mButtonNo;
	public GameObject mButtonConfirm;
	public GameObject mButtonClose;
	public GameObject mButtonCancel;
	public GameObject mButtonBuy;
	public GameObject mButtonExit;
	
	/// <summary>
	/// These are local positions relative to the buttons' parent: center x=0, left x=-116 and right
	/// x=116, all at y=-190.
	/// </summary>
	private Vector3 positionCenter;
	private Vector3 positionLeft;
	private Vector3 positionRight;

	/// <summary>
	/// The layout positions are set at construction, so they hold before any setMessageInfo call.
	/// </summary>
	public PopupMessage()
	{
		positionCenter = new Vector3( 0, -190, 0 );
		positionLeft = new Vector3( -116, -190, 0 );
		positionRight = new Vector3( 116, -190, 0 );
	}

	/// <summary>
	/// MSG-prefixed strings are Korean, and the E_MSG string with the same number is the English
	/// text.
	/// </summary>
	[System.NonSerialized]
	public static string MSG002 = "금장갑이 부족합니다. 충전하시겠습니까?";
	[System.NonSerialized]
	public static string MSG004 = "골드가 부족합니다. 충전하시겠습니까?";
	[System.NonSerialized]
	public static string MSG010 = "게임을 종료하시겠습니까?";
	[System.NonSerialized]
	public static string MSG0101 = "타이어가 부족합니다. 충전하시겠습니까?";
	[System.NonSerialized]
	public static string MSG0102 = "이어달리기 캐릭터로 선택하시겠습니까?";
	[System.NonSerialized]
	public static string E_MSG002 = "Gloves of gold is missing. Do you want to charge?";
	[System.NonSerialized]
	public static string E_MSG004 = "Gold is missing. Do you want to charge?";
	[System.NonSerialized]
	public static string E_MSG010 = "Are you sure you want to exit the game?";
	[System.NonSerialized]
	public static string E_MSG0101 = "Tire is missing. Do you want to charge?";
	[System.NonSerialized]
	public static string E_MSG0102 = "Are you sure you want to select a running character followed?";

	// Use this for initialization
	public virtual void Start ()
	{
		
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		
	}
	
	public virtual void setMessageInfo(string msg, MessageButtonInfo info )
	{
		// A null info returns before the label changes, so the previous message and buttons stay
		// on screen.
		if( info == null )
			return;
		
		if( labelMessage != null )
			labelMessage.text = msg;

		// Hiding everything first stops buttons from an earlier call from staying visible beside
		// the new ones.
		this.disableAllButton();
		this.setButton( info.ButtonType, positionCenter, info.ButtonTarget, info.ButtonFunction );
	}

	public virtual void setMessageInfo( string msg, MessageButtonInfo info1, MessageButtonInfo info2)
	{
		// Both infos are required; if either is null, nothing changes.
		if(  info1 == null || info2 == null )
			return;
		
		if( labelMessage != null )
			labelMessage.text = msg;

		this.disableAllButton();
		// info1 goes on the left and info2 on the right. If both name the same button type, that
		// one button is set twice and ends at the right position, wired to info2.
		this.setButton( info1.ButtonType, positionLeft, info1.ButtonTarget, info1.ButtonFunction );
		this.setButton( info2.ButtonType, positionRight, info2.ButtonTarget, info2.ButtonFunction );
	}

	//-- Private Functions ------------------------------------------------
	//비활성화;
	private void disableAllButton()
	{
		if( mButtonYes != null ) mButtonYes.gameObject.SetActive( false );
		if( mButtonNo != null ) mButtonNo.gameObject.SetActive( false );
		if( mButtonConfirm != null ) mButtonConfirm.gameObject.SetActive( false );
		if( mButtonClose != null ) mButtonClose.gameObject.SetActive( false );
		if( mButtonCancel != null ) mButtonCancel.gameObject.SetActive( false );
		if( mButtonBuy != null ) mButtonBuy.gameObject.SetActive( false );
		if( mButtonExit != null ) mButtonExit.gameObject.SetActive( false );
	}
	
	//버튼 셋팅.
	private void setButton( MessageButtonType type, Vector3 position, GameObject target, string func ){
		GameObject buttonObj = null;
		// A type with no case leaves buttonObj null, so no button is shown for it.
		switch( type ){
		case MessageButtonType.YES :		buttonObj = mButtonYes; break;
		case MessageButtonType.NO :			buttonObj = mButtonNo; break;
		case MessageButtonType.CONFIRM :	buttonObj = mButtonConfirm; break;
		case MessageButtonType.CLOSE :		buttonObj = mButtonClose; break;
		case MessageButtonType.CANCEL :		buttonObj = mButtonCancel; break;
		case MessageButtonType.BUY :		buttonObj = mButtonBuy; break;
		case MessageButtonType.EXIT_GAME :	buttonObj = mButtonExit; break;
		}
		
		if( buttonObj != null ){
			buttonObj.gameObject.SetActive( true );
			buttonObj.transform.localPosition = position;
			// The button's UIButtonMessage gets the target and method, so a click calls func on
			// target.
			UIButtonMessage msg = (UIButtonMessage) buttonObj.gameObject.GetComponent( typeof(UIButtonMessage) );
			if( msg != null ){
				msg.target = target;
				msg.functionName = func;
			}
		}
	}
}
