/*
 * Deletes every saved PlayerPrefs value when a click on this object is released.
 */
using UnityEngine;

public class ClearPlayerPrefsButton : MonoBehaviour {

  void OnMouseUp() {
    PlayerPrefs.DeleteAll();
    Debug.Log("All data cleaned!");
  }
}
