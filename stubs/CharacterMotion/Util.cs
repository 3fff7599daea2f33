// Stand-in for the character-motion Util helpers: projection onto a plane and turning one direction toward another at a bounded angle.
using UnityEngine;

public static class Util
{
    /// <summary>v without its part along normal (which need not be of unit length).</summary>
    public static Vector3 ProjectOntoPlane(Vector3 v, Vector3 normal)
    {
        return Vector3.ProjectOnPlane(v, normal);
    }

    /// <summary>from turned toward to by at most angle degrees; to itself once within that angle.</summary>
    public static Vector3 ConstantSlerp(Vector3 from, Vector3 to, float angle)
    {
        float between = Vector3.Angle(from, to);
        if (between <= angle || between < 1e-4f) return to;
        return Vector3.Slerp(from, to, angle / between);
    }
}
