/*
 * Joystick that adds a second pressed flag, isPressedmv, set on touch start and cleared on
 * release, and tells the tutorial manager about every accepted movement.
 */
using UnityEngine;

public class MovementPad2 : JoyPad {

	[HideInInspector]
	public bool isPressedmv;
		
	protected override void Initialize() {
		base.Initialize();
		this.isPressedmv = isPressed;
	}

	protected override void OnEnteredEvent(TouchTI touch) {
		base.OnEnteredEvent(touch);
		isPressedmv = true;
	}

	protected override void CalculateDirection(TouchTI touch) {
		if (player.isBoosting) {
			return;
		}
		
		var pos = stick.anchoredPosition / directionLimiter;			
		if (pos.magnitude > directionMinimumMagnitude) {
			_direction = pos;
			// Runs on every move event whose scaled offset passes the minimum, not only the first
			// one.
			tutorialManager.OnMovementUpdate();
		}
	}

	protected override void OnEndedEvent(TouchAbstractActionTI action) {
		base.OnEndedEvent(action);
		isPressedmv = false;
	}

	protected override void OnDoubleTap(TouchTI touch) {
		base.OnDoubleTap(touch);
	}
}
