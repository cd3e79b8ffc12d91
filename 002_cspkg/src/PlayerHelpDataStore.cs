using UnityEngine;

//帮助
public enum EPlayerHelpType
{
    /// <summary>
    /// None is -1, so Tips is 0 and Stronger is 1; ETipsType gives Stronger the value 0.
    /// </summary>
    None = -1,      // 默认类型(主要用于TIP详细界面而出)
    Tips,           // TIP帮助
    Stronger,       // 变强帮助
    Richer,         // 变富帮助
    HomeDefence,    // 防守帮助
    Diamond,        // 钻石帮助
};

//帮助项目的状态
public enum EPlayerHelpItemStatus
{
    /// <summary>
    /// None is 0.
    /// </summary>
    None,
    Upgrade,    // 升级-可进行建筑升级
    Build,      // 建造-可建造新建筑
    OpenPanel,  // 打开界面-可以查看资源矿
    WorldMap,   // 去打地图-自己防线没人职业可以去打自己防线
    Disable,    // 灰-永久不可推荐建筑
};
