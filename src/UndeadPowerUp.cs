/*
 * Grants a timed undead state when the player touches this pickup. Awake takes both the duration
 * and the reuse time from the equipped item data. On contact the pickup adds score and experience,
 * reports the score to missions, sends the duration to the player, and plays sound and an effect
 * before destroying itself.
 */
using System;
using UnityEngine;

/// <summary>
/// Undead power up.
/// </summary>
[Serializable]
public class UndeadPowerUp : MonoBehaviour 
{
	public bool m_CanPowerUp = true;
	public float m_PowerUpTime = 10.0f;
	/// <summary>
	/// Only Awake changes this field; OnTriggerEnter sends just m_PowerUpTime.
	/// </summary>
	public float m_ReuseTime = 5.0f;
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
		GameObject obj = GameObject.FindWithTag("GameManager");
		if(obj != null) this.gameManager = (GameManager)obj.GetComponent(typeof(GameManager));
		if(this.gameManager == null)
			Debug.LogError("Runner - GameManager is NULL !!!");
		
		SetUndeadPowerUpTime();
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
			Debug.Log("Undead Power Up is Disabled!!!");
			return;
		}
		
		if(other.gameObject.tag == "Player")
		{
			ComData.drivedScore += m_ItemScore;
			ComData.driveExpValue += GameManager.currentExpMultiplier * this.itemDriveValue;

			CallToMission(other.gameObject);
			// undead power up
			other.SendMessage("UndeadPowerUp",this.m_PowerUpTime, SendMessageOptions.DontRequireReceiver);
			
			// audio sound
			if (this.m_AudioItem != null) AudioSource.PlayClipAtPoint(m_AudioItem, transform.position, m_VolumeItem);
			
			// item play effect
			FXPlay(other.gameObject.transform, new Vector3(0, 1.5f, 0));
			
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

	public virtual void SetUndeadPowerUpTime()
	{
		if(ComData.itemInfo == null || ComData.itemInfo.Length == 0)
		{ Debug.Log("Runner - Selected Item Data is NULL!!!"); return; }

		int value;

		// Both values come from the HELMET skill entry, and each is checked separately, so one can
		// load while the other keeps its default.
		value = ItemInfoController.GetItemSkillValueFromType(ItemSkillType.HELMET, ComData.itemInfo);
		if(value > 0) m_PowerUpTime = value/10.0f;

		// Request values also count tenths of a second: 50 gives 5.0 s.
		value = ItemInfoController.GetRequestValueFromType(ItemSkillType.HELMET, ComData.itemInfo);
		if(value > 0) this.m_ReuseTime = value/10.0f;
	}
	
	public virtual void CallToMission(GameObject _object)
	{
		PlayerController thePlayerController = (PlayerController)_object.GetComponent(typeof(PlayerController));
		// Reports the item score to missions if the touching object has a PlayerController;
		// otherwise nothing is sent.
		if(thePlayerController != null) thePlayerController.SendMessageToMission("MissionGetRunScore",m_ItemScore);
	}

}
