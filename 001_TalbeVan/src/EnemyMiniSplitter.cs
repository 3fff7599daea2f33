using UnityEngine;
using System;

public class EnemyMiniSplitter : BasicEnemy
{
    private Vector3 playerDirection;
	private float _smoothTurn;
	private float _randTurn;
	private RaycastHit _hit;
	private Vector3 m_direction = new Vector3(0, 0, 1);
	private Quaternion targetrot;
	
	public override void OnEnableOverride ()
	{
		m_beamParticleName = string.Empty;
		
		// Scales the prefab's own values, so a pooled object enabled again starts from them too.
		maxHp = (int)(m_baseHp * ENEMY_HP_multiplier);
		// The speed cap is drawn between the prefab's minimum and maximum, then scaled; the
		// starting speed is drawn against that new cap.
		maxSpeed = UnityEngine.Random.Range(m_baseMinSpeed, m_baseMaxSpeed) * ENEMY_SPEED_multiplier;
		minSpeed = UnityEngine.Random.Range(m_baseMinSpeed, maxSpeed);
		_smoothTurn = UnityEngine.Random.Range (.5f, 3f);
		_randTurn = UnityEngine.Random.Range (-_smoothTurn, _smoothTurn);

		base.OnEnableOverride ();
		EnableRequiredComponents ();
	}
	
	public override void Death(bool destroyedByBomb = false)
	{
		base.Death (destroyedByBomb);

		DisableRequiredComponents ();
		isActive = false;
	}
	
	private void Update ()
	{
		if(!isActive)
			return;
		
		// An enemy within 10 units ahead makes it veer by a fixed per-object turn and slow by
		// about 1% each frame instead of steering at the player.
		if (Physics.Raycast (transform.position, transform.forward, out _hit, 10) && _hit.collider.gameObject.tag == "Enemy") {
			transform.Rotate(0, _randTurn * 2, 0);
			minSpeed /= 1.01f; //hack
		}
		else{
			if(!Player.instance.isHit)
				targetrot = Quaternion.LookRotation((Player.instance.transform.position - transform.position), transform.up);
			else
				targetrot = Quaternion.identity;

			// Grows 10% per frame until it passes the cap, so it can end up to 10% above maxSpeed.
			if(minSpeed <= maxSpeed)
				minSpeed *= 1.1f;
		}
		// Turn rate per object comes from _smoothTurn, drawn between 0.5 and 3.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetrot, Time.deltaTime * _smoothTurn);
		m_sphereMovement.Move (m_direction * minSpeed * Time.deltaTime);
	}
}
