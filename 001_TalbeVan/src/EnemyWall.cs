/*
 * A wall enemy made of five pooled WALLUNIT children spread along its right axis, which slides
 * forward or back over the sphere in bursts. Its hit points equal the unit count; each unit's
 * death removes one, and the wall dies at zero. A coroutine steps every 0.02 s. It holds maxSpeed
 * until _timer passes _interval, slows by 1.05 per step through _pause, then draws new timings and
 * a new direction.
 */
using UnityEngine;
using System.Collections;
using System;

public class EnemyWall : BasicEnemy {

	public int _wallcount;
	float _interval;
	float _pause;
	float _timer;
	int _direction;
	float fTDelta = 0.02f;
	GameObject[] _wall;
	
	public override void OnAwakeOverride ()
	{
		m_sphereMovement=GetComponent<SphereMovement>();
		isActive = false;
	}
	
	public override void OnEnableOverride ()
	{
		m_sphereMovement.AdjustToSphere ();

		_interval = UnityEngine.Random.Range (.2f, 4f);
		_pause = UnityEngine.Random.Range (.5f, 3f);
		_wallcount = 5;
		minSpeed = 10;
		maxSpeed = 40;
		_timer = 0;
		// The integer Range gives -2, -1 or 0. Mapping 0 to 1 and -2 to -1 makes -1 come up two
		// times in three.
		_direction = UnityEngine.Random.Range (-2, 1);
		if (_direction == 0)
			_direction = 1;
		else if(_direction == -2)
			_direction = -1;

		maxHp = _wallcount;
		m_currentHp = maxHp;
		_wall = new GameObject[_wallcount];
		
		for (int i = 0; i < _wallcount; i++) {
			// With five units, wallcount/2 is 2. The units sit at offsets 3, 6, -6, -3 and 0 along
			// right.
			if(i < _wallcount / 2 )
				_wall[i] = PoolMan.Spawn("WALLUNIT", transform.position + transform.right * (i + 1) * 3, transform.rotation);
			else
				_wall[i] = PoolMan.Spawn("WALLUNIT", transform.position + transform.right * (i - _wallcount + 1) * 3, transform.rotation);
			// Parenting makes the units move with the wall and lets each one reach it through
			// transform.parent.
			_wall[i].transform.parent = transform;
		}
		
		if(! string.IsNullOrEmpty(m_beamParticleName)){
			m_beam = PoolMan.Spawn<ParticleSystem> (m_beamParticleName, transform.position, new Quaternion());
			m_beam.transform.LookAt(transform.position + transform.up * 20, transform.up);
			m_beam.Clear();
			m_beam.Stop();
			m_beam.Play();
		}
		
		// Movement starts 2 s after enable.
		Invoke ("IsActive", 2);
	}
	
	public override void Death (bool destroyedByBomb = false)
	{
		if (!Core.instance.isGameOver) {
			GameModeManager.instance.canSpawn();
		}
		
		PoolMan.Despawn (gameObject);
		isActive = false;
	}
	
	private IEnumerator MyFixedUpdate()
	{	
		if(!isActive)
		{
			// The coroutine can be started before isActive is set, so it first waits for the flag.
			while(!isActive)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		while (isActive) {
		

			// _timer grows by a fixed 0.02 per step, not by measured time.
			_timer += fTDelta;
			if(_timer > _interval)
			{
				minSpeed /= 1.05f;
				if(_timer > _interval + _pause)
				{
					_timer = 0;
					_interval = UnityEngine.Random.Range (0f, 4f);
					_pause = UnityEngine.Random.Range (2f, 8f); 
					_direction = UnityEngine.Random.Range (-2, 1);
					if (_direction == 0)
						_direction = 1;
					else if(_direction == -2)
						_direction = -1;
				}
				
				
			}
			else if(minSpeed < maxSpeed){
				// Until _interval passes, speed is held at maxSpeed. Unit deaths lower maxSpeed by
				// 5 each.
				minSpeed = maxSpeed;
			}
			
			if(minSpeed > 0)
				m_sphereMovement.Move(new Vector3(0,0,_direction)* minSpeed * fTDelta);

			yield return new WaitForSeconds(fTDelta);
		}
		
	}
	
	void IsActive()
	{
		// Stopping first keeps a single movement coroutine running after repeated enables.
		StopCoroutine("MyFixedUpdate");
		StartCoroutine("MyFixedUpdate");
		isActive = true;
	}
}
