using UnityEngine;
using UnityEngine.UI;

namespace Utilities.UI
{
	/// <summary>
	/// Makes an image shimmer (its alpha pulses) while enabled; disabled, the image is clear.
	/// </summary>
	public class uImageShimmer : MonoBehaviour
	{
		public Image image;
		public float period = 1f;

		void Awake () {
			if (image == null)
				image = GetComponent<Image>();
		}

		void Update () {
			SetAlpha(Mathf.PingPong(Time.time * 2f / period, 1f));
		}

		void OnDisable () {
			SetAlpha(0f);
		}

		private void SetAlpha (float a) {
			if (image == null)
				return;
			Color c = image.color;
			c.a = a;
			image.color = c;
		}
	}
}
