/*
 * On tap, sets the AppController's state to Game. The controller object is found by its tag once,
 * at Start.
 */
using UnityEngine;

public class NewGameButton : MonoBehaviour {

	GameObject _appController;

	// Use this for initialization
	void Start () {
		_appController = GameObject.FindGameObjectWithTag("AppController");
	}
	void OnMouseDown(){
		_appController.GetComponent<AppController>().state = AppController.AppState.Game;
	}
}
