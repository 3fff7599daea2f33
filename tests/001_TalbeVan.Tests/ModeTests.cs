/*
 * Covers the modes beyond the arcade: Invasion on Terranova, Unlimited on Gilgamesh, and the
 * tutorial world that every world opens until both tutorial indexes reach 2. Like the mission
 * tests, each test launches or boots through Play and drives the pads with Target, Local and
 * AimAt. Loops run with pass caps until the game leaves InGameState or a watched value changes.
 * Resume and KeepFiring clear the tutorial's freezes and pad resets, so the tutorial loops can
 * keep steering.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Invasion, Unlimited and the tutorial world.</summary>
public class ModeTests : Play
{
  static Player player => Player.instance;

  [Fact]
  public void InvasionTurretsDrainThePlanetAndItsDeathIsAFailureWithTheWorldExploding()
  {
    Launch("btnTerranova");
    Assert.Equal("P L A N E T", Text("modeText"));
    Assert.Equal("KANDOR", Core.worldSelected);
    Do("wait 10");
    // Some active enemies are more than 20 units from the player: Invasion spawns away from the
    // ship.
    Assert.True(Object.FindObjectsOfType<BasicEnemy>().Any(e => e.isActive && (e.transform.position - player.transform.position).magnitude > 20));
    // Waits up to 60 s in half-second steps until the planet's life first drops below 100.
    for (int i = 0; i < 120 && Text("InvasionWorldLife") == "100"; i++) Do("wait 0.5");
    int life = int.Parse(Text("InvasionWorldLife"));
    Assert.InRange(life, 1, 99);
    Assert.Contains(Object.FindObjectsOfType<BasicEnemy>(), e => e.name == "TURRET" && e.isActive);
    Do("wait 3");
    Assert.True(int.Parse(Text("InvasionWorldLife")) < life);
    life = int.Parse(Text("InvasionWorldLife"));
    // Ten seconds of pause leave the planet's life unchanged.
    Do("tap btnPause", "wait 10");
    Assert.Equal(life, int.Parse(Text("InvasionWorldLife")));
    Do("tap btnResume", "wait 0.5");
    // Up to 150 s more of waiting, with no steering, until the planet's death ends the mission.
    for (int i = 0; i < 300 && States == "InGameState"; i++) Do("wait 0.5");
    Assert.Equal("MissionCompleteState", States);
    Assert.False(Core.instance.isSuccess);
    Assert.Equal("MiSSiON FAiLED", Text("title"));
    Assert.NotNull(Find("ExplodePlanet_03"));
  }

  [Fact]
  public void InvasionSurvivedToItsLastSpawnIsASuccess()
  {
    Launch("btnTerranova");
    player.godMode = true;
    Do("touch 1000 200 1");
    for (int i = 0; i < 2000 && States == "InGameState"; i++)
      AimAt(e => e.name == "TURRET" ? 0 : 1);
    Assert.Equal("MissionCompleteState", States);
    Assert.True(Core.instance.isSuccess);
    Assert.True(ScoreManager.instance.killCounter >= 100);
  }

  [Fact]
  public void UnlimitedWavesFollowOneAnotherGetTougherAndEndOnlyByDeath()
  {
    Boot(("ControlsTutorialIndex", 2), ("PowerupsTutorialIndex", 2));
    // The tutorial is marked done, so Gilgamesh asks for 200 orbs, and the wait lets the mission
    // start.
    Do("tap btnGilgamesh", "wait 0.5", "tap btnYes", "wait 3");
    Assert.Equal("GILGAMESH", Core.worldSelected);
    Assert.Equal(4300, PlayerPrefs.GetInt("pcash"));
    Assert.Equal("I N F I N I T E", Text("modeText"));
    player.godMode = true;
    Do("touch 1000 200 1");
    // Runs until the enemy HP multiplier passes 1, which marks a tougher wave, capped at 1200
    // passes.
    for (int i = 0; i < 1200 && BasicEnemy.ENEMY_HP_multiplier <= 1; i++)
      AimAt(e => 0);
    Assert.True(BasicEnemy.ENEMY_HP_multiplier > 1);
    Assert.Equal("InGameState", States);
    Assert.True(ScoreManager.instance.killCounter > 10);

    // A pooled enemy comes back as tough and as fast as it first came, however often it is reused.
    var homing = PoolMan.Spawn("HOMING", player.transform.position + player.transform.forward * 30).GetComponent<BasicEnemy>();
    int hp = homing.maxHp;
    float speed = homing.maxSpeed;
    homing.Death();
    // The same pooled instance comes back, so its stats must not have grown.
    Assert.Same(homing, PoolMan.Spawn("HOMING", player.transform.position + player.transform.forward * 30).GetComponent<BasicEnemy>());
    Assert.Equal(hp, homing.maxHp);
    Assert.Equal(speed, homing.maxSpeed);

    // Damage is turned back on and the rotation finger lifted, so the ship can now die.
    player.godMode = false;
    Do("release 1");
    for (int i = 0; i < 1200 && States == "InGameState"; i++)
    {
      player.currentDurability = 1;
      // Local turns a null target into straight ahead, so a pass with no enemy just flies forward.
      Vector3 local = Local(Target(e => 0));
      Vector2 to = new Vector2(local.x, local.z).normalized * 90;
      Do("touch 200 200", $"drag {200 + to.x} {200 + to.y} 0.5");
    }
    Assert.Equal("MissionCompleteState", States);
    Assert.Equal("MiSSiON FAiLED", Text("title"));
    Assert.Equal(0, player.life.currentLife);
  }

  /// <summary>Touches the tutorial's overlay when it holds the game frozen.</summary>
  static void Resume()
  {
    // The overlay exists only while the tutorial holds the game frozen; a touch in the middle of
    // the screen frees it.
    if (Find("btnTutorialBackgroundOverlay") != null)
      Do("touch 640 360", "release");
  }

  /// <summary>The tutorial resets the pads between its steps: the finger on the rotation pad is
  /// put down again when the pad has let it go.</summary>
  static void KeepFiring()
  {
    // isPressedrp is false once the tutorial has let the pad go, so finger 1 is lifted and put
    // down again.
    if (!player.m_rotationPad.isPressedrp)
      Do("release 1", "touch 1000 200 1");
  }

  [Fact]
  public void TheFirstWorldIsTheTutorialWhoseUnitsCountControlsAndPowerupsThenOpenTheWorlds()
  {
    Boot();
    Do("tap btnThermophylae", "wait 3.5");
    Assert.Equal("HAZOR TUTORIAL", Core.worldSelected);
    Assert.Equal("T U T O R I A L", Text("modeText"));
    Assert.Equal("CONTROLS", Text("txtTutorialUnit"));
    Assert.Equal("DRAG THE LEFT PAD TO MOVE", Find("btnMovementPad").transform.Find("text").GetComponent<UnityEngine.UI.Text>().text);
    // The tutorial opens frozen: timeScale is 0 and Time.time stands still until the pad is
    // touched.
    Assert.Equal(0, Time.timeScale);
    float t = Time.time;
    Do("wait 1");
    Assert.Equal(t, Time.time);

    Do("touch 200 200");
    Assert.Equal(1, Time.timeScale);
    Assert.Equal("STATUS: ONGOING", Text("txtTutorialUnitStatus"));
    // Four seconds of dragging the movement pad completes the first controls step.
    Do("drag 200 300 4", "release");
    Assert.Equal(1, PlayerPrefs.GetInt("ControlsTutorialIndex"));
    // Four seconds of dragging the rotation pad completes the controls unit and moves on to
    // POWERUPS.
    Do("touch 1000 200 1", "drag 1080 200 4 1", "release 1", "wait 2");
    Assert.Equal(2, PlayerPrefs.GetInt("ControlsTutorialIndex"));
    Assert.Equal("POWERUPS", Text("txtTutorialUnit"));

    Resume();
    // Six seconds of charge, then a fast upward swipe to boost, complete the first powerups step.
    Do("wait 6", "touch 1000 200 1", "drag 1000 300 0.01 1", "release 1", "wait 2");
    Assert.Equal(1, PlayerPrefs.GetInt("PowerupsTutorialIndex"));
    Resume();
    // A double tap drops a bomb, which completes the powerups unit and opens the finished popup.
    Do("wait 1", "touch 1000 200 1", "release 1", "touch 1000 200 1", "release 1", "wait 7");
    Assert.Equal(2, PlayerPrefs.GetInt("PowerupsTutorialIndex"));
    Assert.Equal("TUTORiAL FiNiSHED / S A V I N G   T H E   W O R L D   W I L L   B E   A\nP I E C E   O F   C A K E   F O R   Y O U", Popup);

    Do("tap btnOk", "wait 3");
    Assert.Equal("KState", States);
    // With the tutorial done, the same button now opens HAZOR itself.
    Do("tap btnThermophylae", "wait 1");
    Assert.Equal("HAZOR", Core.worldSelected);
  }

  [Fact]
  public void KillingTheTutorialsBossEndsItAsASuccess()
  {
    Boot();
    Do("tap btnThermophylae", "wait 3.5");
    Do("touch 1000 200 1");
    for (int i = 0; i < 1200 && States == "InGameState"; i++)
    {
      Resume();
      KeepFiring();
      AimAt(e => e.isBoss ? 0 : 1);
    }
    Assert.Equal("MissionCompleteState", States);
    Assert.True(Core.instance.isSuccess);
    Assert.Equal("MiSSiON COMPLETE", Text("title"));
    // Killing the boss ends the mission without completing the powerups unit, whose index is still
    // 0.
    Assert.Equal(0, PlayerPrefs.GetInt("PowerupsTutorialIndex"));
  }
}
