/*
 * Grants a timed shield when the player touches this pickup. Awake reads the shield duration from
 * the equipped item data. On contact the pickup adds score and experience, notifies the mission
 * system twice, sends the duration to the player, plays sound and two effects parented to the
 * player, and destroys itself.
 */
using System;
using UnityEngine;

/// <summary>
/// Shield power up.
/// </summary>
[Serializable]
public class ShieldPowerUp : MonoBehaviour 
{
	public bool m_CanPowerUp = true;
	public float m_PowerUpTime = 10.0f;
	public int m_ItemScore = 25;
	public int itemDriveValue = 10;
	public AudioClip m_AudioItem;
	public float m_VolumeItem = 1.0f;
	public Transform m_FXCrash;
	public Transform fxShieldEffect;
	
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
		
		SetShieldPowerUpTime();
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
			Debug.Log("Shield Power Up is Disabled!!!");
			return;
		}
		
		if(other.gameObject.tag == "Player")
		{
			ComData.drivedScore += this.m_ItemScore;
			// Experience is the multiplier times itemDriveValue, for example 2 × 10 adds 20.
			ComData.driveExpValue += GameManager.currentExpMultiplier * this.itemDriveValue;
			other.SendMessage("SendMessageToMission", "MissionGetShield", SendMessageOptions.DontRequireReceiver);			
			CallToMission(other.gameObject);
			// shield power up
			other.SendMessage("ShieldPowerUp",this.m_PowerUpTime, SendMessageOptions.DontRequireReceiver);
			
			// audio sound
			if (this.m_AudioItem != null) AudioSource.PlayClipAtPoint(m_AudioItem, transform.position, m_VolumeItem);
			
			// item play effect
			FXPlay(other.gameObject.transform, new Vector3(0, 1.5f, 0));
			
			// shield effect
			PlayEffectFX(other.gameObject.transform,Vector3.zero, m_PowerUpTime);
			
			// Runs only for Player contacts; other colliders leave the pickup in place, and while
			// m_CanPowerUp is false every contact just logs.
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
			// The spawn point is replaced by localPosition after parenting, so the effect ends up
			// offset from the player, while the world rotation given here is kept.
			Transform effect = (Transform) Instantiate(this.m_FXCrash, position, Quaternion.Euler (90, 0, 0));
			if(effect != null)
			{
				effect.parent = player;
				effect.localPosition = position;
				effect.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}
	}
	
	public virtual void PlayEffectFX(Transform player, Vector3 position, float destroyTime)
	{
		if(this.fxShieldEffect != null )
		{
			Transform effect = (Transform) Instantiate(this.fxShieldEffect, position, Quaternion.identity);
			if(effect != null)
			{
				effect.parent = player;
				effect.localPosition = position;
				effect.gameObject.AddComponent(typeof(ObjectDestroy));
				// The component is added before the message is sent, so it is already on the
				// effect and can receive SetDestroyTime; the effect's lifetime matches the shield
				// duration.
				effect.SendMessage("SetDestroyTime",destroyTime, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void SetShieldPowerUpTime()
	{
		if(ComData.itemInfo == null || ComData.itemInfo.Length == 0)
		{ Debug.Log("Runner - Selected Item Data is NULL!!!"); return; }
		
		int value = ItemInfoController.GetItemSkillValueFromType(ItemSkillType.SHIELD, ComData.itemInfo);
		// Skill values are in tenths of a second: 150 gives 15.0 s; zero or negative keeps the
		// inspector value.
		if(value > 0) this.m_PowerUpTime = value/10.0f;
	}
	
	public virtual void CallToMission(GameObject _object)
	{
		PlayerController thePlayerController = (PlayerController)_object.GetComponent(typeof(PlayerController));
		if(thePlayerController != null) thePlayerController.SendMessageToMission("MissionGetRunScore",m_ItemScore);
	}
}
