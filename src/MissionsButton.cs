/*
 * Pops the missions button in from zero scale with an elastic ease each time it is enabled, after
 * 0.1 s.
 */
using UnityEngine;

public class MissionsButton : MonoBehaviour {
	
	void OnEnable() {
		transform.localScale = new Vector3(0.0F,0.0F,0.0F);
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.0F,1.0F,1.0F), "easetype","easeOutElastic","time", 0.5f, "delay",0.1f));
	}
	void OnMouseDown(){
	}
}
