/*
 * Triggers the super magnet mission event when the player touches this pickup. Awake finds the
 * GameManager and reads the magnet duration from the equipped item data. On contact the pickup
 * adds score and experience and notifies missions only if a GameManager was found, then plays
 * sound and an effect and destroys itself.
 */
using System;
using UnityEngine;

/// <summary>
/// Item magnet. (Super Item Move To Character).
/// </summary>
[Serializable]
public class SuperMagnetPowerUp : MonoBehaviour 
{
	public bool canSuperMagnetPowerUp = true;
	public float superMagnetPowerUpTime = 10.0f;
	public float superMagentDistance = 5.0f;
	public float destroyDistance = 2.0f;
	public int itemScore = 25;
	public int itemDriveValue = 10;
	public AudioClip audioItem;
	public float volumeItem = 1.0f;
	public Transform m_FXCrash;
	
	private GameManager gameManager = null;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public virtual void Awake()
	{
		GameObject obj = GameObject.FindWithTag("GameManager");
		if(obj != null) gameManager = (GameManager)obj.GetComponent(typeof(GameManager));
		if(gameManager == null)
			Debug.LogError("Runner - GameManager is NULL !!!");
		
		SetSuperMagnetPowerUpTime();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public virtual void Start() {}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public virtual void Update() {}

	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="other">Other.</param>
	public virtual void OnTriggerEnter(Collider other) 
	{
		if(!canSuperMagnetPowerUp)
		{
			Debug.Log("Magnet Power Up is Disabled!!!");
			return;
		}
		
		if(other.gameObject.tag == "Player")
		{
			// Without a GameManager no score, experience or mission message is given, yet the
			// sound, the effect and the destruction still happen.
			if(gameManager != null) 
			{
				ComData.drivedScore += itemScore;
				ComData.driveExpValue += GameManager.currentExpMultiplier * itemDriveValue;
				other.SendMessage("SendMessageToMission", "MissionGetSuperMagnet", SendMessageOptions.DontRequireReceiver);			
				CallToMission(other.gameObject);
			}
			else Debug.LogError("Runner - Receive GameManager Object is null!!!!");
			
			// audio sound
			if(audioItem != null) AudioSource.PlayClipAtPoint(audioItem, transform.position, volumeItem);
			
			// item play effect
			FXPlay(other.gameObject.transform, new Vector3(0, 1.5f, 0));
			
			// Runs only for Player contacts; other colliders leave the pickup in place.
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// F the xplay.
	/// </summary>
	/// <param name="player">Player.</param>
	public virtual void FXPlay(Transform player, Vector3 position)
	{
		if(this.m_FXCrash != null )
		{
			Transform effect = (Transform) Instantiate(this.m_FXCrash, position, Quaternion.Euler (90, 0, 0));
			if(effect != null)
			{
				effect.parent = player;
				effect.localPosition = position;
				effect.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}
	}

	public virtual void SetSuperMagnetPowerUpTime()
	{
		if(ComData.itemInfo == null || ComData.itemInfo.Length == 0)
		{ Debug.Log("Runner - Selected Item Data is NULL!!!"); return; }
		
		int value = ItemInfoController.GetItemSkillValueFromType(ItemSkillType.SUPER_MAGNET, ComData.itemInfo);
		// Skill values are in tenths of a second: 120 gives 12.0 s; zero or negative keeps 10 s.
		if(value > 0) this.superMagnetPowerUpTime = value/10.0f;
	}
	
	public virtual void CallToMission(GameObject _object)
	{
		PlayerController thePlayerController = (PlayerController)_object.GetComponent(typeof(PlayerController));
		if(thePlayerController != null) thePlayerController.SendMessageToMission("MissionGetRunScore",itemScore);
	}

}
