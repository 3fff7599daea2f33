/*
 * Drives the shooter scene through scripted input commands and checks how the character and camera
 * respond. Keys move and turn, and holding fire switches turning to strafing. The camera settles
 * at the core's height and distance behind the player and looks at them, mouse aim sets the firing
 * direction, and held fire is capped by the fire rate. The touch-pad class starts the scene in
 * mobile mode and checks that both pads show, move, aim and fire, and go transparent once
 * released.
 */
using UnityEngine;
using Xunit;

/// <summary>Driving the character: keyboard and mouse, touch pads, the follow camera, firing.</summary>
public class DriveTests : Play
{
  [Fact]
  public void KeysMoveAndTurnWhileNotFiringAndStrafeWhileFiring()
  {
    Do("key Vertical 1", "wait 0.5");
    // Half a second of forward input must cover 3.5 to 4.5 units along z.
    Assert.InRange(player.position.z, 3.5f, 4.5f);
    Assert.Equal(0, player.eulerAngles.y, 1);

    Do("key Horizontal 1", "wait 0.5");
    Assert.InRange(player.eulerAngles.y, 30, 60);

    float heading = player.eulerAngles.y;
    Vector3 before = player.position, right = player.right;
    // Horizontal stays at 1, so with fire held the heading must not change while the body slides
    // along the right vector saved before.
    Do("key Vertical 0", "button mouse0 down", "wait 0.5");
    Assert.Equal(heading, player.eulerAngles.y, 1);
    Assert.InRange(Vector3.Dot(player.position - before, right), 3.5f, 4.5f);
  }

  [Fact]
  public void CameraFollowsAtItsHeightAndDistance()
  {
    // The two extra seconds after stopping let the camera settle before its pose is measured.
    Do("key Vertical 1", "key Horizontal 1", "wait 1", "key Vertical 0", "key Horizontal 0", "wait 2");
    // The local point (0, height, -distance) lies above and behind the player, and the second
    // check projects the camera's forward by its distance to the player, which lands on the player
    // only if the camera looks straight at them.
    Near(player.TransformPoint(0, core.height, -core.distance), core.CameraObj.position, 0.1f);
    Near(player.position, core.CameraObj.position + core.CameraObj.forward * (player.position - core.CameraObj.position).magnitude, 0.1f);
  }

  [Fact]
  public void MouseAimsAndHeldButtonFiresNoFasterThanFireRate()
  {
    // Aiming turns the geometry child so that it faces the player's right.
    Do("mouse 1000 360", "wait 0.1");
    Near(player.right, geometry.forward, 0.01f);
    Assert.Equal(0, bullets);

    Do("button mouse0 down", "wait 3");
    var player_ = player.GetComponent<PlayerScript>();
    // Three seconds at one shot per fireRate seconds gives the upper bound, e.g. a fireRate of 0.5
    // allows at most 6 bullets.
    Assert.InRange(bullets, 4, (int)(3 / player_.fireRate));
    foreach (var b in Object.FindObjectsOfType<BulletScript>())
      Near(player.right * player_.bulletSpeed, b.GetComponent<Rigidbody>().velocity, 0.01f);

    Do("button mouse0 up", "wait 1");
    int fired = bullets;
    Do("wait 1");
    // The bullet count must stay unchanged over the following second.
    Assert.Equal(fired, bullets);
  }
}

/// <summary>The mobile build: the left half of the screen is the move pad, any other touch the look pad.</summary>
public class TouchPadTests : Play
{
  /// <summary>
  /// Passing true clears OtherThanMobile before the first frame, so the scene starts with touch
  /// pads.
  /// </summary>
  public TouchPadTests() : base(true) { }

  [Fact]
  public void PadsMoveAimFireAndHideWhenReleased()
  {
    Do("touch 200 200");
    Assert.True(core.MovePadGUI.color.a > 0);
    Assert.Equal(0, core.LookPadGUI.color.a);

    Do("drag 200 300 0.5");
    Assert.InRange(player.position.z, 2.5f, 4.5f);

    // The second finger lands on the right half, so it drives the look pad and drags to aim right.
    Do("touch 900 300 1", "drag 1000 300 0.2 1");
    Assert.True(core.LookPadGUI.color.a > 0);
    Near(player.right, geometry.forward, 0.01f);
    Do("wait 1");
    Assert.True(bullets > 0);

    Do("release", "release 1", "wait 1");
    int fired = bullets;
    Vector3 at = player.position;
    Do("wait 1");
    Assert.Equal(0, core.MovePadGUI.color.a);
    Assert.Equal(0, core.LookPadGUI.color.a);
    Assert.Equal(fired, bullets);
    Near(at, player.position, 0.01f);

    // The move pad held to the side turns the character on the spot, facing where it heads.
    Do("touch 200 200", "drag 300 200 0.5");
    Assert.True(Vector3.Angle(Vector3.forward, player.forward) > 30);
    Assert.True(Vector3.Angle(player.forward, geometry.forward) < 5);
  }

  [Fact]
  public void FirstTapOfTheLookPadFiresStraightAhead()
  {
    Do("touch 900 300 1", "wait 0.6");
    var bullet = UnityEngine.Object.FindObjectOfType<BulletScript>();
    // After 0.6 s the bullet must lie within 0.5 units of (0, 1, 4).
    Near(new Vector3(0, 1, 4), bullet.transform.position, 0.5f);
  }
}
