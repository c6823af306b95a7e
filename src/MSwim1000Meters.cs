/*
 * Starts unlocked, pays 500, and is accomplished by any distance report of at least 1000;
 * MSwim2000Meters is unlocked after it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MSwim1000Meters : Mission {

  public MSwim1000Meters() : base() {}

  public override string NextMissionId() {
    return MissionOrder.MSwim2000Meters.ToString();
  }

  public override int GetReward() {
    return 500;
  }

  public override void UpdateInfo(MonitoredVariables variable, Dictionary<string, object> param) {
    if (variable == MonitoredVariables.Distance) {
      // The report must carry a boxed float under the key Distance; any other boxed type fails
      // this cast.
      float distance = (float)param[MonitoredVariables.Distance.ToString()];
      if (distance >= 1000) {
        AccomplishMission();
      }
    }
  }
}
