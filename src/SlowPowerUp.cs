/*
 * Grants a timed slow effect when the player touches this pickup. On contact it adds score and
 * experience, reports the score to the mission system, sends m_PowerUpTime to the player, then
 * plays sound and a parented effect before destroying itself.
 */
using System;
using UnityEngine;

/// <summary>
/// Slow power up.
/// </summary>
[Serializable]
public class SlowPowerUp : MonoBehaviour 
{
	public bool m_CanPowerUp = true;
	/// <summary>
	/// Unlike the other pickups, no item data is read, so this inspector value is the duration
	/// sent.
	/// </summary>
	public float m_PowerUpTime = 5.0f;
	public int m_ItemScore = 25;
	public int itemDriveValue = 10;
	public AudioClip m_AudioItem;
	public float m_VolumeItem = 1.0f;
	public Transform m_FXCrash;
	
	private GameManager gameManager = null;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public virtual void Awake()
	{
		GameObject obj = GameObject.FindWithTag ("GameManager");
		if(obj != null) gameManager = (GameManager)obj.GetComponent(typeof(GameManager));
		if(gameManager == null)
			Debug.LogError("Runner - GameManager is NULL !!!");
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
		if(!this.m_CanPowerUp)
		{
			Debug.Log("Slow Power Up is Disabled!!!");
			return;
		}
		
		if(other.gameObject.tag == "Player")
		{
			// Score and experience are added even when Awake found no GameManager, because the
			// multiplier is read statically.
			ComData.drivedScore += this.m_ItemScore;
			ComData.driveExpValue += GameManager.currentExpMultiplier * this.itemDriveValue;

			CallToMission(other.gameObject);
			// slow power up
			other.SendMessage("SlowPowerUp", this.m_PowerUpTime, SendMessageOptions.DontRequireReceiver);
			
			// audio sound
			if (this.m_AudioItem != null) AudioSource.PlayClipAtPoint(m_AudioItem, transform.position, m_VolumeItem);
			
			// item play effect
			FXPlay(other.gameObject.transform, new Vector3(0, 1.5f, 0));
			
			// Destroying the pickup prevents a second trigger from the same player contact.
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// F the xplay.
	/// </summary>
	/// <param name="player">Player.</param>
	public virtual void FXPlay(Transform player, Vector3 position)
	{
		if(m_FXCrash != null )
		{
			Transform effect = (Transform) Instantiate(m_FXCrash, position, Quaternion.Euler (90, 0, 0));
			if(effect != null)
			{
				effect.parent = player;
				effect.localPosition = position;
				effect.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		} 
	}
	
	public virtual void CallToMission(GameObject _object)
	{
		PlayerController thePlayerController = (PlayerController)_object.GetComponent(typeof(PlayerController));
		if(thePlayerController != null) thePlayerController.SendMessageToMission("MissionGetRunScore",m_ItemScore);
	}
}
