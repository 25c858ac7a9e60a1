/*
 * Pickup that reacts only to a Player-tagged collider entering its trigger. It adds score and
 * scaled experience to the run totals, asks the player to run ProcessPowerUp with this pickup,
 * plays its sound and crash effect, then destroys itself.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ItemPowerUp : MonoBehaviour {
	// Config
	public bool canPowerUp = true;
	public int itemScore = 25;		// item score
	public int itemExpValue = 10;	// exp value
	public AudioClip itemAudio;		// item sound
	public float itemVolume = 1.0f;	// item sound volume
	public Transform fxCrash;		// Item crash effect
	// Value
	private GameObject managerObject;
	
	public virtual void  Awake (){
		managerObject = GameObject.FindWithTag("GameManager");
	}
	
	
	public virtual void  OnTriggerEnter (Collider other){
		if (canPowerUp == false) return;
		
		if(other.CompareTag("Player")) {
			// Add score & exp
			ComData.drivedScore += itemScore;
			// With a multiplier of 2 and the default value of 10, this adds 20 experience.
			ComData.driveExpValue += GameManager.currentExpMultiplier * itemExpValue;
			// Call process method
			other.gameObject.SendMessage("ProcessPowerUp", gameObject, SendMessageOptions.DontRequireReceiver);
			// Play audio
			if (itemAudio != null && ComData.soundEffect == true) AudioSource.PlayClipAtPoint(itemAudio, transform.position, itemVolume);
			// Play FX
			FXPlay(other.gameObject.transform, new Vector3(0, 1.5f, 0));
			// Hit object destroy
			Destroy(gameObject);
		}
	}
	
	public virtual void  FXPlay (Transform player, Vector3 position){
		Transform _crashFx;
		
		if (fxCrash != null) {
			_crashFx = Instantiate(fxCrash, position, Quaternion.Euler(90, 0, 0)) as Transform;
			if (_crashFx) {
				// Parenting makes the effect follow the player; localPosition is set again so the
				// offset is relative to the player rather than to the world origin.
				_crashFx.parent = player;
				_crashFx.localPosition = position;
				_crashFx.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}
	}
}
