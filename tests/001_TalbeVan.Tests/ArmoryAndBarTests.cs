/*
 * Each fact starts the game through the Play harness with Boot, optionally giving PlayerPrefs
 * values. It drives the game with Do steps such as taps on named objects, waits and touch drags.
 * It then checks state names, label texts, saved prefs and popup text.
 */
using UnityEngine;
using Xunit;

/// <summary>The armory, and the navigation bar: sound, the in-app purchase and the credits.</summary>
public class ArmoryAndBarTests : Play
{
  [Fact]
  public void ArmoryBuysAndUpgradesAWeaponToMaxThenReturnsToAHangarThatBrowses()
  {
    Boot(("pcash", 20000));
    Do("tap btnWeapon_00", "wait 1");
    Assert.Equal("KState > UpgradeState", States);
    Assert.Equal("Blaster", Text("name_val"));

    Do("tap sniper_btn", "wait 1");
    Assert.Equal("Not Owned", Text("level_val"));
    Assert.Equal("B U Y", Text("buyText"));
    Assert.Equal("550", Text("price_val"));

    Do("tap weapon_buy_btn", "wait 1");
    // Buying sets the level to 0, and never-bought stays -1 as the Mine check shows. 20000 - 550
    // leaves 19450.
    Assert.Equal(0, PlayerPrefs.GetInt("Sniper_level"));
    Assert.Equal(19450, PlayerPrefs.GetInt("pcash"));
    Assert.Equal("19450", Text("orbText"));
    // Buying also equips the weapon and saves that choice.
    Assert.Equal(1, Core.instance.activeWeapon);
    Assert.Equal(1, PlayerPrefs.GetInt("last_weapon"));

    for (int level = 1; level <= 5; level++)
      Do("tap weapon_buy_btn", "wait 1");
    Assert.Equal(5, PlayerPrefs.GetInt("Sniper_level"));
    // The purchase at 550, then upgrades at 1000, 1450, 1900, 2350 and 3000, total 10250, leaving
    // 9750.
    Assert.Equal(20000 - 550 - 1000 - 1450 - 1900 - 2350 - 3000, PlayerPrefs.GetInt("pcash"));
    Assert.Equal("M A X", Text("level_val"));
    Assert.False(Interactable("weapon_buy_btn"));

    Do("tap Return", "wait 1");
    Assert.Equal("KState", States);
    Assert.Equal("S N I P E R", Text("wpnText"));
    // A 400-pixel swipe to the left across the hangar; the Buster object must then exist with its
    // name label set.
    Do("touch 640 210", "drag 240 210 0.3", "release", "wait 0.5");
    Assert.Equal("Buster", Find("Buster").transform.Find("shipNameText").GetComponent<UnityEngine.UI.Text>().text);
  }

  [Fact]
  public void TooFewOrbsLeaveTheBuyButtonOff()
  {
    Boot(("pcash", 100));
    Do("tap btnWeapon_00", "wait 1", "tap mine_btn", "wait 1");
    Assert.False(Interactable("weapon_buy_btn"));
    Do("tap weapon_buy_btn", "wait 1");
    // 100 orbs is below the price, so the level stays -1 and no orbs are taken.
    Assert.Equal(-1, PlayerPrefs.GetInt("Mine_level"));
    Assert.Equal(100, PlayerPrefs.GetInt("pcash"));
  }

  [Fact]
  public void SoundButtonSwitchesMusicAndEffectsAndItsIcon()
  {
    Boot();
    Do("tap btnSound");
    Assert.False(static_audiomanager.getInstance.isSFXOn());
    Assert.Equal(0, PlayerPrefs.GetInt("SFXStatus"));
    Assert.Equal(0, PlayerPrefs.GetInt("BGMStatus"));
    Assert.Equal("New UI/Navigation/sb_sound_off", Find("btnSound").GetComponent<UnityEngine.UI.Image>().sprite.name);
    Do("tap btnSound");
    Assert.True(static_audiomanager.getInstance.isSFXOn());
    Assert.Equal(1, PlayerPrefs.GetInt("BGMStatus"));
    Assert.Equal("New UI/Navigation/sb_sound", Find("btnSound").GetComponent<UnityEngine.UI.Image>().sprite.name);
  }

  [Fact]
  public void AnUnpaidOrbPurchaseEndsInTransactionFailed()
  {
    Boot();
    // Asked again while the first offer still shrinks away, the offer stays open.
    Do("tap btnGem", "wait 0.5", "tap btnNo", "tap btnGem", "wait 0.5");
    Assert.StartsWith("i N  A P P  / B U Y  1 0 0 0 0   O R B S", Popup);
    Do("tap btnYes", "wait 2");
    Assert.Equal("E R R O R / T R A N S A C T I O N   F A I L E D", Popup);
    // A failed purchase leaves the 4500 orbs that Boot gives without arguments, and ads stay on.
    Assert.Equal(4500, PlayerPrefs.GetInt("pcash"));
    Assert.Equal(0, PlayerPrefs.GetInt("REMOVEADS"));
    // Input must be live again once the popup flow has ended.
    Assert.True(Find("EventSystem").activeSelf);
  }

  [Fact]
  public void APaidOrbPurchaseGivesTenThousandOrbsAndRemovesAds()
  {
    Boot();
    JavaBridges.PurchasesSucceed = true;
    Do("tap btnGem", "wait 0.5", "tap btnYes", "wait 2");
    Assert.Equal("N O T i C E / T R A N S A C T I O N   S U C C E S S F U L", Popup);
    // 4500 plus the 10000 bought gives 14500, shown on the label as well as saved.
    Assert.Equal(14500, PlayerPrefs.GetInt("pcash"));
    Assert.Equal("14500", Text("orbText"));
    Assert.Equal(1, PlayerPrefs.GetInt("REMOVEADS"));
    Assert.True(Find("EventSystem").activeSelf);
  }

  [Fact]
  public void CreditsOpenScrollAndCloseOnBackAndByThemselves()
  {
    Boot();
    Do("tap btnCredit", "wait 1");
    Assert.Equal("KState > CreditsState", States);
    Assert.False(Interactable("btnCredit"));
    float y = Find("namePlane").transform.localPosition.y;
    Do("wait 1");
    // The credits scroll upward by more than 50 units in one second.
    Assert.True(Find("namePlane").transform.localPosition.y > y + 50);

    Do("tap btnBack", "wait 0.5");
    Assert.Equal("KState", States);
    Assert.True(Interactable("btnCredit"));

    // Left alone, the credits close within 26 seconds and re-enable their button.
    Do("tap btnCredit", "wait 26");
    Assert.Equal("KState", States);
    Assert.True(Interactable("btnCredit"));
  }
}
