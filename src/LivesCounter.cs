using UnityEngine;

public class LivesCounter : MonoBehaviour {

	public Sprite lostSprite;

	/// <summary>
	/// The counter stays on screen and shows the life as lost.
	/// </summary>
	public void LoseLife () {
		GetComponent<SpriteRenderer>().sprite = lostSprite;
	}
}
