/*
 * Locked mission with no successor, worth 4000, accomplished when 15 blowfish hits are reported
 * within one game, since each GameStarted report resets the count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class MHit15Blowfish : Mission {
  private int _blowfishHit;

  public MHit15Blowfish() : base() {
    _locked = true;
  }

  public override string NextMissionId() {
    return null;
  }

  public override int GetReward() {
    return 4000;
  }

  public override void UpdateInfo(MonitoredVariables variable, Dictionary<string, object> param) {
    if (variable == MonitoredVariables.BlowfishHit) {
      _blowfishHit++;
      // Equality suffices because accomplishing unsubscribes the mission, so no later hits are
      // counted.
      if (_blowfishHit == 15) {
        AccomplishMission();
      }
    }
    else if (variable == MonitoredVariables.GameStarted) {
      _blowfishHit = 0;
    }
  }
}
