/*
 * Keeps the GameObject's own active flag in step with this component's enabled state.
 */
using UnityEngine;

[System.Serializable]
public class ActiveState : MonoBehaviour {
	public void OnEnable() {
		if(!gameObject.activeSelf) gameObject.SetActive(true);
	}
	
	public void OnDisable() {
		// Disabling just this component therefore deactivates the whole GameObject too.
		if(gameObject.activeSelf) gameObject.SetActive(false);
	}
}
