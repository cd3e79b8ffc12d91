/// <summary>
/// Holds the player-facing texts of the current language. The language is the "language" setting
/// (English when unset); its texts are the resource Localization/&lt;language key&gt;.
/// </summary>
public static class WILocalizationResources
{
    public const string DefaultLanguageKey = "en";

    private static LocalizationWording wording;

    /// <summary>
    /// Loaded on first use if Init has not run yet.
    /// </summary>
    public static ILocalizationWording Wording
    {
        get
        {
            if (wording == null)
            {
                Init();
            }
            return wording;
        }
    }

    public static void Init()
    {
        if (wording != null)
        {
            return;
        }
        wording = new LocalizationWording();
        string languageKey = WIConfig.GetConfig().GetProperty("language");
        if (string.IsNullOrEmpty(languageKey) || !wording.SetCurrentLanguage(languageKey))
        {
            wording.SetCurrentLanguage(DefaultLanguageKey);
        }
    }
}
