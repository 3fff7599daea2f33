// The start of the small third-person shooter: its scene on the Unity stand-in, played by the
// commands typed on standard input (see README.md). With --mobile it runs as the mobile build, on
// the touch pads (Core.OtherThanMobile off) from its first frame. `show` also prints the main
// camera's position and each faded object (alpha below 1) with its alpha and shader.
using System;
using System.Globalization;
using UnityEngine;

class Program
{
  static void Main(string[] args)
  {
    Host.Load(AppContext.BaseDirectory, Console.Out, "Main");
    if (Array.IndexOf(args, "--mobile") >= 0)
      UnityEngine.Object.FindObjectOfType<Core>().OtherThanMobile = false;
    Host.Frame();
    Host.ShowExtra = w =>
    {
      if (Camera.main)
        w.WriteLine("  camera at " + Camera.main.transform.position.ToString("F2"));
      foreach (var r in UnityEngine.Object.FindObjectsOfType<Renderer>())
        if (r.isVisible && r.sharedMaterial != null && r.sharedMaterial.color.a < 1)
          w.WriteLine("  " + r.name + " faded: alpha " + r.sharedMaterial.color.a.ToString("F2", CultureInfo.InvariantCulture) + ", shader " + r.sharedMaterial.shader?.name);
    };
    Host.Run(Console.In);
  }
}
