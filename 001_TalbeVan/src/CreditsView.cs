/*
 * Credits panel created from a prefab under the 2D UI root. Animated show and close use the show
 * and hide tweens, and every show starts scrolling the name plane upward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreditsView : BasicView {

	public RectTransform namePlane;
	private const string CREDITS_PANEL = "Prefabs/NewGUI/CreditsPanel";

	public static CreditsView Create() {
		return Create<CreditsView>(CREDITS_PANEL, Game.instance.UI2D);
	}

	public override void Show(bool animated, params System.Action[] dels) {
		base.Show(animated, dels);
		StartCoroutine(ScrollUpAnim());
	}

	public override void ShowAnimated() {
		TweenShow();
	}

	public override void CloseAnimated() {
		TweenHide();
	}

	/// <summary>
	/// Moves the plane up one unit per frame from y = -700 to 999, so a full scroll takes 1700
	/// frames.
	/// </summary>
	IEnumerator ScrollUpAnim () {
		int topHeight = 1000;
		int startingHeight = -700;
		for (int i = startingHeight; i < topHeight; i++) {
			yield return new WaitForEndOfFrame();
			namePlane.anchoredPosition = new Vector2 (0, i);
		};
	}
}
