/*
 * Turns fire input into the character's pepper powers each physics step. Update latches taps and S
 * presses, and FixedUpdate reads and then clears them to decide whether fire is requested. With
 * spitFireball set, a request spends a full pepper bar on the fireshield or a fireball's cost on a
 * delayed Spit coroutine; otherwise holding fire breathes flame while draining pepper. While the
 * shield is on, pepper drains each step, and reaching zero undoes the drag, speed boost and
 * sidekick look that entering it set up. CharacterStatus holds the pepper level and shield flag
 * these steps share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAction : MonoBehaviour {
    public AudioClip audioChiliPower1;
    public float fireCost;
    public float fireshieldCost;
    public float fireshieldBoost;
    public Animator characterAnimator;
    public SidekickFactory sidekickFactory;
    public bool spitFireball;
    public FireballFactory fireballFactory;

    private CharacterStatus _status;
    private CharacterMovement _characterMovement;
    private GameObject _fireObject;
    private GameObject _fireshieldObject;
    private GameObject _fireballObject;
    private Transform _fireballFx;
    private bool _fire;
    private bool _tapped;
    private bool _keyPressed;
    private Camera hudCamera;
    private Camera uiCamera;
    private AudioManager _audioManager;

    void Start () {
        _status = transform.GetComponent<CharacterStatus>();
        _characterMovement = transform.GetComponent<CharacterMovement>();
        _fireObject = GameObject.FindGameObjectWithTag("PlayerFire");
        _fireObject.SetActive(false);
        _fireshieldObject = GameObject.FindGameObjectWithTag("PlayerFireball");
        _fireshieldObject.SetActive(false);
        _fireballFx = transform.FindChild("fx_ChiliPower1Fire");
        _fireballFx.gameObject.SetActive(false);
        // The HUD camera is looked up as the hud_camera child of the main camera's parent; it is
        // used only to hit-test taps in fireball mode.
        hudCamera = GameObject.FindGameObjectWithTag("MainCamera").transform.parent.FindChild("hud_camera").camera;
        _audioManager = GameObject.FindGameObjectWithTag("AppController").GetComponent<AudioManager>();
	}

    void FixedUpdate() {
        if (!GameStatus.paused) {
            // _fire is recomputed from scratch every step, so it holds only for the step its input
            // was seen.
            _fire = false;
            if (spitFireball) {
                // In fireball mode only a fresh tap or S press counts, not a held button.
                // Screen.width / 2 is integer division, so on a 1081-pixel-wide screen taps past x
                // 540 qualify.
                if ((_tapped && Input.mousePosition.x > Screen.width / 2) || _keyPressed) {
                    if (_keyPressed) {
                        _fire = true;
                    } else {
                        Vector3 worldPoint = hudCamera.ScreenToWorldPoint(Input.mousePosition);
                        // A zero-direction ray acts as a point test: the tap fires only if it
                        // lands on a collider tagged ClickingBg under the HUD camera, so taps on
                        // other HUD elements do not.
                        RaycastHit2D hit = Physics2D.Raycast(new Vector2(worldPoint.x, worldPoint.y), Vector2.zero);
                        if (hit.collider != null && hit.collider.gameObject.tag == "ClickingBg") {
                            _fire = true;
                        }
                    }
                }
            } else {
                // In breath mode a held button on the right half, or a held S, keeps firing every
                // step.
                if ((Input.GetMouseButton(0) && Input.mousePosition.x > Screen.width / 2) || Input.GetKey(KeyCode.S)) {
                    _fire = true;
                }
            }

            if (!_status.fireShield) {
                _fireshieldObject.SetActive(false);
                if (spitFireball) {
                    if (_fire) {
                        // Equality works because AddPepperPower clamps to maxPepperPower, so a
                        // full bar is exactly the max. The boost added here is subtracted again on
                        // exit further down.
                        if (_status.PepperPower == _status.maxPepperPower) {    // Enter fireshield mode
                            _status.fireShield = true;
                            _characterMovement.moveSpeed += fireshieldBoost;
                            _characterMovement.verticalSpeed += fireshieldBoost;
                            MissionManager.UpdateData(MonitoredVariables.FireShieldUsed, new Dictionary<string, object>());
                        } else if (_status.PepperPower >= fireballFactory.fireballCost) {
                            // While layer 1 is still in the attack state a fireball is under way,
                            // and skipping here keeps repeated requests from starting overlapping
                            // Spit coroutines.
                            if (!characterAnimator.GetCurrentAnimatorStateInfo(1).IsName("ChiliPower.ChiliPower1-attack")) {
                                StartCoroutine("Spit");
                                characterAnimator.SetBool("ChiliPower1", true);
                                PlayAudioClip(audioChiliPower1, 1);
                                MissionManager.UpdateData(MonitoredVariables.FireballUsed, new Dictionary<string, object>());
                            }
                        }
                    } else if (characterAnimator.GetBool("ChiliPower1")) {
                        characterAnimator.SetBool("ChiliPower1", false);
                    }
                } else {
                    if (_fire) {
                        if (_status.PepperPower == _status.maxPepperPower) {    // Enter fireshield mode
                            _status.fireShield = true;
                            _characterMovement.moveSpeed += fireshieldBoost;
                            _characterMovement.verticalSpeed += fireshieldBoost;
                            MissionManager.UpdateData(MonitoredVariables.FireShieldUsed, new Dictionary<string, object>());
                        } else if (_status.PepperPower > 0 && !_status.fireShield) {                // Breathe fire
                            _fireObject.SetActive(true);
                            // Drain scales with the step length: with fireCost 20 and a 0.02 s
                            // step, each step removes 0.4, so a bar of 100 lasts 5 s.
                            _status.AddPepperPower(-1 * fireCost * Time.deltaTime);
                        } else {
                            _fireObject.SetActive(false);
                        }
                    } else {
                        _fireObject.SetActive(false);
                    }

                    // The bool flips only on transitions, so FireballUsed is reported once per
                    // burst of breath rather than every step.
                    if (_fireObject.activeInHierarchy) {
                        if (!characterAnimator.GetBool("ChiliPower1")) {
                            characterAnimator.SetBool("ChiliPower1", true);
                            MissionManager.UpdateData(MonitoredVariables.FireballUsed, new Dictionary<string, object>());
                        }
                    } else if (characterAnimator.GetBool("ChiliPower1")) {
                        characterAnimator.SetBool("ChiliPower1", false);
                    }
                }
            }
    

            if (_status.fireShield) {
                // The shield lasts maxPepperPower / fireshieldCost seconds, e.g. 100 / 25 = 4 s;
                // since pepper clamps at 0, the exit branch runs on the first step after it
                // empties.
                if (_status.PepperPower > 0) {
                    characterAnimator.SetBool("ChiliPower2", true);
                    transform.rigidbody2D.drag = 5;
                    sidekickFactory.SetFireshieldActive(true);
                    _fireshieldObject.SetActive(true);
                    _status.AddPepperPower(-1 * fireshieldCost * Time.deltaTime);
                } else {    // Exit fireshield mode
                    characterAnimator.SetBool("ChiliPower2", false);
                    transform.rigidbody2D.drag = 1;
                    sidekickFactory.SetFireshieldActive(false);
                    _fireshieldObject.SetActive(false);
                    _status.fireShield = false;
                    _characterMovement.moveSpeed -= fireshieldBoost;
                    _characterMovement.verticalSpeed -= fireshieldBoost;
                }
            }
        }
        // Cleared even while paused, so a press made during a pause is discarded instead of firing
        // on resume.
        _tapped = false;
        _keyPressed = false;
    }

    /// <summary>
    /// A press is seen only in the frame it came in, which may have no physics step, so it is kept
    /// for the next one.
    /// </summary>
    void Update() {
        _tapped = _tapped || Input.GetMouseButtonDown(0);
        _keyPressed = _keyPressed || Input.GetKeyDown(KeyCode.S);
    }

    /// <summary>
    /// The pepper check happened before the 0.2 s delay and the cost is taken after it, clamped at
    /// 0 by AddPepperPower.
    /// </summary>
    IEnumerator Spit() {
        transform.localRotation = Quaternion.Euler(0, 30, 0);
        _fireballFx.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        _fireballFx.gameObject.SetActive(true);
        fireballFactory.SpitFireball();
        _status.AddPepperPower(-1 * fireballFactory.fireballCost);
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Each clip gets its own temporary object, destroyed after the clip's length, so overlapping
    /// plays don't cut each other off; nothing plays while effects are muted.
    /// </summary>
    private void PlayAudioClip(AudioClip clip, float volume) {
        if (!_audioManager.IsMute(AudioManager.AudioType.EffectsVolume)) {
            GameObject audioObject = new GameObject("oneShotAudio");
            AudioSource source = audioObject.AddComponent("AudioSource") as AudioSource;
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(audioObject, clip.length);
        }
    }

    /// <summary>
    /// Clears the shield state and drag the same way the exit branch does, but leaves moveSpeed and
    /// verticalSpeed untouched.
    /// </summary>
    public void Reset() {
        characterAnimator.SetBool("ChiliPower2", false);
        transform.rigidbody2D.drag = 1;
        sidekickFactory.SetFireshieldActive(false);
        _fireshieldObject.SetActive(false);
        _status.fireShield = false;
    }
}
