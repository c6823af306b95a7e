/*
 * Plays the object's own audio source on every collision; it has no hit points and never breaks.
 */
using UnityEngine;

public class StrongTile : MonoBehaviour {

	void OnCollisionEnter2D () {
		audio.Play();
	}
}
