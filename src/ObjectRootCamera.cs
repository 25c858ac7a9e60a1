/*
 * Positions a camera's viewport rectangle from layout values given in a 720x1280 reference space,
 * and swaps its local pose between a normal view and a board view. setCamera runs on Start and
 * again on every enable, so the rect and pose are recomputed each time the object is re-enabled.
 * setBoardView and setOriginalView change only position and rotation, never the rect.
 */
using UnityEngine;

[System.Serializable()]
public class ObjectRootCamera : MonoBehaviour{
	public	Camera	cameraObject;
	public	Vector3	cameraPosition;
	public	Vector3	cameraRotation;
	public	Vector3	cameraBoardPosition;
	public	Vector3	cameraBoardRotation;
	public	Vector2	leftTop;
	public	Vector2	width;
	static public Vector2	refSize = new Vector2(720, 1280);
	

	public virtual void Start (){
		setCamera();
	}
	
	public virtual void Update (){
	}
	
	public virtual void OnEnable (){
		setCamera();
	}
	
	public virtual void OnDisable (){
	}
	
	public virtual void setCamera(){
		Vector2	windowCenter = new Vector2(Screen.width/2, Screen.height/2);
		// Only the height ratio scales. On a 1080x1920 screen the rate is 1.5, and leftTop (-360,
		// 640) with width (720, 1280) gives x 0, y 0 and a 1 by 1 size, which is the full screen.
		float	multiplyRate = (float)Screen.height / refSize.y;
		float	viewportLeftTopx = windowCenter.x + leftTop.x * multiplyRate;
		float	viewportLeftTopy = windowCenter.y + (leftTop.y - width.y) * multiplyRate;	//x,y좌표 테스크 얼럿 떄문에 마지막 1280에서 y좌표가 겹쳐서 y compute - width.y
		float	pvx = viewportLeftTopx / Screen.width;
		float	pvy = viewportLeftTopy / Screen.height;
		float	pvw = width.x * multiplyRate / Screen.width;
		float	pvh = width.y * multiplyRate / Screen.height;

		if(cameraObject != null){
			cameraObject.rect = new Rect(pvx, pvy, pvw, pvh);
			cameraObject.transform.localPosition = cameraPosition;
			cameraObject.transform.localEulerAngles = cameraRotation;
		}
	}
	
	public virtual void setBoardView(){
		if(cameraObject != null){
			cameraObject.transform.localPosition = cameraBoardPosition;
			cameraObject.transform.localEulerAngles = cameraBoardRotation;
		}
	}
	
	public virtual void setOriginalView(){
		if(cameraObject != null){
			cameraObject.transform.localPosition = cameraPosition;
			cameraObject.transform.localEulerAngles = cameraRotation;
		}
	}
}
