using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Utilities.UI
{
	/// <summary>
	/// Fades every Graphic beneath it together, from valueFrom to valueTo over duration, and hands
	/// the clicks of the uButtons beneath it to a listener.
	/// </summary>
	public class uAlpha : MonoBehaviour
	{
		public float valueFrom;
		public float valueTo = 1f;
		public float duration = 0.5f;

		public void AddAlluButtonListener (UnityAction<uButton> del) {
			foreach (uButton b in GetComponentsInChildren<uButton>(true))
				b.onClickEvent.AddListener(del);
		}

		public void Play () {
			StopCoroutine("Fade");
			StartCoroutine("Fade");
		}

		IEnumerator Fade () {
			for (float t = 0; t < duration; t += Time.deltaTime) {
				SetAlpha(Mathf.Lerp(valueFrom, valueTo, t / duration));
				yield return null;
			}
			SetAlpha(valueTo);
		}

		private void SetAlpha (float a) {
			foreach (Graphic g in GetComponentsInChildren<Graphic>(true)) {
				Color c = g.color;
				c.a = a;
				g.color = c;
			}
		}
	}
}
