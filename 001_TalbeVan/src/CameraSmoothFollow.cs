/*
 * Moves the camera toward a point above the target, along the target's up axis, and keeps it
 * looking at the target with the player's forward as its up. A duplicate instance destroys its own
 * object. Nothing moves while no player is assigned.
 */
using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour {

	public static CameraSmoothFollow instance;
	public Transform target;
	public Player player;
	public float distance;
	public float height;
	public float damping;

	private MovementPad2 mvpad;

	private Vector3 _previousPosition;
	private Vector2 tilt;
	private Vector3 targetPosition;
	private float hadjustment;
	private float hdamping;

	private void Awake ()
	{
		float[] distances = new float[32];
		distances = Camera.main.layerCullDistances;
		// Only layer 10 gets a cull distance: objects on it farther than 250 units are not drawn,
		// and other layers keep the values just read.
		distances[10] = 250;
		Camera.main.layerCullDistances = distances;
		
		if(instance != null)
			Destroy(this.gameObject);
		else instance = this;

	}

	private void Update ()
	{
		if(player == null)
			return;
		
		// The extra height is held between 0 and 30 before it is added to height.
		hadjustment = Mathf.Clamp (hadjustment, 0 ,30);

		tilt = new Vector2 (Mathf.Lerp (-1, 1, Input.acceleration.x), Mathf.Lerp (-1, 1, Input.acceleration.y));

		targetPosition = target.position + target.up * (height + hadjustment);	
		transform.position = Vector3.Lerp (transform.position, targetPosition, Time.deltaTime * damping);

		if (!Core.instance.isGameOver)
		{
			transform.LookAt (target, player.transform.forward);
		}
		else
		{
			transform.LookAt (target, player.transform.forward);
		}
	}
}
