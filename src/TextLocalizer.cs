/*
 * Keeps a UI Text showing the localized string for key. It refreshes when enabled and whenever
 * Localization raises onLocalize. Without a Text component or a key, it removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalizer : MonoBehaviour {
    Text text;
    public string key = string.Empty;
    void Awake () {
        text = GetComponent<Text>();

        if (text == null || string.IsNullOrEmpty(key))
        {
            enabled = false;
            Destroy(this);
            return;
        }
        Singleton<Localization>.Instance.onLocalize += OnLocalize;
	}

    private void OnEnable()
    {
        OnLocalize();
    }

    void OnLocalize()
    {
        text.text = Localization.Get(key);
	}
}
