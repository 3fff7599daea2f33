// The start of the small third-person shooter: its scene on the Unity stand-in, played by the
// commands typed on standard input (see README.md). With --mobile it runs as the mobile build, on
// the touch pads (Core.OtherThanMobile off).
using System;
using UnityEngine;

class Program
{
  static void Main(string[] args)
  {
    Host.Start(AppContext.BaseDirectory, "Main");
    if (Array.IndexOf(args, "--mobile") >= 0)
      UnityEngine.Object.FindObjectOfType<Core>().OtherThanMobile = false;
    Host.Run(Console.In);
  }
}
