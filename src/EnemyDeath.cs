using UnityEngine;
using System.Collections;

public class EnemyDeath : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Hides the parent object, not this one, half a second after the death animation starts.
	/// </summary>
	public void FireDeath()
	{		
		transform.GetComponent<Animator>().SetBool("FireDeath", true);
		
		StartCoroutine(HideObject());
	}
	
	IEnumerator HideObject()
	{
		yield return new WaitForSeconds(0.5F);

		transform.parent.gameObject.SetActive(false);
	}
}
