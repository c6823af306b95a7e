using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class MHit10Blowfish : Mission {
  private int _blowfishHit;

  public MHit10Blowfish() : base() {
    _locked = true;
  }

  public override string NextMissionId() {
    // Accomplishing this mission unlocks MHit15Blowfish if that mission is still locked.
    return MissionOrder.MHit15Blowfish.ToString();
  }

  public override int GetReward() {
    return 2000;
  }

  public override void UpdateInfo(MonitoredVariables variable, Dictionary<string, object> param) {
    if (variable == MonitoredVariables.BlowfishHit) {
      _blowfishHit++;
      // Counting restarts on GameStarted, so ten blowfish hits must land within one game.
      if (_blowfishHit == 10) {
        AccomplishMission();
      }
    }
    else if (variable == MonitoredVariables.GameStarted) {
      _blowfishHit = 0;
    }
  }
}
