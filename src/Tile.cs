/*
 * A breakable block. Each collision shows a reused dust effect, plays a sound at the tile, lowers
 * its hit points and switches to the broken sprite. At zero hit points it reports to
 * GameController.CountTile and deactivates.
 */
using UnityEngine;

public class Tile : MonoBehaviour {

	public Transform dustFxPrefab;
	public Sprite defaultSprite;
	public Sprite brokenSprite;
	public AudioClip tileSFX;
	public int startHp;

	private int _hp;
	private Transform _dustFx;
	private SpriteRenderer spriteRenderer;
	private GameController _gameController;

	void Start () {
		GameObject gameControllerObj = GameObject.FindGameObjectWithTag("GameController");
		_gameController = gameControllerObj.GetComponent<GameController>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = defaultSprite;
		_hp = startHp;
	}
	
	void Update () {
	
	}

	void OnCollisionEnter2D () {
		// One dust instance is created on the first hit and reused after that.
		if(_dustFx == null) {
			_dustFx = (Transform) Instantiate(dustFxPrefab);
		}
		_dustFx.position = transform.position + new Vector3(0, 0, -0.5f);
		// Switching the effect off and on triggers its enable behaviour again, even if it is still
		// active from the last hit.
		_dustFx.gameObject.SetActive(false);
		_dustFx.gameObject.SetActive(true);
		AudioSource.PlayClipAtPoint(tileSFX, this.transform.position);
		_hp--;
		spriteRenderer.sprite = brokenSprite;
		// With startHp 2, the first hit leaves 1 and shows the broken sprite, and the second hit
		// counts the tile; a startHp of 0 or less breaks on the first hit.
		if(_hp <= 0) {
			DestroyTile();
		}
	}

	private void DestroyTile () {
		_gameController.CountTile();
		// The tile is deactivated rather than destroyed, which also stops further collisions; the
		// dust instance stays in the scene.
		gameObject.SetActive(false);
	}
}
