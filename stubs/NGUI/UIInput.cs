// Stand-in of the NGUI widget kit: UIInput, a text field holding the value typed (or set) and its label; fires onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;

    public UILabel label;

    public int characterLimit = 0;

    public OnValidate onValidate;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected string mValue;
    protected string mDefaultText = "";

    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value;
            if (string.IsNullOrEmpty(mValue) && label != null) label.text = value;
        }
    }

    /// <summary>Each character passes onValidate (a 0 result drops it); the text is cut at characterLimit.</summary>
    public string value
    {
        get { return mValue ?? ""; }
        set
        {
            string text = value ?? "";
            if (onValidate != null)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < text.Length; ++i)
                {
                    char c = onValidate(sb.ToString(), sb.Length, text[i]);
                    if (c != 0) sb.Append(c);
                }
                text = sb.ToString();
            }
            if (characterLimit > 0 && text.Length > characterLimit) text = text.Substring(0, characterLimit);
            if (mValue == text) return;
            mValue = text;
            if (label != null) label.text = string.IsNullOrEmpty(text) ? mDefaultText : text;
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }
}
