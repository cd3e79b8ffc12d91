/*
 * Shows a prop icon: a background sprite picked by prop ID, the prop's own picture, and an overlay
 * only for books (a chapter sprite) or souls. Show first hides both overlays, so reusing the item
 * for a different prop never leaves a stale one visible.
 */
using UnityEngine;

public class GUIPropItem : MonoBehaviour
{
    public UISprite bgSprite;

    public UISprite propSprite;

    public UISprite bookChapterSprite;

    public UISprite soulSprite;

    /// <summary>
    /// Unlike Show, this does not check for null, so both overlay sprites must be assigned before
    /// calling it.
    /// </summary>
    public void HideSoulAndBookSprite()
    {
        this.bookChapterSprite.gameObject.SetActive(false);
        this.soulSprite.gameObject.SetActive(false);
    }

    public void Show(int propID)
    {
        if (this.bookChapterSprite != null)
        {
            this.bookChapterSprite.gameObject.SetActive(false);
        }
        if (this.soulSprite != null)
        {
            this.soulSprite.gameObject.SetActive(false);
        }
        if (this.bgSprite != null)
        {
            this.bgSprite.spriteNameWidth = GUISpriteUtil.GetPropSelectedSpriteName(propID);
        }
        if (this.propSprite != null)
        {
            // When the prop ID has no base data, the icon keeps its previous sprite.
            LogicalPropBaseData propBaseDataByID = LogicalData.GetPropBaseDataByID(propID);
            if (propBaseDataByID != null)
            {
                this.propSprite.spriteNameWidth = propBaseDataByID.PicStr;
            }
        }
        EPropType propTypeByID = LogicalTypes.GetPropTypeByID(propID);
        // Only books and souls turn an overlay back on; stars, disposable props and other types
        // keep both hidden.
        switch (propTypeByID)
        {
        case EPropType.EP_Book:
            if (this.bookChapterSprite != null)
            {
                this.bookChapterSprite.gameObject.SetActive(true);
                this.bookChapterSprite.spriteNameWidth = GUISpriteUtil.GetBookChapterSpriteName(propID);
            }
            break;
        case EPropType.EP_Soul:
            if (this.soulSprite != null)
            {
                this.soulSprite.gameObject.SetActive(true);
            }
            break;
        case EPropType.EP_Star:
            break;
        case EPropType.EP_DisposableProp:
            break;
        }
    }
}
