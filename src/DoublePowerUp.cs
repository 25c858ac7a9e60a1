/*
 * Handles a double pickup whose own tag selects the effect: SCORE_X2 sends MissionGetScore2X, and
 * COIN_X2 sends MissionGetGold2X. Each rewarded pickup adds score and multiplied drive experience
 * to ComData and reports the run score through the PlayerController. Awake reads the GameManager
 * by tag and sets the duration from the matching item skill in ComData.itemInfo. Sound, the crash
 * effect and destruction run for any player contact.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DoublePowerUp : MonoBehaviour {
    public bool  		        m_CanDoublePowerUp                = true;

    /// <summary>
    /// Default duration, kept when no matching item skill value above 0 is found.
    /// </summary>
    public float	            m_DoublePowerUpTime               = 5f;
    public int                  m_DoubleMultiplier                = 2;
    public int                  m_OriginalMultiplier              = 1;

    public int                  m_ItemScore                       = 25;
    public int                  itemDriveValue                    = 10;

    public AudioClip m_AudioItem;
    public float m_VolumeItem = 1.0f;

    public Transform        m_FXCrash;

    private GameManager     gameManager;

    /// <summary>
    /// Passes its own tag so the duration comes from the skill that matches this pickup's type.
    /// </summary>
    public virtual void Awake () {
        GameObject   gameManagerObject = GameObject.FindWithTag("GameManager");
        if (gameManagerObject != null) {
            gameManager = (GameManager)gameManagerObject.GetComponent(typeof(GameManager));
        }
        if (gameManager == null) {
            Debug.LogError("Runner - GameManager is NULL !!!");
        }

        SetDoublePowerUpTime( this.gameObject.tag );
    }

    public virtual void  Start ()  {}

    public virtual void  Update ()  {}

    public virtual void  OnTriggerEnter ( Collider other ){
        if ( m_CanDoublePowerUp == false ) {
	        Debug.Log("Double Power Up is Disabled!!!");
	        return;
	    }

	    if (other.gameObject.tag == "Player"){
	        if ( this.gameObject.tag == "SCORE_X2" ) {
	            if ( gameManager != null ) {
	                ComData.drivedScore += m_ItemScore;
	                ComData.driveExpValue += GameManager.currentExpMultiplier * itemDriveValue;
	                other.SendMessage( "SendMessageToMission", "MissionGetScore2X", SendMessageOptions.DontRequireReceiver );
	                CallToMission( other.gameObject );
	            }
	            else
	                Debug.LogError("Runner - Receive GameManager Object is null!!!!");
	        }

	        // A GameObject has one tag, so at most one of the two reward branches runs per pickup.
	        if ( this.gameObject.tag == "COIN_X2" ) {
	            if ( gameManager != null ) {
	                ComData.drivedScore += m_ItemScore;
	                ComData.driveExpValue += GameManager.currentExpMultiplier * itemDriveValue;
	                other.SendMessage( "SendMessageToMission", "MissionGetGold2X", SendMessageOptions.DontRequireReceiver );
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

    public virtual void FXPlay( Transform player, Vector3 position ) {
        if ( m_FXCrash != null ) {
            Transform crashObject = (Transform)Instantiate( m_FXCrash, position, Quaternion.Euler( 90, 0, 0 ) );
            // Uses Unity's object-to-bool conversion, which is false for a null or destroyed
            // object.
            if ( (bool)crashObject ) {
                crashObject.parent = player;
                crashObject.localPosition = position;
                crashObject.gameObject.AddComponent( typeof( ObjectDestroy ) );
            }
        }
    }

    /// <summary>
    /// Picks SCORE_X2 or GOLD_X2 by tag and converts the skill value to seconds by dividing by 10.
    /// A value of 75 gives 7.5 s, and the float divisor keeps the fraction that integer division
    /// would drop. Other tags, or a skill value of 0 or below, keep the default.
    /// </summary>
    public virtual void SetDoublePowerUpTime( string tag ) {
        if ( ComData.itemInfo == null || ComData.itemInfo.Length == 0 ) {
            Debug.Log("Runner - Selected Item Data is NULL!!!");
        }
        else {
	        int itemSkillValue = 0;
	        if ( tag == "SCORE_X2" )
	            itemSkillValue = ItemInfoController.GetItemSkillValueFromType( ItemSkillType.SCORE_X2, ComData.itemInfo );
	        else if ( tag == "COIN_X2" )
	            itemSkillValue = ItemInfoController.GetItemSkillValueFromType( ItemSkillType.GOLD_X2, ComData.itemInfo );
	        
	        if ( itemSkillValue > 0 )
	            m_DoublePowerUpTime = itemSkillValue / 10.0f;
		}
    }

    public virtual void CallToMission( GameObject _object ) {
        PlayerController playerController = (PlayerController)_object.GetComponent(typeof(PlayerController));
        if (playerController != null) {
            playerController.SendMessageToMission( "MissionGetRunScore", m_ItemScore );
        }
    }

}
