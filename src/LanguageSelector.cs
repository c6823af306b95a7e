/*
 * Keeps the UI language. The choices are the names of the text assets under Resources/Languages,
 * sorted. The saved choice, then the system language, then "English" is picked at Start. The next
 * and previous buttons cycle through the list with wrap-around, save the choice in PlayerPrefs and
 * set I18NDictionary's locale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LanguageSelector : MonoBehaviour  {

	private List<string> supported_languages;
	private string selected_language;
	
	// Use this for initialization
	void Start () {
		LoadSupportedLanguages();

		selected_language = PlayerPrefs.GetString("SelectedLanguage");
		if(string.IsNullOrEmpty(selected_language))
			selected_language = Application.systemLanguage.ToString();

		// A system language name such as "French" counts only if a language file has exactly that
		// name.
		if(!supported_languages.Contains(selected_language))
			selected_language = "English";

		this.transform.GetComponent<TextMesh>().text = I18NDictionary.Instance.Lang["language"];
	}

	public void NextLanguage(){
		// BinarySearch depends on the sort in LoadSupportedLanguages. Start must have run first so
		// the list and the selection exist.
		int i = supported_languages.BinarySearch(selected_language);
		i++;
		// This wraps past the end. With three languages, index 2 becomes 3 and then 0.
		if(i == supported_languages.Count)
			i = 0;
		selected_language = supported_languages[i];
		PlayerPrefs.SetString("SelectedLanguage", selected_language);
		PlayerPrefs.Save();
		I18NDictionary.Instance.Locale = selected_language;
		this.transform.GetComponent<TextMesh>().text = I18NDictionary.Instance.Lang["language"];
	}

	public void PreviousLanguage(){
		int i = supported_languages.BinarySearch(selected_language);
		i--;
		// This wraps before the start. Index 0 becomes -1 and then Count-1.
		if(i == -1)
			i = supported_languages.Count-1;
		selected_language = supported_languages[i];
		PlayerPrefs.SetString("SelectedLanguage", selected_language);
		PlayerPrefs.Save();
		I18NDictionary.Instance.Locale = selected_language;
		this.transform.GetComponent<TextMesh>().text = I18NDictionary.Instance.Lang["language"];
	}

	private void LoadSupportedLanguages(){
		supported_languages = new List<string>();
		TextAsset[] files = Resources.LoadAll<TextAsset>("Languages");
		foreach(TextAsset language_file in files)
			supported_languages.Add(language_file.name);
		supported_languages.Sort();
	}
}
