/*
 * Describes one popup button's text, sprites, tip, size and click callback, and gives it value
 * equality over its visual fields.
 */
using UnityEngine;
using System;

public class PopupButtonProperty
{
    public delegate void PopupButtonsClickHandler(PopupButton button);
    
    public PopupButtonsClickHandler OnClickBack;
    public string text;
    public string textSpriteName;
    public string iconSpriteName;
    public string backgroundSpriteName;
    public string tip;
    public string tipIcon;
    public int width = 150;
    public int height = 77;
    public int action;

    /// <summary>
    /// The icon and background sprites stay null, and the size stays 150 by 77, unless set
    /// afterwards.
    /// </summary>
    public PopupButtonProperty(string text, string textSpriteName, string tip = null, int action = 0, string tipIcon = "icon_res_gold")
    {
        this.text = text;
        this.tip = tip;
        this.textSpriteName = textSpriteName;
        this.action = action;
        this.tipIcon = tipIcon;
    }
        
    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is PopupButtonProperty))
        {
            return false;
        }

        // 避免资源点暂存的Button每次都要刷新
        PopupButtonProperty other = (PopupButtonProperty)obj;
        // The callback, action and tipIcon are not compared, so two properties that differ only in
        // those count as equal.
        return string.Equals(this.text, other.text) &&
               string.Equals(this.textSpriteName, other.textSpriteName) &&
               string.Equals(this.iconSpriteName, other.iconSpriteName) &&
               string.Equals(this.backgroundSpriteName, other.backgroundSpriteName) &&
               string.Equals(this.tip, other.tip) &&
               this.width == other.width &&
               this.height == other.height;
    }

    public override int GetHashCode()
    {
        // Sums the same seven fields that Equals compares, so equal properties give equal hashes;
        // overflow wraps under C#'s default unchecked arithmetic.
        return width
            + height
            + StringUtil.GetHashCode(text)
            + StringUtil.GetHashCode(textSpriteName)
            + StringUtil.GetHashCode(iconSpriteName)
            + StringUtil.GetHashCode(backgroundSpriteName)
            + StringUtil.GetHashCode(tip);
    }
}
