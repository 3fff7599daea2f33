using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the game's states by key and a stack of the running ones, each a component on the
/// owner. Change ends every running state and starts the new one; push pauses the current one and
/// starts another on top; pop ends the top one and resumes the one below.
/// </summary>
public class GameStateManager
{
	private readonly GameObject _owner;
	private readonly Dictionary<string, Type> _states = new Dictionary<string, Type>();
	private readonly List<BasicGameState> _stack = new List<BasicGameState>();

	public GameStateManager (GameObject owner) {
		_owner = owner;
	}

	public void RegisterState (string key, Type stateType) {
		_states[key] = stateType;
	}

	public IState GetCurrentState () {
		return _stack.Count > 0 ? _stack[_stack.Count - 1] : null;
	}

	public void ChangeState (string key) {
		while (_stack.Count > 0)
			EndTop();
		StartState(key);
	}

	public void PushState (string key) {
		BasicGameState current = GetCurrentState() as BasicGameState;
		if (current != null)
			current.OnPause();
		StartState(key);
	}

	public void PopState () {
		if (_stack.Count == 0)
			return;
		EndTop();
		BasicGameState below = GetCurrentState() as BasicGameState;
		if (below != null)
			below.OnResume();
	}

	private void StartState (string key) {
		BasicGameState state = (BasicGameState)_owner.AddComponent(_states[key]);
		state.manager = this;
		_stack.Add(state);
		state.OnStart();
	}

	/// <summary>
	/// The ended state's component is removed, and with it its coroutines.
	/// </summary>
	private void EndTop () {
		BasicGameState top = _stack[_stack.Count - 1];
		_stack.RemoveAt(_stack.Count - 1);
		top.OnEnd();
		UnityEngine.Object.Destroy(top);
	}
}
