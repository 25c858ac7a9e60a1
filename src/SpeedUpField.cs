/*
 * Acts as a trigger pickup: when the Player collider enters, it adds score and experience, tells
 * the player's PlayerController to speed up, and plays sounds and effects. Scores go both to the
 * static ComData counters and to the GameManager found by tag in Awake. Sounds play only when
 * ComData.soundEffect is true.
 */
using UnityEngine;

[System.Serializable]
public class SpeedUpField : MonoBehaviour
{
	/* Public variables */
	public bool m_CanPowerUp= true;
	public float m_SpeedUpCount= 3.0f;
	public float m_PowerUpTime= 2.0f;

	public int m_SpeedUpScore= 10;
	public int m_ItemScore= 20;
	public int itemDriveValue= 5;

	public AudioClip m_AudioItem;
	public float m_VolumeItem= 1.0f;
    public AudioClip m_AudioSpeedUp;
	public float m_VolumeSpeedUp= 1.0f;
    public Transform m_FXCrash;
    public Transform m_FXSpeedUp;
	
	
	/* Private variables */
	private GameManager gameManager = null;
	
	
	/*-----------------------------------------
	desc	: AWAKE
	-----------------------------------------*/
	public virtual void Awake ()
	{
		// gameManager stays null without a GameManager-tagged object, and the score call below is
		// then skipped.
		GameObject tmpObj= GameObject.FindWithTag("GameManager");
		if(tmpObj != null)
			gameManager = (GameManager)tmpObj.GetComponent(typeof(GameManager));		
	}
	
	
	/*-----------------------------------------
	desc	: TRIGGER ENTER
	-----------------------------------------*/
	public virtual void  OnTriggerEnter (Collider other)
	{
		bool val= true;
		// Clearing m_CanPowerUp turns the field off; colliders not tagged Player are ignored.
		if(!m_CanPowerUp) return;
		if(other.CompareTag("Player"))
		{
			ComData.drivedScore+= m_ItemScore;
			// Experience scales with the current multiplier; a multiplier of 2 and itemDriveValue
			// 5 adds 10.
			ComData.driveExpValue+= GameManager.currentExpMultiplier * itemDriveValue;
			PlayerController tmpPlayer= (PlayerController)other.gameObject.GetComponent(typeof(PlayerController));
			if(tmpPlayer != null)
            {
				// m_PowerUpTime and m_SpeedUpCount are passed in that order to
				// PlayerController.SpeedUpField.
				tmpPlayer.SpeedUpField(m_PowerUpTime, m_SpeedUpCount);
                tmpPlayer.SendMessageToMission("MissionGetRunScore", m_ItemScore);
            }	
			if(gameManager)
				gameManager.SetSpeedUpFieldScore(m_SpeedUpScore);		
			
			if(m_AudioItem != null && ComData.soundEffect == val)
				AudioSource.PlayClipAtPoint(m_AudioItem, transform.position, m_VolumeItem);	
			if(m_AudioSpeedUp != null && ComData.soundEffect == val)
				AudioSource.PlayClipAtPoint(m_AudioSpeedUp, transform.position, m_VolumeSpeedUp);	

            // The offset becomes a local position under the player, so the effect sits 1.5 units
            // above the player's origin.
            FXPlay(other.gameObject.transform, new Vector3(0, 1.5f, 0));
            if(tmpPlayer != null)
                tmpPlayer.PlaySpeedUpFX(m_FXSpeedUp);
		}
	}
	
    public virtual void FXPlay(Transform player, Vector3 position)
    {
        if (m_FXCrash != null)	// Fx (Collison)
        {
            Transform trTemp = Instantiate(m_FXCrash, position, Quaternion.Euler(90, 0, 0)) as Transform;
            if(trTemp != null)
			{
            	// The effect is parented first and its localPosition set afterwards, so the spawn
            	// position is replaced by the offset relative to the player.
            	trTemp.parent = player;
            	trTemp.localPosition = position;
				trTemp.gameObject.AddComponent(typeof(ObjectDestroy));
			}
        }
    }
	
    public virtual Transform PlaySpeedUpFX(Transform player)
    {
        Transform retTemp;
        if(m_FXSpeedUp != null)
        {
            Transform trTemp = Instantiate(m_FXSpeedUp, new Vector3(0, 0.722975f, -0.16506f), Quaternion.Euler(275, 0, 0)) as Transform;
            if(trTemp != null)
			{
            	trTemp.parent = player;
            	trTemp.localPosition = new Vector3(0, 0.722975f, -0.16506f);
				trTemp.gameObject.AddComponent(typeof(ObjectDestroy));
			}
            // Returns the new instance, or null when no prefab is set or the instantiated object
            // is not a Transform.
            retTemp= trTemp;
        } else
            retTemp= null;
        return retTemp;
    }
}
