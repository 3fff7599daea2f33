using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utilities.UI;

public class CreditsState : BasicGameState {

	// UI основные виджеты
    private CreditsView _cv;

	private static Dictionary<string, int> gl;

	public override void OnStart () {
		StartCoroutine(OnStartCoroutine());
	}

	private IEnumerator OnStartCoroutine () {

		// The credits view is created half a second after the state starts.
		yield return new WaitForSeconds(0.5f);
		view = _cv = CreditsView.Create ();

		base.OnStart();
		// The credits close by themselves 25 seconds after they appear.
		StartCoroutine(OnEndCoroutine(25));
	}

	public override void OnClickButton(uButton uBtn) {
		base.OnClickButton(uBtn);
		switch (uBtn.name) {
		case "btnBack":
			// Back pops the state after 0.1 seconds.
			StartCoroutine(OnEndCoroutine (0.1f));
			break;
		}
	}

	private IEnumerator OnEndCoroutine (float duration) {

		yield return new WaitForSeconds (duration);
		// However the credits close, the credits button takes clicks again.
		navigationManager.nView.credits.interactable = true;
		stateManager.PopState();
	}
}
