/*
 * Holds the wave data and the shared lifecycle for game modes. WaveInfo names an enemy type, the
 * points it spawns at and which way it faces; StageWave groups several WaveInfo into one set, and
 * GameModeManager keeps the list of sets plus shared counters. Unity's Start and Update forward to
 * the virtual OnStart and OnUpdate, which each mode subclass overrides, and subclasses set the
 * static _mode so that instance resolves to them. SpawnEnemies places one pooled enemy for each
 * spawn point of every WaveInfo in a set.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public struct WaveInfo
{
	/// <summary>
	/// Selects the rotation GetFacingDirection gives a spawned enemy; CENTER has no case there, so
	/// it gets the identity rotation.
	/// </summary>
	public enum FACING
	{
		FORWARD,
		BACK,
		LEFT,
		RIGHT,
		RANDOM,
		CENTER
	}
	public EnemyType enemyType;
	/// <summary>
	/// Each transform in this array receives its own enemy of enemyType.
	/// </summary>
	public Transform[] spawnPoint;
	public FACING facing;
	public WaveInfo(EnemyType enemyType, Transform[] spawnPoint, FACING facing)
	{
		this.enemyType = enemyType;
		this.spawnPoint = spawnPoint;
		this.facing = facing;
	}
}

[System.Serializable]
public struct StageWave
{
	public WaveInfo[] wave_info;
	public StageWave(WaveInfo[] wave_info)
	{
		this.wave_info = wave_info;
	}	
}

public class GameModeManager : MonoBehaviour {	
    
	public List<StageWave> _sets;
	
	/// <summary>
	/// Set by each subclass's initializeMode and cleared on disable or quit; the instance getter
	/// copies it into _instance the first time it is needed.
	/// </summary>
	protected static GameModeManager _mode = null;
        
    static GameModeManager _instance;
	public static GameModeManager instance {
		get {			
			// Once cached, _instance is returned without consulting _mode again, so clearing _mode
			// has no effect here until _instance itself compares equal to null.
			if(_instance == null) {								
				_instance = _mode;
				if(_instance == null) {				
					Debug.LogError("No Mode object found");
				}
			}
			
			return _instance;
		}
	}
	
    public enum GameModes
    {
        ARCADE_MODE,
        TIME_TRIAL,
        INVASION_MODE,
        UNLIMITED_MODE,
        TUTORIAL_MODE
    }
    
    public enum ModeState
    {
        WAVE_ONGOING,
        WAVE_ENDED,
        SPAWNING,
        SPAWNING_DONE
    }

    public GameModes _gameMode;
    public ModeState _modeState;

	/// <summary>
	/// Subclasses compare this count against zero, or InvasionMode against 20, to decide when the
	/// next set may spawn.
	/// </summary>
	public int active_enemies;
    /// <summary>
    /// Amount InvasionMode subtracts from world life on each update while enemies are present.
    /// </summary>
    public int diminishPower;

    public int _currentWave;
    public int _currentWaveSpawn;

    [System.NonSerialized]
    public bool tMode;

    /// <summary>
    /// Builds the rotation from the spawn point's own axes; the vector length does not affect
    /// LookRotation, so the factors 2 and -2 matter only for their sign. RANDOM mixes forward and
    /// right with random weights in [-2, 2] and uses world up, while CENTER and any other value
    /// fall through to the identity rotation.
    /// </summary>
    protected Quaternion GetFacingDirection(WaveInfo.FACING face, Transform spawnPoint)
	{
		Quaternion rotFace = Quaternion.identity;
		switch(face)
		{
			case WaveInfo.FACING.FORWARD:
				rotFace = Quaternion.LookRotation(spawnPoint.transform.forward * 2 , spawnPoint.transform.up);
				break;
			case WaveInfo.FACING.BACK:
				rotFace = Quaternion.LookRotation(spawnPoint.transform.forward * -2, spawnPoint.transform.up);
				break;
			case WaveInfo.FACING.LEFT:
				rotFace = Quaternion.LookRotation(spawnPoint.transform.right * -2 , spawnPoint.transform.up);
				break;
			case WaveInfo.FACING.RIGHT:
				rotFace = Quaternion.LookRotation(spawnPoint.transform.right * 2, spawnPoint.transform.up);
				break;
			case WaveInfo.FACING.RANDOM:
				rotFace = Quaternion.LookRotation(spawnPoint.transform.forward * Random.Range(-2f, 2f) + spawnPoint.transform.right * Random.Range(-2f, 2f));
				break;
		}
		return rotFace;
	}

	public float normalizedProgress
	{
		get
		{
			// Fraction of sets already spawned, e.g. 3 of 12 gives 0.25.
			return _currentWave / (float)_sets.Count;	
		}
	}
	
	public string gameModeName
	{
		get
		{
			string retVal = string.Empty;
			// UNLIMITED_MODE is labelled INFINITE, and a value without a case returns an empty
			// string.
			switch(_gameMode)
			{
			case GameModeManager.GameModes.ARCADE_MODE: retVal = "ARCADE Mode"; break;		
			case GameModeManager.GameModes.INVASION_MODE: retVal = "INVASION Mode"; break;				
			case GameModeManager.GameModes.TIME_TRIAL: retVal = "TIME TRIAL Mode"; break;
			case GameModeManager.GameModes.TUTORIAL_MODE: retVal = "TUTORIAL Mode"; break;	
			case GameModeManager.GameModes.UNLIMITED_MODE: retVal = "INFINITE Mode"; break;
			}
			return retVal;
		}
	}
    
	void Start()
    {
        OnStart();
    }

    void Update()
    {
        OnUpdate();
    }
	
	/// <summary>
	/// Clearing _mode on quit and on disable stops the instance getter from picking up a mode that
	/// is no longer running.
	/// </summary>
	void OnApplicationQuit()
	{
		_mode = null;
	}
	
	void OnDisable()
	{
		_mode = null;
	}
	
	/// <summary>
	/// Subclasses call this first and their own initializeMode afterwards, so values set here, such
	/// as the HP multiplier of 1, can be overridden there, as TutorialMode does.
	/// </summary>
	public virtual void OnStart()
	{
		is_active = true;

        mortalMode = true;

        this.ex = GetComponent<ExploderObject>();

        BasicEnemy.ENEMY_HP_multiplier = 1f;
	}

    public virtual void OnUpdate()
    {
          
    }

    /// <summary>
    /// Marks the mode inactive so subclass update loops that check is_active stop, then asks Core
    /// to end the game; callers set the success flag and change state afterwards.
    /// </summary>
    public virtual void OnEnd()
    {
        is_active = false;
        Core.instance.EndGame();
        
	}    

    /// <summary>
    /// Spawns two pooled particle effects at the origin, tints them by mode, plays them, despawns
    /// this object after half a second and stops the player's functions; TIME_TRIAL and
    /// TUTORIAL_MODE keep the prefab colours.
    /// </summary>
    public virtual void DestroyPlanet()
    {
        ParticleSystem ps = PoolMan.Spawn("ExplodePlanet_03", Vector3.zero, Quaternion.identity).GetComponent<ParticleSystem>();

        ParticleSystem ps2 = PoolMan.Spawn("PlanetShrapnels", Vector3.zero, Quaternion.identity).GetComponent<ParticleSystem>();

        switch (_gameMode)
        {
            case GameModeManager.GameModes.ARCADE_MODE:
                // The tint is applied to the effect and to its first two children, so the prefab
                // must have at least two child transforms.
                ps.renderer.material.SetColor("_TintColor", new Color(1.00f, 0.145f, 0f, 0.5f));

                ps.transform.GetChild(0).renderer.material.SetColor("_TintColor", new Color(1.00f, 0.145f, 0f, 0.5f));
                ps.transform.GetChild(1).renderer.material.SetColor("_TintColor", new Color(1.00f, 0.145f, 0f, 0.5f));

                ps2.renderer.material.SetColor("_Color", new Color(1f, 0.145f, 0f, 0.5f));
                ps2.renderer.material.SetColor("_RimColor", new Color(1f, 0.337f, 0.0f, 0.5f));

                break;
            case GameModeManager.GameModes.INVASION_MODE:
                ps.renderer.material.SetColor("_TintColor", new Color(0f, 1.00f, 0.13f, 0.5f));

                ps.transform.GetChild(0).renderer.material.SetColor("_TintColor", new Color(0f, 1.00f, 0.13f, 0.5f));
                ps.transform.GetChild(1).renderer.material.SetColor("_TintColor", new Color(0f, 1.00f, 0.13f, 0.5f));

                ps2.renderer.material.SetColor("_Color", new Color(0f, 0.447f, 0.06f, 0.5f));
                ps2.renderer.material.SetColor("_RimColor", new Color(0f, 0.447f, 0.06f, 0.5f));
                break;
            case GameModeManager.GameModes.UNLIMITED_MODE:
                // The three-argument Color keeps alpha at 1, unlike the 0.5 alpha used for the
                // other two modes.
                ps.renderer.material.SetColor("_TintColor", new Color(1.00f, 0.87f, 0.152f));

                ps.transform.GetChild(0).renderer.material.SetColor("_TintColor", new Color(1.00f, 0.87f, 0.152f));
                ps.transform.GetChild(1).renderer.material.SetColor("_TintColor", new Color(1.00f, 0.87f, 0.152f));

                ps2.renderer.material.SetColor("_Color", new Color(0.82f, 0.44f, 0.05f, 1f));
                ps2.renderer.material.SetColor("_RimColor", new Color(0.44f, 0.40f, 1.0f));                
                break;
        }                

        ps.Play();
        ps2.Play();

        if (gameObject != null)
            PoolMan.DespawnAfterDelay(gameObject, 0.5f);

        Player.instance.StopAllPlayerFunctions();
        static_audiomanager.getInstance.PlayAudio("Planet Explosion");
    }

	/// <summary>
	/// Spawns one pooled enemy per spawn point, 1.5 units along that point's up axis, using the
	/// enemy type's enum name as the pool key; e.g. a set with two WaveInfo of three points each
	/// spawns six enemies.
	/// </summary>
	public virtual void SpawnEnemies(StageWave enemy)
	{
        
        var wave_infos = enemy.wave_info;
		for(int j = 0; j < wave_infos.Length; ++j)
		{
            var spawn_points = wave_infos[j].spawnPoint;
			for(int i = 0; i < spawn_points.Length; ++i)
			{
                

				GameObject eSpawn = PoolMan.Spawn(wave_infos[j].enemyType.ToString(), spawn_points[i].position + spawn_points[i].up * 1.5f , GetFacingDirection(wave_infos[j].facing, spawn_points[i]));
				
			}
		}

	}

    /// <summary>
    /// Empty by default; InvasionMode overrides it to take its world-life widgets.
    /// </summary>
    public virtual void AddUIReferences(InGameView igv)
    {

    }

    /// <summary>
    /// Empty in the base class; each mode overrides it with its own rule for when and which set
    /// spawns.
    /// </summary>
    public virtual void canSpawn()
    {

    }
      
    private ExploderObject ex;

    /// <summary>
    /// ArcadeMode invokes this after each set with normalizedProgress.
    /// </summary>
    public System.Action<float> onArcadeModeProgressDelegate;

    #region GETS and SETS
    public bool is_active = false;
	
    /// <summary>
    /// Set true by the base OnStart; InvasionMode, TimeTrialMode and both tutorial modes set it
    /// false, while ArcadeMode and UnlimitedMode leave it true.
    /// </summary>
    public bool mortalMode = true;

    #endregion	
}
