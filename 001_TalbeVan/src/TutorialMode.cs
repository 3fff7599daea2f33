/*
 * Cycles endlessly through all sets, spawning the next one whenever no enemies remain and wrapping
 * back to the first, with enemy HP scaled to a thousandth so enemies die almost at once.
 */
using UnityEngine;

public class TutorialMode : GameModeManager {

    public override void OnUpdate()
    {
        base.OnUpdate();
  
    }

    public override void OnStart()
    {
        base.OnStart();

        initializeMode();
    }

    void initializeMode()
    {
        GameModeManager._mode = this;

        _currentWave = 0;

        _gameMode = GameModeManager.GameModes.TUTORIAL_MODE;

        mortalMode = false;

        BasicEnemy.ENEMY_HP_multiplier = 0.001f;
    }    

    public override void canSpawn()
    {
        if (active_enemies <= 0)
        {
            SpawnEnemies(_sets[_currentWave]);
            _currentWave++;

            if(_currentWave >= _sets.Count)
            {
                _currentWave = 0;
            }
        }        
    }
}
