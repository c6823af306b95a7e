/*
 * When the game-over panel is enabled, shows the run's distance, the coins collected and the saved
 * pepper total. While GameStatus.GameOver is set, it also adds the coins to the saved
 * PepperAccount, refreshes missions and animates the total counting up. The count-up starts before
 * the save.
 */
using UnityEngine;
using System.Collections;

public class GameOverMenu : MonoBehaviour {

	public TextMesh distance_text;
	public TextMesh peppers_text;
	public TextMesh total_peppers_text;

	private GameObject player;
	private CharacterStatus char_status;

	// Use this for initialization
	void OnEnable () {
		//Get character information
		player = GameObject.FindGameObjectWithTag("Player");
		char_status = player.GetComponent<CharacterStatus>();
		
		// Distance is the player's x position truncated toward zero, so 123.9 shows as "123m".
		distance_text.text = ((int)player.transform.position.x).ToString() + "m";
		peppers_text.text = char_status.coinsCollected.ToString();
		total_peppers_text.text = PlayerPrefs.GetInt("PepperAccount").ToString();


		//Only first time. Update peppers count after an animation
		if(GameStatus.GameOver){
			StartCoroutine(AddPeppers());
			MissionManager.RefreshActiveMissions();
			//Add total peppers to disk
			PlayerPrefs.SetInt("PepperAccount", PlayerPrefs.GetInt("PepperAccount") + char_status.coinsCollected);
			PlayerPrefs.Save();
		}

	}

	IEnumerator AddPeppers(){
		int newPeppers = char_status.coinsCollected, storedPeppers = PlayerPrefs.GetInt("PepperAccount");

		yield return new WaitForSeconds(1.4f);
		iTween.PunchScale(distance_text.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.2f);
		yield return new WaitForSeconds(0.4f);
		iTween.PunchScale(peppers_text.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.2f);
		yield return new WaitForSeconds(0.4f);

		// There is one step per coin, 0.2 s each, after a 2.2 s lead-in, so 50 coins take 10 more
		// seconds. With zero coins the total stays as it was.
		for(int i=0; i<newPeppers; i++){
			storedPeppers++;
			total_peppers_text.text = storedPeppers.ToString();
			iTween.PunchScale(total_peppers_text.gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.1f);
			yield return new WaitForSeconds(0.2f);
		}
	}
}
