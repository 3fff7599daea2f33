// Stand-in for the character-motion CharacterMotor: moves its object along the desired direction, in its own axes, at up to maxSpeed.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    /// <summary>Units per second at a desired direction of length 1.</summary>
    public float maxSpeed = 5f;
    /// <summary>Where to move, in the object's own axes; its length (at most 1) scales the speed.</summary>
    public Vector3 desiredMovementDirection;

    void Update()
    {
        Vector3 move = Vector3.ClampMagnitude(desiredMovementDirection, 1f);
        transform.Translate(move * maxSpeed * Time.deltaTime, Space.Self);
    }
}
