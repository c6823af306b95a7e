using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MGet5Peppers : Mission {
  protected int _peppers;

  public MGet5Peppers() : base() {}

  public override string NextMissionId() {
    return MissionOrder.MGet10Peppers.ToString();
  }

  public override int GetReward() {
    return 500;
  }

  /// <summary>
  /// The goal of this mission; the harder missions of the chain raise it.
  /// </summary>
  protected virtual int Goal() {
    return 5;
  }

  public override void UpdateInfo(MonitoredVariables variable, Dictionary<string, object> param) {
    if (variable == MonitoredVariables.PepperCollected) {
      _peppers++;
      // Counting restarts on GameStarted, so the goal must be reached within one game.
      if (_peppers >= Goal()) {
        AccomplishMission();
      }
    }
    else if (variable == MonitoredVariables.GameStarted) {
      _peppers = 0;
    }
  }
}
