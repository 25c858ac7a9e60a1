/*
 * Roulette-style moto picker. On enable it collects the motos flagged canRandomSelect. After 0.2 s
 * it starts swapping the shown texture to a different random moto every 0.1 s, while a separate
 * once-per-second countdown runs. When the countdown reaches zero, UpdateMoto stores the shown
 * moto in ComData.selectedMoto and loads the next scene. OnSelectMoto does the same at once with
 * the moto currently shown. ComData.isTutorialEnd decides which scene loads.
 */
using UnityEngine;

public class PopupRandomMoto : MonoBehaviour
{
	public UILabel labelCountDown;
	public UITexture textureMoto;
	
	/// <summary>
	/// Index in canMotoInfo of the moto on screen; it is -1 until the first swap.
	/// </summary>
	int currentIndex = -1;
	/// <summary>
	/// Countdown decrements before it displays, so the label reads 5 down to 1 and reaches 0 on the
	/// sixth tick, about 5.2 s after enable.
	/// </summary>
	int countdownSec = 6;
	UnityScript.Lang.Array canMotoInfo;
	
	// Use this for initialization
	public void Start ()
	{
	
	}
	
	// Update is called once per frame
	public void Update ()
	{
	
	}
	
	public void OnEnable()
	{
		currentIndex = -1;
		countdownSec = 6;
		
		labelCountDown.gameObject.SetActive(false);
		
		getPossibleMotoInfo();
		
		InvokeRepeating("UpdateMoto", 0.2f, 0.1f);
		InvokeRepeating("Countdown", 0.2f, 1);
	}
	
	public void OnDisable()
	{
		CancelInvoke();
		
		if(canMotoInfo != null)
			canMotoInfo.Clear();
	}
	
	void getPossibleMotoInfo()
	{
		
		if(ComData.moto == null)
			return;
		
		if(canMotoInfo == null)
			canMotoInfo = new UnityScript.Lang.Array();
		
		canMotoInfo.Clear();
		
		for(int i = 0; i < ComData.moto.Length; i++)
			if(ComData.moto[i] != null)
				if(ComData.moto[i].canRandomSelect)
					canMotoInfo.Add(ComData.moto[i] as MotoInfo);
	}
	
	int selectMoto()
	{
		if(canMotoInfo == null)
			return 0;

		int maxCount = canMotoInfo.length;
		
		if(maxCount <= 0)
			return 0;
		
		int randomIndex = Random.Range(0, maxCount);
		
		return randomIndex;
	}
	
	public void UpdateMoto()
	{
		if(canMotoInfo == null || canMotoInfo.length <= 0)
			return;
		

		if(textureMoto != null)
		{
			int motoIndex = 0;
			
			if(canMotoInfo.length > 1)
			{
				// Draws again until the index differs from the one on screen, so each swap shows a
				// new moto. The length check above keeps a single-entry list out of this loop.
				while(true)
				{
					motoIndex = selectMoto();
					
					if(currentIndex != motoIndex)
						break;
				}
			}
			
			MotoInfo moto = null;
			
			if(canMotoInfo.length > motoIndex)
				moto = canMotoInfo[motoIndex] as MotoInfo;
			
			if(moto != null)
			{
				textureMoto.mainTexture = moto.getTexture2D();
				currentIndex = motoIndex;
			}
			
			// The roulette stops on the first UpdateMoto after Countdown reaches zero.
			if(countdownSec <= 0)
			{
				CancelInvoke("UpdateMoto");
				
				ComData.selectedMoto = moto;
				startGame();
			}
		}
	}
	
	public void Countdown()
	{
		countdownSec--;
		
		if(labelCountDown != null)
			if(countdownSec > 0)
			{
				labelCountDown.gameObject.SetActive(true);
				
				if(ComData.isKoreaVersion)
					labelCountDown.text = string.Format("남은시간 {0:#,0}초", countdownSec);
				else
					labelCountDown.text = string.Format("Remaining {0:#,0}Sec", countdownSec);
			}
			else
			{
				labelCountDown.gameObject.SetActive(false);
				CancelInvoke("Countdown");
			}
	}
	
	void startGame()
	{
		if(ComData.isTutorialEnd)
			Application.LoadLevel("MainGame");
		else
			Application.LoadLevel("Tutorial");
	}
	
	public void OnSelectMoto()
	{
		CancelInvoke();
		
		// A tap before the first swap picks a random index instead.
		if(currentIndex < 0)
			currentIndex = selectMoto();
		
		if(canMotoInfo != null && canMotoInfo.length > currentIndex)
		{
			MotoInfo moto = canMotoInfo[currentIndex] as MotoInfo;
			
			if(moto != null)
			{
				if(textureMoto != null)
					textureMoto.mainTexture = moto.getTexture2D();
				
				ComData.selectedMoto = moto;
			}
		}
		
		startGame();
	}
}
