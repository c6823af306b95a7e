/*
 * Starts locked and needs two PequenitoCollected events in one game through the inherited counter;
 * pays 2000 and names MCollect3Pequenitos next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MCollect2Pequenitos : MCollect1Pequenito {

  public MCollect2Pequenitos() : base() {
    _locked = true;
  }

  public override string NextMissionId() {
    return MissionOrder.MCollect3Pequenitos.ToString();
  }

  public override int GetReward() {
    return 2000;
  }

  protected override int Goal() {
    return 2;
  }
}
