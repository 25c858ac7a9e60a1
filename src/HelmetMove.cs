using System;
using UnityEngine;

[System.Serializable]
public class HelmetMove : MonoBehaviour {
	// Config
	public float m_MoveSpeedX = 5.0f;		// X movement speed
	public float m_MoveSpeedY = 5.0f;		// Y movement speed
	public float m_MoveSpeedZ = 30.0f;		// Z movement speed
	public Vector3 m_Rotation = new Vector3(30.0f, 10.0f, 30.0f);	// Roation value
	public float m_DistroyDistance = 10.0f;	// Destroy distance
	public float m_Decay = 2.0f;			// Moving speed decay
	// Value
	private GameObject helmetObject;
	private float currentSpeed;
	private MoveController moveController;
	// Static
	[NonSerialized]
	public static bool isMoving = false;	// Is helmet moving?

	/// <summary>
	/// The flag is static, so each new helmet starts still until it is told to move.
	/// </summary>
	public virtual void  Start (){
		isMoving = false;
		moveController = GameObject.FindWithTag("Player").GetComponent(typeof(MoveController)) as MoveController;
	}
	
	public virtual void  Update (){
		float _moveX;
		float _moveY;
		float _moveZ;
		
		if (isMoving == false) return;
		
		// Get current player speed
		if (moveController != null) currentSpeed = moveController.GetCurrentSpeed();
		else currentSpeed = m_MoveSpeedZ;		// Default speed
		
		// Movement
		_moveX = (-1) * m_MoveSpeedX * Time.deltaTime;
		// The helmet drifts left and up while moving forward at the player's speed.
		_moveY = (1) * m_MoveSpeedY * Time.deltaTime;
		_moveZ = (1) * currentSpeed * Time.deltaTime;
		transform.Translate(_moveX, _moveY, _moveZ, Space.Self);
		// Rotation
		transform.Rotate(m_Rotation * Time.deltaTime, Space.Self);
		// Check destroy distance
		DestroyHelmet();
		
		// Speed decay
		currentSpeed -= m_Decay; 
	}
	
	public virtual void  DestroyHelmet (){
		GameObject _playerObj;
		Vector3 _dest;
		float _distance;
		
		_playerObj = GameObject.FindWithTag("Player");
		if (_playerObj != null) {
			_dest = _playerObj.transform.position;
			_distance = Vector3.Distance(_dest, transform.position);
			// Check destroy distance
			if (_distance > m_DistroyDistance) {
				Destroy(transform.gameObject);
				isMoving = false;
			}
		}
	}
}
