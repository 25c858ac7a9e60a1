/*
 * Slides an element in from one side, holds it, then slides it back out and deactivates it, driven
 * each frame by an IN/WAIT/OUT state machine. Awake records the resting local position and derives
 * a start position offset along the axis chosen by popupOption. OnEnable moves the object to that
 * start point and resets the state, so every activation replays the sequence. Update hands off to
 * one of four direction methods, which share controlTime and anistate. When the slide-out ends,
 * the method can notify targetObject by message, then disables the GameObject and puts it back at
 * rest.
 */
using UnityEngine;

[System.Serializable]
public class PopupAnimation : MonoBehaviour {
	public float inTime = 0.5f;
	public float showTime = 2f;
	public float outTime = 1.0f;
	/// <summary>
	/// Local units per second for both slides; with the defaults of 500 and a startDistance of 300,
	/// each slide takes about 0.6 seconds.
	/// </summary>
	public float moveSpeed = 500.0f;
	public float startDistance = 300.0f;
	/// <summary>
	/// Seconds spent in the current state; only the WAIT state compares it, against showTime.
	/// </summary>
	private float controlTime;
	private showAniState anistate = showAniState.IN;
	private bool isAniStart;
	/// <summary>
	/// Resting place captured in Awake; the slide-in ends here and the reset after slide-out
	/// returns here.
	/// </summary>
	private Vector3 originPosition;
	/// <summary>
	/// The resting position shifted by startDistance along one axis; it equals originPosition when
	/// popupOption is NONE.
	/// </summary>
	private Vector3 startPosition;
	
	public POPUP_OPTION popupOption = POPUP_OPTION.NONE;
	public GameObject targetObject;
	/// <summary>
	/// Name of the method sent to targetObject once the slide-out reaches startPosition.
	/// </summary>
	public string endFunction;

	// Use this for initialization
	public virtual void Awake(){
		originPosition = transform.localPosition;
		startPosition = transform.localPosition;
		
		switch( popupOption )
		{
		case POPUP_OPTION.LEFT:
			startPosition.x -= startDistance;
			break;
		case  POPUP_OPTION.RIGHT:
			startPosition.x += startDistance;
			break;
		case POPUP_OPTION.UP:
			startPosition.y += startDistance;
			break;
		case POPUP_OPTION.DOWN:
			startPosition.y -= startDistance;
			break;
		}
	}

	public virtual void Start() {
	}
	
	// Update is called once per frame
	public virtual void Update() {
		// With NONE no case matches, so the object stays where OnEnable put it and never
		// deactivates itself.
		switch( popupOption )
		{
		case POPUP_OPTION.LEFT:
			AnimationLeft();
			break;
		case  POPUP_OPTION.RIGHT:
			AnimationRight();
			break;
		case POPUP_OPTION.UP:
			AnimationUp();
			break;
		case POPUP_OPTION.DOWN:
			AnimationDown();
			break;
		}
	}
	
	public virtual void OnEnable() {
		// Only the axis of travel takes the start value and the others keep their resting values.
		// NONE falls into the else branch, which yields originPosition.
		if (popupOption == POPUP_OPTION.LEFT || popupOption == POPUP_OPTION.RIGHT)
			transform.localPosition = new Vector3(startPosition.x, originPosition.y, originPosition.z);
		else
			transform.localPosition = new Vector3(originPosition.x, startPosition.y, originPosition.z);
		controlTime = 0;
		anistate = showAniState.IN;
	}
	
    public virtual void AnimationLeft() {
		controlTime += Time.deltaTime;
		
		if( anistate == showAniState.IN )
		{
			// Each frame adds moveSpeed*deltaTime, so the last step can pass the target; the else
			// branch snaps back to originPosition before waiting. At 500 per second and 60 fps a
			// frame moves about 8.3 units.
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
			// The slide-out does not snap to startPosition; it stops as soon as x reaches or
			// passes it.
			if( transform.localPosition.x > startPosition.x )
			{
				transform.localPosition += new Vector3( -moveSpeed*Time.deltaTime, 0, 0);
			}
			else
			{
				// DontRequireReceiver means no error is raised if targetObject has no method with
				// that name.
				if( targetObject != null && endFunction != null )
					targetObject.SendMessage( endFunction, SendMessageOptions.DontRequireReceiver);
				// Once inactive the object gets no Update calls; the next activation runs
				// OnEnable, which moves it back to the start point.
				gameObject.SetActive(false);
				transform.localPosition = originPosition;
				controlTime = 0;
				anistate = showAniState.IN;
			}
		}
	}
	
    public virtual void AnimationRight() {
		controlTime += Time.deltaTime;
		
		if( anistate == showAniState.IN )
		{
			if( transform.localPosition.x > originPosition.x )
			{
				transform.localPosition -= new Vector3( moveSpeed*Time.deltaTime, 0, 0);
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
			if( transform.localPosition.x < startPosition.x )
			{
				// Subtracting a negative x step moves the object right, back toward the start
				// position on that side.
				transform.localPosition -= new Vector3( -moveSpeed*Time.deltaTime, 0, 0);
			}
			else
			{
				if( targetObject != null && endFunction != null )
					targetObject.SendMessage( endFunction, SendMessageOptions.DontRequireReceiver);
				gameObject.SetActive(false);
				transform.localPosition = originPosition;
				controlTime = 0;
				anistate = showAniState.IN;
			}
		}
	}
	
    public virtual void AnimationUp() {
		controlTime += Time.deltaTime;
		
		if( anistate == showAniState.IN )
		{
			if( transform.localPosition.y > originPosition.y )
			{
				transform.localPosition -= new Vector3( 0, moveSpeed*Time.deltaTime, 0);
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
			if( transform.localPosition.y < startPosition.y )
			{
				// Subtracting a negative y step moves the object up, toward the start position
				// above.
				transform.localPosition -= new Vector3( 0, -moveSpeed*Time.deltaTime, 0);
			}
			else
			{
				if( targetObject != null && endFunction != null )
					targetObject.SendMessage( endFunction, SendMessageOptions.DontRequireReceiver);
				gameObject.SetActive(false);
				transform.localPosition = originPosition;
				controlTime = 0;
				anistate = showAniState.IN;
			}
		}
	}
	
    public virtual void AnimationDown() {
		controlTime += Time.deltaTime;
		
		if( anistate == showAniState.IN )
		{
			if( transform.localPosition.y < originPosition.y )
			{
				transform.localPosition += new Vector3( 0, moveSpeed*Time.deltaTime, 0);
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
			if( transform.localPosition.y > startPosition.y )
			{
				// Adding a negative y step moves the object down, toward the start position below.
				transform.localPosition += new Vector3( 0, -moveSpeed*Time.deltaTime, 0);
			}
			else
			{
				if( targetObject != null && endFunction != null )
					targetObject.SendMessage( endFunction, SendMessageOptions.DontRequireReceiver);
				gameObject.SetActive(false);
				transform.localPosition = originPosition;
				controlTime = 0;
				anistate = showAniState.IN;
			}
		}
	}
}
