/*
 * An enemy that steers toward the player while its Model child spins around it, moving forward
 * over the sphere each physics step. On enable, its stats are rebuilt from base values times the
 * difficulty multipliers, and its components come on 2 s later.
 */
using UnityEngine;
using System.Collections;

public class EnemySpinner : BasicEnemy
{
	private float _randTurn;
	private float _smoothTurn;
	private Transform model;
	private float _spinner;
	private float _recoverSpeed = 1.03f;
	private SphereCollider col;
	private RaycastHit _hit;
	private Quaternion targetrot;
	
	public override void OnEnableOverride ()
	{
		maxHp = (int)(m_baseHp * ENEMY_HP_multiplier);
		maxSpeed = m_baseMaxSpeed * ENEMY_SPEED_multiplier;
		minSpeed = m_baseMinSpeed * ENEMY_SPEED_multiplier;
		_spinner = 2;
		_recoverSpeed = 1.01f;
		_smoothTurn = UnityEngine.Random.Range (.1f, 2f);
		
		col = GetComponent<SphereCollider> ();
		
		base.OnEnableOverride ();
		model = transform.FindChild ("Model");
		
		m_sphereMovement.AdjustToSphere ();
		Invoke ("EnableRequiredComponents", 2);
	}
	
	private void FixedUpdate ()
	{
		if(!isActive)
			return;
		
		if(!Player.instance.isHit)
			targetrot = Quaternion.LookRotation((Player.instance.transform.position - transform.position), transform.up);
		else	
			targetrot = Quaternion.identity;	
		
		// _spinner starts at 2, so one step lifts it to 2.02 and growth then stops. The model
		// turns about 2 degrees per physics step.
		if(_spinner <= 2)
			_spinner *= _recoverSpeed;
		
		// Speed grows 1% per step until it passes maxSpeed, so it can overshoot by up to 1%. For
		// example, 10 rising toward a cap of 12 stops at about 12.1.
		if(minSpeed <= maxSpeed)
			minSpeed *= _recoverSpeed;
		
		// Turn rate per object comes from _smoothTurn, drawn between 0.1 and 2.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetrot, Time.deltaTime * _smoothTurn);
		model.transform.RotateAround(transform.position, transform.up, _spinner);
		
		m_sphereMovement.Move(Vector3.forward * minSpeed * Time.deltaTime);
	}
}
