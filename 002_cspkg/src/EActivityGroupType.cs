/// <summary>
/// The kind of an activity group, as the activity data gives it (ActivityGroupData.GroupType); it
/// picks the page layout the activity window shows the group in.
/// </summary>
public enum EActivityGroupType
{
    None = 0,
    ActivityCopy = 1,
    TimeLimitCopy = 2,
    OffLineCopy = 3,
    Vip = 4,
    ActivityShopHot = 5,
    ActivityShopSpecialGoods = 6,
    ActivityShopNormal = 7,
    EquipSale = 8,
    VipSale = 9,
    RechargeSale = 10,
    ActivityShopMonthCard = 11,
    Stamina = 12,
    Weixin = 13,
    OpenServerSale = 14,
}
