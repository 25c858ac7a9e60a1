/*
 * Follows a target from behind along world Z at a fixed height and can glide between its normal
 * distance and a longer burst distance. The normal distance and height come from the camera's own
 * position on its first LateUpdate. setBurstCamera starts a timed transition, which LateUpdate
 * interpolates each frame until the time runs out.
 */
using System;
using UnityEngine;

// Simple Third Person Camera Control!

[Serializable]
[AddComponentMenu("Camera-Control/BurstRider Camera Control")]
public class jsCameraControl : MonoBehaviour
{
	public Transform target;

	/// <summary>
	/// Taken from the starting position: a camera starting at (0, 3, -8) follows 8 units behind and
	/// 3 above.
	/// </summary>
	private float distance;
	private float height;

	public float burstTransitionDistance = 15;
	public float speedupTime = 0.3f;
	public float speeddownTime = 1.0f;

	private bool isBurstMode = false;
	/// <summary>
	/// Seconds left in the current transition; at zero the camera holds the distance for its
	/// current mode.
	/// </summary>
	private float transitionTime = 0.0f;

	private bool initFlag = false;

	public virtual void LateUpdate ()
	{
		if(!initFlag) {
			distance = -transform.position.z;
			height = transform.position.y;
			initFlag = true;
		}
				
		if (!target) return;
				
		transitionTime -= Time.deltaTime;
		if(transitionTime < 0)
			transitionTime = 0;
				
		if(transitionTime > 0) {
			float transitionDistance;
			if(isBurstMode)
				transitionDistance = Mathf.Lerp(distance, burstTransitionDistance, (speedupTime-transitionTime)/speedupTime);
			else
				transitionDistance = Mathf.Lerp(burstTransitionDistance, distance, (speeddownTime-transitionTime)/speeddownTime);
					
			// Set position to players position
			transform.position = target.position;

			// Move the camera back and up away from the target
			float lDistance = transform.position.z - transitionDistance;
			Vector3 tposition = transform.position;
			tposition.z = lDistance;
			transform.position = tposition;

			float lHeight = transform.position.y + height;
			Vector3 tposition2 = transform.position;
			tposition2.y = lHeight;
			transform.position = tposition2;
		}
		else if(isBurstMode) {
			// Set position to players position
			transform.position = target.position;

			// Move the camera back and up away from the target
			float dDistance = transform.position.z - burstTransitionDistance;
			Vector3 tposition1 = transform.position;
			tposition1.z = dDistance;
			transform.position = tposition1;

			float dHeight = transform.position.y + height;
			Vector3 tposition2 = transform.position;
			tposition2.y = dHeight;
			transform.position = tposition2;
		}
		else {
			// Set position to players position
			transform.position = target.position;

			// Move the camera back and up away from the target
			float nDistance = transform.position.z - distance;
			Vector3 tposition = transform.position;
			tposition.z = nDistance;
			transform.position = tposition;

			float nHeight = transform.position.y + height;
			Vector3 tposition2 = transform.position;
			tposition2.y = nHeight;
			transform.position = tposition2;
		}
	}

	public virtual void setBurstCamera ( bool mode   )
	{
		// Calling with the mode already in effect does nothing, so a running transition is not
		// restarted.
		if(isBurstMode != mode)
		{
			isBurstMode = mode;

			if(isBurstMode)
				transitionTime = speedupTime;
			else
				transitionTime = speeddownTime;
		}
	}

	public virtual void setBurstCamera ( bool mode, float upTime, float downTime, float distance   )
	{
		if(isBurstMode != mode)
		{
			speedupTime = upTime;
			speeddownTime = downTime;
			// The distance parameter shadows the field, so only the burst distance changes and the
			// normal distance stays. The new timings are kept for later calls, but they are stored
			// only when the mode actually changes.
			burstTransitionDistance = distance;

			isBurstMode = mode;

			if(isBurstMode)
				transitionTime = upTime;
			else
				transitionTime = downTime;
		}
	}
}
