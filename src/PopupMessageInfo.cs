/*
 * A serializable data holder that pairs a POPUP_TYPE with a title and an optional subtitle for a
 * popup message.
 */
using UnityEngine;

[System.Serializable]
public class PopupMessageInfo{
	public POPUP_TYPE messageType = POPUP_TYPE.NONE;
	public string messageTitle;
	public string messageSubTitle;

	public PopupMessageInfo(){
		messageType = POPUP_TYPE.NONE;
		messageTitle = null;
		messageSubTitle = null;
	}
	
	/// <summary>
	/// The subtitle keeps its default of null.
	/// </summary>
	public PopupMessageInfo( POPUP_TYPE type, string msgTitle ){
		messageType = type;
		messageTitle = msgTitle;
	}
	
	public PopupMessageInfo( POPUP_TYPE type, string msgTitle, string msgSubTitle){
		messageType = type;
		messageTitle = msgTitle;
		messageSubTitle = msgSubTitle;
	}
}
