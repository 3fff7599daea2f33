using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Utilities;
using Utilities.UI;

/// <summary>
/// Base of every screen's view: made from a Resources prefab, it finds its Texts, Images,
/// uButtons, Buttons and Sliders by object name, shows, hides and closes itself (animated through
/// its tween elements), and hands its buttons' events to listeners.
/// </summary>
public class BasicView : uMonobehaviour, IView
{
	public float transitionDuration = 0.25f;
	public TweenElement[] tweenElements = new TweenElement[0];

	private Dictionary<string, Text> _textMap;
	private Dictionary<string, uButton> _uButtonMap;
	private bool _tweensReady;

	public Dictionary<string, Text> textMap {
		get { return _textMap ?? (_textMap = MapChildren<Text>()); }
	}

	public Dictionary<string, uButton> uButtonMap {
		get { return _uButtonMap ?? (_uButtonMap = MapChildren<uButton>()); }
	}

	/// <summary>
	/// Instantiates the prefab at that Resources path, under the parent when one is given, and
	/// returns its view component.
	/// </summary>
	public static T Create<T>(string prefabPath) where T : BasicView {
		return Create<T>(prefabPath, null);
	}

	public static T Create<T>(string prefabPath, GameObject parent) where T : BasicView {
		var prefab = Resources.Load(prefabPath) as GameObject;
		var go = parent != null ? Instantiate(prefab, parent.transform) : Instantiate(prefab);
		go.name = prefab.name;
		T view = go.GetComponent<T>();
		view.ReadyTweens();
		return view;
	}

	/// <summary>
	/// The tween elements learn their on-screen spots once, while the view stands as built.
	/// </summary>
	private void ReadyTweens () {
		if (_tweensReady)
			return;
		_tweensReady = true;
		foreach (TweenElement element in tweenElements)
			element.UpdateValues();
	}

	#region Show, hide, close
	public virtual void Show (bool animated, params Action[] dels) {
		gameObject.SetActive(true);
		if (animated)
			ShowAnimated();
		Done(animated, dels);
	}

	/// <summary>
	/// Animated, the view's elements slide away and the view stays active; otherwise it is
	/// deactivated at once.
	/// </summary>
	public virtual void Hide (bool animated, params Action[] dels) {
		if (animated)
			HideAnimated();
		else
			gameObject.SetActive(false);
		Done(animated, dels);
	}

	/// <summary>
	/// Destroys the view, after its closing animation when animated.
	/// </summary>
	public virtual void Close (bool animated = false, params Action[] dels) {
		if (animated && isActiveAndEnabled) {
			CloseAnimated();
			Destroy(gameObject, transitionDuration);
		}
		else
			Destroy(gameObject);
		foreach (Action del in dels)
			del();
	}

	public virtual void ShowAnimated () {
		TweenShow();
	}

	public virtual void HideAnimated () {
		TweenHide();
	}

	public virtual void CloseAnimated () {
		TweenHide();
	}

	/// <summary>
	/// The callbacks run when the transition is over.
	/// </summary>
	private void Done (bool animated, Action[] dels) {
		if (dels.Length == 0)
			return;
		if (animated && isActiveAndEnabled)
			StartCoroutine(DoneCoroutine(dels));
		else
			foreach (Action del in dels)
				del();
	}

	IEnumerator DoneCoroutine (Action[] dels) {
		yield return new WaitForSeconds(transitionDuration);
		foreach (Action del in dels)
			del();
	}

	public void TweenShow () {
		ReadyTweens();
		foreach (TweenElement element in tweenElements)
			element.Show();
	}

	public void TweenHide () {
		ReadyTweens();
		foreach (TweenElement element in tweenElements)
			element.Hide();
	}
	#endregion

	#region Children
	public void AddChild (GameObject child) {
		child.transform.SetParent(transform, false);
	}

	public void RemoveChild (string name) {
		Destroy(GetChild(name));
	}

	/// <summary>
	/// The object at that slash path beneath the view, or null.
	/// </summary>
	public GameObject GetChild (string path) {
		Transform t = transform.Find(path);
		return t != null ? t.gameObject : null;
	}

	public T GetComponentFromChild<T>(string path) where T : Component {
		GameObject child = GetChild(path);
		return child != null ? child.GetComponent<T>() : null;
	}

	private T Named<T>(string name) where T : Component {
		foreach (T c in GetComponentsInChildren<T>(true))
			if (c.name == name)
				return c;
		return null;
	}

	public void SetText (string name, string text) {
		textMap[name].text = text;
	}

	public void SetImage (string name, string spritePath) {
		imageMap[name].sprite = Resources.Load<Sprite>(spritePath);
	}

	public void ShowImage (string name, bool visible) {
		imageMap[name].gameObject.SetActive(visible);
	}

	public void ShowuButton (string name, bool visible) {
		uButtonMap[name].gameObject.SetActive(visible);
	}
	#endregion

	#region Listeners
	public void AdduButtonListener (string name, UnityAction<uButton> del) {
		uButtonMap[name].onClickEvent.AddListener(del);
	}

	public void RemoveuButtonListener (string name, UnityAction<uButton> del) {
		uButtonMap[name].onClickEvent.RemoveListener(del);
	}

	public void AddButtonListeners (string name, UnityAction del) {
		Named<Button>(name).onClick.AddListener(del);
	}

	public void AddSliderListeners (string name, UnityAction<float> del) {
		Named<Slider>(name).onValueChanged.AddListener(del);
	}

	public void AddAlluButtonClickListener (UnityAction<uButton> del) {
		foreach (uButton b in uButtonMap.Values)
			b.onClickEvent.AddListener(del);
	}

	public void AddAlluButtonDownListener (UnityAction<uButton> del) {
		foreach (uButton b in uButtonMap.Values)
			b.onDownEvent.AddListener(del);
	}

	public void RemoveAlluButtonListener (UnityAction<uButton> click, UnityAction<uButton> down = null) {
		foreach (uButton b in uButtonMap.Values) {
			b.onClickEvent.RemoveListener(click);
			b.onDownEvent.RemoveListener(down);
		}
	}

	/// <summary>
	/// Clears the listeners added in code to every button and slider of the view.
	/// </summary>
	public void RemoveAllListeners () {
		foreach (Button b in GetComponentsInChildren<Button>(true)) {
			b.onClick.RemoveAllListeners();
			uButton ub = b as uButton;
			if (ub != null) {
				ub.onClickEvent.RemoveAllListeners();
				ub.onDownEvent.RemoveAllListeners();
			}
		}
		foreach (Slider s in GetComponentsInChildren<Slider>(true))
			s.onValueChanged.RemoveAllListeners();
	}
	#endregion
}
