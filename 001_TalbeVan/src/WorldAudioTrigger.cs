/*
 * Flashes the renderer's fourth shared material toward brightColor on each AudioTrigger hit. A hit
 * sets alpha to 1, and Update lerps the color from its original value while lowering alpha by 3
 * per second, so a flash lasts about a third of a second. Because the material is shared,
 * OnApplicationQuit puts the original color back.
 */
using UnityEngine;
using System.Collections;

public class WorldAudioTrigger : MonoBehaviour {

	public Color brightColor;

	private AudioTrigger audioTrigger;
	private float alpha = 0f;
	private bool canTrigger;
	private Material mat;
	private Color origColor;

	void Start () 
	{
		audioTrigger = GetComponent<AudioTrigger>();
		audioTrigger.OnHit += OnHitEvent;
		audioTrigger.source = static_audiomanager.getInstance.instance_gameObject.GetComponent<AudioSource>();
		audioTrigger.enabled = true;

		// The renderer needs at least four materials for this index to exist.
		mat = renderer.sharedMaterials[3];
		canTrigger = true;
		origColor = mat.color;
	}

	void OnApplicationQuit()
	{
		mat.color = origColor;
	}

	void OnHitEvent(string name)
	{
		Debug.Log("BRAGADUM");
		alpha = 1f;
	}

	void Update()
	{
		if (alpha > 0f)
		{
			mat.color = Color.Lerp(origColor, brightColor, alpha);
			alpha -= 3f * Time.deltaTime;
		}
	}

	YieldInstruction CheckTrigger()
	{
		if (canTrigger)
		{
			alpha += 0.1f;
			canTrigger = false;
		}

		return new WaitForEndOfFrame();
	}

	IEnumerator Glow()
	{
		while (alpha > 0f)
		{
			mat.color = Color.Lerp(origColor, brightColor, alpha);

			alpha -= 3f * Time.deltaTime;

			yield return CheckTrigger();
		}

		canTrigger = true;
	}
}
