/*
 * Bobs its object up and down from its starting local height using a sine of an angle that
 * advances m_Speed degrees per second. The height stays between startHeight and startHeight plus
 * m_MaxUpAndDown.
 */
using UnityEngine;

// 오브젝트 상하 이동

[System.Serializable]
public class ObjectUpAndDown : MonoBehaviour 
{	
	public float m_MaxUpAndDown;
	public float m_Speed;
	private float angle;
	private float toDegress;
	private float startHeight;
	
	public ObjectUpAndDown() 
	{
		m_MaxUpAndDown = 0.5f;
		m_Speed = 600f;
		// At -90 degrees the sine is -1, so the motion starts at the lowest point, equal to
		// startHeight.
		angle = -90f;
		// Converts degrees to radians (pi / 180) for Mathf.Sin.
		toDegress = 0.017453292f;
	}
	
	public virtual void Start () 
	{
		startHeight = transform.localPosition.y;
	}
	
	public virtual void FixedUpdate () 
	{
		// Time.deltaTime returns the fixed timestep inside FixedUpdate, so at 600 degrees per
		// second one cycle takes 0.6 seconds.
		angle += m_Speed * Time.deltaTime;
		// Wrapping keeps the angle within -90 to 270 degrees without changing the sine.
		if (angle > 270)
			angle = angle - 360;
		float h = startHeight + m_MaxUpAndDown * (1 + Mathf.Sin(angle * toDegress)) / 2;
		transform.localPosition = new Vector3(transform.localPosition.x, h, transform.localPosition.z);
	}
}
