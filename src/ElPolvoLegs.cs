/*
 * Gives the legs a brief hit reaction while the ElPolvoHead among their children is alive, and
 * turns the legs' collider off once the head dies.
 */
using UnityEngine;
using System.Collections;

public class ElPolvoLegs : MonoBehaviour
{
	private bool alive;
	
	private Animator _anim;
	private ElPolvoHead _elPolvoHead;
	private BoxCollider2D _collider2D;
	
	void Start()
	{
		_elPolvoHead = GetComponentInChildren<ElPolvoHead>();
		_anim = GetComponentInChildren<Animator>();
		_anim.SetBool("Hit", false);
		
		_collider2D = GetComponent<BoxCollider2D>();
	}
	
    /// <summary>
    /// Checked every frame, so the legs stop colliding as soon as the head reports dead.
    /// </summary>
    void Update() {
        if (_elPolvoHead.IsAlive()) {
            _collider2D.enabled = true;
        }
        else {
            _collider2D.enabled = false;
        }
    }

	void OnCollisionEnter2D(Collision2D col) {
        if (col.contacts[0].collider.tag == "Ball" && _elPolvoHead.IsAlive()) {
			StartCoroutine(Hit());
		}
	}
	
	IEnumerator Hit()
	{
		_anim.SetBool("Hit", true);
		
		iTween.PunchScale(gameObject, new Vector3(0.15f, 0.15f, 0.15f), 0.5f);
		
		yield return new WaitForSeconds(0.1f);
		
		_anim.SetBool("Hit", false);
	}
}
