/*
 * Pickup that aligns to the sphere and reappears when enabled, and hides its model and bursts
 * particles when an object tagged Player touches it.
 */
using UnityEngine;
using System.Collections;

public class BeamUpgrade : BasicPickup
{
    public ParticleSystem particle;   //got particle

    public float maxSpeed = 100f;
    public int upgradeValue = 10;

	void OnEnable(){
		m_sphereMovement.AdjustToSphere();
		model.gameObject.SetActive(true);
		canMove = true;
		m_sphereMovement.AdjustToSphere();
	}
	
	void OnDisable(){
		StopCoroutine("DelayDespawn");

	}

	void OnTriggerEnter(Collider col){
		if(col.tag == "Player"){
			static_audiomanager.getInstance.PlayAudio("Pickup item");
			canMove = false;
			particle.Stop();
			particle.Play();
			model.gameObject.SetActive(false);
			// Cancels a running timed despawn and returns the object to the pool after one second,
			// leaving time for the particle to play.
			StopCoroutine("DelayDespawn");
			PoolMan.DespawnAfterDelay(gameObject,1f);
		}
	}

    IEnumerator DelayDespawn()
    {
		yield return new WaitForSeconds(10);
        PoolMan.Despawn(gameObject);
    }
}
