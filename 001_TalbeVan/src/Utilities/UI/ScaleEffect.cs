using UnityEngine;

namespace Utilities.UI
{
	/// <summary>
	/// A bar that grows or shrinks along x to a value from 0 to 1.
	/// </summary>
	public class ScaleEffect : MonoBehaviour
	{
		public float duration = 0.5f;

		public void ScaleTo (float normalized) {
			Vector3 s = transform.localScale;
			iTween.ScaleTo(gameObject, new Vector3(normalized, s.y, s.z), duration);
		}
	}
}
