/*
 * Runs a fixed ten-wave enemy schedule plus a looser set-based spawning mode, placing pooled
 * enemies by key through PoolMan around the transforms in spawnSet1, around the world origin or
 * around the player. StartSpawnEnemies calls SendNextWave, which picks the coroutine for the
 * current value of currentWave. Each wave coroutine raises currentWave at its start, spawns in
 * timed bursts and clears isSendingEnemies when it finishes. InvokeNextWaveLabel shows the coming
 * wave number and schedules SendNextWave seven seconds later; once currentWave has reached 10,
 * that call ends the game instead of spawning. The set mode shares the isSending and canSend flags
 * between SendEnemiesInSets, Set3, Set4 and ResetAll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


// this is a singleton class so that other methods can get to it easily. 
public class EnemySpawner : MonoBehaviour
{
	/// <summary>
	/// Pool keys passed to PoolMan.Spawn to choose the enemy kind. The waves also pass the literal
	/// keys Rotating and Deflector, which have no constant here.
	/// </summary>
	const string ENEMY_ASTEROID	= "Asteroid";
	const string ENEMY_TURRET	= "Turret";
	const string ENEMY_STRAIGHT	= "Straight";
	const string ENEMY_HOMING	= "Homing";
	const string ENEMY_SPLITTER	= "SPLITTER";
	const string ENEMY_ZIGZAG	= "ZIGZAG";
	const string ENEMY_SPINNER	= "SPINNER";

	/// <summary>
	/// Spawn anchors, read through points, a list of transforms whose position, up, right and
	/// rotation place each group. Waves 4 to 8 index fixed entries, the highest being points[6] in
	/// wave 8, so the list needs at least seven entries. Waves 1, 2, 8, 9 and 10 also loop over the
	/// whole list.
	/// </summary>
	public SpawnSet spawnSet1;
	
	/// <summary>
	/// Number of waves started so far. It picks the case in SendNextWave and is raised by one at
	/// the start of each wave coroutine, so during SendWave1 it already reads 1.
	/// </summary>
	public int currentWave;
	/// <summary>
	/// Set to zero at the start of every wave coroutine.
	/// </summary>
	public int activeEnemies;

	public UILabel nextWaveLabel;

	public int maxNumberOfEnemies;
	public int maxNumberOfEnemiesInScene;
	public int currentNoOfEnemiesInScene;
	public int currentNoOfSentEnemies;
	
	/// <summary>
	/// True from the start of a wave coroutine until its last spawn call has been made. It says
	/// nothing about whether the spawned enemies are still alive. StopSpawnEnemies also clears it.
	/// </summary>
	public bool isSendingEnemies;
	
	private static EnemySpawner m_instance; 
	
	/// <summary>
	/// True while the matching set coroutine is still spawning, and SendEnemiesInSets skips a set
	/// whose flag is up. Set3 holds isSendinHoming for its full run of about 150 seconds.
	/// </summary>
	private bool isSendingTurrets;
	private bool isSendingRunners;
	private bool isSendinHoming;
	
	/// <summary>
	/// Each of these starts true. Set3 and Set4 lower canSendHoming and canSendSet4 when they
	/// start. SendEnemiesInSets raises the first three again only when no enemy of that kind is
	/// found in the scene, and ResetAll raises all four.
	/// </summary>
	private bool canSendTurrets			= true;
	private bool canSendRunners			= true;
	private bool canSendHoming			= true;
	private bool canSendSet4			= true;
	
	/// <summary>
	/// Lazily looks up the EnemySpawner in the scene with FindObjectOfType and caches it in
	/// m_instance, so only the first successful access pays for the search. If none exists, it logs
	/// an error and returns null, and the search runs again on the next access.
	/// </summary>
	public static EnemySpawner instance
	{
		get
		{
			if(m_instance == null) 
			{
				m_instance = FindObjectOfType(typeof(EnemySpawner)) as EnemySpawner;
				if(m_instance == null)
				{
					Debug.LogError("No EnemySpawner instance found");
				}
			}
			
			return m_instance;
		}
	}
	
	/// <summary>
	/// Cancels a SendNextWave queued by InvokeNextWaveLabel, so a disabled spawner does not start a
	/// wave later. This method does not touch coroutines that are already running.
	/// </summary>
	void OnDisable()
	{
		CancelInvoke("SendNextWave");
	}
	
	/// <summary>
	/// Announces the next wave and queues it. Example: with currentWave 3, the label reads wave 4,
	/// fades in over 0.2 seconds and its typewriter effect is enabled, then SendNextWave runs 7
	/// seconds later.
	/// </summary>
	public void InvokeNextWaveLabel()
	{
		// Shows the label only for waves 1 to 10. At currentWave 10 the label is left alone, but
		// SendNextWave is still queued and then ends the game.
		if(currentWave + 1 < 11)
		{
		    nextWaveLabel.text = "wave " +  (currentWave + 1).ToString();
			TweenAlpha.Begin(nextWaveLabel.gameObject, 0.2f, 1f);
			nextWaveLabel.GetComponent<TypewriterEffect>().enabled = true;
		}
		
		// Runs whether or not the label was shown. Calling this twice within the 7 seconds queues
		// two SendNextWave calls, and so two waves.
		Invoke("SendNextWave", 7f);
	}
	
	/// <summary>
	/// Dispatches on currentWave: 0 to 9 start SendWave1 to SendWave10, 10 ends the game, and any
	/// other value does nothing. A wave coroutine raises currentWave before its first yield, which
	/// happens inside StartCoroutine, so the next call here already sees the new value.
	/// </summary>
	public void SendNextWave()
	{
		// Fades the label out over one second for any wave after the first while the game is still
		// running. The first wave starts without touching the label.
		if (currentWave > 0 && !Core.instance.isGameOver)
		{
			TweenAlpha.Begin(nextWaveLabel.gameObject, 1f, 0f);
		}
		
		switch (currentWave)
		{
		case 0:
			StartCoroutine(SendWave1());
			break;
		case 1:
			StartCoroutine(SendWave2());
			break;
		case 2:
			StartCoroutine(SendWave3());
			break;
		case 3:
			StartCoroutine(SendWave4());
			break;
		case 4:
			StartCoroutine(SendWave5());
			break;
		case 5:
			StartCoroutine(SendWave6());
			break;
	    case 6:
	        StartCoroutine(SendWave7());
	        break;
	    case 7:
	        StartCoroutine(SendWave8());
	        break;
	    case 8:
	        StartCoroutine(SendWave9());
	        break;
	    case 9:
	        StartCoroutine(SendWave10());
	        break;
	    // Reached after the tenth wave. Marks the game over, stops the player through
	    // StopAllPlayerFunctions2 and pushes the GAME_OVER state.
	    case 10:
		    Core.instance.isGameOver = true;
		    Debug.Log("ASDFASDFASDASDF");
		    Player.instance.StopAllPlayerFunctions2();
		    
		    Game.instance.PushState(GameStateType.GAME_OVER);
	        break;
		}
	}
	
	#region WAVES
	/// <summary>
	/// Wave 1, splitters only. After a 5 second lead-in it places one per anchor, then a pair per
	/// anchor, then four per anchor. There is one second between anchors and pauses of 10 and 5
	/// seconds between the three passes.
	/// </summary>
	IEnumerator SendWave1()
	{
	    currentWave++;
		activeEnemies = 0;
		isSendingEnemies = true;
		
		yield return new WaitForSeconds(5);

		for (int i = 0; i < spawnSet1.points.Count; i++)
		{
			// Each splitter is lifted 20 units along its anchor's up axis and takes the anchor's
			// rotation.
			Vector3 pos = spawnSet1.points[i].position + spawnSet1.points[i].up * 20f;

            PoolMan.Spawn(ENEMY_SPLITTER, pos, spawnSet1.points[i].rotation);
		    
		    yield return new WaitForSeconds(1);
		}
		
		yield return new WaitForSeconds(10);
		
		for (int i = 0; i < spawnSet1.points.Count; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				// The offset is the anchor's right vector, scaled and swung about its up axis. For
				// j in 0..1, 360 * j / 2 gives 0 and 180 degrees, so the pair sits 10 units either
				// side of the lifted point.
				Vector3 pos = spawnSet1.points[i].position + spawnSet1.points[i].up * 20f +
                    Quaternion.AngleAxis(360 * j / 2, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 10f);
                    
                PoolMan.Spawn(ENEMY_SPLITTER, pos, spawnSet1.points[i].rotation);
			}
			
			yield return new WaitForSeconds(1);
		}
		
		yield return new WaitForSeconds(5);
		
		for (int i = 0; i < spawnSet1.points.Count; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				// Same layout with four at radius 5, at angles 0, 90, 180 and 270 degrees.
				Vector3 pos = spawnSet1.points[i].position + spawnSet1.points[i].up * 20f +
					Quaternion.AngleAxis(360 * j / 4, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 5f);
				
                PoolMan.Spawn(ENEMY_SPLITTER, pos, spawnSet1.points[i].rotation);
			}
			
			yield return new WaitForSeconds(1);
		}

		isSendingEnemies = false;
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Wave 2, straight-flying enemies. It places one per anchor every 1.5 seconds, then rings of
	/// three and then rings of five around each anchor, with 5 second pauses between the passes.
	/// </summary>
	IEnumerator SendWave2()
	{
	    currentWave++;
		activeEnemies = 0;
		isSendingEnemies = true;
		
		for (int i = 0; i < spawnSet1.points.Count; i ++)
		{
			// The single enemy sits at a distance equal to the number of anchors and is swung by
			// 360 * i / 6 degrees in integer arithmetic. With six anchors, i = 2 gives 120 degrees
			// at 6 units.
			Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * i / 6, spawnSet1.points[i].up) * (spawnSet1.points[i].right * spawnSet1.points.Count);

			// The rotation given to Spawn is replaced by the LookAt on the next line.
			GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
			// Aims the enemy away from its anchor, because the look target minus pos equals (pos -
			// anchor) + right: outward plus a nudge along the anchor's right. Example: anchor at
			// the origin, right (1,0,0) and pos (3,0,0) give target (7,0,0), a heading along +x.
			// The straight rings below use the same rule.
			en.transform.LookAt(2 * pos - spawnSet1.points[i].position + spawnSet1.points[i].right, spawnSet1.points[i].up);
			yield return new WaitForSeconds(1.5f);
		}

		yield return new WaitForSeconds(5);
		
		for (int i = 0; i < spawnSet1.points.Count; i ++)
		{
			for (int j = 0; j < 3; j++)
			{
				// Rings of three at radius 3, at 0, 120 and 240 degrees.
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 3, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 3);
				GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
				en.transform.LookAt(2 * pos - spawnSet1.points[i].position + spawnSet1.points[i].right, spawnSet1.points[i].up);
			}
			yield return new WaitForSeconds(1.5f);
		}
		
		yield return new WaitForSeconds(5);

		for (int i = 0; i < spawnSet1.points.Count; i ++)
		{
			for (int j = 0; j < 5; j++)
			{
				// Rings of five at radius 5, where 360 * j / 5 steps by 72 degrees.
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 5, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 5f);
				GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
				en.transform.LookAt(2 * pos - spawnSet1.points[i].position + spawnSet1.points[i].right, spawnSet1.points[i].up);
			}
			yield return new WaitForSeconds(1.5f);
		}

		isSendingEnemies = false;
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Wave 3, homing enemies only: groups of 5, then 10, then 15, spawned one second apart (30 in
	/// all), with 5 second gaps between the groups.
	/// </summary>
	IEnumerator SendWave3()
	{
	    currentWave++;
		activeEnemies = 0;
		isSendingEnemies = true;
		
		for (int i = 0; i < 5; ++i)
		{
			// Random.onUnitSphere * 300 puts each enemy at a random point 300 units from the world
			// origin, not from an anchor or the player.
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(1.0f);
		}

		yield return new WaitForSeconds(5);
		
		for (int i = 0; i < 10; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(1.0f);
		}

		yield return new WaitForSeconds(5);
		
		for (int i = 0; i < 15; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(1.0f);
		}

		isSendingEnemies = false;
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Wave 4 mixes turrets, straight pairs and fast homing bursts. Turrets go straight onto
	/// anchors 0 to 3 half a second apart. Then pairs of straight enemies on anchors 4 and 5 are
	/// placed in the same frame.
	/// </summary>
	IEnumerator SendWave4()
	{
	    currentWave++;
		activeEnemies = 0;
		isSendingEnemies = true;

		for (int i = 0; i < 4; i ++)
		{
			PoolMan.Spawn(ENEMY_TURRET, spawnSet1.points[i].position, new Quaternion());
			yield return new WaitForSeconds(0.5f);
		}
		
		for (int i = 4; i < 6; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 2, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 2f);
				GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
				en.transform.LookAt(2 * pos - spawnSet1.points[i].position + spawnSet1.points[i].right, spawnSet1.points[i].up);
			}
		}

		yield return new WaitForSeconds(3);

		for (int i = 0; i < 6; i ++)
		{
			// Places six turrets in a ring of radius 10 around anchor 1, all in one frame. Each
			// takes the rotation of anchor i, so the six are oriented by anchors 0 to 5.
			Vector3 pos = spawnSet1.points[1].position + Quaternion.AngleAxis(360 * i / 6, spawnSet1.points[1].up) * (spawnSet1.points[1].right * 10f);
			GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[i].rotation);
 		}
		
		for (int i = 0; i < 10; ++i)
		{
			// Homing enemies here come every 0.1 seconds, so ten arrive in about one second.
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return new WaitForSeconds(5);
		
		// Rings of four around anchors 3 and 4 only, since i runs from 3 to 4.
		for (int i = 3; i < 5; i ++)
		{
			for (int j = 0; j < 4; j++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 4, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 5f);
				GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
				en.transform.LookAt(2 * pos - spawnSet1.points[i].position + spawnSet1.points[i].right, spawnSet1.points[i].up);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		for (int i = 0; i < 15; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.1f);
		}
		
		isSendingEnemies = false;
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Wave 5 runs in order: rings of four straight enemies on anchors 0 to 3, twenty Rotating
	/// enemies, and two groups of ten homing enemies. It ends with turret rings of five on anchors
	/// 0 and 1, then a radius 10 turret pass on anchors 0 to 3.
	/// </summary>
	IEnumerator SendWave5()
	{
	    currentWave++;
		activeEnemies = 0;
		isSendingEnemies = true;
		
		for (int i = 0; i < 4; i ++)
		{
			for (int j = 0; j < 4; j ++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 4, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 5f);
				GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
				en.transform.LookAt(2 * pos - spawnSet1.points[i].position + spawnSet1.points[i].right, spawnSet1.points[i].up);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		for (int i = 0; i < 20; ++i)
		{
			// Rotating is a pool key written inline. It uses the same 300 unit sphere placement as
			// the homing enemies.
			PoolMan.Spawn("Rotating", (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		for (int i = 0; i < 10; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(2f);
		
		for (int i = 0; i < 10; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		for (int i = 0; i < 2; i ++)
		{
			for (int j = 0; j < 5; j ++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 5, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 5f);
				// Turrets keep their anchor's rotation instead of being turned to face outward.
				GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[i].rotation);
			}
			yield return new WaitForSeconds(1.5f);
		}
		
		yield return new WaitForSeconds(4f);
		
		for (int i = 0; i < 4; i ++)
		{
			for (int j = 0; j < 5; j ++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 5, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 10f);
				GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[i].rotation);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		isSendingEnemies = false;
		yield return new WaitForEndOfFrame();
	}
	
	/// <summary>
	/// Wave 6 alternates straight rings on anchors 4 and 5, turret rings on anchors 0 to 3, homing
	/// groups and a Rotating group. Two 5 second pauses split it into three phases.
	/// </summary>
	IEnumerator SendWave6()
	{
        currentWave++;
		activeEnemies = 0;
		isSendingEnemies = true;

		for (int i = 4; i < 6; i++)
		{
			for (int j = 0; j < 4; j ++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 4, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 5f);
				GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
				en.transform.LookAt(2 * pos - spawnSet1.points[i].position + spawnSet1.points[i].right, spawnSet1.points[i].up);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		for (int i = 0; i < 2; i ++)
		{
			for (int j = 0; j < 5; j ++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 5, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 10f);
				GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[i].rotation);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		yield return new WaitForSeconds(5);
		
		for (int i = 0; i < 10; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		for (int i = 2; i < 4; i ++)
		{
			for (int j = 0; j < 6; j ++)
			{
				// Six turrets at 60 degree steps and radius 10 on anchors 2 and 3, placed 0.2
				// seconds apart.
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 6, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 10f);
				GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[i].rotation);
			}
			yield return new WaitForSeconds(0.2f);
		}
		
		for (int i = 0; i < 20; ++i)
		{
			PoolMan.Spawn("Rotating", (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(5);
		
		for (int i = 4; i < 6; i++)
		{
			for (int j = 0; j < 3; j ++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 3, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 5f);
				GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
				en.transform.LookAt(2 * pos - spawnSet1.points[i].position + spawnSet1.points[i].right, spawnSet1.points[i].up);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		for (int i = 0; i < 10; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		isSendingEnemies = false;
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Wave 7 places straight pairs on anchors 0 and 1, a turret ring on anchor 3, homing and
	/// Rotating groups, and straight pairs on anchors 2 and 3. It then adds two turret rings around
	/// anchor 0 and, after a 7 second pause, a closing run of homing and Rotating enemies.
	/// </summary>
	IEnumerator SendWave7()
	{
	    currentWave++;
		activeEnemies = 0;
		isSendingEnemies = true;

		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 2; j ++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 2, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 10f);
				GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
				en.transform.LookAt(2 * pos - spawnSet1.points[i].position + spawnSet1.points[i].right, spawnSet1.points[i].up);
			}
			yield return new WaitForSeconds(0.5f);
		}

		yield return new WaitForSeconds(2f);
		
		for (int j = 0; j < 6; j ++)
		{
			Vector3 pos = spawnSet1.points[3].position + Quaternion.AngleAxis(360 * j / 6, spawnSet1.points[3].up) * (spawnSet1.points[3].right * 10f);
			GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[3].rotation);
		}
		
		yield return new WaitForSeconds(1);
		
		for (int i = 0; i < 10; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		for (int i = 0; i < 20; ++i)
		{
			PoolMan.Spawn("Rotating", (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(5);
		
		for (int i = 2; i < 4; i++)
		{
			for (int j = 0; j < 2; j ++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 2, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 10f);
				GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
				en.transform.LookAt(2 * pos - spawnSet1.points[i].position + spawnSet1.points[i].right, spawnSet1.points[i].up);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		for (int j = 0; j < 4; j ++)
		{
			// An inner ring of four at radius 10 and, one second later, an outer ring of six at
			// radius 15, both around anchor 0.
			Vector3 pos = spawnSet1.points[0].position + Quaternion.AngleAxis(360 * j / 4, spawnSet1.points[0].up) * (spawnSet1.points[0].right * 10f);
			GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[0].rotation);
		}
		
		yield return new WaitForSeconds(1);
		
		for (int j = 0; j < 6; j ++)
		{
			Vector3 pos = spawnSet1.points[0].position + Quaternion.AngleAxis(360 * j / 6, spawnSet1.points[0].up) * (spawnSet1.points[0].right * 15f);
			GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[0].rotation);
		}
		
		yield return new WaitForSeconds(2);
		
		for (int i = 0; i < 15; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(7);
		
		for (int i = 0; i < 10; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		for (int i = 0; i < 20; ++i)
		{
			PoolMan.Spawn("Rotating", (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		isSendingEnemies = false;
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Wave 8 is the longest, with pauses of 10 and 12 seconds. It adds straight enemies aimed
	/// along rotated local directions and ends with Deflector enemies.
	/// </summary>
	IEnumerator SendWave8()
	{
	    currentWave++;
		activeEnemies = 0;
		isSendingEnemies = true;
		
		for (int i = 0; i < 15; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(1.5f);
		
		for (int i = 0; i < 3; ++i)
		{
			for (int j = 0; j < 5; j ++)
			{
				// Angles step by 360 / 10 = 36 degrees over five enemies (0, 36, 72, 108 and 144),
				// so each group forms a half ring at radius 5.
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 10, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 5f);
				GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
				en.transform.LookAt(2 * pos - spawnSet1.points[i].position + spawnSet1.points[i].right, spawnSet1.points[i].up);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		yield return new WaitForSeconds(1.5f);
		
		for (int j = 0; j < 6; j ++)
		{
			Vector3 pos = spawnSet1.points[4].position + Quaternion.AngleAxis(360 * j / 6, spawnSet1.points[4].up) * (spawnSet1.points[4].right * 5f);
			GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[4].rotation);
		}
		
		for (int j = 0; j < 6; j ++)
		{
			Vector3 pos = spawnSet1.points[2].position + Quaternion.AngleAxis(360 * j / 6, spawnSet1.points[2].up) * (spawnSet1.points[2].right * 5f);
			GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[2].rotation);
		}
		
		yield return new WaitForSeconds(10);
		
		for (int i = 0; i < 6; i ++)
		{
			Vector3 pos = spawnSet1.points[2].position + Quaternion.AngleAxis(360 * i / 6, spawnSet1.points[2].up) * (spawnSet1.points[2].right * 15f);
			GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
			// The facing is built from a direction taken in the enemy's own frame by
			// TransformDirection, so it depends on the rotation the enemy had after Spawn.
			// LookRotation uses only the direction, here local backward, so the 0.5 length does
			// not matter.
			en.transform.rotation = Quaternion.LookRotation(en.transform.TransformDirection(new Vector3(0, 0, -0.5f)));		
		}
		
		yield return new WaitForSeconds(2);

		for (int i = 0; i < 6; i ++)
		{
			Vector3 pos = spawnSet1.points[3].position + Quaternion.AngleAxis(360 * i / 6, spawnSet1.points[3].up) * (spawnSet1.points[3].right * 15f);
			GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
			// Each enemy in this ring gets its own random yaw. The int overload of Random.Range
			// returns -180 to 179.
			en.transform.rotation = Quaternion.LookRotation(en.transform.TransformDirection(Quaternion.Euler(0, Random.Range(-180, 180), 0) * Vector3.forward));		
		}
		
		for (int i = 0; i < 10; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		for (int j = 0; j < 6; j ++)
		{
			Vector3 pos = spawnSet1.points[5].position + Quaternion.AngleAxis(360 * j / 6, spawnSet1.points[5].up) * (spawnSet1.points[5].right * 5f);
			GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[5].rotation);
		}
		
		yield return new WaitForSeconds(2);
		
		for (int j = 0; j < 6; j ++)
		{
			Vector3 pos = spawnSet1.points[0].position + Quaternion.AngleAxis(360 * j / 6, spawnSet1.points[0].up) * (spawnSet1.points[0].right * 5f);
			// The ring is centred on anchor 0 but takes the rotation of anchor 6, which is why
			// this wave needs at least seven anchors.
			GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[6].rotation);
		}
		
		yield return new WaitForSeconds(12);
		
		// One random yaw is drawn per group of five, so all five in a group share a heading. The
		// second group draws a fresh yaw.
		float rot = Random.Range(-180, 180);

		for (int i = 0; i < 5; ++i)
		{
			Vector3 pos = spawnSet1.points[0].position + Quaternion.AngleAxis(360 * i / 5, spawnSet1.points[0].up) * (spawnSet1.points[0].right * 5f);
			GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
			en.transform.rotation = Quaternion.LookRotation(en.transform.TransformDirection(Quaternion.Euler(0, rot, 0) * Vector3.forward));		
		}
		
		rot = Random.Range(-180, 180);

		for (int i = 0; i < 5; ++i)
		{
			Vector3 pos = spawnSet1.points[0].position + Quaternion.AngleAxis(360 * i / 5, spawnSet1.points[0].up) * (spawnSet1.points[0].right * 5f);
			GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
			en.transform.rotation = Quaternion.LookRotation(en.transform.TransformDirection(Quaternion.Euler(0, rot, 0) * Vector3.forward));		
		}
		
		yield return new WaitForSeconds(5);
		
		for (int i = 0; i < 10; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(2);
		
		for (int i = 0; i < spawnSet1.points.Count; i++)
		{
			for (int j = 0; j < 5; j ++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 5, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 5f);
				GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[i].rotation);
			}
			yield return new WaitForSeconds(0.5f);
		}

		for (int i = 0; i < 20; ++i)
		{
			// Twenty Deflector enemies end the wave, placed like the homing ones on the 300 unit
			// sphere.
			PoolMan.Spawn("Deflector", (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		isSendingEnemies = false;
		yield return new WaitForEndOfFrame();

	}
	
	/// <summary>
	/// Wave 9 starts Set4 twice, at its start and after the first full turret pass. Each time, a
	/// ring of fast straight enemies closes in on wherever the player is at that moment.
	/// </summary>
	IEnumerator SendWave9()
	{
        currentWave++;
		activeEnemies = 0;
		isSendingEnemies = true;
		
		// Set4 runs alongside this coroutine instead of being awaited, so its ring appears at once
		// while the wave keeps going.
		StartCoroutine(Set4());
		
		yield return new WaitForSeconds(3);

		for (int i = 0; i < 20; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}

		for (int i = 0; i < spawnSet1.points.Count; i++)
		{
			for (int j = 0; j < 5; j ++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 5, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 5f);
				GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[i].rotation);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		StartCoroutine(Set4());
		
		yield return new WaitForSeconds(10);

		for (int i = 0; i < spawnSet1.points.Count; i++)
		{
			for (int j = 0; j < 5; j ++)
			{
				// The same turret pass as above, at radius 15, three times the earlier ring.
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 5, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 15f);
				GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[i].rotation);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		isSendingEnemies = false;
		yield return new WaitForEndOfFrame();
	}
	
	/// <summary>
	/// Wave 10, the last. It starts two Set4 rings and runs two full turret passes. It also adds
	/// three rings of six straight enemies aimed along different local axes, forty homing enemies
	/// and twenty Deflector enemies.
	/// </summary>
	IEnumerator SendWave10()
	{
        currentWave++;
		activeEnemies = 0;
		isSendingEnemies = true;
		
		StartCoroutine(Set4());
		
		yield return new WaitForSeconds(1);

		for (int i = 0; i < 20; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(2);
		
		StartCoroutine(Set4());

		for (int i = 0; i < spawnSet1.points.Count; i++)
		{
			for (int j = 0; j < 5; j ++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 5, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 5f);
				GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[i].rotation);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		for (int i = 0; i < 6; i ++)
		{
			Vector3 pos = spawnSet1.points[1].position + Quaternion.AngleAxis(360 * i / 6, spawnSet1.points[1].up) * (spawnSet1.points[1].right * 10f);
			GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
			// Local direction (-0.5, 0, 0) aims these along each enemy's own left. The later rings
			// use local backward and then local forward.
			en.transform.rotation = Quaternion.LookRotation(en.transform.TransformDirection(new Vector3(-0.5f, 0, 0)));		
		}
		
		yield return new WaitForSeconds(10);
		
		for (int i = 0; i < 6; i ++)
		{
			Vector3 pos = spawnSet1.points[2].position + Quaternion.AngleAxis(360 * i / 6, spawnSet1.points[2].up) * (spawnSet1.points[2].right * 15f);
			GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
			en.transform.rotation = Quaternion.LookRotation(en.transform.TransformDirection(new Vector3(0, 0, -0.5f)));		
		}
		
		yield return new WaitForSeconds(10);
		
		for (int i = 0; i < 6; i ++)
		{
			Vector3 pos = spawnSet1.points[3].position + Quaternion.AngleAxis(360 * i / 6, spawnSet1.points[3].up) * (spawnSet1.points[3].right * 15f);
			GameObject en = PoolMan.Spawn(ENEMY_STRAIGHT, pos, new Quaternion());
			en.transform.rotation = Quaternion.LookRotation(en.transform.TransformDirection(new Vector3(0, 0, 0.5f)));		
		}
		
		for (int i = 0; i < 20; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(5);

		for (int i = 0; i < spawnSet1.points.Count; i++)
		{
			for (int j = 0; j < 5; j ++)
			{
				Vector3 pos = spawnSet1.points[i].position + Quaternion.AngleAxis(360 * j / 5, spawnSet1.points[i].up) * (spawnSet1.points[i].right * 5f);
				GameObject en = PoolMan.Spawn(ENEMY_TURRET, pos, spawnSet1.points[i].rotation);
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		for (int i = 0; i < 20; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		for (int i = 0; i < 20; ++i)
		{
			PoolMan.Spawn("Deflector", (Random.onUnitSphere) * 300, new Quaternion());
			yield return new WaitForSeconds(0.2f);
		}
		
		isSendingEnemies = false;
		yield return new WaitForEndOfFrame();
	}
	#endregion
	
	void Awake()
	{
	}
	
	/// <summary>
	/// Begins the wave run: clears the sent counter and starts the wave selected by currentWave,
	/// which is the first wave only if currentWave is still 0.
	/// </summary>
	public void StartSpawnEnemies()
	{
	    currentNoOfSentEnemies = 0;
		
		SendNextWave();
	}

	/// <summary>
	/// Starts the set mode by name, where _DoSpawnEnemies runs Set1, Set2 and Set3 one after
	/// another. It does not touch currentWave.
	/// </summary>
	public void RestartSpawnEnemies()
	{
		StartCoroutine("_DoSpawnEnemies");
	}
	
	/// <summary>
	/// Halts the set mode by resetting every flag through ResetAll, then stopping the set
	/// coroutines and any scheduled SendEnemiesInSets. StopCoroutine with a string reaches only
	/// coroutines started with the string form of StartCoroutine, such as those launched by
	/// SendEnemiesInSets and _DoSpawnEnemies. Wave coroutines are not stopped here.
	/// </summary>
	public void StopSpawnEnemies()
	{	
		ResetAll();
		isSendingEnemies = false;
		
		StopCoroutine("Set1");
		StopCoroutine("Set2");
		StopCoroutine("Set3");
		StopCoroutine("Set4");
		
		CancelInvoke("SendEnemiesInSets");
	}
	
	/// <summary>
	/// One round of the set mode. For each of turrets, straight enemies and homing enemies, finding
	/// no live instance re-enables that kind's set. It then starts at most one of Set1, Set2 and
	/// Set3, in that order of priority, and on top of that Set4 with a 10 percent chance.
	/// </summary>
	void SendEnemiesInSets()
	{

		// FindObjectOfType returns only active objects, so an enemy whose GameObject is inactive
		// counts as gone.
		EnemyTurret eTurret = FindObjectOfType(typeof(EnemyTurret)) as EnemyTurret;
		
		if (eTurret == null)
		{
			canSendTurrets = true;
		}
		
		EnemyStraight eRunner = FindObjectOfType(typeof(EnemyStraight)) as EnemyStraight;
		
		if (eRunner == null)
		{
			canSendRunners = true;
		}
		
		EnemyHoming eHoming = FindObjectOfType(typeof(EnemyHoming)) as EnemyHoming;
		
		if (eHoming == null)
		{
			canSendHoming = true;
		}

		if (!isSendingTurrets && canSendTurrets)
		{
			StartCoroutine("Set1");
		}

		else if (!isSendingRunners && canSendRunners)
		{
			StartCoroutine("Set2");
		}

		else if (!isSendinHoming && canSendHoming)
		{
			StartCoroutine("Set3");	
		}

		// Random.Range(0, 100) with ints returns 0 to 99, and values 0 to 9 pass, giving a 10
		// percent chance.
		if (Random.Range(0, 100) < 10)
		{
			StartCoroutine("Set4");
		}	
	}
	
	
	/// <summary>
	/// yield return StartCoroutine makes each set wait for the previous one, so Set3 begins only
	/// after Set1 and Set2 have both finished.
	/// </summary>
	IEnumerator _DoSpawnEnemies()
	{		
		yield return StartCoroutine("Set1");
		
		yield return StartCoroutine("Set2");
		
		yield return StartCoroutine("Set3");
		
		yield return new WaitForEndOfFrame();
	}
	
	#region wave4
	
	/// <summary>
	/// Returns every set flag to its starting value, so each set may start again and none counts as
	/// running. It does not stop coroutines that are still spawning; StopSpawnEnemies pairs it with
	/// the stops.
	/// </summary>
	public void ResetAll()
	{
		canSendTurrets		= true;
		canSendRunners		= true;
		canSendHoming		= true;
		canSendSet4			= true;
		
		isSendingTurrets	= false;
		isSendingRunners	= false;
		isSendinHoming		= false;
	}
	
	
	
	/// <summary>
	/// Sends thirty homing enemies, one every five seconds (about 150 seconds in all), at random
	/// points 200 units from the origin. canSendHoming stays false until SendEnemiesInSets finds no
	/// homing enemy left.
	/// </summary>
	IEnumerator Set3()
	{
		isSendinHoming	= true;
		
		canSendHoming	= false;
		
		for (int i = 0; i < 30; ++i)
		{
			PoolMan.Spawn(ENEMY_HOMING, (Random.onUnitSphere) * 200, new Quaternion());
			yield return new WaitForSeconds(5);
		}
		isSendinHoming = false;
	}
	
	
	
	/// <summary>
	/// Surrounds the player with fifteen straight enemies in one frame, then holds canSendSet4
	/// false for 50 seconds.
	/// </summary>
	IEnumerator Set4()
	{
		canSendSet4 = false;
		for (int i = 0; i < 15; ++i)
		{
			// Builds a ring of radius 60 in the plane at right angles to the player's up axis, in
			// 24 degree steps. For example, i = 5 gives 360 * 5 / 15 = 120 degrees.
			Vector3 pos = Player.instance.transform.position +
				Quaternion.AngleAxis(360 * i / 15, Player.instance.transform.up) * (Player.instance.transform.right * 60f);
			
			// Each enemy gets speed 20 and 10 hit points after spawning, overriding whatever the
			// pool gave it. It is then turned to face the player's position, using the player's up
			// axis.
			EnemyStraight en = PoolMan.Spawn<EnemyStraight>(ENEMY_STRAIGHT, pos, new Quaternion());
			en.maxSpeed = 20f;
			en.m_currentHp = 10;
			en.transform.LookAt(Player.instance.transform.position, Player.instance.transform.up);
		}

		yield return new WaitForSeconds(50);
		canSendSet4 = true;
	}
	
	#endregion
}
