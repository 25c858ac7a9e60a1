/*
 * Keeps one on-screen timer per item, placed in a fixed row of slots. Each timer is a copy of a
 * template child of itemObjectLists whose name ends in the item's two-digit id; it is created
 * under this object, started through ProgressCircle.Init and recorded in itemTimerInfoList with
 * its slot number. itemCount counts used slots and gives the next free one. When a ProgressCircle
 * whose target is this object finishes, TimerDone removes its entry and slides later timers back
 * one slot. The helmet timer is the exception: a reuse timer replaces it in place. Awake must run
 * before any list method.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ItemPosition
{
	public int id;
	public Vector3 position; 

	public ItemPosition()
	{
		position = Vector3.zero;
	}
}

[System.Serializable]
public class ItemTimerInfo
{
	public int itemID;
	public bool canReuse;
	public GameObject itemObject;
	public ItemPosition uiLocation;

	public ItemTimerInfo()
	{
		 uiLocation = new ItemPosition();
	}
}

[System.Serializable]
public class ProgressController : MonoBehaviour
{
	/// <summary>
	/// Indexed by slot number through itemCount, so it needs at least as many entries as timers
	/// shown at once.
	/// </summary>
	public ItemPosition[] itemPosition;		// show item position
    public GameObject itemObjectLists;      // item timer objects list
	/// <summary>
	/// Passed as the initial value to every new timer: 1 makes timers drain, and any other value
	/// makes them fill.
	/// </summary>
	public float progressInitValue = 1;     // use for UI slider reuse item case 
    
    private int itemCount = 0;
    private bool isHelmetTimer = false;
    private List<ItemTimerInfo> itemTimerInfoList;

	public virtual void Awake()
	{
		itemTimerInfoList = new List<ItemTimerInfo>();
	}

	#region PUBLIC METHOD LISTS
	/// <summary>
	/// Shows a paused, zero-duration timer for the item in the next free slot; the count label is
	/// set only for a count above 0.
	/// </summary>
	public virtual void DisplayItemProgress(int itemID, int itemCount)
	{
		GameObject uiPrefab = GetProgressUI(itemID);
		
		if(uiPrefab != null)
		{
			Vector3 progressPosition = GetProgressPosition();	//Get new progress ui position
			
			GameObject progressTimer = NGUITools.AddChild( this.gameObject, uiPrefab );
			if(progressTimer != null)
			{
				// 1. setup UI position
				progressTimer.transform.localPosition = progressPosition;
				
				// 2. setup UILable text
				if(itemCount>0)
				{
					UILabel progressTimerLabel = GetCountLabel(progressTimer);
					if(progressTimerLabel!=null) progressTimerLabel.text = itemCount.ToString();
				}
				
				// 4. progress slider bar
				ProgressCircle progressPie = (ProgressCircle)progressTimer.GetComponent(typeof(ProgressCircle));
				if(progressPie)
				{
					// isStart false keeps the bar still until UpdateItemInfo gives it a duration
					// and starts it.
					progressPie.Init(progressTimer, itemID, progressInitValue, 0, false);
					progressPie.SetProgressActiveState(true);
				}
				
				// 5. add to all item list
				AddToList(itemID, progressTimer, progressPosition);
			}
		}
	}

	/// <summary>
	/// Restarts the existing timer for the item if there is one; otherwise it creates a running one
	/// in the next free slot lasting itemTime seconds.
	/// </summary>
	public virtual void SetItemProgress(int itemID, float itemTime, int itemCount)
	{
		bool itemExists = UpdateItemInfo(itemID, itemTime, itemCount);
		if(itemExists==true)
		{
			return;
		}
		
		GameObject uiPrefab = GetProgressUI(itemID);
		if(uiPrefab != null)
		{
			Vector3 progressPosition = GetProgressPosition();	//Get new progress ui position
			
			GameObject progressTimer = NGUITools.AddChild( this.gameObject, uiPrefab );
			if(progressTimer != null)
			{
				// 1. setup UI position
				progressTimer.transform.localPosition = progressPosition;
				
				// 2. setup UILable text
				if(itemCount>0)
				{
					UILabel progressTimerLabel = GetCountLabel(progressTimer);
					if(progressTimerLabel!=null) progressTimerLabel.text = itemCount.ToString();
				}
				
				// 4. progress slider bar
				ProgressCircle progressPie = (ProgressCircle)progressTimer.GetComponent(typeof(ProgressCircle));
				if(progressPie)
				{
					progressPie.Init(progressTimer, itemID, progressInitValue, itemTime, true);
					progressPie.SetProgressActiveState(true);
				}
				
				// 5. add to all item list
				AddToList(itemID, progressTimer, progressPosition);
			}
		}
	}

	/// <summary>
	/// Puts a fresh timer for itemID in the slot held by item itemID-1 and rewrites that list
	/// entry, so no slot is added; TimerDone calls it for the helmet.
	/// </summary>
	public virtual void ReuseItemProgress(int itemID, float itemTime)
	{
		GameObject uiPrefab = GetProgressUI(itemID);
		if(uiPrefab != null)
		{
			// The argument is an item id, not a slot index; a missing entry gives Vector3.zero.
			Vector3 progressPosition = GetItemPosition(itemID-1);		//use for progress slider position
			
			GameObject progressTimer = NGUITools.AddChild( this.gameObject, uiPrefab );
			if(progressTimer != null)
			{
				// 1. setup UI position
				progressTimer.transform.localPosition = progressPosition;
								
				// 2. progress slider bar
				ProgressCircle progressPie = (ProgressCircle)progressTimer.GetComponent(typeof(ProgressCircle));
				if(progressPie)
				{
					progressPie.Init(progressTimer, itemID, progressInitValue, itemTime, true);
					progressPie.SetProgressActiveState(true);
				}
				
				// 3. update item list
				UpdateToList(itemID, progressTimer, progressPosition);
			}
		}
	}

	/// <summary>
	/// Only the first matching entry is affected. false hides the timer and stops it, because
	/// ProgressCircle advances only while active; true shows it and resumes it.
	/// </summary>
	public virtual void SetItemProgressState(int id, bool isPause)
	{
		ItemTimerInfo info;
		GameObject itemObject = null;
		
		foreach (ItemTimerInfo value in itemTimerInfoList)
		{
			info = (ItemTimerInfo)value;
			if(info.itemID == id)
			{
				itemObject = info.itemObject;
				break;
			}
		}
		
		if(itemObject)
		{
			ProgressCircle progressPie = (ProgressCircle)itemObject.GetComponent(typeof(ProgressCircle));
			if(progressPie)
			{
				progressPie.SetProgressActiveState(isPause);
			}
		}
	}

	/// <summary>
	/// With reuse true the entry and its slot are kept for a later ReuseItemProgress; an unknown id
	/// leaves uiLocation at -1, which DeleteFromList ignores.
	/// </summary>
	public virtual void DeleteItemProgress(int id, bool reuse)
	{
		Vector3 progressPosition = Vector3.zero;
		int uiLocation = -1;
		
		// 1. delete progress icon
		ItemTimerInfo info;
		foreach (ItemTimerInfo value in itemTimerInfoList)
		{
			info = (ItemTimerInfo)value;
			if(info.itemID == id)
			{
				progressPosition = info.itemObject.transform.localPosition;
				// The slot id is later used as a list index; the two agree while entries are
				// appended in slot order and renumbered on removal.
				uiLocation = info.uiLocation.id;		
			
				Destroy(info.itemObject);
				break;
			}
		}
		
		// 2. delete information and reorder UI
		if(!reuse) DeleteFromList(uiLocation, progressPosition);
	}

	/// <summary>
	/// Returns 0 when no timer exists for the id or when it has no ProgressCircle.
	/// </summary>
	public virtual float GetItemProgressRemainTime(int id)
	{
		float time = 0.0f;
		ItemTimerInfo info;
		GameObject itemObject = null;
		
		foreach (ItemTimerInfo value in itemTimerInfoList)
		{
			info = (ItemTimerInfo)value;
			if(info.itemID == id)
			{
				itemObject = info.itemObject;
				break;
			}
		}
		
		if(itemObject)
		{
			ProgressCircle progressPie = (ProgressCircle)itemObject.GetComponent(typeof(ProgressCircle));
			if(progressPie)
			{
				time = progressPie.GetRemainTime();
			}
		}
		
		return time;
	}

	public virtual void UpdateItemCount(int id, int count)
	{
		ItemTimerInfo info;
		GameObject itemObject = null;
		
		foreach (ItemTimerInfo value in itemTimerInfoList)
		{
			info = (ItemTimerInfo)value;
			if(info.itemID == id)
			{
				itemObject = info.itemObject;
				break;
			}
		}
		
		// Unlike UpdateItemInfo, a count of 0 leaves the label unchanged here.
		if(itemObject && count>0)
		{
			UILabel timerLabel = GetCountLabel(itemObject);
			if(timerLabel!=null) timerLabel.text = count.ToString();
		}
	}

	/// <summary>
	/// Returns true only when the first entry for the id has a ProgressCircle; the label is still
	/// updated without one.
	/// </summary>
	public virtual bool UpdateItemInfo(int id, float time, int count)
	{
		bool isItemExist = false;
		
		ItemTimerInfo info;
		GameObject itemObject;
		foreach (ItemTimerInfo value in itemTimerInfoList)
		{
			info = (ItemTimerInfo)value;
			if(info.itemID == id)
			{
				itemObject = info.itemObject;
				
				if(itemObject)
				{
					ProgressCircle progressPie = (ProgressCircle)itemObject.GetComponent(typeof(ProgressCircle));
					if(progressPie)
					{
						// Setting the duration before ResetTime restarts the bar from its
						// beginning with the new length; a paused timer is also started.
						progressPie.durationTime = time;
						progressPie.ResetTime();
						if(progressPie.GetProgressState()==false) progressPie.SetProgressState(true);
						isItemExist = true;
					}
					
					// A count of 0 is written here, while creation skips the label for 0.
					if(count>=0)
					{
						UILabel timerLabel = GetCountLabel(itemObject);
						if(timerLabel!=null) timerLabel.text = count.ToString();
					}
				}
				
				break;
			}
		}
		
		return isItemExist;
	}

	/// <summary>
	/// Returns null when no template matches.
	/// </summary>
	public virtual GameObject GetProgressUI(int itemID)
	{
		int childCount = itemObjectLists.transform.childCount;
		GameObject uiPrefab = null;
		
		for(int i=0; i<childCount; i++)
		{
			GameObject target = itemObjectLists.transform.GetChild(i).gameObject;
			if(target)
			{
				string stringTarget = target.name;
				// Example: a template whose name ends in "07" matches itemID 7; every name checked
				// before the match must end in two digits for int.Parse to succeed.
				string stringID = stringTarget.Substring(stringTarget.Length-2); 	//get last two chars
				
				if(itemID == int.Parse(stringID))
				{
					uiPrefab = target;
					break;
				}
			}
		}
		
		return uiPrefab;
	}

	/// <summary>
	/// Only direct children are searched and the first name ending in "Count" wins; the result is
	/// null if that child has no UILabel.
	/// </summary>
	public virtual UILabel GetCountLabel(GameObject uiProgress)
	{
		if(uiProgress==null) return null;
		
		int childCount = uiProgress.transform.childCount;
		UILabel label = null;
		
		for(int i=0; i<childCount; i++)
		{
			GameObject target = uiProgress.transform.GetChild(i).gameObject;
			if(target)
			{
				string stringTarget = target.name;
				
				if(stringTarget.EndsWith("Count"))
				{
					label = (UILabel)target.GetComponent(typeof(UILabel));
					break;
				}
			}
		}
		
		return label;
	}

	public virtual Vector3 GetProgressPosition()
	{
		return itemPosition[itemCount].position;
	}

	/// <summary>
	/// Searched by item id; returns Vector3.zero if there is no entry for it.
	/// </summary>
	public virtual Vector3 GetItemPosition(int itemID)
	{
		Vector3 itemPosition = Vector3.zero;
		
		ItemTimerInfo info;
		foreach (ItemTimerInfo value in itemTimerInfoList)
		{
			info = (ItemTimerInfo)value;
			if(info.itemID == itemID)
			{
				itemPosition = info.uiLocation.position;
				break;
			}
		}
		
		return itemPosition;
	}

	public virtual void AddToList(int itemID, GameObject timerObject, Vector3 uiPosition)
	{
		ItemTimerInfo info = new ItemTimerInfo();
		if(info!=null)
		{
			info.itemID = itemID;
			info.itemObject = timerObject;
			// The slot number is taken from itemCount before itemCount is raised.
			info.uiLocation.id = itemCount;
			info.uiLocation.position = uiPosition;
			itemTimerInfoList.Add(info);
			
			itemCount += 1;
		}
	}

	public virtual void UpdateToList(int itemID, GameObject timerObject, Vector3 uiPosition)
	{
		foreach (ItemTimerInfo info in itemTimerInfoList)
		{
			// Matches the entry of the previous id, because ReuseItemProgress is called with id+1
			// after the old timer was destroyed; the slot id and position stay as they were.
			if(info.itemID == itemID-1)
			{
				info.itemID = itemID;
				info.itemObject = timerObject;
				break;
			}
		}
	}

	/// <summary>
	/// Example: timers in slots 0, 1 and 2 at positions A, B and C; removing slot 0 at A moves the
	/// old slot-1 timer to A and the slot-2 timer to B, renumbers them 0 and 1, and drops itemCount
	/// to 2.
	/// </summary>
	public virtual void DeleteFromList(int locationID, Vector3 position)
	{
		// Ignores -1 from DeleteItemProgress and any index past the end of the list.
		if(locationID<0 || locationID>=itemTimerInfoList.Count) return;
		
		itemTimerInfoList.RemoveAt(locationID);
		itemCount -= 1;
		
		if(locationID < itemTimerInfoList.Count)
		{
			Vector3 temp = position;
			
			for(int i=locationID; i<itemTimerInfoList.Count; i++)
			{
				GameObject timerObject = itemTimerInfoList[i].itemObject;
				Vector3 currentPosition = itemTimerInfoList[i].uiLocation.position;
				if(timerObject)
				{
					// The object's actual position is carried on to the next entry; the stored
					// slot position is used when the object is gone.
					currentPosition = timerObject.transform.localPosition;
					timerObject.transform.localPosition = temp;
				}
					
				itemTimerInfoList[i].uiLocation.id = itemTimerInfoList[i].uiLocation.id - 1;
				itemTimerInfoList[i].uiLocation.position = temp;
					
				temp = currentPosition;
			}
		}
	}

	/// <summary>
	/// Receives the finished timer object; the loop leaves the matching list index in i, and
	/// DeleteFromList then treats it as the slot.
	/// </summary>
	public virtual void TimerDone(GameObject timerObject)
	{
		ItemTimerInfo info = null;
		Vector3 position = Vector3.zero;
		int id = 0;
		bool reuse = false;
		
		int i = 0;
		for(i=0; i<itemTimerInfoList.Count; i++)
		{
			if(timerObject == itemTimerInfoList[i].itemObject)
			{
				position = timerObject.transform.localPosition;
				id = itemTimerInfoList[i].itemID;
				Destroy(timerObject);
				
				//check if helmet
				if(itemTimerInfoList[i].itemID == (int)TIMER_TYPE.HELMET) 
				{
					// Helmet entries stay in the list with their slot so the reuse timer can take
					// that slot.
					itemTimerInfoList[i].canReuse = true;
					reuse = true;
				}
				
				break;
			}
		}
				
		// If no entry matches, i equals Count here and nothing is removed.
		if(!reuse) DeleteFromList(i, position);
		else
		{
			// helmet reuse timer
			float tempCharSkillTimeHelmetReuse = GameManager.charSkillValue.timeHelmetReuse;
			float tempMotoSkillTimeHelmetReuse = GameManager.motoSkillValue.timeHelmetReuse;
			
			float requestValue = ItemInfoController.GetRequestValueFromType(ItemSkillType.HELMET, ComData.itemInfo);
			// A request value of 0 falls back to 3 seconds.
			if(requestValue==0) requestValue = 3;
			// Skills cut the time by their combined fraction: with 3 seconds and skill values 0.1
			// and 0.2, the reuse timer lasts 3 - 3 × 0.3 = 2.1 seconds.
			float newRequestValue = requestValue - (requestValue*(tempCharSkillTimeHelmetReuse+tempMotoSkillTimeHelmetReuse));
			
			// reuse helmet timer progress bar
			ReuseItemProgress(id+1, newRequestValue); //+1 for next ui
			
			// no need to add to item list again because progress bar reuse progress slider
		}
	}

	/// <summary>
	/// Removes and returns the first entry for the id, or returns null; itemCount, the other slots
	/// and the timer object are left unchanged.
	/// </summary>
	public virtual ItemTimerInfo GetTimerInfo(int itemID)
	{
		ItemTimerInfo info;
		foreach (ItemTimerInfo value in itemTimerInfoList)
		{
			info = (ItemTimerInfo)value;
			if (itemID == info.itemID)
			{
				itemTimerInfoList.Remove(info);
				return info;
			}
		}

		return null;
	}
	#endregion
	
	// Run
	public virtual void Main(){}
}
