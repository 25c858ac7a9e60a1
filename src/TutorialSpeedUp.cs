/*
 * Runs a speed-up pickup. When an object tagged Player enters its trigger, the pickup passes its
 * duration and count to that object's TutorialPlayer. It plays the item and speed-up clips if
 * ComData.soundEffect is on, attaches a crash effect to the player, and has the player play the
 * speed-up effect. Each effect spawned here gets an ObjectDestroy component.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialSpeedUp : MonoBehaviour
{
	public bool canPowerUp = true;
	public float speedUpCount = 3;

	public float powerUpTime = 2.0f;

	public int speedUpScore = 10;
	public int itemScore = 20;
	public int itemDriveValue = 5;

	public AudioClip audioItem;
	public float volumeItem = 1.0f;

	public AudioClip audioSpeedUp;
	public float volumeSpeedUp = 1.0f;

	public Transform fxCrash;
	public Transform fxSpeedUp;
		
	/// <summary>
	/// Found once in Awake on the object tagged GameManager; stays null if there is none.
	/// </summary>
	private TutorialManager tutorialManager;
	
	public virtual void Awake ()
	{	
		GameObject gameManager = GameObject.FindWithTag("GameManager");
		if(gameManager != null)
			tutorialManager = (TutorialManager)gameManager.GetComponent(typeof(TutorialManager));
	}

	public virtual void Start ()
	{

	}
		
	public virtual void Update ()
	{

	}

	public virtual void  OnTriggerEnter ( Collider other   )
	{
		if(!canPowerUp)
			return;
			
		if(other.CompareTag("Player"))
		{
			TutorialPlayer player = ((TutorialPlayer)(other.gameObject.GetComponent(typeof(TutorialPlayer))));

			// The sounds and crash effect still play when the Player object has no TutorialPlayer;
			// only the two player calls are skipped.
			if(player != null)
				player.SpeedUpField(powerUpTime, speedUpCount);
					
			//play the sound
			if(audioItem != null && ComData.soundEffect)
				AudioSource.PlayClipAtPoint(audioItem, transform.position, volumeItem);
			if(audioSpeedUp != null && ComData.soundEffect)
				AudioSource.PlayClipAtPoint(audioSpeedUp, transform.position, volumeSpeedUp);

			FXPlay(other.gameObject.transform, new Vector3(0, 1.5f, 0));

			if(player != null)
				player.PlaySpeedUpFX(fxSpeedUp);
		}
	}

	public virtual void  FXPlay ( Transform player, Vector3 position   )
	{
		if(fxCrash != null)
		{
			// The offset is first used as a world position, then overwritten as localPosition once
			// parented, so the effect ends up 1.5 units above the player.
			Transform fx = ((Transform)(Instantiate(fxCrash, position, Quaternion.Euler(90, 0, 0))));

			if(fx != null)
			{
				fx.parent = player;
				fx.localPosition = position;

				//setting the object destroyer
				fx.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}		
	}

	public virtual Transform  PlaySpeedUpFX ( Transform player   )
	{
		if(fxSpeedUp != null)
		{
			// Returns the created transform, or null when no prefab is assigned.
			Transform fx = ((Transform)(Instantiate(fxSpeedUp, new Vector3(0.0f, 0.722975f, -0.16506f), Quaternion.Euler(275, 0, 0))));

			if(fx != null)
			{
				fx.parent = player;
				fx.localPosition = new Vector3(0.0f, 0.722975f, -0.16506f);

				//setting the object destroyer
				fx.gameObject.AddComponent(typeof(ObjectDestroy));
			}

			return fx;
		}

		return null;
	}	
}
