/*
 * Pickup that rewards a Player-tagged collider entering its trigger. It adds score and experience
 * to the shared ComData totals, notifies missions, triggers the jump power-up on the player's
 * MoveController, plays a sound and an effect attached to the player, then destroys itself. Awake
 * first replaces the duration and extra height with the WING item's skill values, when those are
 * positive.
 */
using UnityEngine;

[System.Serializable]
public class JumpPowerUp : MonoBehaviour
{
	public bool		m_CanPowerUp = true;
	public float	m_PowerUpTime = 10.0f;
	public float	m_JumpExtraHeight = 6.0f;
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
		
		SetJumpPowerUpTime();
	}

	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void OnTriggerEnter (Collider other)
	{
		// A disabled pickup stays in the scene and logs on every contact.
		if (m_CanPowerUp == false)		
		{
			Debug.Log("Jump Power Up is Disabled!!!");
			return;
		}
		
		if (other.gameObject.tag == "Player")
		{			
			ComData.drivedScore+= m_ItemScore;
			// For example, a multiplier of 2 with itemDriveValue 10 adds 20.
			ComData.driveExpValue += GameManager.currentExpMultiplier * itemDriveValue;			
			// DontRequireReceiver means no error is raised if no component handles this message.
			other.SendMessage("SendMessageToMission", "MissionGetWing", SendMessageOptions.DontRequireReceiver);

			MoveController moveController = other.gameObject.GetComponent(typeof(MoveController)) as MoveController;
			if (moveController != null)
				moveController.JumpPowerUp(0);
			
			PlayerController PlayerController = other.gameObject.GetComponent(typeof(PlayerController)) as PlayerController;
			if (PlayerController != null)
				PlayerController.SendMessageToMission("MissionGetRunScore", m_ItemScore);
				
			if (m_AudioItem != null)
				AudioSource.PlayClipAtPoint(m_AudioItem, transform.position, m_VolumeItem);
			
			// The offset is applied as a local position after parenting, so the effect sits 1.5
			// units above the player's origin and moves with it.
			FXPlay(other.gameObject.transform, new Vector3(0, 1.5f, 0));
			// Unity defers Destroy to the end of the frame, so everything above has already run.
			Destroy (gameObject);
		}
	}
	
	public virtual void FXPlay (Transform player, Vector3 position)
	{
		if (m_FXCrash != null)
		{
			Transform fxInstance = (Transform)Instantiate(m_FXCrash, position, Quaternion.Euler(90, 0, 0));
			if (fxInstance != null)
			{
				fxInstance.parent = player;
				fxInstance.localPosition = position;
				fxInstance.gameObject.AddComponent(typeof(ObjectDestroy));
			}	
		}
	}
	
	
	public virtual void SetJumpPowerUpTime ()
	{		
		if (ComData.itemInfo == null || ComData.itemInfo.Length == 0)
		{
			Debug.Log ("Runner - Selected Item Data is NULL!!!");
			return;
		}
		
		ItemInfo wing = ItemInfoController.GetItemInfoFromSkillType(ItemSkillType.WING, ComData.itemInfo);
		if (wing == null)
		{
			Debug.Log ("Runner - Item Information is failed!!!");
			return;
		}
		
		// Skill values are stored as tenths, so 100 becomes 10.0. Zero or negative values keep the
		// inspector defaults.
		if (wing.skillValue1 > 0)
			m_PowerUpTime = (float)wing.skillValue1 / 10;
		
		if(wing.skillValue2 > 0)
			m_JumpExtraHeight = (float)wing.skillValue2 / 10;
	}	
}
