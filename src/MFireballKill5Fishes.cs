using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MFireballKill5Fishes : Mission {
  protected int _kills;

  public MFireballKill5Fishes() : base() {}

  public override string NextMissionId() {
    return MissionOrder.MFireballKill15Fishes.ToString();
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
    if (variable == MonitoredVariables.FireHit) {
      // Only kills by a spat fireball count; the fire breath and shield report "PlayerFireball".
      if ((string)param[MonitoredVariables.FireHit.ToString()] == "Fireball") {
        _kills++;
        if (_kills >= Goal()) {
          AccomplishMission();
        }
      }
    }
    else if (variable == MonitoredVariables.GameStarted) {
      _kills = 0;
    }
  }
}
