/*
 * Holds the character's pepper power, coins and pepper count, and reports each change to
 * MissionManager. Pepper power changes only through AddPepperPower or Reset, and AddPepperPower
 * keeps it within 0 to maxPepperPower and refreshes the pepper bottle display.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterStatus : MonoBehaviour {
    public float maxPepperPower;
    public bool spittingFire;
    public bool fireShield;
    public GameObject pepperBottle;
    public int coinsCollected;

    private float _pepperPower;
    private int _peppersCollected;

    public float PepperPower {
        get {
            return _pepperPower;
        }
    }

    /// <summary>
    /// Negative amounts drain; e.g. with max 100, power 95 plus 10 gives 100. The punch animation
    /// runs on every call, including each per-step drain.
    /// </summary>
    public void AddPepperPower(float amount) {
        _pepperPower += amount;
        if (_pepperPower > maxPepperPower) {
            _pepperPower = maxPepperPower;
        } else if (_pepperPower < 0) {
            _pepperPower = 0;
        }
        pepperBottle.GetComponent<PepperBottle>().SetValue(_pepperPower);
        iTween.PunchScale(pepperBottle, new Vector3(1.25f, 1.25f, 1.25f), 0.8f);

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add(MonitoredVariables.PepperPower.ToString(), _pepperPower);
        MissionManager.UpdateData(MonitoredVariables.PepperPower, data);
    }

    public void AddPepperCoins(int amount) {
        coinsCollected += amount;

        Dictionary<string, object> data = new Dictionary<string, object>();
        // Reports the amount just added, not the running total.
        data.Add(MonitoredVariables.CoinCollected.ToString(), amount);
        MissionManager.UpdateData(MonitoredVariables.CoinCollected, data);
    }

    public void AddPepper(int amount) {
        _peppersCollected += amount;

        Dictionary<string, object> data = new Dictionary<string, object>();
        // The pepper event carries the elapsed game time rather than the count.
        data.Add(MonitoredVariables.Time.ToString(), GameStatus.TotalElapsedTime);
        MissionManager.UpdateData(MonitoredVariables.PepperCollected, data);
    }

    /// <summary>
    /// Zeroes everything and refreshes the bottle without a punch or mission event.
    /// </summary>
    public void Reset() {
        coinsCollected = 0;
        _pepperPower = 0;
        _peppersCollected = 0;
        pepperBottle.GetComponent<PepperBottle>().SetValue(_pepperPower);
    }
}
