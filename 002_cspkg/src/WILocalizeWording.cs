/*
 * Localizes the attached NGUI label or sprite from textKey through
 * WILocalizationResources.Wording. It runs once in Start, and after that again on enable or on a
 * language change.
 */
using UnityEngine;

/// <summary>
/// Attach this script to any object to have it's label or sprite properly localized on startup.
/// </summary>

public class WILocalizeWording : MonoBehaviour
{
    public string textKey;
    bool mStarted = false;   //开始显示多语言后， 需要监听多语言改变的消息

    void OnWILocalize(string languageKey)
    {
        // Calls before Start are ignored, so the first localization happens in Start.
        if (mStarted)
        {
            DoLocalize();
        }
    }

    void OnEnable ()
    {
        if (mStarted)
        {
            DoLocalize();
        }
    }
	
	void Start ()
    {
        mStarted = true;
        DoLocalize();
    }

    void DoLocalize()
    {
        UIWidget w = GetComponent<UIWidget>();
        UILabel lbl = w as UILabel;
        UISprite sp = w as UISprite;

        // If no key is given, use the existing value as a key
        if (string.IsNullOrEmpty(textKey) && lbl != null)
        {
            // The label's original text is kept as the key, so a later re-localization looks up
            // that same key and not the translated text.
            textKey = lbl.text;
        }

        // If we still don't have a key, leave the value as blank
        if (WILocalizationResources.Wording == null)
        {
            return;
        }
        string translation = string.IsNullOrEmpty(textKey) ? string.Empty : WILocalizationResources.Wording.GetText(textKey);

        if (lbl != null)
        {
            UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);

            // For the label of an input field, the translation becomes the placeholder text and
            // does not overwrite what the user typed.
            if (input != null && input.label == lbl)
            {
                input.defaultText = translation;
            }
            else
            {
                lbl.text = translation;
            }
        }
        else if (sp != null)
        {
            // For a sprite, the translated string is used as a sprite name, and the sprite is then
            // resized to its pixel size.
            sp.spriteName = translation;
            sp.MakePixelPerfect();
        }
    }
}
