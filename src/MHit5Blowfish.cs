/*
 * Starts unlocked, pays 500, and is accomplished once 5 blowfish hits are reported in a single
 * game, naming MHit10Blowfish as the mission to unlock next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class MHit5Blowfish : Mission {
  private int _blowfishHit;

  public MHit5Blowfish() : base() {
  }

  public override string NextMissionId() {
    return MissionOrder.MHit10Blowfish.ToString();
  }

  public override int GetReward() {
    return 500;
  }

  public override void UpdateInfo(MonitoredVariables variable, Dictionary<string, object> param) {
    if (variable == MonitoredVariables.BlowfishHit) {
      _blowfishHit++;
      if (_blowfishHit == 5) {
        AccomplishMission();
      }
    }
    else if (variable == MonitoredVariables.GameStarted) {
      // A loaded count is kept until the next GameStarted report sets it back to zero.
      _blowfishHit = 0;
    }
  }
}
