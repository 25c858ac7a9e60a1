/*
 * Moves and spins an environment object while the player is behind it and within moveDistance. X
 * motion is scaled by direction, Y rises only while the object is at or below moveHeight, and Z
 * speed follows the player's current speed plus moveSpeedZ. Every frame it also checks whether the
 * player has passed far enough for the object to be destroyed, which happens only when canDestroy
 * is set. The SetObjectActive coroutine hides a renderer for 0.3 s and puts this object back at
 * the pose saved by Start or SetStartPosition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityScript.Lang;

[System.Serializable]
public class EnvMoveAndRoate : MonoBehaviour {
	public bool canMove = true;
	public bool canDestroy;
	
	//-- direction
	public bool canMoveX = false;
	public bool canMoveY = true;
	public bool canMoveZ = false;
	
	//-- speed
	public float moveSpeedX;
	public float moveSpeedY = 10;
	public float moveSpeedZ;
	
	//-- move distance
	public float moveDistance = 50;
	public float moveHeight = 10;

	public Vector3 moveRotation = new Vector3(0, 0, 0);

	public float distroyDistance = 10;

	/// <summary>
	/// Subtracted from currentSpeed after each moving frame. GetCurrentSpeed overwrites
	/// currentSpeed whenever a MoveController exists, so the decay only builds up without one.
	/// </summary>
	public float decay = 2;
	
	/// <summary>
	/// Sign and scale for X motion. It defaults to 0, which gives no X movement even when canMoveX
	/// is set.
	/// </summary>
	public int direction;
	
	public int dashDestroyPoint = 2;
	public int burstPowerPoint = 5;
	
	public GameObject playerObject;
	
	private float currentSpeed;
	private Vector3 startPosition;
	private Quaternion startRotation;
	private MoveController moveController;
	
	public virtual void Start () {
		if ( playerObject == null )
			playerObject = GameObject.FindWithTag("Player");

		moveController = (MoveController)playerObject.GetComponent(typeof(MoveController));
		if ( moveController == null ) Debug.LogError("Runner - Player Controller is null!!!!");

		startPosition = transform.position;
		startRotation = transform.rotation;
	}
	
	public virtual void Update () {
		if ( canMove == false )
			return;

		// Range uses the straight-line distance, measured from this object to the player.
		if ( IsMoveRange( transform.position, playerObject.transform.position, moveDistance ) ) {

			//-- speed setting				
			if (moveController != null) {
				currentSpeed = moveController.GetCurrentSpeed();
			}

			float moveSpeedAxisX = 0;
			if ( canMoveX ) {
				moveSpeedAxisX = direction * moveSpeedX * Time.deltaTime;
			}

			float moveSpeedAxisY = 0;
			if ( canMoveY ) {
				moveSpeedAxisY = moveSpeedY * Time.deltaTime;
			}
			
			float moveSpeedAxisZ = 0;
			if ( canMoveZ ) {
				moveSpeedAxisZ = (currentSpeed + moveSpeedZ ) * Time.deltaTime ;
			}
			
			// Once y exceeds moveHeight, all translation stops, including X and Z, but rotation
			// continues.
			if ( transform.position.y <= moveHeight )
				transform.Translate(moveSpeedAxisX, moveSpeedAxisY, moveSpeedAxisZ, Space.World);
			
			//-- rotation
			transform.Rotate(moveRotation * Time.deltaTime, Space.World );

			currentSpeed -= decay;
		}

		//-- destroy
		DestroyObject();
	}

	/// <summary>
	/// Finds the player by tag on each call instead of using playerObject.
	/// </summary>
	public virtual void DestroyObject() {
		GameObject player = GameObject.FindWithTag("Player");
		if (  player != null ) {
			Vector3 playerPosition = player.transform.position;
			float distance = Vector3.Distance( playerPosition, transform.position );

			// Distance is straight-line, so the object is removed only when canDestroy is set and
			// the player has passed it on Z and is farther than distroyDistance.
			if (playerPosition.z > transform.position.z && distance > distroyDistance) {
				if ( canDestroy )
					Destroy(transform.gameObject);
			}
		}
	}

	
	/// <summary>
	/// Must be started as a coroutine. It restores the pose of this object's transform, not that of
	/// _object.
	/// </summary>
	public virtual IEnumerator  SetObjectActive ( GameObject _object  ){
		if ( _object != null ) {
			if ( _object.renderer != null )
				_object.renderer.enabled = false;

			yield return new WaitForSeconds(0.3f);
			if ( _object.renderer != null )
				_object.renderer.enabled = true;
	
			transform.position = startPosition;
			transform.rotation = startRotation;
		}
	}

	/// <summary>
	/// Saves the current pose as the one SetObjectActive restores.
	/// </summary>
	public virtual void SetStartPosition() {
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	/// <summary>
	/// True only when the target is not ahead on Z and is within the distance. With the object at
	/// z=100 and the player at z=60 and 40 units away, a distance of 50 gives true; a player at
	/// z=101 gives false.
	/// </summary>
	public virtual bool IsMoveRange( Vector3 startPosition, Vector3 targetPosition, float distance ) {
		float currentDistance = Vector3.Distance( startPosition, targetPosition );
		bool isForward = targetPosition.z > startPosition.z ? true : false;

		if ( isForward == false && currentDistance <= distance )
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Logs the first contact point of the collision.
	/// </summary>
	public virtual void PrintContactInfo( Collision collision ){
		if (collision != null)
			print ("Enemy - " + collision.contacts[0].thisCollider.name + " hit " + collision.contacts[0].otherCollider.name + ", Normal : " + collision.contacts[0].normal + ", Point : " + collision.contacts[0].point);
	}
	
	public virtual void PrintRotation( Collision collision ){
		Quaternion targetRoatation = Quaternion.LookRotation(collision.transform.position - transform.position, transform.up);
		print("Enemy - Target Roatation : " + targetRoatation + ", Eular : " + targetRoatation.eulerAngles);
	}
}
