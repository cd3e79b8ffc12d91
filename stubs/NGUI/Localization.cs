// Stand-in of the NGUI widget kit: Localization, the text of a key in the loaded language (the key itself when missing).
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
    static Localization mInstance;

    /// <summary>The language files; each holds "KEY = text" lines.</summary>
    public TextAsset[] languages;

    public string startingLanguage = "English";

    Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    string mLanguage;

    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = Object.FindObjectOfType(typeof(Localization)) as Localization;
                if (mInstance == null)
                {
                    GameObject go = new GameObject("_Localization");
                    Object.DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<Localization>();
                }
            }
            return mInstance;
        }
    }

    /// <summary>Setting it loads the language file of that name, when there is one.</summary>
    public string currentLanguage
    {
        get { return mLanguage; }
        set
        {
            if (mLanguage == value) return;
            if (!string.IsNullOrEmpty(value) && languages != null)
            {
                for (int i = 0; i < languages.Length; ++i)
                {
                    TextAsset asset = languages[i];
                    if (asset != null && asset.name == value)
                    {
                        Load(asset);
                        return;
                    }
                }
            }
            mLanguage = value;
            mDictionary.Clear();
        }
    }

    void Awake()
    {
        if (mInstance == null) mInstance = this;
        if (string.IsNullOrEmpty(mLanguage)) currentLanguage = startingLanguage;
    }

    void OnDestroy() { if (mInstance == this) mInstance = null; }

    public void Load(TextAsset asset)
    {
        mLanguage = asset.name;
        Set(mLanguage, asset.text);
    }

    /// <summary>Reads "KEY = text" lines (blank lines and "//" comments skipped) as the dictionary of the language.</summary>
    public void Set(string languageName, string text)
    {
        mLanguage = languageName;
        mDictionary.Clear();
        if (text == null) return;
        foreach (string raw in text.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            if (line.Length == 0 || line.StartsWith("//")) continue;
            int eq = line.IndexOf('=');
            if (eq <= 0) continue;
            string key = line.Substring(0, eq).Trim();
            string val = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
            mDictionary[key] = val;
        }
    }

    public string Get(string key)
    {
        string val;
        if (key != null && mDictionary.TryGetValue(key, out val)) return val;
        return key;
    }
}
