/*
 * Menu view loaded from a prefab under the game's UI2D root. It owns the buttons and the stage
 * description texts and exposes one delegate per button. Its public OnClick methods forward to
 * those delegates only when one is set, so clicks do nothing while MainMenuState has them cleared.
 * SetupDescription fills the stage panel for a chosen world.
 */
using UnityEngine;
using Utilities.UI;
using UnityEngine.UI;

public class MainMenuView : BasicView {
    private const string MAIN_MENU_PANEL = "Prefabs/NewGUI/MainMenuPanel";

    public Button ArmoryButton;
    public Button SettingsButton;
    public Button RankingButton;
    public Button ShopButton;
    public Button CancelButton;
    public Button StartButton;

    // PANEL DESCRIPTION STUFF
    public Text ObjectiveText;
    public Text ModeText;
    public Text WorldText;
    public GameObject stagePanel;

    public Delegate onClickArmory;
    public Delegate onClickSettings;
    public Delegate onClickRanking;
    public Delegate onClickShop;
    public Delegate onClickCancel;
    public Delegate onClickStart;
    
    public delegate void Delegate();

    public static MainMenuView Create()
    {
        return BasicView.Create<MainMenuView> (MAIN_MENU_PANEL, MonoSingleton<Game> .instance.UI2D);
    }

    /// <summary>
    /// Show and Close always pass false to the base, so the animated argument is ignored.
    /// </summary>
    public override void Show (bool animated, params System.Action[] dels)
	{
		base .Show (false, dels);
	}
	
	public override void Close (bool animated, params System.Action[] dels)
	{
		base .Close (false, dels);
	}
    
    public void OnClickArmory () {
		// Null while the owning state is paused or ended, which turns the click into a no-op.
		if (onClickArmory != null)
		{
			onClickArmory();
		}
	}
	
	public void OnClickSettings () {
		if (onClickSettings != null)
		{
			onClickSettings();
		}
	}
	
	public void OnClickRanking () {
		if (onClickRanking != null)
		{
			onClickRanking();
		}
	}
	
	public void OnClickShop () {
		if (onClickShop != null)
		{
			onClickShop();
		}
	}
	
	public void OnClickCancel () {
		if (onClickCancel != null)
		{
			onClickCancel();
		}
	}
	
	public void OnClickStart () {
		if (onClickStart != null)
		{
			onClickStart();
		}
	}

    public void SetupDescription(string world) {

        WorldText.text = world;

        // The match is exact and case-sensitive on the stage object's name. For a name not listed,
        // only WorldText changes, and the mode and objective texts keep their previous values.
        switch (world)
        {
            case "Hazor":
                ModeText.text = "A R C A D E";
                ObjectiveText.text = "Destroy all enemies";
                break;
            case "Mordor":
                ModeText.text = "T I M E  T R I A L";
                ObjectiveText.text = "Destroy as much enemies as you can within the time limit";
                break;
            case "Kandor":
                ModeText.text = "I N V A S I O N";
                ObjectiveText.text = "Protect the world from siphoning invaders";
                break;
        }
    }

   
}
