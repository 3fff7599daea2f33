/*
 * Pans the camera over the X/Z plane from a pan gesture. Each move event sets a target, and Update
 * eases the camera toward it. The target is clamped to ±100 on X and Z. gestureEnded goes false
 * while the gesture moves and true again 0.2 s after it completes, unless a new gesture starts in
 * between.
 */
using UnityEngine;
using System.Collections;

public class CameraTouchPan : MonoBehaviour 
{	
	public Transform lookAtPoint;
	public Transform grid;
	public Vector3 target;

	private PanActionTI recognizer;
	public bool canPan = true;
	public bool gestureEnded = true;

	private void Start()
	{
		recognizer = new PanActionTI ();

		// Only on iPhone is one touch enough to pan; elsewhere the recognizer keeps its own
		// minimum.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			recognizer.minimumNumberOfTouches = 1;
		recognizer.gestureRecognizedEvent += (r) =>
		{
			// A new gesture starting within the 0.2 s grace stops the pending end.
			if (!gestureEnded)
				StopCoroutine("GestureEnded");
		};
		recognizer.gestureMovedEvent += (r) =>
		{
			gestureEnded = false;
			// Screen Y of the delta drives world Z, and the delta is subtracted, so the camera
			// moves against the drag.
			target = transform.position - new Vector3(recognizer.deltaTranslation.x, 0, recognizer.deltaTranslation.y);
		};
		recognizer.gestureCompleteEvent += (r) =>
		{
			if (!gestureEnded)
				StartCoroutine("GestureEnded");
		};

		TouchInput.AddActionSimulator (recognizer);	
	}

	IEnumerator GestureEnded ()
	{
		yield return new WaitForSeconds (0.20f);
		gestureEnded = true;
	}

	private void Update ()
	{
		if (!canPan)
			return;

		// A zero target, the value before any move event, leaves the camera where it is.
		if(target != Vector3.zero)
		{
			target.x = Mathf.Clamp (target.x, -100, 100);
			target.z = Mathf.Clamp (target.z, -100, 100);

			transform.position = Vector3.Lerp (transform.position, target, Time.deltaTime * 5.55f);
		}
	}
}
