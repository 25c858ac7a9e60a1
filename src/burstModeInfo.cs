/*
 * Serializable burst-mode tuning: transition distance plus speed-up, speed-down and power-up
 * times, with constructor defaults.
 */
using UnityEngine;

[System.Serializable]
public class burstModeInfo
{
	public float transitionDistance;
	public float speedUpTime;
	public float speedDownTime;
	public float powerUpTime;
	
	public burstModeInfo()
	{
		transitionDistance = 7f;
		speedUpTime = 0.3f;
		speedDownTime = 1f;
		powerUpTime = 3f;
	}
}
