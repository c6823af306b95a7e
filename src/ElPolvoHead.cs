/*
 * Marks the head dead on its first ball hit, playing the die animation, sound and a punch and
 * turning its collider off; IsAlive lets the legs follow.
 */
using UnityEngine;

public class ElPolvoHead : MonoBehaviour
{
	private bool _alive;
	
	private Animator _anim;
	
	private CircleCollider2D _collider2D;
	
	void Start()
	{
		_anim = GetComponent<Animator>();
		_anim.SetBool("Die", false);
		
		_collider2D = GetComponent<CircleCollider2D>();
		
		_alive = true;
	}
	
	public bool IsAlive()
	{
		return _alive;
	}
	
	void OnCollisionEnter2D(Collision2D col){
		if(col.contacts[0].collider.tag == "Ball" && _alive)
		{
			_anim.SetBool("Die", true);
			
			audio.Play();
			
			iTween.PunchScale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 1.0f);
			
			_collider2D.enabled = false;

			_alive = false;
		}
	}
}
