/*
 * Runs a play session. OnStart creates the view, counts the game, spawns the world, player, ship
 * model, weapon and music, and aims the camera. FadeToGame then, over about two seconds, binds the
 * HUD, calls the base start, enables controls and starts mode-specific spawning. Pause and resume
 * toggle music, pads and the cover screen. OnEnd despawns the player, clears enemies and caches
 * the loadout. Tutorial mode also drives time scale through tutorial callbacks and ends with a
 * popup that reloads the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utilities.UI;

public class InGameState : BasicGameState
{
    internal InGameView igv;

    GameObject world;
    GameObject weapon;
    GameObject ship;
    CameraSmoothFollow smoothCam;

    AudioSource bgm;

    public override void OnStart()
    {
        view = InGameView.Create();
        igv = view as InGameView;

        playerData.gamePlayed++;

        initializeGameElements();
        initializeCamera(Camera.main);

        // base.OnStart is not called here. FadeToGame calls it after the HUD is bound, about one
        // second later.
        StartCoroutine(FadeToGame());
    }



    /// <summary>
    /// Switches touch input and both on-screen pads together.
    /// </summary>
    public void ShowControllers(bool flag)
    {
        core.touchInput.enabled = flag;
        igv.movementPad2.SetActive(flag);
        igv.rotationPad2.SetActive(flag);
    }

    public override void OnPause()
    {
        bgm.Pause();
        ShowControllers(false);
        core.screen.SetActive(true);
        base.OnPause();
    }

    public override void OnResume()
    {
        bgm.Play();
        // Clears the pending next-wave flag and resets rotationPad2.isPressedrp before re-enabling
        // input.
        core.isNextWave = false;
        ShowControllers(true);
        core.screen.SetActive(false);
        igv.rotationPad2.isPressedrp = false;
        core.touchInput.enabled = true;
        base.OnResume();
    }

    public override void OnEnd()
    {
        // The player despawns after 4 s, while remaining enemies are removed immediately.
        killGameElements();
        core.screen.SetActive(true);
        ShowControllers(false);
        bgm.Stop();
        base.OnEnd();
    }

    /// <summary>
    /// Points ScoreManager and the player at this view's labels and fill images, and applies the
    /// mode-specific HUD setup via recognizeMode.
    /// </summary>
    private void AddUIReferences()
    {
        ScoreManager.instance.scoreText = igv.scoreText;
        ScoreManager.instance.multiplierText = igv.comboText;
        ScoreManager.instance.cashText = igv.orbsText;
        ScoreManager.instance.multiplierIm = igv.comboImg;
        igv.SetupPlayerLife(GameModeManager.instance.mortalMode);

        recognizeMode(GameModeManager.instance);

        player.bombFills = igv.bombs;
        player.boostFill = igv.boostImg;
        player.lifeFills = igv.lives;
        player.multiplierFill = igv.comboImg;
    }

    void OnPauseResume(uButton btn)
    {
        Time.timeScale = 1;
        static_audiomanager.getInstance.PlayAudio("GENERAL button");
        playerData.cacheShip = core.activeShip;
        playerData.cacheWeapon = core.activeWeapon;
    }

    /// <summary>
    /// Time.timeScale is static and survives a level load, so it is reset before reloading.
    /// </summary>
    void OnPauseAbort(uButton btn)
    {
        Time.timeScale = 1;
        static_audiomanager.getInstance.PlayAudio("GENERAL button");
        playerData.cacheShip = core.activeShip;
        playerData.cacheWeapon = core.activeWeapon;

        Application.LoadLevel(Application.loadedLevel);
    }

    //gets the objects from prefabs and disable it depending on the equipped items(the items that were then saved on playerpref) (model, theme)
    private void initializeGameElements()
    {
        core.isGameOver = false;
        igv.counter.gameObject.SetActive(false);

        world = PoolMan.Spawn(Core.worldSelected, Vector3.zero, new Quaternion());

        // Spawned at height 70 and kept inactive until FadeToGame activates it.
        PoolMan.Spawn<Player>("Player", new Vector3(0, 70, 0), new Quaternion());

        core.movementPad2 = player.m_movementPad = igv.movementPad2;
        core.rotationPad2 = player.m_rotationPad = igv.rotationPad2;

        player.gameObject.SetActive(false);

        // The ship prefab name is the active ship type's name plus "Model", and PoolMan must know
        // it under that name.
        player.model_child = playerData.shipTypes[core.activeShip].name + "Model";

        ship = PoolMan.Spawn(player.model_child, player.transform.position, new Quaternion());

        // Models already under m_model are destroyed before the new ship is parented.
        if (player.m_model.childCount > 0) {
            foreach (Transform t in player.m_model) {
                Destroy(t.gameObject);
            }
        }

        ship.transform.parent = player.m_model;

        weapon = PoolMan.Spawn(playerData.weaponType[core.activeWeapon].name, player.transform.position, new Quaternion());
        weapon.transform.parent = player.transform;

        // Int Random.Range excludes the upper bound, so tracks 2 to 5 are chosen. Stop then Play
        // restarts the clip from its start.
        bgm = static_audiomanager.getInstance.PlayAudio("Valnero BGM " + UnityEngine.Random.Range(2, 6));
        bgm.Stop();
        bgm.Play();

        // Snapshot of cash at start; GameOverState copies tempCash back into cash.
        playerData.tempCash = playerData.cash;
    }

    /// <summary>
    /// Puts the camera 80 units along the player's up axis. The follow script is enabled later, in
    /// FadeToGame.
    /// </summary>
    private void initializeCamera(Camera cam)
    {
        cam.clearFlags = CameraClearFlags.Skybox;
        smoothCam = cam.GetComponent<CameraSmoothFollow>();
        smoothCam.target = player.transform;
        smoothCam.player = player;
        smoothCam.transform.position = player.transform.position + player.transform.up * 80;
    }

    /// <summary>
    /// Narrows the field of view by 1 per frame while it is above 35. From 60 it writes 60 down to
    /// 36, which is 25 frames; 35 or less leaves it unchanged.
    /// </summary>
    IEnumerator CameraFieldLerp(Camera cam)
    {
        float panSpeed = 1.0f;
        float i = cam.fieldOfView;
        while (i > 35)
        {
            cam.fieldOfView = i;
            yield return new WaitForEndOfFrame();
            i -= panSpeed;
        }
    }

    /// <summary>
    /// Time trial and invasion call canSpawn here and again after the fade; arcade only sets the
    /// progress callback.
    /// </summary>
    void recognizeMode(GameModeManager gMode)
    {
        switch (gMode._gameMode)
        {
            case GameModeManager.GameModes.TIME_TRIAL:
                    igv.SetupTimeTrial();
                    GameModeManager.instance.canSpawn();
                    break;
            case GameModeManager.GameModes.INVASION_MODE:
                    igv.SetupInvasion();
                    GameModeManager.instance.canSpawn();
                    break;
            case GameModeManager.GameModes.TUTORIAL_MODE:
                    igv.SetupTutorial();
                break;
            case GameModeManager.GameModes.ARCADE_MODE:
                    igv.SetupInGame();
                    igv.imageMap["imgStageProgress"].gameObject.SetActive(true);
                    GameModeManager.instance.onArcadeModeProgressDelegate = OnArcadeModeProgress;
                break;
            case GameModeManager.GameModes.UNLIMITED_MODE:
                    igv.SetupUnlimited();
                    break;

        }
    }

    /// <summary>
    /// Runs once controls are live. Tutorial mode makes the player invulnerable and starts the
    /// Controls unit without calling canSpawn; every other listed mode enables spawning.
    /// </summary>
    void PostCountdownRecognizeMode()
    {
        switch (GameModeManager.instance._gameMode)
        {
            case GameModeManager.GameModes.TUTORIAL_MODE:
                player.godMode = true;
                tutorialManager.SetTutorialUnitActionStartedDelegate(OnTutorialUnitActionStarted);
                tutorialManager.SetTutorialUnitActionFinishedDelegate(OnTutorialUnitActionFinished);
                tutorialManager.SetTutorialUnit(NorteFen.TutorialUnitType.Controls);
                tutorialManager.Show();
                igv.rotationPad2.isTutorial =  igv.movementPad2.isTutorial = GameModeManager.instance._gameMode == GameModeManager.GameModes.TUTORIAL_MODE;
                break;
            case GameModeManager.GameModes.TIME_TRIAL:
                    GameModeManager.instance.canSpawn();
                break;
            case GameModeManager.GameModes.INVASION_MODE:
                    GameModeManager.instance.canSpawn();
                    break;
            case GameModeManager.GameModes.ARCADE_MODE:
                    GameModeManager.instance.canSpawn();
                    break;
            case GameModeManager.GameModes.UNLIMITED_MODE:
                    GameModeManager.instance.canSpawn();
                    break;
        }
    }

    private void killGameElements() {
        PoolMan.DespawnAfterDelay(player.gameObject, 4.0f);
        core.DestroyRemainingEnemies();
        playerData.cacheShip = core.activeShip;
        playerData.cacheWeapon = core.activeWeapon;
    }

    IEnumerator FadeToGame()
    {
        core.StartBlackFade(1.0f, 0, 0.5f);
        yield return new WaitForSeconds(0.5f);

        core.screen.SetActive(false);
        yield return new WaitForSeconds(0.25f);

        player.gameObject.SetActive(true);
        AddUIReferences();
        ScoreManager.instance.UpdateCashLabel(0);
        ScoreManager.instance.UpdateScoreLabel();
        yield return new WaitForSeconds(0.25f);

        base.OnStart();

        StartCoroutine(CameraFieldLerp(Camera.main));
        igv.ActivateShipUI();
        smoothCam.enabled = true;

        yield return new WaitForSeconds(1.0f);
        // Controls become usable 2 s after OnStart (0.5 + 0.25 + 0.25 + 1.0).
        player.uiPanel = igv.panPanel;

        ShowControllers(true);
        core.EnableInternalComponents();
        player.canMove = true;
        player.canShoot = true;

        PostCountdownRecognizeMode();

        // The countdown runs alongside active controls and spawning; it does not gate them.
        StartCoroutine(Countdown());
    }

    /// <summary>
    /// Shows 3, 2 and 1 for one second each, then clears the text and waits one more second.
    /// </summary>
    IEnumerator Countdown()
    {
        
        int count = 3;
        igv.counter.gameObject.SetActive(true);
        while (count > 0)
        {
            igv.counter.text = count.ToString();
            yield return new WaitForSeconds(1.0f);
            count--;
        }
        igv.counter.text = string.Empty;
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Controls and Powerups units freeze time and enable the overlay and both pad buttons.
    /// OnDownButton lifts the freeze on the first press.
    /// </summary>
    void OnTutorialUnitActionStarted(string tuName)
    {
        switch(tuName)
        {
            case "Controls": case "Powerups":
                    Time.timeScale = 0; 
                    igv.ShowuButton("btnTutorialBackgroundOverlay", true);
                    igv.uButtonMap["btnMovementPad"].interactable = igv.uButtonMap["btnRotationPad"].interactable = true;
                    igv.movementPad2.Reset();
                    igv.rotationPad2.Reset();
                break;
        }
    }

    /// <summary>
    /// Invoke uses scaled time, so the 1.5 s delay only elapses while the game runs.
    /// </summary>
    void OnTutorialUnitActionFinished(string tuName)
    {
        switch (tuName)
        {
            case "Bomb":
                Invoke("OnTutorialFinished", 1.5f);
                break;
        }
    }

    void OnTutorialFinished()
    {
        bgm.clip = Resources.Load("Audio/BGM2") as AudioClip;
        bgm.Play();
        Core.instance.DestroyRemainingEnemies();
        player.StopAllPlayerFunctions2();
        if(Player.instance != null)
        {
            Player.instance.PlayEscapeShip();
        }
        Core.instance.DestroyRemainingEnemies();
        StartCoroutine(DelayedPopUp(2.5f));
        tutorialManager.Clean();
        tutorialManager.Hide();
    }

    /// <summary>
    /// Time freezes 0.7 s after the popup opens. Only the OK handler restores it and reloads the
    /// scene.
    /// </summary>
    IEnumerator DelayedPopUp(float duration)
    {
        yield return new WaitForSeconds(duration);
        Invoke("DelayedTimescale0", 0.7f);
        MonoSingleton<PopupManager>.instance.Show("TUTORiAL FiNiSHED", "S A V I N G   T H E   W O R L D   W I L L   B E   A\nP I E C E   O F   C A K E   F O R   Y O U", OnClickTutorialFinishedOK, 0.25f, PopupManager.PopupType.Default, "beep 21");
    }

    void DelayedTimescale0()
    {
        Time.timeScale = 0;
    }

    void OnClickTutorialFinishedOK(uButton btn)
    {
        bgm.Stop();
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Freezes time, stops the player and touch input, then pushes the pause state on top of this
    /// one.
    /// </summary>
    public override void OnClickButton(uButton uBtn)
    {
        base.OnClickButton(uBtn);
        switch (uBtn.name)
        {
            case "btnPause":
                static_audiomanager.getInstance.PlayAudio("PAUSE button");
                Time.timeScale = 0;
                player.StopAllPlayerFunctions2();
                core.touchInput.enabled = false;
                stateManager.PushState(GameStateType.PAUSE_GAME.ToString());
                break;
        }
    }

    /// <summary>
    /// Ignored outside tutorial mode. In tutorial mode a press unfreezes time, disables the pad
    /// buttons, hides the overlay and marks the unit ongoing.
    /// </summary>
    public override void OnDownButton(uButton uBtn)
    {
        base.OnDownButton(uBtn);
        switch (uBtn.name)
        {
            case "btnTutorialBackgroundOverlay": case "btnMovementPad": case "btnRotationPad":
                if (GameModeManager.instance._gameMode != GameModeManager.GameModes.TUTORIAL_MODE) return;
                Time.timeScale = 1;
                igv.uButtonMap["btnMovementPad"].interactable = igv.uButtonMap["btnRotationPad"].interactable = false;
                igv.ShowuButton("btnTutorialBackgroundOverlay", false);
                tutorialManager.SetTutorialUnitStatusText("STATUS: ONGOING");
                break;
        }
    }

    void OnArcadeModeProgress(float val)
    {
        // Unity clamps fillAmount to 0..1.
        igv.imageMap["imgStageProgressVal"].fillAmount = val;
    }
    public void OnBossHpUpdate(float val)
    {
        igv.BossHpBar.fillAmount = val;
    }

}
