/*
 * Drives a fixed-reach virtual d-pad on the left 45% of the screen using legacy GUI textures,
 * which are positioned in viewport coordinates. dpad1 is the base and jumps to where the finger
 * lands; dpad2 is the knob and follows the finger, clamped to 54 pixels from the base centre. The
 * knob offset divided by 54 becomes direction. Start must run first, because it registers the
 * touch action, caches the player and sets _center, the screen-pixel base centre that every move
 * is measured against.
 */
using UnityEngine;

public class MovementPad : MonoBehaviour {
	const string DPAD1 = "Prefabs/Application/dpad_1";
	const string DPAD2 = "Prefabs/Application/dpad_2";

	public float radius = 100;
	public float maxDelta = .05f;

	[HideInInspector]
	public bool pressed;

	public bool fadePads;
	public float fadeTime;

	public GUITexture dpad1;
	public GUITexture dpad2;

	public GUIText dpad1_text;

	private float _originalTextSize = -1;
	/// <summary>
	/// -1 marks "not read yet"; the first read captures the label's font size.
	/// </summary>
	public float originalTextSize {
		get {
			if (_originalTextSize == -1) {
				_originalTextSize = dpad1_text.fontSize;
			}
			return _originalTextSize;
		}
	}

	private TutorialManager2 _tutorialManager;
	protected TutorialManager2 tutorialManager {
		get {
			return _tutorialManager ?? (_tutorialManager = MonoSingleton<TutorialManager2>.instance);
		}
	}
		
	private Player player;
		
	private float fadeTimer;

	private TouchAnywhereActionTI _action;

	private float lastTap;
	private float tapTime;
	private float tapThreshold = 0.25f;

	private Vector3 _center = Vector2.zero;
	private Vector2 _dpad2StartPosition;
	private Vector2 _dpad1StartPosition;
	private Vector3 _direction = Vector3.zero;
	
	protected TouchAnywhereActionTI action {
		get {
			if (_action == null) {
				var frame = new RectTI(0, 0, Screen.width * .45f, Screen.height);
				_action = new TouchAnywhereActionTI(frame);
				_action.name = "Movement";
				_action.zIndex = 1;
				TouchInput.AddActionSimulator(_action);
			}
			return _action;
		}
	}

	// Use this for initialization
	void Start() {
		var _ = this.originalTextSize;

		RectTI frame = new RectTI(0, 0, Screen.width * .45f, Screen.height);
		// Assigning the field here means the lazy getter used by AddTouchListeners returns this
		// instance instead of registering a second one. The frame is sized once, from the screen
		// at start.
		_action = new TouchAnywhereActionTI(frame);
		_action.name = "Movement";
		_action.zIndex = 1;
		TouchInput.AddActionSimulator(_action);

		// Converted to screen pixels so it can be subtracted from touch positions, which are in
		// pixels.
		_center = Camera.main.ViewportToScreenPoint(dpad1.transform.position);
		_dpad1StartPosition = dpad1.transform.position;
		_dpad2StartPosition = dpad2.transform.position;
		player = Player.instance;
		_direction = Vector3.zero;

		this.AddTouchListeners();
	}

	void OnDisable() {
	}
	void OnDestroy() {
	}

	private void AddTouchListeners() {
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
	/// Toggles listeners only when the assignment goes through a MovementPad-typed reference.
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

	public Vector3 direction {
		get { return _direction; }
		set { _direction = value; }
	}

	public void Show() {
		dpad1.gameObject.SetActive(true);
		dpad2.gameObject.SetActive(true);
	}

	/// <summary>
	/// Hides the textures and snaps the knob back, but leaves pressed and direction as they were.
	/// </summary>
	public void Reset() {
		dpad1.gameObject.SetActive(false);
		dpad2.gameObject.SetActive(false);
		dpad2.transform.position = dpad1.transform.position;
	}

	private void CalculateMoveDirection(TouchTI touch) {
		if (player.isBoosting) {
			return;
		}
			
		var pos = (Vector3)touch.position;
		var offset = new Vector3(pos.x, pos.y, 0) - _center;
		// Example: a touch 100 px right of centre is clamped to 54 px, giving direction (1,0).
		if (offset.magnitude > 54) {
			offset = offset.normalized * 54;
		}

		var position = offset + _center;
		dpad2.transform.position = Camera.main.ScreenToViewportPoint(position);

		// Dividing by the clamp length keeps the magnitude at 1 or less; an offset under 5.4 px
		// keeps the previous direction.
		var direction = new Vector3((position.x - _center.x) / 54, (position.y - _center.y) / 54, 0);
		if (direction.magnitude > 0.1f) {
			_direction = direction;
		}
	}

	private void OnEnteredEvent(TouchTI touch) {
		pressed = true;
		// Base and knob both move to the touch, so the CalculateMoveDirection call that follows
		// sees a zero offset and leaves direction unchanged.
		var pos = Camera.main.ScreenToViewportPoint(touch.position);
		dpad2.transform.position = pos;
		dpad1.transform.position = pos;
		_center = Camera.main.ViewportToScreenPoint(dpad1.transform.position);
		CalculateMoveDirection(touch);
	}

	private void OnMovedEvent(TouchTI touch) {
		CalculateMoveDirection(touch);
	}

	private void OnEndedEvent(TouchAbstractActionTI action) {
		pressed = false;
		// Recentres the knob only; direction keeps its last value after release.
		dpad2.transform.position = dpad1.transform.position;
	}

	public void SetText(string valStr) {
		bool visible = valStr != string.Empty && valStr != null;
		dpad1_text.gameObject.SetActive(visible);

		// The text is assigned even when the label is hidden; a visible label also has its alpha
		// forced back to 1.
		dpad1_text.text = valStr;
		if (visible) {
			this.SetTextAlpha(1);
		}
	}

	public void SetTextAlpha(float val) {
		var color = dpad1_text.color;
		color.a = val;
		dpad1_text.color = color;
	}

	public void SetTextSize(float val) {
		// Rounds instead of truncating, so 13.6 becomes 14.
		dpad1_text.fontSize = Mathf.RoundToInt(val);
	}
}
