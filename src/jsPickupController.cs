/*
 * On wake, spawns pickups at random spawn points taken from this object's descendants. It does so
 * only when the day mission is complete or no mission applies. Prefabs come from
 * pickupItemPrefabList or, if that is empty, from the children of a group object. SpawnPickup
 * pairs a free spawn point with a prefab index from CreateItemBox, then marks the point taken.
 * CreateItemBox limits items tagged SECRET through the shared ComData.pickupBonusBox.
 */
using System;
using UnityEngine;

[Serializable]
public class jsPickupController : MonoBehaviour
{
	public bool canUsing = true;
	public bool canMission = true;
	public GameObject pickupItemGroup = null;
	public GameObject[] pickupItemPrefabList = null;
	public int numberOfPickupCount = 2;
	public int bonusBoxCreatedPercent = 100;

	private GameObject[] spawnPointList = null;

	private UnityScript.Lang.Array spawnIndexAvailableList = ((UnityScript.Lang.Array)(new object[] {}));
	private int numberOfSpawnPoints = 0;
	private int numberOfPickupItem = 0;

	private bool isDayMissionCompleted = false;
	
	public virtual void Awake ()
	{
		if(!canUsing)
			return;
				
		// With canMission off or no mission info, spawning goes ahead; with a mission not yet
		// complete, Awake stops below.
		if(canMission && ComData.dayMissionInfo != null) {
			if(ComData.dayMissionInfo.isMissionCompleted())
				isDayMissionCompleted = true;
		}
		else
			isDayMissionCompleted = true;

		if(canMission && !isDayMissionCompleted)
			return;

		if(pickupItemGroup == null)
		if(pickupItemPrefabList == null || pickupItemPrefabList.Length == 0)
					pickupItemGroup = GameObject.Find("PickupItemLists");


		spawnPointList = GetChildGameObjects(gameObject);


		if(spawnPointList == null || spawnPointList.Length == 0)
			return;

		numberOfSpawnPoints = spawnPointList.Length;


		// Clamped so each pickup can take its own point; asking for 2 with 1 point spawns 1.
		if(numberOfPickupCount > numberOfSpawnPoints)
			numberOfPickupCount = numberOfSpawnPoints;

		if(pickupItemPrefabList == null || pickupItemPrefabList.Length == 0)
		{
			MakePickupItemList();

			if(pickupItemPrefabList == null || pickupItemPrefabList.Length == 0)
				return;
		}

		numberOfPickupItem = pickupItemPrefabList.Length;

		for(int i = 0; i < numberOfSpawnPoints; i++)
		{			
			spawnIndexAvailableList[i] = true;
		}

		for (int i=0; i<numberOfPickupCount; i++)
		{	
			SpawnPickup();			
		}
	}

	public virtual void  MakePickupItemList ()
	{
		if(pickupItemGroup == null)
			return;

		//init the list
		int lNumberOfPickupItemTypes = pickupItemGroup.transform.childCount;
		pickupItemPrefabList = new GameObject[lNumberOfPickupItemTypes];

		for(int i = 0; i < lNumberOfPickupItemTypes; i++)
		{
			pickupItemPrefabList[i] = pickupItemGroup.transform.GetChild(i).gameObject;
		}
	}

	public virtual void  SpawnPickup ()
	{
		int lRandom = UnityEngine.Random.Range(0, numberOfSpawnPoints);
		int lItemBoxNumber = CreateItemBox();

		// Rerolls until it finds a free index; Random.Range with ints excludes the upper bound, so
		// indices run 0 to numberOfSpawnPoints-1.
		while(object.Equals(spawnIndexAvailableList[lRandom], false))
		{
			lRandom = UnityEngine.Random.Range(0, numberOfSpawnPoints);
		}

		if(spawnPointList[lRandom] == null)
			return;

		Vector3 position = spawnPointList[lRandom].transform.position;

		if((bool)pickupItemPrefabList[lItemBoxNumber])
		{
			GameObject clone = null;
			clone = (GameObject)(Instantiate(pickupItemPrefabList[lItemBoxNumber], position, Quaternion.identity));

			if((bool)clone)
			{
				clone.SetActive(true);
				clone.transform.parent = spawnPointList[lRandom].transform;
				clone.name = lRandom.ToString();

				spawnIndexAvailableList[lRandom] = false;
			}
		}		
	}
		
	// finding the child game objects for unity versions < 3.4
	public virtual GameObject[] GetChildGameObjects ( GameObject obj   )
	{
		Transform[] objTrans = null;
		GameObject[] objs = null;
		int count = 0;

		objTrans = obj.GetComponentsInChildren<Transform>();


		// GetComponentsInChildren includes the object's own transform, which is skipped, hence one
		// slot fewer. Descendants at every depth count, and null is returned when there are none.
		objs = new GameObject[objTrans.Length - 1];
		foreach (Transform ob in objTrans)
			if (ob != obj.transform)
			{
				objs[count] = ob.gameObject;
				count ++;
			}

		if(count == 0)
			objs = null;

		return objs;
	}
		
	// finding the child game objects with a specific tag in unity < 3.4
	public virtual GameObject[] GetChildGameObjects ( GameObject obj, string tag   )
	{
		Transform[] objTrans = null;
		GameObject[] objs = null;
		int count = 0;
		
		objTrans = obj.GetComponentsInChildren<Transform>();
				
		// Slots for descendants failing the tag test stay null at the end: 5 descendants with 2
		// matching give 5 slots, 3 of them null.
		objs = new GameObject[objTrans.Length - 1];
		
		foreach (Transform ob in objTrans)
		{ 
			if(tag == null && ob != obj.transform)
			{
				objs[count] = ob.gameObject;
				count ++;
			}
			else if(ob != obj.transform && ob.tag == tag)
			{
				objs[count] = ob.gameObject;
				count ++;
			}
		}
		
		if(count == 0)
			objs = null;
			
		return objs;
	}
		
	public virtual int CreateItemBox ()
	{
		int lNumber = UnityEngine.Random.Range(0, numberOfPickupItem);
		bool lEnd = true;

		while(lEnd)
		{
			// A SECRET prefab is kept only if the bonus box exists, is not done and the roll
			// passes; otherwise a new index is drawn. Any other prefab, or a null entry, ends the
			// loop.
			if((bool)pickupItemPrefabList[lNumber] && pickupItemPrefabList[lNumber].tag == "SECRET") {
				if(ComData.pickupBonusBox != null) {
					if(ComData.pickupBonusBox.isDone)
						lNumber = UnityEngine.Random.Range(0, numberOfPickupItem);
					else
					{
						int lPercent = UnityEngine.Random.Range(0, 100);

						// The roll is 0 to 99, so 30 percent accepts rolls 70 to 99, and 100
						// always accepts. Accepting marks the bonus box done, so later picks
						// reroll every SECRET prefab.
						if(lPercent >= (100 - bonusBoxCreatedPercent))
						{
							lEnd = false;
							ComData.pickupBonusBox.isDone = true;
						}
						else
							lNumber = UnityEngine.Random.Range(0, numberOfPickupItem);
					}
				}
				else
					lNumber = UnityEngine.Random.Range(0, numberOfPickupItem);
			}
			else
				lEnd = false;
		}

		return lNumber;
	}
}
