using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// The texts of one language, read from the resource Localization/&lt;language key&gt;: a JSON
/// object of text keys (TID_…) to texts. The object's "LANGUAGE_NAME" entry names the language.
/// A key without text reads as the key itself, so a missing text shows up on screen.
/// </summary>
public class LocalizationWording : ILocalizationWording
{
    public const string ResourceFolder = "Localization";
    public const string LanguageNameKey = "LANGUAGE_NAME";
    public const string ShortHintKeyPrefix = "TID_SHORT_HINT_";

    private Dictionary<string, string> texts = new Dictionary<string, string>();
    private List<string> shortHintKeys = new List<string>();
    private string currentLanguageKey = string.Empty;

    public string GetText(string key)
    {
        string text;
        if (key != null && texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    public string GetCurrentLanguageName()
    {
        return GetText(LanguageNameKey);
    }

    public string GetCurrentLanguageKey()
    {
        return currentLanguageKey;
    }

    public bool SetCurrentLanguage(string languageKey)
    {
        TextReader reader = null;
        WICore.GetTextReaderFromAppData(out reader, ResourceFolder, languageKey);
        if (reader == null)
        {
            WICore.GeneralWarning(string.Format("LocalizationWording: no texts for language {0}", languageKey));
            return false;
        }
        string json = reader.ReadToEnd();
        reader.Close();

        Dictionary<string, string> newTexts;
        try
        {
            newTexts = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
        }
        catch (JsonException ex)
        {
            WICore.GeneralError(string.Format("LocalizationWording: texts of language {0} are unreadable: {1}", languageKey, ex.Message));
            return false;
        }

        texts = newTexts ?? new Dictionary<string, string>();
        shortHintKeys = new List<string>();
        foreach (string key in texts.Keys)
        {
            if (key.StartsWith(ShortHintKeyPrefix))
            {
                shortHintKeys.Add(key);
            }
        }
        currentLanguageKey = languageKey;
        return true;
    }

    /// <summary>
    /// One of the TID_SHORT_HINT_… texts at random, or an empty string when the language has none.
    /// </summary>
    public string GetRandomShortHintText()
    {
        if (shortHintKeys.Count == 0)
        {
            return string.Empty;
        }
        return texts[shortHintKeys[WICore.RandomNumberGenerator.Next(shortHintKeys.Count)]];
    }
}
