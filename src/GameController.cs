/*
 * Runs one level. The mouse steers the bar only after ActivateGame, and leaving the collider stops
 * time. An objective counter is lowered by CountCoin or CountTile depending on breakout, and
 * LoseHP removes lives. When either reaches zero, Victory or Defeat stops the ball and shows the
 * result effect, and Victory also saves progress in PlayerPrefs.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	public bool breakout;
	public int lives;
	public int objective;

	public GameObject chiliBar;
	public GameObject victoryFx;
	public GameObject defeatFx;
	public GameObject pausedBg;
	public GameObject[] livesCounters;

	private ChiliBar _chilibarScript;
	/// <summary>
	/// Gates mouse steering and pause handling; false until ActivateGame and false again after
	/// Victory or Defeat.
	/// </summary>
	private bool _gameActive;

	void Start () {
		Screen.showCursor = false;
		victoryFx.SetActive(false);
		defeatFx.SetActive(false);
		_chilibarScript = chiliBar.GetComponent<ChiliBar>();
		_gameActive = false;
		// Restores normal time in case it was left at zero before this scene loaded.
		Time.timeScale = 1;
	}
	
	void Update () {
	
	}

	public void ActivateGame () {
		_gameActive = true;
	}
	
	void Victory () {
		_gameActive = false;
		Screen.showCursor = true;
		_chilibarScript.StopBall();
		victoryFx.SetActive(true);

		//PlayerPrefs highscore logic
		int currLevel = PlayerPrefs.GetInt("CurrentLevel");
		int loadedLevel = Application.loadedLevel;
		// Keeps the highest level index won so far; LevelButton unlocks levels up to one past this
		// value.
		if (currLevel < loadedLevel) {
			PlayerPrefs.SetInt("CurrentLevel", loadedLevel);
		}
		int levelStars = PlayerPrefs.GetInt("Level" + loadedLevel);
		// Keeps the best remaining-lives count per level, e.g. winning level 3 with 2 lives writes
		// Level3 = 2 only if the stored value is below 2.
		if (levelStars < lives) {
			PlayerPrefs.SetInt("Level" + loadedLevel, lives);
		}
	}

	void Defeat () {
		_gameActive = false;
		Screen.showCursor = true;
		_chilibarScript.StopBall();
		defeatFx.SetActive(true);
	}

	void OnMouseOver () {
		if (_gameActive) {
			Vector3 mouse = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(mouse);
			
			// Clamps the bar's x to the range -8.5 to 8.5 world units; y and z are kept.
			if (mousePos.x < -8.5f) {
				mousePos.x = -8.5f;
			}
			
			if (mousePos.x > 8.5f) {
				mousePos.x = 8.5f;
			}
			
			chiliBar.transform.position = new Vector3(mousePos.x, chiliBar.transform.position.y, chiliBar.transform.position.z);
		}
	}

	void OnMouseEnter () {
		if (_gameActive) {
			Time.timeScale = 1;
			Screen.showCursor = false;
			pausedBg.SetActive(false);
		}
	}

	void OnMouseExit () {
		if (_gameActive) {
			// Leaving the collider stops time and shows the pause backdrop; OnMouseEnter undoes
			// both.
			Time.timeScale = 0;
			Screen.showCursor = true;
			pausedBg.SetActive(true);
		}
	}

	public void CountCoin () {
		// Only the counter that matches the mode lowers objective, so coins are ignored in
		// breakout mode and tiles are ignored otherwise.
		if(!breakout) {
			objective--;
			if(objective <= 0){
				Victory();
			}
		}
	} 

	public void CountTile () {
		if(breakout) {
			objective--;
			if(objective <= 0){
				Victory();
			}
		}
	}

	public int GetCurrentHp () {
		return lives;
	}

	public void LoseHP () {
		// Indexes with lives - 1 before decrementing, so with 3 lives counter 2 is cleared; lives
		// must not exceed livesCounters.Length.
		var livesCounter = livesCounters[(lives - 1)].GetComponent<LivesCounter>();
		livesCounter.LoseLife();
		lives--;
		_chilibarScript.SpawnBall();
		if(lives <= 0) {
			Defeat();
		}
	}
}
