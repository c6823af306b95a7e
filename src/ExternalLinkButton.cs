/*
 * Swaps the sprite while the pointer hovers and, on click, plays a punch-scale effect, waits one
 * second, then asks the hosting web page to open url in a new window.
 */
using UnityEngine;
using System.Collections;

public class ExternalLinkButton : MonoBehaviour {

	public Sprite defaultSprite;
	public Sprite mouseOverSprite;
	public string url;
	
	void OnMouseDown() {
		StartCoroutine(OpenLink());
	}

	void OnMouseEnter() {
		transform.GetComponent<SpriteRenderer>().sprite = mouseOverSprite;
	}

	void OnMouseExit() {
		transform.GetComponent<SpriteRenderer>().sprite = defaultSprite;
	}

	private IEnumerator OpenLink() {
		iTween.PunchScale(transform.gameObject, new Vector3(-0.35f, -0.35f, 0f), 0.5f);
		yield return new WaitForSeconds(1f);
		// Backslashes are escaped before quotes, so the added backslashes are not escaped again;
		// line breaks are stripped so the url stays inside the single-quoted JavaScript string,
		// and a null url becomes empty.
		string safeUrl = (url ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\n", "").Replace("\r", "");
		Application.ExternalEval("window.open('"+ safeUrl +"','_blank')");
	}
}
