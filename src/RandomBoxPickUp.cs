/*
 * On contact with an object tagged Player, awards score and experience, records the picked box in
 * ComData, notifies missions, plays a sound and a particle effect, and destroys itself. The effect
 * is parented to the player so it follows them, and an ObjectDestroy component is added to it.
 */
using UnityEngine;

[System.Serializable]
public class RandomBoxPickUp : MonoBehaviour
{
    public bool 		canHide = false;
    public int 			itemIndex = 0;
    public int			itemScore = 25;
    public int			itemExpValue = 1;
    public int			burstPowerPoint = 2;
    public AudioClip 	audioItem;
    public float		volumeItem = 1.0f;
    public Transform 	fxCrash;
    public float		waitTimeForDestroy = 3f;
	
	private GameManager gameManager;
	
	public virtual void Awake()
	{
		GameObject gameManagerObject = GameObject.FindWithTag("GameManager");
		if (gameManagerObject != null) 
		{
			gameManager = (GameManager)gameManagerObject.GetComponent(typeof(GameManager));
		}
	}
	
    public virtual void OnTriggerEnter(Collider other) 
	{
		if(other.CompareTag("Player"))
		{
			ComData.drivedScore += itemScore;
			// Experience is scaled by the current multiplier: a multiplier of 2 with itemExpValue
			// 1 adds 2.
			ComData.driveExpValue += GameManager.currentExpMultiplier * itemExpValue;			//add exp value
			
			if(ComData.pickupBonusBox==null) ComData.pickupBonusBox = new BonusBoxInfo();
			ComData.pickupBonusBox.index = itemIndex;
			// count accumulates across pickups, while index is overwritten by the latest box.
			ComData.pickupBonusBox.count = ComData.pickupBonusBox.count + 1;
			
			other.SendMessage("SendMessageToMission", "MissionGetRandomBox", SendMessageOptions.DontRequireReceiver);
			other.SendMessage("SendMessageToMission", "MissionGetScore2X", SendMessageOptions.DontRequireReceiver);
			CallToMission(other.gameObject);
			
			if (audioItem != null && ComData.soundEffect == true) 
			{
				AudioSource.PlayClipAtPoint(audioItem, transform.position, volumeItem);
			}
			
			FXPlay(other.gameObject.transform, new Vector3(0, 1.5f, 0));

            Destroy(gameObject);
		}
    }

    public virtual void FXPlay(Transform player, Vector3 position) 
	{
		if (fxCrash != null) 
		{
		    Transform FX = (Transform)Instantiate(fxCrash, position, Quaternion.Euler(90, 0, 0));
		    if(FX != null)
			{
				// Parenting keeps the world rotation from Instantiate; localPosition then places
				// the effect 1.5 units above the player's origin in the player's space.
				FX.parent = player;
				FX.localPosition = position;
				FX.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}
	}

    public virtual void CallToMission(GameObject @object) 
	{
		PlayerController playerController = (PlayerController)@object.GetComponent(typeof(PlayerController));
		if(playerController!=null) playerController.SendMessageToMission("MissionGetRunScore", itemScore);
	}

	// Run
	public virtual void Main(){}
}
