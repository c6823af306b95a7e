/*
 * Waits for a left click, then sets the Animator's Start flag and, one second later, enables the
 * bar and activates the game controller. Update keeps listening afterwards, so every later left
 * click starts another coroutine that repeats these steps.
 */
using UnityEngine;
using System.Collections;

public class StartLevel : MonoBehaviour {

	public GameObject chiliBar;


	private GameController _gameController;
	private Animator _anim;

	void Start () {
		_anim = GetComponent<Animator>();
		GameObject gameControllerObj = GameObject.FindGameObjectWithTag("GameController");
		_gameController = gameControllerObj.GetComponent<GameController>();
	}

	void Update () {
		if(Input.GetMouseButtonDown(0)) {
			StartCoroutine(StartGame());
		}
	}

	private IEnumerator StartGame () {
		_anim.SetBool("Start", true);
		yield return new WaitForSeconds(1.0f);
		chiliBar.SetActive(true);
		_gameController.ActivateGame();
	}
}
