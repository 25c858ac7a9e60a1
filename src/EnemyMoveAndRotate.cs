/*
 * Moves an enemy along its own local axes while it spins, and removes or recycles it once it is
 * farther than distroyDistance from the Player-tagged object. Start caches the start pose and the
 * player's controller. Each step, run by Update or by DoCheckMove, translates, rotates and then
 * calls DestroyObject. A recycled enemy is hidden briefly by the SetObjectActive coroutine and
 * then put back at the pose saved by Start or SetStartPosition.
 */
using System;
using System.Collections;
using UnityEngine;
	
/// <summary>
/// Enemy move and rotate.
/// </summary>
[Serializable]
public class EnemyMoveAndRotate : MonoBehaviour 
{
	public bool canMove = false;
	public bool canDestroy = true;
	public bool canMoveX = true;
	public bool canMoveY = true;
	public bool canMoveZ = true;
	public bool canTutorial = false;
	public int destroyScore = 25;
	public float moveSpeedX = 5.0f;
	public float moveSpeedY = 5.0f;
	public float moveSpeedZ = 30.0f;
	public Vector3 moveRotation = new Vector3(30, 10, 30);
	public float distroyDistance = 10.0f;
	public float decay = 2.0f;
	public int direction = 0;	// 0 none, -1 left, 1 right / For X axis
	public int burstPowerPoint = 5; 
	
	private float currentSpeed = 30;
	private Vector3 startPosition;
	private Quaternion startRotation;
	private MoveController moveController = null;
	private TutorialPlayer playerTutorial = null;
	private Transform enemyTransform;
	private ColliderType colliderDirection = ColliderType.COL_NONE;

	/// <summary>
	/// Start this instance.
	/// </summary>
	public virtual void Start()
	{
		// Both branches need a Player-tagged object at Start; in tutorial mode moveController
		// stays null, so currentSpeed is never refreshed from the player.
		if(canTutorial)
		{
			playerTutorial = (TutorialPlayer) GameObject.FindWithTag ("Player").GetComponent("TutorialPlayer");
		}
		else
		{
			moveController = (MoveController) GameObject.FindWithTag("Player").GetComponent(typeof(MoveController));
		}
		
		startPosition = transform.position;
		startRotation = transform.rotation;
		enemyTransform = transform;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public virtual void Update()
	{
		if(canMove)
		{
			if(moveController != null) currentSpeed = moveController.GetCurrentSpeed();
			
			float moveDirectionX = 0;
			float moveDirectionY = 0;
			float moveDirectionZ = 0;
			
			if(canMoveX) moveDirectionX = direction * moveSpeedX * Time.deltaTime;
			if(canMoveY) moveDirectionY = moveSpeedY * Time.deltaTime;
			// Forward step adds the player's speed to moveSpeedZ; without a controller
			// currentSpeed starts at 30 and loses decay each step: 60 units/s, then 58, and Z
			// motion stops after 30 steps.
			if(canMoveZ) moveDirectionZ = (currentSpeed + moveSpeedZ) * Time.deltaTime;
			
			// Translate uses local space and Rotate turns those axes every step, so the path
			// curves according to moveRotation.
			enemyTransform.Translate(moveDirectionX, moveDirectionY, moveDirectionZ); 
			enemyTransform.Rotate(moveRotation * Time.deltaTime);
			DestroyObject();
			// Subtracted once per step and not scaled by deltaTime; with a MoveController the next
			// step overwrites it.
			currentSpeed -= decay;
		}
	}
	
	/// <summary>
	/// Dos the check move.
	/// </summary>
	public virtual void DoCheckMove()
	{
		if(canMove)
		{
			if(moveController != null) currentSpeed = moveController.GetCurrentSpeed();
			
			float moveDirectionX = 0;
			float moveDirectionY = 0;
			float moveDirectionZ = 0;
			
			if(canMoveX) moveDirectionX = direction * moveSpeedX * Time.deltaTime;
			if(canMoveY) moveDirectionY = moveSpeedY * Time.deltaTime;
			if(canMoveZ) moveDirectionZ = (currentSpeed + moveSpeedZ) * Time.deltaTime;
			
			enemyTransform.Translate(moveDirectionX, moveDirectionY, moveDirectionZ); 
			enemyTransform.Rotate(moveRotation * Time.deltaTime);
			DestroyObject();
			currentSpeed -= decay;
		}
	}
	
	/// <summary>
	/// Destroies the object.
	/// </summary>
	public virtual void DestroyObject()
	{
		GameObject player = GameObject.FindWithTag ("Player");
		if(player != null)
		{
			Vector3 playerPosition = player.transform.position;
			float playerEnemyDistance = Vector3.Distance(playerPosition, transform.position);
			
			if(playerEnemyDistance > distroyDistance)
			{
				// A kept enemy is recycled only once, since canDestroy becomes true; both paths
				// clear canMove, so it stays still until something sets canMove again.
				if(canDestroy) {
					Destroy(enemyTransform.gameObject);
					
				} else {
					StartCoroutine(SetObjectActive(this.gameObject));
					canMove = false;
					canDestroy = true;
				}
				
				canMove = false;
			}
		}

	}
	
	/// <summary>
	/// Sets the object active.
	/// </summary>
	/// <returns>The object active.</returns>
	/// <param name="object">Object.</param>
	public virtual IEnumerator SetObjectActive(GameObject _object)
	{
		if(_object != null)
		{
			if(_object.renderer != null) _object.renderer.enabled = false;
			
			yield return new WaitForSeconds(0.3f);
			
			if(_object.renderer != null) _object.renderer.enabled = true;
			
			// Resets this component's cached transform rather than _object's, after the 0.3 s
			// hidden span.
			enemyTransform.position = startPosition;
			enemyTransform.rotation = startRotation;
		}
	}

	/// <summary>
	/// Sets the start position.
	/// </summary>
	public virtual void SetStartPosition()
	{
		startPosition = transform.position;
		startRotation = transform.rotation;
		enemyTransform = transform;
	}

}
