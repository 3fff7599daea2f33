/*
 * Checks the scene objects that react to the character. The pillar switches to the core's
 * transparent shader and fades while it blocks the view, then returns to Diffuse. A second
 * occluder takes over the fade as the view swings onto it. Enemy1 chases to within its shoot
 * distance and stops while Enemy2 stays put and is removed once left far away, and held fire
 * lowers an enemy's life in steps of 10 until it is destroyed.
 */
using UnityEngine;
using Xunit;

/// <summary>The world around the character: occluders fade, enemies chase, bullets hurt them.</summary>
public class WorldTests : Play
{
  /// <summary>
  /// Looked up by name on each use, so it reflects the pillar's material at that moment.
  /// </summary>
  static Material pillar => GameObject.Find("Pillar").renderer.material;

  [Fact]
  public void OccluderFadesOutWhileBlockingTheViewAndBackInAfter()
  {
    Do("wait 0.6");
    Assert.True(pillar.color.a <= 0.2f);
    Assert.Equal(core.TransparentShader, pillar.shader);

    Do("key Vertical 1", "wait 1", "key Vertical 0", "wait 1");
    Assert.Equal(1, pillar.color.a);
    Assert.Equal("Diffuse", pillar.shader.name);
  }

  [Fact]
  public void TheViewMovingStraightFromTheFadedPillarOntoAWallGivesThePillarBackThenFadesTheWall()
  {
    // A copy of the pillar, stretched into a wall and given its own Diffuse material so its fade
    // can be checked separately.
    var wall = Object.Instantiate(GameObject.Find("Pillar"));
    wall.transform.position = new Vector3(5.75f, 2.5f, -4);
    wall.transform.localScale = new Vector3(6.67f, 1, 1);
    wall.renderer.material = new Material(Shader.Find("Diffuse"));
    Do("wait 0.6", "button mouse0 down", "key Horizontal 1", "wait 1");
    Assert.Equal(1, pillar.color.a);
    Assert.Equal("Diffuse", pillar.shader.name);
    Assert.True(wall.renderer.material.color.a <= 0.2f);
    Assert.Equal(core.TransparentShader, wall.renderer.material.shader);
  }

  [Fact]
  public void EnemyThatSeesThePlayerChasesAndStopsWithinShootDistanceOtherIdles()
  {
    var chaser = GameObject.Find("Enemy1").GetComponent<IA>();
    Vector3 idle = GameObject.Find("Enemy2").transform.position;
    Do("wait 3");
    Vector3 at = chaser.transform.position;
    Assert.True((at - player.position).magnitude < chaser.ShootDistance + 0.5f);
    Do("wait 1");
    Near(at, chaser.transform.position, 0.01f);
    Near(idle, GameObject.Find("Enemy2").transform.position, 0.01f);
  }

  [Fact]
  public void EnemyLeftFartherThanItsAutodestructDistanceIsRemoved()
  {
    var far = GameObject.Find("Enemy2").GetComponent<IA>();
    Do("key Vertical 1", "wait 0.3");
    // Unity's object-to-bool conversion turns false once the enemy is destroyed.
    Assert.True(far);
    Do("wait 0.5");
    Assert.False(far);
  }

  [Fact]
  public void TenBulletHitsDestroyAnEnemyOfLife100()
  {
    var enemy = GameObject.Find("Enemy1").GetComponent<IA>();
    Do("mouse 640 700", "button mouse0 down");
    int lastLife = enemy.live, hits = 0;
    // The 20-second limit ends the loop even if the enemy never dies, so the test fails rather
    // than hangs.
    while (enemy && Time.time < 20)
    {
      Do("wait 0.05");
      if (enemy && enemy.live != lastLife)
      {
        Assert.Equal(lastLife - 10, enemy.live);
        lastLife = enemy.live;
        hits++;
      }
    }
    Assert.False(enemy);
    // Life 100 falls by 10 per hit, but the tenth hit destroys the enemy and the check at 206
    // skips it, so only nine drops are counted.
    Assert.Equal(9, hits);
  }
}
