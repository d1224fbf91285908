/*
 * Parses each TextAsset in languages into a table of key=value pairs and files it under the
 * asset's name. Keys are stored in upper case. Generate runs in Awake and selects the first
 * language. Both SetLanguage overloads swap CurrentData and raise onLocalize, and an options
 * change picks the language by its index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Localization : Singleton<Localization>
{
    public TextAsset[] languages;
    public Dictionary<string, string> CurrentData { get; private set; }
    Dictionary<string, Dictionary<string, string>> data;

    public static string Get(string key, bool orEmpty = false)
    {
        return Singleton<Localization>.Instance.GetString(key, orEmpty);
    }

    public event Action onLocalize;

    protected override void Awake()
    {
        Generate();

        Singleton<OptionsController>.Instance.onOptionsChanged+= OnOptionsChanged;
    }

    public void Generate()
    {
        data = new Dictionary<string, Dictionary<string, string>>();
        for (var i = 0; i < languages.Length; i++)
        {
            var strings = new Dictionary<string, string>();
            // A trailing '\r' from Windows line endings is removed by the Trim calls below.
            var lines = languages[i].text.Split(new char[] { '\n' });
            foreach (var l in lines)
            {
                var index = l.IndexOf('=');
                // Lines with no '=' are skipped, including blank lines.
                if (index == -1) continue;

                var key = l.Substring(0, index).Trim();
                // Only the first '=' splits the line, so "A=b=c" gives key A with value "b=c".
                var value = l.Substring(index + 1, l.Length - index - 1).Trim();

                // Dictionary.Add throws when two lines share a key, even if they differ only in
                // case.
                strings.Add(key.ToUpper(), value);
            }

            data.Add(languages[i].name, strings);
        }

        SetLanguage(0);
    }

    public void SetLanguage(string name)
    {
        if (!data.ContainsKey(name))
            return;

        CurrentData = data[name];
        if (onLocalize != null)
        {
            onLocalize();
        }
    }

    public void SetLanguage(int id)
    {
        // An id at or past the number of assets is ignored, and the current language is kept.
        if (id >= languages.Length)
            return;

        CurrentData = data[languages[id].name];
        if (onLocalize != null)
        {
            onLocalize();
        }
    }

    public string GetString(string key, bool orEmpty = false)
    {
        key = key.ToUpper();

        // Builds the tables lazily if a lookup comes before Awake.
        if (CurrentData == null && languages.Length > 0)
            Generate();

        if (!CurrentData.ContainsKey(key))
        {
            if (!orEmpty) Debug.LogWarning("Key not found: " + key);

            // A missing key yields the upper-cased key itself, or empty text when orEmpty is set,
            // which also suppresses the warning.
            return orEmpty ? string.Empty : key;
        }
        return CurrentData[key];
    }

    void OnOptionsChanged(OptionsData data)
    {
        SetLanguage(data.language);
    }
}
