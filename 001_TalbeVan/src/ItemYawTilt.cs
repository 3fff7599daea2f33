/*
 * Fades an item and pushes it back along local Z as it moves away from the horizontal centre of
 * the UI camera's view. Screen position is normalised to -1..1 per axis, divided by range, and
 * smoothed into mRot. The alpha and rim power follow mRot.x. Disabling resets rotation to
 * identity, the position to its starting X, and alpha to full.
 */
using UnityEngine;

/// <summary>
/// Item fades and shifts depending on its position on screen.
/// </summary>

public class ItemYawTilt : MonoBehaviour
{
	public Camera uiCamera;
	public Vector2 degrees = new Vector2 (5f, 3f);
	public float range = 1f;
	public float distance = 250;

	Transform mTrans;
	Vector2 mRot = Vector2.zero;
	Vector3 mPosition;
	Quaternion mStart;
	Material mat;
	
	bool enableYawTilt = true;

	void Awake ()
	{
		// Without an assigned camera, the one drawing this object's layer is used.
		if (uiCamera == null)uiCamera = NGUITools.FindCameraForLayer (gameObject.layer);

		MeshRenderer mMeshRenderer = GetComponentInChildren<MeshRenderer> ();
		if (mMeshRenderer)
			mat = mMeshRenderer.material;
	
		mTrans = transform;
		mStart = mTrans.localRotation;
		mPosition = new Vector3(mTrans.localPosition.x,0,0);
	}

	void OnDisable ()
	{
		mTrans.localRotation = Quaternion.identity;
		// Sets the local position back from a vector built from the local X.
		mTrans.localPosition = mPosition;

		if (mat)
			_SetAlpha(mat, 1);
	}

	void Update ()
	{	
		float delta = RealTime.deltaTime;
		
		Vector3 pos = uiCamera.WorldToScreenPoint (mTrans.position);
		
		float halfWidth = Screen.width * 0.5f;
		float halfHeight = Screen.height * 0.5f;

		// A floor of 0.1 keeps the divisions below from blowing up.
		if (range < 0.1f) range = 0.1f;
		
		// On a 1000-pixel-wide screen, an item at x 750 gives 250/500/1 = 0.5.
		float x = Mathf.Clamp ((pos.x - halfWidth) / halfWidth / range, -1f, 1f);
		float y = Mathf.Clamp ((pos.y - halfHeight) / halfHeight / range, -1f, 1f);
		
		// At 60 fps, delta times 500 is about 8. Lerp clamps that to 1, so mRot reaches the new
		// value almost at once.
		mRot = Vector2.Lerp (mRot, new Vector2 (x, y), delta * 500f);
		
		if (mat)
			_SetAlpha(mat, 1f - Mathf.Abs (mRot.x * 1.8f));
		
		if (!enableYawTilt)
			return;
		
		if (uiCamera != null)
			mTrans.localPosition = mPosition + Vector3.forward * Mathf.Abs (mRot.x) * distance;
	}
	
	public void EnableYawTilt ()
	{
		enableYawTilt = true;
	}
	
	void _SetAlpha (Material m, float alpha)
	{	
		Color c = m.color;
		c.a = alpha;
		m.color = c;

		// Rim power is five times alpha, kept within 0.1 to 10, so an alpha of 0.1 gives 0.5.
		float multiplier = Mathf.Clamp (alpha * 5, 0.1f, 10);
		m.SetFloat("_RimPower",multiplier);
	}
}
