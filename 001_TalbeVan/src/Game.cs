/*
 * Boots the game and owns the state machine that every screen change goes through. Outside code
 * must start InitializeCoroutine. It loads tutorial data, checks the 2D UI root, registers one
 * state class per GameStateType name, enters defaultGameState, connects analytics, hides popups
 * and the first view, then waits for the object pool to set up. After that, ChangeState and
 * PushState forward enum names to the GameStateManager. The loading coroutines fade an overlay
 * through an iTween callback and then show or hide the current state's view.
 */
using Utilities;
using UnityEngine;
using System.Collections;
using System;
using Utilities.UI;
using System.Linq;
using System.Collections.Generic;

public class Game : MonoSingleton<Game> {

    /// <summary>
    /// Created only in InitializeState. The state, loading and show methods below need
    /// InitializeCoroutine to have run first, in play mode.
    /// </summary>
    private GameStateManager _stateManager;

    public static int gameCount = 0;

    public GameStateType defaultGameState;
    public GameObject UI2D;
    public GameObject UI3D;
    public string flurryGameId = "YOUR_FLURRY_API_KEY";
    public Vector2 manualScreenResolution;
    public GameObject eventSystemContainer;
    public Loading loading;
    public string screenShotPath;
    /// <summary>
    /// Static cache for the Backdrop property. Once it is set, later reads skip the transform
    /// search.
    /// </summary>
    public static GameObject _backDrop;

    [System.Serializable]
    public class Loading {
        public GameObject canvas;
        public UnityEngine.UI.Image bgImage;
        public UnityEngine.UI.Image bgGlow;
        public UnityEngine.UI.Text bgText;
        public UnityEngine.UI.Text[] periodTexts;
        public float delay;
        public float offsetDuration;
    }

    public override void Init() {
    }

    public IEnumerator InitializeCoroutine() {
        PlayerData pdata = PlayerData.instance;
        MonoSingleton<TutorialManager2>.instance.InitData();
        InitializeGUI();
        InitializeState();
        InitFlurry();
        MonoSingleton<PopupManager>.instance.Hide();
        MonoSingleton<TutorialManager2>.instance.Hide();
        // GetCurrentState is non-null here only because InitializeState entered defaultGameState
        // just before. The first state therefore starts hidden until something shows it.
        _stateManager.GetCurrentState().HideView();
        Application.targetFrameRate = 60;

        // Overwrites any inspector value with the CanvasScaler's reference resolution.
        manualScreenResolution = UI2D.GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution;

        // Completes only after the pool's own setup coroutine finishes, so callers that yield on
        // this can spawn right afterwards.
        yield return StartCoroutine(PoolMan.instance.InitializeCoroutine());
        Debug.Log("Game Initialized");
    }

    void InitFlurry() {
        if (flurryGameId != null && flurryGameId != string.Empty) {
            FlurryManager.FlurryConnect(flurryGameId);
        }
    }

    void InitializeGUI() {
        Assert.NotNull(UI2D, "GameUI Root gameObject is missing or has not been set.");
    }

    /// <summary>
    /// Outside play mode no manager is built and _stateManager stays null.
    /// </summary>
    void InitializeState() {
        if (!Application.isPlaying)
            return;

        // Each class is keyed by its enum name string, the same key ChangeState and PushState
        // produce with ToString. A GameStateType not registered here has no class behind it.
        _stateManager = new GameStateManager(gameObject);
        _stateManager.RegisterState(GameStateType.MAIN_MENU.ToString(), typeof(MainMenuState));
        _stateManager.RegisterState(GameStateType.IN_GAME.ToString(), typeof(InGameState));
        _stateManager.RegisterState(GameStateType.GAME_OVER.ToString(), typeof(GameOverState));
        _stateManager.RegisterState(GameStateType.PAUSE_GAME.ToString(), typeof(PauseState));
        _stateManager.RegisterState(GameStateType.SETTINGS.ToString(), typeof(SettingsState));
        _stateManager.RegisterState(GameStateType.SHOP.ToString(), typeof(StoreState));
        _stateManager.RegisterState(GameStateType.UPGRADE.ToString(), typeof(UpgradeState));
        _stateManager.RegisterState(GameStateType.STAGE_SELECT.ToString(), typeof(StageSelectState));
        _stateManager.RegisterState(GameStateType.CREDITS.ToString(), typeof(CreditsState));
        _stateManager.RegisterState(GameStateType.MISSION_COMPLETE.ToString(), typeof(MissionCompleteState));
        _stateManager.RegisterState(GameStateType.MISSION_FAILED.ToString(), typeof(MissionFailedState));
        _stateManager.RegisterState(GameStateType.K.ToString(), typeof(KState));
        // Entered last, so every possible target is already registered.
        ChangeState(defaultGameState);
    }

    public void ChangeState(GameStateType state) {
        _stateManager.ChangeState(state.ToString());
    }

    public void PushState(GameStateType state) {
        _stateManager.PushState(state.ToString());
    }

    public static void FadeOutTransitionSplash() {
        MonoSingleton<Game>.instance.UI2D.transform.FindChild("TransitionSplash").GetComponent<UISprite>().color = new Color(255, 255, 255);
        TweenAlpha.Begin(MonoSingleton<Game>.instance.UI2D.transform.FindChild("TransitionSplash").gameObject, 1f, 0);
    }
    public static void FadeOutTransitionSplash3D() {
        MonoSingleton<Game>.instance.UI3D.transform.FindChild("TransitionSplash").GetComponent<UISprite>().color = new Color(255, 255, 255);
        TweenAlpha.Begin(MonoSingleton<Game>.instance.UI3D.transform.FindChild("TransitionSplash").gameObject, 1f, 0);
    }
    /// <summary>
    /// Sets the inner Panel opaque and the UI3D root transparent, then tweens the root's alpha to 1
    /// over one second.
    /// </summary>
    public static void FadeIn3DUIPanel() {
        MonoSingleton<Game>.instance.UI3D.transform.FindChild("Panel").GetComponent<UIPanel>().alpha = 1f;
        MonoSingleton<Game>.instance.UI3D.GetComponent<UIPanel>().alpha = 0f;
        TweenAlpha.Begin(MonoSingleton<Game>.instance.UI3D, 1f, 1f);
    }

    /// <summary>
    /// Unlike FadeIn3DUIPanel, the inner Panel is left at alpha 0 and only the root is tweened.
    /// </summary>
    public static void FadeIn3DUIPanel2() {
        MonoSingleton<Game>.instance.UI3D.transform.FindChild("Panel").GetComponent<UIPanel>().alpha = 0f;
        TweenAlpha.Begin(MonoSingleton<Game>.instance.UI3D, 1f, 1f);
    }
    public static void BombSplash() {
    }
    /// <summary>
    /// Looks up Panel/Backdrop under UI3D on first access. A destroyed cached object compares equal
    /// to null in Unity, which triggers a fresh lookup.
    /// </summary>
    public static GameObject Backdrop {
        get {
            if (_backDrop == null) {
                _backDrop = MonoSingleton<Game>.instance.UI3D.transform.FindChild("Panel/Backdrop").gameObject;
            }

            return _backDrop;
        }
    }

    public void EnableUITouchAndEventSystem(bool flag) {
        eventSystemContainer.SetActive(flag);

    }

    //blocks ui input, and disables the event system.
    public void SetLoading(bool flag) {
        // true deactivates the event system container; false reactivates it.
        EnableUITouchAndEventSystem(!flag);
    }

    /// <summary>
    /// Tweens 0 to 1 when flag is true and 1 to 0 otherwise, feeding OnShowLoadingBackgroundUpdate,
    /// then yields for the duration. It does not touch the canvas or the state view.
    /// </summary>
    public IEnumerator ShowLoadingBackground(bool flag, float duration = 0.75f) {
        float fr = flag ? 0 : 1;
        float to = flag ? 1 : 0;

        iTween.ValueTo(gameObject, iTween.Hash("from", fr, "to", to, "time", duration, "onupdate", "OnShowLoadingBackgroundUpdate"));

        yield return new WaitForSeconds(duration);
    }

    /// <summary>
    /// Waits loading.delay, fades, then waits duration plus offsetDuration. On show, the canvas
    /// turns on first and the current view is hidden at the end. On hide, the canvas is turned off
    /// and the view is shown. With delay 0.2, duration 0.75 and offset 0.25, the call takes 1.2 s.
    /// </summary>
    public IEnumerator ShowLoadingBackgroundCoroutine(bool flag, float duration = 0.75f) {
        if (flag) {
            StopCoroutine("IsLoadingCoroutine");
            StartCoroutine("IsLoadingCoroutine");
            loading.canvas.SetActive(true);
        }

        yield return new WaitForSeconds(loading.delay);

        float fr = flag ? 0 : 1;
        float to = flag ? 1 : 0;

        // The glow is hidden for fades in either direction.
        loading.bgGlow.gameObject.SetActive(false);

        iTween.ValueTo(gameObject, iTween.Hash("from", fr, "to", to, "time", duration, "onupdate", "OnShowLoadingBackgroundUpdate"));

        yield return new WaitForSeconds(duration + loading.offsetDuration);
        if (flag) {
            StopCoroutine("IsLoadingCoroutine");
        }
        else {
            loading.canvas.SetActive(false);
        }

        if (_stateManager.GetCurrentState() != null) {
            if (!flag) {
                _stateManager.GetCurrentState().ShowView();
            }
            else {
                _stateManager.GetCurrentState().HideView();
            }
        }
    }

    /// <summary>
    /// iTween callback. val becomes the alpha of the black background and the white texts; val 0.5
    /// gives half-transparent black behind half-transparent white text.
    /// </summary>
    public void OnShowLoadingBackgroundUpdate(float val) {
        loading.bgImage.color = new Color(0, 0, 0, val);
        loading.bgText.color = new Color(1, 1, 1, val);
        for (int i = 0; i < loading.periodTexts.Length; i++) {
            loading.periodTexts[i].color = new Color(1, 1, 1, val);
        }
    }

    IEnumerator IsLoadingCoroutine() {
        yield break;
    }

    //for transitions :D
    public void ShowCurrentState(bool flag) {
        // Same view toggle as the end of ShowLoadingBackgroundCoroutine, with no fade or waiting.
        if (_stateManager.GetCurrentState() != null) {
            if (flag) {
                _stateManager.GetCurrentState().ShowView();
            }
            else {
                _stateManager.GetCurrentState().HideView();
            }
        }
    }
}
