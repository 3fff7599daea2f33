using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Utilities.UI
{
	/// <summary>
	/// A ScrollRect over a row (or column) of items itemSize apart: a drag that ends snaps the
	/// content to the nearest item and tells the end-drag delegates where it came to rest.
	/// </summary>
	public class uScrollRect : ScrollRect
	{
		public class uEventData
		{
			public int currentIndex;
			/// <summary>How many items the drag crossed.</summary>
			public int indexDeltaAbs;
			/// <summary>How long the drag lasted, in seconds.</summary>
			public float bDuration;
		}

		public uScrollRectType type;
		public float itemSize = 100;

		private Action<uEventData> _onIndex;
		private Action<uEventData> _onEndDrag;
		private int _startIndex;
		private float _startTime;

		public void SetEndDragDelegates (Action<uEventData> onIndex, Action<uEventData> onEndDrag) {
			_onIndex = onIndex;
			_onEndDrag = onEndDrag;
		}

		public void RemoveEndDragDelegates () {
			_onIndex = _onEndDrag = null;
		}

		/// <summary>
		/// The item at the content's position, rounded and kept within the items.
		/// </summary>
		public int currentIndex {
			get {
				Vector2 p = content.anchoredPosition;
				float along = type == uScrollRectType.Horizontal ? -p.x : p.y;
				return Mathf.Clamp(Mathf.RoundToInt(along / itemSize), 0, Mathf.Max(0, content.childCount - 1));
			}
		}

		/// <summary>
		/// Puts the content at an item at once.
		/// </summary>
		public void SetContentPosition (float index) {
			Vector2 p = content.anchoredPosition;
			if (type == uScrollRectType.Horizontal)
				p.x = -index * itemSize;
			else
				p.y = index * itemSize;
			content.anchoredPosition = p;
		}

		public override void OnBeginDrag (PointerEventData eventData) {
			_startIndex = currentIndex;
			_startTime = Time.time;
		}

		public override void OnDrag (PointerEventData eventData) {
			horizontal = type == uScrollRectType.Horizontal;
			vertical = !horizontal;
			base.OnDrag(eventData);
		}

		public override void OnEndDrag (PointerEventData eventData) {
			int index = currentIndex;
			SetContentPosition(index);
			var data = new uEventData {
				currentIndex = index,
				indexDeltaAbs = Mathf.Abs(index - _startIndex),
				bDuration = Time.time - _startTime
			};
			if (_onIndex != null)
				_onIndex(data);
			if (_onEndDrag != null)
				_onEndDrag(data);
		}
	}
}
