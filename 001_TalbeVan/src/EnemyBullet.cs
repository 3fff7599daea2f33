/*
 * Enemy projectile that moves straight ahead over the sphere each physics step until it touches
 * the player, then stops and destructs. Its trail time is zeroed on disable and on hit, and
 * restored only at the end of the first frame after enabling.
 */
using System.Collections;
using UnityEngine;

public class EnemyBullet : Bullet
{
    public TrailRenderer trail;
    private bool canMove=true;

    void Start()
    {
        trail = GetComponent<TrailRenderer>();
    }

    public virtual void OnAwakeOverride()
    {
        m_sphereMovement = GetComponent<SphereMovement>();
        m_sphereCollider = GetComponent<SphereCollider>();
        _damage=Player.instance.m_weaponSystem.damage;
    }
    public override void OnEnableOverride()
    {
        canMove = true;
        m_sphereCollider.enabled = true;
        StartCoroutine("EnableTrailRenderer");
    }

    private void OnDisable()
    {
        m_sphereCollider.enabled = false;
        canMove = false;
        trail.time = 0f;
    }

    private void FixedUpdate()
    {
        if(canMove)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the distance per step
            // is speed times that step.
            m_sphereMovement.Move(new Vector3(0, 0, 1) * speed * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            canMove = false;
            trail.time = 0f;
            Destruct();
        }
    }

    private IEnumerator EnableTrailRenderer()
    {
        yield return new WaitForEndOfFrame();

        // Restored after the frame ends, so the trail starts from where the bullet now is.
        trail.time = 0.8f;
    }
}
