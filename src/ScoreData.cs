/*
 * Empty component with no fields or behavior.
 */
using UnityEngine;
using System;

[Serializable]
public class ScoreData : MonoBehaviour
{
}
