/*
 * Per-target values for points, hit location and time bonus.
 */
using UnityEngine;

public class Target : MonoBehaviour {
	public int Points;
	public BodyShotLocation BodyLocation;
	public int TimeIncrease;
}
