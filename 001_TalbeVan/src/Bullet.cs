/*
 * Base class for pooled projectiles. Awake and OnEnable forward to virtual hooks that subclasses
 * extend by calling the base. Awake caches the movement and collider components, the "Model" child
 * and a damage snapshot. Destruct deactivates the object instead of destroying it, so the pool can
 * re-enable it; OnEnableOverride then switches the collider back on.
 */
using UnityEngine;

public abstract class Bullet : MonoBehaviour
{	
	  // Properties
    public float speed;
    protected int _damage;
    protected GameObject m_model;
    public string explodeParticle;
    protected SphereMovement m_sphereMovement;
    protected SphereCollider m_sphereCollider;

    void Awake()
    {
        OnAwakeOverride();       
    }
    
    void OnEnable()
    {
        OnEnableOverride();
    }

    public virtual void OnAwakeOverride()
    {		// Assigns the assets
        m_sphereMovement = GetComponent <SphereMovement>();
        m_sphereCollider = GetComponent <SphereCollider> ();
        // If there is no "Model" child, reading gameObject from the null result throws.
        m_model = transform.FindChild("Model").gameObject;
        // Damage is captured once at Awake. Later changes to the weapon's damage do not reach
        // bullets that already exist in the pool.
        _damage = Player.instance.m_weaponSystem.damage;
    }

    public virtual void OnEnableOverride()
    {
        // Activates the model
        if (m_model) m_model.SetActive(true);
        m_sphereCollider.enabled = true;
    }

    public virtual void Destruct()
    {	// When an enemy is hit, disable the bullet.
        gameObject.SetActive(false);
        m_sphereCollider.enabled = false;
    }

    public int damage { get { return _damage; } }
}
