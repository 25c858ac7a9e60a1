/*
 * Runs a motorcycle picker screen. Five type tabs rebuild a horizontal grid of items from
 * ComData.moto. Centering an item, whether by swipe, click, arrow buttons or tab change, goes
 * through reloadItem, which records it in mCurrentObject and refreshes the labels, the layout
 * panels and the 3D model under objectRoot. The buy, unlock, upgrade and select handlers all act
 * on the MotoInfo behind mCurrentObject, save the change through ComData.user or MotoInfo, and
 * then redraw. Awake must run before OnEnable, because it captures objectRoot's original transform
 * and wires the centering callback.
 */
using System;
using UnityEngine;

[Serializable]
public class uiMotoController : MonoBehaviour
{
	/// <summary>
	/// Parent of the grid item instances. Its children are destroyed and rebuilt on every tab
	/// change and destroyed again in OnDisable.
	/// </summary>
	public GameObject gridRootObject;
	public GameObject motoShadow;
	public GameObject gridItem;
	/// <summary>
	/// The four layouts below are switched by displayMotoInfo. Owned shows for an owned but
	/// unselected moto, Selected for the selected one, Challenged for an unowned moto whose
	/// challenge is complete (gold purchase), and Locked for the rest (star unlock).
	/// </summary>
	public GameObject OwnedLayout;
	public GameObject LockedLayout;
	public GameObject ChallengedLayout;
	public GameObject SelectedLayout;
	public GameObject descPanel;
	/// <summary>
	/// Replaced in Awake by the main controller's model root whenever a main controller exists, so
	/// the inspector value is only used without one.
	/// </summary>
	public GameObject objectRoot;

	public UICenterOnChild centerOnChild;
	public UIDraggablePanel dragPanel;

	public UILabel labelMotoName;
	public UILabel labelPowerup1;
	public UILabel labelPowerup2;
	public UILabel labelDesc;
	
	public UILabel labelBuyCost;
	public UILabel labelUnlockCost;
	public UILabel labelChallenge;
	
	/// <summary>
	/// The array index is cast straight to UpgradeType, so the element order must follow that enum.
	/// Each element's UICheckbox marks which upgrade is chosen.
	/// </summary>
	public UpgradeView[] upgradeObject;
	public UILabel labelUpgradeCost;
	
	public UICheckbox scooterTab;
	public UICheckbox underboneTab;
	public UICheckbox offroadTab;
	public UICheckbox replicaTab;
	public UICheckbox cruiserTab;

	private uiMainController mainController = null;
	/// <summary>
	/// The grid item currently shown. It is reset to null on enable and disable so that reloadItem
	/// does not skip the first item after a rebuild.
	/// </summary>
	private GameObject mCurrentObject = null;
	/// <summary>
	/// When false, loadMotoModel shows the bike alone. When true, it also places the selected
	/// character on the bike.
	/// </summary>
	private bool mRidingState;
	/// <summary>
	/// The three objectRoot transform values are captured once in Awake. loadMotoModel puts the
	/// scale back from objectRootScale after a cruiser has changed it.
	/// </summary>
	private Vector3 objectRootPosition;
	private Vector3 objectRootScale;
	private Quaternion objectRootRotation;
	/// <summary>
	/// Set in Awake and cleared by the first OnEnable, so only the first showing uses the pure
	/// tab-activation path.
	/// </summary>
	private bool isFirst = false;
	/// <summary>
	/// Base shadow scale. loadMotoModel multiplies only z by 0.8 or 1.2 depending on the moto type.
	/// </summary>
	private Vector3 shadowScale = new Vector3(0.05f, 0.07816123f, 0.12f);
	
	// Use this for initialization
	public virtual void Awake () {
		// The model root and shadow come from the main controller and override any inspector
		// references.
		mainController = uiMainController.mainController;
		if( mainController != null ) {
			objectRoot = mainController.motoObjectRoot;
			motoShadow = mainController.motoShadow;
		}
		
		// Whenever the centering widget settles on a child, OnDragFinished reloads that child as
		// the current item.
		if( centerOnChild != null )
			centerOnChild.onFinished = OnDragFinished;
			
		// Captured before any model is spawned, so these values are the root's untouched state.
		if( objectRoot != null ) {
			objectRootPosition = objectRoot.transform.localPosition;
			objectRootScale = objectRoot.transform.localScale;
			objectRootRotation = objectRoot.transform.localRotation;
		}
		isFirst = true;
	}
	
	public virtual void OnEnable () {
		// Clearing mCurrentObject forces reloadItem to treat the next centered item as new, even
		// if it is the same object reference as before.
		mRidingState = false;
		mCurrentObject = null;
		// centerOnChild is used here without a null check, so it must be assigned in the
		// inspector.
		centerOnChild.gameObject.SetActive(true);
		if( isFirst == true ) {
			isFirst = false;
			// With no selected moto, the scooter tab is the fallback.
			if( ComData.selectedMoto != null ) {
				activateTab(ComData.selectedMoto.motoType);
			}
			else {
				activateTab(MotoType.SCOOTER);
			}
		}
		else {
			if( ComData.selectedMoto != null ) {
				// If the tab for the selected moto's type is already checked, the list is rebuilt
				// directly; otherwise activateTab switches to that tab.
				if( getActivateTab() == ComData.selectedMoto.motoType )
					displayMotoListItem(ComData.selectedMoto.motoType);
				else					
					activateTab(ComData.selectedMoto.motoType);
			}
			else {
				activateTab(MotoType.SCOOTER);
			}
		}
		
		displayMoneyInfo();
		
		if( objectRoot != null ) 
			objectRoot.SetActive( true );
	}
	
	public virtual void OnDisable () {
		mRidingState = false;
		mCurrentObject = null;
		
		// The model is removed before objectRoot is hidden, and the grid is cleared after that, so
		// nothing from this view stays under the shared root.
		removeMotoModel();
		
		if( objectRoot != null ) 
			objectRoot.SetActive( false );
			
		clearItems();
			
		centerOnChild.gameObject.SetActive(false);
	}
	
	public virtual void OnUpgradeButtonClick () {
		// Upgrades apply only to an owned moto and only when the user and the upgrade table are
		// loaded.
		if( ComData.user == null || ComData.upgradeTable == null ) return;
		if( upgradeObject == null || upgradeObject.Length <= 0 ) return;
		
		MotoInfo info = getMotoInfoFromObject(mCurrentObject);
		if( info == null ) return;
		
		if( info.isPossession() == false ) return;
		
		// index stays -1 if no upgrade checkbox is checked, and the method then quits. Otherwise
		// it holds the first checked slot, used as the UpgradeType.
		int index = -1;
		int i = 0;
		for( i = 0; i < upgradeObject.Length; i++ ) {
			UpgradeView item = upgradeObject[i];
			if( item == null ) continue;
			
			UICheckbox checkbox = (UICheckbox)item.gameObject.GetComponent(typeof(UICheckbox));
			if( checkbox == null ) continue;
			
			if( checkbox.isChecked == true ) {
				index = i;
				break;
			}
		}
		if( index < 0 ) return;
		
		// The price is that of the next level. For example, at level 2 the level-3 item is read;
		// if it costs 300 and the user holds 500 gold, the gold is saved as 200 and the level as
		// 3. If no item exists for level + 1 (the top level), nothing happens.
		int level = info.getUpgradeLevel((UpgradeType)index);
		UpgradeInfo.UpgradeInfoItem upgradeItem = ComData.upgradeTable.getUpgradeInfoItem((UpgradeType)index, level + 1);
		if( upgradeItem == null ) return;
		
		int price = upgradeItem.goldBuyPrice;
		// When gold is short, a two-button popup opens; its YES button sends OnBuyGoldClick to the
		// main controller. isKoreaVersion picks between the two message ids.
		if( ComData.user.goldCount < price ) {
			if( mainController != null ) {
				MessageButtonInfo btn1 = new MessageButtonInfo(MessageButtonType.NO, null, null);
				MessageButtonInfo btn2 = new MessageButtonInfo(MessageButtonType.YES, mainController.gameObject, "OnBuyGoldClick");
				if( ComData.isKoreaVersion == true ) mainController.LoadMessagePopup(PopupMessage.MSG004, btn1, btn2);
				else mainController.LoadMessagePopup(PopupMessage.E_MSG004, btn1, btn2);
			}
		}
		else {
			//user그룹 처리
			ComData.user.SaveGoldCount(ComData.user.goldCount - price);
			//퍼포먼스 레벨 저장
			info.SaveUpgradeLevel((UpgradeType)index, info.getUpgradeLevel((UpgradeType)index) + 1);
			//모터사이클 레벨값 재반영
			displayUpgradeView(info);
			//모터사이클 레벨 비용 재반영
			displayUpgradeCost(index);
			//Money 재반영
			displayMoneyInfo();
		}
	}
	
	public virtual void OnBuyButtonClick () {
		// A gold purchase is only possible for an unowned moto whose challenge is complete, which
		// is the Challenged layout state.
		if( ComData.moto == null ) return;
		
		MotoInfo info = getMotoInfoFromObject(mCurrentObject);
		if( info == null ) return;
		
		if( info.isPossession() == true ) return;
		if( !info.isChallengeComplete() ) return;
		
		if( ComData.user.goldCount < info.goldBuyPrice ) {
			if( mainController != null ) {
				MessageButtonInfo btn1 = new MessageButtonInfo(MessageButtonType.NO, null, null);
				MessageButtonInfo btn2 = new MessageButtonInfo(MessageButtonType.YES, mainController.gameObject, "OnBuyGoldClick");
				if( ComData.isKoreaVersion == true ) mainController.LoadMessagePopup(PopupMessage.MSG004, btn1, btn2);
				else mainController.LoadMessagePopup(PopupMessage.E_MSG004, btn1, btn2);
			}
		}
		else {
			//user그룹 처리
			ComData.user.SaveGoldCount(ComData.user.goldCount - info.goldBuyPrice);
			// Possession is saved before the challenge check, so the per-type count used there is
			// taken after this purchase.
			info.SavePossession(true);
			//Challenge 체크
			checkChallengeCompleteForBikePossession(info.motoType);
			
			// Redrawing switches the panels from Challenged to Owned and refreshes the money
			// display and this item's grid tile.
			displayMotoInfo(info);
			displayMoneyInfo();
			
			MotoGridItemInfo grid = getGridItemInfoFromObject(mCurrentObject);
			if( grid != null )
				grid.displayGridInfo();
		}
	}
	
	/// <summary>
	/// A star unlock skips the challenge: it applies only while the moto is unowned and its
	/// challenge is incomplete, and it saves both possession and challenge completion.
	/// </summary>
	public virtual void OnLockedBuyButtonClick () {
		if( ComData.user == null ) return;
		
		MotoInfo info = getMotoInfoFromObject(mCurrentObject);
		if( info == null ) return;
		
		if( info.isPossession() == true ) return;
		if( info.isChallengeComplete() == true ) return;
		
		// When stars are short, the popup's YES button sends OnBuyStarClick to the main
		// controller.
		if( ComData.user.starCount < info.starBuyPrice ) {
			if( mainController != null ) {
				MessageButtonInfo btn1 = new MessageButtonInfo(MessageButtonType.NO, null, null);
				MessageButtonInfo btn2 = new MessageButtonInfo(MessageButtonType.YES, mainController.gameObject, "OnBuyStarClick");
				if( ComData.isKoreaVersion == true ) mainController.LoadMessagePopup(PopupMessage.MSG002, btn1, btn2);
				else mainController.LoadMessagePopup(PopupMessage.E_MSG002, btn1, btn2);
			}
		}
		else {
			//user그룹 처리
			ComData.user.SaveStarCount(ComData.user.starCount - info.starBuyPrice);
			info.SavePossession(true);
			info.SaveChallengeComplete(true);
			
			//Challenge 체크
			checkChallengeCompleteForBikePossession(info.motoType);
			
			displayMotoInfo(info);
			displayMoneyInfo();
			
			MotoGridItemInfo grid = getGridItemInfoFromObject(mCurrentObject);
			if( grid != null )
				grid.displayGridInfo();
		}
	}
	
	/// <summary>
	/// Called through centerOnChild.onFinished, which is set in Awake; reloadItem ignores the item
	/// if it is already current.
	/// </summary>
	public virtual void OnDragFinished() {
		if( centerOnChild != null ) {
			reloadItem( centerOnChild.centeredObject );
		}
	}
	
	public virtual void OnMotoGridItemClick(GameObject @object) {
			if( dragPanel != null ) {
			// offset is the panel's x plus the item's x, and the panel springs left by that amount
			// toward centering the item. For example, with the panel at -170 and the item at 510,
			// offset is 340 and the target is 340 units left of the current position.
			float offset = dragPanel.transform.localPosition.x + @object.transform.localPosition.x;
			Vector3 v3target1 = dragPanel.panel.cachedTransform.localPosition - new Vector3(offset, 0f, 0f);
			SpringPanel.Begin( dragPanel.gameObject, v3target1, 30f);
			reloadItem( @object );
			}
	}
	
	public virtual void OnLeftClick () {
		if( dragPanel != null ) {
			// -170 matches the 170-unit item spacing used in displayMotoListItem; subtracting it
			// moves the panel one slot right, revealing the previous item.
			int offset = -170;
			Vector3 v3target1 = dragPanel.panel.cachedTransform.localPosition - new Vector3((float)offset, 0f, 0f);
			SpringPanel sp = SpringPanel.Begin( dragPanel.gameObject, v3target1, 30f); 
			// After the spring stops, OnMoveFinished asks centerOnChild to recenter on the nearest
			// item.
			sp.onFinished = OnMoveFinished;
		}
	}
	
	public virtual void OnRightClick () {
		if( dragPanel != null ) {
			// Same as OnLeftClick, but moves one slot left to reach the next item.
			int offset = 170;
			Vector3 v3target1 = dragPanel.panel.cachedTransform.localPosition - new Vector3((float)offset, 0f, 0f);
			SpringPanel sp = SpringPanel.Begin( dragPanel.gameObject, v3target1, 30f); 
			sp.onFinished = OnMoveFinished;
		}
	}
	
	public virtual void OnMoveFinished() {
        if( centerOnChild != null ) centerOnChild.Recenter();
    }
	
	/// <summary>
	/// Makes the current moto the selected one. The old selection's flag is cleared before the new
	/// one is set, so re-selecting the same moto still ends with it selected.
	/// </summary>
	public virtual void OnSelectItem() {
		MotoInfo info = getMotoInfoFromObject(mCurrentObject);
		if( info == null ) return;
		
		//선택된 아이템 체킹 초기화
		if( ComData.selectedMoto != null )
			ComData.selectedMoto.setSelected(false);
			
		//선택한 아이템 설정
		info.setSelected (true);
		ComData.selectedMoto = info;
		
		//DB에 저장
		if( ComData.user != null )
			ComData.user.SaveMotoSelected (info.motoID);

		//Selected 표시
		if( descPanel != null )
			descPanel.SetActive(false);

		if( OwnedLayout != null )
			OwnedLayout.SetActive(false);

		//Selected Action
		if( SelectedLayout != null ) {
			SelectedLayout.SetActive(true);
			displayUpgradeView(info);
			
			activateFirstUpgradeItem();
		}
		
		// All tiles are redrawn so that the previously selected tile also updates.
		displayAllGridItems();
	}
	
	public virtual void OnRidingButtonClick() {
		// The flag flips even when no item is current; the model is only reloaded when there is
		// one.
		if( mRidingState == false )
			mRidingState = true;
		else
			mRidingState = false;
		
		MotoInfo info = getMotoInfoFromObject(mCurrentObject);
		if( info == null )
			return;
			
		loadMotoModel(info);
	}
	
	/// <summary>
	/// Each of the six OnActivateItem handlers maps its checkbox to a fixed upgrade slot (0 to 5)
	/// and shows that slot's next-level cost only when the box becomes checked.
	/// </summary>
	public virtual void OnActivateItem1(bool mChecked) {
		if( mChecked == true ) {
			displayUpgradeCost(0);
		}
	}
	
	public virtual void OnActivateItem2(bool mChecked) {
		if( mChecked == true ) {
			displayUpgradeCost(1);
		}
	}

	public virtual void OnActivateItem3(bool mChecked) {
		if( mChecked == true ) {
			displayUpgradeCost(2);
		}
	}
	
	public virtual void OnActivateItem4(bool mChecked) {
		if( mChecked == true ) {
			displayUpgradeCost(3);
		}
	}
	
	public virtual void OnActivateItem5(bool mChecked) {
		if( mChecked == true ) {
			displayUpgradeCost(4);
		}
	}
	
	public virtual void OnActivateItem6(bool mChecked) {
		if( mChecked == true ) {
			displayUpgradeCost(5);
		}
	}
	
	/// <summary>
	/// Checks slot 0 and shows its cost directly, so the cost label is filled even if checking the
	/// box triggers nothing. upgradeObject[0] itself is not null-checked.
	/// </summary>
	public virtual void activateFirstUpgradeItem() {
		if( upgradeObject == null || upgradeObject.Length <= 0 ) return;
		
		UICheckbox first = (UICheckbox)upgradeObject[0].gameObject.GetComponent(typeof(UICheckbox));
		if( first != null ) {
			first.isChecked = true;
			displayUpgradeCost(0);
		}
	}
	
	/// <summary>
	/// Each tab handler rebuilds the list only on the checked event, so the unchecked event of the
	/// tab being left does nothing.
	/// </summary>
	public virtual void OnActivateScooter(bool mChecked) {
		if( mChecked == true )
			displayMotoListItem(MotoType.SCOOTER);
	}
	
	public virtual void OnActivateUnderbone(bool mChecked) {
		if( mChecked == true )
			displayMotoListItem(MotoType.UNDERBONE);
	}
	
	public virtual void OnActivateOffroad(bool mChecked) {
		if( mChecked == true )
			displayMotoListItem(MotoType.OFFROAD);
	}
	
	public virtual void OnActivateReplica(bool mChecked) {
		if( mChecked == true )
			displayMotoListItem(MotoType.REPLICA);
	}
	
	public virtual void OnActivateCruiser(bool mChecked) {
		if( mChecked == true )
			displayMotoListItem(MotoType.CRUISER);
	}
	
	/// <summary>
	/// Returns null when the object, its MotoGridItemInfo or the info's MotoInfo is missing, and
	/// callers treat that as "no current item".
	/// </summary>
	private MotoInfo getMotoInfoFromObject(GameObject @object) {
		if( @object == null ) return null;
		MotoGridItemInfo info = (MotoGridItemInfo)@object.GetComponent(typeof(MotoGridItemInfo));
		if( info == null ) return null;
		MotoInfo moto = info.getMotoInfo();
		return ( moto != null ? moto : null );
	}
	
	private MotoGridItemInfo getGridItemInfoFromObject(GameObject @object) {
		if( @object == null ) return null;
		MotoGridItemInfo info = (MotoGridItemInfo)@object.GetComponent(typeof(MotoGridItemInfo));
		return ( info != null ? info : null );
	}
	
	private void reloadItem(GameObject @object) {
		if( @object == null ) return;
		// Re-centering the same item returns early, so the model is not spawned again.
		if( mCurrentObject == @object ) 
			return;
		
		MotoInfo info = getMotoInfoFromObject(@object);
		if( info == null )
			return;
		
		// mCurrentObject is set before the display calls because activateFirstUpgradeItem, through
		// displayUpgradeCost, reads the current item.
		mCurrentObject = @object;

		displayMotoInfo (info);
		loadMotoModel(info);
	}
	
	private void displayMotoInfo(MotoInfo info) {
		if( info == null ) return;
		
		// Name and description always come from the KOR fields.
		if( labelMotoName != null )
			labelMotoName.text = info.motoNameKOR;
		if( labelPowerup1 != null )
			labelPowerup1.text = info.getMotoSkillName1();
		if( labelPowerup2 != null )
			labelPowerup2.text = info.getMotoSkillName2();
		if( labelDesc != null )
			labelDesc.text = info.motoInfoKOR;
		
		// Four states are handled. An owned and selected moto shows Selected plus its upgrade
		// view. An owned, unselected moto shows the description and Owned. An unowned moto with
		// its challenge complete shows Challenged and its gold price. Otherwise Locked shows the
		// unlock condition and the star price.
		if( info.isPossession() == true ) {
			if( info.isSelected() == true ) {
				//Selected 표시
				if( descPanel != null ) descPanel.SetActive(false);
				if( OwnedLayout != null ) OwnedLayout.SetActive(false);
				if( SelectedLayout != null ) SelectedLayout.SetActive(true);
				
				displayUpgradeView(info);
				
				activateFirstUpgradeItem();
			}
			else {
				//Selected 표시
				if( descPanel != null ) descPanel.SetActive(true);
				if( OwnedLayout != null ) OwnedLayout.SetActive(true);
				if( SelectedLayout != null ) SelectedLayout.SetActive(false);
			}
			
			if( LockedLayout != null ) LockedLayout.SetActive(false);
			if( ChallengedLayout != null ) ChallengedLayout.SetActive(false);
		}
		else {
			if( info.isChallengeComplete() == true ) {
				//Selected 표시
				if( descPanel != null ) descPanel.SetActive(true);
				if( OwnedLayout != null ) OwnedLayout.SetActive(false);
				if( SelectedLayout != null ) SelectedLayout.SetActive(false);
				if( LockedLayout != null ) LockedLayout.SetActive(false);
				if( ChallengedLayout != null ) ChallengedLayout.SetActive(true);
				if( labelBuyCost != null ) labelBuyCost.text = info.goldBuyPrice.ToString();
			}
			else {
				//Description
				if( descPanel != null ) descPanel.SetActive (true);
				if( OwnedLayout != null ) OwnedLayout.SetActive(false);
				if( SelectedLayout != null ) SelectedLayout.SetActive(false);
				if( LockedLayout != null ) LockedLayout.SetActive (true);
				if( ChallengedLayout != null ) ChallengedLayout.SetActive (false);
				//Condition
				string cond = MotoInfo.MotoBuyTypeDescription(info.motoBuyType, info.motoTypeValue2);
				if( labelChallenge != null )  labelChallenge.text = cond;
				if( labelUnlockCost != null ) labelUnlockCost.text = info.starBuyPrice.ToString();
			}
		}
	}
	/// <summary>
	/// For each upgrade slot, shows the current and next values and a slider. position comes from
	/// the table and is fed to the slider. Below 1, there is a next level, read from level + 1. At
	/// 1 or above, next equals current, so both show the same value.
	/// </summary>
	private void displayUpgradeView(MotoInfo info) {
		if( info == null ) return;
		if( upgradeObject == null || upgradeObject.Length <= 0 ) return;
		if( ComData.upgradeTable == null ) return;
		
		UpgradeInfo upgradeTable = ComData.upgradeTable;
		int i = 0;
		for( i = 0; i < upgradeObject.Length; i++ ) {
			int level = info.getUpgradeLevel((UpgradeType)i);
			
			float position = upgradeTable.getLevelPosition((UpgradeType)i, level);
			UpgradeInfo.UpgradeInfoItem current = null;
			UpgradeInfo.UpgradeInfoItem next = null;
			if ( position < 1 ) {
				current = upgradeTable.getUpgradeInfoItem((UpgradeType)i, level);
				next = upgradeTable.getUpgradeInfoItem((UpgradeType)i, level + 1);
			}
			else {
				current = upgradeTable.getUpgradeInfoItem((UpgradeType)i, level);
				next = current;
			}
			// A missing table entry shows zeros instead of failing. Stored values are divided by
			// 10, so 35 displays as 3.5.
			if( current == null || next == null ) {
				upgradeObject[i].setCurrentData( 0f );
				upgradeObject[i].setNextData( 0f );
				upgradeObject[i].setSlider( 0f );
			}
			else {
				upgradeObject[i].setCurrentData( current.motoUpgradeValue / 10f );
				upgradeObject[i].setNextData( next.motoUpgradeValue / 10f );
				upgradeObject[i].setSlider( position );
			}
		}
	}
	
	private void displayUpgradeCost(int index) {
		if( labelUpgradeCost == null ) return;
		if( ComData.upgradeTable == null ) return;
		
		MotoInfo info = getMotoInfoFromObject(mCurrentObject);
		if( info == null ) return;

		UpgradeInfo upgradeTable = ComData.upgradeTable;
		
		int level = info.getUpgradeLevel((UpgradeType)index);
		// Shows the price of level + 1 (for example, level 4 reads the level-5 item), or an empty
		// label when no further level exists.
		UpgradeInfo.UpgradeInfoItem next = upgradeTable.getUpgradeInfoItem((UpgradeType)index, level + 1);
		if( next != null )
			labelUpgradeCost.text = next.goldBuyPrice.ToString();
		else
			labelUpgradeCost.text = string.Empty;
	}
	
	/// <summary>
	/// Destroy is deferred to the end of the frame, so childCount stays fixed during the loop and
	/// indexing by i is valid.
	/// </summary>
	private void clearItems() {
		if( gridRootObject != null ) {
			if( gridRootObject.transform.childCount > 0 ) {
				int i = 0;
				int count = gridRootObject.transform.childCount;		
				for( i = 0; i < count; i++ ) {
					Transform child = gridRootObject.transform.GetChild(i);
					if( child != null ) {
						UnityEngine.Object.Destroy(child.gameObject);
					}
				}
			}
		}
	}
	
	private void displayMotoListItem(MotoType type) {
		GameObject selectedObject = null;
		
		if( gridRootObject != null && gridItem != null ) {
			int j = 0;
			int pos = 0;
			
			// Old items are removed the same way as in clearItems before the new ones are added.
			if( gridRootObject.transform.childCount > 0 ) {
				int i = 0;
				int count = gridRootObject.transform.childCount;		
				for( i = 0; i < count; i++ ) {
					Transform child = gridRootObject.transform.GetChild(i);
					if( child != null ) {
						UnityEngine.Object.Destroy(child.gameObject);
					}
				}
			}
			
			// pos counts only motos of the requested type, so items sit at x = pos * 170. For
			// example, the third matching moto is named "item2" at x = 340, whatever its index in
			// ComData.moto.
			for( j = 0; j < ComData.moto.Length; j++ ) {
				if( ComData.moto[j].motoType != type )
					continue;
				
				GameObject newInstance = NGUITools.AddChild(gridRootObject, gridItem);
				if( newInstance != null ) {
					newInstance.name = "item" + pos;
					newInstance.transform.localPosition = new Vector3(pos * 170, 0f, 0f);
				
					MotoGridItemInfo itemInfo = (MotoGridItemInfo)newInstance.GetComponent(typeof(MotoGridItemInfo));
					if( itemInfo != null )
						itemInfo.setMotoInfo(ComData.moto[j]);
					
					// Each item's button messages are sent to this controller.
					UIButtonMessage message = (UIButtonMessage)newInstance.GetComponent(typeof(UIButtonMessage));
					if( message != null )
						message.target = gameObject;
						
					// The first created item is kept as the fallback to center on.
					if( pos == 0 )
						selectedObject = newInstance;
				
					pos++;
				}
			}
		}
		
		//Center item
		if( ComData.selectedMoto != null && ComData.selectedMoto.motoType == type ) {
			centerObjectFromMotoInfo(ComData.selectedMoto);
			activateFirstUpgradeItem();
		}
		else {
			if( selectedObject != null ) {
				centerObjectFromMotoInfo(getMotoInfoFromObject(selectedObject));
				activateFirstUpgradeItem();
			}
		}
	}
	/// <summary>
	/// Finds the grid child whose MotoInfo has the same motoID, springs the panel onto it with the
	/// same offset calculation as OnMotoGridItemClick, and makes it current. It does nothing when
	/// no child matches.
	/// </summary>
	private void centerObjectFromMotoInfo(MotoInfo info) {
		if( gridRootObject == null || info == null ) return;
		
		Transform selectedObject = null;
		int i = 0;
		int count = gridRootObject.transform.childCount;		
		for( i = 0; i < count; i++ ) {
			Transform child = gridRootObject.transform.GetChild(i);
			if( child != null ) {
				MotoGridItemInfo grid = (MotoGridItemInfo)child.GetComponent(typeof(MotoGridItemInfo));
				if( grid != null && grid.getMotoInfo() != null && grid.getMotoInfo().motoID == info.motoID ) {
					selectedObject = child;
					break;
				}
			}
		}
		
		if( selectedObject == null ) return;
		
		if( dragPanel != null ) {
			float offset = dragPanel.transform.localPosition.x + selectedObject.localPosition.x;
			Vector3 v3target1 = dragPanel.panel.cachedTransform.localPosition - new Vector3(offset, 0f, 0f);
			SpringPanel.Begin( dragPanel.gameObject, v3target1, 30f);
			reloadItem( selectedObject.gameObject );
			}
	}
	
	
	
	/// <summary>
	/// Only checks the tab for the given type; any type not listed falls back to the scooter tab.
	/// </summary>
	private void activateTab(MotoType type) {
		UICheckbox tabButton = null;
		switch( type ) {
			case MotoType.SCOOTER:
				tabButton = scooterTab;
				break;
			case MotoType.UNDERBONE:
				tabButton = underboneTab;
				break;
			case MotoType.OFFROAD:
				tabButton = offroadTab;
				break;
			case MotoType.REPLICA:
				tabButton = replicaTab;
				break;
			case MotoType.CRUISER:
				tabButton = cruiserTab;
				break;
			default:
				tabButton = scooterTab;
				break;
		}
		if( tabButton != null )
			tabButton.isChecked = true;
	}
	
	/// <summary>
	/// Returns the first checked tab in scooter, underbone, offroad, replica, cruiser order, or
	/// NONE when none is checked or assigned.
	/// </summary>
	private MotoType getActivateTab() {
		return ( scooterTab != null && scooterTab.isChecked == true ? MotoType.SCOOTER :
				( underboneTab != null && underboneTab.isChecked == true ? MotoType.UNDERBONE :
				( offroadTab != null && offroadTab.isChecked == true ? MotoType.OFFROAD :
				( replicaTab != null && replicaTab.isChecked == true ? MotoType.REPLICA :
				( cruiserTab != null && cruiserTab.isChecked == true ? MotoType.CRUISER : MotoType.NONE
				)))) );
	}
	
	/// <summary>
	/// After a moto of a given type becomes owned, marks the challenge complete on every unowned,
	/// not-yet-complete character and moto whose buy type is the matching "count of this type" rule
	/// and whose threshold the count has reached.
	/// </summary>
	private void checkChallengeCompleteForBikePossession(MotoType type) {
		CharBuyType charBuyType = CharBuyType.NONE;
		MotoBuyType motoBuyType = MotoBuyType.NONE;
		switch( type ) {
			case MotoType.SCOOTER:
				charBuyType = CharBuyType.SCOOTER_COUNT;
				motoBuyType = MotoBuyType.SCOOTER_COUNT;
				break;
			case MotoType.UNDERBONE:
				charBuyType = CharBuyType.UNDERBONE_COUNT;
				motoBuyType = MotoBuyType.UNDERBONE_COUNT;
				break;
			case MotoType.OFFROAD:
				charBuyType = CharBuyType.OFFROAD_COUNT;
				motoBuyType = MotoBuyType.OFFROAD_COUNT;
				break;
			case MotoType.REPLICA:
				charBuyType = CharBuyType.REPLICA_COUNT;
				motoBuyType = MotoBuyType.REPLICA_COUNT;
				break;
			case MotoType.CRUISER:
				charBuyType = CharBuyType.CRUISER_COUNT;
				motoBuyType = MotoBuyType.CRUISER_COUNT;
				break;
		}
		//Complete typeValue 값 체킹 체크
		int count = 0;
		// The count stays 0 when mainData is missing, so only thresholds of 0 or less can pass.
		if( uiMainData.mainData != null )
			count = uiMainData.mainData.countMotoWithType(type);
			
		///Character체크
		if( ComData.character != null ) {
			int i = 0;
			for( i = 0; i < ComData.character.Length; i++ ) {
				CharInfo character = ComData.character[i];
				if( character == null ) continue;
				if( character.isPossession() == true || character.isChallengeComplete() == true ) continue;
				
				if( character.charBuyType == charBuyType ) {
					// For example, with 3 scooters counted, a character needing SCOOTER_COUNT with
					// value 3 is unlocked, while one needing 4 is not.
					if( count >= character.charBuyTypeValue2 )
						character.SaveChallengeComplete(true);
				}
			}
		}
		
		///Moto 체크
		if( ComData.moto != null ) {
			int i = 0;
			for( i = 0; i < ComData.moto.Length; i++ ) {
				MotoInfo moto = ComData.moto[i];
				if( moto == null ) continue;
				if( moto.isPossession() == true || moto.isChallengeComplete() == true ) continue;
				
				if( moto.motoBuyType == motoBuyType ) {
					if( count >= moto.motoTypeValue2 )
						moto.SaveChallengeComplete(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Redraws every tile in the grid, for example after the selection moves.
	/// </summary>
	private void displayAllGridItems() {
		if( gridRootObject != null && gridRootObject.transform.childCount > 0 ) {
			int i = 0;
			int count = gridRootObject.transform.childCount;		
			for( i = 0; i < count; i++ ) {
				Transform child = gridRootObject.transform.GetChild(i);
				if( child != null ) {
					MotoGridItemInfo grid = (MotoGridItemInfo)child.GetComponent(typeof(MotoGridItemInfo));
					if( grid != null ) {
						grid.displayGridInfo();
					}
				}
			}
		}
	}
	
	public virtual void displayMoneyInfo () {
		if( mainController != null )
			mainController.UpdateGameMoney();
	}
	
	/// <summary>
	/// Rebuilds the model under objectRoot. The previous model is removed first, even when info is
	/// null, so a null info leaves the root empty.
	/// </summary>
	public virtual void loadMotoModel(MotoInfo info) {
		if( objectRoot == null ) return;
		removeMotoModel();
		if( info == null ) return;

		ObjectRootControl root = (ObjectRootControl)objectRoot.GetComponent(typeof(ObjectRootControl));
		GameObject prefeb = info.getObjectPrefeb();
		if( mRidingState == false ) {
			if( prefeb != null ) {
				if( root != null )
					root.setStarter( objectRootPosition );
				// A cruiser gets a fixed root scale of 90; every other type gets back the scale
				// captured in Awake.
				if( info.motoType != MotoType.CRUISER )
					objectRoot.transform.localScale = objectRootScale;
				else
					objectRoot.transform.localScale = new Vector3(90f, 90f, 90f);
				
				// After parenting, the clone's local position, rotation and scale are copied from
				// the prefab so they are not left relative to the old world placement.
				GameObject instance = (GameObject)UnityEngine.Object.Instantiate(prefeb);
				if( instance != null ) {
					instance.transform.parent = objectRoot.transform;
					instance.transform.localPosition = prefeb.transform.localPosition;
					instance.transform.localEulerAngles = prefeb.transform.localEulerAngles;
					instance.transform.localScale = prefeb.transform.localScale;
				
					if( motoShadow != null ) {
						motoShadow.SetActive(true);
						
						// The shadow's z becomes 0.12 * 0.8 = 0.096 for scooter and underbone,
						// 0.12 * 1.2 = 0.144 for cruiser, and 0.12 for the other types.
						if( info.motoType == MotoType.SCOOTER || info.motoType == MotoType.UNDERBONE )
							motoShadow.transform.localScale = new Vector3( shadowScale.x, shadowScale.y, shadowScale.z * 0.8f);
						else if( info.motoType == MotoType.CRUISER )
							motoShadow.transform.localScale = new Vector3( shadowScale.x, shadowScale.y, shadowScale.z * 1.2f);
						else
							motoShadow.transform.localScale = shadowScale;
					}
				}
			}
		}
		else {
			//Selected Character와 모터사이클을 오브젝트에 표시
			if( ComData.selectedCharacter == null ) return;
			
			if( prefeb != null ) {
				if( root != null )
					root.setStarter( objectRootPosition );
				if( info.motoType != MotoType.CRUISER )
					objectRoot.transform.localScale = objectRootScale;
				else
					objectRoot.transform.localScale = new Vector3(90f, 90f, 90f);
				
				GameObject instance = (GameObject)UnityEngine.Object.Instantiate(prefeb);
				if( instance != null ) {
					instance.transform.parent = objectRoot.transform;
					instance.transform.localPosition = prefeb.transform.localPosition;
					instance.transform.localEulerAngles = prefeb.transform.localEulerAngles;
					instance.transform.localScale = prefeb.transform.localScale;
				
					if( motoShadow != null ) {
						motoShadow.SetActive(true);
						
						if( info.motoType == MotoType.SCOOTER || info.motoType == MotoType.UNDERBONE )
							motoShadow.transform.localScale = new Vector3( shadowScale.x, shadowScale.y, shadowScale.z * 0.8f);
						else if( info.motoType == MotoType.CRUISER )
							motoShadow.transform.localScale = new Vector3( shadowScale.x, shadowScale.y, shadowScale.z * 1.2f);
						else
							motoShadow.transform.localScale = shadowScale;
					}
					
					// The bike prefab's child named "center" marks where the character is placed.
					Transform adapter = instance.transform.Find("center");
					
					GameObject charPrefeb = ComData.selectedCharacter.getObjectPrefeb();
					if( charPrefeb != null ) {
						GameObject charInstance = (GameObject)UnityEngine.Object.Instantiate(charPrefeb);
						// The character is only parented and positioned when the bike has a
						// "center" child. It sits under the bike instance, turned -90 degrees on
						// y.
						if( charInstance != null && adapter != null ) {
							charInstance.transform.parent = instance.transform;
							charInstance.transform.localPosition = charPrefeb.transform.localPosition;
							charInstance.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
							charInstance.transform.localScale = charPrefeb.transform.localScale;
							
							// This overwrites the prefab position copied just above, so the
							// character ends up at the center marker.
							charInstance.transform.localPosition = adapter.localPosition;
							
							GameManager.SetCharacterAnimation(charInstance, info.motoType);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Destroys every child of objectRoot except the one named "pfMoto_shadow", which is only
	/// hidden; loadMotoModel shows the shadow again when a bike is spawned.
	/// </summary>
	public virtual void removeMotoModel () {
		if( objectRoot == null ) return;
		if( objectRoot.transform.childCount <= 0 ) return;
		
		int i = 0;
		int count = objectRoot.transform.childCount;		
		for( i = 0; i < count; i++ ) {
			Transform child = objectRoot.transform.GetChild(i);
			if( child != null )
				if( child.name != "pfMoto_shadow" )
					UnityEngine.Object.Destroy(child.gameObject);
				else
					child.gameObject.SetActive(false);
		}
	}	
	
	/// <summary>
	/// The remaining button handlers hand navigation to the main controller and do nothing without
	/// one.
	/// </summary>
	public virtual void OnMotoStartButtonClick() {
		if( mainController != null )
			mainController.loadMainGame();
	}
	
	public virtual void OnMotoShopButtonClick() {
		if( mainController != null )
			mainController.loadView(UI_VIEW_TYPE.SHOP_VIEW);
	}
	
	public virtual void OnMotoCharacterButtonClick() {
		if( mainController != null )
			mainController.loadView(UI_VIEW_TYPE.CHAR_VIEW);
	}
	
	public virtual void OnMotoMainButtonClick() {
		if( mainController != null )
			mainController.loadView(UI_VIEW_TYPE.MAIN_VIEW);
	}
	
	public virtual void Main() { }
}
