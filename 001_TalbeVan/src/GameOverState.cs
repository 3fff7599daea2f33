/*
 * Game-over screen state. On start it builds the GameOverView, marks the run over, commits the
 * run's cash, computes and records the final score, and wires the view's two button delegates,
 * which OnEnd unwires.
 */
using UnityEngine;

public class GameOverState : BasicGameState
{
    private GameOverView gov;

    public override void OnStart()
    {
        view = GameOverView.Create();
        gov = view as GameOverView;
        base.OnStart();
        InitializeElements();
        AddGUIListeners();
    }

    public override void OnEnd()
    {
        RemoveGUIListeners();
        base.OnEnd();
    }

    private void AddGUIListeners()
    {
        gov.onClickReturn += OnClickReturn;
        gov.onClickArmory += OnClickArmory;
    }

    private void RemoveGUIListeners()
    {
        gov.onClickReturn -= OnClickReturn;
        gov.onClickArmory -= OnClickArmory;
    }

    private void OnClickReturn()
    {
        // Reloading the current scene restarts play from scratch instead of changing state.
        Application.LoadLevel(Application.loadedLevel);
    }

    private void OnClickArmory()
    {
        // Pops game over first, so the upgrade screen lands on whatever state lay beneath it.
        stateManager.PopState();
        stateManager.PushState(GameStateType.UPGRADE.ToString());
    }

    private void InitializeElements()
    {
        core.isGameOver = true;

        playerData.cash = playerData.tempCash; //add the temp cash to the user's cash if the user abort the mission

        GetTotalScore();
    }

    /// <summary>
    /// Total is base score plus life and bomb bonuses. For example, 1200 + 300 + 100 = 1600
    /// replaces a highscore of 1500 and is saved at once; a tie leaves it unchanged.
    /// </summary>
    void GetTotalScore()
    {
        int totalScore = 0;
        totalScore = scoreManager.baseScore + scoreManager.CalculateLifeScore() + scoreManager.CalculateBombScore();

        if (totalScore > playerData.highscore)
        {
            playerData.highscore = totalScore;
            PlayerPrefs.Save();
        }

        gov.finalScore.text = totalScore.ToString();
        // Read after the possible update, so it shows a new record when one was set.
        gov.highScore.text = PlayerData.instance.highscore.ToString();
        gov.UpdateDescription(ScoreManager.instance);
    }
}
