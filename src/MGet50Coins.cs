using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MGet50Coins : Mission {
  protected int _coins;

  public MGet50Coins() : base() {}

  public override string NextMissionId() {
    return MissionOrder.MGet200Coins.ToString();
  }

  public override int GetReward() {
    return 500;
  }

  /// <summary>
  /// The goal of this mission; the harder missions of the chain raise it.
  /// </summary>
  protected virtual int Goal() {
    return 50;
  }

  public override void UpdateInfo(MonitoredVariables variable, Dictionary<string, object> param) {
    if (variable == MonitoredVariables.CoinCollected) {
      // The event carries the amount collected, so one pick-up may count several coins.
      _coins += (int)param[MonitoredVariables.CoinCollected.ToString()];
      // Counting restarts on GameStarted, so the goal must be reached within one game.
      if (_coins >= Goal()) {
        AccomplishMission();
      }
    }
    else if (variable == MonitoredVariables.GameStarted) {
      _coins = 0;
    }
  }
}
