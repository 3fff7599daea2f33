/*
 * An enemy that heads for the player while weaving: _curve swings back and forth and is added as a
 * yaw each physics step. It gains 5% speed per step when nothing is ahead and slows when another
 * enemy blocks the raycast.
 */
using UnityEngine;

public class EnemyZigzag : BasicEnemy
{
	public float _curve;
	public float _flip = 1;
	public float _curveRange = 1;
	public float _curveDistance = .5f;
	private RaycastHit _hit;
	private Quaternion targetrot;
	
	public override void OnEnableOverride ()
	{
		maxHp = (int)(m_baseHp * ENEMY_HP_multiplier);
		maxSpeed = m_baseMaxSpeed * ENEMY_SPEED_multiplier;
		minSpeed = m_baseMinSpeed * ENEMY_SPEED_multiplier;

		_flip = .1f;
		_curve = 0;


		base.OnEnableOverride ();


		m_sphereMovement.AdjustToSphere ();
		Invoke ("EnableRequiredComponents", 2);
	}
	
	private void FixedUpdate ()
	{
		if(!isActive)
			return;
		
		if (Physics.Raycast (transform.position, transform.forward, out _hit, 10) && _hit.collider.gameObject.tag == "Enemy") {
			minSpeed /= 1.01f; //hack
		}
		else{
			if(!Player.instance.isHit)
				targetrot = Quaternion.LookRotation((Player.instance.transform.position - transform.position), transform.up);
			else
				targetrot = Quaternion.identity;
			
			// With _flip 0.1 and _curveRange 1, _curve climbs from 0 to about 1 and reverses,
			// taking about 20 steps per side. Each reversal fires once _curve reaches the range.
			_curve += _flip;
			
			if (_curve < _curveRange && _curve > -_curveRange)
				{} 
			else{
				_flip *= -1;
			}
			

			
			if(minSpeed <= maxSpeed)
				minSpeed *= 1.05f;
		}
		
		
		// Time.deltaTime alone is the turn rate, so this enemy homes in more slowly than ones
		// using a larger factor.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetrot, Time.deltaTime);
		
		// With _curveDistance 0.5, the weave adds at most about half a degree of yaw per step.
		transform.Rotate(0, _curve * _curveDistance, 0);
		
		m_sphereMovement.Move(new Vector3(0, 0, 1) * minSpeed * Time.deltaTime);
		
	}
}
