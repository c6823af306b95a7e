/*
 * On a click, eases title and levels to fixed positions with two-second elastic iTween moves, then
 * shows clickToPlay again after 1.5 seconds, while the moves are still finishing.
 */
using UnityEngine;
using System.Collections;

public class BackToTitle : MonoBehaviour {

  public GameObject title;
  public GameObject levels;
  public GameObject clickToPlay;

	// Use this for initialization
	void Start () {
	}

  void OnMouseDown() {
    StartCoroutine(GoToTitle());
  }

  IEnumerator GoToTitle() {
    iTween.MoveTo(title, iTween.Hash("position", new Vector3(0, 1, -7), "easetype", "easeOutElastic", "time", 2f));
    iTween.MoveTo(levels, iTween.Hash("position", new Vector3(0, -15, 0), "easetype", "easeOutElastic", "time", 2f));

    yield return new WaitForSeconds(1.5f);
    clickToPlay.SetActive(true);
  }
}
