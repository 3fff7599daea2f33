using UnityEngine.UI;

namespace Utilities
{
	public static class StaticUtils
	{
		/// <summary>
		/// Types the value into the text through its TypeWriterEffect; a text without one is set at
		/// once.
		/// </summary>
		public static void TypeWriterTo (Text text, string value) {
			if (text == null)
				return;
			Utilities.UI.TypeWriterEffect effect = text.GetComponent<Utilities.UI.TypeWriterEffect>();
			if (effect != null)
				effect.TypeTo(value);
			else
				text.text = value;
		}
	}
}
