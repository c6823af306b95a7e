/*
 * Toggles mute for one audio type. The sprite switches between the starting sprite and
 * mutedTexture. The state is read back from AudioManager at Start and whenever OnVolumeChanged
 * fires.
 */
using UnityEngine;

public class VolumeButton : MonoBehaviour {
	
	public AudioManager audioManager;
	public AudioManager.AudioType type;
	public Sprite mutedTexture;
	
	private SpriteRenderer _spriteRenderer;
	private Sprite _defaultTexture;
	private Vector3 _originalScale;
	private bool _muted;

	// Use this for initialization
	void Start () {
		// This replaces any manager set in the inspector with the one on the object tagged
		// AppController.
		audioManager = GameObject.FindGameObjectWithTag("AppController").GetComponent<AudioManager>();
		AudioManager.OnVolumeChanged += Refresh;
		_spriteRenderer = gameObject.GetComponent<SpriteRenderer>();		
		// The editor sprite is stored before Refresh can change it, so unmuting can restore it.
		_defaultTexture = _spriteRenderer.sprite;		
		_originalScale = transform.localScale;
		
		Refresh();
	}
	
	// The event is static and outlives the scene, so a destroyed button stops listening.
	void OnDestroy(){
		AudioManager.OnVolumeChanged -= Refresh;
	}
	
	private void OnMouseDown(){		
		// While pressed, the button grows to 1.5 times its starting scale, so 2 becomes 3.
		transform.localScale = (1.5f) * _originalScale;
	}
		
	private void OnMouseUp(){
		transform.localScale = _originalScale;
		// The state flips on release, not on press.
		ChangeState(!_muted);
	}
	
	private void ChangeState(bool mute){
		if(mute){
			_spriteRenderer.sprite = mutedTexture;	
		}
		else{
			_spriteRenderer.sprite = _defaultTexture;
		}
		_muted = mute;
		audioManager.MuteAudio(type, mute);
	}
	
	public void Refresh(){
		// The state comes from the manager rather than _muted, so the button matches changes made
		// elsewhere.
		if(audioManager.IsMute(type)){
			_spriteRenderer.sprite = mutedTexture;	
			_muted = true;
		}
		else{
			_spriteRenderer.sprite = _defaultTexture;	
			_muted = false;
		}
	}
}
