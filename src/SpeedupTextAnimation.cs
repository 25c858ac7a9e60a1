/*
 * Plays a text effect. On enable, the element is stretched to ten times its width and then shrinks
 * back. It holds, jumps 50 units right and races left until destroyTime passes. It then
 * deactivates and restores its resting position.
 */
using UnityEngine;

[System.Serializable]
public class SpeedupTextAnimation : MonoBehaviour {
	public float originalScaleTime = 0.3f;
	public float waitTime = 1.5f;
	public float destroyTime = 3f;
	private float controlTime;
	private speedupTextAniState anistate = speedupTextAniState.START;
	private Vector3 originScale;
	private Vector3 originPosition;
	
	// Use this for initialization
	public virtual void Awake(){
		originScale = transform.localScale;
		originPosition = transform.localPosition;
		
	}

	public virtual void Start() {
	
	}
	
	// Update is called once per frame
	public virtual void Update() {
		controlTime += Time.deltaTime;
		
		if( anistate == speedupTextAniState.START )
		{
			if( controlTime >= originalScaleTime )
			{
				transform.localScale = originScale;
				anistate = speedupTextAniState.WAIT;
				controlTime = 0;
			}
			else
			{
				// The factor 10-30t falls from 10 at t=0 to 1 at t=0.3, which matches the default
				// originalScaleTime. The branch above then sets the scale exactly to originScale.
				transform.localScale = new Vector3( originScale.x * (10-30*controlTime), originScale.y, originScale.z);	
			}
			
		}
		else if( anistate == speedupTextAniState.WAIT )
		{
			if( controlTime >= waitTime )
			{
				anistate = speedupTextAniState.DESTROY;
				controlTime = 0;
				transform.localPosition = new Vector3( originPosition.x + 50, originPosition.y, originPosition.z );
			}
		}
		else if( anistate == speedupTextAniState.DESTROY )
		{
			// The speed is fixed at 5000 units per second whatever destroyTime is, so the default
			// 3 seconds covers about 15000 units.
			transform.localPosition += new Vector3( -5000*Time.deltaTime, 0, 0 );
			
			if( controlTime >= destroyTime )
			{
				gameObject.SetActive(false);
				transform.localScale = new Vector3( originScale.x * 3, originScale.y, originScale.z );
				transform.localPosition = originPosition;
				controlTime = 0;
				anistate = speedupTextAniState.START;
			}
		}
	}
	
	public virtual void OnEnable() {
		// Sets the 10x width that the START formula begins from, replacing whatever scale the
		// previous deactivation left.
		transform.localScale = new Vector3( originScale.x * 10, originScale.y, originScale.z ); 
		transform.localPosition = originPosition;
		
		controlTime = 0;
		anistate = speedupTextAniState.START;
	}
}
