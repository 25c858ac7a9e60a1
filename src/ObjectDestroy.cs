/*
 * Destroys its GameObject a chosen number of seconds after SetDestroyTime is started as a
 * coroutine. The wait is stored in waitTime first.
 */
using UnityEngine;
using System.Collections; 

// 오브젝트 파괴 자동 처리 스크립트

[System.Serializable]
public class ObjectDestroy : MonoBehaviour
{
	public bool  canDestroy = true;
	public float waitTime = 3f;
	private float startTime;
		
	public virtual void Start() 
	{
		startTime = 0;
	}	
	
	public virtual IEnumerator SetDestroyTime(float time)
	{
		waitTime = time;
		yield return new WaitForSeconds(waitTime);
		Destroy(gameObject);
	}
}
