/*
 * Fills a resource cost prompt with an icon, a formatted count and a background. The child objects
 * are looked up by name on each call before the values are set, and the count turns orange when
 * the resource is not enough.
 */
using UnityEngine;

public class ResoucePrompt : MonoBehaviour {

    protected UISprite ResIconSprite;
    protected UILabel ResCountLabel;
    protected GameObject ResBgGo;

    void InitObjectReference()
    {
        ResIconSprite = transform.FindChild("ResourcesIcon").gameObject.GetComponent<UISprite>();
        ResCountLabel = transform.FindChild("number").gameObject.GetComponent<UILabel>();
        ResBgGo = transform.FindChild("bg_3").gameObject;
    }

    public void SetResoucePromptInfo(string iconName, string ResCount, bool ResEnough = true, bool showBg = true)
    {
        // The child references are looked up again on every call rather than cached once.
        InitObjectReference();

        if (ResIconSprite != null)
        {
            ResIconSprite.spriteNameWidth = iconName;
        }
        if (ResCountLabel != null)
        {
            ResCountLabel.text = StringUtil.FormatNumber(ResCount);
            if (!ResEnough)
            {
                ResCountLabel.color = new Color(1f, 0.435f, 0f);
            }
            else
            {
                ResCountLabel.color = Color.white;
            }
        }
        // This call can only hide the background; passing showBg as true does not reactivate it.
        if (!showBg && ResBgGo != null)
        {
            ResBgGo.SetActive(false);
        }
    }
}
