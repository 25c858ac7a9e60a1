using UnityEngine;
using System.Collections;

public enum MOVE_DIR { LEFT, RIGHT, UP, DOWN, TAB, NONE, TOUCH }

[System.Serializable]
public class MoveAnimation : MonoBehaviour {

	public float moveDistance = 100f;
	public float moveSpeed = 100f;

	public Vector3 touchPosition = new Vector3(100, 125, 0);
	public MOVE_DIR moveDirection = MOVE_DIR.NONE;

	Vector3 startPosition = Vector3.zero;
	bool isTouchEnd = false;
	int touchCount = 0;

	float startTime;
	float touchMoveLength;

	// Use this for initialization
	public virtual void Start () {
		startPosition = transform.localPosition;

		if(moveDirection == MOVE_DIR.TAB || moveDirection == MOVE_DIR.TOUCH) transform.localPosition = touchPosition;

		startTime = Time.time;

		touchMoveLength = Vector3.Distance(startPosition, touchPosition);
	}
	
	// Update is called once per frame
	public virtual void Update () {
		Vector3 dirVector = new Vector3();

		switch(moveDirection)
		{
		case MOVE_DIR.LEFT: dirVector = Vector3.left * moveSpeed * Time.deltaTime; break;
		case MOVE_DIR.RIGHT: dirVector = Vector3.right * moveSpeed * Time.deltaTime; break;
		case MOVE_DIR.UP: dirVector = Vector3.up * moveSpeed * Time.deltaTime; break;
		case MOVE_DIR.DOWN: dirVector = Vector3.down * moveSpeed * Time.deltaTime; break;

		case MOVE_DIR.TAB: 
		{
			if(!isTouchEnd)
			{				
				float distCovered = (Time.time - startTime) * moveSpeed;				
				float fracJourney = distCovered / touchMoveLength;
				
				dirVector = Vector3.Lerp(touchPosition, startPosition, fracJourney);
			}
			else
			{
				dirVector = startPosition;
			}
		}
		break;

		case MOVE_DIR.TOUCH:
		{
			if(!isTouchEnd)
			{				
				float distCovered = (Time.time - startTime) * moveSpeed;				
				float fracJourney = distCovered / touchMoveLength;
				dirVector = Vector3.Lerp(touchPosition, startPosition, fracJourney);
			}
			else
			{
				dirVector = startPosition;
			}
		}
		break;
			
		default: dirVector = Vector3.zero; break; 
		}
	
		if(moveDirection == MOVE_DIR.TAB || moveDirection == MOVE_DIR.TOUCH) transform.localPosition = dirVector;
		else transform.localPosition += dirVector;

		StartCoroutine(Replay());
	}

	public virtual IEnumerator Replay()
	{
		float dist = Vector3.Distance(startPosition, transform.localPosition);

		switch(moveDirection)
		{
		case MOVE_DIR.LEFT:
		case MOVE_DIR.RIGHT:
		case MOVE_DIR.UP:
		case MOVE_DIR.DOWN:
		{			
			if(dist >= moveDistance) transform.localPosition = startPosition;			
		}
		break;

		case MOVE_DIR.TAB:
		{						
			if(dist <= 0.5f && !isTouchEnd)
			{								
				++touchCount;

				if(touchCount == 2) 
				{
					isTouchEnd = true;
					yield return new WaitForSeconds(2);

					touchCount = 0;
					isTouchEnd = false;
				}

				transform.localPosition = touchPosition;
				startTime = Time.time;
			}
		}
		break;

		case MOVE_DIR.TOUCH:
		{
			if(dist <= 0.5f && !isTouchEnd)
			{
				isTouchEnd = true;
				yield return new WaitForSeconds(3);

				isTouchEnd = false;
				transform.localPosition = touchPosition;
				startTime = Time.time;
			}
		}
		break;
		}
	}
}
