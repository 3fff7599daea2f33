/*
 * Drives an on-screen touch stick for rotation: a lazily created touch action covering the right
 * part of the screen feeds entered, moved and ended events into this component. A touch recentres
 * both pad graphics on the finger, then movement places the knob within 54 pixels of that centre
 * and stores a direction vector of length up to 1. Two touches within 0.25 s drop a bomb, a fast
 * upward swipe boosts, and tutorial progress values fade and pulse the instruction text.
 */
using UnityEngine;

public class RotationPad : MonoBehaviour {
	private const string RPAD1 = "Prefabs/Application/rpad_1";
	private const string RPAD2 = "Prefabs/Application/rpad_2";
	[HideInInspector]
	public bool pressed = false;
	private TutorialManager2 _tutorialManager;
	protected TutorialManager2 tutorialManager {
		get {
			// Looked up from the MonoSingleton on first use and cached.
			return _tutorialManager ?? (_tutorialManager = MonoSingleton<TutorialManager2>.instance);
		}
	}
	
	public bool fadePads = false;
	public float fadeTime;
	public GUITexture dpad1;
	public GUITexture dpad2;

	public GUIText rpad1_text;
	float _originalTextSize = -1f;

	/// <summary>
	/// -1 marks a size not yet read; the first access stores the text's font size, so later pulsing
	/// scales from the starting size rather than from an already enlarged one.
	/// </summary>
	public float originalTextSize
	{
		get
		{
			if (_originalTextSize == -1f)
			{
				_originalTextSize = rpad1_text.fontSize;
			}
			return _originalTextSize;
		}
	}

	private Vector2 _dpad1StartPosition;
	private Vector2 _dpad2StartPosition;
	
	private TouchRotationAnywhereTI _action = null;
	/// <summary>
	/// Created on first access and registered with TouchInput; the area starts at 55% of the screen
	/// width and spans the remaining 45% at full height, e.g. x 594 to 1080 on a 1080-wide screen.
	/// </summary>
	protected TouchRotationAnywhereTI action
	{
		get
		{
			if (_action == null)
			{
				RectTI actionArea = new RectTI(Screen.width * 0.55f , 0 ,Screen.width * 0.45f , Screen.height);
				_action = new TouchRotationAnywhereTI(actionArea);			
				_action.name = "Rotation";
				_action.zIndex = 1;
				TouchInput.AddActionSimulator(_action);				
			}
			return _action;
		}
	}
	
	void Start()
	{
		// Reading the property here captures the font size before any pulsing changes it.
		float textSize = originalTextSize;
		_center = Camera.main.ViewportToScreenPoint(dpad1.transform.position);
		_dpad1StartPosition = dpad1.transform.position;
		_dpad2StartPosition = dpad2.transform.position;
		AddTouchListeners();
	}
	
	private void AddTouchListeners()
	{
		// Removing first keeps repeated calls, such as enabling twice, from adding the same
		// handlers more than once.
		RemoveTouchListeners();
		action.onEnteredEvent += OnEnteredEvent;
		action.onMovedEvent += OnMovedEvent;
		action.onEndedEvent += OnEndedEvent;
	}
	
	private void RemoveTouchListeners()
	{
		action.onEnteredEvent -= OnEnteredEvent;
		action.onMovedEvent -= OnMovedEvent;
		action.onEndedEvent -= OnEndedEvent;
	}
	
	/// <summary>
	/// Hides MonoBehaviour.enabled so that toggling also attaches or detaches the touch handlers;
	/// only calls made through a RotationPad reference reach this setter.
	/// </summary>
	public new bool enabled
	{
		get
		{
			return base.enabled;
		}
		set
		{
			// The assignment's value is the condition, so true adds the listeners and false
			// removes them.
			if (base.enabled = value)
			{
				AddTouchListeners();
			}
			else
			{
				RemoveTouchListeners();
			}
		}
	}
	
	private Vector3 _direction = Vector3.zero;
	public float radius = 100f;
	
	private float fadeTimer;
	protected bool _boostEnabled;
	protected bool _bombEnabled;
	
	public Vector3 direction
	{
		get 
		{ 
			return _direction; 
		}
	}
	public void Show()
	{
		dpad1.gameObject.SetActive(true);
		dpad2.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Hides both pads, snaps the knob back onto the base and clears the direction so no stale
	/// input remains.
	/// </summary>
	public void Reset()
	{
		dpad1.gameObject.SetActive(false);
		dpad2.gameObject.SetActive(false);
		dpad2.transform.position = dpad1.transform.position;
		_direction = Vector3.zero;
	}
	
	/// <summary>
	/// Clamps the finger offset to 54 px and divides by 54, so components fall in [-1, 1]; e.g. an
	/// offset of (108, 0) is clamped to (54, 0) and yields (1, 0). Offsets under 5.4 px (0.1 of the
	/// radius) keep the previous direction.
	/// </summary>
	void CalculateMoveDirection(TouchTI touch)
	{
		Vector3 currentPos = touch.position;
		
		Vector3 diffVector = new Vector3(currentPos.x, currentPos.y, 0f) - _center;
		
		if(diffVector.magnitude > 54f)
		{
			diffVector = diffVector.normalized * 54f;	
		}
		Vector3 knobPos = diffVector + _center;
		
		// The knob graphic is positioned in viewport space, so the clamped screen point is
		// converted back.
		dpad2.transform.position = Camera.main.ScreenToViewportPoint(knobPos);
		
		Vector3 dir = new Vector3((knobPos.x - _center.x) / 54f,(knobPos.y - _center.y) / 54f,0f);
		
		if(dir.magnitude > 0.1f)
		{
			_direction = dir;
		}
	}
	
	private float tapThreshold = 0.25f;
	float lastTap = 0;
	float tapTime = 0;
	
	Vector2 lastTouchPosition = Vector2.zero;
	public float maxDelta = 0.05f;
	
	
	Vector3 _center = Vector2.zero;
	/// <summary>
	/// Lowers alpha by 0.33 per second, clamped at 0; from the 0.5 set by UnFadeGUIPads it reaches
	/// zero after about 1.5 s.
	/// </summary>
	void FadeGUIPads()
	{
		dpad1.color = new Color(dpad1.color.r, dpad1.color.g, dpad1.color.b, Mathf.Clamp(dpad1.color.a - Time.deltaTime * 0.33f, 0, 1));
		dpad2.color = new Color(dpad2.color.r, dpad2.color.g, dpad2.color.b, Mathf.Clamp(dpad2.color.a - Time.deltaTime * 0.33f, 0, 1));
	}
	void UnFadeGUIPads()
	{
		dpad1.color = new Color(dpad1.color.r, dpad1.color.g, dpad1.color.b, 0.5f);
		dpad2.color = new Color(dpad2.color.r, dpad2.color.g, dpad2.color.b, 0.5f);
		
	}
	void OnEnteredEvent (TouchTI touch)
	{
		// Keeping the previous entry time lets the gap between two touches decide a double tap;
		// e.g. touches at 10.0 and 10.2 s are 0.2 s apart, within 0.25, and trigger a bomb.
		lastTap = tapTime;
		tapTime = Time.time;
		
		if(tapTime - lastTap <= tapThreshold)
		{
			Player.instance.Bomb();
		}
		
		pressed = true;
		
		Vector3 pos = Camera.main.ScreenToViewportPoint(touch.position);
		dpad2.transform.position = pos;
		dpad1.transform.position = pos;
		// The stored centre is the finger's screen position after a viewport round trip, and later
		// moves measure from it.
		_center = Camera.main.ViewportToScreenPoint(dpad1.transform.position);
		CalculateMoveDirection(touch);

	}
	
	void OnMovedEvent (TouchTI touch)
	{
		// Speed in pixels per second; e.g. 60 px upward in a 0.016 s frame is 3750, over 500 with
		// more than 50 px upward, so the move boosts instead of steering.
		float swipeSpeed = (touch.deltaPosition.magnitude / Time.deltaTime);
		
		if(swipeSpeed > 500 && touch.deltaPosition.y > 50)
		{
			float progress = tutorialManager.OnBoostUpdate();
			Player.instance.Boost();
			// A progress of -1 from the tutorial manager means nothing to show; otherwise the text
			// fades as progress nears 1.
			if(progress != -1)
			{
				SetTextAlpha(1 - progress);
			}
			
		}
		else
		{
			CalculateMoveDirection(touch);
			float progress = tutorialManager.OnShootingUpdate();
			if(progress != -1)
			{
				SetTextAlpha(1 - progress);
				// Size cycles between 1 and 3 times the original; e.g. progress 0.15 gives 1.5 % 2
				// + 1 = 2.5.
				SetTextSize(((progress * 10) % 2 + 1) * originalTextSize);
			}
		}
		
	}
	
	void OnEndedEvent (TouchAbstractActionTI action)
	{
		pressed = false;
		// Returns the knob to the base; _direction is kept, so the last steering direction
		// persists after release.
		dpad2.transform.position = dpad1.transform.position;
	}

	public void SetText(string valStr)
	{
		// Null or empty text hides the label; any other text shows it at full opacity.
		bool visible = !string.IsNullOrEmpty(valStr);
		rpad1_text.gameObject.SetActive(visible);
		rpad1_text.text = valStr;
		
		if(visible)
		{
			SetTextAlpha(1.0f);
		}
	}
	
	public void SetTextAlpha(float val)
	{
		Color color = rpad1_text.color;
		color.a = val;
        rpad1_text.color = color;
	}
		
	public void SetTextSize(float val)
	{
		// The cast truncates, e.g. 37.9 becomes size 37.
		rpad1_text.fontSize = (int)val;
	}
}
