/*
 * Checks the boot and the hangar from the player's side. Each test seeds saved progress through
 * Play's boot helpers and sends scripted touches, taps and waits to the host. It then reads back
 * the state names, visible texts, the popup and PlayerPrefs. The default balance of 4500 orbs and
 * the two tutorial indexes in PlayerPrefs decide most outcomes, so tests that reach paid worlds
 * first set both indexes to 2.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The boot and the hangar: ships, worlds and the request button.</summary>
public class MenuTests : Play
{
  [Fact]
  public void BootShowsATipAddsTheGameSceneAndFadesOntoTheHangar()
  {
    FreshPrefs();
    // Host.Start is called directly rather than through Boot, so the loading screen can be read
    // before the 2.5 seconds Boot would wait past it.
    Host.Start(AppContext.BaseDirectory, log, "Loading", "Game");
    Assert.StartsWith("TIP:", Text("tipsText"));
    Do("wait 0.02");
    string loading = Shown();
    Assert.Contains("bgText: LOADING", loading);
    Assert.Contains("tipsText: TIP:", loading);
    Assert.Contains("[btnLoadingBG]", loading);
    Assert.DoesNotContain("orbText", loading);
    // At 0.1 s in, KState already runs while the Loading object is still active: the Game scene
    // sits under the loading screen.
    Do("wait 0.08");
    Assert.Equal("KState", States);
    Assert.True(Find("Loading").activeSelf);

    // 2.5 s in total, the same wait Boot uses, is enough for the loading screen to be destroyed.
    Do("wait 2.4");
    Assert.Null(Find("Loading"));
    Assert.True(Find("KPanel").activeInHierarchy);
    Assert.Equal("4500", Text("orbText"));
    string hangar = Shown();
    Assert.Contains("orbText: 4500", hangar);
    Assert.DoesNotContain("LOADING", hangar);
    Assert.Equal(4500, PlayerPrefs.GetInt("pcash"));
    // Both keys must have been written at boot, because a missing key would give back the default:
    // -1 for Buster_owned and 0 for Sniper_level.
    Assert.Equal(0, PlayerPrefs.GetInt("Buster_owned", -1));
    Assert.Equal(-1, PlayerPrefs.GetInt("Sniper_level"));
    Assert.Null(Popup);
  }

  [Fact]
  public void BrowsingMakesOnlyOwnedShipsActiveAndDimsTheWorldsForOthers()
  {
    Boot(("Buster_owned", 1));
    // A 400-pixel leftward swipe on the carousel moves to the next ship. The Buster is owned
    // there, so it becomes the active ship.
    Do("touch 640 210", "drag 240 210 0.3", "release", "wait 0.5");
    Assert.Equal(1, Core.instance.activeShip);
    Assert.True(Interactable("btnThermophylae"));

    // A second swipe lands on Gonzales, which is not owned. activeShip stays at the Buster's 1 and
    // the world buttons stop being interactable.
    Do("touch 640 210", "drag 240 210 0.3", "release", "wait 0.5");
    Assert.Equal("Gonzales", Find("Gonzales").transform.Find("shipNameText").GetComponent<Text>().text);
    Assert.Equal(1, Core.instance.activeShip);
    Assert.False(Interactable("btnThermophylae"));
  }

  [Fact]
  public void EnoughOrbsBuyAShipThatStaysOwned()
  {
    Boot(("pcash", 6000));
    Do("tap btnBuster", "wait 0.5");
    // 6000 - 5000 = 1000, so the Buster costs 5000 orbs.
    Assert.Equal(1000, PlayerPrefs.GetInt("pcash"));
    Assert.Equal(1, PlayerPrefs.GetInt("Buster_owned"));
    Assert.Equal("1000", Text("orbText"));
    Assert.Equal(1, Core.instance.activeShip);
    Assert.False(Find("btnBuster").transform.Find("lock").gameObject.activeSelf);
    Assert.False(Interactable("btnBuster"));
  }

  [Fact]
  public void TooFewOrbsRefuseAShip()
  {
    // The default 4500 orbs are below the Buster's 5000, so nothing is bought or charged.
    Boot();
    Do("tap btnBuster", "wait 0.5");
    Assert.Equal("E R R O R / N O T  E N O U G H  O R B S", Popup);
    Assert.Equal(4500, PlayerPrefs.GetInt("pcash"));
    Assert.Equal(0, PlayerPrefs.GetInt("Buster_owned"));
    Do("tap btnOk", "wait 0.5");
    Assert.Null(Popup);
  }

  [Fact]
  public void EachWorldShowsItsHighScore()
  {
    Boot(("HAZOR_highscore", 1234), ("LELANTOS_highscore", 77));
    Assert.Equal("1234", Find("btnThermophylae").transform.Find("highscoreText").GetComponent<Text>().text);
    Assert.Equal("77", Find("btnLelantos").transform.Find("highscoreText").GetComponent<Text>().text);
    // No highscore key is seeded for this world, so its text reads 0.
    Assert.Equal("0", Find("btnTerranova").transform.Find("highscoreText").GetComponent<Text>().text);
  }

  [Fact]
  public void UntilTheTutorialIsDoneEveryWorldStartsTheTutorialWorld()
  {
    Boot();
    // Without the tutorial indexes, any world button selects the tutorial world; the active fade
    // screen shows the launch has begun.
    Do("tap btnNovusOrdo", "wait 0.5");
    Assert.Equal("HAZOR TUTORIAL", Core.worldSelected);
    Assert.True(Core.instance.fadeScreen.gameObject.activeSelf);
  }

  [Fact]
  public void OnceThePowerupsUnitIsDonePaidWorldsChargeTheirOrbs()
  {
    Boot(("ControlsTutorialIndex", 2), ("PowerupsTutorialIndex", 2));
    Do("tap btnGilgamesh", "wait 0.5");
    Assert.Equal("N O T i C E / P A Y   2 0 0   O R B S   T O   P L A Y \n T H I S  M O D E", Popup);
    Do("tap btnYes", "wait 0.5");
    // 4500 - 200 = 4300 once the payment is confirmed.
    Assert.Equal(4300, PlayerPrefs.GetInt("pcash"));
    Assert.Equal("GILGAMESH", Core.worldSelected);
  }

  [Fact]
  public void APaidWorldConfirmedWhileAnUnownedShipIsViewedStartsNothingAndKeepsTheOrbs()
  {
    Boot(("ControlsTutorialIndex", 2), ("PowerupsTutorialIndex", 2));
    // While the payment popup is open, a swipe moves the carousel onto an unowned ship. Confirming
    // then starts nothing.
    Do("tap btnGilgamesh", "wait 0.5", "touch 1100 210", "drag 700 210 0.3", "release", "wait 0.5", "tap btnYes", "wait 1");
    Assert.Equal("KState", States);
    Assert.Equal(4500, PlayerPrefs.GetInt("pcash"));
    Assert.Equal("4500", Text("orbText"));
  }

  [Fact]
  public void TooFewOrbsRefuseAPaidWorld()
  {
    // With 300 orbs Lelantos is still refused, so its price is above 300.
    Boot(("ControlsTutorialIndex", 2), ("PowerupsTutorialIndex", 2), ("pcash", 300));
    Do("tap btnLelantos", "wait 0.5", "tap btnYes", "wait 1");
    Assert.Equal("E R R O R / N O T  E N O U G H  O R B S", Popup);
    Assert.Equal(300, PlayerPrefs.GetInt("pcash"));
    Assert.Equal("HAZOR", Core.worldSelected);
  }

  [Fact]
  public void TheRequestButtonThanksThePlayer()
  {
    Boot();
    Do("tap btnChryosAlpha", "wait 0.5");
    Assert.StartsWith("T H A N K   Y O U /", Popup);
    // The request is recorded as an analytics event as well as thanked.
    Assert.Contains("More Worlds Request", FlurryManager.loggedEvents);
  }
}
