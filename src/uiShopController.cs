/*
 * Runs a twelve-slot shop screen. On enable it loads each slot's ItemInfo into items, refreshes
 * the money display and shows slot 0 in the detail panel. Slot clicks pass preCheckClickItem, set
 * currentSelected, redraw the detail panel and may open a relay popup. Slots 8–11 also toggle a
 * selection mark for BUFFER items. OnBuyButtonClick deducts gold or stars from ComData.user, adds
 * counts and feeds sub-mission progress through checkMission; for random boxes it opens a popup
 * whose confirm handlers chain level-up, further random-box and mission-complete popups.
 * oldCharLevel and nowMissionComplete carry state between the purchase and those handlers.
 */
using System;

using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class uiShopController : MonoBehaviour
{
	public UILabel labelName;
	
	public UILabel labelDescription;
	
	public UILabel labelSpecialDesc;
	
	public UILabel labelPrice;
	
	/// <summary>
	/// For slots 0–7 this shows the owned count. For slots 8–11 it shows applied or checked status
	/// text instead.
	/// </summary>
	public UILabel labelDescItemCount;
	
	/// <summary>
	/// At most one of the two currency icons is turned on by displayShopView, matching the shown
	/// item's buyType. For BuyType.NONE both keep their previous state.
	/// </summary>
	public GameObject iconBuyGold;
	
	public GameObject iconBuyStar;
	
	public UITexture textureDescIcon;
	
	public UIButton buyButton;
	
	/// <summary>
	/// Its sprite is swapped together with buyButton.isEnabled, so the look follows whether buying
	/// is allowed.
	/// </summary>
	public UISprite buyButtonBack;
	
	/// <summary>
	/// Count labels for slots 0–7, indexed directly by slot number.
	/// </summary>
	public UILabel[] labelCount;
	
	/// <summary>
	/// Selection marks for slots 8–11, indexed by slot minus 8, so at least four entries are
	/// needed.
	/// </summary>
	public UITexture[] specialSelectTexture;
	
	/// <summary>
	/// One icon per slot, read for all twelve indices by displayItemView, so it needs twelve
	/// entries.
	/// </summary>
	public UITexture[] textureIcon;
	
	protected uiMainController mainController;
	
	/// <summary>
	/// Slot contents, where slot i holds the item at position i + 1. An entry is null when no item
	/// exists at that position. The whole array is refilled on every displayItemView call.
	/// </summary>
	protected ItemInfo[] items  = new ItemInfo[12];
	
	/// <summary>
	/// Selected slot, 0–11. It stays -1 until OnEnable sets 0, which makes OnBuyButtonClick return
	/// early. Indices 8 and above get special-slot formatting.
	/// </summary>
	protected int currentSelected  =  -1;
	
	/// <summary>
	/// Character level captured just before a random-box popup opens. A value of 0 disables the
	/// level-up branch in both confirm handlers.
	/// </summary>
	protected int oldCharLevel;
	
	/// <summary>
	/// checkMission result from the last purchase. On the random-box path it is kept until a
	/// confirm handler reads it after the popup closes.
	/// </summary>
	protected bool nowMissionComplete;
	
	public virtual void Awake()
	{
		// Cached once. If it is null, every popup, money refresh and navigation call below is
		// skipped by its null check.
		this.mainController = uiMainController.mainController;
	}
	
	public virtual void OnEnable()
	{
		ItemInfo diskInfo = null;
		
		// Items must be loaded before items[0] is read. A null slot 0 makes displayShopView clear
		// the detail labels.
		displayItemView();
		displayMoneyInfo();
		// This is set before displayShopView because that method reads currentSelected to pick
		// count or status formatting.
		this.currentSelected = 0;
		diskInfo = ((ItemInfo)(this.items[0]));
		displayShopView(diskInfo);
		// Resets the level marker so a value left from an earlier visit cannot trigger level-up
		// popups.
		this.oldCharLevel = 0;
	}
	
	/// <summary>
	/// All twelve slot handlers use the same order: precheck, set selection, redraw the detail
	/// view, then the relay check. A rejected precheck leaves the previous selection in place.
	/// </summary>
	public virtual void OnItemButton1Clicked()
	{
		ItemInfo diskInfo = null;
		
		if ( ! this.preCheckClickItem(0) )
		{
			return;
		}
		this.currentSelected = 0;
		diskInfo = ((ItemInfo)(this.items[0]));
		displayShopView(diskInfo);
		checkClickItem(diskInfo);
	}
	
	public virtual void OnItemButton2Clicked()
	{
		ItemInfo diskInfo = null;
		
		if ( ! this.preCheckClickItem(1) )
		{
			return;
		}
		this.currentSelected = 1;
		diskInfo = ((ItemInfo)(this.items[1]));
		displayShopView(diskInfo);
		checkClickItem(diskInfo);
	}
	
	public virtual void OnItemButton3Clicked()
	{
		ItemInfo diskInfo = null;
		
		if ( ! this.preCheckClickItem(2) )
		{
			return;
		}
		this.currentSelected = 2;
		diskInfo = ((ItemInfo)(this.items[2]));
		displayShopView(diskInfo);
		checkClickItem(diskInfo);
	}
	
	public virtual void OnItemButton4Clicked()
	{
		ItemInfo diskInfo = null;
		
		if ( ! this.preCheckClickItem(3) )
		{
			return;
		}
		this.currentSelected = 3;
		diskInfo = ((ItemInfo)(this.items[3]));
		displayShopView(diskInfo);
		checkClickItem(diskInfo);
	}
	
	public virtual void OnItemButton5Clicked()
	{
		ItemInfo diskInfo = null;
		
		if ( ! this.preCheckClickItem(4) )
		{
			return;
		}
		this.currentSelected = 4;
		diskInfo = ((ItemInfo)(this.items[4]));
		displayShopView(diskInfo);
		checkClickItem(diskInfo);
	}
	
	public virtual void OnItemButton6Clicked()
	{
		ItemInfo diskInfo = null;
		
		if ( ! this.preCheckClickItem(5) )
		{
			return;
		}
		this.currentSelected = 5;
		diskInfo = ((ItemInfo)(this.items[5]));
		displayShopView(diskInfo);
		checkClickItem(diskInfo);
	}
	
	public virtual void OnItemButton7Clicked()
	{
		ItemInfo diskInfo = null;
		
		if ( ! this.preCheckClickItem(6) )
		{
			return;
		}
		this.currentSelected = 6;
		diskInfo = ((ItemInfo)(this.items[6]));
		displayShopView(diskInfo);
		checkClickItem(diskInfo);
	}
	
	public virtual void OnItemButton8Clicked()
	{
		ItemInfo diskInfo = null;
		
		if ( ! this.preCheckClickItem(7) )
		{
			return;
		}
		this.currentSelected = 7;
		diskInfo = ((ItemInfo)(this.items[7]));
		displayShopView(diskInfo);
		checkClickItem(diskInfo);
	}
	
	public virtual void OnItemButton9Clicked()
	{
		ItemInfo diskInfo = null;
		
		if ( ! this.preCheckClickItem(8) )
		{
			return;
		}
		this.currentSelected = 8;
		// Slots 8–11 toggle their special selection before the redraw, so the detail label and
		// mark show the new specialSelected state.
		specialSlotClick(8);
		diskInfo = ((ItemInfo)(this.items[8]));
		displayShopView(diskInfo);
		checkClickItem(diskInfo);
	}
	
	public virtual void OnItemButton10Clicked()
	{
		ItemInfo diskInfo = null;
		
		if ( ! this.preCheckClickItem(9) )
		{
			return;
		}
		this.currentSelected = 9;
		specialSlotClick(9);
		diskInfo = ((ItemInfo)(this.items[9]));
		displayShopView(diskInfo);
		checkClickItem(diskInfo);
	}
	
	public virtual void OnItemButton11Clicked()
	{
		ItemInfo diskInfo = null;
		
		if ( ! this.preCheckClickItem(10) )
		{
			return;
		}
		this.currentSelected = 10;
		specialSlotClick(10);
		diskInfo = ((ItemInfo)(this.items[10]));
		displayShopView(diskInfo);
		checkClickItem(diskInfo);
	}
	
	public virtual void OnItemButton12Clicked()
	{
		ItemInfo diskInfo = null;
		
		if ( ! this.preCheckClickItem(11) )
		{
			return;
		}
		this.currentSelected = 11;
		specialSlotClick(11);
		diskInfo = ((ItemInfo)(this.items[11]));
		displayShopView(diskInfo);
		checkClickItem(diskInfo);
	}
	
	// Clicked Event 처리에 앞서 미리 체크를 해야하는 상황이 존재한다.
	// 항상 preCheckClickItem으로 부터 Return 받은 결과가 true인 경우만 
	// 처리프로세스를 진행해야 한다.
	private bool preCheckClickItem(int index)
	{
		// Returns false for an empty slot or a BUY_GOLDGLOVE item. The latter calls
		// mainController.OnStarButtonClick instead of selecting the slot.
		ItemInfo itemInfo = ((ItemInfo)(this.items[index]));
		if ( RuntimeServices.EqualityOperator(itemInfo, null) )
		{
			return false;
		}
		if ( itemInfo.itemSkillType == ItemSkillType.BUY_GOLDGLOVE )
		{
			if ( !(this.mainController == null) )
			{
				this.mainController.OnStarButtonClick();
			}
			return false;
		}
		return true;
	}
	
	// Special Slot Controll Function
	private void specialSlotClick(int index)
	{
		ItemInfo diskInfo = null;
		UITexture special_texture = null;
		MessageButtonInfo noInfo = null;
		MessageButtonInfo yesInfo = null;
		bool toggleOn;
		toggleOn = true;
		if ( ( index < 8 ) && ( index > 11 ) )
		{
			return;
		}
		// Only BUFFER items toggle. A selected one is always deselected. An unselected one is
		// selected only if the user holds at least its price in its currency. Nothing is deducted
		// here.
		diskInfo = ((ItemInfo)(this.items[index]));
		if ( RuntimeServices.EqualityOperator(diskInfo, null) )
		{
			return;
		}
		// Maps slots 8–11 onto marks 0–3. For example, slot 10 uses specialSelectTexture[2].
		special_texture = ((UITexture)(this.specialSelectTexture[index - 8]));
		if ( diskInfo.itemType == ItemType.BUFFER )
		{
			if ( diskInfo.specialSelected == toggleOn )
			{
				diskInfo.specialSelected = false;
				if ( !(special_texture == null) )
				{
					special_texture.gameObject.SetActive(false);
				}
			}
			else if ( !RuntimeServices.EqualityOperator(ComData.user, null) )
			{
				if ( diskInfo.buyType == BuyType.GOLD )
				{
					if ( ComData.user.goldCount >= diskInfo.goldBuyPrice )
					{
						diskInfo.specialSelected = true;
						if ( !(special_texture == null) )
						{
							special_texture.gameObject.SetActive(true);
						}
					}
					else
					{
						// Not Enough gold
						if ( !(this.mainController == null) )
						{
							// A shortfall opens a NO/YES popup, where YES carries the main
							// controller's GameObject and OnBuyGoldClick. ComData.isKoreaVersion
							// picks between two message ids. Selection stays off.
							noInfo = new MessageButtonInfo(MessageButtonType.NO, null, null);
							yesInfo = new MessageButtonInfo(MessageButtonType.YES, this.mainController.gameObject, "OnBuyGoldClick");
							if ( ComData.isKoreaVersion == toggleOn )
							{
								this.mainController.LoadMessagePopup(PopupMessage.MSG004, noInfo, yesInfo);
							}
							else
							{
								this.mainController.LoadMessagePopup(PopupMessage.E_MSG004, noInfo, yesInfo);
							}
						}
					}
				}
				else if ( diskInfo.buyType == BuyType.STAR )
				{
					if ( ComData.user.starCount >= diskInfo.starBuyPrice )
					{
						diskInfo.specialSelected = true;
						if ( !(special_texture == null) )
						{
							special_texture.gameObject.SetActive(true);
						}
					}
					else
					{
						// Not Enough star
						if ( !(this.mainController == null) )
						{
							// Same shortfall popup as the gold branch, but YES carries
							// OnBuyStarClick and uses the star message ids.
							noInfo = new MessageButtonInfo(MessageButtonType.NO, null, null);
							yesInfo = new MessageButtonInfo(MessageButtonType.YES, this.mainController.gameObject, "OnBuyStarClick");
							if ( ComData.isKoreaVersion == toggleOn )
							{
								this.mainController.LoadMessagePopup(PopupMessage.MSG002, noInfo, yesInfo);
							}
							else
							{
								this.mainController.LoadMessagePopup(PopupMessage.E_MSG002, noInfo, yesInfo);
							}
						}
					}
				}
			}
		}
	}
	
	private void checkClickItem(ItemInfo item)
	{
		if ( RuntimeServices.EqualityOperator(item, null) )
		{
			return;
		}
		// A RELAY_PLAY slot opens the relay selection popup on every click, after the detail view
		// is drawn.
		if ( item.itemSkillType == ItemSkillType.RELAY_PLAY )
		{
			if ( !(this.mainController == null) )
			{
				this.mainController.LoadSelectRelayPopup();
			}
		}
	}
	
	public virtual void OnBuyButtonClick()
	{
		ItemInfo diskInfo = null;
		MessageButtonInfo noInfo = null;
		MessageButtonInfo yesInfo = null;
		bool toggleOn;
		toggleOn = true;
		// Guards run in this order: valid selection, non-null item, then non-null user. Any
		// failure returns before money is touched.
		if ( ( this.currentSelected < 0 ) || ( this.currentSelected >= 12 ) )
		{
			return;
		}
		diskInfo = ((ItemInfo)(this.items[this.currentSelected]));
		if ( RuntimeServices.EqualityOperator(diskInfo, null) )
		{
			return;
		}
		if ( RuntimeServices.EqualityOperator(ComData.user, null) )
		{
			return;
		}
		// BUFFER items in slots 8–11 are never bought here; they are only toggled through
		// specialSlotClick. This matches the disabled buy button set in displayShopView.
		if ( ( this.currentSelected >= 8 ) && ( this.currentSelected < 12 ) && ( diskInfo.itemType == ItemType.BUFFER ) )
		{
			return;
		}
		// Items with BuyType.NONE cannot be bought.
		if ( diskInfo.buyType == BuyType.NONE )
		{
			return;
		}
		// A non-combinable item can be bought only while its count is 0. A combinable one can be
		// bought while count is below maxCombine, checked before packageCount is added. For
		// example, maxCombine 5 with count 5 returns, while count 4 proceeds.
		if ( !diskInfo.combineType && ( diskInfo.count > 0 ) )
		{
			return;
		}
		if ( ( diskInfo.combineType == toggleOn ) && ( diskInfo.count >= diskInfo.maxCombine ) )
		{
			return;
		}
		// Money is deducted and saved before any count is added. For example, 1000 gold and a
		// price of 300 saves 700. A shortfall shows the same popup as specialSlotClick and
		// returns.
		if ( diskInfo.buyType == BuyType.GOLD )
		{
			if ( ComData.user.goldCount < diskInfo.goldBuyPrice )
			{
				// Not Enough gold
				if ( !(this.mainController == null) )
				{
					noInfo = new MessageButtonInfo(MessageButtonType.NO, null, null);
					yesInfo = new MessageButtonInfo(MessageButtonType.YES, this.mainController.gameObject, "OnBuyGoldClick");
					if ( ComData.isKoreaVersion == toggleOn )
					{
						this.mainController.LoadMessagePopup(PopupMessage.MSG004, noInfo, yesInfo);
					}
					else
					{
						this.mainController.LoadMessagePopup(PopupMessage.E_MSG004, noInfo, yesInfo);
					}
				}
				return;
			}
			else
			{
				ComData.user.SaveGoldCount(ComData.user.goldCount - diskInfo.goldBuyPrice);
			}
		}
		else if ( diskInfo.buyType == BuyType.STAR )
		{
			if ( ComData.user.starCount < diskInfo.starBuyPrice )
			{
				// Not Enough star
				if ( !(this.mainController == null) )
				{
					noInfo = new MessageButtonInfo(MessageButtonType.NO, null, null);
					yesInfo = new MessageButtonInfo(MessageButtonType.YES, this.mainController.gameObject, "OnBuyStarClick");
					if ( ComData.isKoreaVersion == toggleOn )
					{
						this.mainController.LoadMessagePopup(PopupMessage.MSG002, noInfo, yesInfo);
					}
					else
					{
						this.mainController.LoadMessagePopup(PopupMessage.E_MSG002, noInfo, yesInfo);
					}
				}
				return;
			}
			else
			{
				ComData.user.SaveStarCount(ComData.user.starCount - diskInfo.starBuyPrice);
			}
		}
		// Cleared so a flag from an earlier purchase cannot carry into this one.
		this.nowMissionComplete = false;
		if ( diskInfo.itemSkillType != ItemSkillType.RANDOM_BOX )
		{
			// Non-random items gain packageCount right away. checkMission receives the gold price
			// as gold used, or 0 for star purchases, so star buys add nothing to Using_Gold
			// missions.
			diskInfo.AddCount(diskInfo.packageCount);
			if ( diskInfo.buyType == BuyType.GOLD )
			{
				this.nowMissionComplete = checkMission(diskInfo, diskInfo.goldBuyPrice);
			}
			else
			{
				this.nowMissionComplete = checkMission(diskInfo, 0);
			}
			// On this path the completed sub-mission popup is shown at once, using the entry at
			// currentMissionLevel - 1. The flag is cleared so a later confirm handler does not
			// show it again.
			if ( this.nowMissionComplete == toggleOn )
			{
				this.nowMissionComplete = false;
				// 미션 달성 처리
				if ( !(this.mainController == null) )
				{
					if ( !RuntimeServices.EqualityOperator(ComData.subMissionTable, null) && ( ComData.subMissionTable.currentMissionLevel > 1 ) )
					{
						SubMissionItem diskInfo1 = null;
						diskInfo1 = ComData.subMissionTable.getSubMissonItem(ComData.subMissionTable.currentMissionLevel - 1);
						if ( !RuntimeServices.EqualityOperator(diskInfo1, null) )
						{
							this.mainController.LoadSubMissionCompletePopup(diskInfo1, null, null);
						}
					}
				}
			}
		}
		else
		{
			// 랜덤박스의 경우 내용물 결과를 오픈해 줘야 한다.
			if ( diskInfo.buyType == BuyType.GOLD )
			{
				// A random box gets no count here; its contents come from the popup. The flag is
				// kept for OnRandomBoxPopupConfirmClick, which shows the mission popup after the
				// box.
				this.nowMissionComplete = checkMission(diskInfo, diskInfo.goldBuyPrice);
			}
			else
			{
				this.nowMissionComplete = checkMission(diskInfo, 0);
			}
			if ( !(this.mainController == null) )
			{
				if ( !RuntimeServices.EqualityOperator(ComData.selectedCharacter, null) )
				{
					// The level is recorded before the popup so the confirm handler can detect a
					// level gained from the box. With no selected character the old value stays.
					this.oldCharLevel = ComData.selectedCharacter.getLevel();
				}
				this.mainController.LoadRandomBoxPopup(diskInfo.itemID, this.gameObject, "OnRandomBoxPopupConfirmClick");
			}
		}
		// Refreshes only the selected slot's marker. Slots 0–7 get their count label. Slots 8–11
		// follow the displayItemView rules: SPECIAL shows the mark when count > 0, BUFFER when
		// specialSelected is set.
		if ( this.currentSelected < 8 )
		{
			if ( !(this.labelCount[this.currentSelected] == null) )
			{
				this.labelCount[this.currentSelected].text = diskInfo.count.ToString();
			}
		}
		else
		{
			if ( !(this.specialSelectTexture[this.currentSelected - 8] == null) )
			{
				// 구매와 동시에 선택상태가 On 이 되버리는 조건을 위해 선택리스트 체크
				if ( diskInfo.itemType == ItemType.SPECIAL )
				{
					if ( diskInfo.count > 0 )
					{
						this.specialSelectTexture[this.currentSelected - 8].gameObject.SetActive(true);
					}
					else
					{
						this.specialSelectTexture[this.currentSelected - 8].gameObject.SetActive(false);
					}
				}
				else if ( diskInfo.itemType == ItemType.BUFFER )
				{
					if ( diskInfo.specialSelected == toggleOn )
					{
						this.specialSelectTexture[this.currentSelected - 8].gameObject.SetActive(true);
					}
					else
					{
						this.specialSelectTexture[this.currentSelected - 8].gameObject.SetActive(false);
					}
				}
			}
		}
		// For slots 8–11 the detail label shows applied or not-applied text from count, chosen by
		// ComData.isKoreaVersion, rather than a number.
		if ( !(this.labelDescItemCount == null) )
		{
			if ( this.currentSelected < 8 )
			{
				this.labelDescItemCount.text = diskInfo.count.ToString();
			}
			else
			{
				if ( diskInfo.count > 0 )
				{
					if ( ComData.isKoreaVersion == toggleOn )
					{
						this.labelDescItemCount.text = "적용";
					}
					else
					{
						this.labelDescItemCount.text = "Apply";
					}
				}
				else
				{
					if ( ComData.isKoreaVersion == toggleOn )
					{
						this.labelDescItemCount.text = "미적용";
					}
					else
					{
						this.labelDescItemCount.text = "Not Apply";
					}
				}
			}
		}
		// Redraws the money display after the deduction above.
		displayMoneyInfo();
	}
	
	public virtual void displayMoneyInfo()
	{
		// Delegates to mainController.UpdateGameMoney. Without a main controller nothing is
		// redrawn.
		if ( !(this.mainController == null) )
		{
			this.mainController.UpdateGameMoney();
		}
	}
	
	private void displayItemView()
	{
		bool toggleOn;
		toggleOn = true;
		for ( int i = 0; i < 12; ++ i )
		{
			// Positions are 1-based, so slot i reads position i + 1 from ComData.itemInfo. For
			// example, slot 8 reads position 9.
			this.items[i] = ItemInfoController.getItemInfoFromPosition(i + 1, ComData.itemInfo);
			if ( i < 8 )
			{
				if ( !(this.labelCount[i] == null) )
				{
					if ( !RuntimeServices.EqualityOperator(this.items[i], null) )
					{
						// BuyType.NONE items show an empty count. An empty slot's label gets null
						// text.
						if ( this.items[i].buyType == BuyType.NONE )
						{
							this.labelCount[i].text = string.Empty;
						}
						else
						{
							this.labelCount[i].text = this.items[i].count.ToString();
						}
					}
					else
					{
						this.labelCount[i].text = null;
					}
				}
			}
			else if ( ( i < 12 ) && ( i >= 8) )
			{
				// Slots 8–11: SPECIAL items show the mark when owned (count > 0), BUFFER items
				// when specialSelected is true. Other item types leave the mark as it was.
				if ( !(this.specialSelectTexture[i - 8] == null) )
				{
					if ( !RuntimeServices.EqualityOperator(this.items[i], null) )
					{
						// 체크 상태 확인 및 보여주기.
						if ( this.items[i].itemType == ItemType.SPECIAL )
						{
							if ( this.items[i].count > 0 )
							{
								this.specialSelectTexture[i - 8].gameObject.SetActive(true);
							}
							else
							{
								this.specialSelectTexture[i - 8].gameObject.SetActive(false);
							}
						}
						else if ( this.items[i].itemType == ItemType.BUFFER )
						{
							if ( this.items[i].specialSelected == toggleOn )
							{
								this.specialSelectTexture[i - 8].gameObject.SetActive(true);
							}
							else
							{
								this.specialSelectTexture[i - 8].gameObject.SetActive(false);
							}
						}
					}
					else
					{
						// 혹시 모르니 체크 디스플레이 꺼버리기
						this.specialSelectTexture[i - 8].gameObject.SetActive(false);
					}
				}
			}
			// An empty slot leaves its icon texture unchanged.
			if ( !(this.textureIcon[i] == null) )
			{
				if ( !RuntimeServices.EqualityOperator(this.items[i], null) )
				{
					this.textureIcon[i].mainTexture = this.items[i].getIcon();
				}
			}
		}
	}
	
	private void displayShopView(ItemInfo item)
	{
		bool toggleOn;
		toggleOn = true;
		// A null item clears the name, description, price and count labels. Icons, currency icons,
		// the special description and the buy button keep their previous state.
		if ( RuntimeServices.EqualityOperator(item, null) )
		{
			if ( !(this.labelName == null) )
			{
				this.labelName.text = null;
			}
			if ( !(this.labelDescription == null) )
			{
				this.labelDescription.text = null;
			}
			if ( !(this.labelPrice == null) )
			{
				this.labelPrice.text = null;
			}
			if ( !(this.labelDescItemCount == null) )
			{
				this.labelDescItemCount.text = null;
			}
		}
		else
		{
			if ( !(this.labelName == null) )
			{
				this.labelName.text = item.itemNameKor;
			}
			if ( !(this.labelDescription == null) )
			{
				this.labelDescription.text = item.itemExplain;
			}
			if ( !(this.labelDescItemCount == null) )
			{
				if ( item.buyType == BuyType.NONE )
				{
					this.labelDescItemCount.text = string.Empty;
				}
				else
				{
					// Formatting depends on currentSelected, not on the item passed in, so callers
					// set currentSelected before calling.
					if ( this.currentSelected < 8 )
					{
						this.labelDescItemCount.text = item.count.ToString();
					}
					else
					{
						// SPECIAL items report applied status from count > 0. BUFFER items report
						// checked status from specialSelected. Each has text for both
						// ComData.isKoreaVersion values.
						if ( item.itemType == ItemType.SPECIAL )
						{
							if ( item.count > 0 )
							{
								if ( ComData.isKoreaVersion == toggleOn )
								{
									this.labelDescItemCount.text = "적용상태";
								}
								else
								{
									this.labelDescItemCount.text = "Apply";
								}
							}
							else
							{
								if ( ComData.isKoreaVersion == toggleOn )
								{
									this.labelDescItemCount.text = "미적용";
								}
								else
								{
									this.labelDescItemCount.text = "Not apply";
								}
							}
						}
						else if ( item.itemType == ItemType.BUFFER )
						{
							if ( item.specialSelected == toggleOn )
							{
								if ( ComData.isKoreaVersion == toggleOn )
								{
									this.labelDescItemCount.text = "체크상태";
								}
								else
								{
									this.labelDescItemCount.text = "Checked";
								}
							}
							else
							{
								if ( ComData.isKoreaVersion == toggleOn )
								{
									this.labelDescItemCount.text = "미체크";
								}
								else
								{
									this.labelDescItemCount.text = "Not Checked";
								}
							}
						}
					}
				}
			}
			if ( !(this.labelPrice == null) )
			{
				// The currency icon and price come from buyType. For BuyType.NONE the price is
				// empty and both icons keep their previous state.
				if ( item.buyType == BuyType.GOLD )
				{
					if ( !(this.iconBuyGold == null) )
					{
						this.iconBuyGold.SetActive(true);
					}
					if ( !(this.iconBuyStar == null) )
					{
						this.iconBuyStar.SetActive(false);
					}
					this.labelPrice.text = item.goldBuyPrice.ToString();
				}
				else if ( item.buyType == BuyType.STAR )
				{
					if ( !(this.iconBuyGold == null) )
					{
						this.iconBuyGold.SetActive(false);
					}
					if ( !(this.iconBuyStar == null) )
					{
						this.iconBuyStar.SetActive(true);
					}
					this.labelPrice.text = item.starBuyPrice.ToString();
				}
				else
				{
					this.labelPrice.text = string.Empty;
				}
			}
			if ( !(this.textureDescIcon == null) )
			{
				this.textureDescIcon.mainTexture = item.getIcon();
			}
			if ( !(this.labelSpecialDesc == null) )
			{
				// labelSpecialDesc appears only for BUFFER items in slots 8–11.
				if ( ( this.currentSelected >= 8 ) && ( this.currentSelected < 12 ) )
				{
					if ( item.itemType == ItemType.BUFFER )
					{
						this.labelSpecialDesc.gameObject.SetActive(true);
					}
					else
					{
						this.labelSpecialDesc.gameObject.SetActive(false);
					}
				}
				else
				{
					this.labelSpecialDesc.gameObject.SetActive(false);
				}
			}
			if ( !(this.buyButton == null) )
			{
				// Disabling the button for BUFFER items in slots 8–11 mirrors the early return in
				// OnBuyButtonClick. Both enable states set a matching background sprite.
				if ( ( this.currentSelected >= 8 ) && ( this.currentSelected < 12 ) && ( item.itemType == ItemType.BUFFER ) )
				{
					this.buyButton.isEnabled = false;
					if ( !(this.buyButtonBack == null) )
					{
						this.buyButtonBack.spriteName = "02_SHOP_VIEW_B_ITEM_BUTTON_01_01";
					}
				}
				else
				{
					this.buyButton.isEnabled = true;
					if ( !(this.buyButtonBack == null) )
					{
						this.buyButtonBack.spriteName = "02_SHOP_VIEW_B_ITEM_BUTTON_01";
					}
				}
			}
		}
	}
	
	public virtual void OnRandomBoxPopupConfirmClick()
	{
		SubMissionItem diskInfo1 = null;
		bool toggleOn;
		toggleOn = true;
		if ( !(this.mainController == null) )
		{
			// All popups are closed first, so the next popup in the chain opens on its own.
			this.mainController.closeAllPopup();
		}
		// 레벨업 했는지 확인
		int currentLevel = RuntimeServices.EqualityOperator(ComData.selectedCharacter, null) ? 0 : ComData.selectedCharacter.getLevel();
		// Only one level is shown per confirm: the entry for oldCharLevel + 1, after which
		// oldCharLevel goes up by one. OnLevelupPopupConfirmClick repeats this. For example, old 4
		// and now 6 shows level 5, then level 6, then falls through to the random-box check.
		if ( ( this.oldCharLevel > 0 ) && ( currentLevel > this.oldCharLevel ) )
		{
			CharExpInfo.CharExpItem levelupCharItem = ComData.levelupTable.getCharExpItem(this.oldCharLevel + 1);
			if ( !RuntimeServices.EqualityOperator(levelupCharItem, null) )
			{
				if ( !(this.mainController == null) )
				{
					this.mainController.LoadLevelupPopup(levelupCharItem, this.gameObject, "OnLevelupPopupConfirmClick");
				}
			}
			++ this.oldCharLevel;
			displayItemView();
			displayMoneyInfo();
			displayShopView(((ItemInfo)(this.items[this.currentSelected])));
		}
		else
		{
			// 랜덤 박스가 하나 더 들어있는지 확인.
			ItemInfo leftRandomBox = DataParser.checkRandomBox();
			// Another box from DataParser.checkRandomBox is decremented and opened with this same
			// handler as its callback. Boxes therefore open one popup at a time, and the mission
			// popup waits until none remain.
			if ( !RuntimeServices.EqualityOperator(leftRandomBox, null) )
			{
				if ( leftRandomBox.itemSkillType == ItemSkillType.RANDOM_BOX )
				{
					leftRandomBox.SubtractCount();
					if ( !(this.mainController == null) )
					{
						this.mainController.LoadRandomBoxPopup(leftRandomBox.itemID, this.gameObject, "OnRandomBoxPopupConfirmClick");
						displayItemView();
						displayMoneyInfo();
						displayShopView(((ItemInfo)(this.items[this.currentSelected])));
						return;
					}
				}
			}
			// The mission popup comes last, after level-ups and remaining boxes. It uses the
			// sub-mission entry at currentMissionLevel - 1.
			if ( ( this.nowMissionComplete == toggleOn ) )
			{
				// 미션 달성 처리
				if ( !RuntimeServices.EqualityOperator(ComData.subMissionTable, null) && ( ComData.subMissionTable.currentMissionLevel > 1 ) )
				{
					diskInfo1 = ComData.subMissionTable.getSubMissonItem(ComData.subMissionTable.currentMissionLevel - 1);
					if ( !RuntimeServices.EqualityOperator(diskInfo1, null) )
					{
						this.mainController.LoadSubMissionCompletePopup(diskInfo1, null, null);
						displayItemView();
						displayMoneyInfo();
						displayShopView(((ItemInfo)(this.items[this.currentSelected])));
						return;
					}
				}
			}
			// Every exit path ends with the same three refreshes so slot counts, money and detail
			// reflect the box contents.
			displayItemView();
			displayMoneyInfo();
			displayShopView(((ItemInfo)(this.items[this.currentSelected])));
		}
	}
	
	public virtual void OnLevelupPopupConfirmClick()
	{
		SubMissionItem diskInfo1 = null;
		bool toggleOn;
		toggleOn = true;
		if ( !(this.mainController == null) )
		{
			this.mainController.closeAllPopup();
		}
		// 레벨업 했는지 확인
		int currentLevel = ComData.selectedCharacter.getLevel();
		// This follows the same chain as OnRandomBoxPopupConfirmClick: at most one further
		// level-up per confirm, then remaining random boxes, then the mission popup. Here
		// oldCharLevel is advanced after the redraw rather than before.
		if ( ( this.oldCharLevel > 0 ) && ( currentLevel > this.oldCharLevel ) )
		{
			CharExpInfo.CharExpItem levelupCharItem = ComData.levelupTable.getCharExpItem(this.oldCharLevel + 1);
			if ( !RuntimeServices.EqualityOperator(levelupCharItem, null) )
			{
				if ( !(this.mainController == null) )
				{
					this.mainController.LoadLevelupPopup(levelupCharItem, this.gameObject, "OnLevelupPopupConfirmClick");
				}
			}
			displayItemView();
			displayMoneyInfo();
			displayShopView(((ItemInfo)(this.items[this.currentSelected])));
			++ this.oldCharLevel;
		}
		else
		{
			// 랜덤 박스가 하나 더 들어있는지 확인.
			ItemInfo leftRandomBox = DataParser.checkRandomBox();
			if ( !RuntimeServices.EqualityOperator(leftRandomBox, null) )
			{
				if ( leftRandomBox.itemSkillType == ItemSkillType.RANDOM_BOX )
				{
					leftRandomBox.SubtractCount();
					if ( !(this.mainController == null) )
					{
						this.mainController.LoadRandomBoxPopup(leftRandomBox.itemID, this.gameObject, "OnRandomBoxPopupConfirmClick");
						displayItemView();
						displayMoneyInfo();
						displayShopView(((ItemInfo)(this.items[this.currentSelected])));
						return;
					}
				}
			}
			if ( ( this.nowMissionComplete == toggleOn ) )
			{
				// 미션 달성 처리
				if ( !RuntimeServices.EqualityOperator(ComData.subMissionTable, null) && ( ComData.subMissionTable.currentMissionLevel > 1 ) )
				{
					diskInfo1 = ComData.subMissionTable.getSubMissonItem(ComData.subMissionTable.currentMissionLevel - 1);
					if ( !RuntimeServices.EqualityOperator(diskInfo1, null) )
					{
						this.mainController.LoadSubMissionCompletePopup(diskInfo1, null, null);
						displayItemView();
						displayMoneyInfo();
						displayShopView(((ItemInfo)(this.items[this.currentSelected])));
						return;
					}
				}
			}
			displayItemView();
			displayMoneyInfo();
			displayShopView(((ItemInfo)(this.items[this.currentSelected])));
		}
	}
	
	/// <summary>
	/// Advances the current sub-mission's three counters for one purchase and returns true when any
	/// mission completed. It returns false when the item, mission table or current mission is null.
	/// </summary>
	private bool checkMission(ItemInfo itemInfo, int usingGold)
	{
		if ( RuntimeServices.EqualityOperator(itemInfo, null) )
		{
			return false;
		}
		if ( RuntimeServices.EqualityOperator(ComData.subMissionTable, null) )
		{
			return false;
		}
		SubMissionItem currentMission = ComData.subMissionTable.currentMission;
		if ( RuntimeServices.EqualityOperator(currentMission, null) )
		{
			return false;
		}
		// missionNoti keeps the explanation of the last counter whose addMissionCompleteValue call
		// returned true. Checks run in order: gold missions 1 to 3, then item missions 1 to 3.
		// Only that last text is animated.
		string missionNoti = null;
		// Using Gold 미션 달성 체크
		if ( currentMission.missionType1 == SubMissionType.Using_Gold )
		{
			// Each of the three mission slots is checked on its own, so one purchase can advance
			// several. Completed slots are skipped. Gold missions add usingGold; for example, a
			// 300-gold buy adds 300, and a star buy adds 0.
			if ( !currentMission.getMissionComplete1() )
			{
				if ( ComData.subMissionTable.addMissionCompleteValue(1, usingGold) )
				{
					missionNoti = currentMission.getMisstionExplain1();
				}
			}
		}
		if ( currentMission.missionType2 == SubMissionType.Using_Gold )
		{
			if ( !currentMission.getMissionComplete2() )
			{
				if ( ComData.subMissionTable.addMissionCompleteValue(2, usingGold) )
				{
					missionNoti = currentMission.getMisstionExplain2();
				}
			}
		}
		if ( currentMission.missionType3 == SubMissionType.Using_Gold )
		{
			if ( !currentMission.getMissionComplete3() )
			{
				if ( ComData.subMissionTable.addMissionCompleteValue(3, usingGold) )
				{
					missionNoti = currentMission.getMisstionExplain3();
				}
			}
		}
		// Outher item mission ... (using + 1)
		if ( itemInfo.itemSkillType == ItemSkillType.HELMET )
		{
			// Helmet.
			if ( currentMission.missionType1 == SubMissionType.Buy_Helmet )
			{
				// Item missions add 1 per purchase regardless of packageCount. Only the branch
				// matching itemSkillType runs, and other skill types advance only gold missions.
				if ( !currentMission.getMissionComplete1() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(1, 1) )
					{
						missionNoti = currentMission.getMisstionExplain1();
					}
				}
			}
			if ( currentMission.missionType2 == SubMissionType.Buy_Helmet )
			{
				if ( !currentMission.getMissionComplete2() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(2, 1) )
					{
						missionNoti = currentMission.getMisstionExplain2();
					}
				}
			}
			if ( currentMission.missionType3 == SubMissionType.Buy_Helmet )
			{
				if ( !currentMission.getMissionComplete3() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(3, 1) )
					{
						missionNoti = currentMission.getMisstionExplain3();
					}
				}
			}
		}
		else if ( itemInfo.itemSkillType == ItemSkillType.RANDOM_BOX )
		{
			// RandomBox.
			if ( currentMission.missionType1 == SubMissionType.Buy_Randombox )
			{
				if ( !currentMission.getMissionComplete1() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(1, 1) )
					{
						missionNoti = currentMission.getMisstionExplain1();
					}
				}
			}
			if ( currentMission.missionType2 == SubMissionType.Buy_Randombox )
			{
				if ( !currentMission.getMissionComplete2() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(2, 1) )
					{
						missionNoti = currentMission.getMisstionExplain2();
					}
				}
			}
			if ( currentMission.missionType3 == SubMissionType.Buy_Randombox )
			{
				if ( !currentMission.getMissionComplete3() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(3, 1) )
					{
						missionNoti = currentMission.getMisstionExplain3();
					}
				}
			}
		}
		else if ( itemInfo.itemSkillType == ItemSkillType.RELAY_PLAY )
		{
			// Relay.
			if ( currentMission.missionType1 == SubMissionType.Buy_Relay )
			{
				if ( !currentMission.getMissionComplete1() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(1, 1) )
					{
						missionNoti = currentMission.getMisstionExplain1();
					}
				}
			}
			if ( currentMission.missionType2 == SubMissionType.Buy_Relay )
			{
				if ( !currentMission.getMissionComplete2() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(2, 1) )
					{
						missionNoti = currentMission.getMisstionExplain2();
					}
				}
			}
			if ( currentMission.missionType3 == SubMissionType.Buy_Relay )
			{
				if ( !currentMission.getMissionComplete3() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(3, 1) )
					{
						missionNoti = currentMission.getMisstionExplain3();
					}
				}
			}
		}
		else if ( itemInfo.itemSkillType == ItemSkillType.START_BURST_MODE )
		{
			// StartBlast.
			if ( currentMission.missionType1 == SubMissionType.Buy_StartBurst )
			{
				if ( !currentMission.getMissionComplete1() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(1, 1) )
					{
						missionNoti = currentMission.getMisstionExplain1();
					}
				}
			}
			if ( currentMission.missionType2 == SubMissionType.Buy_StartBurst )
			{
				if ( !currentMission.getMissionComplete2() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(2, 1) )
					{
						missionNoti = currentMission.getMisstionExplain2();
					}
				}
			}
			if ( currentMission.missionType3 == SubMissionType.Buy_StartBurst )
			{
				if ( !currentMission.getMissionComplete3() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(3, 1) )
					{
						missionNoti = currentMission.getMisstionExplain3();
					}
				}
			}
		}
		else if ( itemInfo.itemSkillType == ItemSkillType.SKIP_THEME )
		{
			// SectionSkip.
			if ( currentMission.missionType1 == SubMissionType.Buy_SkipTheme )
			{
				if ( !currentMission.getMissionComplete1() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(1, 1) )
					{
						missionNoti = currentMission.getMisstionExplain1();
					}
				}
			}
			if ( currentMission.missionType2 == SubMissionType.Buy_SkipTheme )
			{
				if ( !currentMission.getMissionComplete2() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(2, 1) )
					{
						missionNoti = currentMission.getMisstionExplain2();
					}
				}
			}
			if ( currentMission.missionType3 == SubMissionType.Buy_SkipTheme )
			{
				if ( !currentMission.getMissionComplete3() )
				{
					if ( ComData.subMissionTable.addMissionCompleteValue(3, 1) )
					{
						missionNoti = currentMission.getMisstionExplain3();
					}
				}
			}
		}
		// This uses the static uiMainController.mainController rather than the cached field.
		if ( ( missionNoti != null ) && ( uiMainController.mainController != null ) )
		{
			uiMainController.mainController.LoadAnimationPopup(missionNoti);
		}
		// Completion is read from nowCompleteMissions being non-empty. The list is cleared here,
		// so each completion is reported once through the return value.
		if ( !RuntimeServices.EqualityOperator(ComData.subMissionTable.nowCompleteMissions, null) )
		{
			if ( ComData.subMissionTable.nowCompleteMissions.length > 0 )
			{
				ComData.subMissionTable.nowCompleteMissions.Clear();
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// These navigation handlers forward to mainController and do nothing when it is null.
	/// </summary>
	public virtual void OnShopStartButtonClick()
	{
		if ( !(this.mainController == null) )
		{
			this.mainController.loadMainGame();
		}
	}
	
	public virtual void OnShopCharacterButtonClick()
	{
		if ( !(this.mainController == null) )
		{
			this.mainController.loadView(UI_VIEW_TYPE.CHAR_VIEW);
		}
	}
	
	public virtual void OnShopMotoButtonClick()
	{
		if ( !(this.mainController == null) )
		{
			this.mainController.loadView(UI_VIEW_TYPE.MOTO_VIEW);
		}
	}
	
	public virtual void OnShopMainButtonClick()
	{
		if ( !(this.mainController == null) )
		{
			this.mainController.loadView(UI_VIEW_TYPE.MAIN_VIEW);
		}
	}
	
	public virtual void Main()
	{
	
	}
}
