/*
 * Serializable index, count and done flag; Init restores the zeroed values the constructor sets.
 */
using UnityEngine;

[System.Serializable]
public class BonusBoxInfo
{
	public int index;
	public int count;
	public bool isDone;
	
	public BonusBoxInfo()
	{
		index = 0;
		count = 0;
		isDone = false;
	}
	
	public virtual void Init()
	{
		index = 0;
		count = 0;
		isDone = false;
	}
}
