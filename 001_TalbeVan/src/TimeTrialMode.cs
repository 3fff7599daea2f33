/*
 * Runs a 60-second countdown in which sets spawn in a shuffled order whenever no enemies remain,
 * and each full pass through that order reshuffles it and raises enemy HP and speed. OnUpdate
 * shows the remaining time as minutes and seconds, switches to rush time at 30 s, and only after
 * that checks for the end, finishing the mission as a success once time drops below zero.
 */
using UnityEngine;


public class TimeTrialMode : GameModeManager {
    public int extend_value = 5; //value how much you extend the game by

    public float mode_timer;

    public bool is_rush_time = false;
    int rush_start_time = 30;
    
    int [] waveOrder;

    int mins;
    float secs;

    UnityEngine.UI.Text timerText;

    public override void OnStart()
    {
        base.OnStart();

        // The timer text must be fetched before initializeMode, which enables it.
        timerText = MonoSingleton<Game>.instance.GetComponent<InGameState>().igv.timerText;        

        initializeMode();
    }

    public override void OnUpdate()
    {
        
        if (!is_active)
            return;

        mode_timer -= Time.deltaTime;

        // e.g. 59.25 s gives 0 minutes and 59.25 seconds, shown as "0 : 59.25".
        mins = (int)mode_timer / 60;
        secs = mode_timer % 60;

        if (timerText != null)
        {
            timerText.text = mins + " : " + string.Format("{0:00.00}", secs);
        }

        if(!is_rush_time)
        {
            isRushTimeOn();
        }
        else
        {
            checkActive();
        }
    }

    public override void canSpawn()
    {
        base.canSpawn();

        if (active_enemies > 0)
            return;

        
        // With 4 sets the index steps up to 3 and then wraps to 0; the multipliers grow only on
        // the wrap, e.g. an HP multiplier of 1 becomes 1.5 after one full pass.
        if (_currentWave < _sets.Count - 1)            
        {
            _currentWave++;
        }
        else
        {
            _currentWave = 0;
            
            randomizeOrder(waveOrder);           

            BasicEnemy.ENEMY_HP_multiplier = BasicEnemy.ENEMY_HP_multiplier + 0.5f;
            BasicEnemy.ENEMY_SPEED_multiplier = BasicEnemy.ENEMY_SPEED_multiplier + 0.05f;
        }
       
        // waveOrder maps the step index to a set index, so _sets and waveOrder must keep the same
        // length.
        int currentWaveCursor = waveOrder[_currentWave];


        SpawnEnemies(_sets[currentWaveCursor]);
            
        
    } 

    void initializeMode()
    {
        GameModeManager._mode = this;

        _gameMode = GameModeManager.GameModes.TIME_TRIAL;

        is_rush_time = false;

        // Sized from _sets here, so _sets must be filled before OnStart runs.
        waveOrder = new int[_sets.Count];
        initializeWaveOrder();

        mode_timer = 60f;

        mortalMode = false;

        if(timerText != null)
        {
            timerText.enabled = true;
        }

        BasicEnemy.orbChance = 60;
        BasicEnemy.lifeChance = 0;
        BasicEnemy.bombChance = 3;
    }

    void isRushTimeOn()
    {
        if(this.mode_timer <= this.rush_start_time)
        {
            is_rush_time = true;
        }
    }

    void checkActive()
    {
        if(this.mode_timer  < 0)
        {
            OnEnd();
            
            Core.instance.isSuccess = true;            
            Core.instance.isGameOver = true;

            MonoSingleton<Game>.instance.ChangeState(GameStateType.MISSION_COMPLETE);
        }
    }

    void initializeWaveOrder()
    {
        
        for (int i = 0; i < waveOrder.Length; i++)
        {
            waveOrder[i] = i;            
        }

        randomizeOrder(waveOrder);        
    }

    //Simple shuffler

    void randomizeOrder(int[] w)
    {
        
        // Swaps each slot with a random slot, possibly itself, so the array stays a permutation of
        // 0 to n-1.
        for (int i = 0; i < w.Length; i++)
        {
            
            int temp;
            int newP = Random.Range(0, w.Length);
            temp = w[i];
            w[i] = w[newP];
            w[newP] = temp;
        }
    }
}
