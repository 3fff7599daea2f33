/*
 * Turns touches into a floating on-screen joystick. A touch action covering a screen rectangle,
 * given as fractions of the screen, sends start, move and end callbacks. On start, the pad jumps
 * to the finger (unless isTutorial) and quick taps are counted. On move, the stick knob is clamped
 * to radius around the start point and scaled into direction. On release, the knob recenters and
 * the pad hides outside tutorial mode. Touch coordinates go through truePosition before use, and
 * subclasses change behaviour by overriding the virtual handlers.
 */
using Utilities.UI;
using UnityEngine;
using UnityEngine.UI;

public class JoyPad : uMonobehaviour {

	#region Constants

	#endregion

	#region Preferences

	/// <summary>
	/// Seconds allowed between consecutive touch starts for them to join one tap sequence: with
	/// 0.25, starts at 1.00 and 1.20 chain, while a start at 1.30 after 1.00 restarts the count at
	/// 1.
	/// </summary>
	public float tapCacheThreshold = 0.25f;
	public int maxTapCount = 2;
	/// <summary>
	/// Used together with the next threshold for swipe-up detection; speed is in truePosition units
	/// per second.
	/// </summary>
	public float touchSpeedThreshold = 500;
	public float touchDeltaPositionThreshold = 50;
	/// <summary>
	/// The stick offset is divided by this value, so with 54 an offset of (27,0) gives direction
	/// (0.5,0).
	/// </summary>
	public float directionLimiter = 54;
	public float directionMinimumMagnitude = .1f;

	public string pivotImagePath;
	public string stickImagePath;
	public string stickOffsetName = string.Empty;
	/// <summary>
	/// x and z are multiplied by screen width, y and w by screen height; they are read only once,
	/// when the action is first built.
	/// </summary>
	public Vector4 viewportFrame;
	/// <summary>
	/// Reference resolution that truePosition scales device pixels into.
	/// </summary>
	public Vector2 screenSize;

	public Text text;

	public bool isTutorial;
	public int zIndex;
	public int currentTapCount;

	protected bool isPressed;

	private float _lastTapTime;
	private Vector2 _startTapPosition = new Vector2();
	private Vector2 lastTouchPosition;
	private Vector3 _center = Vector2.zero;

	#endregion

	#region Components

	/// <summary>
	/// -1 marks "not read yet"; half the height is cached on first use, so later resizes are not
	/// picked up.
	/// </summary>
	private float _radius = -1;
	public float radius {
		get {
			if (_radius == -1) {
				_radius = rectTransform.sizeDelta.y / 2;
			}
			return _radius;
		}
	}
		
	/// <summary>
	/// Zero marks "not read yet", so a pad whose anchored position really is zero re-reads its
	/// current position on every access.
	/// </summary>
	private Vector2 _originalPosition = new Vector2();
	public Vector2 originalPosition {
		get {
			if (_originalPosition == Vector2.zero) {
				_originalPosition = rectTransform.anchoredPosition;
			}
			return _originalPosition;
		}
	}

	private float _originalTextFontSize = -1;
	public float originalTextFontSize {
		get {
			if (_originalTextFontSize == -1) {
				_originalTextFontSize = text.fontSize;
			}
			return _originalTextFontSize;
		}
	}

	private Game _game;
	public Game game {
		get {
			return _game ?? (_game = MonoSingleton<Game>.instance);
		}
	}

	private Player _player;
	protected Player player {
		get {
			return _player ?? (_player = Player.instance);
		}
	}

	private TutorialManager2 _tutorialManager;
	protected TutorialManager2 tutorialManager {
		get {
			return _tutorialManager ?? (_tutorialManager = MonoSingleton<TutorialManager2>.instance);
		}
	}

	private RectTransform _stick;
	public RectTransform stick {
		get {
			return _stick ?? (_stick = imageMap["imgStick" + stickOffsetName].GetComponent<RectTransform>());
		}
	}

	/// <summary>
	/// Created once and registered with TouchInput once; later reads reuse it. A negative zIndex is
	/// made positive before the cast, so -3 becomes 3.
	/// </summary>
	protected TouchAnywhereActionTI _action;
	protected TouchAnywhereActionTI action {
		get {
			if (_action == null) {
				var frame = new RectTI(
					viewportFrame.x * Screen.width,
					viewportFrame.y * Screen.height,
					viewportFrame.z * Screen.width,
					viewportFrame.w * Screen.height
				);
				_action = new TouchAnywhereActionTI(frame);
				_action.name = name;
				_action.zIndex = (uint)Mathf.Abs(zIndex);
				TouchInput.AddActionSimulator(_action);
			}
			return _action;
		}
	}

	#endregion

	#region Intialization

	void Awake() {
		this.Initialize();
		this.AddTouchListeners();
	}

	protected virtual void Initialize() {
		// These reads force the lazy caches to capture the starting font size and position before
		// any touch moves the pad.
		var _ = this.originalTextFontSize;
		var __ = this.originalPosition;
	}

	public void UpdateValues() {
		// Zero anchors make anchoredPosition an offset from the parent's lower-left corner, which
		// is what placing the pad at a scaled touch point relies on.
		rectTransform.anchorMin = Vector2.zero;
		rectTransform.anchorMax = Vector2.zero;

		var pos = this.originalPosition;
		var fontSize = this.originalTextFontSize;

		Sprite pivotSprite = Resources.Load<Sprite>(pivotImagePath);
		if (pivotSprite != null) {
			Image img = base.GetComponent<Image>();
			if (img == null) {
				img = gameObject.AddComponent<Image>();
			}
			img.sprite = pivotSprite;
			img.SetNativeSize();
		}

		Sprite stickSprite = Resources.Load<Sprite>(stickImagePath);
		if (stickSprite != null) {
			Image img = imageMap["imgStick" + stickOffsetName];
			if (img == null) {
				img = gameObject.AddComponent<Image>();
			}
			img.sprite = stickSprite;
			img.SetNativeSize();
		}
	}

	private void AddTouchListeners() {
		// Removing first keeps repeated calls from subscribing twice; removing a handler that is
		// not attached does nothing.
		this.RemoveTouchListeners();
		this.action.onEnteredEvent += this.OnEnteredEvent;
		this.action.onMovedEvent += this.OnMovedEvent;
		this.action.onEndedEvent += this.OnEndedEvent;
	}

	private void RemoveTouchListeners() {
		this.action.onEnteredEvent -= this.OnEnteredEvent;
		this.action.onMovedEvent -= this.OnMovedEvent;
		this.action.onEndedEvent -= this.OnEndedEvent;
	}

	/// <summary>
	/// Hides the inherited property, so listeners are toggled only when the assignment goes through
	/// a JoyPad-typed reference. The condition assigns base.enabled and then branches on the new
	/// value.
	/// </summary>
	public new bool enabled {
		get { return base.enabled; }
		set {
			if (base.enabled = value) {
				this.AddTouchListeners();
			} else {
				this.RemoveTouchListeners();
			}
		}
	}

	public void SetActive(bool flag) {
		gameObject.SetActive(flag);
	}

	#endregion

	#region States

	protected Vector3 _direction = Vector3.zero;
	public Vector3 direction {
		get { return _direction; }
	}

	public void NormalizeDirection() {
		_direction = _direction.normalized;
	}

	/// <summary>
	/// Passes null to OnEndedEvent, so any override must cope with a null action.
	/// </summary>
	public void Reset() {
		this.OnEndedEvent(null);
		this.rectTransform.anchoredPosition = this.originalPosition;
		text.rectTransform.localScale = Vector3.one;
		iTween.Stop(text.gameObject);
	}

	#endregion

	#region Events

	protected virtual void OnEnteredEvent(TouchTI touch) {
		isPressed = true;
		gameObject.SetActive(true);
		// Trace: a first tap sets the count to 1, a quick second tap makes it 2 and fires
		// OnDoubleTap, which resets it to 0; a quick third tap then gives 1, not another double
		// tap.
		if (Time.time - _lastTapTime <= tapCacheThreshold) {
			if (++currentTapCount == 2) {
				OnDoubleTap(touch);
			}
		} else {
			currentTapCount = 1;
		}
				
		_lastTapTime = Time.time;	
		// Stored in scaled units; both the pad placement and the stick offset are measured from
		// this point.
		_startTapPosition = truePosition(touch.position);

		CalculatePadPosition(touch);
	}

	protected virtual void OnMovedEvent(TouchTI touch) {
		CalculateStickDirection(touch);
		CalculateDirection(touch);

		var deltaPosition = truePosition(touch.deltaPosition);
		// Example: a delta of (0,60) over 0.016 s is 3750 per second, and 60 exceeds 50, so
		// OnSwipeUp fires; this can repeat on consecutive move events.
		var speed = deltaPosition.magnitude / Time.deltaTime;

		if (speed > touchSpeedThreshold && deltaPosition.y > touchDeltaPositionThreshold) {
			OnSwipeUp(touch);
		}
	}

	protected virtual void OnEndedEvent(TouchAbstractActionTI action) {
		isPressed = false;
		stick.anchoredPosition = Vector2.zero;
		// In tutorial mode the pad stays visible after release.
		if (GameModeManager.instance._gameMode != GameModeManager.GameModes.TUTORIAL_MODE) {
			gameObject.SetActive(false);
		}
	}

	#endregion

	#region Calculations

	protected virtual void CalculatePadPosition(TouchTI touch) {
		// A tutorial pad stays where it is, but the stick is still measured from where the finger
		// landed.
		if (!isTutorial) {
			rectTransform.anchoredPosition = _startTapPosition;
		}
		stick.anchoredPosition = Vector2.zero;
	}

	protected virtual void CalculateStickDirection(TouchTI touch) {
		var offset = truePosition(touch.position) - this._startTapPosition;
		// Example: with radius 50, an offset of (60,80) has length 100 and is scaled down to
		// (30,40).
		if (offset.magnitude > radius) {
			offset = offset.normalized * radius;
		}
		stick.anchoredPosition = offset;
	}

	protected virtual void CalculateDirection(TouchTI touch) {
		// While boosting, direction keeps its last value even though the knob still follows the
		// finger.
		if (player.isBoosting) {
			return;
		}

		// The knob is already clamped to radius, so direction can reach radius / directionLimiter;
		// radius 100 and limiter 54 give about 1.85, which NormalizeDirection brings back to 1.
		var pos = stick.anchoredPosition / directionLimiter;			
		if (pos.magnitude > directionMinimumMagnitude) {
			_direction = pos;
		}
	}

	protected virtual void OnDoubleTap(TouchTI touch) {
		currentTapCount = 0;
	}

	protected virtual void OnSwipeUp(TouchTI touch) {} 

	/// <summary>
	/// Pure per-axis scaling, so it also suits deltas: a screenSize of (1280,720) on a 2560x1440
	/// screen maps (1000,500) to (500,250).
	/// </summary>
	public Vector2 truePosition(Vector2 touchPos) {
		touchPos.x *= screenSize.x / (float)Screen.width;
		touchPos.y *= screenSize.y / (float)Screen.height;
		return touchPos;
	}

	#endregion

	#region Interface

	public void SetText(string valStr) {
		// Null or empty input hides the label and leaves its old text in place.
		bool visible = valStr != null && valStr != string.Empty;
		this.text.gameObject.SetActive(visible);

		if (visible) {
			this.text.text = valStr;
		}
	}

	public void SetTextAlpha(float val) {
		var color = text.color;
		color.a = val;
		text.color = color;
	}

	public void SetTextSize(float val) {
		// The cast truncates, so 13.9 becomes 13.
		text.fontSize = (int)val;
	}

	#endregion

	#region Debug

	#endregion
}
