using UnityEngine;

/// <summary>
/// A screen area in pixels from the bottom left, where a touch action takes touches.
/// </summary>
public class RectTI {

	private readonly float x, y, width, height;

	public RectTI(float x, float y, float width, float height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	/// <summary>
	/// Left and bottom edges are inside, right and top ones outside, as with Rect.Contains, so
	/// frames side by side share no pixel.
	/// </summary>
	public bool Contains(Vector2 point) {
		return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}
}
