/*
 * Player sniper bullet that moves forward each physics step, spinning its particle transform 50
 * degrees per step. It goes back to the pool despawnDelay seconds after each enable. Its trails
 * are hidden on disable and turned back on with a 0.3 s length at the end of the first frame.
 */
using System.Collections;
using UnityEngine;

public class SniperBullet : Bullet
{
    public int splashDamage;
    public int speedModifier;
    public TrailRenderer[] trail;
    public Transform particle;
    private float alphaVal;
    public Transform model;
    private bool canMove=true;
	
	public float despawnDelay=1;

    private void Start()
    {
    }
	
	public override void OnEnableOverride()
	{
		base.OnEnableOverride();
        canMove = true;
        StartCoroutine("EnableTrailRenderer");
		// Scheduled on each enable; the default is 1 second.
		PoolMan.DespawnAfterDelay(gameObject,despawnDelay);
	}

    private void OnDisable()
    {
        m_sphereCollider.enabled = false;
        canMove = false;
        foreach (TrailRenderer x in trail)
        {
            x.enabled = false;
            x.time = 0f;
        }
    }

    private void FixedUpdate()
    {
        if(canMove)
        {
            particle.Rotate(0, 0, 50);
            m_sphereMovement.Move(new Vector3(0, 0, 1) * speed * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Enemy")
        {
            // Destruct has an empty body here, so contact with an enemy leaves the bullet flying
            // until its delayed despawn.
            Destruct();
        }
    }

    public override void Destruct()
    {
    }

    private IEnumerator EnableTrailRenderer()
    {
        yield return new WaitForEndOfFrame();

        foreach (TrailRenderer t in trail)
        {
            t.enabled = true;
            t.time = 0.3f;
        }
    }
}
