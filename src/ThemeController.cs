using UnityEngine;
using System.Linq;

[System.Serializable]
public class themeController : MonoBehaviour
{
	public bool m_CanTestMode = false;
	// 맵이 생성되는 z 좌표
	public float loadingMapPosition = 100;
	// 맵이 소멸하는 z 좌표 (새로운개수 - 현재개수를 의미한다.)
	public float destroyMapPosition = 20;

	public bool themeRandom = true;
	// 생성된 테마 속도 증가
	public bool canThemaSpeedUp = true;
	public float themaSpeedUpCount = 2.0f;

	// 테마 배열을 선언한다.
	public mapTheme[] themes;
	private int themeMapLoadCount = 10;

	private Transform playerTransform;		// 플레이어의 위치정보

	private float newOffset;		// 새롭게 생성될 Offset의 시작 z좌표
	private float oldOffset;		// 이전 Offset의 시작 z 좌표

	private int selectedTheme;	// 선택된 테마의 Index 정보

	private int currentMapCount;	// 현재 맵의 카운트 정보

	private Vector3 startVector;	// 맵이 적용될 vector 좌표

	private float offset;			// offset

	private int oldIndex = -1;			// 이전 맵 인덱스 정보
	private int newIndex = -1;			// 로드된 맵 인덱스 정보
	//-----------------------------------------------
	// 파괴될 맵 정보
	private mapInformation oldMapInfo;
	// 로드된 맵 정보
	private mapInformation newMapInfo;
	private bool isStart = true;
	//-----------------------------------------------
	public void Start()
	{

		GameObject platerObj = GameObject.FindWithTag("Player");

		if(platerObj != null)
			playerTransform = platerObj.transform;

		if(m_CanTestMode)
		{
			return;
		}


		// The first segment is laid at the player's z minus 1000, so nothing sits at the player's
		// spot before the first theme is selected.
		loadMap(new Vector3(playerTransform.position.x, playerTransform.position.y, playerTransform.position.z-1000));

		// newOffset is the z where the next segment will start. oldOffset at 0 makes the first
		// load check measure from the track origin.
		newOffset = selectTheme();
		oldOffset = 0;

		// Load and unload are checked once a second, starting after 2 seconds, instead of every
		// frame.
		InvokeRepeating("DoCheckLoad",2,1);
	}

	public void DoCheckLoad()
	{
		//DoCheckLoad()을 끔으로서 플레이어가 죽어도 테마가 계속 바뀌는걸 막아준다
		if(m_CanTestMode || BurstPowerControl.canBurstPower)
			return;

		float offset = playerTransform.position.z;

		// 맵을 삭제해야 하는 위치보다 플레이어가 앞서 있는지 검사
		if(offset > (oldOffset + destroyMapPosition)){
			destroyOldItem();
		}

		// 맵을 로드해야하는 위치보다 플레이어가 앞서 있는지 검사

		if(offset > (oldOffset + loadingMapPosition)){
			oldOffset = newOffset;

			// 현재 테마에서 생성될 맵 개수와 테마에서 생성될 개수의 비교
			if(themeMapLoadCount <= currentMapCount)
			{
				// 새로운 테마를 선택한다.
				newOffset = selectTheme();

				// 생성된 테마 속도 증가
				if(themes[selectedTheme].canSpeedUp)
					SetGameSpeedUp(themaSpeedUpCount);
			}
			else
			{
				// 새로운 map을 생성한다.
				newOffset = selectMap(false);
			}
		}

	}

	/// <summary>
	/// Returns the summed z extent of every child tagged ROAD that has a renderer. It is 0 when
	/// there are none.
	/// </summary>
	public static float GetRoadMapSize(GameObject obj)
	{
		Transform[] childs = obj.GetComponentsInChildren<Transform>();
		float targetSize = 0;

		foreach (Transform child in childs){
		   	if (child.CompareTag("ROAD"))
		   	{
				if(child.renderer)
				{
					targetSize += child.renderer.bounds.size.z;
				}
			}
		}
	   	return targetSize;
	}


	public int getCurrentThemeMapCount()
	{
		return currentMapCount;
	}

	public void loadMap(Vector3 position)
	{
		for(int i=0; i<themes.Length; i++)
		{
			themes[i].loadMap(position);
		}

		// Segments are placed at absolute z positions counted from 0. Only x and y come from the
		// given position.
		startVector = new Vector3(position.x,position.y,0);
		offset = 0;
		selectedTheme = 0;

		// The quota is only restored to 10 when it is zero or negative.
		if(themeMapLoadCount <= 0)
			themeMapLoadCount = 10;
	}


	/// <summary>
	/// Picks the next theme, places its start segment and one segment, and returns the z where the
	/// next segment goes.
	/// </summary>
	public float selectTheme()
	{
		int randomNumeber = 0;

		if(themes.Length <= 1)
		{
			randomNumeber = 0;
		}
		else
		{
			if(themeRandom == true)
			{
				// This loop only ends once it finds a theme other than the current one that is not
				// done. If every other theme is done, it never returns.
				while(true)
				{
					randomNumeber = Random.Range(0,themes.Length);
					if(randomNumeber != selectedTheme && themes[randomNumeber].getThemeDone() != true)
					{
						break;
					}
				}
			}
			else
			{

				if(isStart == true)
				{
					randomNumeber = 0;
					isStart = false;
				}
				else
				{
					randomNumeber = selectedTheme + 1;
					if(randomNumeber >= themes.Length)
						randomNumeber = 0;

					// In sequential mode the search skips done themes. If all themes are done, the
					// loop never ends.
					while(themes[randomNumeber].getThemeDone() == true)
					{
						randomNumeber++;
						if(randomNumeber >= themes.Length)
							randomNumeber = 0;
					}
				}
			}
		}

		themeMapLoadCount = themes[randomNumeber].getMapLoadCount();

		// 만약 themeMapLoadCount를 입력하지 않았다면 , 현재 테마의 Map배열의 개수로 강제로  themeLoadCount값을 변경해준다.
		if(themeMapLoadCount <= 0)
			themeMapLoadCount = themes[randomNumeber].getMapArrayCount();

		currentMapCount = 0;

		// Index history is cleared only when the theme changes. This keeps repeat checks from
		// comparing indices across different themes.
		if(selectedTheme != randomNumeber)
		{
			oldIndex = -1;
			newIndex = -1;

		}

		// 선택된 테마의 Index정보 갱신
		selectedTheme = randomNumeber;

		// 로드된 StartMap 정보를 얻어온다.
		GameObject obj = themes[randomNumeber].getLoadedStartMap();

		// StartMap 정보가 있다면..
		if(obj != null)
		{
			obj.transform.position = new Vector3(startVector.x,startVector.y, offset);
			offset += themes[randomNumeber].getStartMapSize();
		}

		// 현재 테마의 사용정보를 리셋한다.
		themes[randomNumeber].resetMapused();

		selectMap(true);

		// The using count is only set for themes that have a positive maxThemeUsingCount.
		if(themes[randomNumeber].maxThemeUsingCount > 0){
			themes[randomNumeber].setCurrentThemeUsingCount(1);
		}

		return offset;
	}


	/// <summary>
	/// Places the next segment of the selected theme at offset and advances offset by its size.
	/// isLoadingTheme forces placement even when the theme has only one segment.
	/// </summary>
	public float selectMap(bool isLoadingTheme)
	{
		int randomNumber = 0;

		int mapCount = themes[selectedTheme].getMapArrayCount();

		if(!isLoadingTheme)
		{
			// With fewer than 2 segments, mid-theme placement is skipped and the track does not
			// grow.
			if(mapCount < 2) return offset;
		}

		// 만약 Map의 개수가 2개 이상일 때 Map을 선택하기 위한 루틴
		if(themes[selectedTheme].mapRandom == true)
		{
			// The pick must differ from the last two placed (as far as the segment count allows)
			// and must not be marked used.
			while(true)
			{
				randomNumber = Random.Range(0,mapCount);

				// 이전과 다음의 값은 서로 달라야하면 , 생성되지 않는 map이라면...
				if((mapCount < 3 || randomNumber != oldIndex) && (mapCount < 2 || randomNumber != newIndex)
					&&themes[selectedTheme].getMapUsed(randomNumber) != true)
				{
					break;
				}
			}
		}
		else
		{
			randomNumber = newIndex + 1;

			if(randomNumber >= mapCount)
				randomNumber = 0;

			// Sequential mode steps to the next unused index. It hangs if every index is marked
			// used.
			while(themes[selectedTheme].getMapUsed(randomNumber) == true)
			{
				randomNumber++;
				if(randomNumber >= mapCount)
					randomNumber = 0;
			}	
		}


		// 이전에 저장된 값을 oldIndex에 복사해둔다.
		oldIndex = newIndex;		

		// 로드된 Index정보를 저장해둔다.
		newIndex = randomNumber;	

		// 맵을 생성해준다.
		GameObject obj = themes[selectedTheme].getLoadedMap(randomNumber);

		if(obj != null)
		{	
			obj.SetActive(true);
			obj.transform.position = new Vector3(startVector.x, startVector.y, offset);
			themes[selectedTheme].loadItem(randomNumber , new Vector3(startVector.x, startVector.y, offset));

			// 새로운 맵 정보를 갱신한다.
			// (*파괴될 위치를 기억하기 위한 맵 정보이다.)
			oldMapInfo = newMapInfo;
			newMapInfo = themes[selectedTheme].mapInfo[randomNumber];
			// Segments are marked used only when the quota fits within the theme's segment count,
			// so larger quotas can repeat segments.
			if(themeMapLoadCount <= themes[selectedTheme].getMapArrayCount())
				newMapInfo.setMapUsed(true);

			offset += themes[selectedTheme].getMapSize(randomNumber);
			GameManager.mapName = obj.name;

		}

		// This counts toward the theme quota even when no segment object was returned.
		currentMapCount++;

		return offset;
	}

	/// <summary>
	/// Unloads the pickups and deactivates the previous segment. It does nothing if that segment
	/// was already recycled.
	/// </summary>
	public void destroyOldItem()
	{	
		if(oldMapInfo != null)
		{
			oldMapInfo.unloadItem();
			oldMapInfo.SetActiveMap(false);
			oldMapInfo = null;
		}
	}

	// 현재 맵의 Transform 배열을 리턴한다.
	public Transform[] getCurrentTransforms()
	{
		Transform[] returnArray = new Transform[0];
		GameObject obj = null;
		Transform[] tempArray = null;

		if(oldMapInfo != null)
		{
			obj = oldMapInfo.getLoadedMap();
			if(obj != null)
			{
				tempArray = obj.GetComponentsInChildren<Transform>();
				if(tempArray != null)
					returnArray = returnArray.Concat(tempArray).ToArray();
			}
			// 이전맵의 아이템 정보
			obj = null;
			tempArray = null;
			obj = oldMapInfo.getLoadedItem();
			if(obj != null)
			{
				tempArray = obj.GetComponentsInChildren<Transform>();
				if(tempArray != null)
					returnArray = returnArray.Concat(tempArray).ToArray();
			}
		}	

		obj = null;
		tempArray = null;

		if(newMapInfo != null)
		{	
			obj = newMapInfo.getLoadedMap();
			if(obj != null)
			{
				tempArray = obj.GetComponentsInChildren<Transform>();
				if(tempArray != null)
					returnArray = returnArray.Concat(tempArray).ToArray();
			}

			// 새 맵의 아이템 정보
			obj = null;
			tempArray = null;
			obj = newMapInfo.getLoadedItem();
			if(obj != null)
			{
				tempArray = obj.GetComponentsInChildren<Transform>();
				if(tempArray != null)
					returnArray = returnArray.Concat(tempArray).ToArray();
			}
		}

		// The start segment's transforms are included only while the theme has placed at most one
		// segment.
		if(currentMapCount <= 1)
		{	
			GameObject obj2 = themes[selectedTheme].getLoadedStartMap();
			if(obj2 != null)
			{
				Transform[] tempArray2 = obj2.GetComponentsInChildren<Transform>();
				if(tempArray2 != null)
					returnArray = returnArray.Concat(tempArray2).ToArray();
			}
		}

		if(returnArray == null)
		{
			returnArray = new Transform[0];
		}

		return returnArray;
	}

	// 선택한 테마의 Index 와 MapIndex 를 이용하여.. 해당 Map의 Transform 배열을 리턴한다.
	public Transform[] GetMapTransform(int themeIndex, int mapIndex)
	{
		Transform[] returnArray = new Transform[0];
		GameObject obj = null;
		Transform[] tempArray = null;

		// Map 정보
		obj = themes[themeIndex].mapInfo[mapIndex].getLoadedMap();
		if(obj != null)
		{
			tempArray = obj.GetComponentsInChildren<Transform>();
			if(tempArray != null)
				returnArray = returnArray.Concat(tempArray).ToArray();
		}

		obj = null;
		tempArray = null;
		// 맵의 아이템 정보
		obj = themes[themeIndex].mapInfo[mapIndex].getLoadedItem();
		if(obj != null)
		{
			tempArray = obj.GetComponentsInChildren<Transform>();
			if(tempArray != null)
				returnArray = returnArray.Concat(tempArray).ToArray();
		}

		if(returnArray == null)
		{
			returnArray = new Transform[0];
		}

		return returnArray;
	}

	// 속도를 증가시킨다
	public void SetGameSpeedUp(float upCount)
	{	
		// DontRequireReceiver makes both messages no-ops when nothing handles them.
		playerTransform.gameObject.SendMessage("GameSpeedUp", upCount, SendMessageOptions.DontRequireReceiver);	

		// 맵 스피드가 증가했을때 메시지 출력
		SendMessage("DisplayMessageUI", SendMessageOptions.DontRequireReceiver);
	}

	public void SetStartPosition()
	{
		//start position 투사체 임시 설정
		Transform[] trans = GetMapTransform(selectedTheme, newIndex);

		foreach (Transform child in trans)
	    {
	        if(child.CompareTag("BLOCK_CONE"))
	        {
	            EnemyMoveAndRotate tmove = child.GetComponent<EnemyMoveAndRotate>();
	            if(tmove != null) {
	                tmove.SetStartPosition();
	            }
	        }
	    }
	}

	/// <summary>
	/// Returns the PickupSpawnPoints child of the newest segment's items, or null.
	/// </summary>
	public GameObject GetPickupPoint()
	{
		GameObject obj = null;
		GameObject loadedItem = null;
		Transform[] childs = null;

		if(newMapInfo != null)
		{
			loadedItem = newMapInfo.getLoadedItem();
			if(loadedItem != null)
			{
				childs = loadedItem.GetComponentsInChildren<Transform>();
				if(childs != null)
				{
				    foreach (Transform child in childs)
				    {
						if(child.name == "PickupSpawnPoints")
						{
							obj = child.gameObject;
							break;
						}
					}
				}
			}
		}

		return obj;
	}

	/// <summary>
	/// Forces a switch to a theme with a different themeNumber. It recycles the previous segment
	/// immediately, without waiting for the player to pass it.
	/// </summary>
	public bool LoadNewTheme()
	{	
		int randomNumeber = 0;
		int curThemeNumber = themes[selectedTheme].themeNumber;

		if(themes.Length <= 1)
		{
			randomNumeber = 0;
		}
		else
		{
			if(themeRandom == true)
			{
				while(true)
				{
					randomNumeber = Random.Range(0,themes.Length);
					if(randomNumeber != selectedTheme && themes[randomNumeber].themeNumber != curThemeNumber)
					{
						break;
					}
				}
			}
			else
			{
					randomNumeber = selectedTheme + 1;
					if(randomNumeber >= themes.Length)
						randomNumeber = 0;

					// If every theme shares the current themeNumber, this loop never ends.
					while(themes[randomNumeber].themeNumber == curThemeNumber)
					{
						randomNumeber++;
						if(randomNumeber >= themes.Length)
							randomNumeber = 0;
					}

			}
		}


		themeMapLoadCount = themes[randomNumeber].getMapLoadCount();

		// 만약 themeMapLoadCount를 입력하지 않았다면 , 현재 테마의 Map배열의 개수로 강제로  themeLoadCount값을 변경해준다.
		if(themeMapLoadCount <= 0)
			themeMapLoadCount = themes[randomNumeber].getMapArrayCount();

		currentMapCount = 0;

		if(selectedTheme != randomNumeber)
		{
			oldIndex = -1;
			newIndex = -1;

		}

		// 선택된 테마의 Index정보 갱신
		selectedTheme = randomNumeber;

		// 로드된 StartMap 정보를 얻어온다.
		GameObject obj = themes[randomNumeber].getLoadedStartMap();

		// StartMap 정보가 있다면..
		if(obj != null)
		{
			obj.transform.position = new Vector3(startVector.x,startVector.y, offset);
			offset += themes[randomNumeber].getStartMapSize();
		}

		// 현재 테마의 사용정보를 리셋한다.
		themes[randomNumeber].resetMapused();

		// 이전의 위치정보를 갱신한다.
		oldOffset = newOffset;

		destroyOldItem();

		// 새롭게 맵을 생성한다.
		newOffset = selectMap(true);

		if(themes[randomNumeber].maxThemeUsingCount > 0){
			themes[randomNumeber].setCurrentThemeUsingCount(1);
		}

		return true;
	}

	public float GetThemeStartOffset()
	{
		float themeStartOffset = 0;

		if(newMapInfo != null)
		{
			// This is the start z of the most recently placed segment, not of the theme's start
			// segment.
			themeStartOffset = offset - newMapInfo.getMapSize();

			return themeStartOffset;
		}

		return themeStartOffset;
	}
}
