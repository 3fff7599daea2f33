/*
 * Reaches screens that the hangar boot does not open on its own. BootMainMenu loads the scenes
 * with Host.Load and edits the Game object before any time passes. The other tests push or change
 * states on Game directly in the middle of a run. Each test then checks the state names, texts,
 * PlayerPrefs and the world chosen. The state string lists the stack with the top state last, so
 * "A > B" means B was pushed over A, while a lone name means the earlier state was replaced.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The other registered screens: the old main menu, settings, game over, mission failed,
/// store and stage select.</summary>
public class ScreenTests : Play
{
  /// <summary>Boots with the Game scene's default state set to the old main menu and its planets on,
  /// as its data would.</summary>
  void BootMainMenu()
  {
    FreshPrefs();
    // Host.Load is used instead of Start so the edits below are in place before the wait lets the
    // game run.
    Host.Load(AppContext.BaseDirectory, log, "Loading", "Game");
    var game = UnityEngine.Object.FindObjectOfType<Game>();
    // The default state decides which screen the Game scene opens on, here the old main menu
    // instead of the hangar.
    game.defaultGameState = GameStateType.MAIN_MENU;
    game.transform.Find("Stages").gameObject.SetActive(true);
    Do("wait 2.5");
  }

  [Fact]
  public void OldMainMenuPansSelectsAPlanetAndStartsItsWorld()
  {
    BootMainMenu();
    Assert.Equal("MainMenuState", States);
    Assert.True(Core.instance.ctCamera.canPan);
    Vector3 at = Core.instance.ctCamera.transform.position;
    Do("touch 640 360", "drag 540 360 0.5", "release", "wait 1");
    // A 100-pixel drag across the middle of the screen pans the camera away from its starting
    // position.
    Assert.NotEqual(at, Core.instance.ctCamera.transform.position);

    Do("tap Mordor", "wait 1");
    Assert.Equal("MORDOR", Core.worldSelected);
    Assert.Equal("T I M E  T R I A L", Text("ModeText"));
    // Selecting a planet locks panning until the selection is cancelled.
    Assert.False(Core.instance.ctCamera.canPan);
    Do("tap CancelButton", "wait 1");
    Assert.True(Core.instance.ctCamera.canPan);

    Do("tap Hazor", "wait 1");
    Assert.Equal("A R C A D E", Text("ModeText"));
    Do("tap StartButton", "wait 1");
    Assert.Equal("InGameState", States);
    Assert.Equal("HAZOR", Core.worldSelected);

    // Outside the tutorial world, with the tutorial not done, the pads fly and a swipe up boosts.
    Do("wait 6", "touch 200 200", "drag 200 300 0.5", "touch 1000 200 1", "drag 1000 300 0.01 1");
    Assert.True(Player.instance.isBoosting);
  }

  [Fact]
  public void OldMainMenuOpensTheArmoryAndTheSettings()
  {
    BootMainMenu();
    Do("tap ArmoryButton", "wait 1");
    // The armory is pushed over the main menu, whose panel is removed until Return pops it.
    Assert.Equal("MainMenuState > UpgradeState", States);
    Assert.Null(Find("MainMenuPanel"));
    Do("tap Return", "wait 1");
    Assert.Equal("MainMenuState", States);
    Do("tap SettingsButton", "wait 1");
    Assert.Equal("MainMenuState > SettingsState", States);
  }

  /// <summary>A finger on one end of a slider: its value follows (0 at the left, 1 at the right).</summary>
  static void Slide(string slider, bool right)
  {
    var rt = (RectTransform)Find(slider).transform;
    // Half the width is the slider's end, so 45% of sizeDelta.x lands just inside it. For a width
    // of 200 that is x = ±90 in the slider's own frame, which TransformPoint turns into a world
    // point to touch.
    Vector3 at = rt.TransformPoint(new Vector3(right ? rt.sizeDelta.x * 0.45f : -rt.sizeDelta.x * 0.45f, 0, 0));
    Do($"touch {at.x} {at.y}", "release");
  }

  [Fact]
  public void SettingsSwitchSoundResetTheSavedDataOnConfirmOnlyShowCreditsAndReturn()
  {
    BootMainMenu();
    Do("tap SettingsButton", "wait 1");
    Assert.Equal(1, Find("sld_sfx").GetComponent<Slider>().value);
    Slide("sld_sfx", false);
    Assert.Equal(0, PlayerPrefs.GetInt("SFXStatus"));
    Assert.False(static_audiomanager.getInstance.isSFXOn());
    Slide("sld_bgm", false);
    Assert.Equal(0, PlayerPrefs.GetInt("BGMStatus"));
    Slide("sld_sfx", true);
    Assert.Equal(1, PlayerPrefs.GetInt("SFXStatus"));

    // Cancelling the reset leaves the saved balance of 4500 in place.
    Do("tap btn_reset", "wait 1", "tap btn_cancel");
    Assert.Equal(4500, PlayerPrefs.GetInt("pcash"));
    Do("tap btn_confirm");
    Assert.False(PlayerPrefs.HasKey("pcash"));
    // BGMStatus was set to 0 above, but reads 1 after the reset; GetInt would give 0 for a missing
    // key, so the reset writes it.
    Assert.Equal(1, PlayerPrefs.GetInt("BGMStatus"));

    Do("tap btn_credits", "wait 1");
    Assert.Equal("THANK YOU FOR PLAYING", Text("credits"));
    // Opening the credits closes the reset window.
    Assert.Null(Find("resetWindow"));
    Do("tap btn_sound", "wait 1");
    Assert.NotNull(Find("soundsWindow"));
    Assert.Null(Find("creditWindow"));
    // Switching credits then sound again still leaves only the sounds window open.
    Do("tap btn_credits", "wait 1", "tap btn_sound", "wait 1");
    Assert.NotNull(Find("soundsWindow"));
    Assert.Null(Find("creditWindow"));
    Do("tap btn_return", "wait 1");
    Assert.Equal("MainMenuState", States);
  }

  [Fact]
  public void GameOverShowsTheScoresKeepsTheRunsOrbsAndItsButtonsReturnOrOpenTheArmory()
  {
    Launch("btnThermophylae");
    PlayerData.instance.tempCash += 40;
    ScoreManager.instance.baseScore = 120;
    // The run is forced straight to game over, with 40 orbs and a base score of 120 already set.
    UnityEngine.Object.FindObjectOfType<Game>().ChangeState(GameStateType.GAME_OVER);
    Do("wait 0.5");
    Assert.Equal("GameOverState", States);
    var score = ScoreManager.instance;
    // The final score adds the life and bomb bonuses to the base score. It is also the first HAZOR
    // high score.
    int total = score.baseScore + score.CalculateLifeScore() + score.CalculateBombScore();
    Assert.Equal(score.baseScore.ToString(), Text("killScore"));
    Assert.Equal(total.ToString(), Text("finalScore"));
    Assert.Equal(total.ToString(), Text("highScore"));
    Assert.Equal(total, PlayerPrefs.GetInt("HAZOR_highscore"));
    // 4500 + 40: game over keeps the run's orbs.
    Assert.Equal(4540, PlayerPrefs.GetInt("pcash"));
    Do("tap ArmoryButton", "wait 1");
    // The armory replaces game over rather than stacking on top of it.
    Assert.Equal("UpgradeState", States);

    UnityEngine.Object.FindObjectOfType<Game>().ChangeState(GameStateType.GAME_OVER);
    Do("wait 0.5", "tap ReturnButton", "wait 3");
    Assert.Equal("KState", States);
  }

  [Fact]
  public void MissionFailedDestroysThePlanetKeepsTheOrbsAndGoesHome()
  {
    Launch("btnThermophylae");
    PlayerData.instance.tempCash += 30;
    UnityEngine.Object.FindObjectOfType<Game>().ChangeState(GameStateType.MISSION_FAILED);
    Do("wait 1");
    Assert.Equal("MissionFailedState", States);
    Assert.NotNull(Find("ExplodePlanet_03"));
    // 4500 + 30: a failed mission keeps the run's orbs too.
    Assert.Equal(4530, PlayerPrefs.GetInt("pcash"));
    // The home button is not there one second in; it appears later, after the explosion is shown.
    Assert.Null(Find("btn_home"));
    Do("wait 0.5");
    Assert.Contains("ExplodePlanet_03 at", Shown());
    Do("wait 1", "tap btn_home", "wait 0.1");
    // Home goes through the loading screen, which is gone about 3 s later, leaving the hangar.
    Assert.Contains("bgText: LOADING", Shown());
    Do("wait 2.9");
    Assert.Equal("KState", States);
  }

  [Fact]
  public void TheStoreGoesBackOrStartsTheWorldOfAnItem()
  {
    Boot();
    var game = UnityEngine.Object.FindObjectOfType<Game>();
    // The store is pushed over the hangar, and uiback pops it again.
    game.PushState(GameStateType.SHOP);
    Do("wait 0.5");
    Assert.Equal("KState > StoreState", States);
    Do("tap uiback", "wait 0.5");
    Assert.Equal("KState", States);
    game.PushState(GameStateType.SHOP);
    Do("wait 0.5", "tap Item2", "wait 3");
    Assert.Equal("InGameState", States);
    // Item2 starts the world named Cube and loads its object.
    Assert.Equal("Cube", Core.worldSelected);
    Assert.NotNull(Find("Cube"));
  }

  [Fact]
  public void StageSelectStartsMordor()
  {
    Boot();
    UnityEngine.Object.FindObjectOfType<Game>().PushState(GameStateType.STAGE_SELECT);
    Do("wait 0.5");
    Assert.Equal("KState > StageSelectState", States);
    Do("tap Mordor", "wait 3");
    Assert.Equal("InGameState", States);
    // The stage-select Mordor sets worldSelected to "Mordor", not the "MORDOR" the old main menu
    // sets.
    Assert.Equal("Mordor", Core.worldSelected);
    Assert.NotNull(Find("Mordor"));
  }
}
