/*
 * Serializable record of a day number with twelve per-month integer values, with no behavior of
 * its own.
 */
using UnityEngine;
using System;

[Serializable]
public class DayMissionMix
{
	public int day;
	public int month1;
	public int month2;
	public int month3;
	public int month4;
	public int month5;
	public int month6;
	public int month7;
	public int month8;
	public int month9;
	public int month10;
	public int month11;
	public int month12;
}
