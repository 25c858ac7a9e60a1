/*
 * Renders one mailbox row: SetInfo picks a sprite or texture icon from the entry's item type,
 * shows the item count and takes the message text from PostManager.getContentString.
 */
using UnityEngine;
using System;

[Serializable]
public class PostGridItemInfo : MonoBehaviour
{
	#region members
	
	public UISprite		IconSprite;
	public UITexture	IconTexture;
	public UILabel		labelIconCount;
	
	public UILabel		labelContent;
	
	#endregion
	
	#region public methods
	
	/// <summary>
	/// Expects a non-null postData, which is read without a check.
	/// </summary>
	public virtual void SetInfo (PostData postData){
		if( IconSprite != null)
		{
			// GOLD, STAR and TIRE use fixed sprites; any other type hides the sprite.
			if( postData.itemType == PostItemType.GOLD)
			{				
				IconSprite.gameObject.SetActive(true);				
				IconSprite.spriteName = "01_START_VIEW_A_TOP_ICON_03";
			}
			else if( postData.itemType == PostItemType.STAR)
			{
				IconSprite.gameObject.SetActive(true);
				IconSprite.spriteName = "01_START_VIEW_A_TOP_ICON_02";	
			}
			else if( postData.itemType == PostItemType.TIRE)
			{
				IconSprite.gameObject.SetActive(true);
				IconSprite.spriteName = "01_START_VIEW_A_TOP_ICON_01";	
			}
			else
				IconSprite.gameObject.SetActive(false);
		}
		
		if( IconTexture != null)
		{
			// Only ITEM uses the texture, looked up by itemID in ComData.itemInfo; an unknown ID
			// leaves the previous texture in place.
			if( postData.itemType == PostItemType.ITEM)
			{
				IconTexture.gameObject.SetActive(true);
				
				ItemInfo item = ItemInfoController.getItemInfoFromID(postData.itemID, ComData.itemInfo);
				if( item != null)
					IconTexture.mainTexture = item.getIcon();
			}
			else
				IconTexture.gameObject.SetActive(false);
		}
		
		if( labelIconCount != null)
		{
			// The count shows for every type, including ones with no icon.
			labelIconCount.text = postData.itemCount.ToString();
		}
		
		if( labelContent != null)
		{
			labelContent.text = PostManager.getContentString(postData);
		}
	}
	
	#endregion
}
