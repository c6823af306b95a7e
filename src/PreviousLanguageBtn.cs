/*
 * Passes a tap on to the assigned LanguageSelector to move to the previous language.
 */
using UnityEngine;

public class PreviousLanguageBtn : MonoBehaviour {

	public LanguageSelector selector;
	
	private void OnMouseDown(){
		selector.PreviousLanguage();
	}
}
