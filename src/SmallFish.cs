/*
 * Handles a small fish's single ball hit with a hit animation, sound, a punch scale and a disabled
 * collider; nothing here re-arms it.
 */
using UnityEngine;

public class SmallFish : MonoBehaviour
{
	private bool alive;
	
	private Animator _anim;
	
	private CircleCollider2D _collider2D;
	
	void Start()
	{
		_anim = GetComponentInChildren<Animator>();
		_anim.SetBool("Hit", false);
		
		_collider2D = GetComponent<CircleCollider2D>();

		alive = true;
	}
	
	void Update()
	{
		
	}
	
	void OnCollisionEnter2D(Collision2D col){
				
		if(col.contacts[0].collider.tag == "Ball" && alive)
		{
			_anim.SetBool("Hit", true);
			audio.Play();
			_collider2D.enabled = false;
			iTween.PunchScale(gameObject, new Vector3(0.15f, 0.15f, 0.15f), 1.5f);

			alive = false;
		}
	
	}
}
