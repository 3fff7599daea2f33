/*
 * Life pickup that aligns to the sphere when enabled, restores one life when an object tagged
 * Player touches it, and returns to the pool on its timer.
 */
using UnityEngine;
using System.Collections;

public class Life : BasicPickup
{
    public ParticleSystem particle;   //got particle

	void OnEnable(){
		m_sphereMovement.AdjustToSphere();
		model.gameObject.SetActive(true);
		canMove = true;
		m_sphereMovement.AdjustToSphere();
		// A pickup lasts six seconds, taken or not.
		StartCoroutine("DelayDespawn");
	}
	
	void OnDisable(){
		StopCoroutine("DelayDespawn");
	}



	void OnTriggerEnter(Collider col){

		if(col.tag == "Player"){
			static_audiomanager.getInstance.PlayAudio("Pickup item");
			model.gameObject.SetActive(false);
			// There is no gain at maxLife; the fill revealed is indexed by currentLife before the
			// increment, so going from 2 to 3 lives shows slot 2.
			if(Player.instance.life.currentLife < Player.instance.life.maxLife){
				Player.instance.lifeFills[Player.instance.life.currentLife].GetComponent<Animator>().SetBool("isHidden",false);
				Player.instance.life.currentLife++;
			}
			particle.Stop();
			particle.Play();
		}
	}

    IEnumerator DelayDespawn()
    {
		yield return new WaitForSeconds(6);
        PoolMan.Despawn(gameObject);
    }
    
}
