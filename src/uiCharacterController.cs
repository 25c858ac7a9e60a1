/*
 * Drives a character selection screen: a horizontal strip of grid items, one per entry in
 * ComData.character, plus a preview model and panels for buying, unlocking, levelling and
 * selecting. Centering an item, by dragging, clicking it or using the arrow buttons, goes through
 * reloadItem, which records mCurrentObject, fills the labels and rebuilds the 3D model under
 * objectRoot. Every purchase and selection handler reads the character from mCurrentObject, writes
 * through the CharInfo and user Save methods, then redraws the panel and money display. The riding
 * flag switches the preview between the character alone and the character mounted on
 * ComData.selectedMoto.
 */
using UnityEngine;

public class uiCharacterController : MonoBehaviour
{
	public GameObject	gridRootObject;
	public GameObject	motoShadow;
	public GameObject	gridItem;
	public GameObject	OwnedLayout;
	public GameObject	LockedLayout;
	public GameObject	ChallengedLayout;
	public GameObject	SelectedLayout;
	public GameObject	backDescription;
	public GameObject	objectRoot;
	public UICenterOnChild	centerOnChild;
	public UIDraggablePanel	dragPanel;
	public UILabel		labelCharName;
	public UILabel		labelCharLevel;
	public UILabel		labelLevelupCost;
	public UISlider		progressLevelup;
	public UILabel		labelLevelup;
	public UILabel		labelPowerup1;
	public UILabel		labelPowerup2;
	public UILabel		labelDescription;
	public UILabel		labelUpgPowerup1;
	public UILabel		labelUpgPowerup2;
	public UILabel		labelBuyCost;
	public UILabel		labelUnlockCost;
	public UILabel		labelChallenge;

	/// <summary>
	/// Taken from the static uiMainController.mainController in Awake; it shows popups, refreshes
	/// money and switches views, and each handler checks it for null before use.
	/// </summary>
	private uiMainController	mainController;
	/// <summary>
	/// Grid item that was last centered or clicked. Every action handler reads its character from
	/// here, so it is null until reloadItem runs and is reset on each enable and disable.
	/// </summary>
	private GameObject	mCurrentObject;
	/// <summary>
	/// Set by OnRidingButtonClick and cleared on enable and disable. loadCharModel reads it to
	/// choose between the standing character and the mounted view.
	/// </summary>
	private bool		mRidingState;
	/// <summary>
	/// Base shadow scale. loadCharModel scales only z: 0.3 when standing (0.12*0.3 = 0.036), 0.8
	/// for scooter and underbone, 1.2 for cruiser, and 1.0 for other moto types.
	/// </summary>
	private Vector3		shadowScale = new Vector3(0.05f,0.07816123f,0.12f);
	/// <summary>
	/// The next three fields hold objectRoot's transform as captured in Awake. The riding view
	/// overwrites its scale and rotation, and the standing view restores them from here.
	/// </summary>
	private Vector3		objectRootPosition;
	private Vector3		objectRootScale;
	private Quaternion	objectRootRotation;
	/// <summary>
	/// True only between Awake and the end of Start. Unity calls OnEnable before Start, so the
	/// first OnEnable leaves building the list and centering to Start instead of doing them twice.
	/// </summary>
	private bool	isFirst;

	// Use this for initialization
	public void Awake( )
	{
		mainController = uiMainController.mainController;
		if(mainController!=null)
		{
			// The main controller's objects replace the inspector values, so the shadow and model
			// root are shared with that controller.
			objectRoot = mainController.charObjectRoot;
			motoShadow = mainController.charShadow;
		}

		// set delegate for finished object centering
		if(centerOnChild!=null)
			centerOnChild.onFinished = OnDragFinished;

		// object root data setting
		if(objectRoot!=null)
		{
			// Captured before any preview is loaded, while the transform still has its untouched
			// values.
			objectRootPosition = objectRoot.transform.localPosition;
			objectRootScale = objectRoot.transform.localScale;
			objectRootRotation = objectRoot.transform.localRotation;
		}
		
		// start check
		isFirst = true;
	}
	
	public void Start( )
	{
		// Builds the grid, then centers the stored selected character; centering calls reloadItem,
		// which sets mCurrentObject and the labels.
		displayCharListItem();
		centerObjectFromCharInfo(ComData.selectedCharacter);
		isFirst = false;
	}
	
	public void OnEnable( )
	{
		// Reactivates the centering object that OnDisable hid.
		centerOnChild.gameObject.SetActive(true);
		
		mRidingState = false;
		mCurrentObject = null;

		if(!isFirst)
		{
			displayCharListItem();
			centerObjectFromCharInfo(ComData.selectedCharacter);
		}
		
		// The model is shown for the stored selected character, even on the first enable before
		// Start has built the grid.
		loadCharModel(ComData.selectedCharacter);
		displayMoneyInfo();
		
		if(objectRoot!=null)
			objectRoot.SetActive(true);
	}
	
	public void OnDisable( )
	{
		mRidingState = false;
		mCurrentObject = null;

		// Destroys the preview models and hides the objectRoot's "pfMoto_shadow" child. The grid
		// items are then destroyed too, so OnEnable has to rebuild them.
		removeCharModel();
		
		if(objectRoot!=null)
			objectRoot.SetActive(false);
		
		this.clearItems();
		centerOnChild.gameObject.SetActive(false);
	}

	/// <summary>
	/// Levels up the current character for stars. The price and the new experience value both come
	/// from the table row for level+1. If the user has too few stars, a popup is shown with a YES
	/// button that sends OnBuyStarClick to the main controller.
	/// </summary>
	public void OnClickLevelupButton( )
	{
		if(ComData.user==null || ComData.levelupTable==null)
			return;

		CharInfo	charInfo = this.getCharInfoFromObject(mCurrentObject);
		if(charInfo==null)
			return;

		if(!charInfo.isPossession( ))
			return;

		if(charInfo.isMaxLevel( )==true)
			return;

		// With no row for the next level, the method returns without charging.
		CharExpInfo.CharExpItem	item = ComData.levelupTable.getCharExpItem(charInfo.getLevel()+1);
		if(item==null)
			return;
		
		int		price = item.starBuyPrice;
		if(ComData.user.starCount<price)
		{
			if(mainController)
			{
				MessageButtonInfo	cumsButton = new MessageButtonInfo(MessageButtonType.NO,null,null);
				MessageButtonInfo	okButton = new MessageButtonInfo(MessageButtonType.YES,mainController.gameObject,"OnBuyStarClick");

				if(ComData.isKoreaVersion==true)
					mainController.LoadMessagePopup(PopupMessage.MSG002,cumsButton,okButton);
				else
					mainController.LoadMessagePopup(PopupMessage.E_MSG002,cumsButton,okButton);
			}
		}
		else
		{
			// Stars are charged before the level is saved; the experience is set to the row's
			// charExp value rather than added to it.
			ComData.user.SaveStarCount(ComData.user.starCount-price);
			charInfo.SaveLevel(charInfo.getLevel()+1);
			charInfo.SaveExperience(item.charExp);
			// Each moto that is neither owned nor already complete and whose buy type is
			// CHAR_LEVEL is unlocked once this character reaches its target. For example,
			// motoTypeValue1 = 3 and motoTypeValue2 = 5 completes the challenge when character 3
			// reaches level 5 or more.
			if(ComData.moto!=null)
			{
				for(int i=0 ; i<ComData.moto.Length ; i++)
				{
					MotoInfo	moto = ComData.moto[i];
					if(moto==null)
						continue;
					
					if(moto.isPossession( )==true || moto.isChallengeComplete( )==true)
						continue;
					
					if(moto.motoBuyType==MotoBuyType.CHAR_LEVEL)
						if(charInfo.charID==moto.motoTypeValue1 && charInfo.getLevel( )>=moto.motoTypeValue2)
							moto.SaveChallengeComplete(true);
				}
			}
			this.displayCharInfo(charInfo);
			this.displayMoneyInfo();
		}
	}
	
	/// <summary>
	/// Buys with gold a character whose challenge is already complete but which is not yet owned.
	/// On success it refreshes the panel, the money display and the matching grid item.
	/// </summary>
	public void OnBuyButtonClick( )
	{
		if(ComData.user==null)
			return;

		CharInfo	charInfo = this.getCharInfoFromObject(mCurrentObject);
		if(charInfo==null)
			return;

		if(charInfo.isPossession( )==true)
			return;

		if(!charInfo.isChallengeComplete( ))
			return;
		
		if(ComData.user.goldCount<charInfo.goldBuyPrice)
		{
			if(mainController)
			{
				MessageButtonInfo	cumsButton = new MessageButtonInfo(MessageButtonType.NO,null,null);
				MessageButtonInfo	okButton = new MessageButtonInfo(MessageButtonType.YES,mainController.gameObject,"OnBuyGoldClick");

				if(ComData.isKoreaVersion==true)
					mainController.LoadMessagePopup(PopupMessage.MSG004,cumsButton,okButton);
				else
					mainController.LoadMessagePopup(PopupMessage.E_MSG004,cumsButton,okButton);
			}
		}
		else
		{
			ComData.user.SaveGoldCount(ComData.user.goldCount-charInfo.goldBuyPrice);
			charInfo.SavePossession(true);
			this.displayCharInfo(charInfo);
			this.displayMoneyInfo();

			CharGridItemInfo	item = this.getGridItemInfoFromObject(mCurrentObject);
			if(item!=null)
				item.displayGridInfo( );	
		}
	}

	/// <summary>
	/// Buys with stars a character that is still locked, skipping its challenge. Both the
	/// possession flag and the challenge-complete flag are saved, so displayCharInfo goes straight
	/// to the owned layout.
	/// </summary>
	public void OnLockedBuyButtonClick( )
	{
		if(ComData.user==null)
			return;

		CharInfo	charInfo = this.getCharInfoFromObject(mCurrentObject);
		if(charInfo==null)
			return;

		if(charInfo.isPossession( )==true)
			return;

		if(charInfo.isChallengeComplete()==true)
			return;
		
		if(ComData.user.starCount<charInfo.starBuyPrice)
		{
			if(mainController)
			{
				MessageButtonInfo	cumsButton = new MessageButtonInfo(MessageButtonType.NO,null,null);
				MessageButtonInfo	okButton = new MessageButtonInfo(MessageButtonType.YES,mainController.gameObject,"OnBuyStarClick");

				if(ComData.isKoreaVersion==true)
					mainController.LoadMessagePopup(PopupMessage.MSG002,cumsButton,okButton);
				else
					mainController.LoadMessagePopup(PopupMessage.E_MSG002,cumsButton,okButton);
			}
		}
		else
		{
			ComData.user.SaveStarCount(ComData.user.starCount-charInfo.starBuyPrice);
			charInfo.SavePossession(true);
			charInfo.SaveChallengeComplete(true);
			this.displayCharInfo(charInfo);
			this.displayMoneyInfo();

			CharGridItemInfo	item = this.getGridItemInfoFromObject(mCurrentObject);
			if(item!=null)
				item.displayGridInfo( );	
		}
	}
	
	/// <summary>
	/// Assigned as centerOnChild.onFinished in Awake, so it runs after each centering and loads
	/// whatever item ended up in the middle.
	/// </summary>
	public void OnDragFinished( )
	{
		if(centerOnChild!=null)
			reloadItem(centerOnChild.centeredObject);
	}

	public void OnCharGridItemClick( GameObject object1 )
	{
		if(dragPanel!=null)
		{
			// The panel is sprung back by the panel's own x plus the item's x. For example, with
			// the panel at -170 and an item at 340, nX is 170, and the panel moves 170 left from
			// its current position. The final 30 is the spring strength.
			float	nX = (dragPanel).transform.localPosition.x + object1.transform.localPosition.x;
			Transform trans = dragPanel.panel.cachedTransform;
			
			SpringPanel.Begin(dragPanel.gameObject, trans.localPosition -new Vector3(nX,0,0), 30);
			
			// Loads the clicked item at once rather than waiting for the spring to finish.
			reloadItem(object1);
		}
	}
	
	public void OnLeftClick( )
	{
		if(dragPanel!=null)
		{
			// 170 is the spacing between grid items (see displayCharListItem), so each arrow moves
			// the strip by exactly one slot.
			int			nX = -170;
			Transform	trans = dragPanel.panel.cachedTransform;
			// onFinished is set on the returned SpringPanel so that OnMoveFinished snaps the strip
			// to a child once the move ends.
			SpringPanel.Begin(dragPanel.gameObject, trans.localPosition -new Vector3(nX,0,0), 30).onFinished = OnMoveFinished;
		}
	}
	
	public void OnRightClick( )
	{
		if(dragPanel!=null)
		{
			int			nX = 170;
			Transform	trans = dragPanel.panel.cachedTransform;
			SpringPanel.Begin(dragPanel.gameObject, trans.localPosition -new Vector3(nX,0,0), 30).onFinished = OnMoveFinished;
		}
	}

	/// <summary>
	/// Asks centerOnChild to center again after an arrow move; its finish delegate, set in Awake,
	/// is OnDragFinished.
	/// </summary>
	public void OnMoveFinished( )
	{
		if(centerOnChild!=null)
			centerOnChild.Recenter();		
	}

	/// <summary>
	/// Makes the current character the selected one, clearing the flag on the previous one first so
	/// that at most one character is flagged. It then shows the same selected layout that
	/// displayCharInfo builds for an owned, selected character. The loop over all grid items at the
	/// end lets every tile redraw its own selected state.
	/// </summary>
	public void OnSelectItem( )
	{
		CharInfo	charInfo = this.getCharInfoFromObject(mCurrentObject);
		if(charInfo==null)
			return;
		
		if(ComData.selectedCharacter!=null)
			ComData.selectedCharacter.setSelected(false);
		
		charInfo.setSelected(true);
		ComData.selectedCharacter = charInfo;
		if(ComData.user!=null)
			ComData.user.SaveCharSelected(charInfo.charID);

		if(OwnedLayout)
			OwnedLayout.SetActive(false);
		if(SelectedLayout)
			SelectedLayout.SetActive(true);
		if(backDescription)
			backDescription.SetActive(false);
		if(labelDescription)
			labelDescription.gameObject.SetActive(false);

		if(labelUpgPowerup1)
			labelUpgPowerup1.text = charInfo.getNextCharSkillName1();
		if(labelUpgPowerup2)
			labelUpgPowerup2.text = charInfo.getNextCharSkillName2();
		if(labelLevelupCost)
		{
			labelLevelupCost.text = string.Empty;
			if(ComData.levelupTable!=null)
			{
				CharExpInfo.CharExpItem	item = ComData.levelupTable.getCharExpItem(charInfo.getLevel()+1);
				if(item!=null)
					labelLevelupCost.text = item.starBuyPrice.ToString();
			}
		}

		this.PlayAnimation(ANI_STATE.UI_SELECT);
		this.displayAllGridItems();
	}

	/// <summary>
	/// The flag is toggled before the lookup, so it flips even when no item is current; the model
	/// is then rebuilt in the new mode.
	/// </summary>
	public void OnRidingButtonClick( )
	{
		if(!mRidingState)
			mRidingState = true;
		else
			mRidingState = false;
		
		CharInfo	charInfo = this.getCharInfoFromObject(mCurrentObject);
		if(charInfo==null)
			return;
		
		loadCharModel(charInfo);
	}

	/// <summary>
	/// Only opens a confirmation popup. Its YES button names OnRelayYesClick on this object, which
	/// does the saving.
	/// </summary>
	public void OnRelayButtonClick( )
	{
		if(mainController!=null)
		{
			MessageButtonInfo	cumsButton = new MessageButtonInfo(MessageButtonType.NO,null,null);
			MessageButtonInfo	okButton = new MessageButtonInfo(MessageButtonType.YES,this.gameObject,"OnRelayYesClick");

			if(ComData.isKoreaVersion==true)
				mainController.LoadMessagePopup(PopupMessage.MSG0102,cumsButton,okButton);
			else
				mainController.LoadMessagePopup(PopupMessage.E_MSG0102,cumsButton,okButton);
		}
	}
	
	/// <summary>
	/// Saves the current character as the relay character only if the user owns it. The popups are
	/// closed in every case.
	/// </summary>
	public void OnRelayYesClick( )
	{
		CharInfo	charInfo = this.getCharInfoFromObject(mCurrentObject);
		if(charInfo!=null && charInfo.isPossession( )==true)
			if(ComData.user!=null)
			{
				ComData.user.SaveRelayChar(charInfo.charID);
				ComData.relayCharacter = charInfo;
			}

		if(mainController!=null)
			mainController.closeAllPopup( );
	}

	#region private function
	/// <summary>
	/// Returns null for a null object, for an object without a CharGridItemInfo component, or for
	/// an item without a character.
	/// </summary>
	private CharInfo getCharInfoFromObject(GameObject	object1)
	{
		if(object1==null)
			return null;
		
		CharGridItemInfo	script = (CharGridItemInfo)object1.GetComponent(typeof(CharGridItemInfo));
		if(script==null)
			return null;

		CharInfo	charInfo = script.getCharInfo( );			
		return (charInfo==null) ? null : charInfo;
	}
	
	private CharGridItemInfo getGridItemInfoFromObject(GameObject	object1)
	{
		if(object1==null)
			return null;
		
		CharGridItemInfo	item = (CharGridItemInfo)object1.GetComponent(typeof(CharGridItemInfo));
		return (item==null) ? null : item;
	}

	/// <summary>
	/// Does nothing when the object is already current, so repeated centering on the same item does
	/// not rebuild the model.
	/// </summary>
	private void reloadItem(GameObject object1)
	{
		CharInfo	charInfo = this.getCharInfoFromObject(object1);
		if(charInfo==null)
			return;

		if(mCurrentObject==object1)
			return;
		mCurrentObject = object1;
		
		displayCharInfo(charInfo);
		loadCharModel(charInfo);
	}

	/// <summary>
	/// Picks one of four layouts: owned and selected, owned only, challenge done but not bought
	/// (gold price shown), and locked (challenge text and star unlock price). The name, level,
	/// experience bar and skill labels are filled for all four.
	/// </summary>
	private void displayCharInfo(CharInfo info)
	{
		if(info==null)
			return;
		if(labelCharName)
			labelCharName.text = info.charNameKOR;
		if(labelCharLevel)
			labelCharLevel.text = info.getLevel().ToString();

		// The bar and its label are updated only when both are assigned; with no levelup table the
		// bar is set to zero and the label is left unchanged.
		if(progressLevelup&&labelLevelup)
		{
			if(ComData.levelupTable!=null)
			{
				progressLevelup.sliderValue = ComData.levelupTable.getLevelExperiencePosition(info.getLevel(),info.getExperience( ));
				labelLevelup.text = ComData.levelupTable.getLevelExperienceString(info.getLevel(),info.getExperience( ));
			}
			else
				progressLevelup.sliderValue = 0;
		}

		if(labelPowerup1)
			labelPowerup1.text = info.getCharSkillName1();
		if(labelPowerup2)
			labelPowerup2.text = info.getCharSkillName2();
		if(labelDescription)
			labelDescription.text = info.charInfoKOR;

		if(info.isPossession( )==true)
		{
			if(info.isSelected( )==true)
			{
				// selected char layout
				if(OwnedLayout)
					OwnedLayout.SetActive(false);
				if(SelectedLayout)
					SelectedLayout.SetActive(true);
				if(backDescription)
					backDescription.SetActive(false);
				if(labelDescription)
					labelDescription.gameObject.SetActive(false);

				if(labelUpgPowerup1)
					labelUpgPowerup1.text = info.getNextCharSkillName1();
				if(labelUpgPowerup2)
					labelUpgPowerup2.text = info.getNextCharSkillName2();
				if(labelLevelupCost)
				{
					labelLevelupCost.text = string.Empty;
					if(ComData.levelupTable!=null)
					{
						CharExpInfo.CharExpItem	item = ComData.levelupTable.getCharExpItem(info.getLevel()+1);
						if(item!=null)
							labelLevelupCost.text = item.starBuyPrice.ToString();
					}
				}
			}
			else
			{
				// possession char layout
				if(OwnedLayout)
					OwnedLayout.SetActive(true);
				if(SelectedLayout)
					SelectedLayout.SetActive(false);
				if(backDescription)
					backDescription.SetActive(true);
				if(labelDescription)
					labelDescription.gameObject.SetActive(true);
			}

			// The locked and challenge layouts are hidden for every owned character, whichever
			// owned layout is active.
			if(LockedLayout)
				LockedLayout.SetActive(false);
			if(ChallengedLayout)
				ChallengedLayout.SetActive(false);
		}
		else
		{
			if(info.isChallengeComplete( )==true)
			{
				if(OwnedLayout)
					OwnedLayout.SetActive(false);
				if(SelectedLayout)
					SelectedLayout.SetActive(false);
				if(LockedLayout)
					LockedLayout.SetActive(false);
				if(ChallengedLayout)
					ChallengedLayout.SetActive(true);
				if(backDescription)
					backDescription.SetActive(true);
				if(labelDescription)
					labelDescription.gameObject.SetActive(true);
				if(labelBuyCost)
					labelBuyCost.text = info.goldBuyPrice.ToString();
			}
			else
			{
				if(OwnedLayout)
					OwnedLayout.SetActive(false);
				if(SelectedLayout)
					SelectedLayout.SetActive(false);
				if(LockedLayout)
					LockedLayout.SetActive(true);
				if(ChallengedLayout)
					ChallengedLayout.SetActive(false);
				if(backDescription)
					backDescription.SetActive(true);
				if(labelDescription)
					labelDescription.gameObject.SetActive(true);
				if(labelChallenge)
					labelChallenge.text = CharInfo.CharBuyTypeDescription(info.charBuyType,info.charBuyTypeValue2);
				if(labelUnlockCost)
					labelUnlockCost.text = info.starBuyPrice.ToString();
			}
		}
	}

	/// <summary>
	/// Calls displayGridInfo on every grid child that has a CharGridItemInfo component, so tiles
	/// pick up changed selection or ownership.
	/// </summary>
	private void displayAllGridItems( )
	{
		if(gridRootObject!=null && gridRootObject.transform.childCount>0)
		{
			int		count = gridRootObject.transform.childCount;
			for(int i=0 ; i<count ; i++)
			{
				Transform object1 = gridRootObject.transform.GetChild(i);
				if(object1!=null)
				{
					CharGridItemInfo	item = (CharGridItemInfo)object1.GetComponent(typeof(CharGridItemInfo));
					if(item!=null)
						item.displayGridInfo( );
				}
			}
		}
	}

	public void displayMoneyInfo( )
	{
		if(mainController!=null)
			mainController.UpdateGameMoney();
	}

	/// <summary>
	/// Finds the grid child whose character has the same charID as info and centers it the way a
	/// click would. If no child matches, the panel stays where it is and no item is loaded.
	/// </summary>
	private void centerObjectFromCharInfo(CharInfo info)
	{
		if(gridRootObject==null || info==null)
			return;

		Transform target = null;

		int		count = gridRootObject.transform.childCount;
		for(int i=0 ; i<count ; i++)
		{
			Transform	object1 = gridRootObject.transform.GetChild(i);
			if(object1==null)
				continue;
			
			CharGridItemInfo	item = (CharGridItemInfo)object1.GetComponent(typeof(CharGridItemInfo));
			if(item==null)
				continue;
			
			CharInfo	charInfo = item.getCharInfo( );
			if(charInfo!=null && charInfo.charID==info.charID)
			{
				target = object1;
				break;
			}
		}
		if(target==null)
			return;

		if(dragPanel!=null)
		{
			float	nX = dragPanel.transform.localPosition.x + target.localPosition.x;
			Transform trans = dragPanel.panel.cachedTransform;
			
			SpringPanel.Begin(dragPanel.gameObject, trans.localPosition -new Vector3(nX,0,0), 30);
			
			this.reloadItem(target.gameObject);
		}
	}

	/// <summary>
	/// Rebuilds the grid with one item per entry in ComData.character, placed at x = i*170 (0, 170,
	/// 340, ...).
	/// </summary>
	private void displayCharListItem( )
	{
		if(gridRootObject!=null && gridItem!=null && ComData.character!=null)
		{
			this.clearItems();

			for(int i=0 ; i<ComData.character.Length ; i++)
			{
				GameObject	object1 = NGUITools.AddChild(gridRootObject,gridItem);
				if(object1!=null)
				{
					object1.name = "item"+i;
					object1.transform.localPosition = new Vector3(i*170,0,0);

					CharGridItemInfo	item = (CharGridItemInfo)object1.GetComponent(typeof(CharGridItemInfo));
					if(item!=null)
						item.setCharInfo(ComData.character[i]);

					UIButtonMessage		message = (UIButtonMessage)object1.GetComponent(typeof(UIButtonMessage));
					// Points the item's button message at this controller so grid clicks reach it.
					if(message!=null)
						message.target = this.gameObject;
				}
			}
		}
	}

	/// <summary>
	/// The child count is read once before the loop; Destroy only takes effect later, so
	/// GetChild(i) stays valid for each index in the loop.
	/// </summary>
	private void clearItems( )
	{
		if(gridRootObject!=null && gridRootObject.transform.childCount>0)
		{
			int		count = gridRootObject.transform.childCount;
			for(int i=0 ; i<count ; i++)
			{
				Transform	object1 = gridRootObject.transform.GetChild(i);
				if(object1!=null)
					Destroy(object1.gameObject);
			}
		}
	}

	/// <summary>
	/// Always clears the previous preview first, so a null charInfo leaves only an empty root. The
	/// standing view restores objectRoot's saved position, scale and rotation and places the
	/// character prefab under it. The riding view needs ComData.selectedMoto: it raises the start
	/// position by (20, 40), scales the root to 100 (90 for a cruiser), turns it to 220 degrees,
	/// and seats the character on the moto.
	/// </summary>
	public void loadCharModel(CharInfo charInfo)
	{
		if(objectRoot==null)
			return;

		this.removeCharModel();

		if(charInfo==null)
			return;
		
		ObjectRootControl	starter = (ObjectRootControl)objectRoot.GetComponent(typeof(ObjectRootControl));
		ObjectRootCamera	uiCamera = (ObjectRootCamera)objectRoot.GetComponent(typeof(ObjectRootCamera));

		if(mRidingState==false)
		{
			if(motoShadow!=null)
			{
				motoShadow.SetActive(true);
				motoShadow.transform.localScale = new Vector3(shadowScale.x,shadowScale.y,shadowScale.z*0.3f);
			}

			GameObject	object1 = charInfo.getObjectPrefeb( );
			if(object1!=null)
			{
				if(uiCamera!=null)
					uiCamera.setOriginalView( );
				if(starter!=null)
					starter.setStarter(objectRootPosition);
				objectRoot.transform.localScale = objectRootScale;
				objectRoot.transform.localRotation = objectRootRotation;

				GameObject object2 = (GameObject)GameObject.Instantiate(object1);
				if(object2!=null)
				{
					object2.transform.parent = objectRoot.transform;
					// The copy's local position, rotation and scale are set to the prefab's values
					// after parenting, so the prefab's own offsets hold under objectRoot.
					object2.transform.localPosition = object1.transform.localPosition;
					object2.transform.localEulerAngles = object1.transform.localEulerAngles;
					object2.transform.localScale = object1.transform.localScale;
					AnimationController	anime = (AnimationController)object2.GetComponent(typeof(AnimationController));
					if(anime!=null)
					{
						anime.setUIAnimation(true);
						// UI animation mode is turned on, and the standing character is animated
						// as if on a scooter.
						GameManager.SetCharacterAnimation(object2,MotoType.SCOOTER);
					}
				}
			}
		}
		else
		{
			// Without a selected moto, riding mode shows nothing, because the old model was
			// already removed.
			if(ComData.selectedMoto==null)
				return;
			
			GameObject	object1 = ComData.selectedMoto.getObjectPrefeb( );
			if(object1!=null)
			{
				if(uiCamera!=null)
					uiCamera.setBoardView( );
				if(starter!=null)
					starter.setStarter(new Vector3(objectRootPosition.x+20,objectRootPosition.y+40,objectRootPosition.z));
				if(ComData.selectedMoto.motoType!=MotoType.CRUISER)
					objectRoot.transform.localScale = new Vector3(100,100,100);
				else
					objectRoot.transform.localScale = new Vector3(90,90,90);
				objectRoot.transform.localRotation = Quaternion.Euler(0,220,0);
				
				GameObject	object2 = (GameObject)GameObject.Instantiate(object1);
				if(object2!=null)
				{
					object2.transform.parent = objectRoot.transform;
					object2.transform.localPosition = object1.transform.localPosition;
					object2.transform.localEulerAngles = object1.transform.localEulerAngles;
					object2.transform.localScale = object1.transform.localScale;

					if(motoShadow!=null)
					{
						motoShadow.SetActive(true);
						if(ComData.selectedMoto.motoType==MotoType.SCOOTER || ComData.selectedMoto.motoType==MotoType.UNDERBONE)
							motoShadow.transform.localScale = new Vector3(shadowScale.x,shadowScale.y,shadowScale.z*0.8f);
						else if(ComData.selectedMoto.motoType==MotoType.CRUISER)
							motoShadow.transform.localScale = new Vector3(shadowScale.x,shadowScale.y,shadowScale.z*1.2f);
						else
							motoShadow.transform.localScale = shadowScale;
					}
					
					// The moto prefab's child named "center" is the seat point; the character is
					// placed there, turned -90 degrees around y, and animated for the moto's type.
					Transform	center = object2.transform.Find("center");
					GameObject	object3 = charInfo.getObjectPrefeb( );
					if(object3!=null)
					{						
						GameObject	object4 = (GameObject)GameObject.Instantiate(object3);
						if(object4!=null && center!=null)
						{
							object4.transform.parent = object2.transform;
							object4.transform.localPosition = object3.transform.localPosition;
							object4.transform.localEulerAngles = new Vector3(0,-90,0);
							object4.transform.localScale = object3.transform.localScale;
							object4.transform.localPosition = center.localPosition;
							
							GameManager.SetCharacterAnimation(object4,ComData.selectedMoto.motoType);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Destroys every objectRoot child except the one named "pfMoto_shadow", which is only hidden;
	/// loadCharModel turns the shadow object referenced by motoShadow back on.
	/// </summary>
	public void removeCharModel( )
	{
		if(objectRoot==null)
			return;
		
		if(objectRoot.transform.childCount>0)
		{
			int count = objectRoot.transform.childCount;
			for(int i=0 ; i<count ; i++)
			{
				Transform object1 = objectRoot.transform.GetChild(i);
				if(object1!=null)
					if(object1.name!="pfMoto_shadow")
						Destroy(object1.gameObject);
					else
						object1.gameObject.SetActive(false);
			}
		}
	}
	#endregion
	
	#region Layout 2depth event function
	/// <summary>
	/// The next four handlers pass navigation to the main controller: start the game, or open the
	/// shop, moto or main view.
	/// </summary>
	public void OnCharacterStartButtonClick( )
	{
		if(mainController!=null)
			mainController.loadMainGame();
	}
	
	public void OnCharacterShopButtonClick( )
	{
		if(mainController!=null)
			mainController.loadView(UI_VIEW_TYPE.SHOP_VIEW);
	}
	
	public void OnCharacterMotoButtonClick( )
	{
		if(mainController!=null)
			mainController.loadView(UI_VIEW_TYPE.MOTO_VIEW);
	}	
	
	public void OnCharacterMainButtonClick( )
	{
		if(mainController!=null)
			mainController.loadView(UI_VIEW_TYPE.MAIN_VIEW);
	}
	#endregion
	
	#region Animation
	// Play Animation
	public void PlayAnimation(ANI_STATE aniType)
	{
		// Sends playUIEventAnimation to each AnimationController under objectRoot;
		// DontRequireReceiver keeps the call from failing on objects with no matching method.
		AnimationController[] objects = objectRoot.GetComponentsInChildren<AnimationController>();
		foreach(AnimationController obj in objects)
		{
			obj.gameObject.SendMessage("playUIEventAnimation",SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion
}
