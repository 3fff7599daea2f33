/*
 * Failure state. OnStart builds the MissionFailedView and binds its home button to reload the
 * current scene. It then marks the game over, commits the run's cash, saves a new high score, and
 * finally destroys the planet. The home listener is removed on end or pause and bound again on
 * resume.
 */
using UnityEngine;
using Utilities.UI;

public class MissionFailedState : BasicGameState 
{
    private MissionFailedView _mv;

    public MissionFailedState()
    {
    }

    public override void OnStart()
    {
		view = _mv = MissionFailedView.Create();
        AddListeners();
		
		base.OnStart();

        InitializeElements();
		GameModeManager.instance.DestroyPlanet();
    }
	
	private void AddListeners() {
        _mv.SetHomeButtonListener(OnClickHome);
    }

    private void RemoveListeners() {
        _mv.RemoveAllListeners();
    }

    public override void OnEnd()
    {
		RemoveListeners();
		
		base.OnEnd();
    }

    public override void OnPause()
    {
        RemoveListeners();
        
        base.OnPause();
    }

    public override void OnResume()
    {
        AddListeners();
        base.OnResume();
    }

    private void OnClickHome()
    {
		Application .LoadLevel (Application .loadedLevel);
    }

    private void InitializeElements()
    {
		core .isGameOver = true;
		playerData.cash = playerData.tempCash;
		
		GetTotalScore();
    }
	
	private void GetTotalScore()
	{
		int totScore = 0;
        // Unlike MissionCompleteState, this total leaves out the highest combo, e.g. 1200 + 300 +
        // 200 = 1700.
        totScore = scoreManager.baseScore + scoreManager.CalculateLifeScore() + scoreManager.CalculateBombScore();
        if (totScore > playerData.highscore)
        {
            playerData.highscore = totScore;
            PlayerPrefs.Save();
        }
	}
}
