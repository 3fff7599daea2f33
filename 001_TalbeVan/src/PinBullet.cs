/*
 * Mine-like player bullet. It flies out, then from 0.2 s divides its speed by 1.5 each frame; once
 * speed is at most 1 and more than 1 s has passed, it locks on, zeroes its damage and opens its
 * detection sphere. The first Enemy entering the sphere becomes the target, and at the end of that
 * frame the box hit collider opens. It then turns toward the target and, after 1.5 s, moves at
 * speed 100 with weapon damage. Box contact or game over destructs it, damaging every active enemy
 * within 10 units.
 */
using System.Collections;
using UnityEngine;

public class PinBullet : Bullet
{
    public int speedModifier;
    public TrailRenderer trail;
    private Transform model;
    private Transform _target;
    private float _timer;
    private bool canMove = true, isLockedOn;
    public BasicEnemy m_target;

    private bool playHomingSFX = false, sfxDone = false;

    private SphereCollider _detectCol;
    private BoxCollider _hitCol;

    public override void OnAwakeOverride()
    {
        base.OnAwakeOverride();
        trail = GetComponent<TrailRenderer>();
        _timer = 0;
        model = transform.FindChild("Model");
        // Lifetime grows with weapon level: level 2 gives 5 seconds. The weapon system must exist
        // when the bullet is created.
        gameObject.GetComponent<DespawnByTime>().despawnDelay = 3 + PinWeaponSystem.instance.weaponLevel;
    }

    public override void OnEnableOverride()
    {
        base.OnEnableOverride();
        StartCoroutine("EnableTrailRenderer");
        _detectCol = GetComponent<SphereCollider>();
        _hitCol = GetComponent<BoxCollider>();
        // Both colliders start off, so the bullet can't pick a target or explode while flying out.
        _detectCol.enabled = false;
        _hitCol.enabled = false;
        model.gameObject.SetActive(true);
        canMove = true;
        playHomingSFX = true;
        sfxDone = false;
    }

    private void OnDisable()
    {
        m_sphereCollider.enabled = false;
        _hitCol.enabled = false;
        model.gameObject.SetActive(false);
        canMove = false;
        trail.time = 0;
        _timer = 0;
        speed = 50;
        isLockedOn = false;
        m_target = null;
    }

    private void Update()
    {
        if (!canMove)
        {
            return;
        }

        if (Core.instance.isGameOver)
        {
            Destruct();
            canMove = false;
        }

        _timer += Time.deltaTime;

        m_sphereMovement.Move(new Vector3(0, 0, 1) * speed * Time.deltaTime);

        if (_timer > 0.2f && !isLockedOn)
        {
            // Slowing is per frame: from 50, speed is about 1.3 after 9 frames and below 1 after
            // 10.
            speed /= 1.5f;
        }
        if (speed <= 1 && _timer > 1f)
        {
            isLockedOn = true;
        }

        if(playHomingSFX && sfxDone)
        {
            static_audiomanager.getInstance.PlayAudio("MINE shoot2");
            playHomingSFX = false;
        }

        if (isLockedOn)
        {
            // Rewritten every locked frame, so the current weapon level is always used.
            gameObject.GetComponent<DespawnByTime>().despawnDelay = 3 + PinWeaponSystem.instance.weaponLevel;
            if (m_target != null)
            {
                if (m_target.isActive)
                {
                    Quaternion lookRot = Quaternion.LookRotation(_target.position - transform.position,transform.up);
                    // Slerp clamps t to 1, so at 60 fps the factor of 4.5 turns the bullet fully
                    // to face the target each frame.
                    transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, Time.deltaTime * 270);
                }
                else
                {
                    OnDisable();
                }
                if (_timer > 1.5f)
                {
                    if(playHomingSFX)
                    {
                        static_audiomanager.getInstance.PlayAudio("MINE shoot2");
                        playHomingSFX = false;
                    }
                    speed = 100;
                    _damage = Player.instance.m_weaponSystem.damage;
                }
            }
            else
            {
                // Zero damage while waiting; real damage is set only after a target is held for
                // 1.5 s.
                _damage = 0;
                gameObject.GetComponent<SphereCollider>().enabled = true;
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        // Picking a target needs the sphere on, and detonating needs it off with the box on, so
        // one contact can't do both.
        if (col.tag == "Enemy" && _detectCol.enabled)
        {
            if (m_target == null)
            {
                _detectCol.enabled = false;
                m_target = col.gameObject.GetComponent<BasicEnemy>();
                _target = m_target.transform;
                StartCoroutine(EnableTarget(col));
            }
        }
        else if (col.tag == "Enemy" && !_detectCol.enabled && _hitCol.enabled)
        {
            ////Deactivate hit collider so it only happens once
            canMove = false;
            _hitCol.enabled = false;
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
        if (!string.IsNullOrEmpty(explodeParticle))
        {
            var expl = PoolMan.Spawn<ParticleSystem>(explodeParticle, transform.position, transform.rotation);
            expl.Play();
        }

        canMove = false;
        // The blast hits every collider on the Shootable layer within radius 10.
        Collider[] hitcolliders = Physics.OverlapSphere(transform.position, 10, LayerMask.GetMask("Shootable"));

        if (hitcolliders != null && hitcolliders.Length > 0)
        {
            for (int i = 0; i < hitcolliders.Length; i++)
            {
                BasicEnemy enemy = hitcolliders[i].GetComponent<BasicEnemy>();
                if (enemy && enemy.isActive)
                {
                    // Example: 30 damage on an enemy with 25 hp leaves -5 and calls Death().
                    enemy.m_currentHp -= damage;
                    if (enemy.m_currentHp <= 0)
                    {
                        enemy.Death();
                    }
                }
            }
        }

        base.Destruct();
    }

    private IEnumerator EnableTrailRenderer()
    {
        yield return new WaitForEndOfFrame();

        // A short 0.2 s trail, set after the frame ends.
        trail.time = 0.2f;
    }
}
