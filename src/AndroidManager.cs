/*
 * Bridges the game and the Android activity: Awake caches Unity's current activity, Buy and Exit
 * call Java methods on it by name, and PurchaseOK credits stars to ComData.user for a known item
 * ID and then refreshes this GameObject's money display. Awake must run before Buy or Exit, since
 * both use the cached activity.
 */
using UnityEngine;
using System;

[Serializable]
public class AndroidManager : MonoBehaviour 
{
	public AndroidJavaObject activity;

	
	public virtual void Awake ()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	public virtual void Buy (string ItemID)
	{
		// Concatenating with an empty string turns a null ID into an empty string before it is
		// passed to Java.
		activity.Call("BuyItem","" + ItemID);
	}
	
	public virtual void Exit ()
	{
		activity.Call("quitApplication");
	}

	public virtual void PurchaseOK(string ItemID)
	{		
		// With no loaded user nothing is credited and the display is not refreshed.
		if (ComData.user == null)
			return;
		
		//구매 완료된 아이템을 받아와서 user정보에 맞게 적용해줍니다.
		if(ItemID == "golden_glove_slot1")
			ComData.user.SaveStarCount(ComData.user.starCount+10);
		
		else if(ItemID == "golden_glove_slot2")
			ComData.user.SaveStarCount(ComData.user.starCount+55);
		
		else if(ItemID == "golden_glove_slot3")
			ComData.user.SaveStarCount(ComData.user.starCount+120);
		
		else if(ItemID == "golden_glove_slot4")
			ComData.user.SaveStarCount(ComData.user.starCount+360);		
		
		else if(ItemID == "golden_glove_slot5")
			ComData.user.SaveStarCount(ComData.user.starCount+675);
		
		else if(ItemID == "golden_glove_slot6")
			ComData.user.SaveStarCount(ComData.user.starCount+1395);

		else if(ItemID == "android.test.purchased")
			ComData.user.SaveStarCount(ComData.user.starCount+50);


		// An unknown ID matches no branch and adds no stars, but still triggers this refresh.
		uiMainController mainController =  GetComponent(typeof(uiMainController) as Type) as uiMainController;
		if(mainController != null)
		{
			mainController.UpdateGameMoney();
		}
	}
	

	public virtual void PurchaseCancel (string ItemID)
	{
	}

	public virtual void PurchaseResult (string result)
	{
	}

	public virtual void CharacterPurcahseState (string ItemID)
	{

	}

	//--------------PRIVATE MESSAGE-------------------------------
	

	public virtual void ApplicationQuit(string message)
	{ 
		Application.Quit();
	}

	public virtual void LabelLog(string message)
	{
		
		
	}
}
