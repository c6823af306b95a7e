/*
 * Tracks whether a shield is up and grows or shrinks its sprite with a two-second elastic scale
 * tween.
 */
using UnityEngine;

public class BubbleShield : MonoBehaviour
{
	public ParticleSystem bubbles;
	public GameObject sprite;
	
	public bool alive;
	
	// Use this for initialization
	void Start ()
	{
		alive = false;
	}
	
	public void CreateShield()
	{
		alive = true;
		iTween.ScaleTo(sprite, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 2, "easeType", "easeOutElastic"));
	}
	
	public void DestroyShield()
	{
		alive = false;
		// The bubble burst plays while the sprite scales down to zero.
		bubbles.Play();
		iTween.ScaleTo(sprite, iTween.Hash("scale", new Vector3(0.0f, 0.0f, 0.0f), "time", 2, "easeType", "easeOutElastic"));
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
