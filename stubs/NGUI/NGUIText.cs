// Stand-in of the NGUI widget kit: NGUIText, the text markup helpers ([rrggbb], [-], [b] ... symbols).
using UnityEngine;

public static class NGUIText
{
    /// <summary>
    /// When an NGUI markup symbol starts at index, moves index past it and returns true; otherwise
    /// leaves index as it is.
    /// </summary>
    public static bool ParseSymbol(string text, ref int index)
    {
        int length = text.Length;
        if (index + 3 > length || text[index] != '[') return false;

        if (text[index + 2] == ']')
        {
            if (text[index + 1] == '-') { index += 3; return true; }
            string sub = text.Substring(index, 3);
            switch (sub)
            {
                case "[b]": case "[i]": case "[u]": case "[s]": case "[c]":
                    index += 3;
                    return true;
            }
        }

        if (index + 4 > length) return false;
        if (text[index + 3] == ']')
        {
            string sub = text.Substring(index, 4);
            switch (sub)
            {
                case "[/b]": case "[/i]": case "[/u]": case "[/s]": case "[/c]":
                    index += 4;
                    return true;
            }
            if (IsHex(text[index + 1]) && IsHex(text[index + 2])) { index += 4; return true; }
        }

        // Of the longer symbols this stub knows only [/url] and hex colours, so [sub], [sup],
        // their closing tags and [url=...] stay in the text, unlike NGUI, which parses them.
        if (index + 6 > length) return false;
        if (text[index + 5] == ']')
        {
            if (text.Substring(index, 6) == "[/url]") { index += 6; return true; }
        }

        if (index + 8 > length) return false;
        if (text[index + 7] == ']')
        {
            bool hex = true;
            for (int i = 1; i < 7; ++i) if (!IsHex(text[index + i])) { hex = false; break; }
            if (hex) { index += 8; return true; }
        }

        if (index + 10 > length) return false;
        if (text[index + 9] == ']')
        {
            bool hex = true;
            for (int i = 1; i < 9; ++i) if (!IsHex(text[index + i])) { hex = false; break; }
            if (hex) { index += 10; return true; }
        }
        return false;
    }

    /// <summary>The text without its markup symbols.</summary>
    public static string StripSymbols(string text)
    {
        if (text == null) return null;
        System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
        for (int i = 0; i < text.Length; )
        {
            if (text[i] == '[' && ParseSymbol(text, ref i)) continue;
            sb.Append(text[i]);
            ++i;
        }
        return sb.ToString();
    }

    static bool IsHex(char ch)
    {
        return (ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F');
    }
}
