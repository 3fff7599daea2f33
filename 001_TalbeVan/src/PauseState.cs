/*
 * Pause screen state. OnStart builds the PauseView, and its buttons either resume play by popping
 * this state or abort by reloading the scene. Every exit path sets Time.timeScale back to 1.
 */
using UnityEngine;
using Utilities.UI;

public class PauseState : BasicGameState
{
    private PauseView pv;

    public PauseState()
	{
	}

	public override void OnStart()
	{
        this.view = PauseView.Create();
        this.pv = this.view as PauseView;
		
		base.OnStart();
	}

	public override void OnEnd()
	{
        // Restoring the time scale here also covers exits that skip the button handlers.
        Time.timeScale = 1;
		
		base.OnEnd();
	}

	public override void OnClickButton(uButton uBtn)
    {
        base.OnClickButton(uBtn);

        switch (uBtn.name)
        {
            case "btnResume":
                OnClickResume();
                break;
            case "btnAbort":
                OnClickMenu();
                break;
        }
    }
	
    private void OnClickResume()
    {
        static_audiomanager.getInstance.PlayAudio("GENERAL button");

        Time.timeScale = 1;
        Player.instance.ResumePlayerFunctions();

        // Popping returns control to the state underneath.
        stateManager.PopState();
    }

    private void OnClickMenu()
    {
        // timeScale is global and survives scene loads, so it is reset before the reload.
        Time.timeScale = 1;
        Game.gameCount = 0;
        static_audiomanager.getInstance.PlayAudio("GENERAL button");
        // The active ship is recorded in PlayerData before the scene reloads.
        PlayerData.instance.cacheShip = Core.instance.activeShip;
        Application.LoadLevel(Application.loadedLevel);
    }
}
