/*
 * Pairs a burst GameObject with whether it may move; the one-argument constructor leaves moving
 * off.
 */
using UnityEngine;

[System.Serializable]
public class BurstMoveInfo {
    public GameObject burstObject;
    public bool moveState;
    public BurstMoveInfo(GameObject targetObject) {
        burstObject = targetObject;
        moveState = false;
    }

	public BurstMoveInfo(GameObject targetObject, bool canMove) {
        burstObject = targetObject;
        moveState = canMove;
    }
}
