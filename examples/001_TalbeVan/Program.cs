// The start of the space shooter: its loading scene on the Unity stand-in (which adds the Game
// scene), played by the commands typed on standard input (see README.md). `show` also prints the
// running game states, the one on top last.
using System;
using System.Linq;
using UnityEngine;

class Program
{
  static void Main(string[] args)
  {
    Host.Start(AppContext.BaseDirectory, "Loading", "Game");
    Host.ShowExtra = w =>
    {
      var game = UnityEngine.Object.FindObjectOfType<Game>();
      if (game)
        w.WriteLine("  state: " + string.Join(" > ", game.GetComponents<BasicGameState>().Select(s => s.GetType().Name)));
    };
    Host.Run(Console.In);
  }
}
