using UnityEngine;
using Utilities.UI;

/// <summary>
/// Base of the scene's UI managers (navigation bar, popup, tutorial): a singleton with a view
/// whose uButton clicks reach OnClickButton, shown and hidden through the view.
/// </summary>
public class BasicGameSingleton<T> : MonoSingleton<T> where T : MonoBehaviour
{
	public IView view { get; set; }

	protected RectTransform rectTransform {
		get { return (view as Component ?? this).transform as RectTransform; }
	}

	protected Game game { get { return MonoSingleton<Game>.instance; } }
	protected Core core { get { return Core.instance; } }
	protected PlayerData playerData { get { return PlayerData.instance; } }
	protected ScoreManager scoreManager { get { return ScoreManager.instance; } }

	/// <summary>
	/// Subclasses set view before calling this.
	/// </summary>
	public override void Init () {
		AddListeners();
	}

	public virtual void Show () {
		if (view != null)
			view.Show(true);
	}

	public virtual void Hide () {
		if (view != null)
			view.Hide(true);
	}

	public virtual void AddListeners () {
		if (view != null)
			view.AddAlluButtonClickListener(OnClickButton);
	}

	public virtual void RemoveListeners () {
		BasicView basicView = view as BasicView;
		if (basicView != null)
			basicView.RemoveAlluButtonListener(OnClickButton);
	}

	protected virtual void OnClickButton (uButton uBtn) {
	}
}
