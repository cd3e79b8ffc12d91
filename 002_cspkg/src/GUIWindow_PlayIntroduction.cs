using UnityEngine;

public class GUIWindow_PlayIntroduction : GUIWindow
{
    const float contentLabelHeightOffset = 30f; //Hardcode!
    public UISprite backgroundSprite = null;
    public UIScrollView contentScrollView = null;
    public UILabel contentLabel = null;

    bool hasMovedScrollView = false;
    int originalBackgroundHeight = -1;

    protected override void Awake()
    {
        if (backgroundSprite == null)
        {
            WICore.GeneralError("Robin---backgroundSprite has not been related to a GameObject!");
        }
        if (contentScrollView == null)
        {
            WICore.GeneralError("Robin---contentScrollView has not been related to a GameObject!");
        }
        if (contentLabel == null)
        {
            WICore.GeneralError("Robin---contentLabel has not been related to a GameObject!");
        }
    }

    public void Show(string info)
    {
        contentLabel.text = info;
        float scrollViewHeight = contentScrollView.GetComponent<UIPanel>().height;
        float labelHeight = contentLabel.printedSize.y + contentLabelHeightOffset;
        float offSet = 0f;
        if (originalBackgroundHeight < 0)
        {
            originalBackgroundHeight = backgroundSprite.height;
        }
        backgroundSprite.height = originalBackgroundHeight;
        // A label shorter than half the panel shrinks the background by half the panel height; one
        // between half and full shrinks it by the unused space, e.g. panel 400, label 300 gives
        // 100. A taller label leaves the background as it is.
        if (labelHeight < scrollViewHeight * 0.5f)
        {
            offSet = scrollViewHeight * 0.5f;
            // The height is reduced from its original value, so repeated calls to Show do not accumulate.
            backgroundSprite.height -= (int)offSet;
        }
        else if (labelHeight >= scrollViewHeight * 0.5f && labelHeight <= scrollViewHeight)
        {
            // Turn the value to int cause neither a float nor a double cause the background sprite to display wrong
            offSet = scrollViewHeight - labelHeight;
            backgroundSprite.height -= (int)offSet;
        }
        base.Show(null, EGUIWindowPriority.High, EGUIWindowShowMode.Float);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        hasMovedScrollView = false;
    }

    protected override void Update()
    {
        // The flag is reset on enable and set here, so the scroll view is snapped back to
        // its start once after opening.
        if (!hasMovedScrollView)
        {
            contentScrollView.ResetPosition();
            hasMovedScrollView = true;
        }
    }
}
