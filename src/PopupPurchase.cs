/*
 * Purchase popup with two tabbed views: one trades stars for gold locally, and the other passes
 * product ids to the AndroidManager component on the main data object. On enable it checks the
 * gold tab and fills the gold and star labels from ComData.user. Each gold button calls buyGold
 * with a fixed star cost and gold amount. If the user has too few stars, buyGold opens a NO/YES
 * message whose YES calls the main controller's OnBuyStarClick. Otherwise it saves both new
 * balances and asks the controller to refresh its money displays.
 */
using UnityEngine;

public class PopupPurchase : MonoBehaviour
{
	public Transform viewGoldBuy;
	public Transform viewStarBuy;
	
	public UICheckbox goldBuyTab;
	public UICheckbox starBuyTab;
	
	public UILabel labelGoldCount;
	public UILabel labelStarCount;
	
	// Use this for initialization
	public void Start ()
	{
	
	}
	
	// Update is called once per frame
	public void Update ()
	{
	
	}
	
	/// <summary>
	/// The popup reopens on the gold tab each time it is enabled, and the labels are read again
	/// from ComData.user.
	/// </summary>
	public void OnEnable()
	{
		if(goldBuyTab != null)
			goldBuyTab.isChecked = true;
		
		displayGameMoney();
	}
	
	/// <summary>
	/// Unchecked calls are ignored, so the views change only when this tab becomes checked.
	/// </summary>
	public void OnActivateGoldBuyTab(bool mChecked)
	{
		if(mChecked == true)
		{
			if(viewGoldBuy != null) viewGoldBuy.gameObject.SetActive(true);
			if(viewStarBuy != null) viewStarBuy.gameObject.SetActive(false);
		}
	}
	
	public void OnActivateStarBuyTab(bool mChecked)
	{
		if(mChecked == true)
		{
			if(viewGoldBuy != null) viewGoldBuy.gameObject.SetActive(false);
			if(viewStarBuy != null) viewStarBuy.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Each pack passes the star cost and then the gold amount. For example, pack 1 gives 1000 gold
	/// for 10 stars, which is 100 gold per star, while pack 6 gives 84000 gold for 560 stars, which
	/// is 150 gold per star.
	/// </summary>
	public void OnGoldBuy1Click()
	{
		buyGold(10, 1000);
	}
	
	public void OnGoldBuy2Click()
	{
		buyGold(40, 4400);
	}
	
	public void OnGoldBuy3Click()
	{
		buyGold(100, 12000);
	}
	
	public void OnGoldBuy4Click()
	{
		buyGold(200, 26000);
	}
	
	public void OnGoldBuy5Click()
	{
		buyGold(350, 49000);
	}
	
	public void OnGoldBuy6Click()
	{
		buyGold(560, 84000);
	}
	
	/// <summary>
	/// The product id goes to the AndroidManager component found on the main data object. Nothing
	/// happens without a user or without that component, and the result of Buy is not handled here.
	/// </summary>
	public void OnStarBuy1Click()
	{
		if(ComData.user != null)
		{
			AndroidManager bm = (AndroidManager)uiMainData.mainData.gameObject.GetComponent(typeof(AndroidManager));
			if(bm != null)
				bm.Buy("golden_glove_slot1");
		}
	}
	
	public void OnStarBuy2Click()
	{
		if(ComData.user != null)
		{
			AndroidManager bm = (AndroidManager)uiMainData.mainData.gameObject.GetComponent(typeof(AndroidManager));
			if(bm != null)
				bm.Buy("golden_glove_slot2");
		}
	}
	
	public void OnStarBuy3Click()
	{
		if(ComData.user != null)
		{
			AndroidManager bm = (AndroidManager)uiMainData.mainData.gameObject.GetComponent(typeof(AndroidManager));
			if(bm != null)
				bm.Buy("golden_glove_slot3");
		}
	}
	
	public void OnStarBuy4Click()
	{
		if(ComData.user != null)
		{
			AndroidManager bm = (AndroidManager)uiMainData.mainData.gameObject.GetComponent(typeof(AndroidManager));
			if(bm != null)
				bm.Buy("golden_glove_slot4");
		}
	}
	
	public void OnStarBuy5Click()
	{
		if(ComData.user != null)
		{
			AndroidManager bm = (AndroidManager)uiMainData.mainData.gameObject.GetComponent(typeof(AndroidManager));
			if(bm != null)
				bm.Buy("golden_glove_slot5");
		}
	}
	
	public void OnStarBuy6Click()
	{
		if(ComData.user != null)
		{
			AndroidManager bm = (AndroidManager)uiMainData.mainData.gameObject.GetComponent(typeof(AndroidManager));
			if(bm != null)
				bm.Buy("golden_glove_slot6");
		}
	}
	
	/// <summary>
	/// Does nothing without a user, and each missing label is skipped on its own.
	/// </summary>
	public void displayGameMoney()
	{
		if(ComData.user != null)
		{
			if(labelGoldCount != null)
				labelGoldCount.text = ComData.user.goldCount.ToString();
			
			if(labelStarCount != null)
				labelStarCount.text = ComData.user.starCount.ToString();
		}
	}
	
	/// <summary>
	/// Index 0 checks the gold tab, and any other value, including negative ones, checks the star
	/// tab.
	/// </summary>
	public void activateTab(int index)
	{
		UICheckbox tempCheckbox = null;
		if(index == 0)
		{
			tempCheckbox = goldBuyTab;
		}
		else
		{
			tempCheckbox = starBuyTab;
		}
		
		if(tempCheckbox != null)
			tempCheckbox.isChecked = true;
	}
	
	/// <summary>
	/// Non-positive amounts are rejected before the user is touched. Example: with 30 stars,
	/// buyGold(40, 4400) fails the star check and shows MSG002, or E_MSG002 when isKoreaVersion is
	/// false. With 50 stars and 500 gold, it saves 10 stars and 4900 gold.
	/// </summary>
	void buyGold(int costStar, int goldCount)
	{
		if(costStar <= 0 || goldCount <= 0)
			return;
		
		if( ComData.user != null)
		{
			uiMainController mController = uiMainController.mainController;
			
			if(ComData.user.starCount < costStar)
			{
				if(mController != null)
				{
					MessageButtonInfo ButtonNO = new MessageButtonInfo(MessageButtonType.NO, null, null);
					MessageButtonInfo ButtonYES = new MessageButtonInfo(MessageButtonType.YES, mController.gameObject, "OnBuyStarClick");
					if(ComData.isKoreaVersion == true)
						mController.LoadMessagePopup(PopupMessage.MSG002, ButtonNO, ButtonYES);
					else
						mController.LoadMessagePopup(PopupMessage.E_MSG002, ButtonNO, ButtonYES);
				}
			}
			else
			{
				// Stars are saved before gold, and then the controller refreshes its money
				// displays. This popup's own labels change only through displayGameMoney.
				ComData.user.SaveStarCount(ComData.user.starCount - costStar);
				ComData.user.SaveGoldCount(ComData.user.goldCount + goldCount);
				
				if(mController != null)
					mController.UpdateGameMoney();
			}
		}
	}
	
	/// <summary>
	/// Hands the confirm button to the main controller's handler of the same name, if a controller
	/// exists.
	/// </summary>
	public void OnPurchasePopupConfirmClick()
	{
		if(uiMainController.mainController != null)
			uiMainController.mainController.OnPurchasePopupConfirmClick();
	}
}
