/*
 * Maps 2D canvas points into a 3D box and then through a matrix.
 */
using UnityEngine;
 
public class DrawArea3D : DrawArea {
	public Matrix4x4 matrix;

	public DrawArea3D(Vector3 min, Vector3 max, Matrix4x4 matrix) : base(min, max) {
		this.matrix = matrix;
	}
	
	public override Vector3 Point(Vector3 p) {
		// Example: with canvas x from 0 to 100, p.x 25 gives 0.25, and with min.x 10 and max.x 30
		// that becomes 15; p.z is not normalized but is still scaled and offset by the box.
		return matrix.MultiplyPoint3x4(
			Vector3.Scale(new Vector3(
				(p.x - canvasMin.x) / (canvasMax.x - canvasMin.x),
				(p.y - canvasMin.y) / (canvasMax.y - canvasMin.y),
				p.z),max - min) + min);

	}
}
