/*
 * Builds burst-mode courses for every theme at startup and then shows one theme at a time. LoadMap
 * lays each theme's start map and maps end to end along z, recording where each theme starts and
 * how long it is, and loads everything hidden. SelectTheme then switches one theme on, and the
 * later getters read that selection for transforms, sizes and offsets. The static isMapLoadDone is
 * cleared in Awake and set once loading finishes.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class BurstThemeController : MonoBehaviour
{
    /// <summary>
    /// When set, Start returns before allocating the offset arrays or loading anything.
    /// </summary>
    public bool canTestMode = false;
	public bool themeRandom = true;
	public mapTheme[] themes;
	
	public float burstStartOffset = 1000f;
	/// <summary>
	/// Z offset where each theme's course begins, and below its z length, both filled by LoadMap.
	/// </summary>
	private float[] themeOffset;
	private float[] themeMapLength;
	/// <summary>
	/// Running z position for the next spawned piece; it keeps advancing across all themes rather
	/// than restarting per theme.
	/// </summary>
	private float burstOffset = 0;
	private int selectedThemeIndex;
	private int currentThemeIndex;
	private bool isStart = true;
	[NonSerialized]
	public static bool isMapLoadDone = false;
	private Transform playerTransform;
	

				
	public virtual void Awake()
	{
		isMapLoadDone = false;
	}
	// Use this for initialization
	public virtual void Start ()
	{
		if(canTestMode) return;
		GameObject obj = GameObject.FindWithTag("Player");
		if (obj != null)
			playerTransform = obj.transform;
					
		themeOffset = new float[themes.Length];
		themeMapLength = new float[themes.Length];
		burstOffset = 0;
		// Burst courses sit burstStartOffset above the player on y, starting at z 0 because
		// burstOffset was just reset.
		LoadMap(new Vector3(playerTransform.position.x, playerTransform.position.y + burstStartOffset, playerTransform.position.z));
	}

	public virtual void LoadMap(Vector3 position)
	{
		for (int i = 0; i < themes.Length; ++i)
		{

			themeOffset[i] = burstOffset;
			LoadBurstMap(i, position);
			// Example: a start map of size 50 and two maps of size 100 give theme 0 offset 0 and
			// length 250, so theme 1 starts at 250.
			themeMapLength[i] = burstOffset - themeOffset[i];
		}
		// Loading leaves theme 0 selected, which the random branch of SelectTheme then avoids on
		// its first pick.
		selectedThemeIndex = 0;
		isMapLoadDone = true;
	}


	public virtual void SelectTheme()
	{
		int selectIndex = -1;
	    // With a single theme there is nothing to alternate, and the random retry loop below could
	    // never exit.
	    if(themes.Length <= 1)
            selectIndex = 0;
		else if(themeRandom)
		{
			while(true)
			{
				selectIndex = UnityEngine.Random.Range(0, themes.Length);
				// Rerolls until the pick differs from the previous selection, so the same theme
				// never shows twice in a row.
				if(selectIndex != selectedThemeIndex)
					break;
				
			}
		}
		else if(isStart)
		{
			selectIndex = 0;
			isStart = false;
		}
		else
		{
			// Sequential mode cycles; with three themes the order is 0, 1, 2, 0.
			selectIndex = selectedThemeIndex + 1;
			if(selectIndex >= themes.Length)
				selectIndex = 0;
		}
		
		selectedThemeIndex = selectIndex;
		
		// Nothing here hides the previously selected theme's maps.
		SetActiveTheme(selectIndex, true);
	}
	
	public virtual Transform[] GetMapTransform(int themeIndex, int mapIndex)
	{
		Transform[] trans = new Transform[0];
		GameObject obj = null;
		Transform[] child = null;
		obj = themes[themeIndex].mapInfo[mapIndex].getLoadedMap();
		if(obj != null)
		{
			// GetComponentsInChildren includes the root's own Transform, and map transforms come
			// before item transforms in the result.
			child = obj.GetComponentsInChildren<Transform>();
			if(child != null)
				trans = (Transform[])RuntimeServices.AddArrays(typeof(Transform), trans, child);
		}
		obj = null;
		child = null;
		obj = themes[themeIndex].mapInfo[mapIndex].getLoadedItem();
		if(obj != null)
		{
			child = obj.GetComponentsInChildren<Transform>();
			if(child != null)
				trans = (Transform[])RuntimeServices.AddArrays(typeof(Transform), trans, child);
		}
		
		if(RuntimeServices.op_Equality(trans, null)) trans = new Transform[0];
		return trans;
		
	}
	
	public virtual void LoadBurstMap(int index, Vector3 position)
	{
		Vector3 spawnPos = new Vector3(position.x, position.y, burstOffset);
		GameObject prefab = themes[index].startmap;
		if(prefab != null)
		{
			GameObject goInstance = (GameObject)Instantiate(prefab, spawnPos, Quaternion.identity);	
			// Only an instantiated start map advances the offset.
			burstOffset += themes[index].getStartMapSize();
		}
		
		int cnt = themes[index].getMapArrayCount();
		for(int i = 0; i < cnt ; ++i)
		{
			// Null map entries are skipped and add no length.
			if(!RuntimeServices.EqualityOperator(themes[index].mapInfo[i], null))	
			{
				spawnPos = new Vector3(position.x, position.y, burstOffset);				
				themes[index].mapInfo[i].loadMap(spawnPos);
				themes[index].loadItem(i, spawnPos);
				burstOffset += themes[index].getMapSize(i);
				// Each piece is hidden right after loading; SelectTheme or SetActiveTheme shows it
				// later.
				themes[index].mapInfo[i].SetActiveMap(false);
				themes[index].mapInfo[i].SetActiveItem(false);
			}
		}
	}
	
	public virtual void SetActiveItem(int themeIndex, int mapIndex, bool isActive)
	{
		GameObject item = themes[themeIndex].mapInfo[mapIndex].getLoadedItem();
		if(item != null)
			item.SetActive(isActive);
	}
	
	public virtual void SetActiveMap(int themeIndex, int mapIndex, bool isActive)
	{
		GameObject map = themes[themeIndex].getLoadedMap(mapIndex);
		if(map != null)
			map.SetActive(isActive);
	}
	
	public virtual void SetActiveTheme(int index, bool isActive)
	{
		int cnt = themes[index].getMapArrayCount();
		for(int i = 0; i < cnt ; ++i)
		{
			if(!RuntimeServices.EqualityOperator(themes[index].mapInfo[i], null))
			{
				themes[index].mapInfo[i].SetActiveMap(isActive);
				themes[index].mapInfo[i].SetActiveItem(isActive);
			}
		}
	}
		
	/// <summary>
	/// Same as the indexed overload but for the theme chosen by the last SelectTheme, or theme 0
	/// after LoadMap.
	/// </summary>
	public virtual void SetActiveTheme(bool isActive)
	{
		int cnt = themes[selectedThemeIndex].getMapArrayCount();
		for(int i = 0; i < cnt ; ++i)
		{
			if(!RuntimeServices.EqualityOperator(themes[selectedThemeIndex].mapInfo[i], null))
			{
				themes[selectedThemeIndex].mapInfo[i].SetActiveMap(isActive);
				themes[selectedThemeIndex].mapInfo[i].SetActiveItem(isActive);
			}
		}
	}
	
		
	/// <summary>
	/// Same result as GetMapTransform, for the selected theme.
	/// </summary>
	public virtual Transform[] GetBurstTransform(int mapIndex)
	{
		Transform[] trans = new Transform[0];
		GameObject obj = null;
		Transform[] child = null;
		obj = themes[selectedThemeIndex].mapInfo[mapIndex].getLoadedMap();
		if(obj != null)
		{
			child = obj.GetComponentsInChildren<Transform>();
			if(child != null)
				trans = (Transform[])RuntimeServices.AddArrays(typeof(Transform), trans, child);
		}
		obj = null;
		child = null;
		obj = themes[selectedThemeIndex].mapInfo[mapIndex].getLoadedItem();
		if(obj != null)
		{
			child = obj.GetComponentsInChildren<Transform>();
			if(child != null)
				trans = (Transform[])RuntimeServices.AddArrays(typeof(Transform), trans, child);
		}
		
		if(RuntimeServices.op_Equality(trans, null)) trans = new Transform[0];
		return trans;
	}
	
	/// <summary>
	/// Collects the transforms of every non-null map and item of the selected theme; the start map
	/// is not included.
	/// </summary>
	public virtual Transform[] GetBurstTransform()
	{
		Transform[] trans = new Transform[0];
		GameObject obj = null;
		Transform[] child = null;
		
		int cnt = themes[selectedThemeIndex].getMapArrayCount();
		
		for(int i = 0; i < cnt ; ++i)
		{
			if(RuntimeServices.EqualityOperator(themes[selectedThemeIndex].mapInfo[i], null))
				continue;
		obj = themes[selectedThemeIndex].mapInfo[i].getLoadedMap();
		if(obj != null)
			{
				child = obj.GetComponentsInChildren<Transform>();
				if(child != null)
					trans = (Transform[])RuntimeServices.AddArrays(typeof(Transform), trans, child);
			}
			obj = null;
			child = null;
		obj = themes[selectedThemeIndex].mapInfo[i].getLoadedItem();
			if(obj != null)
			{
				child = obj.GetComponentsInChildren<Transform>();
				if(child != null)
					trans = (Transform[])RuntimeServices.AddArrays(typeof(Transform), trans, child);
			}
		}
		
		if(RuntimeServices.op_Equality(trans, null)) trans = new Transform[0];
		return trans;
	}
	
	/// <summary>
	/// Recomputed on each call: the start map counts only if it was loaded, plus every non-null
	/// map's size.
	/// </summary>
	public virtual float GetBurstMapSize()
	{
		float len = 0f;
		GameObject startMap = themes[selectedThemeIndex].getLoadedStartMap();
		if(startMap != null)
			len = themes[selectedThemeIndex].getStartMapSize();
		
		int cnt = themes[selectedThemeIndex].getMapArrayCount();
		for(int i = 0; i < cnt ; ++i)
		{
			if(!RuntimeServices.EqualityOperator(themes[selectedThemeIndex].mapInfo[i], null))
				len += themes[selectedThemeIndex].getMapSize(i);
		}
					
		return len;
	}
	
	/// <summary>
	/// Returns the length stored by LoadMap rather than recomputing it as GetBurstMapSize does.
	/// </summary>
	public virtual float GetThemeMapSize()
	{
		return themeMapLength[selectedThemeIndex];
	}
	
	public virtual float GetThemeMapStartOffset()
	{
		return themeOffset[selectedThemeIndex];
	}
}
