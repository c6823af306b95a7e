using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MCollect1Pequenito : Mission {
  protected int _collected;

  public MCollect1Pequenito() : base() {}

  public override string NextMissionId() {
    return MissionOrder.MCollect2Pequenitos.ToString();
  }

  public override int GetReward() {
    return 500;
  }

  /// <summary>
  /// The goal of this mission; the harder missions of the chain raise it.
  /// </summary>
  protected virtual int Goal() {
    return 1;
  }

  public override void UpdateInfo(MonitoredVariables variable, Dictionary<string, object> param) {
    if (variable == MonitoredVariables.PequenitoCollected) {
      _collected++;
      // Counting restarts on GameStarted, so the goal must be reached within one game.
      if (_collected >= Goal()) {
        AccomplishMission();
      }
    }
    else if (variable == MonitoredVariables.GameStarted) {
      _collected = 0;
    }
  }
}
