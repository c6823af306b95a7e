/*
 * Handles fire touching an enemy: the enemy is hidden, an explosion plays at its position, and a
 * FireHit mission event names the source. If this object is tagged Fireball it is also
 * deactivated, which FireballFactory then treats as ready to recycle.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireHit : MonoBehaviour {
    public Transform bubbleExplosionPrefab;

    private Transform _bubbleExplosion;

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Enemy") {
            // Each FireHit instance creates one explosion lazily and reuses it; Clear then Play
            // restarts it at the new spot, so two quick hits share the same effect.
            if (_bubbleExplosion == null) {
                _bubbleExplosion = (Transform)Instantiate(bubbleExplosionPrefab);
            }

            _bubbleExplosion.position = other.transform.position;
            _bubbleExplosion.particleSystem.Clear();
            _bubbleExplosion.particleSystem.Play();
            other.gameObject.SetActive(false);

            if (this.tag == "Fireball") { // Hit by fireball
                FireballFactory.DestroyFireball(this.transform);

                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add(MonitoredVariables.FireHit.ToString(), "Fireball");
                data.Add("enemy", other.gameObject);
                MissionManager.UpdateData(MonitoredVariables.FireHit, data);
            } else {  // Hit by player's fire (fireshield)
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add(MonitoredVariables.FireHit.ToString(), "PlayerFireball");
                data.Add("enemy", other.gameObject);
                MissionManager.UpdateData(MonitoredVariables.FireHit, data);
            }
        }
    }
}
