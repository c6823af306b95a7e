using UnityEngine;

public class I18NText : MonoBehaviour {

    public string i18n_key;

    /// <summary>
    /// Labels subscribe only while enabled, so each takes the current text again when enabled.
    /// </summary>
    void OnEnable() {
        I18NDictionary.UpdateLabels += Refresh;
        Refresh();
    }

    void OnDisable() {
        I18NDictionary.UpdateLabels -= Refresh;
    }

    void Start() {
        if (!string.IsNullOrEmpty(i18n_key)) {
            // A key absent from the table throws on lookup.
            transform.GetComponent<TextMesh>().text = I18NDictionary.Instance.Lang[i18n_key];
        } else {
            Debug.LogWarning("Missing I18N key on game object " + gameObject.name);
        }
    }

    public void Refresh() {
        if (!string.IsNullOrEmpty(i18n_key)) {
            transform.GetComponent<TextMesh>().text = I18NDictionary.Instance.Lang[i18n_key];
        }
    }
}
