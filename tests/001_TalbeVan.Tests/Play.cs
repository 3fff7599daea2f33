using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utilities.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the shooter from its loading scene as its start does, with its own PlayerPrefs
/// and a fixed seed, and fails the test on any error or exception logged while it played.</summary>
public abstract class Play : IDisposable
{
  protected readonly StringWriter log = new StringWriter();

  /// <summary>A PlayerPrefs folder of its own, holding only that saved progress.</summary>
  protected static void FreshPrefs(params (string key, int value)[] prefs)
  {
    Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid()));
    PlayerPrefs.DeleteAll();
    foreach (var (key, value) in prefs)
      PlayerPrefs.SetInt(key, value);
    PlayerPrefs.Save();
  }

  /// <summary>Saved progress to begin with, then the boot, until the loading screen is gone.</summary>
  protected void Boot(params (string key, int value)[] prefs)
  {
    FreshPrefs(prefs);
    JavaBridges.PurchasesSucceed = false;
    Host.Seed = 1;
    Host.Start(AppContext.BaseDirectory, log, "Loading", "Game");
    Do("wait 2.5");
  }

  /// <summary>Boots with the tutorial done, taps a world and waits until the controls are live.</summary>
  protected void Launch(string worldButton, params (string, int)[] prefs)
  {
    Boot(prefs.Concat(new[] { ("ControlsTutorialIndex", 2), ("PowerupsTutorialIndex", 2) }).ToArray());
    Do("tap " + worldButton, "wait 3");
  }

  /// <summary>The pilot: holds the rotation pad toward the enemy it picks (the lowest priority, then
  /// the nearest), flying to it with the movement pad while it is far.</summary>
  protected static void AimAt(Func<BasicEnemy, float> priority)
  {
    var target = Target(priority);
    Vector3 local = Local(target);
    Vector2 aim = new Vector2(local.x, local.z).normalized * 80;
    if (target != null && local.magnitude > 15)
      Do("touch 200 200", $"drag {200 + aim.x} {200 + aim.y} 0.1");
    else
      Do("release");
    Do($"drag {1000 + aim.x} {200 + aim.y} 0.25 1");
  }

  /// <summary>The active enemy of the lowest priority, then the nearest; null when there is none.</summary>
  protected static BasicEnemy Target(Func<BasicEnemy, float> priority)
  {
    Transform player = Player.instance.transform;
    return UnityEngine.Object.FindObjectsOfType<BasicEnemy>().Where(e => e.isActive).OrderBy(priority)
      .ThenBy(e => (e.transform.position - player.position).sqrMagnitude).FirstOrDefault();
  }

  /// <summary>The way to the target as the player sees it, straight ahead when there is none.</summary>
  protected static Vector3 Local(BasicEnemy target)
  {
    Transform player = Player.instance.transform;
    return target == null ? Vector3.forward : player.InverseTransformDirection(target.transform.position - player.position);
  }

  protected static void Do(params string[] commands)
  {
    foreach (var c in commands)
      Host.Execute(c);
  }

  /// <summary>The running states' names, the one on top last.</summary>
  protected static string States =>
    string.Join(" > ", UnityEngine.Object.FindObjectOfType<Game>().GetComponents<BasicGameState>().Select(s => s.GetType().Name));

  protected static GameObject Find(string name) =>
    UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).LastOrDefault(g => g.name == name);

  /// <summary>What `show` prints now.</summary>
  protected string Shown()
  {
    int from = log.GetStringBuilder().Length;
    Do("show");
    return log.ToString().Substring(from);
  }

  protected static string Text(string name) => Find(name).GetComponent<Text>().text;
  protected static bool Interactable(string name) => Find(name).GetComponent<Button>().IsInteractable();

  /// <summary>The popup's title and message while it is open, else null.</summary>
  protected static string Popup =>
    Find("Container") is GameObject c && c.transform.localScale.x > 0.99f ? Text("txtTitle") + " / " + Text("txtMessage") : null;

  public void Dispose() => Assert.Empty(Host.Errors);
}
