/*
 * Moves the character each physics step: constant forward motion plus vertical control from the
 * left half of the screen or the A key, then clamping to a height band and tilting toward a target
 * angle. In flappy mode holding the control pushes the rigidbody upward; otherwise the character
 * steps toward the tapped height. Forward position is reported to MissionManager as distance every
 * step. Start records the position and tuning values that ResetToOrigin restores.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterMovement : MonoBehaviour {
    public float charWidth;
    public float charHeight;
    public float verticalSpeed;
    public float moveSpeed;
    public float tiltAngle;
    public float rotationSpeed;
    public bool flappyMovement;
    public float flappyVerticalSpeed;
    public float maxHeight;
    public float minHeight;
    public Animator characterAnimator;
    public ParticleSystem bubbles;
    public AudioClip swimAudio;

    private bool _goingUp;
    private Vector3 _startingPosition;
    private float _startingVerticalSpeed;
    private float _startingSpeed;
    private float _startingRotationSpeed;
    private float _startingFlappyVerticalSpeed;
    private float _startingGravity;
    private AudioManager _audioManager;

    void Start () {
        _goingUp = false;
        _startingPosition = transform.position;
        _startingVerticalSpeed = verticalSpeed;
        _startingSpeed = moveSpeed;
        _startingRotationSpeed = rotationSpeed;
        _startingFlappyVerticalSpeed = flappyVerticalSpeed;
        _startingGravity = rigidbody2D.gravityScale;
        _audioManager = GameObject.FindGameObjectWithTag("AppController").GetComponent<AudioManager>();
	}

    void FixedUpdate() {
        if (!GameStatus.paused) {
            bool rotating = false;

            if (flappyMovement) {   
                if ((Input.GetMouseButton(0) && Input.mousePosition.x < Screen.width / 2) || Input.GetKey(KeyCode.A)) {
                    if (_goingUp) {
                        // Force is applied only when _goingUp was already true, so the first held
                        // step just sets the flag and pushing starts on the next step.
                        rigidbody2D.AddForce(flappyVerticalSpeed * Vector2.up);
                    }
                    _goingUp = true;
                    rotating = true;
                    characterAnimator.SetBool("Sinking", false);
                    bubbles.Play();
                    // Starts the swim clip only when it isn't already playing, so holding doesn't
                    // restart it every step.
                    if (!_audioManager.IsMute(AudioManager.AudioType.EffectsVolume) && !audio.isPlaying) {
                        audio.clip = swimAudio;
                        audio.Play();
                    }
                } else {
                    _goingUp = false;
                    rotating = true;
                    characterAnimator.SetBool("Sinking", true);
                    bubbles.Pause();
                }
            } else {
                if (Input.GetMouseButton(0)) {
                    if (Input.mousePosition.x < Screen.width / 2) {
                        // Depth is minus the camera's z, so with the camera at z -10 the point is
                        // taken 10 units in front of it, on the z = 0 plane.
                        Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -1 * Camera.main.transform.position.z));

                        // A dead zone of charHeight around the centre stops jitter: with
                        // charHeight 1 at y 2, a tap at y 2.4 does nothing and one at 2.6 moves
                        // up.
                        if (position.y > transform.position.y + charHeight / 2) {   // Moving up
                            transform.position += verticalSpeed * Time.fixedDeltaTime * Vector3.up;
                            _goingUp = true;
                            rotating = true;
                        } else if (position.y < transform.position.y - charHeight / 2) {    // Going down
                            transform.position += verticalSpeed * Time.fixedDeltaTime * Vector3.down;
                            rotating = true;
                        }
                    }
                }
            }

            if (transform.position.y >= maxHeight) {    // Don't go above the max height (screen)
                // Zeroing velocity as well as snapping position stops leftover force or gravity
                // from carrying the character past the bound on the next step.
                rigidbody2D.velocity = new Vector2(0, 0);
                transform.position = new Vector3(transform.position.x, maxHeight, transform.position.z);
                rotating = false;
                characterAnimator.SetBool("Sinking", false);
            } else if (transform.position.y <= minHeight) {     // Don't go below the min height (screen)
                rigidbody2D.velocity = new Vector2(0, 0);
                transform.position = new Vector3(transform.position.x, minHeight, transform.position.z);
                rotating = false;
                characterAnimator.SetBool("Sinking", false);
            }

            // Applied after clamping, so forward motion continues whatever the vertical state.
            transform.position += moveSpeed * Time.fixedDeltaTime * Vector3.right;

            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add(MonitoredVariables.Distance.ToString(), transform.position.x);
            MissionManager.UpdateData(MonitoredVariables.Distance, data);

            if (_goingUp && rotating) {
                // Lerp with rotationSpeed * deltaTime closes a fraction of the gap each step:
                // rotationSpeed 5 and a 0.02 s step cover roughly 10% of the remaining angle.
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(tiltAngle, Vector3.forward), rotationSpeed * Time.deltaTime);
            } else if (!_goingUp && rotating) { 
                // The target angle is twice the vertical velocity in degrees, e.g. -3 units/s
                // gives -6 degrees.
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(rigidbody2D.velocity.y * 2, Vector3.forward), rotationSpeed * Time.deltaTime);
            } else {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.identity, rotationSpeed * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// A negative x, behind the starting line, counts as zero distance.
    /// </summary>
    public float Distance {
        get {
            if (transform.position.x < 0) {
                return 0;
            } else {
                return transform.position.x;
            }
        }
    }

    /// <summary>
    /// Editor-only drawing of the charWidth by charHeight box, and of the tap target in green above
    /// or red below the dead zone, using the same test as FixedUpdate.
    /// </summary>
    void OnDrawGizmosSelected() {
        float charX = transform.position.x;
        float charY = transform.position.y;
        Vector3 upperLeft = new Vector3(charX - charWidth / 2, charY + charHeight / 2, 0);
        Vector3 upperRight = new Vector3(charX + charWidth / 2, charY + charHeight / 2, 0);
        Vector3 lowerLeft = new Vector3(charX - charWidth / 2, charY - charHeight / 2, 0);
        Vector3 lowerRight = new Vector3(charX + charWidth / 2, charY - charHeight / 2, 0);
        Gizmos.color = Color.white;
        Gizmos.DrawLine(upperLeft, upperRight);
        Gizmos.DrawLine(upperRight, lowerRight);
        Gizmos.DrawLine(lowerRight, lowerLeft);
        Gizmos.DrawLine(lowerLeft, upperLeft);

        if (!GameStatus.paused && Input.GetMouseButton(0)) {
            if (Input.mousePosition.x < Screen.width / 2) {
                Vector3 target = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -1 * Camera.main.transform.position.z));

                if (target.y > transform.position.y + charHeight / 2) { // High point

                    Gizmos.color = Color.green;
                    Gizmos.DrawSphere(target, 0.1f);
                } else if (target.y < transform.position.y - charHeight / 2) {  // Low point

                    Gizmos.color = Color.red;
                    Gizmos.DrawSphere(target, 0.1f);
                }
            }
        }
    }

    /// <summary>
    /// Restores the values captured in Start; rotation and rigidbody velocity are not reset here.
    /// </summary>
    public void ResetToOrigin() {
        transform.position = _startingPosition;
        verticalSpeed = _startingVerticalSpeed;
        moveSpeed = _startingSpeed;
        rotationSpeed = _startingRotationSpeed;
        flappyVerticalSpeed = _startingFlappyVerticalSpeed;
        rigidbody2D.gravityScale = _startingGravity;
    }
}
