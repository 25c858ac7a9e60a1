/*
 * Holds one road map prefab and an optional item prefab, instantiates and destroys them, and
 * records the map's size as measured by themeController.GetRoadMapSize. A used flag is stored for
 * callers. As a plain serializable class, it calls UnityEngine.Object's static Instantiate and
 * Destroy.
 */
using System;
using UnityEngine;

[Serializable]
public class mapInformation
{
	public GameObject map = null;
	public GameObject item = null;

	private GameObject loadedMap = null;
	private GameObject loadedItem = null;
	private float mapSize = 0;
	private bool mapUsed = false;

	public virtual void loadMap ( Vector3 position   )
	{
		if(map != null)
		{
			loadedMap = ((GameObject)(UnityEngine.Object.Instantiate(map, position, Quaternion.identity)));
			mapSize = themeController.GetRoadMapSize(loadedMap);
		}
	}

	public virtual void unloadMap ()
	{
		if(loadedMap != null)
		{
			UnityEngine.Object.Destroy(loadedMap);
			loadedMap = null;
			// The size is cleared together with the reference, so getMapSize reads 0 after
			// unloading.
			mapSize = 0;
		}
	}

	public virtual void loadItem ( Vector3 position   )
	{
		if(item != null)
			loadedItem = ((GameObject)(UnityEngine.Object.Instantiate(item, position, Quaternion.identity)));
	}

	public virtual void unloadItem ()
	{
		if(loadedItem != null)
		{
			UnityEngine.Object.Destroy(loadedItem);
			loadedItem = null;
		}
	}

	public virtual GameObject getLoadedMap ()
	{
		return loadedMap;
	}

	public virtual GameObject getLoadedItem ()
	{
		return loadedItem;
	}

	public virtual float getMapSize ()
	{
		return mapSize;
	}

	public virtual bool getMapUsed ()
	{
		return mapUsed;
	}

	public virtual void setMapUsed ( bool isUsed   )
	{
		mapUsed = isUsed;
	}

	public virtual void SetActiveMap ( bool isActive   )
	{
		if(loadedMap != null)
			loadedMap.SetActive(isActive);
	}

	public virtual void SetActiveItem ( bool isActive   )
	{
		if(loadedItem != null)
			loadedItem.SetActive(isActive);
	}
}
