/*
 * Shows one reward item as an icon with optional soul and book-chapter badges and an amount, and
 * opens or closes a name-and-description tooltip when tapped. Either Initialize overload fills the
 * widgets and stores the text ids that ShowDropRewardInfo reads, so one of them must run before
 * the first tap. The prop base data overload leaves the amount label untouched.
 */
using UnityEngine;


public class DropRewardController : MonoBehaviour
{
    public UISprite itemIconSprite;
    public UISprite soulSprite;
    public UISprite chapterSprite;
    public UILabel  itemNumLabel;

    string dropRewardNameTID;
    string dropRewardDescribe;

    public void Initialize(DropItemInfo itemInfo)
    {

        // Both badges are hidden first, so reusing the object for another item clears badges left
        // from the previous one.
        if (soulSprite != null)
        {
            soulSprite.gameObject.SetActive(false);
        }

        // The type check runs only when soulSprite is assigned, so a soul item without it shows no
        // badge. The same holds for chapterSprite with books.
        if (soulSprite != null && LogicalTypes.GetPropTypeByID(itemInfo.ItemID) == EPropType.EP_Soul)
        {
            soulSprite.gameObject.SetActive(true);
        }

        if (chapterSprite != null)
        {
            chapterSprite.gameObject.SetActive(false);
        }

        if (chapterSprite != null && LogicalTypes.GetPropTypeByID(itemInfo.ItemID) == EPropType.EP_Book)
        {
            chapterSprite.gameObject.SetActive(true);
            chapterSprite.spriteName = GUISpriteUtil.GetBookChapterSpriteName(itemInfo.ItemID);
        }

        if (itemIconSprite != null)
        {
            itemIconSprite.spriteName = itemInfo.ItemIcon;
        }

        if (itemNumLabel != null)
        {
            itemNumLabel.gameObject.SetActive(true);
            itemNumLabel.text = itemInfo.ItemNum.ToString();
        }

        dropRewardNameTID = itemInfo.ItemNameTID;
        dropRewardDescribe = itemInfo.ItemDescribe;
    }

	/// <summary>
	/// Same badge and icon logic as the other overload, reading ID, PicStr, NameTID and Description
	/// from the prop data.
	/// </summary>
	public void Initialize(LogicalPropBaseData itemInfo)
	{
        if (soulSprite != null)
        {
            soulSprite.gameObject.SetActive(false);
        }

        if (soulSprite != null && LogicalTypes.GetPropTypeByID(itemInfo.ID) == EPropType.EP_Soul)
        {
            soulSprite.gameObject.SetActive(true);
        }

        if (chapterSprite != null)
        {
            chapterSprite.gameObject.SetActive(false);
        }

        if (chapterSprite != null && LogicalTypes.GetPropTypeByID(itemInfo.ID) == EPropType.EP_Book)
        {
            chapterSprite.gameObject.SetActive(true);
            chapterSprite.spriteName = GUISpriteUtil.GetBookChapterSpriteName(itemInfo.ID);
        }

	    if (itemIconSprite != null) 
		{
			itemIconSprite.spriteName = itemInfo.PicStr;
		}

        dropRewardNameTID = itemInfo.NameTID;
        dropRewardDescribe = itemInfo.Description;
	}

    /// <summary>
    /// Acts as a toggle. If the tooltip now shown belongs to this object, it is hidden. Otherwise
    /// the localized name and description are joined by a line break and shown centred at this
    /// object's screen position, with this object passed as the owner so the next tap can recognise
    /// it.
    /// </summary>
    public void ShowDropRewardInfo()
    {
        if (GUIManager.Instance.GUICommonController.IsPopupTipsVisiable(gameObject))
        {
            GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);
        }
        else
        {
            string content = L10NUtil.GetText(dropRewardNameTID) + "\n" + L10NUtil.GetText(dropRewardDescribe);
            Vector3 screenPosition = UICamera.mainCamera.WorldToScreenPoint(transform.position);
            GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(content, screenPosition, UIWidget.Pivot.Center, 200, gameObject);
        }
    }
}  
