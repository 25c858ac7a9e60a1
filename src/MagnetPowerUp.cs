/*
 * Magnet pickup that, when a Player-tagged collider enters its trigger, adds score and experience
 * to the shared ComData totals, notifies missions, and sends the player a MagnetPowerUp message
 * carrying the duration. It then plays a sound and an attached effect and destroys itself. Awake
 * finds the GameManager and takes the duration from the SUPER_MAGNET or MAGNET skill value,
 * depending on the inspector flag.
 */
using UnityEngine;

[System.Serializable]
public class MagnetPowerUp : MonoBehaviour
{
	public bool	m_CanMagnetPowerUp = true;
	public bool	m_CanSuperMagentPowerUp = false;
	public float	m_MagnetPowerUpTime = 10.0f;
	public float	m_MagentDistance = 6.0f;
	public float	m_DestroyDistance = 1.0f;
	public int		m_ItemScore = 25;
	public int		itemDriveValue = 10;
	
	public AudioClip	m_AudioItem;
	public float	m_VolumeItem = 1.0f;
	
	public Transform	m_FXCrash;
	
	private GameManager gameManager;
	
	public virtual void Awake ()
	{
		GameObject gmObject = GameObject.FindWithTag("GameManager");
		if (gmObject != null)
			gameManager = gmObject.GetComponent(typeof(GameManager)) as GameManager;
		if (gameManager == null)
			Debug.LogError("Runner - GameManager is NULL !!!");
		
		SetMagnetPowerUpTime();
	}

	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}	
	
	public virtual void OnTriggerEnter (Collider other)
	{
		if (m_CanMagnetPowerUp == false)		
		{
			Debug.Log("Magnet Power Up is Disabled!!!");
			return;
		}
		
		if (other.gameObject.tag == "Player")
		{
			// The GameManager only gates the rewards and messages: the sound, the effect and the
			// self-destroy still happen without it.
			if (gameManager != null)
			{
				ComData.drivedScore+= m_ItemScore;
				ComData.driveExpValue += GameManager.currentExpMultiplier * itemDriveValue;
				other.SendMessage("SendMessageToMission", "MissionGetMagnet", SendMessageOptions.DontRequireReceiver);
				CallToMission(other.gameObject);
				// Any component on the player with a MagnetPowerUp method receives the duration as
				// its argument.
				other.gameObject.SendMessage("MagnetPowerUp", m_MagnetPowerUpTime, SendMessageOptions.DontRequireReceiver);
			}
			else
				Debug.LogError("Runner - Receive GameManager Object is null!!!!");
			
			if (m_AudioItem != null)
				AudioSource.PlayClipAtPoint(m_AudioItem, transform.position, m_VolumeItem);
			
			FXPlay(other.gameObject.transform, new Vector3(0, 1.5f, 0));
			Destroy (gameObject);
		}
	}
	
	
	public virtual void FXPlay(Transform player, Vector3 position)
	{
		if (m_FXCrash != null)
		{
			// The world position here is replaced by the local position set after parenting.
			Transform fxInstance = (Transform)Instantiate(m_FXCrash, position, Quaternion.Euler(90, 0, 0));
			if (fxInstance != null)
			{
				fxInstance.parent = player;
				fxInstance.localPosition = position;
				fxInstance.gameObject.AddComponent(typeof(ObjectDestroy));
			}	
		}
	}
	
	public virtual void SetMagnetPowerUpTime ()
	{		
		if (ComData.itemInfo == null || ComData.itemInfo.Length == 0)
		{
			Debug.Log ("Runner - Selected Item Data is NULL!!!");
			return;
		}
		
		int currentMagenetValue;
		
		// The flag selects which skill type supplies the value. With neither item present, the
		// result is assumed non-positive, so the default stays.
		if (m_CanSuperMagentPowerUp)
			currentMagenetValue = ItemInfoController.GetItemSkillValueFromType(ItemSkillType.SUPER_MAGNET, ComData.itemInfo);
		else
			currentMagenetValue = ItemInfoController.GetItemSkillValueFromType(ItemSkillType.MAGNET, ComData.itemInfo);
		
		// The value is in tenths, so 80 gives 8.0. Zero or less keeps the inspector's 10.0.
		if (currentMagenetValue > 0)
			m_MagnetPowerUpTime = (float)currentMagenetValue / 10;
	}	
	
	/// <summary>
	/// Reports the item score to the player's mission handler, when the object has a
	/// PlayerController.
	/// </summary>
	public virtual void CallToMission (GameObject obj)
	{
		PlayerController playerController = obj.GetComponent(typeof(PlayerController)) as PlayerController;
		if (playerController != null)
			playerController.SendMessageToMission("MissionGetRunScore", m_ItemScore);
	}
}
