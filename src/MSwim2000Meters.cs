/*
 * Locked until MSwim1000Meters unlocks it; pays 2000 once a distance report reaches 2000, then
 * leads to MSwim5000Meters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MSwim2000Meters : Mission {
  public MSwim2000Meters() : base() {
    _locked = true;
  }

  public override string NextMissionId() {
    return MissionOrder.MSwim5000Meters.ToString();
  }

  public override int GetReward() {
    return 2000;
  }

  public override void UpdateInfo(MonitoredVariables variable, Dictionary<string, object> param) {
    if (variable == MonitoredVariables.Distance) {
      float distance = (float)param[MonitoredVariables.Distance.ToString()];
      // No progress is kept between reports; each one is judged on its own.
      if (distance >= 2000) {
        AccomplishMission();
      }
    }
  }
}
