using UnityEngine;

/// <summary>
/// A finger followed by TouchInput, in screen pixels from the bottom left. The same object is
/// updated each frame until the finger lifts.
/// </summary>
public class TouchTI {

	public Vector2 position;

	/// <summary>
	/// Movement since the previous frame.
	/// </summary>
	public Vector2 deltaPosition;
}
