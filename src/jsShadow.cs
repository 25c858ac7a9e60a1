using System;
using UnityEngine;

/// <summary>
/// Js shadow.
/// </summary>
[Serializable]
public class jsShadow : MonoBehaviour 
{	
	//Class private variables
	private float initPositionY;
	
	//Called whenever this script is loaded into a scene
	/// <summary>
	/// Start this instance.
	/// </summary>
	public virtual void Start(){
		// Keeps the height the shadow has at Start; later moves only change x and z.
		initPositionY = transform.position.y;
	}
	
	//Called every frame
	/// <summary>
	/// Update this instance.
	/// </summary>
	public virtual void Update()
	{
		// Runs every frame so the shadow follows the parent sideways while its height stays fixed.
		transform.position = new Vector3(transform.position.x, initPositionY, transform.position.z);
	}
	
	public virtual void hidden()
	{ 
		// Needs a Renderer on this object; without one, accessing enabled fails.
		gameObject.renderer.enabled = false;            
	}

	public virtual void show()
	{ 
		gameObject.renderer.enabled = true;            
	}
}
