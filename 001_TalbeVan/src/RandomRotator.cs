/*
 * Spins the object about axis at speed degrees per second while canRotate is set.
 */
using UnityEngine;

public class RandomRotator : MonoBehaviour {
	public bool canRotate = false;
	public float speed = 5;
	public Vector3 axis = new Vector3 (0, 0, 1);

	void Update () {
		if (canRotate)
			transform.Rotate (axis * Time.deltaTime * speed);			 	
	}
}
