/*
 * Collectible that, on first contact with a ball, plays its sound, starts the Destroy animation
 * and counts one coin with the GameController found by tag.
 */
using UnityEngine;

public class Gold : MonoBehaviour {

  private GameController _gameController;
  private Animator _anim;
  private bool _alive;

	// Use this for initialization
	void Start () {
    GameObject gameControllerObj = GameObject.FindGameObjectWithTag("GameController");
    _gameController = gameControllerObj.GetComponent<GameController>();
    _alive = true;
    _anim = GetComponentInChildren<Animator>();
	}

  void OnTriggerEnter2D(Collider2D col) {
    // _alive makes each coin count only once, even if the ball touches it again.
    if (col.tag == "Ball" && _alive) {
      audio.Play ();
      _anim.SetBool("Destroy", true);
      _gameController.CountCoin();
      _alive = false;
    }
  }
}
