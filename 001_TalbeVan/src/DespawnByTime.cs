/*
 * Each time the object is enabled, the pool is asked to despawn it after despawnDelay seconds.
 */
using UnityEngine;

public class DespawnByTime : MonoBehaviour 
{
	public float despawnDelay = 1;

	void OnEnable ()
	{
		// Despawn after delay
		PoolMan.DespawnAfterDelay(gameObject, despawnDelay);
	}
}
