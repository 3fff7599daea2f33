using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pan over the whole screen: takes every finger no higher action took. Once at least
/// minimumNumberOfTouches fingers are down and they move, gestureRecognizedEvent starts the pan;
/// gestureMovedEvent follows each frame they move, with deltaTranslation the average of their
/// movements in pixels; gestureCompleteEvent ends it when fewer fingers remain. A touch that
/// never moves is no pan and raises nothing.
/// </summary>
public class PanActionTI : TouchAbstractActionTI {

	public int minimumNumberOfTouches = 1;
	public Vector2 deltaTranslation;

	public event Action<PanActionTI> gestureRecognizedEvent;
	public event Action<PanActionTI> gestureMovedEvent;
	public event Action<PanActionTI> gestureCompleteEvent;

	private readonly List<TouchTI> touches = new List<TouchTI>();
	private bool recognized;

	public PanActionTI() : base(null) {
	}

	internal override bool Accepts(TouchTI touch) {
		return InFrame(touch) && isListened;
	}

	internal override void Began(TouchTI touch) {
		touches.Add(touch);
	}

	internal override void Moved(TouchTI touch) {
	}

	internal override void Ended(TouchTI touch) {
		touches.Remove(touch);
		if (recognized && touches.Count < minimumNumberOfTouches) {
			recognized = false;
			if (gestureCompleteEvent != null) {
				gestureCompleteEvent(this);
			}
		}
	}

	internal override void TouchesDone() {
		if (touches.Count == 0 || touches.Count < minimumNumberOfTouches) {
			return;
		}

		var delta = Vector2.zero;
		foreach (var touch in touches) {
			delta += touch.deltaPosition;
		}
		delta /= touches.Count;
		if (delta == Vector2.zero) {
			return;
		}

		if (!recognized) {
			recognized = true;
			if (gestureRecognizedEvent != null) {
				gestureRecognizedEvent(this);
			}
		}
		deltaTranslation = delta;
		if (gestureMovedEvent != null) {
			gestureMovedEvent(this);
		}
	}

	internal override void Release() {
		touches.Clear();
		recognized = false;
	}

	protected override IEnumerable<Delegate> Handlers() {
		return Listeners(gestureRecognizedEvent, gestureMovedEvent, gestureCompleteEvent);
	}
}
