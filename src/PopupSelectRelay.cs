/*
 * Lets the player pick a relay character from the owned characters other than the one currently
 * selected. On enable, initCharInfo builds the candidate list and displayView shows up to sixteen
 * face icons, highlighting the stored relay choice or saving the last candidate when none matches.
 * Click handlers move the highlight, and closing saves the pick through ComData.user before
 * notifying the main controller. currentSelected is a 1-based index into chars with 0 meaning
 * nothing selected, and both are reset on disable.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class PopupSelectRelay : MonoBehaviour
{
 	
	#region members
	
	/// <summary>
	/// Shown when there is at least one candidate; commentView is shown instead when the list is
	/// empty.
	/// </summary>
	public GameObject charView;
	public GameObject commentView;	
	
	/// <summary>
	/// Slot arrays indexed by position in chars; displayView expects at least as many entries as
	/// the candidates it shows.
	/// </summary>
	public UITexture[]	charImage;
	public UITexture[]	selectIcon;
	
	/// <summary>
	/// Holds CharInfo entries in display order, so slot i shows chars[i].
	/// </summary>
	private ArrayList 	chars = new ArrayList();
	
	private int currentSelected = 0;

	#endregion
	
	
	#region monobihaviour methods
	
	// Use this for initialization
	public virtual void  Start (){
		
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	
	#endregion
	
	#region public methods
	
	public virtual void  OnEnable (){
		// Reset before displayView so a match or fallback found there is the only source of the
		// selection.
		currentSelected = 0;
		
		initCharInfo();
		displayView();
	}
	
	public virtual void  OnDisable (){
		currentSelected = 0;
		// Clearing here together with initView leaves the popup blank until the next OnEnable
		// rebuilds it.
		chars.Clear();
		
		initView();
	}
	
	
	// display touch event
	public virtual void OnChar1Clicked()
	{
		// Buttons pass 1-based slot numbers, so OnChar1Clicked targets chars[0].
		selectClick(1);
	}
	
	public virtual void OnChar2Clicked()
	{
		selectClick(2);
	}
	
	public virtual void OnChar3Clicked()
	{
		selectClick(3);
	}
	
	public virtual void OnChar4Clicked()
	{
		selectClick(4);
	}
	
	public virtual void OnChar5Clicked()
	{
		selectClick(5);
	}
	
	public virtual void OnChar6Clicked()
	{
		selectClick(6);
	}
	
	public virtual void OnChar7Clicked()
	{
		selectClick(7);
	}
	
	public virtual void OnChar8Clicked()
	{
		selectClick(8);
	}
	
	public virtual void OnChar9Clicked()
	{
		selectClick(9);
	}
	
	public virtual void OnChar10Clicked()
	{
		selectClick(10);
	}
	
	public virtual void OnChar11Clicked()
	{
		selectClick(11);
	}
	
	public virtual void OnChar12Clicked()
	{
		selectClick(12);
	}
	
	public virtual void OnChar13Clicked()
	{
		selectClick(13);
	}
	
	public virtual void OnChar14Clicked()
	{
		selectClick(14);
	}
	
	public virtual void  OnChar15Clicked (){
		selectClick(15);
	}

	public virtual void  OnChar16Clicked (){
		selectClick(16);
	}
	
	public virtual void OnCloseButtonClick()
	{		
		// save relay character
	
		if( currentSelected > 0 && currentSelected <= chars.Count && ComData.user != null)
		{
			// The bounds check above keeps currentSelected - 1 inside chars; e.g. currentSelected
			// 3 reads chars[2].
			CharInfo charInfo = (CharInfo)chars[currentSelected - 1];
		
			if( charInfo != null)
			{
				// Saves only when the choice differs from the stored relayChar, so closing without
				// a change writes nothing; ComData.relayCharacter is updated together with the
				// saved ID.
				if( charInfo.charID != ComData.user.relayChar)
				{
					ComData.user.SaveRelayChar(charInfo.charID);
					ComData.relayCharacter = charInfo;
				}
			}
		}			
		
		// The main controller is notified whether or not anything was saved.
		uiMainController controller = uiMainController.mainController;
		if( controller != null) controller.OnSelectRelayPopupClose();			
	}

	#endregion
	
	#region private methods
	
	private void initCharInfo()
	{
		// Cleared first so repeated calls don't duplicate entries.
		chars.Clear();
		
		if( ComData.character == null)
			return;
		
		for( int i = 0; i < ComData.character.Length; i++)
		{
			CharInfo charInfo = ComData.character[i];
			if( charInfo == null)
				continue;
			
			if( ComData.selectedCharacter != null)
			{
				// Skips the character currently in play so it can't also be chosen as relay.
				if( ComData.selectedCharacter.charID == charInfo.charID)	// except select character
					continue;
			}
				
			// Only possessed characters become candidates; null slots in ComData.character are
			// skipped.
			if( charInfo.isPossession() == true)	// only possessived char
			{
				chars.Add(charInfo);
			}				
		}			
	}
	
	private void initCharView()
	{
		for( int i = 0; i < charImage.Length; i++)
		{
			UITexture icon = charImage[i];
			
			if( icon != null)
			{
				// The texture is cleared as well as hidden so a stale face can't reappear when the
				// slot is reactivated.
				icon.mainTexture = null;
				icon.gameObject.SetActive(false);
			}
		}
	}
	
	private void initSelectIcon()
	{
		for( int i = 0; i < selectIcon.Length; i++)
		{
			UITexture icon = selectIcon[i];
			
			if( icon != null)
				icon.gameObject.SetActive(false);
		}
	}
	
	private void initView()
	{
		initCharView();
		initSelectIcon();
		
		if( charView != null)
			charView.SetActive(false);
		if( commentView != null)
			commentView.SetActive(false);	
	}

	private void displayView()
	{
		// Starts from a fully hidden state so slots left over from a longer earlier list stay
		// hidden.
		initView();
		
		if( chars == null || chars.Count <= 0)
		{
			if( charView != null)
				charView.SetActive(false);
			if( commentView != null)
				commentView.SetActive(true);		
		}
		else
		{
			if( charView != null)
				charView.SetActive(true);
			if( commentView != null)
				commentView.SetActive(false);						
		
			// find character selection
			int selectedId = 0;
			if( ComData.user != null)
				selectedId = ComData.user.LoadRelayChar();
		
			// update char image
			for( int i = 0; i < chars.Count; i++)
			{
				// At most sixteen slots are filled, matching the sixteen click handlers.
				if( i >= 16)	break;
			
				CharInfo charInfo = (CharInfo)chars[i];
				if( charInfo == null)	continue;
				
				UITexture icon = charImage[i];
				UITexture selectIcon = this.selectIcon[i];				
				
				icon.gameObject.SetActive(true);
				icon.mainTexture = charInfo.getFaceIcon();
		
				if( selectedId == charInfo.charID)
				{
					selectIcon.gameObject.SetActive(true);
					
					// Stores position plus one, e.g. a match at i = 2 makes currentSelected 3.
					currentSelected = i + 1;
				}
			}	
			
			// if character not selected, select last index character
			if( currentSelected <= 0 && chars.Count > 0 && ComData.user != null)
			{
				// When no candidate matches the saved ID, the last candidate is chosen and saved
				// at once, so the stored relay then points at a listed character.
				CharInfo charInfo = (CharInfo)chars[chars.Count - 1];
				if( charInfo != null)
				{
					ComData.user.SaveRelayChar(charInfo.charID);
					selectedId = ComData.user.relayChar;
					
					ComData.relayCharacter = charInfo;
					
					UITexture selectIcon = this.selectIcon[chars.Count - 1];				
					if( selectIcon != null)
						selectIcon.gameObject.SetActive(true);		
					
					currentSelected = chars.Count;
				}
			}
		}
	}
	
	private void selectClick(int index)
	{
		// Out-of-range indexes, such as a button beyond the list, and clicks on the already
		// selected slot are ignored.
		if( index <= 0 || index > chars.Count)	return;	
		if( currentSelected == index)	return;
		
		// All highlights are hidden before the new one is shown, keeping a single visible
		// highlight; the choice is not saved until OnCloseButtonClick.
		initSelectIcon();
		
		currentSelected = index;
		UITexture selectIcon = this.selectIcon[index - 1];
		if( selectIcon != null)
			selectIcon.gameObject.SetActive(true);				
	}
	
	#endregion
}
