/*
 * Last distance mission: it starts locked, pays 5000 when a report reaches 5000, and has no
 * successor, so UnlockNextMission does nothing for it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MSwim5000Meters : Mission {
  public MSwim5000Meters() : base() {
    _locked = true;
  }

  public override string NextMissionId() {
    return null;
  }

  public override int GetReward() {
    return 5000;
  }

  public override void UpdateInfo(MonitoredVariables variable, Dictionary<string, object> param) {
    if (variable == MonitoredVariables.Distance) {
      float distance = (float)param[MonitoredVariables.Distance.ToString()];
      // Like the other distance missions it keeps no state, so a single report of 5000 or more
      // suffices.
      if (distance >= 5000) {
        AccomplishMission();
      }
    }
  }
}
