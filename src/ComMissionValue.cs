/*
 * Serializable pair of mission and completion values with an explanation string.
 */
using UnityEngine;

[System.Serializable]
public class ComMissionValue
{
	public int		missionValue;
	public int		completeValue;
	public string	missionExplain;
}
