using UnityEngine;
using System.Collections;

public class BlasterBullet : Bullet
{
    public int speedModifier;
    public TrailRenderer[] trail;
    public Transform particle;
    private Transform model;
	
    void OnTriggerEnter (Collider col)
    {
      if (col.tag == "Enemy") Destruct();
    }
    
    void Update()
    {
    	  // Moves the Bullet with the speed controller
        m_sphereMovement.Move(Vector3.forward * (speed + BlasterWeaponSystem.instance.speedAdjustment) * Time.deltaTime);
    }

    void OnDisable()
    {
        // Resets the Trail Renderer
        for (int i = 0; i < trail.Length; i++)
        {
        	  // A zero trail time wipes the old trail, so a pooled bullet starts without its
        	  // previous path.
        	  trail[i].time = 0;
        }
        
        // Disables the collider
        m_sphereCollider.enabled = false;
    }
    
    public override void OnEnableOverride ()
    {
    	  // Resets the trail
        base.OnEnableOverride();
        // Started by name, so the string must match the coroutine's method name exactly.
        StartCoroutine("EnableTrailRenderer");
    }
    
    public override void Destruct()
    {
        // Instantiates the exploding boom sfx.
        if(!string.IsNullOrEmpty(explodeParticle))
        {
           ParticleSystem p = PoolMan.Spawn<ParticleSystem>(explodeParticle, transform.position, default(Quaternion));
           p.Play();
        }
        base.Destruct();
    }

    IEnumerator EnableTrailRenderer()
    {
      // this makes sure that the trail renders correctly and 
      // starts after the gameobject has been activated completely.
      yield return new WaitForEndOfFrame();
      // Restored one frame later, after the reset in OnDisable has taken effect.
      for (int i = 0; i < trail.Length; i++) trail[i].time = 0.15f;
    }
}
