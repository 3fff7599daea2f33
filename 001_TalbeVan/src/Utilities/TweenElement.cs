/*
 * Serializable data for one UI object that slides between its resting local position and an
 * offscreen target. UpdateValues must run before anything else: it caches the transform and rect
 * transform, records the current local position as the resting one, and works out the target from
 * the game's manual screen resolution. Show jumps to the target and tweens back to rest. Hide does
 * the reverse with an ease-in.
 */
using UnityEngine;

namespace Utilities
{
	[System.Serializable]
	public class TweenElement
	{
		#region Public Params
		public string name;
		
		public GameObject  gameObject;
		public Transform   transform;
		public RectTransform rectTransform;
		
		public TweenElementType tweenElementType;

		public Vector3 originalPosition, targetPosition;

		public float duration = 0.75f;
		/// <summary>
		/// Scales the screen size to get the offscreen distance; with a height of 1080, TweenTop
		/// targets y = 1080 × 2.5 = 2700.
		/// </summary>
		public float tweenMultiplier = 2.5f;
		#endregion

		public Vector3 localPosition
		{
			get { return transform.localPosition; }
			set { transform.localPosition = value; }
		}

		public void UpdateValues ()
		{
			transform = gameObject.transform;
			rectTransform = gameObject.GetComponent<RectTransform>();
			originalPosition = localPosition;
			name = gameObject.name;
			// A type not matched here leaves targetPosition as it was.
			switch (tweenElementType) 
			{
				case TweenElementType.TweenTop:		targetPosition = new Vector3(originalPosition.x, MonoSingleton<Game>.instance.manualScreenResolution.y * tweenMultiplier); break;
				case TweenElementType.TweenBottom:	targetPosition = new Vector3(originalPosition.x, -MonoSingleton<Game>.instance.manualScreenResolution.y * tweenMultiplier); break;
				// Left and right keep the original y and replace x; top and bottom keep x and
				// replace y. Each target has z = 0.
				case TweenElementType.TweenLeft:	targetPosition = new Vector3(-MonoSingleton<Game>.instance.manualScreenResolution.x * tweenMultiplier, originalPosition.y); break;
				case TweenElementType.TweenRight:	targetPosition = new Vector3(MonoSingleton<Game>.instance.manualScreenResolution.x * tweenMultiplier, originalPosition.y); break;
			}
		}

		public void GoToOriginalPosition () {
			localPosition = originalPosition;
		}

		public void GoTargetPosition () {
			localPosition = targetPosition;
		}

		#region Animations
		public void Show () {
			Show (duration);
		}
		public void Show (float duration) {
			if (!gameObject.activeSelf) gameObject.SetActive (true);
			GoTargetPosition ();
			iTween.MoveTo(gameObject, iTween.Hash(	"position", originalPosition,
													"islocal", true,
													"time", duration));
		}

		public void Hide () {
			Hide (duration);
		}
		public void Hide (float duration) {
			GoToOriginalPosition ();
			iTween.MoveTo(gameObject, iTween.Hash(	"position", targetPosition,
													"islocal", true,
													"time", duration,
													"easetype", iTween.EaseType.easeInExpo));
		}
		#endregion
	}
}
