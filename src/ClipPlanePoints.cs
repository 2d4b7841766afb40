/*
 * Groups four corner points of a plane into one serializable value.
 */
using UnityEngine;

[System.Serializable]
public class ClipPlanePoints{
	public Vector3 UpperLeft;
	public Vector3 UpperRight;
	public Vector3 LowerLeft;
	public Vector3 LowerRight;	
}
