using UnityEngine;

[System.Serializable]
public class ItemInfo
{
	
	//아이템 정보
	public int itemID = 1;						//아이템 ID
	public string itemNameKor;					//아이템 이름 한글
	public string itemNameEng;					//아이템 이름 영어
	public string iconFileName;					//이미지 파일 경로
	public ItemType itemType = ItemType.NORMAL;	//아이템 종류
	public int itemPosition;					//아이템 인벤토리 위치
	public ItemClass itemClass = ItemClass.NORMAL;	//아이템 구분
	public int packageCount = 1;				//패키지 양
	
	//아이템 설정
	public bool combineType;		//합성 여부
	public int maxCombine = 1;		//최대 장착 가능 갯수
	public bool sellSetting;		//판매 설정
	public bool trade;				//매매 여부
	public int level = 1;			//아이템 레벨
	public BuyType buyType = BuyType.NONE;			//구입 타입	
	public int goldBuyPrice;		//구입 가격 (골드)
	public int goldSellPrice;		//판매 가격 (골드)
	public int starBuyPrice;		//구입 가격 (스타)
	public int starSellPrice;		//판매 가격 (스타)
	public string itemExplain;		//아이템 설명
	
	//아이템 스킬
	public ItemSkillType itemSkillType = ItemSkillType.NONE;		//아이템 스킬 타입
	public int skillValue1;			//수치 1 [SMART_BOMB : 초기 지급 갯수]
									//		 [MAGNET_ITEM : 자석 지속시간]
									//		 [BONUS_TIME : 보너스 타임 지속시간]
									//		 [BONUS_STAGE : 보너스 스테이지 추가 지급 시간(초)]
	public int skillValue2;			//수치 2 [BONUS_DROP : 드랍 확률]
	public int skillValue3;			//수치 3 [BONUS_DROP : 기본 갯수]
	public float itemRequestTime;	//아이템 시간 요청 [요청 시간 : 4057331]
	public bool iconSoltView;
	public int count = 0;
	public bool specialSelected;	// 필수 선택 여부 => 동물 장착여부 등에 사용
	private Texture2D iconTexture;
	private string key;
	
	/// <summary>
	/// Repeats the field initializer defaults.
	/// </summary>
	public ItemInfo ()
	{
		itemID = 1;
		itemType = ItemType.NORMAL;
		itemClass = ItemClass.NORMAL;
		packageCount = 1;
		maxCombine = 1;
		level = 1;
		buyType = BuyType.NONE;
		itemSkillType = ItemSkillType.NONE;
	}
	
	/// <summary>
	/// 저장된 아이템 개수를 로딩한다
	/// </summary>
	public virtual void InitItemInfo ()
	{
		LoadCount ();
	}
	
	/// <summary>
	/// 아이템 이미지를 삭제하는 메서드
	/// </summary>	
	public virtual void destroyResources ()
	{
		// Only unloads a texture loaded through getIcon. The next getIcon call loads it again.
		if (iconTexture != null) {
			Resources.UnloadAsset (iconTexture);
			iconTexture = null;
		}
	}
	
	/// <summary>
	/// 아이템의 아이콘 이미지를 반환하는 메서드
	/// 아직 로드하지 않았다면 이 때 로딩해서 반환한다.
	/// </summary>
	/// <returns>
	/// The icon.
	/// </returns>
	public virtual Texture2D getIcon ()
	{
		// Loaded on first use and cached. Returns null while iconFileName is null or the load
		// fails.
		if (iconTexture == null && iconFileName != null)
			iconTexture = (Texture2D)Resources.Load (DataParser.ToResourcesPath (iconFileName),typeof(Texture2D));
		
		return iconTexture;
	}
	
	/// <summary>
	/// Gets the count.
	/// </summary>
	/// <returns>
	/// The count.
	/// </returns>
	public virtual int getCount ()
	{
		return count;
	}
	
	/// <summary>
	/// Loads the count.
	/// </summary>
	/// <returns>
	/// The count.
	/// </returns>
	public virtual int LoadCount ()
	{
		// The key depends on itemID, so itemID must be final before the count is loaded or saved.
		count = CryptPrefs.GetInt ("I" + itemID + "Count", 0);
		return count;
	}
	
	/// <summary>
	/// Adds the count.
	/// </summary>
	/// <param name='add_count'>
	/// Add_count.
	/// </param>
	public virtual void AddCount (int add_count)
	{
		// Amounts of 0 or less are ignored. A negative stored count is raised to 0 before adding.
		if (add_count <= 0)// negative를 막자
			return;
		if (count < 0)
			count = 0;
		
		count += add_count;
		CryptPrefs.SetInt ("I" + itemID + "Count", count);
	}
	
	/// <summary>
	/// Subtracts the count.
	/// </summary>
	public virtual void SubtractCount ()
	{
		// The count never goes below 0 here.
		if (count < 1)
			return;
		
		count--;
		CryptPrefs.SetInt ("I" + itemID + "Count", count);
	}
	
}
