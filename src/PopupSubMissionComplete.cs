/*
 * Configures a sub-mission completion popup: setInfo shows the reward text for an item and rewires
 * the close button's message, so the caller decides what the close click invokes.
 */
using UnityEngine;
using System;

[Serializable]
public class PopupSubMissionComplete : MonoBehaviour
{

	#region members
	
	public GameObject mButtonClose;
	public UILabel labelReward;
	
	#endregion
	
	#region monobihaviour methods
	
	// Use this for initialization
	public virtual void  Start (){
		
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	
	public virtual void setInfo (SubMissionItem item, GameObject ButtonTarget, string ButtonFunction) {
		if( item != null)
		{
			if( labelReward != null)
				labelReward.text = item.getCompensationExplain();
		}
		else
		{
			// A null item clears the label instead of leaving earlier reward text.
			if( labelReward != null)
				labelReward.text = string.Empty;
		}
		
		if( mButtonClose != null)
		{
			UIButtonMessage button = (UIButtonMessage)mButtonClose.gameObject.GetComponent(typeof(UIButtonMessage));
			
			if( button != null)
			{
				// UIButtonMessage sends functionName to target on click, so these replace whatever
				// the prefab had configured.
				button.target = ButtonTarget;
				button.functionName = ButtonFunction;
			}
		}
	}
	
	#endregion
}
