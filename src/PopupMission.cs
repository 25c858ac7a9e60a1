/*
 * Switches a mission popup between delivery, daily and extra mission views in response to tab
 * checkbox callbacks. The daily tab is checked again on each enable, and the confirm button
 * forwards to uiMainController.mainController when one exists.
 */
using UnityEngine;

[System.Serializable]
public class PopupMission : MonoBehaviour
{
	public Transform viewDeliveryMission;		//택배 미션;
	public Transform viewDayMission;			//일일 미션;
	public Transform viewSubMission;			//부가 미션;
	public UICheckbox dayMissionTab;
	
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
		// Re-checking the daily tab makes each opening start on the daily view instead of the last
		// tab used.
		if( dayMissionTab != null )
			dayMissionTab.isChecked = true;
	}

	public virtual void OnActivateDeliveryMission(bool mChecked)
	{
		// Only the checked callback acts. The callback for the tab being left, with false, is
		// ignored, so the newly checked tab decides which single view is visible.
		if( mChecked ){
			if( viewDeliveryMission != null )	viewDeliveryMission.gameObject.SetActive( true );
			if( viewDayMission != null )		viewDayMission.gameObject.SetActive( false );
			if( viewSubMission != null )		viewSubMission.gameObject.SetActive( false );
		}
	}

	public virtual void OnActivateDayMission( bool mChecked )
	{
		if( mChecked ){
			if( viewDeliveryMission != null )	viewDeliveryMission.gameObject.SetActive( false );
			if( viewDayMission != null )		viewDayMission.gameObject.SetActive( true );
			if( viewSubMission != null )		viewSubMission.gameObject.SetActive( false );
		}
	}

	public virtual void OnActivateSubMission( bool mChecked )
	{
		if( mChecked ){
			if( viewDeliveryMission != null )	viewDeliveryMission.gameObject.SetActive( false );
			if( viewDayMission != null )		viewDayMission.gameObject.SetActive( false );
			if( viewSubMission != null )		viewSubMission.gameObject.SetActive( true );
		}
	}

	//미션 스타트 버튼을 눌렀을 때;
	public virtual void OnMissionPopupConfirmClick()
	{
		if( uiMainController.mainController != null )
			uiMainController.mainController.OnMissionPopupConfirmClick();
	}
}
