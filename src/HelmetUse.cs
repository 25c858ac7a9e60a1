/*
 * Attaches a helmet to the character's head while the shared undead flag is on, and sends it off
 * when the shared move flag is raised. Start loads the prefab from the selected character's data.
 * Update then polls both static flags every frame: it creates the helmet with a use sound, plays
 * the hit sound and detaches the helmet for a move, and destroys it when HelmetMove.isMoving
 * clears or when neither flag is set.
 */
using UnityEngine;

[System.Serializable]
public class HelmetUse : MonoBehaviour
{
	public bool			canHelmetUse = true;
	public Transform	helmetPrefab;
	public SoundClip	soundHelmetUse = new SoundClip();
	public SoundClip	soundHelmetHit = new SoundClip();
	
	[System.NonSerialized] public static bool isUndeadMode = false;
	[System.NonSerialized] public static bool isHelmetMove = false;
	private Transform createdHelmet;
	private bool isPlayHit = false;
	
	public virtual void Start ()
	{
		// Loading first lets the null check below report on the prefab resolved from character
		// data, not only on the inspector value.
		SetCharacterHelmet();
		
		if (helmetPrefab == null)
			Debug.LogError("Runner - Helmet Prefab is not allocated!!!!");
	}
	
	public virtual void Update ()
	{
		if (canHelmetUse)
		{
			if (isUndeadMode)
			{
				if (createdHelmet == null)
				{
					PlaySound(soundHelmetUse);
					CreateHelmet();
				}
			}
		
			if (isHelmetMove)
			{
				if (!isPlayHit)
				{
					PlaySound(soundHelmetHit);
					isPlayHit = true;
				}
				
				MoveHelmet();
				
				// MoveHelmet sets isMoving in this same frame, so this passes at once only when no
				// helmet existed to detach. Otherwise the helmet is removed on the first frame
				// after that flag is cleared elsewhere.
				if (!HelmetMove.isMoving)
				{
					isHelmetMove = false;
					DestroyHelmet();
				}
			}
			else
			{
				// Clearing the undead flag removes the helmet on the next frame, unless a move is
				// in progress.
				if (!isUndeadMode)
					DestroyHelmet();
			}
		}
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "BLOCK_PASS")
		{
		}
		
		if (other.tag == "BLOCK_KILL")
		{
		}
		
		if (other.tag == "BLOCK_LEFT")
		{
		}
		
		if (other.tag == "BLOCK_RIGHT") 
		{
		}
	}
	
	public virtual void SetCharacterHelmet ()
	{
		if (ComData.selectedCharacter == null)
		{
			Debug.LogError("Runner - ComData is null");
			return;
		}
		
		if (System.String.IsNullOrEmpty(ComData.selectedCharacter.helmetPath))
		{
			Debug.LogWarning("Character Helmet prefab path is null!!!!");
			return;
		}
		
		// If nothing loads at this path, helmetPrefab becomes null and CreateHelmet does nothing.
		helmetPrefab = (Transform)Resources.Load(DataParser.ToResourcesPath(ComData.selectedCharacter.helmetPath), typeof(Transform));
	}
	
	public virtual void CreateHelmet ()
	{
		if (canHelmetUse)
		{
			if (isUndeadMode && helmetPrefab != null && createdHelmet == null)
			{
				createdHelmet = (Transform)Instantiate(helmetPrefab, Vector3.zero, Quaternion.identity);
				GameObject boneOne = GameObject.Find("Bip001 Head");
				
				// Without the bone, the helmet stays unparented at the world origin.
				if (boneOne != null)
				{
					createdHelmet.parent = boneOne.transform;
					createdHelmet.localPosition = Vector3.zero;
					createdHelmet.localRotation = Quaternion.Euler(270, 90, 0);
					createdHelmet.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				}
			}
		}
	}
	
	public virtual void MoveHelmet ()
	{
		if (createdHelmet != null)
		{
			if (isHelmetMove)
			{
				// Unparenting keeps the helmet's world position, so it stops following the head.
				createdHelmet.parent = null;
				HelmetMove.isMoving = true;
			}
		}
	}
	
	public virtual void DestroyHelmet ()
	{
		isHelmetMove = false;
		
		if (createdHelmet != null)
		{
			Destroy(createdHelmet.gameObject);
			createdHelmet = null;
		}
	}
	
	public virtual void PlaySound (AudioClip sndName, float volume)
	{
		if (sndName != null)
			AudioSource.PlayClipAtPoint(sndName, transform.position, volume);
	}
	
	public virtual void PlaySound (SoundClip sound)
	{
		if (sound != null)
			sound.PlayClipAt(transform.position);
	}
}
