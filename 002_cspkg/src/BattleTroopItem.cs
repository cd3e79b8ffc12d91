/*
 * Displays one troop entry in a battle log: the icon sprite, the count formatted by the
 * localization helper, and the level text. Any widget left unassigned is skipped.
 */
using UnityEngine;

public class BattleTroopItem : MonoBehaviour
{
    public UISprite spriteIcon;
    public UILabel labelCount;
    public UILabel labelLevel;

    public void Show(string iconName, string count, string level)
    {
        if (spriteIcon != null)
        {
            spriteIcon.spriteNameWidth = iconName;
        }

        if (labelCount != null)
        {
            labelCount.text = L10NUtil.GetNumberMultiplyFormat(count);
        }

        if (labelLevel != null)
        {
            labelLevel.text = level;
        }
    }
}
