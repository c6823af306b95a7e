/*
 * Starts locked; the summed CoinCollected amounts must reach 200 in one game, e.g. pick-ups of 150
 * and 60 give 210; pays 2000.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MGet200Coins : MGet50Coins {

  public MGet200Coins() : base() {
    _locked = true;
  }

  public override string NextMissionId() {
    return MissionOrder.MGet500Coins.ToString();
  }

  public override int GetReward() {
    return 2000;
  }

  protected override int Goal() {
    return 200;
  }
}
