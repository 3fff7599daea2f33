using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Drives the tutorial units in order and saves progress per unit in PlayerPrefs under the unit
/// name plus "TutorialIndex". InitData must run before any progress query, because those queries
/// read tutorialUnitMap.
/// </summary>
public class TutorialManager2 : BasicGameSingleton<TutorialManager2>
{
    TutorialView2 _tv;
    public string tutorialUnitsKey = "Controls";
    public NorteFen.TutorialUnit tutorialUnitValue;
    protected Dictionary<string, NorteFen.TutorialUnit> tutorialUnitMap;

    /// <summary>
    /// Delay in seconds between finishing a step and showing the next hint.
    /// </summary>
    public float tutorialActionFinishDelay = 1.5f; // 1.5f

    GameModeManager _gameModeManager;
    protected GameModeManager gameModeManager
    {
        get { return _gameModeManager ?? (_gameModeManager = GameModeManager.instance); }
    }

    /// <summary>
    /// The key follows tutorialUnitsKey, so calling SetTutorialUnit makes this read and write a
    /// different unit's saved index. An absent key reads as 0.
    /// </summary>
    public int tUnitsIndex
    {
        get { return PlayerPrefs.GetInt(tutorialUnitsKey + "TutorialIndex"); }
        set { PlayerPrefs.SetInt(tutorialUnitsKey + "TutorialIndex", value); }
    }

    int _lastTutorialUnitActionCount = -1;
    protected int lastTutorialUnitActionCount
    {
        get
        {
            // Cached on first read and never cleared. It needs tutorialUnitMap to be filled
            // already.
            if (_lastTutorialUnitActionCount == -1)
            {
                _lastTutorialUnitActionCount = tutorialUnitMap[NorteFen.TutorialUnitType.Powerups.ToString()].tutorialActionMap.Count;
            }
            return _lastTutorialUnitActionCount;
        }
    }

    int _controlsTutorialUnitProgressIndex = -1;
    protected int controlsTutorialUnitProgressIndex
    {
        get
        {
            // Reads the Powerups unit's saved index whichever unit is current, and stays cached
            // until Refresh clears it.
            if (_controlsTutorialUnitProgressIndex == -1)
            {
                _controlsTutorialUnitProgressIndex = PlayerPrefs
                    .GetInt(NorteFen.TutorialUnitType.Powerups.ToString() + "TutorialIndex");
            }
            return _controlsTutorialUnitProgressIndex;
        }
    }

    public bool isTutorialFinished()
    {
        // True only once the Powerups unit's saved index reaches its action count, so finishing
        // Controls alone never ends the tutorial.
        return controlsTutorialUnitProgressIndex >= lastTutorialUnitActionCount;
    }

    protected void Refresh()
    {
        _controlsTutorialUnitProgressIndex = -1;
    }

    #region GENERIC FUNCTIONS

    /// <summary>
    /// Sets the tutorial unit.
    /// </summary>
    /// <param name="type">Type.</param>
    public void SetTutorialUnit(NorteFen.TutorialUnitType type)
    {
        tutorialUnitsKey = type.ToString();
        tutorialUnitValue = tutorialUnitMap[type.ToString()];
    }

    public override void Init()
    {
        _tv = GetComponent<TutorialView2>();
        // Uses a TutorialView2 on this object when there is one. Otherwise it creates one, and
        // view is set before base.Init runs.
        view = _tv != null ? _tv : (_tv = TutorialView2.Create());
        base.Init();
    }

    /// <summary>
    /// Updates the tutorial.
    /// </summary>
    public void UpdateTutorial()
    {
        SetTutorialUnitText(tutorialUnitValue.type.ToString().ToUpper());
        SetTutorialUnitStatusText("STATUS: INITIALIZING");
        switch (tutorialUnitValue.type)
        {
            case NorteFen.TutorialUnitType.Controls:
                CallTutorialUnitActionStartedDelegate(NorteFen.TutorialUnitType.Controls.ToString());

                #region MOVEMENT
                NorteFen.TutorialAction movementTA = tutorialUnitValue.tutorialActionMap[NorteFen.TutorialActionType.Movement.ToString()];
                core.movementPad2.SetText(movementTA.line.ToUpper());
                #endregion

                #region SHOOTING
                NorteFen.TutorialAction shootingTA = tutorialUnitValue.tutorialActionMap[NorteFen.TutorialActionType.Shooting.ToString()];
                core.rotationPad2.SetText(shootingTA.line.ToUpper());
                #endregion

                iTween.ScaleTo(core.movementPad2.text.gameObject, iTween.Hash("scale", new Vector3(1.3f, 1.3f, 1.3f), "time",
                    0.5f, "looptype", iTween.LoopType.pingPong));
                iTween.ScaleTo(core.rotationPad2.text.gameObject, iTween.Hash("scale", new Vector3(1.3f, 1.3f, 1.3f), "time",
                    0.5f, "looptype", iTween.LoopType.pingPong));
                break;
            case NorteFen.TutorialUnitType.Powerups:
                CallTutorialUnitActionStartedDelegate(NorteFen.TutorialUnitType.Powerups.ToString());

                #region BOMB
                var powerupTA = default(NorteFen.TutorialAction);
                // Shows the boost hint until boost is finished, then the bomb hint. When both are
                // finished no text is set, but the scale tween still starts.
                if (!(powerupTA = tutorialUnitValue.tutorialActionMap[NorteFen.TutorialActionType.Boost.ToString()]).isFinished)
                {
                    core.rotationPad2.SetTextAlpha(1);
                    core.rotationPad2.SetText(powerupTA.line.ToUpper());
                }
                else
                if(!(powerupTA = tutorialUnitValue.tutorialActionMap[NorteFen.TutorialActionType.Bomb.ToString()]).isFinished)
                {
                    core.rotationPad2.SetTextAlpha(1);
                    core.rotationPad2.SetText(powerupTA.line.ToUpper());
                }
                #endregion

                iTween.ScaleTo(core.rotationPad2.text.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time",
                    0.5f, "looptype", iTween.LoopType.pingPong));
                break;
        }
    }

    public bool isTutorialUnitFinished(NorteFen.TutorialUnitType type)
    {
        return tutorialUnitMap[type.ToString()].isFinished;
    }

    /// <summary>
    /// Gets the normalized tutorial action progress.
    /// </summary>
    /// <returns>The normalized tutorial action progress.</returns>
    /// <param name="type">Type.</param>
    public float GetNormalizedTutorialActionProgress(NorteFen.TutorialActionType type)
    {
        switch (type)
        {
            case NorteFen.TutorialActionType.Boost:
            case NorteFen.TutorialActionType.Bomb:
                return tutorialUnitMap[NorteFen.TutorialUnitType.Powerups.ToString()]
                    .tutorialActionMap[type.ToString()].normalizedProgress;

            case NorteFen.TutorialActionType.Movement:
            case NorteFen.TutorialActionType.Shooting:
                return tutorialUnitMap[NorteFen.TutorialUnitType.Controls.ToString()]
                    .tutorialActionMap[type.ToString()].normalizedProgress;

        }
        // Any other action type gives -1, so IsTutorialActionProgressFinished reports false for
        // it.
        return -1;
    }

    /// <summary>
    /// Determines whether this instance is tutorial action progress finished the specified type.
    /// </summary>
    /// <returns><c>true</c> if this instance is tutorial action progress finished the specified type; otherwise, <c>false</c>.</returns>
    /// <param name="type">Type.</param>
    public bool IsTutorialActionProgressFinished(NorteFen.TutorialActionType type)
    {
        return GetNormalizedTutorialActionProgress(type) >= 1;
    }

    /// <summary>
    /// Determines whether this instance is delegate available the specified type.
    /// </summary>
    /// <returns><c>true</c> if this instance is delegate available the specified type; otherwise, <c>false</c>.</returns>
    /// <param name="type">Type.</param>
    private bool IsDelegateAvailable(NorteFen.TutorialUnitType type)
    {
        // True means the caller must ignore this input: another unit is current, no unit with
        // actions was set (outside the tutorial world), or the whole tutorial is finished.
        return tutorialUnitValue.type != type
            || tutorialUnitValue.tutorialActionMapCount == 0
            || isTutorialFinished();
    }

    /// <summary>
    /// Raises the action update event.
    /// </summary>
    /// <returns>The action update.</returns>
    /// <param name="type">Type.</param>
    /// <param name="progressDelta">Progress delta.</param>
    private NorteFen.TutorialAction OnActionUpdate(NorteFen.TutorialActionType type, float progressDelta)
    {
        NorteFen.TutorialAction action = tutorialUnitValue.tutorialActionMap[type.ToString()];
        if (action.isFinished)
        {
            SetTutorialUnitStatusText("STATUS: " + action.name.ToUpper() + " COMPLETED");
            return action;
        }

        // The same action object stays in the map, so progress accumulates across calls.
        action.progress += progressDelta;
        // The "#" format rounds to a whole number, so 57.6 shows as "58%".
        string status = !action.isFinished ? (action.normalizedProgress * 100).ToString("#") + "%" : "COMPLETED";
        SetTutorialUnitStatusText("STATUS: " + action.name.ToUpper() + " " + status);

        JoyPad pad = null;
        switch (type)
        {
            case NorteFen.TutorialActionType.Shooting:
            case NorteFen.TutorialActionType.Boost:
            case NorteFen.TutorialActionType.Bomb:
                pad = core.rotationPad2;
                break;
            case NorteFen.TutorialActionType.Movement:
                pad = core.movementPad2;
                break;
        }
        // The hint fades as progress grows. At 0.25 normalized progress the alpha is 0.75.
        pad.SetTextAlpha(1 - action.normalizedProgress);

        if (action.isFinished)
        {
            // Listeners are notified before the saved index of the current unit (tutorialUnitsKey)
            // advances.
            CallTutorialUnitActionFinishedDelegate(action.name);
            tUnitsIndex++;

            static_audiomanager.getInstance.play_sfx("Audio/button - general purpose", Vector3.zero);

            // Hides text from joypad
            pad.SetTextAlpha(0);
            iTween.Stop(pad.text.gameObject);
        }

        return action;
    }

    /// <summary>
    /// Raises the unit finished event.
    /// </summary>
    /// <returns><c>true</c>, if unit finished was called, <c>false</c> otherwise.</returns>
    /// <param name="type">Type.</param>
    private bool OnUnitFinished(NorteFen.TutorialUnitType type)
    {
        NorteFen.TutorialUnit unit = tutorialUnitMap[type.ToString()];
        if (unit.isFinished)
        {
            // Moves to the next enum value, so unit types must be declared in play order. The next
            // value needs an entry in tutorialUnitMap.
            SetTutorialUnit((NorteFen.TutorialUnitType)((int)unit.type + 1));
        }
        return unit.isFinished;
    }

    /// <summary>
    /// Raises the movement update event.
    /// </summary>
    /// <returns>The movement update.</returns>
    public float OnMovementUpdate()
    {
        if (IsDelegateAvailable(NorteFen.TutorialUnitType.Controls))
            return -1;

        // Movement and shooting advance by frame time, so progress counts seconds of input. Boost
        // and bomb advance by 1 per call.
        var action = OnActionUpdate(NorteFen.TutorialActionType.Movement, Time.deltaTime);
        if (OnUnitFinished(NorteFen.TutorialUnitType.Controls))
        {
            // Invoke finds the method by name, so renaming Show breaks this. Show runs after the
            // delay and draws the Powerups hints, because OnUnitFinished has already switched the
            // unit.
            Invoke("Show", tutorialActionFinishDelay);
            // Return values: -1 means the input was ignored, 0 means the unit just finished,
            // anything else is normalized progress.
            return 0;
        }

        return action.normalizedProgress;
    }

    /// <summary>
    /// Raises the shooting update event.
    /// </summary>
    /// <returns>The shooting update.</returns>
    public float OnShootingUpdate()
    {
        if (IsDelegateAvailable(NorteFen.TutorialUnitType.Controls))
            return -1;

        var action = OnActionUpdate(NorteFen.TutorialActionType.Shooting, Time.deltaTime);
        if (OnUnitFinished(NorteFen.TutorialUnitType.Controls))
        {
            Invoke("Show", tutorialActionFinishDelay);
            return 0;
        }
        return action.normalizedProgress;
    }

    /// <summary>
    /// Raises the boost update event.
    /// </summary>
    /// <returns>The boost update.</returns>
    public float OnBoostUpdate()
    {
        if (IsDelegateAvailable(NorteFen.TutorialUnitType.Powerups))
            return -1;

        bool wasFinished = IsTutorialActionProgressFinished(NorteFen.TutorialActionType.Boost);
        var action = OnActionUpdate(NorteFen.TutorialActionType.Boost, 1);
        if (action.isFinished)
        {
            // Show is run again, once, so that UpdateTutorial swaps the boost hint for the bomb
            // hint.
            if (!wasFinished)
                Invoke("Show", tutorialActionFinishDelay);
            return 0;
        }

        return action.normalizedProgress;
    }

    /// <summary>
    /// Raises the bomb update event.
    /// </summary>
    /// <returns>The bomb update.</returns>
    public float OnBombUpdate()
    {
        // Bomb input counts only after boost is complete. This keeps the Powerups actions in
        // order.
        if (IsDelegateAvailable(NorteFen.TutorialUnitType.Powerups)
            || !IsTutorialActionProgressFinished(NorteFen.TutorialActionType.Boost))
            return -1;

        var action = OnActionUpdate(NorteFen.TutorialActionType.Bomb, 1);
        if (action.isFinished)
        {
            return 0;
        }

        return action.normalizedProgress;
    }

    /// <summary>
    /// Raises the enemy dead event.
    /// </summary>
    public void OnEnemyDead()
    {
        gameModeManager.canSpawn();
    }

    #endregion

    /// <summary>
    /// Vews the initialize data.
    /// </summary>
    public void InitData()
    {
        // Must come before isTutorialFinished, which reads this map through
        // lastTutorialUnitActionCount.
        tutorialUnitMap = NorteFen.TutorialListing.GetListing();

        if (!isTutorialFinished())
        {
            // An unfinished tutorial restarts from scratch. The saved index of the first two unit
            // enum values is set to 0 and every unit is reset.
            for (int k = 0, max = 2; k < max; k++)
            {
                PlayerPrefs.SetInt((NorteFen.TutorialUnitType)k + "TutorialIndex", 0);
            }

            foreach (var pair in tutorialUnitMap)
            {
                var index = PlayerPrefs.GetInt(pair.Key + "TutorialIndex", 0);
                pair.Value.Reset();
            }
        }
        else
        {
            foreach (var pair in tutorialUnitMap)
            {
                var index = PlayerPrefs.GetInt(pair.Key + "TutorialIndex", 0);

                // A finished tutorial restores the finished flag for each unit whose saved index
                // covers all of its actions.
                if (index >= pair.Value.tutorialActionMapCount)
                {
                    pair.Value.Finish();
                }
            }
        }
    }
    /// <summary>
    /// Vews the show.
    /// </summary>
    public override void Show()
    {
        // Drops the cached index so the value saved by tUnitsIndex++ during play is read again
        // before the finished check.
        Refresh();

        if (isTutorialFinished())
            return;

        static_audiomanager.getInstance.play_sfx("Audio/Pickup item", Vector3.zero);

        // Brings the panel in front of its siblings before the controllers are reset and the hints
        // are drawn.
        rectTransform.SetAsLastSibling();
        core.ResetControllers();
        gameObject.SetActive(true);
        gameModeManager.canSpawn();
        UpdateTutorial();
    }

    /// <summary>
    /// Vews the hide.
    /// </summary>
    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Cleans this instance.
    /// </summary>
    public void Clean()
    {
        // Clears both listeners so that a discarded subscriber is not called again.
        RemoveTutorialUnitActionFinishedDelegate();
        RemoveTutorialUnitActionStartedDelegate();
    }

    /// <summary>
    /// Vew the set tutorial unit text.
    /// </summary>
    /// <param name="val">Value.</param>
    public void SetTutorialUnitText(string val)
    {
        _tv.SetText("txtTutorialUnit", val);
    }

    /// <summary>
    /// Vews the set tutorial unit status text.
    /// </summary>
    /// <param name="val">Value.</param>
    public void SetTutorialUnitStatusText(string val)
    {
        _tv.SetText("txtTutorialUnitStatus", val);
    }


    #region DELEGATE MANAGING

    Action<string> _onTutorialUnitStarted;
    Action<string> _onTutorialUnitFinished;

    /// <summary>
    /// Sets the tutorial unit action started delegate.
    /// </summary>
    /// <param name="del">Del.</param>
    public void SetTutorialUnitActionStartedDelegate(Action<string> del)
    {
        // This replaces any earlier listener instead of adding to it, so each event has at most
        // one listener.
        _onTutorialUnitStarted = del;
    }

    /// <summary>
    /// Removes the tutorial unit action started delegate.
    /// </summary>
    public void RemoveTutorialUnitActionStartedDelegate()
    {
        _onTutorialUnitStarted = null;
    }

    /// <summary>
    /// Calls the tutorial unit action started delegate.
    /// </summary>
    /// <param name="tuName">Tu name.</param>
    private void CallTutorialUnitActionStartedDelegate(string tuName)
    {
        if (_onTutorialUnitStarted != null)
        {
            _onTutorialUnitStarted(tuName);
        }
    }

    /// <summary>
    /// Sets the tutorial unit action finished delegate.
    /// </summary>
    /// <param name="del">Del.</param>
    public void SetTutorialUnitActionFinishedDelegate(Action<string> del)
    {
        _onTutorialUnitFinished = del;
    }

    /// <summary>
    /// Removes the tutorial unit action finished delegate.
    /// </summary>
    public void RemoveTutorialUnitActionFinishedDelegate()
    {
        _onTutorialUnitFinished = null;
    }

    /// <summary>
    /// Calls the tutorial unit action finished delegate.
    /// </summary>
    /// <param name="tuName">Tu name.</param>
    private void CallTutorialUnitActionFinishedDelegate(string tuName)
    {
        if (_onTutorialUnitFinished != null)
        {
            _onTutorialUnitFinished(tuName);
        }
    }
    #endregion
}
