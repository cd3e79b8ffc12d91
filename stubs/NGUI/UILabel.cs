// Stand-in of the NGUI widget kit: UILabel, a widget holding the text the game puts in it and its font settings.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }

    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    protected string mText = "";
    protected UIFont mFont;
    protected Font mTrueTypeFont;
    protected int mFontSize = 16;
    protected FontStyle mFontStyle = FontStyle.Normal;
    protected Effect mEffectStyle = Effect.None;
    protected Overflow mOverflow = Overflow.ShrinkContent;
    protected int mMaxLineCount = 0;
    protected int mSpacingX = 0;
    protected int mSpacingY = 0;
    protected bool mEncoding = true;
    protected bool mApplyGradient = false;

    public string text
    {
        get { return mText; }
        // This only stores the text, with null becoming empty; NGUI's label also marks itself for
        // redraw and, in the resizing overflow modes, changes its own size.
        set { mText = value ?? ""; }
    }

    public UIFont font { get { return mFont; } set { mFont = value; } }

    public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }

    public int fontSize { get { return mFontSize; } set { mFontSize = value; } }

    public FontStyle fontStyle { get { return mFontStyle; } set { mFontStyle = value; } }

    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }

    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }

    public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; } }

    public int spacingX { get { return mSpacingX; } set { mSpacingX = value; } }

    public int spacingY { get { return mSpacingY; } set { mSpacingY = value; } }

    public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }

    public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }

    /// <summary>
    /// The size the text takes: each character half the font size wide, lines broken at the widget
    /// width unless the label resizes freely.
    /// </summary>
    public Vector2 printedSize
    {
        get
        {
            string plain = mEncoding ? NGUIText.StripSymbols(mText) : mText;
            // A fixed width per character stands in for NGUI's measurement with the font's glyphs,
            // so these sizes differ from the real text layout.
            float charWidth = mFontSize * 0.5f + mSpacingX;
            float lineHeight = mFontSize + mSpacingY;
            float maxWidth = 0f;
            int lines = 0;
            foreach (string line in plain.Split('\n'))
            {
                float w = line.Length * charWidth;
                int wrapped = 1;
                if (mOverflow != Overflow.ResizeFreely && mWidth > 0 && w > mWidth)
                {
                    wrapped = Mathf.CeilToInt(w / mWidth);
                    w = mWidth;
                }
                lines += wrapped;
                if (w > maxWidth) maxWidth = w;
            }
            if (mMaxLineCount > 0 && lines > mMaxLineCount) lines = mMaxLineCount;
            return new Vector2(maxWidth, lines * lineHeight - mSpacingY);
        }
    }
}
