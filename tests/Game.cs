using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes as the program does, on fresh saved data, and drives them with its
/// typed commands.
/// </summary>
public abstract class Game {
  protected readonly List<MonitoredVariables> events = new List<MonitoredVariables>();

  protected Game() {
    string prefs = Path.Combine(Path.GetTempPath(), "playerprefs-tests.txt");
    File.Delete(prefs);
    Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
    foreach (KeyCode key in Enum.GetValues(typeof(KeyCode))) Player.Release(key);
    Time.timeScale = 1;
    CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    Restart();
    Scenes.Register();
  }

  /// <summary>Forgets all that the program held in memory, as quitting and starting it again does.</summary>
  protected void Restart() {
    PlayerPrefs.Reload();
    Static(typeof(MissionManager), "_activeMissions", new Mission[3]);
    foreach (string list in new[] { "_lockedMissions", "_availableMissions", "_completedMissions" }) {
      Static(typeof(MissionManager), list, new List<Mission>());
    }
    Static(typeof(MissionManager), "OnUpdateMissionInfo", null);
    Static(typeof(I18NDictionary), "instance", null);
    Static(typeof(AudioManager), "OnVolumeChanged", null);
    GameStatus.paused = false;
    MissionManager.OnUpdateMissionInfo += (variable, param) => events.Add(variable);
  }

  private static void Static(Type type, string field, object value) {
    type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
  }

  protected static void Run(params string[] lines) {
    foreach (string line in lines) Commands.Run(line);
  }

  protected static GameObject Obj(string name) { return GameObject.Find(name); }

  protected static T Find<T>(string name) where T : class { return Obj(name).GetComponent<T>(); }

  /// <summary>The children of the named object, active or not.</summary>
  protected static List<Transform> Children(string name) {
    Transform parent = Obj(name).transform;
    return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToList();
  }

  protected static Vector3 At(string name) { return Obj(name).transform.position; }

  protected static string SpriteOf(string name) { return Find<SpriteRenderer>(name).sprite.name; }

  /// <summary>Saves the mission as active, so that it takes the first slot when the missions load.</summary>
  protected Mission SavedActive(Mission mission) {
    mission.Activate();
    mission.Save();
    PlayerPrefs.Save();
    Restart();
    return mission;
  }

  /// <summary>Scene 3 past the splash, in a new game.</summary>
  protected static void NewGame() {
    Run("load 3", "wait 0.1", "send new_game_button OnMouseDown", "wait 0.1");
  }
}
