/*
 * On click, tweens the title up to y 20 and the level panel to (0, 2, 0) over two seconds with an
 * elastic ease, and hides the click-to-play prompt.
 */
using UnityEngine;

public class ToLevels : MonoBehaviour {

	public GameObject title;
	public GameObject levels;
	public GameObject clickToPlay;

	void Start () {
	
	}

	void OnMouseDown () {
		iTween.MoveTo(title, iTween.Hash("position", new Vector3(0, 20, -7), "easetype", "easeOutElastic", "time", 2f));
		iTween.MoveTo(levels, iTween.Hash("position", new Vector3(0, 2, 0), "easetype", "easeOutElastic", "time", 2f));
		clickToPlay.SetActive(false);
    }
}
