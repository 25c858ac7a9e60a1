using UnityEngine;

[System.Serializable]
public class PopupMaxScore : MonoBehaviour
{
	public UILabel labelScore;		//획득 점수;
	// Use this for initialization
	public virtual void Start ()
	{
		
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		
	}
	
	public virtual void setScore( int score )
	{
		// The "#,0" format groups thousands, e.g. 1234567 becomes "1,234,567".
		if( labelScore != null )
			labelScore.text = string.Format("{0:#,0}", score);
	}
	
	//최고 기록 팝업 종료;
	public virtual void OnMaxScorePopupConfirmClick()
	{
		// Confirmation is forwarded to the main UI controller. The click does nothing if that
		// controller is not set.
		if( uiMainController.mainController != null )
			uiMainController.mainController.OnMaxScorePopupConfirmClick();	
	}
}
