/*
 * When enabled, sets the sibling UILabel to the Korean or English message, depending on
 * ComData.isKoreaVersion.
 */
using System;
using UnityEngine;

[Serializable]
public class UILabelLocalize : MonoBehaviour
{
	public string messageKor;
	public string messageEng;

	public virtual void  OnEnable ()
	{
		UILabel lb = ((UILabel)(this.GetComponent(typeof(UILabel))));

		if(lb == null) {
			Debug.LogError("Lebel Component is NULL. Do not setting Message.") ;
		} else {
			if(typeof(ComData) != null && ComData.isKoreaVersion) {
				lb.text = messageKor;
			} else if(typeof(ComData) != null && !ComData.isKoreaVersion) {
				lb.text = messageEng;
			}
		}
	}
}
