/*
 * Game state shown when a mission ends, with the outcome chosen by Core.instance.isSuccess.
 * OnStart creates the MissionCompleteView and runs base.OnStart. InitializeElements then ends the
 * run: it marks the game over, hides the controls, commits the run's cash, records a new high
 * score, and either flies the player away or destroys the planet. The view's music is stopped on
 * end or pause, and the home button reloads the current scene.
 */
using UnityEngine;
using System.Collections;
using Utilities.UI;

public class MissionCompleteState : BasicGameState 
{
    private MissionCompleteView _mv;

    public MissionCompleteState()
    {
    }

    public override void OnStart()
    {
		view = _mv = MissionCompleteView.Create();
        AddListeners();
		
		base.OnStart();

        InitializeElements();
    }
	
	private void AddListeners() {
    }

    private void RemoveListeners() {
    }

    public override void OnEnd()
    {
		RemoveListeners();
        // bgm is assigned only after the view's 3.5 s reveal delay, so it can still be null here.
        if(_mv.bgm != null)
            _mv.bgm.Stop();
		
		base.OnEnd();
    }

    public override void OnPause()
    {
        RemoveListeners();
        if (_mv.bgm != null)
            _mv.bgm.Stop();
        
        base.OnPause();
    }

    public override void OnResume()
    {
        AddListeners();
        base.OnResume();
    }

    public override void OnClickButton(uButton uBtn)
    {
        base.OnClickButton(uBtn);

        switch (uBtn.name) {
            case "btn_facebook":
                static_audiomanager.getInstance.PlayAudio("GENERAL button");

                Application.OpenURL("http://www.facebook.com/");
                break;
            case "btn_home":
                static_audiomanager.getInstance.PlayAudio("GENERAL button");
                _mv.bgm.Stop();
                // Reloading the loaded scene restarts the whole game from its initial state.
                Application.LoadLevel(Application.loadedLevel);
                break;
        }
    }

    private void InitializeElements()
    {
        if (game != null)
        {
            // gameCount is static, so it counts finished missions across scene reloads until
            // PauseState resets it to 0.
            Game.gameCount++;
        }
		core .isGameOver = true;
		core .ShowControllers (false);
		// tempCash holds the run's earnings; they become permanent cash only here.
		playerData.cash = playerData.tempCash;
		GetTotalScore();

        if (Core.instance.isSuccess)
        {
            if (Player.instance != null)
            {
                // On success the player keeps running for one second before being stopped and sent
                // off in the escape ship. Player.instance is checked first because the coroutine
                // dereferences it.
                StartCoroutine(StartPlayerFlightCoroutine(1f));
            }
        }else {
            player.StopAllPlayerFunctions2();
            GameModeManager.instance.DestroyPlanet();
        }
        _mv.homeButtonPos.anchoredPosition = new Vector2(0f, _mv.homeButtonPos.anchoredPosition.y);
        _mv.FbButton.gameObject.SetActive(false);
    }

    private IEnumerator StartPlayerFlightCoroutine(float duration)
	{
		yield return new WaitForSeconds(duration);

        player.StopAllPlayerFunctions2();
        
        Player.instance.PlayEscapeShip();
	}
	
	/// <summary>
	/// The total is the base score plus the life and bomb bonuses plus the highest combo, e.g. 1200
	/// + 300 + 200 + 15 = 1715. Only a total above the stored high score is written and saved, and
	/// the caller ignores the returned value.
	/// </summary>
	private int GetTotalScore()
	{
		int totScore = 0;
        totScore = scoreManager.baseScore + scoreManager.CalculateLifeScore() + scoreManager.CalculateBombScore() + scoreManager.highestCombo;
        
        if (totScore > playerData.highscore)
        {
            playerData.highscore = totScore;
            PlayerPrefs.Save();
        }

		return totScore;
	}
}
