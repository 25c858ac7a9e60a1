/*
 * Shows and changes sound settings and offers tutorial replay, a support mail link, FB logout and
 * closing. Awake copies the stored BGM and effect flags into the checkboxes, checkbox callbacks
 * save changes through ComData, and the other buttons hand off to the main controller, the FB
 * session or a scene load.
 */
using UnityEngine;
using System;

[Serializable]
public class PopupSetting : MonoBehaviour
{	

	
	#region members
	
	public UICheckbox	SoundBGM;
	public UICheckbox	SoundEffect;
	
	
	#endregion
	
	#region monobihaviour methods
	
	// Use this for initialization
	public virtual void  Awake (){
		// Done in Awake so the checkboxes reflect saved values before the popup is first shown.
		if( SoundBGM != null)
		{
			if( ComData.soundBGM == false)
				SoundBGM.isChecked = false;
			else
				SoundBGM.isChecked = true;
		}
		
		if( SoundEffect != null)
		{
			if( ComData.soundEffect == false)
				SoundEffect.isChecked = false;
			else
				SoundEffect.isChecked = true;
		}
	}
	
	// Use this for initialization
	public virtual void  Start (){
		
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	
	#endregion
	
	#region event handle methods
	
	public virtual void OnActivateBGM(bool mChecked)
	{
		// A call carrying the already stored value returns early, so a repeated notification
		// neither saves nor reapplies.
		if( ComData.soundBGM == mChecked)
			return;
		
		ComData.saveSoundBGM(mChecked);
		// Saving alone doesn't change playback; the main controller applies the new BGM state.
		uiMainController.mainController.setBGMSound();		
	}

	public virtual void OnActivateEffectSound(bool mChecked)
	{
		if( ComData.soundEffect == mChecked)
			return;
		
		ComData.saveSoundEffect(mChecked);
	}
	
	public virtual void OnTutorial()
	{
		// Set before loading so the Tutorial scene can tell it was opened as a replay.
		ComData.replayTutorial = true;
		
		Application.LoadLevel("Tutorial");		
	}
	
	public virtual void OnInquire()
	{		
		string url = "mailto:" + "support@studio.example";
		Application.OpenURL(url);
	}
	
	public virtual void OnFacebook()
	{
		// Nothing happens when no session is logged in.
		if( FB.IsLoggedIn == true)
		{
			FB.Logout();
			
			if( uiMainController.mainController != null)
				uiMainController.mainController.OnFacebookLogout();
		}
	}
	
	public virtual void OnClose()
	{
		if( uiMainController.mainController != null)
			uiMainController.mainController.OnSettingPopupClose();
	}
	
	
	#endregion
}
