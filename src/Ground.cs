/*
 * Acts as the kill zone: a ball entering its trigger costs the controller a life and is destroyed.
 */
using UnityEngine;

public class Ground : MonoBehaviour {

	private GameController _gameController;

	void Start () {
		GameObject gameControllerObj = GameObject.FindGameObjectWithTag("GameController");
		_gameController = gameControllerObj.GetComponent<GameController>();
	}
	
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D col) {
		// Only colliders tagged Ball count; LoseHP spawns the next ball before this one is
		// destroyed.
		if(col.tag == "Ball"){
			_gameController.LoseHP();
			col.transform.rigidbody2D.isKinematic = true;
			Destroy(col.transform.gameObject);
		}
	}
}
