using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MAvoidPeppersFor30Seconds : Mission {
  protected float _lastPepperTime;

  public MAvoidPeppersFor30Seconds() : base() {}

  public override string NextMissionId() {
    return MissionOrder.MAvoidPeppersFor60Seconds.ToString();
  }

  public override int GetReward() {
    return 500;
  }

  /// <summary>
  /// The goal of this mission; the harder missions of the chain raise it.
  /// </summary>
  protected virtual int Goal() {
    return 30;
  }

  public override void UpdateInfo(MonitoredVariables variable, Dictionary<string, object> param) {
    // GameStarted and PepperCollected both carry the game time, which restarts the count.
    if (variable == MonitoredVariables.GameStarted || variable == MonitoredVariables.PepperCollected) {
      _lastPepperTime = (float)param[MonitoredVariables.Time.ToString()];
    }
    else if (variable == MonitoredVariables.Time) {
      float time = (float)param[MonitoredVariables.Time.ToString()];
      if (time - _lastPepperTime >= Goal()) {
        AccomplishMission();
      }
    }
  }
}
