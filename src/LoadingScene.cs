/*
 * Plays the intro. The logo scales in with an elastic ease after one second and fades to
 * transparent from second four. It is hidden at second five, then the loading icon fades in and
 * the pepper icon spins.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour {
	public GameObject plugLogo;
	public GameObject loadingIcon;
	public GameObject pepperIcon;

	private bool _loadComplete;

	// Use this for initialization
	void Start () {
		_loadComplete = false;
		// The coroutine is started by its name, so this string must match the method name.
		StartCoroutine ("startApp");
	}

	IEnumerator startApp(){
		plugLogo.SetActive(true);
		
		iTween.ScaleTo(plugLogo, iTween.Hash("scale", new Vector3(1f,1f,1f), "time", 2f, "delay", 1f, "easeType", "easeOutElastic"));
		iTween.ColorTo(plugLogo, iTween.Hash("color", new Color(0f,0f,0f,0f), "time", .5f, "delay", 4f));
		yield return new WaitForSeconds(5);
		plugLogo.SetActive(false);
		
		loadingBar();
	}

	private void loadingBar(){
		if(!_loadComplete) {
			loadingIcon.SetActive(true);
			iTween.ColorFrom(loadingIcon, iTween.Hash("color", new Color(0f,0f,0f,0f), "time", .5f));
			// With iTween RotateBy the amount counts whole turns, so this is one turn about z
			// every 1.5 s, repeated.
			iTween.RotateBy(pepperIcon, iTween.Hash("amount", new Vector3(0f,0f,-1f), "time", 1.5f, "looptype","loop", "easetype","linear"));
		}
	}
}
