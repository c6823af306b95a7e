/*
 * Reacts to a ball hit with a hit animation, sound and punch, and reports the hit to
 * MissionManager. Bloat then waits waitTime seconds, plays the bloat animation and re-arms the
 * fish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlowFish : MonoBehaviour
{
	public AudioClip audioBlow;
	public AudioClip audioBloat;
	
	public float force = 600;
	public float waitTime = 3; // how long fish should wait to inflate.
	
	/// <summary>
	/// False from a hit until Bloat finishes, so hits in that span are ignored.
	/// </summary>
	private bool alive;
	
	private Animator _anim;
	private SpriteRenderer _spriteRenderer;
	
	private CircleCollider2D _collider2D;

	void Start()
	{
		_anim = GetComponentInChildren<Animator>();
		_anim.SetBool("Hit", false);
		
		_spriteRenderer = GetComponent<SpriteRenderer>();
		
		_collider2D = GetComponent<CircleCollider2D>();

		alive = true;
	}
	
	/// <summary>
	/// Only the first contact's collider tag is checked. The collider is turned off so the ball
	/// cannot strike again during recovery.
	/// </summary>
	void OnCollisionEnter2D(Collision2D col){	
	
		if(col.contacts[0].collider.tag == "Ball" && alive)
		{
			_anim.SetBool("Hit", true);
			audio.Play();
			
			iTween.PunchScale(gameObject, new Vector3(0.85f, 0.85f, 0.85f), 1.5f);

			alive = false;
			MissionManager.UpdateData(MonitoredVariables.BlowfishHit, new Dictionary<string, object>());
			
			_collider2D.enabled = false;

			StartCoroutine(Bloat());
		}
	}
	
	IEnumerator Bloat()
	{
		yield return new WaitForSeconds(waitTime);
		
		_anim.SetBool("Bloat", true);
		_anim.SetBool("Hit", false);
		
		iTween.PunchScale(gameObject, new Vector3(0.25f, 0.25f, 0.25f), 1.5f);
		
		// Bloat stays set for one second before the fish returns to its normal state.
		yield return new WaitForSeconds(1F);
		
		_anim.SetBool("Bloat", false);
		
		alive = true;
		
		_collider2D.enabled = true;
	}
}
