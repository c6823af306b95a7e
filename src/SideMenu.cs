using UnityEngine;

public class SideMenu : MonoBehaviour {

	public GameObject playGameLabel;
	public GameObject mainTitle;

	public GameObject menuBlock;
	public GameObject menuBlockContent;

	public Sprite openMenu;
	public Sprite closeMenu;

	private bool _sideOpen;
		
	// Use this for initialization
	void Start () {
		_sideOpen = false;
		iTween.ScaleTo(playGameLabel, iTween.Hash("scale", new Vector3(1.1f,1.1f,1.1f), "looptype", "pingpong", "time", .75f, "easetype","linear"));
	}
	
	/// <summary>
	/// Each move is relative to the current position, so an open and a close cancel each other out:
	/// 3.5 for the block and 2.25 for the title.
	/// </summary>
	void OnMouseDown(){
		if(!_sideOpen){
			gameObject.GetComponent<SpriteRenderer>().sprite = closeMenu;
			playGameLabel.SetActive(false);
			menuBlockContent.SetActive(true);
			Vector3 initMenuBlockpos = menuBlock.transform.position;
			// The menu block slides left by 3.5 units when it opens.
			iTween.MoveTo(menuBlock, iTween.Hash("position", initMenuBlockpos + new Vector3(-3.5f, 0.0f, 0.0f),"easetype","easeOutElastic","time", 1f));
			
			Vector3 initMainTitlepos = mainTitle.transform.position;
			iTween.MoveTo(mainTitle, iTween.Hash("position", initMainTitlepos + new Vector3(-2.25f, 0.0f, 0.0f),"easetype","easeOutElastic","time", 1f));
			_sideOpen = true;
		}
		else{
			gameObject.GetComponent<SpriteRenderer>().sprite = openMenu;
			playGameLabel.SetActive(true);
			menuBlockContent.SetActive(false);
			Vector3 initMenuBlockpos = menuBlock.transform.position;
			// The menu block slides back right by 3.5 units when it closes.
			iTween.MoveTo(menuBlock, iTween.Hash("position", initMenuBlockpos + new Vector3(3.5f, 0.0f, 0.0f),"easetype","easeOutElastic","time", 1f));

			Vector3 initMainTitlepos = mainTitle.transform.position;
			iTween.MoveTo(mainTitle, iTween.Hash("position", initMainTitlepos + new Vector3(2.25f, 0.0f, 0.0f),"easetype","easeOutElastic","time", 1f));
			_sideOpen = false;
		}
	}
}
