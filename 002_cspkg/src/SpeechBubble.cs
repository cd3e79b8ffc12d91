using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Dynamic speech bubble to show text with optional typewrite animation.
/// </summary>
public class SpeechBubble:MonoBehaviour {

    private bool typewriteInstant = false;
    private bool animating = false;
    private bool animated = true;
    private bool finished = false;
    private float defaultCharactersPerSecond = 20;
    private string textSection;

    // 完成时的回调
    public delegate void AccomplishDelegate();
    public event AccomplishDelegate EventAccomplished;

    public UILabel text;
    public UISprite background;
    protected Vector3 mSize = Vector3.zero;

    /// <summary>
    /// Indicates if the speech bubble is completed. 
    /// In case of typewriting it should not finish before the typewriter reaches end.
    /// </summary>
    public bool Completed { get { return finished; } }

    /// <summary>
    /// Indicates if speech bubble is currently animating.
    /// </summary>
    public bool Active { get { return animating; } }

    /// <summary>
    /// Used to set the text, resize the background and correct the widget.
    /// This should be overridden in extending classes and calling base method
    /// should be postponed until all updates are made.
    /// </summary>
    protected virtual void SetText(string tooltipText)
    {
        // Empty text is ignored, leaving the previous text and background size in place.
        if (text != null && !string.IsNullOrEmpty(tooltipText))
        {
            if (text != null)
                text.text = tooltipText;

            // An anchored background is sized by its anchors, so it is only resized here when not
            // anchored.
            if (background != null && !background.isAnchored)
            {
                Transform textTransform = text.transform;
                Vector3 localPos = textTransform.localPosition;
                Vector3 localScale = textTransform.localScale;

                mSize = text.printedSize;
                mSize.x *= localScale.x;
                mSize.y *= localScale.y;

                Vector4 backBorder = this.background.border;

                // Width is the scaled printed text plus both borders plus twice the gap between
                // the left border and the text offset, so the text stays centred with equal
                // padding.
                mSize.x += ((backBorder.x + backBorder.z) + (localPos.x - backBorder.x) * 2f);
                mSize.y += ((backBorder.y + backBorder.w) + (-localPos.y - backBorder.y) * 2f);

                background.width = Mathf.RoundToInt(mSize.x);
                background.height = Mathf.RoundToInt(mSize.y);
            }
        }
    }

    /// <summary>
    /// Show a piece of text.
    /// </summary>
    public void ShowSpeech(string text, bool typewrite)
    {
        if (string.IsNullOrEmpty(text))
            return;

        // Completed stays false until the whole text is shown, whether written instantly or by
        // typewriter.
        StopTypewriting();
        finished = false;
        textSection = text;

        if (typewrite)
            StartCoroutine("WriteSections");
        else
            InstantWrite();
    }

    private void StopTypewriting()
    {
        StopCoroutine("WriteSections");
        animating = false;
    }

    /// <summary>
    /// Instantly write whole text.
    /// </summary>
    public void InstantWrite()
    {
        // Finishing twice is avoided, so EventAccomplished fires once per ShowSpeech.
        if (finished || string.IsNullOrEmpty(textSection))
            return;

        StopTypewriting();
        SetText(textSection);
        SetFinished();
    }

    private void SetFinished()
    {
        finished = true;
        if (EventAccomplished != null)
            EventAccomplished();
    }

    
    private IEnumerator WriteSections()
    {
        if (animated)
        {
            animating = true;
            int currentLength = 0;
            while (animating && currentLength < textSection.Length)
            {
                // ParseSymbol moves past an NGUI markup symbol at the index, so colour codes
                // appear whole rather than one character at a time.
                NGUIText.ParseSymbol(textSection, ref currentLength);
                SetText(textSection.Substring(0, Mathf.Min(++currentLength, textSection.Length)));
                // At 20 characters per second each step waits 0.05 seconds.
                yield return new WaitForSeconds(1f / defaultCharactersPerSecond);
            }
        }
        else
            SetText(textSection);

        // Also reached if animating was cleared before the text ended, so the callback still
        // fires.
        SetFinished();
    }

    

}
