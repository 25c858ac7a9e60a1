using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PopupPost : MonoBehaviour
{
	public Transform GridRoot;				//UIGrid의 루트 게임 오브젝트.
	public GameObject PostItem;				//Grid item 하나의 게임 오브젝트;

	// Use this for initialization
	public virtual void Start ()
	{
	
	}

	// Update is called once per frame
	public virtual void Update ()
	{
	
	}

	public virtual void OnEnable()
	{
		// The list is rebuilt on every open and cleared on close, so it always reflects
		// PostManager's current data.
		this.UpdateItem();
	}

	public virtual void OnDisable()
	{
		this.clearItems();
	}

	/// <summary>
	/// 우편 목록 갱신 함수.
	/// </summary>
	public virtual void UpdateItem()
	{
		if( GridRoot != null ){
			this.clearItems();

			//포스트 리스트 불러오기;
			List<PostData> postdataList = PostManager.getPostData();
			if( postdataList == null )	return;

			for ( int i = 0; i < postdataList.Count; ++i )
			{
				// One grid child per post, named item1, item2, … in list order.
				GameObject go = NGUITools.AddChild( GridRoot.gameObject, PostItem );
				if( go != null ){
					go.name = "item" + ( i + 1 );
					// Rows are spaced 105 apart, with the list's third item at y = 0. For example,
					// i = 0 gives y = 210 and i = 3 gives y = -105.
					go.transform.localPosition = new Vector3( 0, -(i-2)*105, 0);
					
					PostGridItemInfo scr = (PostGridItemInfo) go.GetComponent( typeof(PostGridItemInfo) );
					if( scr != null )
						scr.SetInfo( postdataList[i] );
				}
			}
		}
	}

	private void clearItems()
	{
		if( GridRoot != null ){
			// The count is read once before the loop. Object.Destroy is deferred to the end of the
			// frame, so the children keep their indices while the loop runs.
			int childCnt = GridRoot.transform.childCount;
			if( childCnt > 0 ){
				for ( int i = 0; i < childCnt; ++i )
				{
					Transform child = GridRoot.transform.GetChild(i);			
					if( child != null )
						Object.Destroy( child.gameObject );
				}
			}
		}
	}

	//팝업 닫기 버튼을 눌렀을 때, 함수.
	public virtual void OnClose()
	{
		if( uiMainController.mainController != null )
			uiMainController.mainController.OnPostPopupClose();
	}
}
