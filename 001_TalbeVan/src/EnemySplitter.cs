/*
 * An enemy that chases the player and, when killed outside game over, spawns three MINISPLITTER
 * objects. When a 10-unit raycast ahead hits another Enemy, it yaws by its own random amount and
 * slows. Otherwise it steers toward the player and speeds up.
 */
using UnityEngine;
using System.Collections;
using System;

public class EnemySplitter : BasicEnemy
{
	private float _smoothTurn;
	private float _randTurn;
	private RaycastHit _hit;
	private Quaternion targetrot;
	
	public override void OnEnableOverride ()
	{
		maxHp = (int)(m_baseHp * ENEMY_HP_multiplier);
		maxSpeed = m_baseMaxSpeed * ENEMY_SPEED_multiplier;
		minSpeed = m_baseMinSpeed * ENEMY_SPEED_multiplier;
		_smoothTurn = UnityEngine.Random.Range (.1f, 2f);
		// _randTurn lies between -_smoothTurn and _smoothTurn, and it is applied times 5 while
		// blocked. That gives up to 10 degrees of yaw per frame.
		_randTurn = UnityEngine.Random.Range (-_smoothTurn, _smoothTurn);
		
		base.OnEnableOverride ();
		
		m_sphereMovement.AdjustToSphere ();
		Invoke ("EnableRequiredComponents", 2);
	}
	
	public override void Death (bool destroyedByBomb = false)
	{
		if (!Core.instance.isGameOver) {
			// Each child appears 20 units up along this enemy's up axis, plus a random direction
			// scaled by the integer overload of Random.Range, so 1 to 14 units.
			for(int i = 0; i < 3; i++)
				PoolMan.Spawn ("MINISPLITTER", transform.position + transform.up * 20 + UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(1,15), transform.rotation);
		}
		
		// A bomb kill despawns at once. Otherwise components go off, the sound plays, and the
		// object is despawned with zero delay.
		if(destroyedByBomb){
			PoolMan.Despawn (gameObject);
		}
		else{
			DisableRequiredComponents ();
	
			static_audiomanager.getInstance.PlayAudio ("Enemy destruction");
			
			PoolMan.DespawnAfterDelay (gameObject, 0);
		}
		// The active count drops once on both paths.
		GameModeManager.instance.active_enemies -= 1;
	}
	
	private void Update ()
	{
		if(!isActive)
			return;
		
		if (Physics.Raycast (transform.position, transform.forward, out _hit, 10) && _hit.collider.gameObject.tag == "Enemy") {
			transform.Rotate(0, _randTurn * 5, 0);
			minSpeed /= 1.01f; //hack
		}
		else{
			if(!player.isHit)
				targetrot = Quaternion.LookRotation((player.transform.position - transform.position), transform.up);
			else
				targetrot = Quaternion.identity;
			
			// Speed multiplies by 1.1 per frame until it passes maxSpeed, so it can end up to 10%
			// over. For example, 19 against a cap of 20 becomes 20.9.
			if(minSpeed <= maxSpeed)
				minSpeed *= 1.1f;
		}
		transform.rotation = Quaternion.Slerp(transform.rotation, targetrot, Time.deltaTime * _smoothTurn);
		m_sphereMovement.Move(Vector3.forward * minSpeed * Time.deltaTime);
	}
}
