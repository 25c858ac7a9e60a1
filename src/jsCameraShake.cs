using System;
using UnityEngine;

/// <summary>
/// Js camera shake.
/// </summary>
[Serializable]
public class jsCameraShake : MonoBehaviour 
{	
	//Class public variables
	public float ceof_shake_intensity = 0.2f;
	/// <summary>
	/// Taken off once per frame, not per second, so the shake length depends on frame rate: 0.2 /
	/// 0.05 lasts four frames.
	/// </summary>
	public float shake_decay = 0.05f;
	
	//Class private variables
	private float shake_intensity;
	private Vector3 originPosition;
	private Quaternion originRotation;
	private bool isShaking;
	
	//Called whenever this script is loaded into a scene
	/// <summary>
	/// Start this instance.
	/// </summary>
	public virtual void Start(){
		this.isShaking = false;
	}
	
	//Called every frame
	/// <summary>
	/// Update this instance.
	/// </summary>
	public virtual void Update()
	{
		if(this.shake_intensity > 0)//Do a shake if this script shake_intensity isn't <= 0
		{
			// Offsets are measured from the pose saved in Shake, so repeated frames never drift
			// away from it.
			transform.position = originPosition + UnityEngine.Random.insideUnitSphere * shake_intensity;	//Shake the character by moving the character in random directions
			// The quaternion components are nudged directly and not normalized, so the result is
			// only an approximate rotation.
			transform.rotation = new Quaternion(
				originRotation.x + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * 0.2f,
				originRotation.y + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * 0.2f,
				originRotation.z + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * 0.2f,
				originRotation.w + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * 0.2f);	//Rotate the character camera as well
			this.shake_intensity -= this.shake_decay;	//Minus camera shake from the intensity 
		}
		else if(this.isShaking)								//and if the character is shaking
		{
			// The camera is not moved back to originPosition when the shake ends; the last offset
			// stays.
			this.isShaking = false;									//Set the character to not shaking
		}
	}
	
	//Allows other scripts to call a shake (example. weapon impact scripts)
	/// <summary>
	/// Shake this instance.
	/// </summary>
	public virtual void Shake()
	{
		// Calling Shake again during a shake saves the already shaken pose as the new origin.
		this.originPosition = transform.position;
		this.originRotation = transform.rotation;
		this.shake_intensity = this.ceof_shake_intensity;
		this.isShaking = true;
	}
}
