/*
 * Fills a level-up reward popup from a CharExpItem. It shows the level and an item reward whose
 * icon comes from looking up the item ID in ComData.itemInfo. Gold and star rewards are shown only
 * when positive. The popup then points the close button's UIButtonMessage at the caller's target
 * and method, so closing runs the caller's handler.
 */
using UnityEngine;

[System.Serializable]
public class PopupLevelup : MonoBehaviour
{
	public GameObject mButtonClose;//닫기;
	public UILabel lebelLevel;
	/// <summary>
	/// Each reward icon is paired with a label below, and a pair is changed only when both
	/// references are assigned.
	/// </summary>
	public UITexture iconItem;
	public Transform iconGold;
	public Transform iconStar;
	public UILabel labelItem;
	public UILabel labelGold;
	public UILabel labelStar;
	
	// Use this for initialization
	public virtual void Start ()
	{
		
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		
	}

	public virtual void setInfo( CharExpInfo.CharExpItem item, GameObject ButtonTarget, string ButtonFunction )
	{
		// Any null argument returns before anything changes, including the close button, which
		// keeps its previous target.
		if( item == null || ButtonTarget == null || ButtonFunction == null )
			return;

		if( item != null ){
			if( lebelLevel != null ) lebelLevel.text = item.charLevel.ToString();

			// An item reward is shown only when the ID resolves to an ItemInfo, and its label
			// reads "x" plus the count, for example "x3"; an unknown ID hides the icon and label.
			ItemInfo itemInfo = ItemInfoController.getItemInfoFromID( item.levelUpItemID, ComData.itemInfo );
			if( itemInfo != null ){
				if( iconItem != null && labelItem != null ){
					iconItem.gameObject.SetActive( true );
					labelItem.gameObject.SetActive( true );
					iconItem.mainTexture = itemInfo.getIcon();
					labelItem.text = "x" + item.levelUpItemValue.ToString();
				}
			}else{
				if( iconItem != null && labelItem != null ){
					iconItem.gameObject.SetActive( false );
					labelItem.gameObject.SetActive( false );
					labelItem.text = string.Empty;
				}
			}
			// A gold reward of 0 or less hides the gold icon and label; 150 shows "150".
			if( item.levelUpGold > 0 ){
				if( iconGold != null && labelGold != null ){
					iconGold.gameObject.SetActive( true );
					labelGold.gameObject.SetActive( true );
					labelGold.text = item.levelUpGold.ToString();
				}
			}else{
				if( iconGold != null && labelGold != null ){
					iconGold.gameObject.SetActive( false );
					labelGold.gameObject.SetActive( false );
					labelGold.text = string.Empty;
				}
			}
			// Stars follow the same rule: they are shown only when strictly positive.
			if( item.levelUpStar > 0 ){
				if( iconStar != null && labelStar != null ){
					iconStar.gameObject.SetActive( true );
					labelStar.gameObject.SetActive( true );
					labelStar.text = item.levelUpStar.ToString();
				}
			}else{
				if( iconStar != null && labelStar != null ){
					iconStar.gameObject.SetActive( false );
					labelStar.gameObject.SetActive( false );
					labelStar.text = string.Empty;
				}
			}
		}else{ // if item == nill.
			if( lebelLevel != null ) lebelLevel.text = string.Empty;

			if( iconItem != null && labelItem != null ){
				iconItem.gameObject.SetActive( false );
				labelItem.gameObject.SetActive( false );
				labelItem.text = string.Empty;
			}
			if( iconGold != null && labelGold != null ){
				iconGold.gameObject.SetActive( false );
				labelGold.gameObject.SetActive( false );
				labelGold.text = string.Empty;
			}
			if( iconStar != null && labelStar != null ){
				iconStar.gameObject.SetActive( false );
				labelStar.gameObject.SetActive( false );
				labelStar.text = string.Empty;
			}
		}

		if( mButtonClose != null ){
			// UIButtonMessage sends functionName to target on click, so overwriting both redirects
			// the close button.
			UIButtonMessage buttonMessage = (UIButtonMessage) mButtonClose.gameObject.GetComponent( typeof(UIButtonMessage) );
			if( buttonMessage != null ){
				buttonMessage.target = ButtonTarget;
				buttonMessage.functionName = ButtonFunction;
			}
		}

	}
}
