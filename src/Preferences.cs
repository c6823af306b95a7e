/*
 * Holds PlayerPrefs key names in one place; the volume keys are taken from AudioManager.AudioType
 * member names when the class loads, so renaming those members changes the stored keys.
 */
using UnityEngine;

public class Preferences : MonoBehaviour {

    public static string musicVolume = AudioManager.AudioType.MusicVolume.ToString();
    public static string effectsVolume = AudioManager.AudioType.EffectsVolume.ToString();
    public const string pepperAccount = "PepperAccount";
    public const string language = "SelectedLanguage";

}
