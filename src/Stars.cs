/*
 * Shows a star sprite based on the lives left, and saves one less than that count as the level's
 * score when it is not lower than the stored score.
 */
using UnityEngine;

public class Stars : MonoBehaviour {

	public Sprite[] stars;

	private GameController _gameController;
	private SpriteRenderer _spriteRenderer;

	void Start () {
		GameObject gameControllerObj = GameObject.FindGameObjectWithTag("GameController");
		_gameController = gameControllerObj.GetComponent<GameController>();
		_spriteRenderer = GetComponent<SpriteRenderer>();
		SetStars(_gameController.GetCurrentHp());
	}

	private void SetStars (int starCount) {
		// Uses stars[starCount - 1], so 3 lives shows stars[2]; 0 lives would index -1 and throw.
		_spriteRenderer.sprite = stars[starCount-1];
		string currLevel = "Level" + Application.loadedLevel;
		int levelScore = PlayerPrefs.GetInt(currLevel);
		// With 3 lives left and Level2 stored as 1, this saves 2.
		if((starCount - 1) >= levelScore) {
			PlayerPrefs.SetInt(currLevel, starCount - 1);
		}
	}
}
