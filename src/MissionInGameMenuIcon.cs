/*
 * Pause-menu icon behaviour that sets its mission's accomplished animation flag whenever the icon
 * is enabled.
 */
using UnityEngine;


public class MissionInGameMenuIcon : MonoBehaviour {
	private Mission _mission;

  public MissionInGameMenuIcon() : base() {}

  private void OnEnable() {
    // The null check covers the enable that happens before Mission is assigned.
    if (_mission != null && _mission.Accomplished) {
      gameObject.GetComponent<Animator>().SetBool("mission_accomplished", true);
    }
  }

  public Mission Mission {
    get { return _mission; }
    set { _mission = value; }
  }
}
