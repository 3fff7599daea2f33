/*
 * Contracts for game states and their UI views. A state has lifecycle hooks, including resume with
 * optional data, listener setup and a button handler, and holds an IView. The view adds, finds and
 * removes named children, and shows, hides or closes them with optional callbacks.
 */
using Utilities.UI;
using System;
using UnityEngine;
using UnityEngine.Events;

public interface IState
{
	bool isTransparent {get;set;}
	IView view {get; set;}
	void OnStart ();
	void OnUpdate ();
	void OnPause ();
	void OnResume ();
	void OnResume (object data);
	void OnEnd ();
	void AddListeners ();
	void RemoveListeners ();
	void OnClickButton (uButton button);
	void ShowView();
	void HideView();
}

public interface IView {
	void AddChild(GameObject child);
	void RemoveChild(string name);
	GameObject GetChild(string name);
	T GetComponentFromChild<T>(string name) where T:UnityEngine.Component;
	void Show(bool animated, params Action[] del);
	void Hide(bool animated, params Action[] del);
	void Close(bool animated, params Action[] del);
	void RemoveAllListeners();
	void AddAlluButtonDownListener(UnityAction<uButton> button);
	void AddAlluButtonClickListener(UnityAction<uButton> button);
}
