/*
 * Starts locked; the inherited counter needs 10 PepperCollected events within one game, pays 2000
 * and names MGet15Peppers next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MGet10Peppers : MGet5Peppers {

  public MGet10Peppers() : base() {
    _locked = true;
  }

  public override string NextMissionId() {
    return MissionOrder.MGet15Peppers.ToString();
  }

  public override int GetReward() {
    return 2000;
  }

  protected override int Goal() {
    return 10;
  }
}
