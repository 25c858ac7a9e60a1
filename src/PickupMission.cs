/*
 * Collectible that reacts when a Player-tagged collider enters its trigger. It tells its ancestors
 * to drop it, removes itself, forwards functionName to the player, and plays an optional sound and
 * effect.
 */
using System;
using UnityEngine;

[Serializable]
public class PickupMission : MonoBehaviour
{
	public bool canHide;

	public string functionName;

	public int itemScore = 25;

	public AudioClip audioItem;

	public float volumeItem = 1f;

	public Transform fxCrash;

	public float waitTimeForDestroy = 3f;

	private GameManager gameManager;

	
	public virtual void Awake()
	{
		GameObject gameObject = GameObject.FindWithTag("GameManager");
		if (gameObject != null)
		{
			gameManager = (gameObject.GetComponent(typeof(GameManager)) as GameManager);
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			gameObject.SendMessageUpwards("DayCharacerDestroy", gameObject, SendMessageOptions.DontRequireReceiver);
			// Destroy is deferred to the end of the frame, so the lines after it still run and
			// transform stays usable.
			UnityEngine.Object.Destroy(gameObject);
			other.SendMessage("SendMessageToMission", functionName, SendMessageOptions.DontRequireReceiver);
			if (audioItem != null && ComData.soundEffect)
			{
				AudioSource.PlayClipAtPoint(audioItem, transform.position, volumeItem);
			}
			FXPlay(other.gameObject.transform, new Vector3(0, 1.5f, 0));
		}
	}

	public virtual void FXPlay(Transform player, Vector3 position)
	{
		if (fxCrash != null)
		{
			Transform transform = UnityEngine.Object.Instantiate(fxCrash, position, Quaternion.Euler(90f, 0f, 0f)) as Transform;
			if (transform != null)
			{
				transform.parent = player;
				// The offset is applied as a local position, so the effect sits 1.5 units above
				// the player's origin and moves with the player. The ObjectDestroy component is
				// then added to the effect.
				transform.localPosition = position;
                transform.gameObject.AddComponent(typeof(ObjectDestroy));
			}
		}
	}

	public virtual void Main()
	{
	}
}
