/*
 * Fills one unlock entry with a "new" or count label, the item name, and either a building icon or
 * a sprite icon, switching the other icon off.
 */
using UnityEngine;

/// <summary>
/// Plain data holder. ID is read as a building ID or cast to EUnitTypeID, depending on IsBuilding.
/// </summary>
public class UnlockItemInfo
{
    public bool IsBuilding;
    public int ID;
    public bool IsNewlyUnlocked;
    public int UnlockNum;

    public string ItemName;
    public string ItemDesc;

    public UnlockItemInfo(int inID, int inUnlockNum, bool inIsBuilding, bool inIsNewlyUnlocked, string inItemName, string inItemDesc)
    {
        ID = inID;
        UnlockNum = inUnlockNum;
        IsBuilding = inIsBuilding;
        IsNewlyUnlocked = inIsNewlyUnlocked;
        ItemName = inItemName;
        ItemDesc = inItemDesc;
    }
}

public class UnlockItem : MonoBehaviour 
{
    public UISprite ItemIcon;
    public UILabel TextLabel;
    public BuildingIcon buildingIcon = null;
    public UILabel NameLabel;

    /// <summary>
    /// Null info leaves the widgets unchanged. Each widget reference is optional and is skipped
    /// when unassigned.
    /// </summary>
    public void SetUnlockItemInfo(UnlockItemInfo info)
    {
        if (info == null)
        {
            return;
        }

        if (TextLabel != null)
        {
            if (info.IsNewlyUnlocked)
            {
                TextLabel.text = L10NUtil.GetText("TID_NEW");
            }
            else
            {
                // The unlock count is shown only when the item is not newly unlocked.
                TextLabel.text = L10NUtil.GetNumberMultiplyFormat(info.UnlockNum);
            }
        }

        if(NameLabel != null)
        {
            NameLabel.text = info.ItemName;
        }

        if (info.IsBuilding)
        {
            if (ItemIcon != null)
            {
                ItemIcon.gameObject.SetActive(false);
            }
            if (buildingIcon != null)
            {
                buildingIcon.gameObject.SetActive(true);
                buildingIcon.ShowIcon(info.ID, 1);
            }
        }
        else
        {
            if (ItemIcon != null)
            {
                ItemIcon.gameObject.SetActive(true);
                // Non-building IDs are treated as research unit types to choose the icon's sprite
                // name.
                ItemIcon.spriteNameWidth = GUISpriteUtil.GetIconSpriteNameFromResearchItemID((EUnitTypeID)info.ID);
            }
            if(buildingIcon != null)
            {
                buildingIcon.gameObject.SetActive(false);
            }
        }
    }
}
