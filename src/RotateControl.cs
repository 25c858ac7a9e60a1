/*
 * Spins its object each frame by rotateSpeed degrees per second around its local axes while
 * canRotate is set, so speed does not depend on frame rate.
 */
using UnityEngine;

[System.Serializable]
public class RotateControl : MonoBehaviour
{
	public bool canRotate = true;
    public Vector3 rotateSpeed = new Vector3(0, 100, 0);
	
	private Transform rotateTransform;

	public virtual void Start()
	{
		rotateTransform=transform;
	}

	// Update is called once per frame
	public virtual void Update()
	{
		if(canRotate) rotateTransform.Rotate(rotateSpeed*Time.deltaTime);
	}

	// Run
	public virtual void Main(){}
}
