/*
 * Runs a defence mode: OnUpdate spawns set 0 at random whole-second intervals and, while enemies
 * are alive, drains a world-life pool by diminishPower each frame, ending the mission as a failure
 * once it reaches zero. canSpawn adds set 0 or 1 whenever fewer than 20 enemies are active and
 * declares success after 100 such spawns. Enemies appear at random points on a sphere of radius
 * 100 around the origin.
 */
using UnityEngine;

public class InvasionMode : GameModeManager {

    float timer = 0;
    float interval = 0;

    /// <summary>
    /// World life drains by diminishPower each unpaused frame while enemies are present; a value of 15000
    /// lasts 150 frames at a power of 100.
    /// </summary>
    int m_worldLife = 15000;
    int c_worldLife = 0;

    int enemyCounter = 0;
    int maxEnemySpawn = 100;

    public override void OnStart()
    {
        base.OnStart();

        initializeMode();
    }

    public override void OnUpdate()
    {
        if (!is_active || Core.instance.isGameOver)
            return;

        timer += Time.deltaTime;

        if (timer >= interval)
        {
            SpawnEnemies(_sets[0]);
            // The integer overload of Random.Range excludes 5, so the next gap is 1, 2, 3 or 4
            // seconds.
            interval = Random.Range(1, 5);

            timer = 0;
        }

        // The drain stops while the game is paused (timeScale 0), as the spawn timer does.
        if (active_enemies > 0 && Time.timeScale > 0)
        {
            UpdateWorld();
        }
    }

	public override void SpawnEnemies(StageWave enemy)
	{
		
		WaveInfo[] wave = enemy.wave_info;
		
		int start = Random.Range(-1, 1);
		
		for(int i = 0; i < wave.Length; ++i)
        {			
			if(start == 0)
				start=1;
			
			// Each enemy in the set gets an independent random direction, 100 units from the
			// origin, with identity rotation; the WaveInfo spawn points and facing are not used
			// here.
			Vector3 whereToSpawn = Random.onUnitSphere * 100f;
			
			GameObject eSpawn = PoolMan.Spawn(wave[i].enemyType.ToString() , whereToSpawn , Quaternion.identity );
		}
	}

    public override void canSpawn()
    {
        base.canSpawn();

        // Random.Range(0, 2) returns 0 or 1, so _sets needs at least two entries.
        int boss = Random.Range(0, 2);

        if (active_enemies < 20 && !Core.instance.isGameOver)
        {
            if(enemyCounter < maxEnemySpawn)
            {
                SpawnEnemies(_sets[boss]);
                // enemyCounter counts spawned sets, not enemies: counts 0 to 99 spawn, and the
                // next qualifying call reports success instead.
                enemyCounter++;
            }
            else
            {
                Core.instance.isSuccess = true;
                MonoSingleton<Game>.instance.ChangeState(GameStateType.MISSION_COMPLETE);                
            }
        
        }
    }

    UnityEngine.UI.Image worldLifeUI;
    UnityEngine.UI.Text worldLifeText;

    public override void AddUIReferences(InGameView igv)
    {
        this.worldLifeUI = igv.otherLife;
        this.worldLifeText = igv.InvasionWorldLife;
    }

    void initializeMode()
    {
        GameModeManager._mode = this;

        timer = 0;
        interval = 3f;

        // Counters reset here so a restarted mode begins with full world life and no spawned sets.
        active_enemies = 0;
        diminishPower = 0;
        enemyCounter = 0;

        c_worldLife = m_worldLife;

        mortalMode = false;

        _gameMode = GameModeManager.GameModes.INVASION_MODE;

        BasicEnemy.orbChance = 75;
        BasicEnemy.lifeChance = 3;
        BasicEnemy.bombChance = 5;
    }

    void UpdateWorld()
    {
        c_worldLife -= diminishPower;

        // The isGameOver check lets the failure path run only while the game is still in progress.
        if (c_worldLife <= 0 && !Core.instance.isGameOver)
        {
            OnEnd();          

            Core.instance.isSuccess = false;            

            MonoSingleton<Game>.instance.ChangeState(GameStateType.MISSION_COMPLETE);
        }

        if (worldLifeUI != null)
        {
            worldLifeUI.fillAmount = (float)c_worldLife / (float)m_worldLife;
        }

        if (worldLifeText != null)
        {
            // e.g. 7423 of 15000 is 49.49 percent, which is rounded to 49 for the text.
            float percentage = 100 * ((float)c_worldLife / (float)m_worldLife);
                        
            percentage = Mathf.RoundToInt(percentage);
           
            worldLifeText.text = percentage.ToString();
        }
    }
}
