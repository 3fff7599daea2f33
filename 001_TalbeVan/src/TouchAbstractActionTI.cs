using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A screen area that TouchInput hands touches to. By default it takes one finger at a time:
/// onEnteredEvent when it touches down in the frame, onMovedEvent each frame it moves (anywhere on
/// screen), onEndedEvent when it lifts.
/// </summary>
public abstract class TouchAbstractActionTI {

	public string name;

	/// <summary>
	/// Where frames overlap, the higher zIndex is offered a touch first.
	/// </summary>
	public uint zIndex;

	public event Action<TouchTI> onEnteredEvent;
	public event Action<TouchTI> onMovedEvent;
	public event Action<TouchAbstractActionTI> onEndedEvent;

	/// <summary>
	/// Null covers the whole screen.
	/// </summary>
	private readonly RectTI frame;
	private TouchTI touch;

	protected TouchAbstractActionTI(RectTI frame) {
		this.frame = frame;
	}

	/// <summary>
	/// True while a handler is attached whose object still exists.
	/// </summary>
	internal bool isListened {
		get { return Handlers().Any(h => !IsGone(h)); }
	}

	/// <summary>
	/// True when every handler belongs to a destroyed object, as with a pad of an unloaded scene or
	/// a closed view; an action with no handler at all is only idle (a disabled pad).
	/// </summary>
	internal bool isOrphaned {
		get { return Handlers().Any() && Handlers().All(IsGone); }
	}

	/// <summary>
	/// Takes a touch that begins in the frame while nothing is held and something listens.
	/// </summary>
	internal virtual bool Accepts(TouchTI touch) {
		return this.touch == null && InFrame(touch) && isListened;
	}

	protected bool InFrame(TouchTI touch) {
		return frame == null || frame.Contains(touch.position);
	}

	internal virtual void Began(TouchTI touch) {
		this.touch = touch;
		if (onEnteredEvent != null) {
			onEnteredEvent(touch);
		}
	}

	internal virtual void Moved(TouchTI touch) {
		if (onMovedEvent != null) {
			onMovedEvent(touch);
		}
	}

	internal virtual void Ended(TouchTI touch) {
		this.touch = null;
		if (onEndedEvent != null) {
			onEndedEvent(this);
		}
	}

	/// <summary>
	/// Called once a frame, after the frame's touches were handed out.
	/// </summary>
	internal virtual void TouchesDone() {
	}

	/// <summary>
	/// Lets go of what is held without raising anything.
	/// </summary>
	internal virtual void Release() {
		touch = null;
	}

	protected virtual IEnumerable<Delegate> Handlers() {
		return Listeners(onEnteredEvent, onMovedEvent, onEndedEvent);
	}

	protected static IEnumerable<Delegate> Listeners(params Delegate[] events) {
		return events.Where(e => e != null).SelectMany(e => e.GetInvocationList());
	}

	/// <summary>
	/// A method group or a lambda that uses only its object's members has that object as target.
	/// </summary>
	private static bool IsGone(Delegate handler) {
		var owner = handler.Target as UnityEngine.Object;
		return !ReferenceEquals(owner, null) && owner == null;
	}
}
