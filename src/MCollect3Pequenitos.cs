/*
 * Last pequenito step: starts locked, needs three collections in one game, pays 5000 and gives
 * null as next mission id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MCollect3Pequenitos : MCollect1Pequenito {

  public MCollect3Pequenitos() : base() {
    _locked = true;
  }

  public override string NextMissionId() {
    return null;
  }

  public override int GetReward() {
    return 5000;
  }

  protected override int Goal() {
    return 3;
  }
}
