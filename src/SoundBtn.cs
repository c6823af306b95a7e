/*
 * Each click toggles global audio by setting AudioListener.volume to 0 or 1, and shows usedSprite
 * while muted.
 */
using UnityEngine;

public class SoundBtn : MonoBehaviour {

	public Sprite defaultSprite;
	public Sprite usedSprite;

	private SpriteRenderer _spriteRenderer;
	private bool _sound;

	void Start () {
		_spriteRenderer = GetComponent<SpriteRenderer>();
		_spriteRenderer.sprite = defaultSprite;
		// Start always calls SoundOn, so volume returns to 1 whenever this button starts.
		SoundOn();
	}

	public void SoundOn () {
		AudioListener.volume = 1;
		_spriteRenderer.sprite = defaultSprite;
		_sound = true;
	}

	public void SoundOff () {
		AudioListener.volume = 0;
		_spriteRenderer.sprite = usedSprite;
		_sound = false;
	}

	void OnMouseDown () {
		if(_sound) {
			SoundOff();
		} else {
			SoundOn();
		}
	}
}
