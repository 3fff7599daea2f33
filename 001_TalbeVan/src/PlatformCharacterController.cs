using UnityEngine;

public class PlatformCharacterController : MonoBehaviour {
	private CharacterMotor motor;
	public bool defaultIsWalk;
	public float walkMultiplier = 0.5f;

	// Use this for initialization
	void Start () {
		motor = GetComponent(typeof(CharacterMotor)) as CharacterMotor;

		if(this.motor == null) {
			Debug.Log("Motor is null!!");
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 mv = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0.0f);

		// Diagonals are clamped to length 1, so the squaring below keeps magnitude at most 1; half
		// tilt gives quarter speed.
		if(mv.magnitude > 1.0f) {
			mv = mv.normalized;
		}

		// Curve input so it's a bit easier to control. 
		mv = mv.normalized * Mathf.Pow(mv.magnitude, 2.0f);

		// Rotate to match camera altitude.
		mv = Camera.main.transform.rotation * mv;

		// Rotate to match projection angle.
		// Improper use of oblique projection will cause the FromToRotation function to fail due to determinant of rotation matrix being zero.
		Quaternion rot = Quaternion.FromToRotation(Camera.main.transform.forward * -1.0f, this.transform.up);
		mv = rot * mv;

		// Undo player rotation.
		mv = Quaternion.Inverse(this.transform.rotation) * mv;

		if(walkMultiplier != 1.0f) {
			// Shift inverts the default, so it means run when walking is the default.
			if((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) != defaultIsWalk) {
				mv *= walkMultiplier;
			}
		}

		// Needs a CharacterMotor on this object; Start only logs when none is found.
		this.motor.desiredMovementDirection = mv;
	}
}
