using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Utilities.UI
{
	/// <summary>
	/// Types a Text's content in, one character every charDelay seconds. On an inactive object the
	/// text is set at once, and typing cut short by the object going inactive is completed.
	/// </summary>
	public class TypeWriterEffect : MonoBehaviour
	{
		public float charDelay = 0.02f;

		private Text _text;
		private string _value = "";

		private Text text {
			get { return _text ?? (_text = GetComponent<Text>()); }
		}

		public void TypeTo (string value) {
			_value = value ?? "";
			StopCoroutine("Type");
			if (isActiveAndEnabled)
				StartCoroutine("Type");
			else
				text.text = _value;
		}

		/// <summary>
		/// Types the last value in again from the start.
		/// </summary>
		public void OnReset () {
			TypeTo(_value.Length > 0 ? _value : text.text);
		}

		void OnDisable () {
			if (_value.Length > 0)
				text.text = _value;
		}

		IEnumerator Type () {
			for (int i = 0; i <= _value.Length; i++) {
				text.text = _value.Substring(0, i);
				if (i < _value.Length)
					yield return new WaitForSeconds(charDelay);
			}
		}
	}
}
