/*
 * Shows a mission-complete popup for either a delivery mission or a daily mission. Each setInfo
 * overload turns on its own title and label, shows the reward icon and quantity, and wires the
 * close button to the caller's method. initView runs on both enable and disable, hiding every
 * title, label and reward, so one overload's elements never linger after the other's use. setInfo
 * must run after the popup is activated, because OnEnable would otherwise hide what it showed.
 */
using UnityEngine;

[System.Serializable]
public class PopupMissionComplete : MonoBehaviour
{
	public GameObject mButtonClose;//닫기;
	public UITexture iconItem;
	public UILabel labelItem;
	public GameObject popupTitleDelivery;
	public GameObject popupTitleDay;
	public GameObject labelDeliveryMission;
	public GameObject labelDayMission;

	// Use this for initialization
	public virtual void Start ()
	{
		
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		
	}
	
	public virtual void OnEnable()
	{
		this.initView();
	}

	public virtual void OnDisable()
	{
		this.initView();
	}

	//미션 완료 팝업 설정(배송 미션);
	public virtual void setInfo( DeliveryMissionItem item, GameObject ButtonTarget, string ButtonFunction )
	{
		// Any null argument returns early, leaving the popup in its initView state.
		if( item == null || ButtonTarget == null || ButtonFunction == null )
			return;

		// Only the delivery title and label are turned on; the daily ones stay hidden because of
		// initView.
		if( popupTitleDelivery != null )			popupTitleDelivery.gameObject.SetActive( true );
		if( labelDeliveryMission != null )			labelDeliveryMission.gameObject.SetActive( true );

		if( item != null ){
			// The reward shows only when rewardItem is set, labeled "x" plus itemQuantity; for
			// example, 5 gives "x5".
			if( item.rewardItem != null ){
				if( iconItem != null && labelItem != null ){
					iconItem.gameObject.SetActive( true );
					labelItem.gameObject.SetActive( true );
					iconItem.mainTexture = item.rewardItem.getIcon();
					labelItem.text = "x" + item.itemQuantity.ToString();
				}
			}else{
				if( iconItem != null && labelItem != null ){
					iconItem.gameObject.SetActive( false );
					labelItem.gameObject.SetActive( false );
					labelItem.text = string.Empty;
				}
			}
		}else{	// if item == nill.
			if( iconItem != null && labelItem != null ){
				iconItem.gameObject.SetActive( false );
				labelItem.gameObject.SetActive( false );
				labelItem.text = string.Empty;
			}
		}

		if( mButtonClose != null ){
			// The close button's UIButtonMessage is redirected so closing calls ButtonFunction on
			// ButtonTarget.
			UIButtonMessage buttonMessage = (UIButtonMessage) mButtonClose.gameObject.GetComponent( typeof(UIButtonMessage) );
			if( buttonMessage != null ){
				buttonMessage.target = ButtonTarget;
				buttonMessage.functionName = ButtonFunction;
			}
		}
		
	}

	//미션 완료 팝업 설정(일일 미션);
	public virtual void setInfo( DayMissionItem item, GameObject ButtonTarget, string ButtonFunction )
	{
		if( item == null || ButtonTarget == null || ButtonFunction == null )
			return;
		
		// The daily overload turns on only the daily title and label.
		if( popupTitleDay != null )			popupTitleDay.gameObject.SetActive( true );
		if( labelDayMission != null )		labelDayMission.gameObject.SetActive( true );

		if( item != null ){
			if( item.rewardItem != null ){
				if( iconItem != null && labelItem != null ){
					iconItem.gameObject.SetActive( true );
					labelItem.gameObject.SetActive( true );
					iconItem.mainTexture = item.rewardItem.getIcon();
					// Daily missions take their count from rewardItemQuantity, not itemQuantity.
					labelItem.text = "x" + item.rewardItemQuantity.ToString();
				}
			}else{
				if( iconItem != null && labelItem != null ){
					iconItem.gameObject.SetActive( false );
					labelItem.gameObject.SetActive( false );
					labelItem.text = string.Empty;
				}
			}
		}else{	// if item == nill.
			if( iconItem != null && labelItem != null ){
				iconItem.gameObject.SetActive( false );
				labelItem.gameObject.SetActive( false );
				labelItem.text = string.Empty;
			}
		}

		if( mButtonClose != null ){
			UIButtonMessage buttonMessage = (UIButtonMessage) mButtonClose.gameObject.GetComponent( typeof(UIButtonMessage) );
			if( buttonMessage != null ){
				buttonMessage.target = ButtonTarget;
				buttonMessage.functionName = ButtonFunction;
			}
		}
	}

	//View Init function.
	private void initView()
	{
		if( popupTitleDelivery != null )	popupTitleDelivery.gameObject.SetActive( false );
		if( popupTitleDay != null )			popupTitleDay.gameObject.SetActive( false );
		if( labelDeliveryMission != null )	labelDeliveryMission.gameObject.SetActive( false );
		if( labelDayMission != null )		labelDayMission.gameObject.SetActive( false );
		// The icon is hidden only when both icon and label are assigned, while the label is
		// cleared and hidden on its own.
		if( iconItem != null && labelItem != null )				iconItem.gameObject.SetActive( false );
		if( labelItem != null ){
			labelItem.gameObject.SetActive( false );
			labelItem.text = string.Empty;
		}
	}
}
