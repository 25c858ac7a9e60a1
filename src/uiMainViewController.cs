/*
 * Drives the main menu screen: it shows the selected character's and moto's names, level and
 * icons, builds a 3D preview of the moto with the rider on it, and fills a friends ranking list.
 * OnEnable takes the shared preview root and shadow from uiMainController.mainController and
 * refreshes the view unless a game has ended. OnDisable removes the preview and hides the root.
 * Facebook state arrives through callbacks such as OnFacebookDataUpdate, which switches between
 * the login button and the ranking list and reconciles high scores. Button handlers forward to the
 * main controller.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class uiMainViewController : MonoBehaviour {
	
	public Transform	FBLogin;
	
	public Transform	RankingRoot;
	public GameObject	RankingItem;
	
	public GameObject	objectRoot;
	public GameObject	motoShadow;
	
	public UILabel		labelCharLevel;
	public UILabel		labelCharName;
	public UILabel		labelMotoType;
	public UILabel		labelMotoName;
	
	public UITexture	textureCharIcon;
	public UITexture	textureMotoIcon;
	
	private	uiMainController		mainController;
	/// <summary>
	/// Base scale for the moto shadow; loadCharModel changes only its z component, depending on the
	/// moto type.
	/// </summary>
	private	Vector3		shadowScale = new Vector3(0.05f, 0.07816123f, 0.12f);
	private bool 		FBinit = false;

	
	public void Start () {
		
		displayData();
		loadCharModel();
		displayMoneyInfo();
	
		// Registers this object as the FBController callback target before requesting score data,
		// so the results come back to this view.
		FBController fb = FBController.Instance;
		fb.setTarget(gameObject);
		fb.getScoreData();
		
	}

	public void OnEnable(){
		
		// Replaces the inspector-assigned root and shadow with the controller's shared objects
		// whenever a controller exists.
		mainController = uiMainController.mainController;
		if(mainController != null){
			objectRoot = mainController.mainObjectRoot;
			motoShadow = mainController.mainShadow;
		}
		
		if(!ComData.isEndGame)
		{
			displayData();
			loadCharModel();
			displayMoneyInfo();			
			if(objectRoot != null)
				objectRoot.SetActive(true);
		}

	}
	
	public void OnDisable(){
		
		removeCharModel();
		
		if(objectRoot != null)
			objectRoot.SetActive(false);
	}
	
	
	public void loadCharModel()
	{
		if(objectRoot == null)
			return;
		
		// Clears the previous preview first, so repeated calls replace models rather than add
		// more.
		removeCharModel();
		
		if(ComData.selectedCharacter == null || ComData.selectedMoto == null)
			return;
		
		GameObject	motoPrefeb = ComData.selectedMoto.getObjectPrefeb();
		if(motoPrefeb != null){
			GameObject	motoMesh = (GameObject) GameObject.Instantiate(motoPrefeb, Vector3.zero, Quaternion.Euler(0, 0, 0));
			if(motoMesh != null){
				motoMesh.transform.parent = objectRoot.transform;
				
				if(motoShadow != null){
					motoShadow.SetActive(true);

					// Scooters and underbones get 0.8 times the base shadow length and cruisers
					// 1.2 times; for example, z 0.12 becomes 0.096 or 0.144.
					if(ComData.selectedMoto.motoType == MotoType.SCOOTER || ComData.selectedMoto.motoType == MotoType.UNDERBONE)
						motoShadow.transform.localScale = new Vector3(shadowScale.x, shadowScale.y, shadowScale.z * 0.8f);
					else if(ComData.selectedMoto.motoType == MotoType.CRUISER)
					    motoShadow.transform.localScale = new Vector3(shadowScale.x, shadowScale.y, shadowScale.z * 1.2f);
					else
						motoShadow.transform.localScale = shadowScale;
				}
				
				// The rider is parented to the moto and moved to the local position of the moto's
				// child named center. Without that child, or without a rider prefab, only the moto
				// is shown.
				Transform	charPose = motoMesh.transform.Find("center");
				GameObject	charPrefeb = ComData.selectedCharacter.getObjectPrefeb();
				if(charPrefeb != null){
					GameObject	charMesh = (GameObject) GameObject.Instantiate(charPrefeb, Vector3.zero, Quaternion.Euler(0, -90, 0));
					if(charMesh != null && charPose != null){
						charMesh.transform.parent = motoMesh.transform;
						charMesh.transform.localPosition = charPose.localPosition;
						GameManager.SetCharacterAnimation(charMesh, ComData.selectedMoto.motoType);
					}
				}
			}
		}
		
	}
	
	public void removeCharModel(){
		
		if(objectRoot == null)
			return;
		
		// Children named pfMoto_shadow are hidden rather than destroyed, so the shared shadow
		// survives. Destroy takes effect at the end of the frame, so indexing up to the original
		// child count still visits every child.
		if(objectRoot.transform.childCount > 0){
			int count = objectRoot.transform.childCount;
			for(int i = 0; i < count; i++){
				Transform	item = objectRoot.transform.GetChild(i);
				if(item != null)
					if(item.name != "pfMoto_shadow") 
						GameObject.Destroy(item.gameObject);
					else{ 
						item.gameObject.SetActive(false);
					}
			}
		}
	}
	
	
	
	public void displayData()
	{
		if(ComData.selectedCharacter != null){
			// The level prefix depends on ComData.isKoreaVersion, while the name labels always use
			// the charNameKOR and motoNameKOR fields.
			if(labelCharLevel != null)
				if(ComData.isKoreaVersion == true)
					labelCharLevel.text = "레벨 " +  ComData.selectedCharacter.getLevel().ToString();
				else
					labelCharLevel.text = "LV. " +  ComData.selectedCharacter.getLevel().ToString();
			if(labelCharName != null)
				labelCharName.text = ComData.selectedCharacter.charNameKOR;

			if(textureCharIcon != null)
				textureCharIcon.mainTexture = ComData.selectedCharacter.getFaceIcon();
		}
			
		if(ComData.selectedMoto != null){
			if(labelMotoType != null)
				labelMotoType.text = ComData.selectedMoto.getTypeName();
			if(labelMotoName != null)
				labelMotoName.text = ComData.selectedMoto.motoNameKOR;
			
			if(textureMotoIcon != null)
				textureMotoIcon.mainTexture = ComData.selectedMoto.getIcon();
		}
		
	}
	
	
	public void displayMoneyInfo(){
	
		if(mainController != null)
			mainController.UpdateGameMoney();
	}
	
	
	/// <summary>
	/// Depth-first: sets the layer on obj and then on every descendant.
	/// </summary>
	private void SetLayerRecursively(GameObject obj, int newLayer)
	{
		if (null == obj)
		{
		    return;
		}
		
		obj.layer = newLayer;
		
		if(obj.transform.childCount > 0){
			int count = obj.transform.childCount;
			for(int i = 0; i < count; i++){
				Transform	item = obj.transform.GetChild(i);
				if(item != null)
					SetLayerRecursively(item.gameObject, newLayer);
			}
		}
	}

	
	//--facebook callbacks
	public void UpdateRankingView(){
		// Rebuilds the list from FBController.friendsData. Friend i becomes item(i+1), placed 122
		// units lower per row and given rank i+1; for example, the third friend becomes item3 at y
		// -244 with rank 3.
		if(RankingRoot != null){
			clearRankingItems();
			
			FBController fb = FBController.Instance;
			ArrayList	friends = fb.friendsData;
			if(friends == null)
				return;
			
			for(int i = 0; i < friends.Count; i++){
				GameObject go = NGUITools.AddChild(RankingRoot.gameObject, RankingItem) as GameObject;
				if(go != null){
					go.name = "item" + (i + 1);
	              	go.transform.localPosition = new Vector3(0, -i * 122 ,0);
					
					RankingGridItemInfo script = (RankingGridItemInfo) go.GetComponent(typeof(RankingGridItemInfo));
					if(script != null){
						script.SetInfo(i+1, (FacebookData)friends[i]);
					}
				}
			}
		}
	}
	
	
	private void clearRankingItems()
	{
		if(RankingRoot != null){
			int cnt = RankingRoot.transform.childCount;
			if(cnt > 0){
				for(int i = 0; i < cnt; i++){
					Transform	item = RankingRoot.transform.GetChild(i);
					if(item != null)
						GameObject.Destroy(item.gameObject);
				}
			}
		}
	}
		
	public void OnFacebookLogin()
	{
		FBController fb = FBController.Instance;
		fb.Login();		
	}
	
	public void OnFacebookDataUpdate()
	{
		// Logged in: the ranking is shown and the login button is hidden; the else branch does the
		// reverse.
		if(FB.IsLoggedIn == true){
			if(RankingRoot != null)
				RankingRoot.gameObject.SetActive(true);

			if(FBLogin != null)
				FBLogin.gameObject.SetActive(false);
			
			if(ComData.user != null){
				FBController fb = FBController.Instance;
				FacebookData myData = fb.findMeData();
				if(myData != null){
					// Keeps the higher of the online and local high scores on both sides. A higher
					// local score is written online, a higher online score is saved locally, and
					// equal scores change nothing.
					if(myData.score < ComData.user.highScore){
						myData.score = ComData.user.highScore;
						fb.saveScore(ComData.user.highScore);
					}
					else if(myData.score > ComData.user.highScore){
						ComData.user.SaveHighScore(myData.score);
					}
				}				
			}
			
			UpdateRankingView();		
			
			// Lets the current sub-mission check its Facebook requirement once login is confirmed.
			if(ComData.subMissionTable != null)
				SubMissionInfo.checkFacebookMission(ComData.subMissionTable.currentMission);
		}
		else{
			if(RankingRoot != null)
				RankingRoot.gameObject.SetActive(false);
		
			if(FBLogin != null)
				FBLogin.gameObject.SetActive(true);
		}
	}

	public void OnMainStartButtonClick()
	{
		// This and the other button handlers do nothing when OnEnable found no main controller.
		if(mainController != null)
			mainController.loadMainGame();
	}
	
	public void OnMainShopButtonClick()
	{
		if(mainController != null)
			mainController.loadView(UI_VIEW_TYPE.SHOP_VIEW);
	}
	
	public void OnMainCharacterButtonClick()
	{
		if(mainController != null)
			mainController.loadView(UI_VIEW_TYPE.CHAR_VIEW);
		

	}
	
	public void OnMainMotoButtonClick()
	{
		if(mainController != null)
			mainController.loadView(UI_VIEW_TYPE.MOTO_VIEW);
	}
	
	public void OnMissionButtonClick()
	{
		if(mainController != null)
			mainController.OnMissionButtonClick();
	}
	
	public void OnRecordButtonClick()
	{
		if(mainController != null)
			mainController.OnRecordButtonClick();
	}
	
	
	//--available outer call
	public void OnFacebookLogout()
	{
		// Sets the same UI state as the logged-out branch of OnFacebookDataUpdate, for callers
		// outside this class.
		if(RankingRoot != null)
			RankingRoot.gameObject.SetActive(false);
		
		if(FBLogin != null)
			FBLogin.gameObject.SetActive(true);
	}

	
}
