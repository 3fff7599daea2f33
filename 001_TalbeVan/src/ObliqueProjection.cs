/*
 * Makes the camera orthographic with a depth shear, so distance shifts points on screen along a
 * direction set by angle, scaled by zScale. Enabling applies it, and disabling restores the
 * default projection.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class ObliqueProjection : MonoBehaviour {
	public float zOffset;
	public float angle = 45.0f;
	public float zScale = 0.5f;

	public void Apply() {
		camera.orthographic = true;

		float height = camera.orthographicSize;
		float width = camera.aspect * height;

		Matrix4x4 mat = Matrix4x4.Ortho(-width, width, -height, height, camera.nearClipPlane, camera.farClipPlane);
		float offset = zScale / height;

		// Column 2 multiplies view-space z. With angle 45, zScale 0.5 and height 5, offset is 0.1
		// and both entries are about -0.0707.
		mat[0, 2] = offset * Mathf.Sin(Mathf.Deg2Rad * -angle);
		mat[1, 2] = -offset * Mathf.Cos(Mathf.Deg2Rad * -angle);
		// The translation makes the shift m02·(z − zOffset), so points at depth zOffset do not
		// move.
		mat[0, 3] = -zOffset * mat[0, 2];
		mat[1, 3] = -zOffset * mat[1, 2];

		camera.projectionMatrix = mat;
	}

	void OnEnable() {
		Apply();
	}

	void OnDisable() {
		camera.ResetProjectionMatrix();
	}
}
