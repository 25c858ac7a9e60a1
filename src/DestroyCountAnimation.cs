/*
 * Floats its object upward at 100 units per second in local space and destroys it after one
 * second.
 */
using UnityEngine;

[System.Serializable]
public class DestroyCountAnimation : MonoBehaviour {
	// Value
	private float m_controlTime = 0;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
		m_controlTime += Time.deltaTime;
		// Destroy Animation
		if (m_controlTime >= 1) Destroy(gameObject);
		
		// Move up
		transform.localPosition += new Vector3(0, 100 * Time.deltaTime, 0);
	}
}
