/*
 * Holds an object 1500 units back along z after setStarter, then snaps it to the given local
 * position once more than 0.05 seconds have accumulated; calls made while it is pending are
 * ignored.
 */
using UnityEngine;

[System.Serializable()]
public class ObjectRootControl : MonoBehaviour{
	Vector3	startPosition;
	bool	nowStart;
	float	startTime;

	public virtual void Start (){
	}
	
	public virtual void Update (){
		if(nowStart == true) {
			startTime += Time.deltaTime;
			if(startTime > 0.05f){
				this.transform.localPosition = startPosition;
				startTime = 0;
				nowStart = false;
			}
		}
		
	}
	
	public virtual void setStarter (Vector3 position){
		if(nowStart != true){
			nowStart = true;
			startTime = 0;
			startPosition = position;

			//start때의 측면 카메라 튀는 이슈(튀는 후 자리를 찾아가는 버그)
			this.transform.localPosition = new Vector3(position.x, position.y, position.z-1500);
		}
	}
}
