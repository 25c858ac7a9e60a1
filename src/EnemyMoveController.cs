/*
 * Drives an enemy relative to the player. FixedUpdate moves it along its own facing at a speed
 * scaled from the player's, while trigger zones it enters set flags that Update works off as lane
 * changes and turns. Awake finds the player, preferring a child named Character, and, depending on
 * m_CanTutorial, a TutorialPlayer or MoveController that supplies speed and lane positions. Zone
 * tags without the _POWER suffix act only when moveOption names the same action, while _POWER tags
 * always act. No code in this class clears isStopCollider once it is set.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyMoveController : MonoBehaviour  
{
	public bool m_CanMove = true;
	public bool m_CanTutorial = false;
	public float m_MoveSpeed = 10.0f;
	public float m_MoveDistance = 50.0f;
	public float m_StopDistance = 10.0f;
	public float m_SideSpeed = 10.0f;
	public float m_RotateSpeed = 100.0f;
	public int m_Rotation = 90;
	[HideInInspector] public MOVE_OPTION moveOption = MOVE_OPTION.MOVE;


	Transform player;
	bool isMoving;
	float currentSpeed;
	private MoveController moveController;
	private TutorialPlayer tutorialController;
	bool isMoveLeftCollider;
	bool isMoveRightCollider;
	bool isTurnLeftCollider;
	bool isTurnRightCollider;
	bool isStopCollider;

	int currentEuler;
	float moveToX;

	Transform enemyTransform;
	Vector3 prevPosition = Vector3.zero;
	


	// Use this for initialization
	public virtual void Awake () 
	{
		GameObject playerObj = GameObject.FindWithTag("Player");
		// Without a Player-tagged object, setup ends here and leaves player, both controllers and
		// enemyTransform unset.
		if(playerObj == null)
			return;

		Transform transform = playerObj.transform.Find("Character");
		if(transform == null)
			player = playerObj.transform;
		else
			player = transform;

		if(m_CanTutorial == true)
		{
			tutorialController = player.GetComponent(typeof(TutorialPlayer) as Type) as TutorialPlayer;
		}
		else
		{
			moveController = player.GetComponent(typeof(MoveController) as Type) as MoveController;
		}

		isMoveLeftCollider = false;
		isMoveRightCollider = false;
		isTurnLeftCollider = false;
		isTurnRightCollider = false;
		isStopCollider = false;
		enemyTransform = this.transform;
	}

	public virtual void FixedUpdate() 
	{
		if(m_CanMove == true)
		{
			if(moveOption == MOVE_OPTION.NONE)
				return;

			if(isStopCollider == true)
				return;

			// Movement starts when the player's z is not greater than the enemy's and they are
			// farther apart than m_MoveDistance. It stops when the player's z is greater and they
			// are within m_StopDistance. Between the two cases isMoving keeps its last value.
			if(IsMoveRange(enemyTransform.position, player.transform.position, m_MoveDistance) == true)
				isMoving = true;
			else if(IsStop(enemyTransform.position, player.transform.position, m_StopDistance) == true)
				isMoving = false;

			if(isMoving == true)
			{
				SetCurrentSpeed();

				// Translate works in local space, so the enemy advances along its current facing,
				// and inside FixedUpdate Time.deltaTime is the fixed step.
				Vector3 velocity = Vector3.forward * currentSpeed * Time.deltaTime;
				enemyTransform.Translate(velocity);		
			}	
		}	
	}

	public virtual void Update()
	{
		if(m_CanMove == true)
		{
			if(isMoveLeftCollider == true)
				isMoveLeftCollider = MoveSide(moveToX);

			if(isMoveRightCollider == true)
				isMoveRightCollider = MoveSide(moveToX);

			Vector3 delta = enemyTransform.position - prevPosition;
			Vector3 direction = Vector3.zero;

			// The new heading is this frame's travel direction rotated 90 degrees left: moving +z
			// gives left (-x) and moving +x gives forward. Changes under 0.05 per frame leave
			// direction at zero.
			if(isTurnLeftCollider == true)
			{
				if(delta.x < -0.05f)
					direction = Vector3.back;
				else if(delta.x > 0.05f)
					direction = Vector3.forward;
				else if(delta.z > 0.05f)
					direction = Vector3.left;
				else if(delta.z < -0.05f)
					direction = Vector3.right;

				isTurnLeftCollider = MoveTurn(direction);
			}

			if(isTurnRightCollider == true)
			{
				if(delta.x < -0.05f)
					direction = Vector3.forward;
				else if(delta.x > 0.05f)
					direction = Vector3.back;
				else if(delta.z > 0.05f)
					direction = Vector3.right;
				else if(delta.z < -0.05f)
					direction = Vector3.left;

				isTurnRightCollider = MoveTurn(direction);
			}

			// prevPosition is stored after both turn checks so that the next frame's delta covers
			// exactly one frame.
			prevPosition = enemyTransform.position;
		}
	}

	public virtual bool IsStop(Vector3 startPosition, Vector3 targetPosition, float distance)
	{
		float actualDistance = Vector3.Distance(startPosition, targetPosition);
		bool isBack = (targetPosition.z > startPosition.z);
		
		if(isBack == true && actualDistance <= distance)
			return true;
			
		return false;		
	}
	
	public virtual bool IsMoveRange(Vector3 startPosition, Vector3 targetPosition, float distance)
	{
		float actualDistance = Vector3.Distance(startPosition, targetPosition);
		bool isBack = (targetPosition.z > startPosition.z);
		
		if(isBack == false && actualDistance > distance) 
			return true;
			
		return false;
	}
	
	
	public virtual void SetCurrentSpeed()
	{
		if(m_CanTutorial == true)
		{
			if(tutorialController == null)
			{
				tutorialController = player.GetComponent(typeof(TutorialPlayer) as Type) as TutorialPlayer;
				if(tutorialController == null)		
					return;
			}

			currentSpeed = tutorialController.speedForward;
		}
		else
		{
			if(moveController == null)
			{
				moveController = player.GetComponent(typeof(MoveController) as Type) as MoveController;
				if(moveController == null)		
					return;
			}
			
			// Example: player max 20, current 10 and m_MoveSpeed 10 give a rate of 0.5 and a speed
			// of 5. If no controller is found, currentSpeed keeps its previous value.
			float maxSpeed = moveController.speedForward;
			float myPlayerSpeed = moveController.GetCurrentSpeed();
			float rate = (float)myPlayerSpeed / (float)maxSpeed;
			
			currentSpeed = (float)m_MoveSpeed * rate;
		}
	}
	
	public virtual void OnTriggerEnter(Collider other) 
	{
		string colTag = other.tag;
		if(colTag == "MOVE_LEFT")
		{	
			if(moveOption == MOVE_OPTION.LEFT)
			{						
				moveToX = GetMovePosition(true);
				isMoveLeftCollider = true;
			}
		}
		else if(colTag == "MOVE_RIGHT")
		{
			if(moveOption == MOVE_OPTION.RIGHT)
			{
				moveToX = GetMovePosition(false);
				isMoveRightCollider = true;
			}
		}
		else if(colTag == "TURN_LEFT")
		{
			if(moveOption == MOVE_OPTION.TURN_LEFT)
			{	
				// currentEuler records the starting yaw, truncated to whole degrees.
				currentEuler = (int)transform.rotation.eulerAngles.y;			
				isTurnLeftCollider = true;
			}
		}
		else if(colTag == "TURN_RIGHT")
		{
			if(moveOption == MOVE_OPTION.TURN_RIGHT)
			{
				currentEuler = (int)transform.rotation.eulerAngles.y;
				isTurnRightCollider = true;
			}
		}
		else if(colTag == "STOP")
		{
			if(moveOption == MOVE_OPTION.STOP)
			{
				isStopCollider = true;
			}
		}
		
		else if(colTag == "MOVE_LEFT_POWER")
		{	
			moveToX = GetMovePosition(true);
			isMoveLeftCollider = true;
		}
		else if(colTag == "MOVE_RIGHT_POWER")
		{
			moveToX = GetMovePosition(false);
			isMoveRightCollider = true;
		}
		else if(colTag == "TURN_LEFT_POWER")
		{
			currentEuler = (int)transform.rotation.eulerAngles.y;
			isTurnLeftCollider = true;
		}
		else if(colTag == "TURN_RIGHT_POWER")
		{
			currentEuler = (int)transform.rotation.eulerAngles.y;
			isTurnRightCollider = true;
		}
		else if(colTag == "STOP_POWER")
		{
			isStopCollider = true;
		}
	}
	
	public virtual bool MoveSide(float target)
	{
		bool sideFlag = false;
		
		// MoveTowards never overshoots. At m_SideSpeed 10 and a 0.02 s frame, x moves 0.2 per
		// call, and true is returned while x is still at least 0.05 from the target, which keeps
		// the side flag set.
		if (IsApproximately(enemyTransform.position.x, target, 0.05f) == false)
		{	
			float newX = Mathf.MoveTowards(enemyTransform.position.x, target, m_SideSpeed * Time.deltaTime);
			
			enemyTransform.position = new Vector3(newX, enemyTransform.position.y, enemyTransform.position.z);
			
			sideFlag = true;	
		}
		
		return sideFlag;	
	}
	
	public virtual bool MoveTurn(Vector3 direction)
	{
		// A zero direction returns true, so the turn flag stays set and the next frame retries.
		// Otherwise Quaternion.Lerp clamps its factor to 1, so with m_RotateSpeed 100 and a 0.016
		// s frame (1.6) it snaps to the new heading in one step, and false clears the flag.
		if(direction == Vector3.zero)
			return true;
			 		
		Quaternion rotation = Quaternion.LookRotation(direction);		
		enemyTransform.rotation = Quaternion.Lerp(enemyTransform.rotation, rotation, m_RotateSpeed * Time.deltaTime);
		
		return false;	
	}
	
	public virtual bool MoveTurnLeft(int rotation)
	{
		bool turnFlag = false;
		
		// 0 or 360 도 검사ㅁ함..
		float positive360 = enemyTransform.rotation.eulerAngles.y - 360;
		if(enemyTransform.rotation.eulerAngles.y != 0 && positive360 < rotation)
			return turnFlag;
		
		
		int i = (int)Mathf.MoveTowards(enemyTransform.rotation.eulerAngles.y, (float)rotation, m_RotateSpeed * Time.deltaTime);
		Quaternion targetRotation = Quaternion.Euler(0, i, 0);
		enemyTransform.rotation = targetRotation;
		
		turnFlag = true;			
		return turnFlag;
	}
	
	public virtual bool MoveTurnRight(int rotation)
	{
		bool turnFlag = false;
		
		int negative360 = 360 - rotation;
		// Stops once y is past rotation or equals 360 minus rotation; for a rotation of 90 that
		// means above 90 or exactly 270.
		if(enemyTransform.rotation.eulerAngles.y > rotation 
			|| enemyTransform.rotation.eulerAngles.y == negative360)
			return turnFlag;
		
		
		int i = (int)Mathf.MoveTowards(enemyTransform.rotation.eulerAngles.y, (float)rotation, m_RotateSpeed * Time.deltaTime);
		Quaternion targetRotation = Quaternion.Euler(0, i, 0);
		enemyTransform.rotation = targetRotation;
		
		turnFlag = true;						
		return turnFlag;
	}
	
	public virtual bool IsApproximately(float a, float b, float tolerance)
	{
		return Mathf.Abs(a - b) < tolerance;
	}
	
	public virtual float GetMovePosition(bool isLeft)
	{
		float[] trackX = null;

		if(m_CanTutorial == true)
		{
			if(tutorialController == null)
			{
				tutorialController = player.GetComponent(typeof(TutorialPlayer) as Type) as TutorialPlayer;
				if(tutorialController == null)		
					return (float)0;
			}

			trackX = tutorialController.trackValueX;
		}
		else
		{
			if(moveController == null)
			{
				moveController = player.gameObject.GetComponent(typeof(MoveController) as Type) as MoveController;
				if(moveController == null)		
					return (float)0;
			}
			
			trackX = moveController.trackX;	
		}

		
		int arrayLength = trackX.Length;

		// Finds the lane whose x is within 0.05 of the enemy's, and with no match index ends at
		// the array length.
		int index = 0;
		for (; index < arrayLength; index++) 
		{
			if (IsApproximately(trackX[index], enemyTransform.position.x, 0.05f))
			{
				break;
			}  		
		}
		
		int moveIndex;
		moveIndex = 0;
		
		if (isLeft)
		{
			moveIndex = index - 1;
		}
		else
		{
			moveIndex = index + 1;
		}
		
		// The index is clamped to 0..2, so only the first three lanes are reachable. Example:
		// trackX {-3,0,3} and x 0 give index 1, so left returns -3 and right returns 3; at x 3,
		// right stays at 3.
		if (moveIndex < 0)
		{
			moveIndex = 0;
		}
		if (moveIndex > 2)
		{
			moveIndex = 2;
		}
				
		return trackX[moveIndex];
	}
	
	public virtual bool GetMoveState()
	{
		return this.isMoving;	
	}
	
	/// <summary>
	/// A value set here holds only until a FixedUpdate range test sets isMoving again.
	/// </summary>
	public virtual void SetMoveState(bool moveState)
	{
		this.isMoving = moveState;
	}
}
