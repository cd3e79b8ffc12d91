/*
 * Shows one star-upgrade cost item for a hero. SetItemProperty takes the item name and required
 * count from the hero's star data: the soul item for a Soul entry, or the star equipment for the
 * current star level for a Star entry. It then reads how many the player's bag holds and renders
 * "owned/needed" in white when there are enough and in red otherwise. Clicking the button opens
 * the item's gain-approach panel with the item ID and that same text.
 */
using UnityEngine;

public class HeroStarUpItem : MonoBehaviour
{
    public enum StarItemType
    {
        Star,
        Soul,
    }

    private string itemName = string.Empty;
    private StarItemType type;
    private int curOwnItemCount;
    private int needItemCount;
    public UILabel maxItemNum;
    public UISprite itemSpirte;
    public UISprite bgSprite;
    public UIButton starUpBtn;
    public UISprite soulSprite;
    public UISprite lackSoulSprite;
    public GUIWindow_HeroInfoLvUp owner;

    /// <summary>
    /// Each call adds OnStarUpItemClick to the button's click list, so the item's name must be set
    /// here before any click is handled.
    /// </summary>
    public void SetItemProperty(StarItemType _type, HeroInfo _heroInfo)
    {
        type = _type;

        if (type == StarItemType.Soul)
        {
            itemName = _heroInfo.HeroStarData.GetUpgradeCostSoulName();
            needItemCount = _heroInfo.HeroStarData.GetUpgradeCostSoulNum(_heroInfo.StarLevel);

            // The soul sprite shows only for the Soul type and is hidden for Star.
            soulSprite.gameObject.SetActive(true);
        }
        else if (type == StarItemType.Star)
        {
            itemName = _heroInfo.HeroStarData.GetUpgradeCostStarEquipName(_heroInfo.StarLevel);
            needItemCount = _heroInfo.HeroStarData.GetUpgradeCostStarEquipNum(_heroInfo.StarLevel);

            soulSprite.gameObject.SetActive(false);
        }

        PropInfo propInfo = DataManager.Instance.PlayerBagData.GetPropInfo((int)LogicalTypes.PropNameToPropID(itemName));
        // An item missing from the bag counts as 0 owned.
        curOwnItemCount = propInfo != null ? propInfo.propCount : 0;

        if (bgSprite != null)
        {
            bgSprite.spriteNameWidth = GUISpriteUtil.GetPropSelectedSpriteName((int)LogicalTypes.PropNameToPropID(itemName));
        }

        maxItemNum.text = curOwnItemCount.ToString() + "/" + needItemCount.ToString();
        // Exactly enough, for example 5/5, counts as enough and shows in white.
        bool enough = curOwnItemCount >= needItemCount;
        maxItemNum.color = enough ? Color.white : Color.red;
        itemSpirte.spriteName = LogicalData.GetPropBaseDataByID((int)LogicalTypes.PropNameToPropID(itemName)).PicStr;

        EventDelegate.Add(starUpBtn.onClick, OnStarUpItemClick);
    }

    private void OnStarUpItemClick()
    {
        if (GUIManager.Instance.GUIPlayerBaseController.PropApproachWnd != null)
        { 
            GUIManager.Instance.GUIPlayerBaseController.PropApproachWnd.ShowPropGainApproachPanel((int)LogicalTypes.PropNameToPropID(itemName), maxItemNum.text);
        }
    }

}
