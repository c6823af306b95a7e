/*
 * On click, sets volume and time back to normal, which muting or pausing may have changed, then
 * loads scene 0.
 */
using UnityEngine;

public class HuDMenuBtn : MonoBehaviour {

	void OnMouseDown () {
		AudioListener.volume = 1;
		Time.timeScale = 1;
		Application.LoadLevel(0);
	}
}
