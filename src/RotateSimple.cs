/*
 * Turns the object by rotationVector degrees every frame, so its speed follows the frame rate.
 */
using UnityEngine;

public class RotateSimple : MonoBehaviour {
	public Vector3 rotationVector = Vector3.zero;
	
	void Update()
	{
		transform.Rotate(rotationVector);
	}
}
