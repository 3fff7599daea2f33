using UnityEngine;

/// <summary>
/// used for sphere movement
/// </summary>
public class SphereMovement : MonoBehaviour
{
/* public fields */

	/// <summary>
	/// The normal vector of our position
	/// </summary>
	[HideInInspector] public Vector3 upVector;
	
	/// <summary>
	/// The normalized normal vector to Vector3.zero
	/// </summary>
	[HideInInspector] public Vector3 gravityVector;
	
	/// <summary>
	/// The last ground hit below us
	/// </summary>
	[HideInInspector] public RaycastHit hit;
	
	/// <summary>
	/// The height we maintain over the world
	/// </summary>
	public float height = 20f;
	
/* private fields */

	/// <summary>
	/// The world object
	/// </summary>
	private Transform world;
	
	/// <summary>
	/// The layermask of the ground
	/// </summary>
	private int groundMask;
	
	/// <summary>
	/// The transform, but cached
	/// </summary>
	private Transform selfTransform;

    /// <summary>
    /// Raycasts below only hit colliders on the "World" layer.
    /// </summary>
    void Awake()
    {
		groundMask = LayerMask.GetMask("World");
    }

    /// <summary>
	/// This will position, and rotate this transform so that it stays connected
	/// to the tangent plane to the gaming sphere
	/// </summary>
	public void AdjustToSphere()
	{
		// Cache the transform if it hasnt been done
		if (selfTransform == null)
			selfTransform = transform;

		// The direction from our position towards the centre of the sphere
		gravityVector = (Vector3.zero - selfTransform.position).normalized;

		// Initially set the new "up" to be the opposite of the gravity vector
		// Side note:
		// We need to do this incase we no longer detect any planes
		// If we no longer detect a plane, we need our player to continue falling
		// or set the up to be the opposite of gravity
		upVector = -gravityVector;
		
		// On a hit we sit height units above the ground along the outward line, e.g. ground at
		// radius 100 with height 20 puts us at radius 120.
		if (Physics.Raycast(selfTransform.position, gravityVector, out hit, Mathf.Infinity, groundMask))
		{
			// Since we hit, lets set the new height
			selfTransform.position = hit.point + (-gravityVector * height);
			
			// We set the normal of our position on the tangent plane
			upVector = hit.normal;
		}

		// Get the crossproduct between our right and up. This is our forward!
		Vector3 fwd = Vector3.Cross(selfTransform.right, upVector);
		
		// Create a quaternion using LookRotation
		Quaternion rotation = Quaternion.LookRotation(fwd, upVector);
		
		// Set the rotation to be the one we have computed
		selfTransform.rotation = Quaternion.Slerp(selfTransform.rotation, rotation, Time.deltaTime * 10);
	}
	
	/// <summary>
	/// Casts along our own down instead of toward the origin, and sets rotation at once instead of
	/// slerping.
	/// </summary>
	public void AdjustOrientationByUp()
	{
		// Cache the transform if it hasnt been done
		if (selfTransform == null)
			selfTransform = transform;
		
		// Initially set the new "up" to be our current up
		// Side note:
		// We need to do this incase we no longer detect any planes
		// If we no longer detect a plane, we need our player to continue falling
		// or set the up to be the opposite of gravity
		upVector = selfTransform.up;
		
		if (Physics.Raycast(transform.position, -selfTransform.up, out hit, Mathf.Infinity, groundMask))
		{
			// Since we hit, lets set the new height
			selfTransform.position = hit.point + (selfTransform.up * height);
			
			// We set the normal of our position on the tangent plane
			upVector = hit.normal;
		}
		
		// Get the crossproduct between our right and up. This is our forward!
		Vector3 fwd = Vector3.Cross(selfTransform.right, upVector);
		
		// Look at the correct direction but use the desired "up" vector
		// This is the most accurate method
		selfTransform.LookAt(selfTransform.position + fwd, upVector);
	}
	
	/// <summary>
	/// Alignment runs before the move, and Translate is in local space, so movementDirection
	/// follows the freshly aligned orientation.
	/// </summary>
	public void Move(Vector3 movementDirection)
	{
		// Cache the transform if it hasnt been done
		if (selfTransform == null)
			selfTransform = transform;

		// Align our gameobject to the sphere
		AdjustToSphere();
		
		// Move in the desired direction
		selfTransform.Translate(movementDirection);
	}
}
