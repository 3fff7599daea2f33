/*
 * A turret enemy turns its Pivot toward the player and fires pooled bullets while the player is in
 * range and not hit. After each enable it waits 2 s to switch its components on and 2.3 s to allow
 * firing, snapping to the sphere both times. Out of range, the fire timer keeps being pushed
 * ahead, so the first shot comes a full firingRate after the player returns.
 */
using UnityEngine;

public class EnemyShooting : BasicEnemy {

	public int range = 20;
	public float firingRate = .05f;
	public float turnRate = 5;

	private ParticleSystem m_bulletStartParticle;
	private Transform m_bulletPoint;
	private Transform m_pivot;
	private string bullet = "SHOOTINGBULLET";
	
	private float m_firingTimer;
	private float m_turnTimer;
	private float m_turnCooldown;

	private Transform m_target;
	private bool canFire;

	public override void OnAwakeOverride ()
	{
		m_modelPath = "Pivot/Model";
		m_pivot = transform.FindChild ("Pivot");
		m_bulletPoint = transform.FindChild ("Pivot/BulletPoint");
		m_bulletStartParticle = transform.FindChild ("Pivot/BulletPoint/BulletParticleStart").GetComponent<ParticleSystem> ();

		base.OnAwakeOverride ();
	}

	public override void OnEnableOverride ()
	{
		base.OnEnableOverride ();
		
		m_target = Player.instance.transform;

		// The 2 s component delay runs out before the 2.3 s firing delay, so the enemy is live
		// before it can shoot.
		Invoke ("EnableRequiredComponents",2);

		m_sphereMovement.AdjustToSphere ();
		
		Invoke ("EnableFiring", 2.3f);
	}

	void OnDisable ()
	{
		// A pooled object that is enabled again must wait for EnableFiring once more.
		canFire = false;
	}
	
	private void Update ()
	{
		if(!isActive)
			return;

		// Range is measured to the player transform captured at enable.
		Vector3 distance = transform.position- m_target.position;

		if(!Player.instance.isHit && distance.magnitude <= range)
		{
			Quaternion targetrot = Quaternion.LookRotation((player.transform.position - transform.position),transform.up);
			m_pivot.rotation = Quaternion.Slerp(m_pivot.rotation, targetrot, Time.deltaTime * turnRate);
			
			// At most one shot per frame. With firingRate 0.05 that is up to 20 shots a second if
			// the frame rate allows.
			if(m_firingTimer < Time.time && canFire )
				Shoot ();
		}
		else{
			m_firingTimer = firingRate + Time.time;
		}
	}
	
	void Shoot ()
	{
		m_firingTimer = firingRate + Time.time;
		m_turnTimer = turnRate + Time.time;
		
		PoolMan.Spawn (bullet, m_bulletPoint.position, m_bulletPoint.rotation);
		
		static_audiomanager.getInstance.PlayAudio ("SHOOTING EnemyShoot");
	}
	
	void EnableFiring ()
	{
		m_sphereMovement.AdjustToSphere ();
		canFire = true;
	}
}
