/*
 * Base for missions that listen to game reports, track active, accomplished and locked flags,
 * persist themselves and build their own on-screen objects. Activate subscribes UpdateInfo to
 * MissionManager's static event, and a subclass calls AccomplishMission when its goal is met,
 * which unsubscribes it and shows the warning. Each mission is saved with BinaryFormatter as
 * Base64 text in PlayerPrefs under its type name, and Load restores it and resubscribes it if it
 * was active. The warning and pause-menu icon are built lazily from Resources prefabs and labelled
 * from the type name and reward.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using System.Collections.Generic;


[Serializable]
public abstract class Mission {
  /// <summary>
  /// These three flags and any subclass fields are what Save writes; the GameObject references
  /// below are skipped.
  /// </summary>
  private bool _active = false;
  private bool _accomplished = false;
  protected bool _locked = false;

  [NonSerialized]
  private GameObject _inGameWarning;

  [NonSerialized]
  private GameObject _inGameMenuIcon;

  /// <summary>
  /// Shared by every mission, so the pause menu is searched for by tag only until it has been found
  /// once.
  /// </summary>
  [NonSerialized]
  private static GameObject _pauseMenu;

  // To be implemented in Mission subclass

  public abstract string NextMissionId();
  public abstract int GetReward();
  public abstract void UpdateInfo(MonitoredVariables variable,
      Dictionary<string, object> param);

  // Base class functions

  protected Mission() {
  }

  public string GetUniqueId() {
    // The type name serves as id, save key, prefab stem and text-key stem, so renaming a subclass
    // changes all of them.
    return GetType().Name;
  }

  public int GetScreenOrder() {
    // The type name must also be a MissionOrder member, or Enum.Parse throws.
    return (int)System.Enum.Parse(typeof(MissionOrder), GetUniqueId());
  }

  // Active state

  public bool Active {
    get { return _active; }
  }

  public void Activate() {
    _active = true;
    MissionManager.OnUpdateMissionInfo += new MissionManager.NewInfo(UpdateInfo);
  }

  private void Deactivate() {
    _active = false;
    // A new delegate removes the earlier subscription because delegates with the same target and
    // method compare equal.
    MissionManager.OnUpdateMissionInfo -= new MissionManager.NewInfo(UpdateInfo);
  }

  // Accomplished state

  public bool Accomplished {
    get { return _accomplished; }
  }

  /// <summary>
  /// The mission is not moved between MissionManager's lists here; RefreshActiveMissions does that
  /// later by checking Accomplished.
  /// </summary>
  protected void AccomplishMission() {
    _accomplished = true;
    Deactivate();
    ExhibitAccomplishedWarning();
  }

  private void ExhibitAccomplishedWarning() {
    // Reading InGameWarning builds the warning first if it does not exist yet.
    InGameWarning.SetActive(true);
  }

  // Locked state

  public bool Locked {
    get { return _locked; }
  }

  private void Unlock() {
    _locked = false;
    // Saving here persists the cleared flag, and the move lets ChooseRandomMission draw this
    // mission.
    Save();
    MissionManager.MoveMissionToAvailable(this);
  }

  public void UnlockNextMission() {
    // Only a mission still in the locked list is unlocked; a null id, an unknown id or an already
    // unlocked mission leaves everything as it is.
    if (NextMissionId() != null) {
      Mission nextMission = MissionManager.GetLockedMissionById(NextMissionId());
      if (nextMission != null) {
        nextMission.Unlock();
      }
    }
  }

  // Data persistence

  public void Save() {
    string missionName = GetType().Name;
    BinaryFormatter bf = new BinaryFormatter();
    MemoryStream ms = new MemoryStream();
    // Serializes this object with its subclass fields, such as an MHit5Blowfish hit count, and
    // stores the bytes as Base64 under the type name.
    bf.Serialize(ms, this);
    PlayerPrefs.SetString(missionName, Convert.ToBase64String(ms.GetBuffer()));
  }

  public static Mission Load(string missionName) {
    String str = PlayerPrefs.GetString(missionName);
    // A missing key gives an empty string, so the null returned below tells the caller to create a
    // fresh mission.
    if (!String.IsNullOrEmpty(str)) {
      BinaryFormatter bf = new BinaryFormatter();
      bf.Binder = new MissionBinder();
      MemoryStream ms = new MemoryStream(Convert.FromBase64String(str));

      // Trick to create a Mission from a string with its name
      Mission mission = (Mission)Convert.ChangeType(bf.Deserialize(ms), Type.GetType(missionName));
      // Subscriptions live in a static event and are not saved, so an active mission must be
      // hooked up again after loading.
      if (mission.Active) {
        MissionManager.OnUpdateMissionInfo += new MissionManager.NewInfo(mission.UpdateInfo);
      }
      return mission;
    }
    return null;
  }

  // Only mission types may be restored from saved data
  private sealed class MissionBinder : SerializationBinder {
    public override Type BindToType(string assemblyName, string typeName) {
      // The assembly name is ignored; only the type name is looked up.
      Type type = Type.GetType(typeName);
      if (type == null || !typeof(Mission).IsAssignableFrom(type)) {
        throw new SerializationException("Unexpected type in saved mission: " + typeName);
      }
      return type;
    }
  }

  // In-game warning generation

  public GameObject InGameWarning {
    get {
      if (_inGameWarning == null) {

        GameObject missionManager = GameObject.FindGameObjectWithTag("MissionManager");

        // Created inactive under the object tagged MissionManager; ExhibitAccomplishedWarning
        // shows it later.
        _inGameWarning = LoadGameObject("Prefabs/mission_warning_base", missionManager, false);
        
        LoadMissionIcon(_inGameWarning.transform.FindChild("icon_spot").gameObject);

        SetMissionIconLabels(_inGameWarning);

        // Set after labelling, replacing the position LoadGameObject gave it.
        _inGameWarning.transform.position = new Vector3(0, -3, 0);
      }
      return _inGameWarning;
    }
  }

  public GameObject InGameMenuIcon {
    get {
      if (_inGameMenuIcon == null) {

        GameObject pauseBody = null;

        if(_pauseMenu == null) {
          _pauseMenu = GameObject.FindGameObjectWithTag("PauseMenu");
        }

        if(_pauseMenu != null) {
          pauseBody = _pauseMenu.transform.FindChild("PauseMenu_body").gameObject;
        }

        // Without a pause menu the icon has no parent and is hidden just below.
        _inGameMenuIcon = LoadGameObject("Prefabs/mission_ingame_base", pauseBody, true);

        _inGameMenuIcon.AddComponent<MissionInGameMenuIcon>();
        // The component's OnEnable already ran during AddComponent, before this assignment, so the
        // accomplished animation can be set only on a later enable.
        _inGameMenuIcon.GetComponent<MissionInGameMenuIcon>().Mission = this;

        if(pauseBody == null) {
          _inGameMenuIcon.SetActive(false);
        }

        LoadMissionIcon(_inGameMenuIcon.transform.FindChild("icon_spot").gameObject);

        SetMissionIconLabels(_inGameMenuIcon);
      }
      return _inGameMenuIcon;
    }
  }

  private GameObject LoadGameObject(string path, GameObject parent, bool active) {
    GameObject prefab = Resources.Load<GameObject>(path);
    GameObject newObject = (GameObject)GameObject.Instantiate(prefab);
    float parentZ = 0;
    if (parent != null) {
      newObject.transform.parent = parent.transform;
      parentZ = parent.transform.position.z;
    }
    // x and y are set to zero in world space; z copies the parent's, or is 0 with no parent.
    newObject.transform.position = new Vector3(0, 0, parentZ);
    newObject.SetActive(active);

    return newObject;
  }

  private void SetMissionIconLabels(GameObject missionIcon) {
    Transform missionTitleTransform = missionIcon.transform.FindChild("mission_title");
    I18NText missionTitleText = missionTitleTransform.GetComponent<I18NText>();
    // Keys follow the type name, for example mission.MHit5Blowfish_title and
    // mission.MHit5Blowfish_description.
    missionTitleText.i18n_key = "mission." + GetType().Name + "_title";
    missionTitleText.Refresh();

    Transform missionDescriptionTransform = missionIcon.transform.FindChild("mission_description");
    I18NText missionDescriptionText = missionDescriptionTransform.GetComponent<I18NText>();
    missionDescriptionText.i18n_key = "mission." + GetType().Name + "_description";
    missionDescriptionText.Refresh();

    Transform missionValueTransform = missionIcon.transform.FindChild("active_body").FindChild("mission_value");
    TextMesh missionValue = missionValueTransform.GetComponent<TextMesh>();
    // The reward is shown as plain digits, for example 500.
    missionValue.text = GetReward().ToString();
  }

  private void LoadMissionIcon(GameObject parent) {
    // Example: MSwim1000Meters loads Prefabs/MSwim1000Meters_icon.
    GameObject missionIcon = LoadGameObject("Prefabs/" + GetType().Name + "_icon", parent, true);
    // Parenting does not change a new object's layer, so it is copied from the spot by hand.
    missionIcon.layer = parent.layer;
    missionIcon.transform.position = parent.transform.position;
    missionIcon.transform.localScale = new Vector3(1, 1, 1);
  }

  public void Reset() {
    // Only an accomplished mission changes: it becomes active and subscribed again, and once Unity
    // treats the destroyed warning as null, the InGameWarning getter builds a fresh one. Subclass
    // counters are left as they are.
    if (this.Accomplished) {
      _accomplished = false;
      Activate();
      GameObject.Destroy(_inGameWarning);
    }
  }

  public void Clean() {
    // The getters build new objects if either property is read again.
    GameObject.Destroy(_inGameWarning);
    GameObject.Destroy(_inGameMenuIcon);
  }
}
