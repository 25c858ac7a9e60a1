/*
 * When an object tagged "Player" enters the trigger and the pickup is enabled, sends it a
 * "GameSpeedUp" message carrying m_GameSpeedUpCount; the pickup itself stays in place.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameSpeedUp : MonoBehaviour {
	public bool  		m_CanGameSpeedUp            = true;

	public float	    m_GameSpeedUpCount          = 3f;

	public virtual void  Start ()   {}
	
	public virtual void  Update ()   {}

	public virtual void  OnTriggerEnter ( Collider other ){
	    if ( m_CanGameSpeedUp == false ) {
            return;
        }

		if (other.gameObject.tag == "Player"){
			other.SendMessage("GameSpeedUp", m_GameSpeedUpCount, SendMessageOptions.DontRequireReceiver);
		}
	}
}
