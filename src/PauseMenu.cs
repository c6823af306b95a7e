/*
 * Each time the pause panel is enabled, shows the player's x position truncated to whole metres.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	public TextMesh distance_text;

	private GameObject player;

	void OnEnable () {
		//Get character information
		player = GameObject.FindGameObjectWithTag("Player");
		distance_text.text = ((int)player.transform.position.x).ToString() + "m";
	}
}
