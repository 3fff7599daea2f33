/*
 * Plays whole missions from a world button to the results screen. Each test launches through
 * Play.Launch, with the fixed seed set in Boot. A test either pokes the player or the pool
 * directly, or steers with AimAt and Ram, which turn the chosen enemy's direction into pad drags.
 * Loops run with a pass cap and stop once the watched state or counter changes, and the asserts
 * after them check that it did. Fingers are numbered in the commands: a trailing 1 is the rotation
 * pad's finger, held down between passes so the guns keep firing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A mission from the hangar to its results: start, flight, weapons, enemies, pickups,
/// pause, the two modes and the results.</summary>
public class MissionTests : Play
{
  /// <summary>
  /// Read on each use, so it always points at the player of the current launch.
  /// </summary>
  static Player player => Player.instance;

  [Fact]
  public void TheMissionStartsWithWorldShipWeaponHudAndCountdown()
  {
    // Owning the Buster and saving last_ship 1 makes the Buster the ship that spawns.
    Launch("btnThermophylae", ("Buster_owned", 1), ("last_ship", 1));
    Assert.Equal("InGameState", States);
    Assert.Equal("HAZOR", Core.worldSelected);
    Assert.NotNull(Find("HAZOR"));
    // The ship starts 53 units from the origin, to the nearest unit. The movement test shows this
    // distance holds while flying.
    Assert.Equal(53, player.transform.position.magnitude, 0);
    Assert.NotNull(player.m_model.Find("BusterModel"));
    Assert.Equal(1, player.m_model.childCount);
    Assert.Equal("Blaster", player.m_weaponSystem.name);
    Assert.Equal("L  I  F  E", Text("modeText"));
    Assert.Equal("3", Text("counter"));
    Assert.NotNull(Find("btnMovementPad"));
    Assert.NotNull(Find("btnRotationPad"));
    // gamePlayed counts launches, so the first one saves 1.
    Assert.Equal(1, PlayerPrefs.GetInt("gamePlayed"));
    Do("wait 3");
    Assert.Equal("", Text("counter"));

    // The Buster flies at its own speed of 10, not at the 30 the Player prefab starts with.
    Vector3 start = player.transform.position;
    Do("touch 200 200", "drag 200 320 1", "wait 1");
    // About two seconds of travel gives roughly 20 units at speed 10, against about 60 at 30; the
    // range 15..40 separates the two.
    Assert.InRange((player.transform.position - start).magnitude, 15, 40);
  }

  [Fact]
  public void TheMovementPadFliesThePlayerAroundThePlanetOnItsSurface()
  {
    Launch("btnThermophylae");
    Vector3 start = player.transform.position;
    Do("touch 200 200");
    // The movement pad is created where the finger first touches, not at a fixed place.
    Assert.Equal(new Vector2(200, 200), ((RectTransform)Find("btnMovementPad").transform).anchoredPosition);
    Do("drag 200 320 1", "wait 1");
    Assert.True((player.transform.position - start).magnitude > 20);
    // The distance from the origin is unchanged after more than 20 units of travel: the ship moves
    // over a sphere's surface.
    Assert.Equal(53, player.transform.position.magnitude, 0);
    Do("release", "wait 0.1");
    Assert.Null(Find("btnMovementPad"));
  }

  [Fact]
  public void PauseFreezesResumeGoesOnAndAbortGoesBackToTheHangarLosingTheRunsOrbs()
  {
    Launch("btnThermophylae", ("Buster_owned", 1), ("last_ship", 1));
    player.GetComponent<PlayerLife>().currentLife = 3;
    Do("tap btnPause", "wait 0.5");
    Assert.Equal("InGameState > PauseState", States);
    // With timeScale 0, Time.time does not advance during the one-second wait.
    Assert.Equal(0, Time.timeScale);
    float t = Time.time;
    Do("wait 1");
    Assert.Equal(t, Time.time);

    Do("tap btnResume", "wait 0.5");
    Assert.Equal("InGameState", States);
    Assert.Equal(1, Time.timeScale);
    Assert.True(player.canMove);

    // Adds 50 orbs to the run. The abort below must drop them, so pcash stays 4500.
    PlayerData.instance.tempCash += 50;
    Do("tap btnPause", "wait 0.5", "tap btnAbort", "wait 0.1");
    Assert.Contains("bgText: LOADING", Shown());
    Do("wait 2.9");
    Assert.Equal("KState", States);
    // The chosen ship is still saved as last_ship after an abort.
    Assert.Equal(1, PlayerPrefs.GetInt("last_ship"));
    Assert.Equal(4500, PlayerPrefs.GetInt("pcash"));
  }

  [Fact]
  public void ArcadeWavesBringEveryEnemyKindAndClearingThemIsASuccess()
  {
    Launch("btnThermophylae");
    // With godMode set, the loop can only end by clearing the waves, not by death.
    player.godMode = true;
    var kinds = new System.Collections.Generic.HashSet<string>();
    var moved = new System.Collections.Generic.HashSet<string>();
    var startAt = new System.Collections.Generic.Dictionary<BasicEnemy, Vector3>();
    bool enemyShot = false, dropped = false;
    Do("touch 1000 200 1");
    float bombedAt = 0;
    for (int i = 0; i < 800 && States == "InGameState"; i++)
    {
      // A crowd gets a bomb: a double tap on the rotation pad.
      if (Object.FindObjectsOfType<BasicEnemy>().Count(e => e.isActive) >= 12 && player.bombs > 0 && Time.time > bombedAt + 3)
      {
        // Lifting and putting down finger 1 twice is a double tap, which drops a bomb. It ends
        // with the finger down again so firing continues. bombedAt keeps bombs at least 3 s apart.
        Do("release 1", "touch 1000 200 1", "release 1", "touch 1000 200 1");
        bombedAt = Time.time;
      }
      // A spinner left alone circles the ship out of the guns' reach, so it is rammed.
      var active = Object.FindObjectsOfType<BasicEnemy>().Where(e => e.isActive).ToList();
      if (active.Count == 1 && active[0].name == "SPINNER")
        Ram();
      else
        AimAt(e => e.isBoss ? 0 : 1);
      foreach (var e in Object.FindObjectsOfType<BasicEnemy>())
      {
        kinds.Add(e.name);
        // Each instance's first seen position is kept. A later distance above 1 unit marks its
        // kind as one that moves.
        if (!startAt.ContainsKey(e)) startAt[e] = e.transform.position;
        else if ((startAt[e] - e.transform.position).magnitude > 1) moved.Add(e.name);
      }
      enemyShot |= Find("SHOOTINGBULLET") != null;
      dropped |= Find("Points") != null;
    }
    Assert.Equal("MissionCompleteState", States);
    Assert.True(Core.instance.isSuccess);
    Assert.Equal("MiSSiON COMPLETE", Text("title"));
    // Every listed kind must have been seen; kinds may hold more names.
    Assert.Subset(kinds, new System.Collections.Generic.HashSet<string> { "TURRET", "RUNNER", "HOMING", "SHOOTING", "SPLITTER", "MINISPLITTER", "ZIGZAG", "SPINNER", "WALLUNIT", "GHOST" });
    Assert.Subset(moved, new System.Collections.Generic.HashSet<string> { "RUNNER", "HOMING", "ZIGZAG", "MINISPLITTER", "GHOST" });
    Assert.DoesNotContain("TURRET", moved);
    Assert.True(enemyShot);
    Assert.True(dropped);
    Assert.True(ScoreManager.instance.killCounter > 20);
    Assert.True(ScoreManager.instance.highestCombo > 1);
  }

  /// <summary>Flies the player into the nearest enemy with the movement pad.</summary>
  static void Ram()
  {
    // A constant priority leaves distance alone to pick the nearest active enemy.
    var target = Target(e => 0);
    if (target == null) { Do("release", "wait 0.5"); return; }
    Vector3 local = Local(target);
    // The target's direction in the player's own frame, flattened to x and z, becomes a drag 90
    // pixels from the pad's centre at (200, 200).
    Vector2 to = new Vector2(local.x, local.z).normalized * 90;
    Do("touch 200 200", $"drag {200 + to.x} {200 + to.y} 0.5");
  }

  [Fact]
  public void HitsCostDurabilityAndLivesTheShipRespawnsAndTheLastLifeEndsInAFailure()
  {
    Launch("btnThermophylae", ("Breaker_owned", 1), ("last_ship", 3));
    var life = player.GetComponent<PlayerLife>();
    // The Breaker, saved as last_ship 3, starts with 8 durability.
    Assert.Equal(8, player.currentDurability);
    for (int i = 0; i < 120 && player.currentDurability == 8; i++) Ram();
    Assert.Equal(3, life.currentLife);
    // The first collision kills the rammed enemy and costs durability, not a life.
    Assert.Equal(1, ScoreManager.instance.killCounter);

    // At 1 durability the next hit takes a life, 3 to 2.
    player.currentDurability = 1;
    for (int i = 0; i < 120 && life.currentLife == 3; i++) Ram();
    Assert.Equal(2, life.currentLife);
    Assert.True(Find("life3").GetComponent<Animator>().GetBool("isHidden"));
    Assert.False(player.canMove);
    Do("release", "wait 5.5");
    Assert.True(player.canMove);
    // About 5.5 s after losing a life, the ship can move again with durability back at 8.
    Assert.Equal(8, player.currentDurability);

    for (int i = 0; i < 400 && States == "InGameState"; i++)
    {
      // Durability is forced to 1 before each ram, so every hit costs a life until none is left.
      player.currentDurability = 1;
      Ram();
    }
    Assert.Equal("MissionCompleteState", States);
    Assert.False(Core.instance.isSuccess);
    Assert.Equal(0, life.currentLife);
    Assert.Equal("MiSSiON FAiLED", Text("title"));
    Assert.NotNull(Find("ExplodePlanet_03"));
    Do("wait 1");
    // A second after the explosion starts, the world object is gone.
    Assert.Null(Find("HAZOR"));
  }

  [Fact]
  public void BoostAndBombWorkAndPickupsRestoreLivesBombsAndOrbs()
  {
    Launch("btnThermophylae");
    player.godMode = true;
    // Six seconds in, a fast upward swipe on finger 1 boosts.
    Do("wait 6", "touch 1000 200 1", "drag 1000 300 0.01 1");
    Assert.True(player.isBoosting);
    Do("release 1", "wait 1");
    Assert.False(player.isBoosting);
    Assert.InRange(Find("boostImg").GetComponent<Image>().fillAmount, 0.1f, 0.99f);
    Do("wait 5");
    // Five seconds after boosting, the gauge is back to full within 0.01.
    Assert.Equal(1, Find("boostImg").GetComponent<Image>().fillAmount, 0.01f);

    int enemies = Object.FindObjectsOfType<BasicEnemy>().Count(e => e.isActive);
    Assert.True(enemies > 0);
    Do("touch 1000 200 1", "release 1", "touch 1000 200 1", "release 1", "wait 1");
    // The double tap uses one bomb, 3 to 2, and hides the third bomb icon.
    Assert.Equal(2, player.bombs);
    Assert.True(Find("bomb3").GetComponent<Animator>().GetBool("isHidden"));
    // GHOST is left out of the count; every other active enemy is gone after the bomb.
    Assert.Equal(0, Object.FindObjectsOfType<BasicEnemy>().Count(e => e.isActive && e.name != "GHOST"));
    Assert.Equal(1, ScoreManager.instance.bombCounter);

    // A pickup pays once, however the ship flies over it.
    player.bombs = 1;
    // The pickup is placed 5 ahead and 3 to the right, on the path of the drag that follows, so
    // the ship passes over it.
    PoolMan.Spawn("Bomb", player.transform.position + player.transform.forward * 5 + player.transform.right * 3);
    Do("touch 200 200", "drag 260 300 0.1", "wait 1.5", "release");
    Assert.Equal(2, player.bombs);
    player.life.currentLife = 2;
    PoolMan.Spawn("Life", player.transform.position);
    Do("wait 0.2");
    Assert.Equal(3, player.life.currentLife);
    int cash = PlayerData.instance.tempCash;
    PoolMan.Spawn("Points", player.transform.position);
    Do("wait 0.5");
    Assert.True(PlayerData.instance.tempCash > cash);
    // orbsText shows the orbs gained since the count was taken.
    Assert.Equal((PlayerData.instance.tempCash - cash).ToString(), Text("orbsText"));
  }

  [Theory]
  [InlineData("Blaster", "BlasterBullet")]
  [InlineData("Sniper", "SniperBullet")]
  [InlineData("Tracer", "HomingBullet")]
  [InlineData("Mine", "PinBullet")]
  public void EachWeaponsBulletsHitEnemiesAndKillsScoreAndRaiseTheMultiplier(string weapon, string bullet)
  {
    // The weapon's place in this list is its last_weapon value: Blaster 0, Sniper 1, Tracer 2,
    // Mine 3.
    int index = new[] { "Blaster", "Sniper", "Tracer", "Mine" }.ToList().IndexOf(weapon);
    Launch("btnThermophylae", (weapon + "_level", 0), ("last_weapon", index));
    player.godMode = true;
    Assert.Equal(weapon, player.m_weaponSystem.name);
    bool fired = false, hurt = false;
    float raised = 0;
    Do("touch 1000 200 1");
    for (int i = 0; i < 600 && ScoreManager.instance.killCounter < 5; i++)
    {
      // Hurt: an enemy hit but alive, or one killed away from the player (not rammed).
      int kills = ScoreManager.instance.killCounter;
      // A kill counts as weapon damage only when no enemy was within 8 units, since a nearby kill
      // may have been a ram.
      bool near = Object.FindObjectsOfType<BasicEnemy>().Any(e => (e.transform.position - player.transform.position).magnitude < 8);
      AimAt(e => e.isBoss ? 0 : 1);
      fired |= Find(bullet) != null;
      hurt |= Object.FindObjectsOfType<BasicEnemy>().Any(e => e.isActive && e.m_currentHp < e.maxHp)
        || (!near && ScoreManager.instance.killCounter > kills);
      // The highest multiplier fill seen is kept, because the fill can drop again between kills.
      raised = Mathf.Max(raised, ScoreManager.instance.multiplierIm.fillAmount);
    }
    Assert.True(fired);
    Assert.True(hurt);
    Assert.True(ScoreManager.instance.killCounter >= 5);
    Assert.True(ScoreManager.instance.baseScore > 0);
    Assert.Equal(ScoreManager.instance.baseScore.ToString(), ScoreManager.instance.scoreText.text);
    Assert.True(raised > 0);
  }

  [Fact]
  public void AMineWhoseTargetIsKilledElsewhereStopsAndSparesTheEnemiesThatPassIt()
  {
    Launch("btnThermophylae", ("Mine_level", 0), ("last_weapon", 3));
    player.godMode = true;
    var passer = PoolMan.Spawn("TURRET", player.transform.position - player.transform.forward * 30).GetComponent<BasicEnemy>();
    // One short press of finger 1 fires a single mine.
    Do("wait 3", "touch 1000 200 1", "wait 0.05", "release 1");
    var mine = Object.FindObjectOfType<PinBullet>();
    var target = PoolMan.Spawn("TURRET", mine.transform.position + mine.transform.forward * 14).GetComponent<BasicEnemy>();
    // Steps about one 60 fps frame at a time, up to 200 times, until the mine locks onto a target.
    for (int i = 0; i < 200 && mine.m_target == null; i++) Do("wait 0.0167");
    Assert.Same(target, mine.m_target);
    target.Death();
    Do("wait 0.1");
    // The passer is put right on the stopped mine; it must stay active, at full health and with no
    // explosion.
    passer.transform.position = mine.transform.position;
    Do("wait 0.1");
    Assert.True(passer.isActive);
    Assert.Equal(passer.maxHp, passer.m_currentHp);
    Assert.Null(Find("PinExplosion"));
  }

  [Fact]
  public void TheSpinnerTurnsTowardTheShipAndTheBossIsBackToFullSpeedAfterItsLastMinionWave()
  {
    Launch("btnThermophylae");
    player.godMode = true;
    // Spawned 25 units to the player's right, facing the way the player does, so any turn toward
    // the ship is its own.
    var spinner = PoolMan.Spawn("SPINNER", player.transform.position + player.transform.right * 25, player.transform.rotation).GetComponent<BasicEnemy>();
    Do("wait 3.5");
    Assert.True(Vector3.Angle(spinner.transform.forward, player.transform.position - spinner.transform.position) < 45);

    // The boss slows while it sends each of its ten minion waves, far from the ship.
    var boss = PoolMan.Spawn("GHOST", -player.transform.position).GetComponent<BasicEnemy>();
    // Spawned at -position, the same distance from the origin on the opposite side. After 150 s it
    // is unhurt and its speed range is back to a single value.
    Do("wait 150");
    Assert.Equal(boss.maxHp, boss.m_currentHp);
    Assert.Equal(boss.maxSpeed, boss.minSpeed);
  }

  [Fact]
  public void TimeTrialCountsDownToASuccessWhoseOrbsAndHighScoreAreKeptThenHomeOffersAnAd()
  {
    Launch("btnNovusOrdo");
    Assert.Equal("T  I  M  E", Text("modeText"));
    string before = Text("timerText");
    Do("wait 1");
    Assert.NotEqual(before, Text("timerText"));
    // One second in, the timer reads zero minutes and a number of seconds in the fifties.
    Assert.StartsWith("0 : 5", Text("timerText"));

    Do("touch 1000 200 1");
    for (int i = 0; i < 400 && States == "InGameState"; i++)
      AimAt(e => e.isBoss ? 0 : 1);
    Assert.Equal("MissionCompleteState", States);
    Assert.True(Core.instance.isSuccess);
    // Both fingers are lifted and the results screen gets 5 s to fill in.
    Do("release 1", "release", "wait 5");
    var score = ScoreManager.instance;
    int total = score.CalculateTotalScore();
    Assert.True(score.killCounter > 0 && total > 0);
    Assert.Equal("MiSSiON COMPLETE", Text("title"));
    Assert.Equal(score.baseScore.ToString(), Text("enemyVal"));
    Assert.Equal(total.ToString(), Text("totalScore"));
    // The Novus Ordo run keeps its high score under the MORDOR key.
    Assert.Equal(total, PlayerPrefs.GetInt("MORDOR_highscore"));
    Assert.Equal(total.ToString(), Text("highscore"));
    // On success, the run's collected orbs are added to the starting 4500.
    Assert.Equal(4500 + score.orbsCollected, PlayerPrefs.GetInt("pcash"));

    Do("tap btn_home", "wait 3");
    Assert.Equal("KState", States);
    Assert.Equal((4500 + score.orbsCollected).ToString(), Text("orbText"));
    Assert.Equal("N O T i C E / W A T C H   A D S   T O   G A I N   5 0 0   O R B S", Popup);
    Do("tap btnYes", "wait 1");
    Assert.Null(Popup);
    // Accepting the ad offer closes the popup, and the balance is unchanged in this run.
    Assert.Equal(4500 + score.orbsCollected, PlayerPrefs.GetInt("pcash"));
  }
}
