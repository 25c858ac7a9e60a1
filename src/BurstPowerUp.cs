/*
 * Handles a burst pickup that runs when the player enters its trigger. It adds score and drive
 * experience to the shared static ComData totals. Through the player's PlayerController it starts
 * a burst at m_BurstSpeedUpRate and reports the score to missions. It then lays coins ahead in all
 * three lanes, plays the item and horn clips and a crash effect, and destroys itself. Awake first
 * finds the GameManager by tag and replaces the burst duration with the selected moto's upgrade
 * value, because that duration sets how many coins are laid. MakeBurstCoins2 is a single-lane,
 * randomly wandering coin layout built on the same length math.
 */
using System;
using UnityEngine;

[System.Serializable]
public class BurstPowerUp : MonoBehaviour {
    public bool  		        m_CanPowerUp               = true;

    /// <summary>
    /// Burst duration, kept only when no moto is selected. It also scales the coin strip length,
    /// and any value of 3 or less means no coins are laid.
    /// </summary>
    public float	            m_BurstPowerUpTime         = 10f;
    public float	            m_BurstDistance             = 450f;
    public Color                m_BurstColor                = Color.blue;

    public Transform        m_BurstEffect;
    public float            m_BurstEffectPositionX     = 6.4f;

    /// <summary>
    /// Passed to PlayerController.BurstPowerUp and also used as the speed factor in the coin strip
    /// length.
    /// </summary>
    public float            m_BurstSpeedUpRate          = 1.5f;
    public float            m_BurstScoreMultiplier      = 10;

    public int               m_BurstShowObjectDistance = 20;

    public Transform        m_BurstCoin;
    /// <summary>
    /// Coins sit m_BurstCoinGap apart along Z. The strip starts m_BurstCoinStartInterval ahead of
    /// the player and ends m_BurstCoinEndInterval short of the burst run.
    /// </summary>
    public float            m_BurstCoinGap              = 5;
    public float            m_BurstCoinStartInterval    = 50;
    public float            m_BurstCoinEndInterval      = 20;

    public int              m_ItemScore                 = 25;
    /// <summary>
    /// Multiplied by GameManager.currentExpMultiplier before being added, so a multiplier of 2 with
    /// the default 10 gives 20 experience.
    /// </summary>
    public int              itemDriveValue              = 10;

    public AudioClip        m_AudioItem;
    public float            m_VolumeItem                = 1.0f;
    public AudioClip        m_AudioHorn;
    public float            m_VolumeHorn                = 1.0f;

    public Transform        m_FXCrash;
    public Transform        m_FXBurst;

    private GameManager     gameManager;


    /// <summary>
    /// Runs SetBurstPowerUpTime here so the duration is final before any trigger can call
    /// MakeBurstCoins.
    /// </summary>
    public virtual void Awake () {
        GameObject   gameManagerObject = GameObject.FindWithTag("GameManager");
        if (gameManagerObject != null) {
            gameManager = (GameManager)gameManagerObject.GetComponent(typeof(GameManager));
        }
        if (gameManager == null) {
            Debug.LogError("Runner - GameManager is NULL !!!");
        }

        SetBurstPowerUpTime();
    }

    public virtual void  Start ()   {}

    public virtual void  Update ()   {}

    /// <summary>
    /// Does nothing while m_CanPowerUp is false, and reacts only to objects tagged "Player".
    /// </summary>
    public virtual void  OnTriggerEnter ( Collider other ){
        if ( m_CanPowerUp == false ) {
	        Debug.Log("Burst Power Up is Disabled!!!");
	        return;
	    }

	    if (other.gameObject.tag == "Player"){
	        ComData.drivedScore += m_ItemScore;
	        ComData.driveExpValue += GameManager.currentExpMultiplier * itemDriveValue;

	        // The burst and the mission message both need a PlayerController on the colliding
	        // object and are skipped without one.
	        PlayerController playerController = (PlayerController)other.gameObject.GetComponent(typeof(PlayerController));
	        if (playerController != null) {
	            playerController.BurstPowerUp( m_BurstSpeedUpRate );
	            playerController.SendMessageToMission( "MissionGetRunScore", m_ItemScore );
	        }

	        // Coins are placed from the player's position at the moment of pickup.
	        MakeBurstCoins( other.gameObject );

	        //-- sound
      if ( m_AudioItem != null ) {
  	        AudioSource.PlayClipAtPoint( m_AudioItem, this.transform.position, m_VolumeItem );
        }
        if ( m_AudioHorn != null ) {
  	        AudioSource.PlayClipAtPoint( m_AudioHorn, this.transform.position, m_VolumeHorn );
        }

        // The offset is applied as a local position under the player, so the effect sits 1.5 units
        // above the player's origin.
        FXPlay( other.gameObject.transform, new Vector3( 0, 1.5f, 0 ) );

	        Destroy(this.gameObject);
	    }
	    

    }

    /// <summary>
    /// The expected burst run is recovery speed × speed-up rate × duration, minus both margins, and
    /// dividing by the gap gives the row count. For example, speed 20, rate 1.5 and time 10 give
    /// 300; minus 70 that is 230; divided by 5 that is 46 rows, or 138 coins, running from z+50 to
    /// z+275.
    /// </summary>
    public virtual void  MakeBurstCoins ( GameObject playerObject ){
        if ( m_BurstPowerUpTime <= 3 )
	        return;

	    PlayerController playerController = (PlayerController)playerObject.GetComponent(typeof(PlayerController));

	    float currentSpeed = playerController.GetRecoverySpeed();

	    float burstCoinLength = currentSpeed * m_BurstSpeedUpRate * m_BurstPowerUpTime - ( m_BurstCoinStartInterval + m_BurstCoinEndInterval );
	    // The cast truncates toward zero. A run shorter than the margins gives zero or a negative
	    // count, and the loop then never runs.
	    int burstCoinCount = (int)(burstCoinLength / m_BurstCoinGap);
	    float burstCoinPositionZ = playerObject.transform.position.z + m_BurstCoinStartInterval;

	    // Lanes are read from trackX indexes 0 to 2, so trackX needs at least three entries.
	    MoveController move = (MoveController)playerObject.GetComponent(typeof(MoveController));
	    for (int i = 0; i < burstCoinCount; i++) {
	        Instantiate(m_BurstCoin, new Vector3(move.trackX[0], 1.0f, burstCoinPositionZ + m_BurstCoinGap * i ), Quaternion.identity);
	        Instantiate(m_BurstCoin, new Vector3(move.trackX[1], 1.0f, burstCoinPositionZ + m_BurstCoinGap * i ), Quaternion.identity);
	        Instantiate(m_BurstCoin, new Vector3(move.trackX[2], 1.0f, burstCoinPositionZ + m_BurstCoinGap * i ), Quaternion.identity);
	    }
    }

    public virtual void  MakeBurstCoins2 ( GameObject playerObject ){
        if ( m_BurstPowerUpTime <= 3 )
	        return;
	    
	    PlayerController playerController = (PlayerController)playerObject.GetComponent(typeof(PlayerController));
	    
	    float currentSpeed = playerController.GetRecoverySpeed();
        
	    float burstCoinLength = currentSpeed * m_BurstSpeedUpRate * m_BurstPowerUpTime - ( m_BurstCoinStartInterval + m_BurstCoinEndInterval );
	    int burstCoinCount = (int)(burstCoinLength / m_BurstCoinGap);
	    float burstCoinPositionZ = playerObject.transform.position.z + m_BurstCoinStartInterval;
	    // The integer Range excludes its upper bound, so the starting lane is 0, 1 or 2.
	    int xPosition = UnityEngine.Random.Range(0, 3);
        print("Burst - burst coin length : " + burstCoinLength + ", coin count : " + burstCoinCount + ", first position : " + burstCoinPositionZ + ", x Position : " + xPosition );
	    
	    for (int i = 0; i < burstCoinCount; i++) {
	        // On even rows a roll of 0 moves one lane left and a roll of 2 moves right, and either
	        // one skips two rows to leave a gap. If clamping undoes the move, i -= 2 undoes the
	        // skip. For example, at lane 0 a roll of 0 ends at lane 0 with i unchanged.
	        if ( i % 2 == 0 ) {
	            int randomValue = UnityEngine.Random.Range(0, 3);

	            if ( randomValue == 0 ) {	//-- left
	                xPosition -= 1;
	                i += 2;
	            }
	            else if ( randomValue == 2 ) {	//-- right
	                xPosition += 1;
	                i += 2;
	            }

	            //-- init position
	            if ( xPosition < 0 ) {
	                xPosition = 0;
	                i -= 2;
	            }
	            if ( xPosition > 2 ) {
	                xPosition = 2;
	                i -= 2;
	            }

	        }

	        //-- if i value is not correct, return function
	        if ( i >= burstCoinCount ) {
	            return;
	        }

	        MoveController move = (MoveController)playerObject.GetComponent(typeof(MoveController));
	        switch (xPosition) {
	            case 0:
	                Instantiate(m_BurstCoin, new Vector3(move.trackX[0], 1.0f, burstCoinPositionZ + m_BurstCoinGap * i ), Quaternion.identity);
	                break;
	            case 1:
	                Instantiate(m_BurstCoin, new Vector3(move.trackX[1], 1.0f, burstCoinPositionZ + m_BurstCoinGap * i ), Quaternion.identity);
	                break;
	            case 2:
	                Instantiate(m_BurstCoin, new Vector3(move.trackX[2], 1.0f, burstCoinPositionZ + m_BurstCoinGap * i ), Quaternion.identity);
	                break;
	            default:
	                break;
	        }

	    }
    }
    
    /// <summary>
    /// Instantiates the effect rotated 90° about X, parents it to the player and then sets
    /// localPosition. The given offset therefore ends up relative to the player, not in world
    /// space. An ObjectDestroy component is added to the spawned effect.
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
    /// Takes the BURSTMODE upgrade value of ComData.selectedMoto as the duration. With no moto
    /// selected it logs and keeps the inspector value.
    /// </summary>
    public virtual void SetBurstPowerUpTime() {
        if (ComData.selectedMoto == null) {
            Debug.Log("Runner - Selected Moto is NULL !!!");
        }
        else {
	        m_BurstPowerUpTime = ComData.selectedMoto.getUpgradeValue( UpgradeType.BURSTMODE );
	    }
    }
}
