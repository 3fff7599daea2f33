/// <summary>
/// The legacy RotationPad's action: like TouchAnywhereActionTI, one finger that touches down in
/// its frame, followed anywhere until it lifts.
/// </summary>
public class TouchRotationAnywhereTI : TouchAbstractActionTI {

	public TouchRotationAnywhereTI(RectTI frame) : base(frame) {
	}
}
