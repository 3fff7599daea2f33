/*
 * Eases the camera toward a point above a selected world, keeping its starting distance from the
 * origin plus 100.
 */
using UnityEngine;

public class WorldSelectCamera : MonoBehaviour {
	Vector3 target;
	float correction = 100;
	float distance = 20;

	void Start(){
		distance = (transform.position - Vector3.zero).magnitude;
		distance += correction;
	}

	void Update(){
		// A zero target means none has been chosen yet, so the camera stays put.
		if(target != Vector3.zero){
			transform.position = Vector3.Lerp(transform.position,target,Time.deltaTime * 5);
		}
	}

	public void MoveToSelectedWorld(GameObject world){
		target = world.transform.position + (world.transform.up * distance);
	}
}
