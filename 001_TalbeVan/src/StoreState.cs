/*
 * Runs the store screen as a list of stages. It creates StoreView, subscribes one handler to the
 * back button and one to each of seven stage items, and removes the same handlers on end. Back
 * pops this state; each stage handler stores a world name in Core.worldSelected and switches the
 * game to the in-game state.
 */
using UnityEngine;

public class StoreState : BasicGameState
{
    private Transform[] items;

    public override void OnStart()
    {
        view = StoreView.Create();
        Initialize();
        AddGUIListeners();
        base.OnStart();
    }

    public override void OnEnd()
    {
        RemoveGUIListeners();
        base.OnEnd();
    }

    private void Initialize()
    {
    }

    /// <summary>
    /// Each += is paired with a -= in RemoveGUIListeners; without it the view's delegate would keep
    /// a reference to this state's method.
    /// </summary>
    private void AddGUIListeners()
    {
        (view as StoreView).onClickBack += OnClickBack;
        (view as StoreView).onClickStage1 += OnClickStage1;
        (view as StoreView).onClickStage2 += OnClickStage2;
        (view as StoreView).onClickStage3 += OnClickStage3;
        (view as StoreView).onClickStage4 += OnClickStage4;
        (view as StoreView).onClickStage5 += OnClickStage5;;
        (view as StoreView).onClickStage6 += OnClickStage6;
        (view as StoreView).onClickStage7 += OnClickStage7;
    }

    private void RemoveGUIListeners()
    {
        (view as StoreView).onClickBack -= OnClickBack;
        (view as StoreView).onClickStage1 -= OnClickStage1;
        (view as StoreView).onClickStage2 -= OnClickStage2;
        (view as StoreView).onClickStage3 -= OnClickStage3;
        (view as StoreView).onClickStage4 -= OnClickStage4;
        (view as StoreView).onClickStage5 -= OnClickStage5;
        (view as StoreView).onClickStage6 -= OnClickStage6;
        (view as StoreView).onClickStage7 -= OnClickStage7;
    }

    /// <summary>
    /// The clicked object is ignored; popping returns to the state below.
    /// </summary>
    private void OnClickBack(GameObject go)
    {
        stateManager.PopState();
    }

    /// <summary>
    /// Stage N matches view item N-1: tapping Item2 reaches StoreView.OnClickStage3, which calls
    /// this class's OnClickStage3 and selects "Cube".
    /// </summary>
    private void OnClickStage1(GameObject go)
    {
        Core.worldSelected = "Sphere";
        MonoSingleton<Game>.instance.ChangeState(GameStateType.IN_GAME);
    }

    private void OnClickStage2(GameObject go)
    {
        Core.worldSelected = "Capsule";
        MonoSingleton<Game>.instance.ChangeState(GameStateType.IN_GAME);
    }

    private void OnClickStage3(GameObject go)
    {
        Core.worldSelected = "Cube";
        MonoSingleton<Game>.instance.ChangeState(GameStateType.IN_GAME);
    }

    private void OnClickStage4(GameObject go)
    {
        Core.worldSelected = "Rectangle";
        MonoSingleton<Game>.instance.ChangeState(GameStateType.IN_GAME);
    }

    private void OnClickStage5(GameObject go)
    {
        Core.worldSelected = "Isosphere";
        MonoSingleton<Game>.instance.ChangeState(GameStateType.IN_GAME);
    }

    private void OnClickStage6(GameObject go)
    {
        Core.worldSelected = "Hedron";
        MonoSingleton<Game>.instance.ChangeState(GameStateType.IN_GAME);
    }

    private void OnClickStage7(GameObject go)
    {
        Core.worldSelected = "Plane";
        MonoSingleton<Game>.instance.ChangeState(GameStateType.IN_GAME);
    }
}
