/*
 * One segment of a wall enemy. On death it lowers the parent wall's maxSpeed by 5, scores, may
 * drop a pickup and takes one point from the parent's hit points, killing the parent at zero. It
 * then despawns at once after a bomb, or after 0.5 s otherwise.
 */
using UnityEngine;

public class EnemyWallUnit : BasicEnemy {
	
	public override void OnEnableOverride ()
	{
		m_beamParticleName = null;
		
		base.OnEnableOverride ();
		
		m_sphereMovement.AdjustToSphere ();
		
		Invoke ("EnableRequiredComponents", 2);
		
	}
	
	public override void Death (bool destroyedByBomb = false)
	{	
		// The unit must still be parented to an EnemyWall, as EnemyWall sets on spawn.
		transform.parent.GetComponent<EnemyWall>().maxSpeed -= 5;
		PlayDeathParticle ();
		
		DisableRequiredComponents ();
		
		AdjustScore ();
		
		GenerateRandomPickup ();
		
		GameModeManager.instance.active_enemies -= 1;
		
		if (!Core.instance.isGameOver) {
			GameModeManager.instance.canSpawn ();
		}
		transform.parent.GetComponent<BasicEnemy> ().m_currentHp--;
		
		if (transform.parent.GetComponent<BasicEnemy>().m_currentHp <= 0)
			transform.parent.GetComponent<BasicEnemy> ().Death (false);
		
		if (destroyedByBomb)
			PoolMan.Despawn (gameObject);
		else {
			static_audiomanager.getInstance.PlayAudio ("Enemy destruction");
			PoolMan.DespawnAfterDelay (gameObject, 0.5f);
		}
	}
}
