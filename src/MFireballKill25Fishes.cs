/*
 * Last fireball step: starts locked, needs 25 "Fireball" FireHit events in one game, pays 5000 and
 * gives null as next mission id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MFireballKill25Fishes : MFireballKill5Fishes {

  public MFireballKill25Fishes() : base() {
    _locked = true;
  }

  public override string NextMissionId() {
    return null;
  }

  public override int GetReward() {
    return 5000;
  }

  protected override int Goal() {
    return 25;
  }
}
