/*
 * Places one day-mission pickup character at a random spawn point under this object, then swaps or
 * removes it as mission progress changes. Awake reads progress from ComData.dayMissionInfo and
 * collects every descendant of this object as a spawn point. If no prefabs were assigned, it
 * builds the prefab list from the children of an item group. It then marks every spawn point free
 * and calls SpawnPickup, where the current mission slot picks a prefab through the today mission
 * item's fontType fields. ChangeDayMission and DayCharacerDestroy act on the single instance
 * tracked in createdDayChar.
 */
using System;
using UnityEngine;

[Serializable]
public class PickupDayMissionController : MonoBehaviour
{
	public bool canUsing = true;

	public GameObject pickupItemGroup;

	public GameObject[] pickupItemPrefabList;

	public int numberOfPickupCount = 1;

	private GameObject[] spawnPointList;

	/// <summary>
	/// Keyed by spawn point index: true means free, false means a character was placed there. Awake
	/// fills it before SpawnPickup reads it.
	/// </summary>
	private UnityScript.Lang.Array spawnIndexAvailableList = new UnityScript.Lang.Array();

	private int numberOfSpawnPoints;

	private int numberOfPickupItem;

	private bool isDayMissionCompleted;

	/// <summary>
	/// Mission slot from 0 to 5 whose fontType picks the prefab. ChangeDayMission only moves it
	/// forward.
	/// </summary>
	private int dayMissionIndex;

	private int spawnPointIndex;

	private GameObject createdDayChar;

	/// <summary>
	/// Set once ChangeDayCharacter has placed a replacement. After that, ChangeDayMission no longer
	/// destroys or replaces the character.
	/// </summary>
	private bool isChangeDayChar;

	
	public virtual void Awake()
	{
		if (!canUsing)
		{
			return;
		}
		if (ComData.dayMissionInfo != null)
		{
			if (ComData.dayMissionInfo.isMissionCompleted() == true)
			{
				isDayMissionCompleted = true;
			}
			else
			{
				dayMissionIndex = ComData.dayMissionInfo.getMissionCompleteIndex();
			}
		}
		if (isDayMissionCompleted)
		{
			return;
		}
		// The named scene object is only searched for when neither an item group nor prefabs were
		// set in the inspector.
		if (pickupItemGroup == null && (pickupItemPrefabList == null || pickupItemPrefabList.Length == 0))
		{
			pickupItemGroup = GameObject.Find("DayMissionItemLists");
		}
		// Every descendant counts as a spawn point, not only direct children.
		spawnPointList = GetChildGameObjects(gameObject);
		if (spawnPointList == null || spawnPointList.Length == 0)
		{
			return;
		}
		numberOfSpawnPoints = spawnPointList.Length;
		if (numberOfPickupCount > numberOfSpawnPoints)
		{
			numberOfPickupCount = numberOfSpawnPoints;
		}
		if (pickupItemPrefabList == null || pickupItemPrefabList.Length == 0)
		{
			MakePickupItemList();
			// With no group found, or an empty group, there is nothing to spawn, so setup stops
			// before the availability list is filled.
			if (pickupItemPrefabList == null || pickupItemPrefabList.Length == 0)
			{
				return;
			}
		}
		numberOfPickupItem = pickupItemPrefabList.Length;
		for (int i = 0; i < numberOfSpawnPoints; i++)
		{
			spawnIndexAvailableList[i] = true;
		}
		SpawnPickup();
	}

	public virtual void MakePickupItemList()
	{
		if (pickupItemGroup == null)
		{
			return;
		}
		int childCount = pickupItemGroup.transform.childCount;
		pickupItemPrefabList = new GameObject[childCount];
		for (int i = 0; i < childCount; i++)
		{
            pickupItemPrefabList[i] = pickupItemGroup.transform.GetChild(i).gameObject;
		}
	}

	public virtual void SpawnPickup()
	{
		spawnPointIndex = UnityEngine.Random.Range(0, numberOfSpawnPoints);
		int dayMissionCharacterIndex = GetDayMissionCharacterIndex(dayMissionIndex);
		// A result below zero means no prefab is set for this slot: fontType is 0, mission data is
		// missing, or the slot is outside 0 to 5.
		if (dayMissionCharacterIndex < 0)
		{
			return;
		}
		// Keeps redrawing until the draw lands on a spawn point not yet used.
		while (object.Equals(spawnIndexAvailableList[spawnPointIndex], false))
		{
			spawnPointIndex = UnityEngine.Random.Range(0, numberOfSpawnPoints);
		}
		if (spawnPointList[spawnPointIndex] == null)
		{
			return;
		}
		Vector3 position = spawnPointList[spawnPointIndex].transform.position;
		if (pickupItemPrefabList[dayMissionCharacterIndex])
		{
			createdDayChar =  (GameObject)(UnityEngine.Object.Instantiate(pickupItemPrefabList[dayMissionCharacterIndex], position, Quaternion.identity));
			if (createdDayChar)
			{
				createdDayChar.SetActive(true);
				// Parenting under the spawn point keeps the instance below this object, so
				// SendMessageUpwards from the instance reaches DayCharacerDestroy.
				createdDayChar.transform.parent = spawnPointList[spawnPointIndex].transform;
				createdDayChar.name = (spawnPointIndex).ToString();
				spawnIndexAvailableList[spawnPointIndex] = false;
			}
		}
	}

	/// <summary>
	/// Places the prefab at the given index directly, without the fontType lookup, at the spawn
	/// point chosen by the last SpawnPickup. That point is already marked used, so the availability
	/// list is not touched.
	/// </summary>
	public virtual void ChangeDayCharacter(int index)
	{
		if (spawnPointList[spawnPointIndex] == null)
		{
			return;
		}
		Vector3 position = spawnPointList[spawnPointIndex].transform.position;
		if (pickupItemPrefabList[index])
		{
			createdDayChar =  (GameObject)(UnityEngine.Object.Instantiate(pickupItemPrefabList[index], position, Quaternion.identity));
			if (createdDayChar)
			{
				createdDayChar.SetActive(true);
				createdDayChar.transform.parent = spawnPointList[spawnPointIndex].transform;
				createdDayChar.name = (spawnPointIndex).ToString(); 
				isChangeDayChar = true;
			}
		}
	}
	
	public virtual GameObject[] GetChildGameObjects(GameObject obj)  //get all Gameobjects in spawn's child GameObjects
	{
		Transform[] componentsInChildren = null;
		GameObject[] children = null;
		int count = 0;
		componentsInChildren = obj.GetComponentsInChildren<Transform>();
		// GetComponentsInChildren includes obj's own Transform, hence one slot fewer. With no
		// descendants the count stays zero and null is returned.
		children = new GameObject[componentsInChildren.Length - 1];
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Transform child = componentsInChildren[i];
			if (child != obj.transform)
			{
				children[count] = child.gameObject;
				count++;
			}
		}
		if (count == 0)
		{
			children = null;
		}
		return children;
	}
	
	public virtual GameObject[] GetChildGameObjects(GameObject obj, string tag)   //get GameObject with tag in gameObject obj
	{
		Transform[] componentsInChildren = null;
		GameObject[] children = null;
		int count = 0;
		componentsInChildren = obj.GetComponentsInChildren<Transform>();
		// Sized for all descendants, so when a tag filters some out, the unused trailing slots
		// stay null.
		children = new GameObject[componentsInChildren.Length - 1];
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Transform child = componentsInChildren[i];
			if (tag == null && child != obj.transform)
			{
				children[count] = child.gameObject;
				count++;
			}
			else if (child != obj.transform && child.tag == tag)
			{
				children[count] = child.gameObject;
				count++;
			}
		}
		if (count == 0)
		{
			children = null;
		}
		return children;
	}

	public virtual bool IsChangeDayMissionItem()
	{
		bool result = false;
		GameObject gameObject = GameObject.FindWithTag("Player");
		if (gameObject != null)
		{
			Vector3 position = gameObject.transform.position;
			Vector3 position2 = createdDayChar.transform.position;
			float distance = Vector3.Distance(position, position2);
			// True only when the character is more than 30 units away and ahead of the player on
			// z. For example, a player at (0,0,0) and a character at (0,0,40) gives 40 > 30 and 40
			// > 0.
			if (distance > 30f && position2.z > position.z)
			{
				result = true;
			}
		}
		return result;
	}

	public virtual int GetDayMissionCharacterIndex(int index)
	{
		int fontType = 0;
		if (ComData.dayMissionInfo != null)
		{
			if (ComData.dayMissionInfo.todayMissionItem != null)
			{
				switch (index)
				{
				case 0 :
					fontType = ComData.dayMissionInfo.todayMissionItem.fontType1;
					break;
				case 1 :
					fontType = ComData.dayMissionInfo.todayMissionItem.fontType2;
					break;
				case 2 :
					fontType = ComData.dayMissionInfo.todayMissionItem.fontType3;
					break;
				case 3 :
					fontType = ComData.dayMissionInfo.todayMissionItem.fontType4;
					break;
				case 4 :
					fontType = ComData.dayMissionInfo.todayMissionItem.fontType5;
					break;
				case 5 :
					fontType = ComData.dayMissionInfo.todayMissionItem.fontType6;
					break;
				default :
					break;
				}
			}
		}
		// fontType values are 1-based prefab numbers, so fontType 4 gives prefab index 3 and an
		// unset 0 gives -1.
		return fontType - 1;
	}

	public virtual void CreateDayMission(int index)
	{
		dayMissionIndex = index;
		SpawnPickup();
	}

	public virtual void ChangeDayMission(int index)
	{
		if (isDayMissionCompleted == true)
		{
			return;
		}
		int completeIndex = default(int);
		if (ComData.dayMissionInfo != null)
		{
			completeIndex = ComData.dayMissionInfo.getMissionCompleteIndex();
		}
		// Acts only when recorded progress is ahead of the slot in use. For example, slot 1 with a
		// complete index of 2 advances to slot 2.
		if (dayMissionIndex != completeIndex && dayMissionIndex < completeIndex)
		{
			dayMissionIndex = completeIndex;
			// The slot still advances when the character was already collected, but no replacement
			// is placed then.
			if (createdDayChar != null && !isChangeDayChar)
			{
				UnityEngine.Object.Destroy(createdDayChar);
				createdDayChar = null;
				if (ComData.dayMissionInfo.isMissionCompleted() == true)
				{
					isDayMissionCompleted = true;
					return;
				}
				ChangeDayCharacter(index);
			}
		}
	}

	public virtual void DestroyDayMissionCharacter()
	{
		if (createdDayChar != null)
		{
			UnityEngine.Object.Destroy(createdDayChar);
			createdDayChar = null;
		}
	}

	public virtual void DayCharacerDestroy(GameObject target)
	{
		if (target == createdDayChar)
		{
			UnityEngine.Object.Destroy(createdDayChar);
			createdDayChar = null;
		}
	}

	public virtual void Main()
	{
	}
}
