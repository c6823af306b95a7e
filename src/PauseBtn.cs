/*
 * Each click toggles Time.timeScale between 0 and 1; it tracks only its own clicks, not changes
 * made elsewhere.
 */
using UnityEngine;

public class PauseBtn : MonoBehaviour {
	private bool _paused;

	void Start () {
		_paused = false;
	}

	void OnMouseDown () {
		if(_paused) {
			Unpause();
		} else {
			Pause();
		}
	}

	private void Unpause () {
		Time.timeScale = 1f;
		_paused = false;
	}

	private void Pause () {
		Time.timeScale = 0f;
		_paused = true;
	}
}
