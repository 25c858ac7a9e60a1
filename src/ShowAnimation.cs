/*
 * Slides an element in from 300 local units to the left of its resting position, holds it for
 * showTime, then slides it back out and deactivates it. Awake fixes both positions, and OnEnable
 * restarts from the left in state IN. Update then chooses timed interpolation when canTimeSpeed is
 * set, or constant-speed movement otherwise. Both paths advance the same controlTime and anistate.
 */
using UnityEngine;

[System.Serializable]
public class ShowAnimation : MonoBehaviour {
	public bool canTimeSpeed = false;
	public float inTime = 0.5f;
	public float showTime = 2f;
	public float outTime = 1.0f;
	public float moveSpeed = 100.0f;
	private float controlTime;
	private showAniState anistate = showAniState.IN;
	private Vector3 originPosition;
	private Vector3 startPosition;
	
	// Use this for initialization
	public virtual void Awake(){
		originPosition = transform.localPosition;
		startPosition = transform.localPosition;
		startPosition.x -= 300;
	}

	public virtual void Start() {
	}
	
	// Update is called once per frame
	public virtual void Update() {
		if( canTimeSpeed )	AnimationTime();
		else	AnimationSpeed();
	}
	
	public virtual void OnEnable() {
		transform.localPosition = new Vector3(startPosition.x, originPosition.y, originPosition.z);
		controlTime = 0;
		anistate = showAniState.IN;
	}
	
    /// <summary>
    /// Each phase lasts exactly its configured time because x is interpolated from the elapsed
    /// fraction, which Mathf.Lerp clamps to 0..1. For example, inTime 0.5 and controlTime 0.25 give
    /// x = origin - 150. With inTime 0, the first frame snaps straight to the origin.
    /// </summary>
    public virtual void AnimationTime() {
		controlTime += Time.deltaTime;

		if( anistate == showAniState.IN )
		{
			if( controlTime >= inTime )
			{
				transform.localPosition = originPosition;
				anistate = showAniState.WAIT;
				controlTime = 0;
			}
			else
			{
				float mover = Mathf.Lerp( startPosition.x, originPosition.x, controlTime/inTime);
				float v = mover;
				Vector3 v3 = transform.localPosition;
				v3.x = v;
				transform.localPosition = v3;
			}
		}
		else if( anistate == showAniState.WAIT )
		{
			if( controlTime >= showTime )
			{
				anistate = showAniState.OUT;
				controlTime = 0;
			}
		}
		else if( anistate == showAniState.OUT )
		{
			if( controlTime >= outTime )
			{
				// The position is reset after deactivating, and OnEnable moves the element back to
				// the left on the next activation.
				gameObject.SetActive(false);
				transform.localPosition = originPosition;
				controlTime = 0;
				anistate = showAniState.IN;
			}
			else
			{
				float mover = Mathf.Lerp( originPosition.x , startPosition.x, controlTime/outTime);
				float v = mover;
				Vector3 v3 = transform.localPosition;
				v3.x = v;
				transform.localPosition = v3;
			}
		}
	}
	
    /// <summary>
    /// How long each slide takes depends on moveSpeed: at 100 per second across 300 units, each
    /// slide takes about 3 seconds. On the way in, the overshoot is snapped back to originPosition.
    /// </summary>
    public virtual void AnimationSpeed() {
		controlTime += Time.deltaTime;
		
		if( anistate == showAniState.IN )
		{
			if( transform.localPosition.x < originPosition.x )
			{
				transform.localPosition += new Vector3( moveSpeed*Time.deltaTime, 0, 0);
			}
			else
			{
				transform.localPosition = originPosition;
				anistate = showAniState.WAIT;
				controlTime = 0;
			}
		}
		else if( anistate == showAniState.WAIT )
		{
			if( controlTime >= showTime )
			{
				anistate = showAniState.OUT;
				controlTime = 0;
			}
		}
		else if( anistate == showAniState.OUT )
		{
			if( transform.localPosition.x > startPosition.x )
			{
				transform.localPosition += new Vector3( -moveSpeed*Time.deltaTime, 0, 0);
			}
			else
			{
				gameObject.SetActive(false);
				transform.localPosition = originPosition;
				controlTime = 0;
				anistate = showAniState.IN;
			}
		}
	}
}
