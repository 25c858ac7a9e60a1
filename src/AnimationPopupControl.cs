using UnityEngine;

[System.Serializable]
public class AnimationPopupControl : MonoBehaviour
{
	public UILabel labelDesc;
	// Use this for initialization
	public virtual void Start ()
	{
		
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		
	}
	
	/// <summary>
	/// Descriptions the specified data.
	/// </summary>
	/// <param name='data'>
	/// Data.
	/// </param>
	public virtual void setDescription( string data )
	{
		if( labelDesc != null )
			labelDesc.text = data;
	}
	
	//애니메이션이 끝남을 감지함.
	public virtual void OnAnimationEnd()
	{
		// Called at the end of the popup's animation. Destroying the GameObject removes the popup,
		// so it is shown once per instance.
		Object.Destroy( this.gameObject );
	}
}
