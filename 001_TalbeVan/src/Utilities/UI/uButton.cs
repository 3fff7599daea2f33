using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Utilities.UI
{
	/// <summary>
	/// A Button that also hands itself to its listeners: on click to the click listeners, on press
	/// to the down listeners, and only while interactable.
	/// </summary>
	public class uButton : Button, IPointerDownHandler
	{
		[System.Serializable]
		public class uButtonEvent : UnityEvent<uButton> {}

		public uButtonEvent onClickEvent = new uButtonEvent();
		public uButtonEvent onDownEvent = new uButtonEvent();

		private Vector3 _scale = Vector3.one;

		void Awake () {
			_scale = transform.localScale;
		}

		public override void OnPointerClick (PointerEventData eventData) {
			if (!IsInteractable())
				return;
			base.OnPointerClick(eventData);
			onClickEvent.Invoke(this);
		}

		public void OnPointerDown (PointerEventData eventData) {
			if (IsInteractable())
				onDownEvent.Invoke(this);
		}

		/// <summary>
		/// A click punch: the button jumps to the given scale and eases back to its own.
		/// </summary>
		public void ScaleFrom (Vector3 fromScale) {
			iTween.Stop(gameObject);
			transform.localScale = fromScale;
			iTween.ScaleTo(gameObject, _scale, 0.25f);
		}
	}
}
