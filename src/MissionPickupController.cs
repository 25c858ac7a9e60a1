/*
 * Places delivery-mission pickups at random child spawn points when the object wakes, unless the
 * mission is already complete. Awake picks the delivery type from the current mission data, or
 * PIZZA when there is none. It then collects every descendant as a spawn point, builds the prefab
 * list from a named group if none was assigned, and calls SpawnPickup once per requested pickup. A
 * parallel list of flags tracks which spawn points are used, so each pickup lands on a different
 * point.
 */
using UnityEngine;
using System.Collections;

// 미션 랜덤 스폰 컨트롤러

[System.Serializable]
public class MissionPickupController : MonoBehaviour 
{	
	public bool canUsing = true;
	private GameObject[] spawnPointList;
	public  GameObject  pickupMissionGroup;
	public  GameObject[] pickupMissionPrefabList;
	/// <summary>
	/// Holds one boolean per spawn point, in the same order as spawnPointList; false marks a point
	/// that already has a pickup.
	/// </summary>
	private ArrayList 	 spawnIndexAvailableList = new ArrayList();
	/// <summary>
	/// Capped in Awake at the number of spawn points; asking for 5 with 3 points spawns 3.
	/// </summary>
	public 	int numberOfPickupCount = 1;
	private int numberOfSpawnPoints;
	private int numberOfPickupItem;
	/// <summary>
	/// Its enum value minus one is used as the index into pickupMissionPrefabList.
	/// </summary>
	private DeliveryType deliveryMissionType = DeliveryType.NONE;
	
	public virtual void Awake()
	{
		if(!canUsing)
			return;
		
		// 미션을 완료하였으면 중지
		if(ComData.deliveryMissionInfo != null)
		{
			if(ComData.deliveryMissionInfo.GetMissionComplete())
				return;
				
			// 어떤 종류의 타입을 체크해야하는지 판단
			deliveryMissionType	= ComData.deliveryMissionInfo.currentMissionItem.deliveryType;
		}
		else
		{
			// 데이터 정보가 없으면 기본 1종류만 체크
			deliveryMissionType = DeliveryType.PIZZA; 
		}	
		
		// 미션 리스트 추출
		if(pickupMissionGroup == null)
		{
			// The group is searched for by name only when both the group and the prefab list are
			// unassigned.
			if(pickupMissionPrefabList == null || pickupMissionPrefabList.Length == 0)
				pickupMissionGroup = GameObject.Find("PickupMissionLists");
		}
		
		// 스폰위치 리스트 조사
		spawnPointList = GetChildGameObjects(gameObject);
		if(spawnPointList == null || spawnPointList.Length == 0)
			return;
			
		numberOfSpawnPoints = spawnPointList.Length;		
		if(numberOfPickupCount > numberOfSpawnPoints)
			numberOfPickupCount = numberOfSpawnPoints;
		
		// 프리팹 리스트 추출
		if(pickupMissionPrefabList == null || pickupMissionPrefabList.Length == 0)
		{
			// 외부에서 리스트 지정을 안해준경우
			MakePickupItemList();
			
			// Awake stops here, before any spawning, when the group could not be found or has no
			// children.
			if(pickupMissionPrefabList == null || pickupMissionPrefabList.Length == 0)
				return;
		}	
		numberOfPickupItem = pickupMissionPrefabList.Length;
		
		// 스폰 인덱스 초기화
		for(int i=0; i<numberOfSpawnPoints; i++)
		{
			// Every spawn point starts out free.
			spawnIndexAvailableList.Add(true);
		}
		
		// 스폰 포인트 위치에 미션 스폰
		for(int i=0; i<numberOfPickupCount; i++)
		{
			SpawnPickup();
		}
	}
	
	/// <summary>
	/// Turns each direct child of the group into one prefab entry, in transform order, so child
	/// position decides which delivery type it serves.
	/// </summary>
	public virtual void MakePickupItemList()
	{
		if(pickupMissionGroup == null)
			return;
		
		int childCount = pickupMissionGroup.transform.childCount;
		pickupMissionPrefabList = new GameObject[childCount];
		
	   for(int i=0; i<childCount; i++)
	   {
	      GameObject child = pickupMissionGroup.transform.GetChild(i).gameObject;
	      if(child != null)
	      	pickupMissionPrefabList[i] = child;
	   }
	}
	
	public virtual void SpawnPickup ()
    {
    	// Keeps drawing random indices until it hits a free point; the integer overload of
    	// Random.Range excludes its upper bound.
    	int spawnIndex = Random.Range(0, numberOfSpawnPoints);
    	// For example, a delivery type whose enum value is 1 selects the first prefab.
    	int missionTypeIndex = (int)deliveryMissionType - 1;
    	
    	while(Equals(spawnIndexAvailableList[spawnIndex], false))
    	{
    		spawnIndex = Random.Range(0, numberOfSpawnPoints);
    	}
    	
    	if(spawnPointList[spawnIndex] == null)
    		return;
    	
    	Vector3 spawnPosition = spawnPointList[spawnIndex].transform.position;
    	
    	if(pickupMissionPrefabList[missionTypeIndex])
    	{
	        GameObject clone = (GameObject)Instantiate(pickupMissionPrefabList[missionTypeIndex], spawnPosition, Quaternion.identity);
	        if(clone)
	        {
	        	// The prefab entries are children of a scene group, so the copy is switched on
	        	// explicitly.
	        	clone.SetActive(true);
	        	clone.transform.parent = spawnPointList[spawnIndex].transform;	        	
	         	// The clone is named after its spawn index, and the point is marked used only once
	         	// a clone really exists.
	         	clone.name = spawnIndex.ToString();
	         	spawnIndexAvailableList[spawnIndex] = false;
	        }
        }
    }
		
	/// <summary>
	/// Returns the active descendants of obj, excluding obj itself, or null when it has none.
	/// Unity's GetComponentsInChildren also returns the root's own Transform, so one slot fewer is
	/// allocated.
	/// </summary>
	public virtual GameObject[] GetChildGameObjects (GameObject obj)
	{
	  Transform[]  aTransform= null;
	  GameObject[] aObject= null;
	  int nChildCount= 0;
	
	  aTransform= obj.GetComponentsInChildren<Transform>();
	  aObject= new GameObject[aTransform.Length -1];
	 
	  foreach(Transform tr in aTransform)
	  {
	    if(tr!=obj.transform)
	    {
	      aObject[nChildCount]= tr.gameObject;
	      nChildCount++;
	    }
	  }
	
	  if(nChildCount==0)
	    aObject= null;
	 
	  return aObject;
	}
	
	/// <summary>
	/// Same as the overload above, but keeps only descendants whose tag equals the one given.
	/// </summary>
	public virtual GameObject[] GetChildGameObjects (GameObject obj, string tag)
	{
	  Transform[]  aTransform= null;
	  GameObject[] aObject= null;
	  int nChildCount= 0;
	
	  aTransform= obj.GetComponentsInChildren<Transform>();
	  aObject= new GameObject[aTransform.Length -1];

	  foreach(Transform tr in aTransform)
	  {
	    // The root is skipped here, so at most Length - 1 entries are stored in the
	    // array.
	    if(tr!=obj.transform && tr.tag ==tag)
	    {
	      aObject[nChildCount]= tr.gameObject;
	      nChildCount++;
	    }
	  }
	
	  // Null rather than an empty array signals that nothing matched.
	  if(nChildCount==0)
	    aObject= null;
	 
	  return aObject;
	}
	
	/// <summary>
	/// Finds the prefab whose name ends in the given digit: a prefab named "Mission2" matches
	/// itemIndex 2. Only the last character is read, so only 0 to 9 can match, and the method
	/// returns 0 when nothing matches.
	/// </summary>
	public virtual int GetMissionObjectIndex(int itemIndex)
	{
	   int numberOfObjecgt = pickupMissionPrefabList.Length;
	   int returnIndex = 0;
	   
	   for(int i=0; i<numberOfObjecgt; i++)
	   {
	   	 GameObject missionObject = pickupMissionPrefabList[i];
	   
	     if(!missionObject)
	     	continue;
	     
	     string leafName = missionObject.name;
	     string itemNumber = leafName.Substring(leafName.Length-1);
	      
  	     if(itemIndex == int.Parse(itemNumber))
  	     {  	     	
  	     	returnIndex = i;
  	     	break;
  	     }
	   }
	   
	   return returnIndex;
	}
	
}
