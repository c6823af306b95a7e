/*
 * Starts locked; the inherited counter needs 15 FireHit events tagged "Fireball" in one game, pays
 * 2000 and names MFireballKill25Fishes next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MFireballKill15Fishes : MFireballKill5Fishes {

  public MFireballKill15Fishes() : base() {
    _locked = true;
  }

  public override string NextMissionId() {
    return MissionOrder.MFireballKill25Fishes.ToString();
  }

  public override int GetReward() {
    return 2000;
  }

  protected override int Goal() {
    return 15;
  }
}
