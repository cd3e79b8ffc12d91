// Stand-in of the NGUI widget kit: UITextList, a label showing the last paragraphs added to it.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
    public UILabel textLabel;

    public int paragraphHistory = 50;

    protected List<string> mParagraphs = new List<string>();

    public void Add(string text)
    {
        mParagraphs.Add(text);
        while (paragraphHistory > 0 && mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
        Rebuild();
    }

    public void Clear()
    {
        mParagraphs.Clear();
        Rebuild();
    }

    protected void Rebuild()
    {
        if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs.ToArray());
    }
}
