/*
 * Respawns the first set in each frame in which no enemies remain, since OnUpdate calls canSpawn
 * every frame and _currentWave never moves from 0.
 */
using UnityEngine;

public class TutorialMode1 : GameModeManager {

    public override void OnUpdate()
    {
        base.OnUpdate();
        canSpawn();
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
    }    

    public override void canSpawn()
    {
        if (active_enemies <= 0)
        {
            SpawnEnemies(_sets[_currentWave]);
        }        
    }
}
