/*
 * Player homing missile. Each frame it moves forward on the sphere and spins its trail parent.
 * With no live target it takes the first active collider on the Shootable layer within 30 units,
 * skipping the steering for that frame. With a target it slerps toward it at a growing turn rate
 * and refreshes its damage from the player's weapon. Touching an Enemy-tagged collider stops it,
 * hides its trails and destructs it with an explosion particle; disable resets speed, target and
 * trail times for pool reuse.
 */
using System.Collections;
using UnityEngine;

public class HomingBullet : Bullet
{
    public int speedModifier;
    public TrailRenderer[] trail;
    public Transform[] trailParent;
    public Transform model;
    private Transform _target;
    private Transform _self;
    private float _timer;
    private float spin = 15;
    private bool canMove = true;

    public BasicEnemy m_target;
    private Collider[] colliders;
    private SphereCollider _hitCol;

    public override void OnAwakeOverride()
    {
        base.OnAwakeOverride();
        _timer = 0;
        // This collider is turned off on disable and again on hit.
        _hitCol = gameObject.GetComponent<SphereCollider>();
    }

    public override void OnEnableOverride()
    {
        base.OnEnableOverride();
        _self = transform;
        StartCoroutine("EnableTrailRenderer");
        _damage = Player.instance.m_weaponSystem.damage;
        foreach (TrailRenderer x in trail)
        {
            x.enabled = true;
        }
        // Cleared so a reused bullet starts its search fresh.
        colliders = null;
        model.gameObject.SetActive(true);
        canMove = true;
        turnRate = 0;
        // turnRate starts at 0 and grows by 3 per second, so the turn blend is Time.deltaTime *
        // turnRate; after 1 second, at 60 fps, that is about 0.05 of the remaining angle per
        // frame.
        turnRateGrowth = 3;
    }

    private void OnDisable()
    {
        _hitCol.enabled = false;
        m_target = null;
        m_sphereCollider.enabled = false;
        model.gameObject.SetActive(false);
        _timer = 0;
        // Speed returns to 50 here, so every reuse starts at 50 whatever it reached before.
        speed = 50;
        m_target = null;
        canMove = false;
        turnRate = 0;
        for (int i = 0; i < trail.Length; i++)
        {
            trail[i].time = 0;
        }
    }

    private float turnRate, turnRateGrowth;

    #region Movement
    private void Update()
    {
        if(!canMove)
        {
            return;
        }
        m_sphereMovement.Move(new Vector3(0, 0, 1) * speed * Time.deltaTime);
        // A fixed 15 degrees per frame, so the spin speed follows the frame rate.
        trailParent[0].Rotate(0, 0, spin);

        if (m_target == null || !m_target.isActive)
        {
            //Get first active enemy in range
            colliders = Physics.OverlapSphere(transform.position, 30, LayerMask.GetMask("Shootable"));
            if (colliders.Length > 0)
            {
                foreach (Collider collider in colliders)
                {
                    // The first active hit in array order is taken, not the nearest one.
                    if (collider.gameObject.activeSelf)
                    {
                        // GetComponent gives null if the collider has no BasicEnemy; the search
                        // then repeats next frame.
                        m_target = collider.GetComponent<BasicEnemy>();
                        break;
                    }
                }
            }
            // Returns even when a target was just found, so steering begins on the next frame.
            return;
        }

        _damage = Player.instance.m_weaponSystem.damage;
        if (m_target != null && m_target.isActive)
        {
            turnRate += Time.deltaTime * turnRateGrowth;
            Quaternion lookRot = Quaternion.LookRotation(m_target.transform.position - _self.position, _self.up);
            _self.rotation = Quaternion.Slerp(_self.rotation, lookRot, Time.deltaTime * turnRate);
        }
        //DeathCheck
        else if (!m_target.isActive)
        {
            Destruct();
        }
        //TargetCheck
        else
        {
            Destruct();
        }
    }

    #endregion movement

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Enemy")
        {
            ////Deactivate hit collider so it only happens once
            canMove = false;
            // Turned off at once so later overlaps in the same pass don't count again.
            _hitCol.enabled = false;
            ////Deactivate trail renderer
            foreach (TrailRenderer x in trail)
            {
                x.enabled = false;
            }
            Destruct();
        }
    }

    private IEnumerator EnableTarget(Collider col)
    {
        yield return new WaitForEndOfFrame();
        _hitCol.enabled = true;
    }

    public override void Destruct()
    {
        // The explosion spawns at the bullet's position before the base Destruct runs.
        if (!string.IsNullOrEmpty(explodeParticle))
        {
            var expl = PoolMan.Spawn<ParticleSystem>(explodeParticle, transform.position);
			expl.Play();
        }
        base.Destruct();
    }

    private IEnumerator EnableTrailRenderer()
    {
        yield return new WaitForEndOfFrame();

        // Set after the frame ends so the trails start from the new spawn position.
        for (int i = 0; i < trail.Length; i++)
        {
            trail[i].time = 0.6f;
        }

    }
}
