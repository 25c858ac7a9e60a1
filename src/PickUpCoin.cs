/*
 * Collects a coin when the player's collider enters its trigger. It adds score and coins, informs
 * missions, plays a sound and an effect on the player, then either hides the coin for a second or
 * destroys it.
 */
using UnityEngine;
using System.Collections;

// 코인 획득 컨트롤러

[System.Serializable]
public class PickUpCoin : MonoBehaviour 
{	
	public  bool canHide;
	public  int coinScore = 25;
	public  int coinCount = 1;
	public 	AudioClip audioGold;
	public  float volumeGold = 1.0f;
	public  Transform	fxCrash;
	private GameObject  missonManager;

	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			ComData.drivedScore += coinScore;
			// The coin total is multiplied by the game's current coin multiplier, so 1 coin at a
			// multiplier of 2 adds 2.
			ComData.coinCount   += (GameManager.currentCoinCount * coinCount);
			
			// Sent to the player object, and no error is raised if nothing there handles
			// GoldMission.
			other.gameObject.SendMessage("GoldMission", coinScore, SendMessageOptions.DontRequireReceiver);
			
			// 획득음 재생
			if(audioGold != null && ComData.soundEffect)
				AudioSource.PlayClipAtPoint(audioGold, transform.position, volumeGold);
			
			// 획득 이펙트 플레이
			FXPlay(other.gameObject.transform, new Vector3(0, 1.5f, 0));
			
			StartCoroutine(DestroyObject());
		}
	}
	
	// 이펙트 실행
	public virtual void FXPlay(Transform player, Vector3 position)
	{
		// 획득 이펙트
		if(fxCrash != null)
		{
 			Transform effectFX = (Transform)Instantiate(
 						fxCrash, 
 						position,
						Quaternion.Euler(90, 0, 0));
						
  			// The effect is parented to the player so it follows them, then placed at the local
  			// offset and given an ObjectDestroy component.
  			if(effectFX != null)
			{
				effectFX.parent = player;
				effectFX.localPosition = position;
				effectFX.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}	
	}
	
	// 대기 후 제거
	public virtual IEnumerator DestroyObject()
	{
		// A hideable coin turns invisible for one second and then visible again instead of being
		// removed.
		if(canHide == true)
		{
			if(gameObject.renderer != null)
				gameObject.renderer.enabled = false;

			yield return new WaitForSeconds(1f);
			
			if(gameObject.renderer != null)
				gameObject.renderer.enabled = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
