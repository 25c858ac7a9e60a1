/*
 * Keeps this object a set distance behind the main camera on each LateUpdate. It takes the
 * camera's position, pulls z back by followDistance (or by dangerDistance in danger mode) and
 * lowers y by camHeight, the camera height read once in Start. SetDangerMode switches modes and
 * starts a countdown, speedUpTime going in and speedDownTime going out, during which the offset is
 * blended instead of jumping. MoveNormal writes a world position, while MoveChild, chosen by
 * movingChild, writes the result as localPosition in the camera's local space.
 */
using UnityEngine;
using System;

[Serializable]
public class FollowMoveController : MonoBehaviour 
{		
	public bool movingChild = false;
	public float followDistance = 10;
	public float dangerDistance = 5;
	public float speedUpTime = 0.3f;
	public float speedDownTime = 1.0f;
	
	public Transform targetPlayer;
	MoveController moveController;
	
	float transitionTime= 0;
	bool isDangerMode = false;
	float camHeight;
					
	Transform mainTransform;
		
	// Use this for initialization
	public virtual void Start () 
	{		
		if (targetPlayer == null)
		{
			GameObject result = GameObject.FindWithTag("Player");
			if (result != null)
				targetPlayer = result.transform;
		}

		moveController = targetPlayer.GetComponent(typeof(MoveController) as Type) as MoveController;
			
		isDangerMode = false;
		// camHeight is fixed here, so the world y ends at 0 while the camera stays at its starting
		// height, and the object follows only later vertical changes.
		camHeight = Camera.main.transform.position.y;
		mainTransform = transform;
	}
	
	public virtual void LateUpdate () 
	{
		if (movingChild == true)
			MoveChild();
		else
			MoveNormal();
	}
	
	public virtual void MoveNormal()
	{
		Transform transform = Camera.main.transform;
		
		Vector3 targetPos = transform.position;
		
		transitionTime -= Time.deltaTime;
		if(transitionTime < 0)
			transitionTime = 0;

		// Example: entering danger with followDistance 10, dangerDistance 5 and speedUpTime 0.3,
		// with 0.15 s left the blend factor is 0.5 and the offset is 7.5. When the timer reaches
		// 0, the exact danger or follow offset below takes over.
		if (transitionTime > 0)
		{
			float newDistance = 0;
			float currentDistance = 0;
			
			if (isDangerMode)
			{
				currentDistance = (speedUpTime - transitionTime) / speedUpTime;
				newDistance = Mathf.Lerp(followDistance, dangerDistance, (speedUpTime - transitionTime)/ speedUpTime);	
			}
			else 
			{
				currentDistance = (speedDownTime - transitionTime) / speedDownTime;
				newDistance = Mathf.Lerp(dangerDistance, followDistance, (speedDownTime - transitionTime)/ speedDownTime);	
							
			}			
			
			mainTransform.position = targetPos;
			float posZ = mainTransform.position.z - newDistance;		
			Vector3 temp01 = mainTransform.position;
			temp01.z = posZ;
			mainTransform.position = temp01;

			float posY = mainTransform.position.y - camHeight;
			Vector3 temp02 = mainTransform.position;
			temp02.y = posY;
			mainTransform.position = temp02;
		}
		else if (isDangerMode == true)
		{
			targetPos.z -= dangerDistance;

			mainTransform.position = targetPos;
			float posY = mainTransform.position.y - camHeight;
			Vector3 temp01 = mainTransform.position;
			temp01.y = posY;
			mainTransform.position = temp01;
		}
		else
		{
			mainTransform.position = targetPos;
			float posZ = mainTransform.position.z - followDistance;
			Vector3 temp01 = mainTransform.position;
			temp01.z = posZ;
			mainTransform.position = temp01;

			float posY = mainTransform.position.y - camHeight;
			Vector3 temp02 = mainTransform.position;
			temp02.y = posY;
			mainTransform.position = temp02;
		}
	}
	

	public virtual void MoveChild()
	{
		// In this method the local variable transform is the camera, and this.transform is the
		// object being placed.
		Transform transform = Camera.main.transform;
		
		Vector3 targetPos = transform.position;
		
		transitionTime -= Time.deltaTime;
		if(transitionTime < 0)
			transitionTime = 0;
		
		if (transitionTime > 0)
		{	
			float newDistance = 0;			
			if (isDangerMode)
			{
				float currentDistance = (speedUpTime - transitionTime) / speedUpTime;
				
				targetPos.z -= dangerDistance;
				// Each frame blends from the object's current world z toward the target z by a
				// factor that grows to 1, so the motion eases in instead of blending between two
				// fixed distances.
				newDistance = Mathf.Lerp(this.transform.position.z, targetPos.z, (speedUpTime - transitionTime)/ speedUpTime);			
			}
			else 
			{
				float currentDistance = (speedDownTime - transitionTime) / speedDownTime;
				
				targetPos.z -= followDistance;
				newDistance = Mathf.Lerp(this.transform.position.z, targetPos.z, (speedDownTime - transitionTime)/ speedDownTime);								
			}
			
			targetPos.z = newDistance;
			targetPos.y = targetPos.y - camHeight;
			mainTransform.localPosition = transform.InverseTransformPoint(targetPos);
		}
		else if (isDangerMode == true)
		{
			targetPos.z -= dangerDistance;
			targetPos.y = targetPos.y - camHeight;
			mainTransform.localPosition = transform.InverseTransformPoint(targetPos);
		}
		else
		{
			targetPos.z -= followDistance;			
			targetPos.y = targetPos.y - camHeight;
			mainTransform.localPosition = transform.InverseTransformPoint(targetPos);
		}
	}
		
	public virtual void SetDangerMode(bool mode)
	{
		isDangerMode = mode;
		// Calling again with the same mode restarts the countdown.
		if (isDangerMode)
			transitionTime = speedUpTime;
		else
			transitionTime = speedDownTime;
	}
}
