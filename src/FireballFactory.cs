/*
 * Pools fireballs made from this object's children. SpitFireball moves one from the pool queue to
 * the in-use queue at the player's position, FixedUpdate moves every in-use one forward, and
 * RecycleFireballs returns them once they pass the camera or are deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FireballFactory : MonoBehaviour {
    public float fireballCost;
    public float fireballSpeed;
    public Camera cam;
    public float recycleDistance;

    private Queue<Transform> _pool;
    private Queue<Transform> _inUse;
    private Transform _mainChar;

    void Start() {
        _pool = new Queue<Transform>();
        for (int i = 0; i < transform.childCount; i++) {
            _pool.Enqueue(transform.GetChild(i));
        }
        _inUse = new Queue<Transform>();
        _mainChar = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void FixedUpdate() {
        if (!GameStatus.paused) {
            CharacterMovement characterMovement = _mainChar.GetComponent<CharacterMovement>();
            // Copying into a list gives indexed access to the queue's contents. Adding the
            // player's moveSpeed makes fireballs outpace the character by fireballSpeed.
            List<Transform> inUse = new List<Transform>(_inUse);
            float deltaPos = (fireballSpeed + characterMovement.moveSpeed) * Time.deltaTime;
            for (int i = 0; i < inUse.Count; i++) {
                inUse[i].position += new Vector3(deltaPos, 0, 0);
            }
            RecycleFireballs();
        }
    }

    public void SpitFireball() {
        if (_pool.Count > 0 && _pool.Peek() != null) {
            Transform fireball = _pool.Dequeue();
            fireball.gameObject.SetActive(true);
            fireball.localScale = new Vector3(0f, 0f, 0f);
            iTween.ScaleTo(fireball.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 1.5f, "easeType", iTween.EaseType.easeOutElastic));
            _inUse.Enqueue(fireball);
            // Placed 1.2 right and 0.3 down from the player; it grows from zero to full scale over
            // 1.5 s.
            fireball.position = _mainChar.position + new Vector3(1.2f, -0.3f, 0);
        } else {
            Debug.LogError("Insuficient number of fireballs");
        }
    }

    private void RecycleFireballs() {
        // Checks only the head: fireballs move in lockstep, so the oldest is farthest ahead, but a
        // deactivated fireball behind an active one waits until those ahead are recycled.
        while (_inUse.Count > 0 && (_inUse.Peek().position.x > cam.transform.position.x + recycleDistance || !_inUse.Peek().gameObject.activeSelf)) {
            Transform fireball = _inUse.Dequeue();
            fireball.gameObject.SetActive(false);
            _pool.Enqueue(fireball);
        }
    }

    public static void DestroyFireball(Transform fireball) {
        fireball.gameObject.SetActive(false);
    }
}
