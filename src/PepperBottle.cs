using UnityEngine;

/// <summary>
/// Shows the pepper power as the height of the bottle's fill.
/// </summary>
public class PepperBottle : MonoBehaviour {
    public Transform fill;
    public float maxValue;

    /// <summary>
    /// The fill's y scale is the share of the maximum, e.g. 25 of 100 gives 0.25.
    /// </summary>
    public void SetValue(float value) {
        fill.localScale = new Vector3(fill.localScale.x, value / maxValue, fill.localScale.z);
    }
}
