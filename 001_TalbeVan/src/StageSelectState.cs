/*
 * Opens the stage select view and, when its one world button fires, stores that world in
 * Core.worldSelected and switches the game to the in-game state.
 */
using UnityEngine;

public class StageSelectState : BasicGameState
{
    public StageSelectView ssv;
    public override void OnStart()
    {
        view = StageSelectView.Create();

        base.OnStart();
        AddGUIListeners();
    }

    public override void OnEnd()
    {
        RemoveGUIListerners();
        base.OnEnd();
    }

    private void AddGUIListeners()
    {
        (view as StageSelectView).onClickmordor += OnClickMordor;
    }

    /// <summary>
    /// Removes the same method that was added on start.
    /// </summary>
    private void RemoveGUIListerners()
    {
        (view as StageSelectView).onClickmordor -= OnClickMordor;
    }

    private void OnClickMordor()
    {
        Core.worldSelected = "Mordor";
        MonoSingleton<Game>.instance.ChangeState(GameStateType.IN_GAME);
    }
    private void OnClickSelect(GameObject go)
    {
    }
}
