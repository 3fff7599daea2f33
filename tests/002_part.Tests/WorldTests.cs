using UnityEngine;
using Xunit;

/// <summary>The world around the character: occluders fade, enemies chase, bullets hurt them.</summary>
public class WorldTests : Play
{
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
    Assert.Equal(9, hits);
  }
}
