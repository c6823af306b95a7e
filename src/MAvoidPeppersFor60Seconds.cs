/*
 * Locked later step of the MAvoidPeppersFor30Seconds chain: Goal() gives 60 instead of the base
 * value, pays 2000 and names MAvoidPeppersFor120Seconds next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MAvoidPeppersFor60Seconds : MAvoidPeppersFor30Seconds {

  public MAvoidPeppersFor60Seconds() : base() {
    _locked = true;
  }

  public override string NextMissionId() {
    return MissionOrder.MAvoidPeppersFor120Seconds.ToString();
  }

  public override int GetReward() {
    return 2000;
  }

  protected override int Goal() {
    return 60;
  }
}
