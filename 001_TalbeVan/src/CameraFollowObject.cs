/*
 * Keeps this object below the main camera at the distance measured between them at wake. Each
 * frame it eases toward that spot.
 */
using UnityEngine;

public class CameraFollowObject : MonoBehaviour 
{
	private Transform target;
	private float offset;

	private void Awake ()
	{
		target = Camera.main.transform;
		offset = (target.position - transform.position).magnitude;
	}

	private void Update ()
	{
		Vector3 wantedPosition = target.position + Vector3.up * -offset;
		transform.position = Vector3.Lerp (transform.position, wantedPosition, Time.deltaTime * 2.5f);
	}
}
