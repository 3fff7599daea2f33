/// <summary>
/// Takes a finger that touches down in its frame and follows it anywhere on screen until it
/// lifts.
/// </summary>
public class TouchAnywhereActionTI : TouchAbstractActionTI {

	public TouchAnywhereActionTI(RectTI frame) : base(frame) {
	}
}
