/*
 * A fixed enemy that, in invasion mode, adds its share to the world's diminishPower 2 s after
 * enabling and then pulses its shadow red. Its death passes false to the base regardless of how it
 * was killed.
 */
using UnityEngine;
using System.Collections;

public class EnemyTurret : BasicEnemy {
	
	Renderer shadow;
	int diminish = 1;
	bool isDraining;

	public override void OnEnableOverride ()
	{
		base.OnEnableOverride ();

		if (GameModeManager.instance._gameMode == GameModeManager.GameModes.INVASION_MODE) {
			StartCoroutine("DiminishWorld");
		}
		
		Invoke ("EnableRequiredComponents", 2);
		
		// The shadow renderer is looked up on every enable, before DrainEffects can use it.
		shadow = transform.FindChild ("Model/Shadow").renderer;
		
		m_sphereMovement.Move (Vector3.zero);
	}

	public override void Death (bool destroyedByBomb = false)
	{
		// Takes back its drain share only when DiminishWorld added it.
		if (isDraining)
			GameModeManager.instance.diminishPower -= diminish;
		isDraining = false;

		base.Death (false);
	}

	IEnumerator DiminishWorld(){
		yield return new WaitForSeconds(2);
		GameModeManager.instance.diminishPower += diminish;
		isDraining = true;

		StartCoroutine (DrainEffects ());
	}

	IEnumerator DrainEffects(){
		int flip = 1;
		float r = 0;

		while (true) {
			yield return new WaitForEndOfFrame();
			// r moves 0.01 per frame and reverses at 0.9 and at 0, so one full red pulse takes
			// about 180 frames.
			r += 0.01f * flip;
			if(r >= 0.9f || r <= 0.0f)
				flip *= -1;
			shadow.material.SetColor("_TintColor", new Color(r, 0, 0, .75f));
		}

	}

}
