/*
 * Scrolls the main texture sideways by 0.025 UV units per second of game time.
 */
using UnityEngine;

public class ScoreIndicatorLookRotation : MonoBehaviour {

	void Update () {
		renderer.material.mainTextureOffset = new Vector2(Time.time * 0.025f, 0);
	}
}
