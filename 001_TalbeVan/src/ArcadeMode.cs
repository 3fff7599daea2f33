/*
 * Runs a fixed campaign of enemy sets: each time canSpawn finds no enemies left, it spawns the
 * next set from _sets, advances the wave index and reports progress, and after the last set it
 * ends the mission as a success. OnStart registers this object as the active mode and sets its
 * drop chances.
 */
using UnityEngine;

public class ArcadeMode : GameModeManager
{
    public bool isBossFight = false;

    public float delay = 7f;
    public override void canSpawn()
    {

        if (active_enemies <= 0)
        {
            // A count that has drifted below zero is reset to zero before the next set is chosen.
            active_enemies = 0;

            if (_currentWave < _sets.Count)
            {
                SpawnEnemies(_sets[_currentWave]);
                _currentWave++;

                // normalizedProgress is read after the increment, so with 4 sets the first call
                // reports 0.25 and the fourth reports 1.0.
                this.onArcadeModeProgressDelegate(normalizedProgress);
            }
            else
            {
                // Once every set has spawned and been cleared, the mission ends as a success.
                OnEnd();
                Core.instance.isSuccess = true;
                MonoSingleton<Game>.instance.ChangeState(GameStateType.MISSION_COMPLETE);
            }
        }
    }

    public override void OnStart()
    {
        base.OnStart();

        initializeMode();

        Debug.Log(GameModeManager.instance._gameMode);
    }

    void initializeMode()
    {
        GameModeManager._mode = this;
		isBossFight = false;
        _currentWave = 0;
        _gameMode = GameModeManager.GameModes.ARCADE_MODE;		
        
        BasicEnemy.orbChance = 50;
        BasicEnemy.lifeChance = 1;
        BasicEnemy.bombChance = 4;
    }
}
