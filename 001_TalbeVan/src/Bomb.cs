/*
 * Bomb pickup that aligns to the sphere when enabled, adds a bomb to the player when an object
 * tagged Player touches it, and returns to the pool on its timer.
 */
using UnityEngine;
using System.Collections;

public class Bomb : BasicPickup
{
    public ParticleSystem particle;   //got particle

	void OnEnable(){
		m_sphereMovement.AdjustToSphere();
		model.gameObject.SetActive(true);
		m_sphereMovement.AdjustToSphere();
		// A pickup lasts six seconds, taken or not.
		StartCoroutine("DelayDespawn");
	}
	
	void OnDisable(){
		StopCoroutine("DelayDespawn");
	}

	void OnTriggerEnter(Collider col){

		if(col.tag == "Player"){
			static_audiomanager.getInstance.play_sfx("Audio/Pickup item",transform.position,.22f);
			model.gameObject.SetActive(false);

			// Bombs cap at three; the fill revealed is indexed by the count before the increment,
			// so the first bomb shows slot 0 and the third shows slot 2.
			if(Player.instance.bombs < 3){
				Player.instance.bombFills[Player.instance.bombs].GetComponent<Animator>().SetBool("isHidden",false);
				Player.instance.bombs++;
				ScoreManager.instance.bombCounter++;
			}
			particle.Stop();
			particle.Play();
		}
	}


    public void Detonate()
    {
        particle.Play();

    }

    IEnumerator DelayDespawn()
    {
		yield return new WaitForSeconds(6);
        PoolMan.Despawn(gameObject);
    }
}
