/*
 * Holds one line of an upgrade preview: the kind of stat, its text key, the current value and the
 * amount the next level adds.
 */
using UnityEngine;
using msg;


public struct UpgradeItemInfo
{
    public EUpgradeItemType itemType;

    public string itemDesc;//升级提升项的描述的key,需要从表中获取实际文字
    public int itemCurLevelVal;//当前建筑的属性值,不一定全部都需要，有些数值加成等不是绝对数值，直接提但建筑的才直接写即可
    public int itemUpgradeAddVal;//升级后增加的属性值
    public UpgradeItemInfo(EUpgradeItemType type, string Name, int curValue, int addValue)
    {
        itemType = type;
        itemDesc = Name;
        itemCurLevelVal = curValue;
        itemUpgradeAddVal = addValue;
    }

    /// <summary>
    /// Copies all four fields; the itemDesc string reference is shared with other.
    /// </summary>
    public UpgradeItemInfo(UpgradeItemInfo other)
    {
        itemType = other.itemType;
        itemDesc = other.itemDesc;
        itemCurLevelVal = other.itemCurLevelVal;
        itemUpgradeAddVal = other.itemUpgradeAddVal;
    }
}
