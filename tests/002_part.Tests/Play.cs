using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the shooter's scene as its start does, for one test, and fails the test on any
/// error or exception logged while it played.</summary>
public abstract class Play : IDisposable
{
  protected readonly StringWriter log = new StringWriter();

  protected Play() : this(false) { }

  protected Play(bool mobile)
  {
    Host.Seed = 1;
    Host.Load(AppContext.BaseDirectory, log, "Main");
    if (mobile)
      core.OtherThanMobile = false;
    Host.Frame();
  }

  protected static Core core => UnityEngine.Object.FindObjectOfType<Core>();
  protected static Transform player => Core.PlayerObj.transform;
  protected static Transform geometry => player.Find("PlayerGeometrie");
  protected static int bullets => UnityEngine.Object.FindObjectsOfType<BulletScript>().Length;

  protected static void Do(params string[] commands)
  {
    foreach (var c in commands)
      Host.Execute(c);
  }

  protected static void Near(Vector3 expected, Vector3 actual, float tolerance) =>
    Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got {actual}");

  public void Dispose() => Assert.Empty(Host.Errors);
}
