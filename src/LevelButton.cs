/*
 * Shows a level button that stays locked until the saved highest won level is at least one below
 * its level, then shows that level's stored star count.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {

	public int level;
	public Sprite[] stars;
	public GameObject star;
	public GameObject tile;
	public GameObject lockedTile;
	
	private SpriteRenderer _spriteRenderer; 
	private bool _locked;

	void Start () {
		// Starts locked so the locked tile shows unless CheckLock unlocks it; SetStars must run
		// after CheckLock because it reads _locked.
		_locked = true;
		lockedTile.SetActive(true);
		tile.SetActive(false);
		_spriteRenderer = star.GetComponent<SpriteRenderer>();
		CheckLock();
		SetStars(PlayerPrefs.GetInt("Level" + level));
	}

	private void SetStars (int starCount) {
		if(!_locked) {
			// Indexes by the saved count, so stars needs an entry for the largest count ever
			// saved; a locked level always shows stars[0].
			_spriteRenderer.sprite = stars[starCount];
		} else {
			_spriteRenderer.sprite = stars[0];
		}
	}

	private void CheckLock () {
		int currLevel = PlayerPrefs.GetInt("CurrentLevel");
		// With CurrentLevel 0 (nothing saved), levels up to 1 unlock; after winning level 3, level
		// 4 unlocks.
		if(level <= currLevel + 1) {
			Unlock();
		}
	}

	private void Unlock () {
		_locked = false;
		lockedTile.SetActive(false);
		tile.SetActive(true);
	}

	public bool IsLocked() {
		return _locked;
	}
}
