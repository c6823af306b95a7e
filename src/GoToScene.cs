/*
 * On click, punches the object's scale, then after one second loads a scene chosen by action: the
 * next build index, the current one, index 0, or sceneIndex.
 */
using UnityEngine;
using System.Collections;

public class GoToScene : MonoBehaviour {

	public int sceneIndex;
	public loadAction action;

	/// <summary>
	/// sceneIndex is read only when action is Specific.
	/// </summary>
	public enum loadAction{
		Next,
		Reload,
		Menu,
		Specific
	}

	void Start () {
	
	}

	void OnMouseDown () {
		iTween.PunchScale(transform.gameObject, new Vector3(0.5f, 0.5f, 0f), 0.5f);
		switch (action) {
			case loadAction.Next:
				StartCoroutine(LoadScene(Application.loadedLevel + 1));
			break;

			case loadAction.Reload:
				StartCoroutine(LoadScene(Application.loadedLevel));
			break;

			case loadAction.Menu:
				StartCoroutine(LoadScene(0));
			break;

			case loadAction.Specific:
				StartCoroutine(LoadScene(sceneIndex));
			break;
		}
	}

	/// <summary>
	/// The one-second wait lets the punch effect play first; WaitForSeconds uses scaled time, so it
	/// does not finish while Time.timeScale is zero.
	/// </summary>
	private IEnumerator LoadScene(int index) {
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(index);
	}
}
