/*
 * Drives the main menu as a game state. OnStart builds the MainMenuView, positions the camera and
 * hooks the view's click delegates to this class's handlers, and OnPause/OnResume unhook and
 * rehook them while another state is pushed on top. Tapping a stage calls StageSelected, which
 * tweens the camera to the stage and then shows the details panel in tweenElements[0] while hiding
 * the other elements. Cancel reverses that, and Start switches the game to IN_GAME after half a
 * second. m_lastStageSelected is the shared flag that blocks new stage picks until Cancel clears
 * it.
 */
using UnityEngine;
using System.Collections;
using Utilities.UI;

public class MainMenuState : BasicGameState 
{
	
    private MainMenuView mmv;
    Animator screencanvasanim;
    /// <summary>
    /// Non-null while a stage is selected; StageSelected ignores taps until OnClickCancel sets it
    /// back to null.
    /// </summary>
    GameObject m_lastStageSelected;

    public MainMenuState()
	{
	}

	public override void OnStart()
	{
        this.view = MainMenuView.Create();
        this.mmv = this.view as MainMenuView;

        Camera.main.transform.localPosition = new Vector3(0, 100);
		
		base.OnStart();

        // Panning is allowed only if a CameraTouchPan exists in the scene; the cast result is
        // tested through Unity's object-to-bool conversion.
        Core.instance.ctCamera.canPan = FindObjectOfType(typeof(CameraTouchPan)) as CameraTouchPan ? true : false;
        screencanvasanim = GameObject.Find("ScreenCanvas").GetComponent<Animator>();
	   
        Core.instance.ctCamera.gameObject.SetActive(true);

		AddGUIListeners();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
	}

	public override void OnEnd()
	{
		RemoveGUIListeners();
		
		base.OnEnd();
	}

	public override void OnPause()
	{
		// Disabling the component stops its Update calls, and removing the listeners keeps the
		// hidden menu from reacting while a pushed state is on top.
		enabled =false;

		RemoveGUIListeners();
		
        mmv.gameObject.SetActive(false);
	}
	
	public override void OnResume()
	{
		enabled = true;

        mmv.gameObject.SetActive(true);
        Core.instance.ctCamera.gameObject.SetActive(true);

        AddGUIListeners();
	}
    
    //ADD GUI LISTENERS           
    
    private void AddGUIListeners() {
        // Plain assignment replaces any earlier handler, so calling this again from OnResume never
        // stacks duplicate handlers.
        mmv.onClickArmory = OnClickArmory;
        mmv.onClickSettings = OnClickSettings;
        mmv.onClickRanking = OnClickRanking;
        mmv.onClickShop = OnClickShop;
        mmv.onClickStart = OnClickStart;
        mmv.onClickCancel = OnClickCancel;
	}
	
	private void RemoveGUIListeners()
	{
        mmv.onClickArmory = null;
        mmv.onClickSettings = null;
        mmv.onClickRanking = null;
        mmv.onClickShop = null;
        mmv.onClickStart = null;
        mmv.onClickCancel = null;
	}
	
	void OnClickArmory () {
        static_audiomanager.getInstance.PlayAudio("GENERAL button");
		stateManager.PushState(GameStateType.UPGRADE.ToString());
	}

    void OnClickSettings () {
        stateManager.PushState(GameStateType.SETTINGS.ToString());
	}
	
	void OnClickRanking () {
	}
	
	void OnClickShop () {
	}
	
    void OnClickStart()
    {
        mmv.tweenElements[0].Hide();
        static_audiomanager.getInstance.PlayAudio("WORLD button");
        // The coroutine lets the panel's hide tween and the button sound play for 0.5 s before the
        // state change replaces the menu.
        StartCoroutine(ChangeToInGameState());
        
    }

    IEnumerator ChangeToInGameState()
    {
        yield return new WaitForSeconds(0.5f);
        MonoSingleton<Game>.instance.ChangeState(GameStateType.IN_GAME);
    }

    void OnClickCancel() {
        static_audiomanager.getInstance.PlayAudio("PAUSE button");
        mmv.tweenElements[0].Hide();
        // Element 0 is the stage details panel; showing every other element restores the map view.
        for (int i = 1; i < mmv.tweenElements.Length; i++)
        {
            mmv.tweenElements[i].Show();
        }

        Core.instance.ctCamera.canPan = true;
        m_lastStageSelected = null;
    }
	
	void OnClickBaseButton (int button)
	{
        SpecifyButtonUsed(button);
	}
	
    /// <summary>
    /// Maps 0 to UPGRADE, 1 to SETTINGS, 2 to PAUSE_GAME and 3 to GAME_OVER; any other value pushes
    /// nothing, but the button sound still plays.
    /// </summary>
    void SpecifyButtonUsed(int button)
    {
        if (button == 0) {
            PushSingleState(GameStateType.UPGRADE);
        }

        if (button == 1) {
            PushSingleState(GameStateType.SETTINGS);
        }

        if (button == 2) {
			PushSingleState(GameStateType.PAUSE_GAME);
        }

        if (button == 3) {
            PushSingleState(GameStateType.GAME_OVER);
        }

        PlayGeneralAudio();
    }
    
    void PushSingleState(GameStateType state) {
        RemoveGUIListeners();
		// The string is Unity's "name (Type)" form of the current state object. If anything other
		// than the main menu is on top, it is popped first so at most one overlay sits above the
		// menu; for example, with SETTINGS open, button 0 pops SETTINGS and pushes UPGRADE.
		if (stateManager.GetCurrentState().ToString() != "Game (MainMenuState)") {
			stateManager.PopState(); 
			stateManager.PushState(state.ToString());
		}else
	        stateManager.PushState(state.ToString());
    }

    void PlayGeneralAudio() {
        static_audiomanager.getInstance.PlayAudio("GENERAL button");
    }

    public void StageSelected(GameObject go) {
        //set to active stage details panel

        static_audiomanager.getInstance.PlayAudio("GENERAL button");

        // The sound above plays even for taps rejected here. A tap is rejected when a stage is
        // already selected, or when the camera's touch gesture has not ended, so the end of a drag
        // is not taken as a pick.
        if (m_lastStageSelected != null)
            return;

        if (!Core.instance.ctCamera.gestureEnded)
            return;
        
        // Panning stays off until OnClickCancel turns it back on, so the camera keeps framing the
        // chosen stage.
        Core.instance.ctCamera.canPan = false;
        
        
        // The camera target is the stage position moved 25 units against its right axis and 100
        // units up; for an unrotated stage at (10, 0, 0) that is (-15, 100, 0). After the 0.1 s
        // move, iTween calls AnimateStageDetails by name on this object.
        iTween.MoveTo(Core.instance.ctCamera.gameObject, iTween.Hash("position", go.transform.position + go.transform.right * -25 + go.transform.up * 100, "time", 0.1f, "islocal", true, "oncomplete", "AnimateStageDetails", "oncompletetarget", gameObject));
        mmv.SetupDescription(go.name);
        // The view lookup uses the name as written, while the stored world key is upper-cased, so
        // "Hazor" becomes "HAZOR".
        Core.worldSelected = go.name.ToUpper();
        
        m_lastStageSelected = go;


    }

    public void AnimateStageDetails() {
        for (int i = 1; i < mmv.tweenElements.Length; i++) {
            mmv.tweenElements[i].Hide();
        }

        mmv.tweenElements[0].Show();
    }
}
