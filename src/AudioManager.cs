/*
 * Keeps the music and effects mute settings, persists them in PlayerPrefs and plays the song for
 * each app state on this object's AudioSource. Music muting acts on the AudioSource directly;
 * effects muting is only stored here and announced through the static OnVolumeChanged event.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
  
  public static event ChangeVolume OnVolumeChanged;

  public AudioClip mainMenuSong;
  public AudioClip gameSong;
  
  public enum AudioType {
    MusicVolume, EffectsVolume
  }

  private bool _musicMute;

  private bool _effectsMute;

  public delegate void ChangeVolume();

  public static void VolumeChanged() {
    // The null check is needed because raising an event with no subscribers would throw.
    if(OnVolumeChanged != null) {
      OnVolumeChanged();
    }
  }

  void Start () {
    LoadSavedData();
  }

  public void ChangeSong(AppController.AppState currentState) {
    switch(currentState) {
      case AppController.AppState.MainMenu:
        audio.clip = mainMenuSong;
        audio.Play();
        break;
      case AppController.AppState.Game:
        audio.clip = gameSong;
        audio.Play();
        break;
      // Store and None leave whatever clip is already playing untouched.
      case AppController.AppState.Store:
        break;
      case AppController.AppState.None:
        break;
    }
  }

  public void MuteAudio(AudioType type, bool mute) {
    if(type == AudioType.MusicVolume) {
      audio.mute = mute;
      _musicMute = mute;
    } else if (type == AudioType.EffectsVolume) {
      _effectsMute = mute;
    }
    // Both flags are saved on every change, and the event is raised only after saving.
    SaveData();
    VolumeChanged();
  }

  public bool IsMute(AudioType type) {
    if(type == AudioType.MusicVolume) {
      return _musicMute;
    } else if (type == AudioType.EffectsVolume) {
      return _effectsMute;
    }

    return false;
  }

  void SaveData() {
    if(_musicMute) {
      PlayerPrefs.SetInt(AudioType.MusicVolume.ToString(), 1);
    } else {
      PlayerPrefs.SetInt(AudioType.MusicVolume.ToString(), 0);
    }

    if(_effectsMute) {
      PlayerPrefs.SetInt(AudioType.EffectsVolume.ToString(), 1);
    } else {
      PlayerPrefs.SetInt(AudioType.EffectsVolume.ToString(), 0);
    }

    PlayerPrefs.Save();
  }

  /// <summary>
  /// GetInt returns 0 for a missing key, so a first run starts with both sounds on; the keys are
  /// the enum names MusicVolume and EffectsVolume, holding 1 for muted.
  /// </summary>
  void LoadSavedData() {
    if(PlayerPrefs.GetInt(AudioType.MusicVolume.ToString()) == 1) {
      audio.mute = true;
      _musicMute = true;
    } else {
      audio.mute = false;
      _musicMute = false;
    }

    if(PlayerPrefs.GetInt(AudioType.EffectsVolume.ToString()) == 1) {
      _effectsMute = true;
    } else {
      _effectsMute = false;
    }
  }
}
