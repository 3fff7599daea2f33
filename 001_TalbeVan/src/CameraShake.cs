/*
 * Shakes the camera for a given time by adding a random offset of up to shakeAmount to its local
 * position every frame. The offsets add up from frame to frame. The shake stops early once the
 * time scale drops to zero.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour 
{
	public float shakeAmount = 0.7f;
	
	private float duration;
	private Transform cTransform;
	private Transform target;
	private Vector3 originalPos;
	
	void Awake()
	{
		cTransform = transform;
	}
	
	public void Shake(float time)
	{
		duration = time;
		target = Player.instance.transform;
		StartCoroutine("ShakeCoroutine");
	}
	
	IEnumerator ShakeCoroutine()
	{
		originalPos = cTransform.localPosition;
		
		while (duration > 0 && Time.timeScale > 0.0F)
		{
			// add offset to current position
			cTransform.localPosition += Random.insideUnitSphere * shakeAmount;
			duration -= Time.deltaTime;
			
			yield return new WaitForEndOfFrame();
		}
		
		duration = 0f;
	}
}
