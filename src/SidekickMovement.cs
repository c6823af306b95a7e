using UnityEngine;

/// <summary>
/// Moves a collected sidekick after the player: it closes in to minDistance behind the player and
/// bobs between the player's height plus lowerLimit and plus upperLimit.
/// </summary>
public class SidekickMovement : MonoBehaviour {
    public float upperLimit;
    public float lowerLimit;
    public float accelerationX;
    public float minDistance;

    private const float BobSpeed = 1f;

    private Transform _player;
    private float _speedX;
    private float _offsetX;
    private float _offsetY;
    private bool _goingUp;

    /// <summary>
    /// Enabled when collected; the offsets start from where the sidekick was collected, so it does
    /// not jump to its place.
    /// </summary>
    void OnEnable() {
        if (_player == null) {
            _player = GameObject.FindGameObjectWithTag(Tag.player).transform;
        }
        _speedX = 0;
        _goingUp = true;
        _offsetX = transform.position.x - _player.position.x;
        _offsetY = transform.position.y - _player.position.y;
    }

    void FixedUpdate() {
        if (!GameStatus.paused) {
            // Speeds up every step until it reaches its place behind the player, then keeps it.
            float gap = -minDistance - _offsetX;
            _speedX += accelerationX;
            float stepX = _speedX * Time.fixedDeltaTime;
            if (Mathf.Abs(gap) <= stepX) {
                _offsetX = -minDistance;
                _speedX = 0;
            } else {
                _offsetX += stepX * Mathf.Sign(gap);
            }

            _offsetY += (_goingUp ? BobSpeed : -BobSpeed) * Time.fixedDeltaTime;
            if (_offsetY >= upperLimit) {
                _offsetY = upperLimit;
                _goingUp = false;
            } else if (_offsetY <= lowerLimit) {
                _offsetY = lowerLimit;
                _goingUp = true;
            }

            transform.position = new Vector3(_player.position.x + _offsetX, _player.position.y + _offsetY, transform.position.z);
        }
    }
}
