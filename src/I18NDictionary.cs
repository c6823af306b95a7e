/*
 * Lazily creates one shared table of localized strings. The table is read from a Resources text
 * file named after the saved language or, if none is saved, the system language, with English as
 * the fallback. Setting Locale reloads the table and raises UpdateLabels so subscribed labels
 * refresh.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class I18NDictionary {

    public delegate void UpdateInterface();
    public static event UpdateInterface UpdateLabels;

    private static I18NDictionary instance;
    private Dictionary<string, string> lang;
    private string locale;

    private I18NDictionary() {
        // Uses the same key that Preferences.language names.
        locale = PlayerPrefs.GetString("SelectedLanguage");
        if (string.IsNullOrEmpty(locale)) {
            locale = Application.systemLanguage.ToString();
        }
        lang = GenerateLang();
    }

    public static I18NDictionary Instance {
        get {
            if (instance == null) {
                instance = new I18NDictionary();
            }
            return instance;
        }
    }

    private Dictionary<string, string> GenerateLang() {
        Dictionary<string, string> lang = new Dictionary<string, string>();
        // Resources.Load returns null when Languages/<locale> is missing; only English is tried
        // next, and if that is missing too, reading langFile.text throws.
        TextAsset langFile = Resources.Load<TextAsset>("Languages/" + locale);
        if (langFile == null) {
            Debug.LogWarning("Error loading I18n file. Loading default language.");
            // Overwrites locale, so Locale reports English after a fallback.
            locale = "English";
            langFile = Resources.Load<TextAsset>("Languages/" + locale);
        }
        using (StringReader reader = new StringReader(langFile.text)) {
            string[] keyAndValue = null;
            string line;
            while((line = reader.ReadLine()) != null) {
                // Each nonempty line is split on '=', e.g. "play=Play" maps play to Play. Text
                // after a second '=' is dropped, a line without '=' throws on index 1, and a
                // repeated key throws in Dictionary.Add.
                if(line.Length > 0) {
                    keyAndValue = line.Split('=');
                    lang.Add(keyAndValue[0], keyAndValue[1]);
                }
            }
            reader.Close();
        }
        return lang;
    }

    public Dictionary<string,string> Lang
    {
        get { return lang; }
    }

    public string Locale
    {
        get { return locale; }
        // The whole table is rebuilt before listeners are notified, so handlers read the new
        // strings.
        set {
            locale = value;
            lang = GenerateLang();
            if (UpdateLabels != null) {
                UpdateLabels();
            }
        }
    }
}
