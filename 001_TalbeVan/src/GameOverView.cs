/*
 * View behind GameOverState. Create loads the GameOverPanel prefab under the 2D UI root. Show and
 * Close always run unanimated, whatever the caller asks. The click handlers forward to delegates
 * the state assigns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameOverView : BasicView
{
    public delegate void Delegate();
    public Delegate onClickReturn;
    public Delegate onClickArmory;

    public Text killScore;
    public Text finalScore;
    public Text lifeScore;
    public Text bombScore;
    public Text multiplierScore;
    public Text highScore;

    const string GAME_OVER_PANEL = "Prefabs/NewGUI/GameOverPanel";

    public static GameOverView Create()
    {
        return Create<GameOverView>(GAME_OVER_PANEL, MonoSingleton<Game>.instance.UI2D);
    }

    public override void Show(bool animated, params Action[] dels)
    {
        base.Show(false, dels);
    }

    public override void Close(bool animated, params Action[] dels)
    {
        base.Close(false, dels);
    }

    /// <summary>
    /// A click with no listener attached does nothing.
    /// </summary>
    public void OnClickReturn()
    {
        if(onClickReturn != null)
        {
            onClickReturn.Invoke();
        }
    }

    public void OnClickArmory()
    {
        if(onClickArmory != null)
        {
            onClickArmory.Invoke();
        }
    }

    /// <summary>
    /// Fills the breakdown labels from the ScoreManager. multiplierScore shows highestCombo, and
    /// highScore is written again with the value GameOverState already set.
    /// </summary>
    public void UpdateDescription(ScoreManager score)
    {
        killScore.text = score.baseScore.ToString();
        lifeScore.text = score.lifeScore.ToString();
        bombScore.text = score.bombScore.ToString();
        multiplierScore.text = score.highestCombo.ToString();
        highScore.text = PlayerData.instance.highscore.ToString();
    }
}
