/*
 * Handles an experience pickup that, on player contact, rewards only when its own tag is EXP_X2
 * and a GameManager was found. The reward adds score and multiplied drive experience to ComData,
 * sends MissionGetExp2X through the player's SendMessageToMission, and reports the score through
 * CallToMission. The sound, crash effect and self-destruction run for any player contact, whatever
 * the tag.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DoubleDriveExpPowerUp : MonoBehaviour {
    public bool  		        canDriveExpPowerUp                = true;

    public float	            driveExpPowerUpTime               = 10f;
    public int                  driveExpMultiplier                = 2;
    public int                  defaultMultiplier                 = 1;

    public int                  itemScore                         = 25;
    public int                  itemDriveExpValue                 = 10;

    public AudioClip m_AudioItem;
    public float m_VolumeItem = 1.0f;

    public Transform        m_FXCrash;

    private GameManager     gameManager;

    /// <summary>
    /// Looks up the GameManager by tag. OnTriggerEnter later needs it to be non-null before giving
    /// any reward.
    /// </summary>
    public virtual void Awake () {
        GameObject   gameManagerObject = GameObject.FindWithTag("GameManager");
        if (gameManagerObject != null) {
            gameManager = (GameManager)gameManagerObject.GetComponent(typeof(GameManager));
        }
        if (gameManager == null) {
            Debug.LogError("Runner - GameManager is NULL !!!");
        }

        SetDriveExpPowerUpTime();
    }

    public virtual void  Start ()   {}
    
    public virtual void  Update ()   {}
    
    public virtual void  OnTriggerEnter ( Collider other ){
        if ( canDriveExpPowerUp == false ) {
	        Debug.Log("Double drive experience Power Up is Disabled!!!");
	        return;
	    }

	    if (other.gameObject.tag == "Player"){
	        // Pickups with other tags skip the reward but still play sound, show the effect and
	        // are destroyed.
	        if ( this.gameObject.tag == "EXP_X2" ) {
	            if ( gameManager != null ) {
	                ComData.drivedScore += itemScore;
	                ComData.driveExpValue += GameManager.currentExpMultiplier * itemDriveExpValue;
	                // DontRequireReceiver keeps the message from raising an error when nothing on
	                // the player handles it.
	                other.SendMessage( "SendMessageToMission", "MissionGetExp2X", SendMessageOptions.DontRequireReceiver );
	                CallToMission( other.gameObject );
	            }
	            else
	                Debug.LogError("Runner - Receive GameManager Object is null!!!!");
	        }

	        //-- sound
	        if ( m_AudioItem != null ) {
	            AudioSource.PlayClipAtPoint( m_AudioItem, this.transform.position, m_VolumeItem );
	        }

	        FXPlay( other.gameObject.transform, new Vector3( 0, 1.5f, 0 ) );

	        Destroy(this.gameObject);
	    }
    }
    
    /// <summary>
    /// Parents the effect to the player and then sets its local position, so the offset is relative
    /// to the player.
    /// </summary>
    public virtual void FXPlay( Transform player, Vector3 position ) {
        if ( m_FXCrash != null ) {
            Transform crashObject = (Transform)Instantiate( m_FXCrash, position, Quaternion.Euler( 90, 0, 0 ) );
            if ( crashObject != null ) {
                crashObject.parent = player;
                crashObject.localPosition = position;
                crashObject.gameObject.AddComponent( typeof( ObjectDestroy ) );
            }
        }
    }
    
    /// <summary>
    /// Only checks ComData.itemInfo and logs when it is null or empty. driveExpPowerUpTime is left
    /// unchanged.
    /// </summary>
    public virtual void SetDriveExpPowerUpTime() {
        if ( ComData.itemInfo == null || ComData.itemInfo.Length == 0 ) {
            Debug.Log("Runner - Selected Item Data is NULL!!!");
        }
    }

    /// <summary>
    /// Reports itemScore as MissionGetRunScore, and does nothing if the object has no
    /// PlayerController.
    /// </summary>
    public virtual void CallToMission( GameObject _object ) {
        PlayerController playerController = (PlayerController)_object.GetComponent(typeof(PlayerController));
        if (playerController != null) {
            playerController.SendMessageToMission( "MissionGetRunScore", itemScore );
        }
    }

}
