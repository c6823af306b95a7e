using System;
using UnityEngine;

/// <summary>
/// The host: registers the scenes, loads the one given (default 0) and reads a command a line.
/// </summary>
public static class Program {
  public static void Main(string[] args) {
    Scenes.Register();
    Application.LoadLevel(args.Length > 0 ? int.Parse(args[0]) : 0);
    string line;
    while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
      Console.Write(Commands.Run(line));
    }
    Player.Quit();
  }
}
