/*
 * Groups one theme's road maps. loadMap instantiates an optional start map and every non-null
 * mapInfo entry at one position, leaving the entries inactive and unused for callers to activate.
 * The index-based accessors forward to those entries. It also tallies theme use and flags the
 * theme done at maxThemeUsingCount. getMapLoadCount depends on originMapCount and settings that
 * loadMap may overwrite, so loadMap comes first.
 */
using System;
using UnityEngine;

[Serializable]
public class mapTheme
{
	public bool canLoadItem = true;
	public bool canSpeedUp = true;
	public int themeNumber = 1;
	public int maxThemeUsingCount;
	public bool mapRandom = true;
	public int rollCount = 1;
	public int loadmapCount = 10;
	public GameObject startmap;
	public mapInformation[] mapInfo;

	private GameObject loadedStartMap = null;
	private float startMapSize = 0;
	private int originMapCount = 1;
	private int currentThemeUsingCount;
	private bool isThemeDone;

	public virtual void loadMap ( Vector3 position   )
	{
		originMapCount = mapInfo.Length;
		int i = 0;
		
		// With fewer than 3 maps, random order is off and each map is used once, so 2 maps give a
		// load count of 2.
		if(originMapCount < 3)
		{
			mapRandom = false;
			rollCount = 1;
			loadmapCount = originMapCount;
		}
		
		if(startmap != null)
		{
			loadedStartMap = ((GameObject)(UnityEngine.Object.Instantiate(startmap, position, Quaternion.identity)));
			startMapSize = themeController.GetRoadMapSize(loadedStartMap);
		}
		
		for(i = 0; i < mapInfo.Length; i++)
		{
			if(mapInfo[i] != null)
			{
				mapInfo[i].loadMap(position);
				mapInfo[i].setMapUsed(false);
				mapInfo[i].SetActiveMap(false);
			}
		}
	}

	public virtual int getMapArrayCount ()
	{
		return mapInfo.Length;
	}

	public virtual int getMapLoadCount ()
	{
		if(!mapRandom)
			return (originMapCount * rollCount);
		else
			return loadmapCount;
	}

	/// <summary>
	/// Destroys the start map and each entry's map; loaded items remain until unloadItem is called
	/// for them.
	/// </summary>
	public virtual void unloadMap ()
	{
		if(loadedStartMap != null)
		{
			UnityEngine.Object.Destroy(loadedStartMap);
			loadedStartMap = null;
			startMapSize = 0;
		}
		
		for(int i = 0; i < mapInfo.Length; i++)
		{
			if(mapInfo[i] != null)
				mapInfo[i].unloadMap();
		}
	}

	public virtual void loadItem ( int index, Vector3 position   )
	{
		// Indices past the end and empty entries are ignored here and in the other index-based
		// methods, which then return null, 0 or false.
		if(index >= mapInfo.Length)
			return;
			
		if(mapInfo[index] == null)
			return;
		
		if(canLoadItem)
			mapInfo[index].loadItem(position);
	}

	public virtual void unloadItem ( int index   )
	{
		if(index >= mapInfo.Length)
			return;
			
		if(mapInfo[index] == null)
			return;
		
		mapInfo[index].unloadItem();
	}

	public virtual GameObject getLoadedStartMap ()
	{
		return loadedStartMap;
	}

	public virtual float getStartMapSize ()
	{
		return startMapSize;
	}

	public virtual GameObject getLoadedMap ( int index   )
	{
		if(index >= mapInfo.Length)
			return null;
		
		if(mapInfo[index] != null)
			return mapInfo[index].getLoadedMap();
		else
			return null;
	}

	public virtual float getMapSize ( int index   )
	{
		if(index >= mapInfo.Length)
			return 0;

		if(mapInfo[index] != null)
			return mapInfo[index].getMapSize();
		else
			return 0;
	}

	public virtual int getCurrentThemeUsingCount ()
	{
		return currentThemeUsingCount;
	}

	public virtual void setCurrentThemeUsingCount ( int count   )
	{
		// Adds to the count rather than replacing it, then clamps at the maximum. With max 5 and
		// count 4, adding 3 gives 5 and sets done, which nothing in this class clears.
		currentThemeUsingCount += count;
		
		if(currentThemeUsingCount >= maxThemeUsingCount)
		{
			currentThemeUsingCount = maxThemeUsingCount;
	
			isThemeDone = true;
		}
	}

	public virtual bool getThemeDone ()
	{
		return isThemeDone;
	}

	public virtual bool getMapUsed ( int index   )
	{
		if(index >= mapInfo.Length)
			return false;

		if(mapInfo[index] != null)
			return mapInfo[index].getMapUsed();
		else
			return false;
	}

	public virtual void resetMapused ()
	{
		for(int i = 0; i < mapInfo.Length; i++)
		{
			if(mapInfo[i] != null)
				mapInfo[i].setMapUsed(false);
		}
	}

	public virtual void unloadStartMap ()
	{
		if(loadedStartMap != null)
		{
			UnityEngine.Object.Destroy(loadedStartMap);
			loadedStartMap = null;
			startMapSize = 0;
		}	
	}
}
