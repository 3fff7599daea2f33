/*
 * Loops through the sets in a shuffled order without end, spawning the next set whenever no
 * enemies remain and raising enemy HP and speed every fifth wave. Each such spawn may also start a
 * coroutine that, after 10 seconds, spawns an extra random set and calls canSpawn again; these
 * coroutines start only while fewer than three extra waves have run since the last reshuffle.
 */
using UnityEngine;
using System.Collections;

public class UnlimitedMode : GameModeManager {

    int[] waveOrder;
    int activeWaveCount;

    float randomSpawnInterval = 10f;

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    public override void OnStart()
    {
        base.OnStart();

        initializeMode();
    }

    public override void canSpawn()
    {
        base.canSpawn();

        if (active_enemies > 0)
            return;

        if (_currentWave < _sets.Count - 1)
        {
            _currentWave++;
        
            // _currentWave is 0-based, so 4, 9 and 14 are the fifth, tenth and fifteenth steps.
            if(_currentWave % 5 == 4) // ~ 5, 10, 15, 20
            {
               BasicEnemy.ENEMY_HP_multiplier = BasicEnemy.ENEMY_HP_multiplier + 0.1f;
               BasicEnemy.ENEMY_SPEED_multiplier = BasicEnemy.ENEMY_SPEED_multiplier + 0.01f;
            }
        }
        else
        {            
            _currentWave = 0;
            // Resetting the count here allows extra timed waves again on the new pass.
            activeWaveCount = 0;
            
            randomizeOrder(waveOrder); //since it will loop back, reset the sequence    
            Debug.Log("RESEEEEET");
        }
       
        int currentWaveCursor = waveOrder[_currentWave]; // this will control which map would we spawn

        
        SpawnEnemies(_sets[currentWaveCursor]);


        if(activeWaveCount < 3)
            StartCoroutine(SpawnAnotherWave(randomSpawnInterval));                                                      
    }

    void initializeMode()
    {
        GameModeManager._mode = this;

        _currentWave = 0;
        activeWaveCount = 0;

        _gameMode = GameModeManager.GameModes.UNLIMITED_MODE;

        waveOrder = new int[_sets.Count];
        
        mortalMode = true;

        initializeWaveOrder(waveOrder);

        BasicEnemy.orbChance = 50;
        BasicEnemy.lifeChance = 0;
        BasicEnemy.bombChance = 2;
    }

    void initializeWaveOrder(int [] ary)
    {
        
        for (int i = 0; i < ary.Length; i++)
        {
            ary[i] = i;
        }

        randomizeOrder(ary);
    }

    //Simple shuffler

    void randomizeOrder(int[] w)
    {

        // Uses the same swap-with-any-slot shuffle as TimeTrialMode, so the array stays a
        // permutation of 0 to n-1.
        for (int i = 0; i < w.Length; i++)
        {
            
            int temp;
            int newP = Random.Range(0, w.Length);
            temp = w[i];
            w[i] = w[newP];
            w[newP] = temp;
        }
        
    }

    IEnumerator SpawnAnotherWave(float interval)
    {
        yield return new WaitForSeconds(interval);

        // Counted when the extra wave spawns, not when the coroutine starts, so several coroutines
        // can already be waiting before the count reaches 3.
        activeWaveCount++;

        SpawnEnemies(_sets[Random.Range(0, _sets.Count)]);
        // The extra set spawns whatever enemies are present; canSpawn then spawns another only if
        // active_enemies is not above zero at that moment.
        canSpawn();
    }
}
