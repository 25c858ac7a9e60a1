/*
 * Spins its object around the world up axis at m_RoateSpeed degrees per second, frame-rate
 * independent, 45 by default.
 */
using UnityEngine;

// 오브젝트 회전

[System.Serializable]
public class ObjectRotate : MonoBehaviour 
{	
	public float m_RoateSpeed;
	private Transform rotateTransform;
	
	public ObjectRotate() 
	{
		m_RoateSpeed = 45;
	}
	
	public virtual void Start () 
	{
		rotateTransform = transform;
	}
	
	public virtual void Update () 
	{
		rotateTransform.Rotate(0, m_RoateSpeed * Time.deltaTime, 0);
	}
}
