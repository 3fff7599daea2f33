/*
 * Makes a particle material glow on AudioTrigger hits. Start connects the trigger to the audio
 * manager's source and sets the base tint alpha to 0.3. A hit sets alpha to 1 and, if no glow is
 * running, starts Glow, which lowers alpha by 2 per second until it reaches 0.3, about 0.35
 * seconds. Hits during a glow only reset alpha.
 */
using UnityEngine;
using System.Collections;

public class StarfieldAudioTrigger : MonoBehaviour {

	private AudioTrigger audioTrigger;
	private float alpha = 0f;
	private bool canTrigger;
	private Material mat;

	void Start () 
	{
		audioTrigger = GetComponent<AudioTrigger>();
		audioTrigger.OnHit += OnHitEvent;
		audioTrigger.source = static_audiomanager.getInstance.instance_gameObject.GetComponent<AudioSource>();
		audioTrigger.enabled = true;
		mat = GetComponent<ParticleSystem>().renderer.sharedMaterial;

		canTrigger = true;

		Color col = mat.GetColor("_TintColor");
		col.a = 0.3f;
		mat.SetColor("_TintColor", col);
	}

	void OnHitEvent(string name)
	{
		alpha = 1f;
		if (canTrigger)
		{
			canTrigger = false;
			StartCoroutine("Glow");
		}
	}

	YieldInstruction CheckTrigger()
	{
		if (canTrigger)
		{
			alpha = 1f;
			canTrigger = false;
		}

		return new WaitForEndOfFrame();
	}

	IEnumerator Glow()
	{
		while (alpha > 0.3f)
		{
			Color c = mat.GetColor("_TintColor");
			c.a = alpha;
			mat.SetColor("_TintColor", c);
			alpha -= 2f * Time.deltaTime;

			yield return CheckTrigger();
		}

		canTrigger = true;
	}
}
