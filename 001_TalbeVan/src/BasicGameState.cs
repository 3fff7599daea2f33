using UnityEngine;
using Utilities.UI;

/// <summary>
/// Base of the game's screens. A state is a component the GameStateManager adds to the Game
/// object: it shows its view and takes its buttons on start, runs OnUpdate each frame while
/// enabled, and drops its listeners and closes its view on end.
/// </summary>
public class BasicGameState : MonoBehaviour, IState
{
	internal GameStateManager manager;

	public bool isTransparent { get; set; }
	public IView view { get; set; }

	protected GameStateManager stateManager { get { return manager; } }
	protected Game game { get { return MonoSingleton<Game>.instance; } }
	protected Core core { get { return Core.instance; } }
	protected Player player { get { return Player.instance; } }
	protected PlayerData playerData { get { return PlayerData.instance; } }
	protected ScoreManager scoreManager { get { return ScoreManager.instance; } }
	protected TutorialManager2 tutorialManager { get { return MonoSingleton<TutorialManager2>.instance; } }
	protected NavigationManager navigationManager { get { return MonoSingleton<NavigationManager>.instance; } }
	protected PopupManager popupManager { get { return MonoSingleton<PopupManager>.instance; } }

	void Update () {
		OnUpdate();
	}

	public virtual void OnStart () {
		AddListeners();
		ShowView();
	}

	public virtual void OnUpdate () {
	}

	/// <summary>
	/// A state pushed over this one covers it; what this one stops doing meanwhile is up to it.
	/// </summary>
	public virtual void OnPause () {
	}

	public virtual void OnResume () {
	}

	public void OnResume (object data) {
		OnResume();
	}

	public virtual void OnEnd () {
		RemoveListeners();
		if (view != null)
			view.Close(false);
	}

	public virtual void AddListeners () {
		if (view == null)
			return;
		view.AddAlluButtonClickListener(OnClickButton);
		view.AddAlluButtonDownListener(OnDownButton);
	}

	/// <summary>
	/// Takes this state's own listeners off the view's buttons.
	/// </summary>
	public virtual void RemoveListeners () {
		BasicView basicView = view as BasicView;
		if (basicView != null)
			basicView.RemoveAlluButtonListener(OnClickButton, OnDownButton);
	}

	public virtual void OnClickButton (uButton button) {
	}

	public virtual void OnDownButton (uButton button) {
	}

	public void ShowView () {
		if (view != null)
			view.Show(true);
	}

	public void HideView () {
		if (view != null)
			view.Hide(false);
	}
}
