using UnityEngine;

public class SideMenu : MonoBehaviour {

	public GameObject playGameLabel;
	public GameObject mainTitle;

	public GameObject menuBlock;
	public GameObject menuBlockContent;

	public Sprite openMenu;
	public Sprite closeMenu;

	private bool _sideOpen;
	private Vector3 _menuBlockPos;
	private Vector3 _mainTitlePos;
		
	// Use this for initialization
	void Start () {
		_sideOpen = false;
		_menuBlockPos = menuBlock.transform.position;
		_mainTitlePos = mainTitle.transform.position;
		iTween.ScaleTo(playGameLabel, iTween.Hash("scale", new Vector3(1.1f,1.1f,1.1f), "looptype", "pingpong", "time", .75f, "easetype","linear"));
	}
	
	/// <summary>
	/// Each move goes from the resting positions taken at Start, so a tap during a move still ends
	/// at the right place: open is 3.5 left for the block and 2.25 for the title, close is back.
	/// </summary>
	void OnMouseDown(){
		if(!_sideOpen){
			gameObject.GetComponent<SpriteRenderer>().sprite = closeMenu;
			playGameLabel.SetActive(false);
			menuBlockContent.SetActive(true);
			// The menu block slides left by 3.5 units when it opens.
			iTween.MoveTo(menuBlock, iTween.Hash("position", _menuBlockPos + new Vector3(-3.5f, 0.0f, 0.0f),"easetype","easeOutElastic","time", 1f));
			
			iTween.MoveTo(mainTitle, iTween.Hash("position", _mainTitlePos + new Vector3(-2.25f, 0.0f, 0.0f),"easetype","easeOutElastic","time", 1f));
			_sideOpen = true;
		}
		else{
			gameObject.GetComponent<SpriteRenderer>().sprite = openMenu;
			playGameLabel.SetActive(true);
			menuBlockContent.SetActive(false);
			// The menu block slides back right to its resting position when it closes.
			iTween.MoveTo(menuBlock, iTween.Hash("position", _menuBlockPos,"easetype","easeOutElastic","time", 1f));

			iTween.MoveTo(mainTitle, iTween.Hash("position", _mainTitlePos,"easetype","easeOutElastic","time", 1f));
			_sideOpen = false;
		}
	}
}
