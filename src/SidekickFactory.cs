/*
 * Spawns and tracks sidekicks from a fixed pool of child objects. Each sidekick sits in one of
 * three collections: _pool when idle, _upForGrabbing once placed ahead of the camera, and the
 * _inUse stack once collected, whose count is the remaining lives. FixedUpdate places one at
 * random intervals and recycles uncollected ones left behind; AddSidekick, LoseSidekick and Reset
 * move them between the collections, and SetFireshieldActive applies the angry look to collected
 * ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SidekickFactory : MonoBehaviour {
    public float minInterval;  // In seconds
    public float deltaInterval;
    public float minHeight;
    public float maxHeight;
    public Camera cam;
    public float drawDistance; // The distance from the camera's x to draw a new sidekick
    public float recycleDistance;   // Distance from the camera's x to the sidekick to deactivate / recycle it
    public float[] sidekickDistances;

    private List<Transform> _pool;
    private Stack<Transform> _inUse;
    private List<Transform> _upForGrabbing;
    private float _timer;   // Counts the time until the factory draws a new sidekick

    void Start() {
        _pool = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) {
            _pool.Add(transform.GetChild(i));
        }
        _inUse = new Stack<Transform>();
        _upForGrabbing = new List<Transform>();
        // The first spawn comes within deltaInterval, sooner than later ones can.
        _timer = Random.Range(0, deltaInterval);
    }

    void FixedUpdate() {
        if (!GameStatus.paused) {
            _timer -= Time.deltaTime;
            if (_timer <= 0) {
                RecycleUsedSidekicks(); // Calls the first time until the first interval finishes but it doesn't matter

                if (_pool.Count > 0) {
                    PlaceRandomSidekick();
                }

                // Later gaps range from minInterval to minInterval + deltaInterval, e.g. 2 and 3
                // give 2 to 5 s. If the pool is empty the spawn is skipped but the timer still
                // resets.
                _timer = minInterval + Random.Range(0, deltaInterval);
            }
        }
    }

    private void PlaceRandomSidekick() {
        // Integer Random.Range excludes the max, so index falls in 0..Count-1.
        int index = Random.Range(0, _pool.Count);
        Transform sidekick = _pool[index];

        SidekickMovement sidekickMovement = sidekick.GetComponent<SidekickMovement>();
        // Limits are symmetric about zero, up to 1 each way.
        float upperLimit = Random.Range(0f, 1f);
        sidekickMovement.upperLimit = upperLimit;
        sidekickMovement.lowerLimit = -upperLimit;
        sidekickMovement.accelerationX = Random.Range(0f, 0.5f);
        sidekickMovement.enabled = false; // Make sure it won't start moving until we have activated it
        sidekick.gameObject.SetActive(true);
        sidekick.position = new Vector3(cam.transform.position.x + drawDistance, Random.Range(minHeight, maxHeight), 0f);
        _upForGrabbing.Add(sidekick);
        _pool.RemoveAt(index);
    }

    private void RecycleUsedSidekicks() {
        if (_upForGrabbing.Count > 0) {
            // Backward iteration keeps indices valid as entries are removed.
            for (int i = _upForGrabbing.Count - 1; i >= 0; i--) {
                Transform sidekick = _upForGrabbing[i];
                // Recycled once more than recycleDistance behind the camera.
                if (cam.transform.position.x - sidekick.position.x > recycleDistance) {
                    _pool.Add(sidekick);
                    EnableAngryAnimation(sidekick, false);
                    _upForGrabbing.Remove(sidekick);
                    sidekick.gameObject.SetActive(false);
                }
            }
        }
    }

    public int GetRemainingLives() {
        return _inUse.Count;
    }

    public void LoseSidekick(int count) {
        // Asking for more than the current lives logs an error and loses none.
        if (count <= _inUse.Count) {
            for (int i = 0; i < count; i++) {
                // Stack order loses the most recently collected sidekick first. It returns to the
                // pool at once, so it can be placed again before its hit animation ends.
                Transform sidekick = _inUse.Pop();
                EnableAngryAnimation(sidekick, false);
                _pool.Add(sidekick);
                StartCoroutine(PlayHitAnimation(sidekick.gameObject));

                MissionManager.UpdateData(MonitoredVariables.PequenitoLost, new Dictionary<string, object>());
            }
        } else {
            Debug.LogError("It is impossible to lose more lives than the current amount");
        }
    }

    public void AddSidekick(Transform sidekick) {
        // The index is the count before the push, so the first collected gets
        // sidekickDistances[0]; the array needs an entry for each position. Disabling the collider
        // keeps it from being collected again.
        sidekick.GetComponent<SidekickMovement>().minDistance = sidekickDistances[_inUse.Count];
        _upForGrabbing.Remove(sidekick);
        _inUse.Push(sidekick);
        sidekick.GetComponent<SidekickMovement>().enabled = true;
        sidekick.GetComponent<Collider2D>().enabled = false;

        MissionManager.UpdateData(MonitoredVariables.PequenitoCollected, new Dictionary<string, object>());
    }

    private void EnableAngryAnimation(Transform sidekick, bool enable) {
        Animator sidekickAnimator = sidekick.GetComponentInChildren<Animator>();
        // Relies on the angry-eyes object being the second child.
        Transform angryEyes = sidekick.GetChild(1);
        angryEyes.gameObject.SetActive(enable);
        sidekickAnimator.SetBool("ChiliPower2", enable);
    }

    public void SetFireshieldActive(bool enable) {
        // Copies the stack so it can be walked by index; only collected sidekicks change.
        List<Transform> allSidekicks = new List<Transform>(_inUse);
        for (int i = 0; i < allSidekicks.Count; i++) {
            EnableAngryAnimation(allSidekicks[i], enable);
        }
    }

    /// <summary>
    /// Plays the death animation, then hides the sidekick after half a second if it is still in
    /// the pool, where it already is.
    /// </summary>
    private IEnumerator PlayHitAnimation(GameObject sidekick) {
        sidekick.transform.GetComponent<SidekickMovement>().enabled = false;
        // The collider is turned back on, undoing AddSidekick, so a later placement can be
        // collected.
        sidekick.GetComponent<Collider2D>().enabled = true;
        Animator sidekickAnimator = sidekick.transform.GetComponentInChildren<Animator>();
        sidekickAnimator.SetBool("Dead", true);
        yield return new WaitForSeconds(0.5f);
        sidekickAnimator.SetBool("Dead", false);
        // A sidekick that has left the pool meanwhile stays shown.
        if (_pool.Contains(sidekick.transform)) {
            sidekick.SetActive(false);
        }
    }

    public void Reset() {
        if (_upForGrabbing.Count > 0) {
            for (int i = _upForGrabbing.Count - 1; i >= 0; i--) {
                Transform sidekick = _upForGrabbing[i];
                _pool.Add(sidekick);
                EnableAngryAnimation(sidekick, false);
                _upForGrabbing.Remove(sidekick);
                sidekick.gameObject.SetActive(false);
            }
        }

        // Collected ones go through the hit animation, while uncollected ones above were hidden
        // straight away.
        while (_inUse.Count > 0) {
            Transform sidekick = _inUse.Pop();
            EnableAngryAnimation(sidekick, false);
            _pool.Add(sidekick);
            StartCoroutine(PlayHitAnimation(sidekick.gameObject));
        }

        _timer = Random.Range(0, deltaInterval);
    }

    /// <summary>
    /// Editor lines marking the spawn height band.
    /// </summary>
    void OnDrawGizmosSelected() {
        Gizmos.color = Color.green;
        Gizmos.DrawRay(new Vector3(transform.position.x - 0.5f, maxHeight, transform.position.z), Vector3.right);
        Gizmos.DrawRay(new Vector3(transform.position.x - 0.5f, minHeight, transform.position.z), Vector3.right);
        Gizmos.DrawLine(new Vector3(transform.position.x, minHeight, transform.position.z), new Vector3(transform.position.x, maxHeight, transform.position.z));
    }
}
