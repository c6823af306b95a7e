/*
 * Keeps every mission in one of four static pools (locked, available, completed, or one of three
 * active slots) and relays game reports to subscribed missions through a static event. On Awake it
 * loads all missions if the pools are empty, then refreshes the slots. A finished mission moves to
 * completed and unlocks its successor, and an empty slot is filled with a random available
 * mission. Because the pools are static, they outlive this component and are shared by all its
 * instances.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MissionManager : MonoBehaviour {

  public delegate void NewInfo(MonitoredVariables variable,
      Dictionary<string, object> param);

  public static event NewInfo OnUpdateMissionInfo;

  void Awake() {
    // Only an Awake that finds every pool empty loads; otherwise the static pools are reused and
    // the slots just refreshed.
    if (_lockedMissions.Count == 0 && _availableMissions.Count == 0 && _completedMissions.Count == 0) {
      LoadAllMissions();
    }
    RefreshActiveMissions();
  }

  public static List<Mission> GetAllMissions() {
    List<Mission> allMissions = new List<Mission>();
    allMissions.AddRange(_lockedMissions);
    allMissions.AddRange(_availableMissions);
    allMissions.AddRange(_completedMissions);
    for (int i = 0; i < _activeMissions.Length; i++) {
      if (_activeMissions[i] != null) {
        allMissions.Add(_activeMissions[i]);
      }
    }

    allMissions.Sort(delegate(Mission m1, Mission m2) {
      int comp = m1.GetScreenOrder().CompareTo(m2.GetScreenOrder());
      // Sorted by MissionOrder position, with ties ordered by id in reverse.
      return (comp == 0) ? m2.GetUniqueId().CompareTo(m1.GetUniqueId()) : comp;
    });

    return allMissions;
  }

  public static void UpdateData(MonitoredVariables variable,
      Dictionary<string, object> param) {
    if (OnUpdateMissionInfo != null) {
      OnUpdateMissionInfo(variable, param);
    }
  }

  private static Mission ChooseRandomMission() {
    if (_availableMissions.Count > 0) {
      int randomIndex = UnityEngine.Random.Range(0, _availableMissions.Count);
      return _availableMissions[randomIndex]; 
    }
    return null;
  }

  public static void LoadAllMissions() {
    string[] missionNames = Enum.GetNames(typeof(MissionOrder));
    foreach(string missionName in missionNames) {
      // Each MissionOrder name must match a Mission subclass; an unsaved mission starts fresh with
      // its constructor's locked flag.
      Mission mission = Mission.Load(missionName);
      if (mission == null) {
        Type type = Type.GetType(missionName);
        mission = (Mission)Activator.CreateInstance(type);
      }

      // Active is checked before Locked and Accomplished, so a saved active mission takes a slot
      // regardless of its other flags.
      if (mission.Active) {
        MoveMissionToActive(mission);
      } else if (mission.Locked) {
        _lockedMissions.Add(mission);
      } else if (mission.Accomplished) {
        _completedMissions.Add(mission);
      } else {
        _availableMissions.Add(mission);
      }
    }
  }

  private static void MoveMissionToActive(Mission mission) {
    for(int i = 0; i < _activeMissions.Length; i++) {
      if (_activeMissions[i] == null) {
        _activeMissions[i] = mission;
        break;
      }
    }
    // The Contains check lets this run for missions never placed in the available list, as during
    // loading.
    if(_availableMissions.Contains(mission)) {
      _availableMissions.Remove(mission);
    }
  }

  public static void MoveMissionToAvailable(Mission mission) {
    if(_lockedMissions.Contains(mission)) {
      _lockedMissions.Remove(mission);
    }
    _availableMissions.Add(mission);
  }

  public static Mission[] ActiveMissions {
    get { return _activeMissions; }
  }

  public static void RefreshActiveMissions() {
    for (int i = 0; i < _activeMissions.Length; i++) {
      // Example: if slot 0 holds an accomplished MSwim1000Meters, it moves to completed,
      // MSwim2000Meters is unlocked into the available list, and that mission can be drawn for
      // slot 0 in the same pass.
      if (_activeMissions[i] == null || _activeMissions[i].Accomplished) {
        // Move finished mission to completed list
        if (_activeMissions[i] != null) {
          _completedMissions.Add(_activeMissions[i]);
          _activeMissions[i].UnlockNextMission();
          // Saved after being marked accomplished and deactivated, so the next load puts it in the
          // completed list.
          _activeMissions[i].Save();
        }

        if (_activeMissions[i] != null) {
          _activeMissions[i].Clean();
        }
        _activeMissions[i] = ChooseRandomMission();
        if (_activeMissions[i] != null) {
          _activeMissions[i].Activate();
          // Saving after Activate stores the active flag, so the next load returns the mission to
          // a slot.
          _activeMissions[i].Save();
          // Removing it stops the same mission from being drawn for another slot.
          _availableMissions.Remove(_activeMissions[i]);
        }
      }
      if (_activeMissions[i] != null) {
        // Reading both properties creates the warning and menu icon if they do not exist yet.
        GameObject inGameWarning = _activeMissions[i].InGameWarning;
        GameObject inGameMenu = _activeMissions[i].InGameMenuIcon;

        // Slots 0, 1 and 2 put their icons at local heights 1.7, 0.3 and -1.1, keeping each icon's
        // z.
        inGameMenu.transform.localPosition = new Vector3(0, _inGameMenuHeightPositions[i], inGameMenu.transform.localPosition.z);
      }
    }
  }

  public static Mission GetLockedMissionById(string missionId) {
    foreach (Mission mission in _lockedMissions) {
      if (mission.GetUniqueId() == missionId) {
        // Only the locked list is searched, so an id that is already unlocked returns null.
        return mission;
      }
    }
    return null;
  }

  public void Reset () {
    for (int i = 0; i < _activeMissions.Length; i++) {
      // A slot stays null when fewer than three missions are available.
      if (_activeMissions[i] != null) {
        // An accomplished mission still in its slot is made active again instead of moving to
        // completed.
        _activeMissions[i].Reset();
      }
    }
  }

  /// <summary>
  /// The slot index also selects the icon height from _inGameMenuHeightPositions, so both arrays
  /// need the same length.
  /// </summary>
  private static Mission[] _activeMissions = new Mission[3];

  private static List<Mission> _lockedMissions = new List<Mission>();

  private static List<Mission> _availableMissions = new List<Mission>();

  private static List<Mission> _completedMissions = new List<Mission>();

  private static float[] _inGameMenuHeightPositions = { 1.7f, .3f, -1.1f };
}
