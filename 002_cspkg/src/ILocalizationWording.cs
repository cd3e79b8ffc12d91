/// <summary>
/// 本地文本信息内容接口
/// </summary>
public interface ILocalizationWording 
{
    string GetText(string key);
    string GetCurrentLanguageName();
    string GetCurrentLanguageKey();
    /// <summary>
    /// This is the only member here that changes state; it takes a language key and returns a bool.
    /// </summary>
    bool SetCurrentLanguage(string languageKey);

    string GetRandomShortHintText();
}
