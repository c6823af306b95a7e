/*
 * Pops the store button in from zero scale each time it is enabled, after 0.15 s, just after the
 * missions button's 0.1 s.
 */
using UnityEngine;

public class StoreButton : MonoBehaviour {
	
	void OnEnable() {
		transform.localScale = new Vector3(0.0F,0.0F,0.0F);
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.0F,1.0F,1.0F), "easetype","easeOutElastic","time", 0.5f, "delay",0.15f));
	}
	void OnMouseDown(){
	}
}
