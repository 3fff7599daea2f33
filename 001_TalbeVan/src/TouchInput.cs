using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Hands the screen's touches, each frame while enabled, to the actions registered with
/// AddActionSimulator. A touch that begins is offered to the actions highest zIndex first (equal
/// ones in the order they were registered) and goes to the first that takes it: its frame holds
/// the touch, something listens, and a one-finger action holds no finger yet, else it passes the
/// touch on. That action alone keeps the touch, wherever it moves, until the finger lifts; a touch
/// no action takes is ignored. Actions whose handlers all belong to destroyed objects (pads of an
/// unloaded scene or a closed view) are dropped. Disabling lets go of every touch without raising
/// anything; fingers still down are then ignored until they lift.
/// </summary>
public class TouchInput : MonoBehaviour {

	private static List<TouchAbstractActionTI> actions = new List<TouchAbstractActionTI>();

	/// <summary>
	/// The touches being followed, by finger id, with the action that took each.
	/// </summary>
	private static Dictionary<int, (TouchAbstractActionTI action, TouchTI touch)> held = new Dictionary<int, (TouchAbstractActionTI action, TouchTI touch)>();

	private static int lastFrame;

	public static void AddActionSimulator(TouchAbstractActionTI action) {
		if (!actions.Contains(action)) {
			actions.Add(action);
		}
	}

	void Update() {
		// One pass a frame, should the scene hold a second TouchInput.
		if (lastFrame == Time.frameCount) {
			return;
		}
		lastFrame = Time.frameCount;

		actions.RemoveAll(a => a.isOrphaned);
		for (int i = 0; i < Input.touchCount; i++) {
			// A handler that throws costs only its own touch.
			try {
				Dispatch(Input.GetTouch(i));
			} catch (Exception e) {
				Debug.LogException(e);
			}
		}
		foreach (var action in actions.ToArray()) {
			action.TouchesDone();
		}
	}

	void OnDisable() {
		foreach (var claim in held.Values) {
			claim.action.Release();
		}
		held.Clear();
	}

	private static void Dispatch(Touch t) {
		(TouchAbstractActionTI action, TouchTI touch) claim;
		bool isHeld = held.TryGetValue(t.fingerId, out claim);
		if (isHeld && claim.action.isOrphaned) {
			// Its pad was destroyed while the finger was down.
			held.Remove(t.fingerId);
			isHeld = false;
		}

		if (t.phase == TouchPhase.Began) {
			if (isHeld) {
				// The same finger touched down again without being seen to lift.
				held.Remove(t.fingerId);
				claim.action.Ended(claim.touch);
			}
			var touch = new TouchTI { position = t.position, deltaPosition = t.deltaPosition };
			foreach (var action in actions.OrderByDescending(a => a.zIndex)) {
				if (action.Accepts(touch)) {
					held[t.fingerId] = (action, touch);
					action.Began(touch);
					return;
				}
			}
			return;
		}

		if (!isHeld) {
			return;
		}
		claim.touch.position = t.position;
		claim.touch.deltaPosition = t.deltaPosition;
		if (t.phase == TouchPhase.Moved) {
			claim.action.Moved(claim.touch);
		} else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
			held.Remove(t.fingerId);
			claim.action.Ended(claim.touch);
		}
	}
}
