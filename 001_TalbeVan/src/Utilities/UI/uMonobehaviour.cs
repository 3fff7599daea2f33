using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Utilities.UI
{
	/// <summary>
	/// A UI component's base: its RectTransform and the Images beneath it by object name. The map
	/// is built on first use, so subclasses may keep their own Awake.
	/// </summary>
	public class uMonobehaviour : MonoBehaviour
	{
		private Dictionary<string, Image> _imageMap;

		public RectTransform rectTransform {
			get { return transform as RectTransform; }
		}

		public Dictionary<string, Image> imageMap {
			get { return _imageMap ?? (_imageMap = MapChildren<Image>()); }
		}

		/// <summary>
		/// Components of a kind on this object and beneath it, inactive ones too, keyed by object
		/// name; the first of a name wins.
		/// </summary>
		protected Dictionary<string, T> MapChildren<T>() where T : Component
		{
			var map = new Dictionary<string, T>();
			foreach (T c in GetComponentsInChildren<T>(true))
				if (!map.ContainsKey(c.name))
					map.Add(c.name, c);
			return map;
		}
	}
}
