using UnityEngine;

#region 枚举
/// <summary>
/// 成就领取类型
/// </summary>
public enum AchievementRewardType
{
    NONE = 0,		// 无
    DIAMOND = 1,	// 钻石
    PROP = 2,		// 道具
}

public enum AddFriendMessageSourceType
{
    NONE,						//没有任何来源
    FROM_MATCHING,				//从匹配界面而来
    FROM_LOG,					//从日志而来
    FROM_BATTLE,				//从游戏内部而来
    FROM_RECOMMEND				//从推荐界面而来
}

public enum AddFriendMessageType
{
    NONE = 0,
    REQUEST_MESSAGE = 1,
    RESPONSE_MESSAGE = 2,
}

//HeroMessageWindow 支持的类型 显示对应的不同字段
public enum EFriendFuncType
{
    NONE = 0,
    FUNC_LOG = 1,
    FUNC_FRIEND = 2,
    FUNC_TALK = 3,
    FUNC_REQUEST = 4
}

public enum ECollectBuildingResourceState
{
    None = 0,
    Wrecked = 1,
    Building = 2,
    Upgrading = 3,
    Empty = 4,
    Middle = 5,
    Full = 6,
    Collect = 7,
};

public enum EUISceneResource
{
    Home,
    World,
    League,
    Sweep,
    LeagueBattle,
}

// BuildingOperate
public enum BuildingOperateType
{
    BOT_None,
    BOT_Create,
    BOT_Upgrade,
};

public enum BuffName
{
    BN_Shake,       //抖动
    BN_Select,      //选中
    BN_Flame,       //火焰

    //技能BUFF相关
    BN_Treatment,   // 治疗
    BN_Smoke,       // 烟雾弹
    BN_Stun,        // 眩晕

    BN_Count,       //Buff的数量
};
#endregion

#region 枚举(2)
#if UNUSED_DUPLICATE
public enum ESkillType
{
    // 建造技能
    None,
    Artillery,
    Airstrike,
    Flare,
    Medkit,
    Smoke,
    Stun,
    AttackSpeedUp,
    CrystalArrow
};
#endif

// 地图鼠标动作状态，也就是鼠标当前状态
public enum EMapMouseAction
{
    //! 地图的基本状态
    MouseAction_Normal,
    //! 测试地形时往地形上添加物体
    MouseAction_AddObject,
    //! 测试地形时往地形上扔手雷
    MouseAction_Grenade,
    //! 建造时的状态
    MouseAction_Create,
    //! 地图升级状态
    MouseAction_Upgrade,
    //! 放置炮塔
    MouseAction_Turret,
    //! 放置隔离墙
    MouseAction_Wall,
    //! 拆除隔离墙
    MouseAction_DelWall,
    //没有动画时使用的伪接口，放势能，使用技能时用
    MouseAction_Pseudo_UseSkill,
    //2013/10/23 改版后，使用技能传送兵
    MouseAction_UseSkillMove,
    //2014/02/10 使用技能传送兵结束，在次点击按钮

    MouseAction_UseSkillMoveEnd
};

// 手机鼠标状态
public enum ECameraTouchStatus
{
    NoTouch = 0,
    OneTouch,
    TwoTouches
};

//! 一个点占据的空间
public enum ELocationOccupiedType
{
    LT_SINGLE_NONE,
    LT_SINGLE_UNIT,
    LT_SINGLE_BUILDING,
    LT_SINGLE_TRAP
};

public enum EActorStatus
{
    None,
    Inactive,
    Active,
    Dying,
    Destroyed
};

public enum EBattleInfoType
{
    BattleInfoNone = 0,
    BattleInfoFriend = 1,
    BattleInfoWorld = 2,
    BattleInfoLeague = 3,
};

public enum EBattleLogCategory
{
    /// <summary>
    /// Starts at 1, so a default(EBattleLogCategory) of 0 is not a named category.
    /// </summary>
    Battle = 1,
    Friend
};

public enum EBattleLogType
{
    //System message

    BattleLog_Home,				//!最初的系统设定
    BattleLog_Outpost,			//!国库
    BattleLog_EndlessLevel,		//!无限关卡
    BattleLog_NPCBase,			//!NPC基地
    BattleLog_PlayerBase,       //!玩家基地
};

public enum EBattleResult
{
    BattleResult_None = 0,           //没有战斗结果
    BattleResult_Win,       //你赢了
    BattleResult_Lost,       //你输了
    BattleResult_Invalid,       //战斗无效
};

public enum EBookCombineLimt
{
    None,//可以使用
    SourceLimt,//不可以使用，因为碎片不足允许使用MIN_LIMT个
    MoneyLimit,//不可以使用，因金钱不足
    HeroLevelLimit,//不可以使用，因主角等级未达到10级
    AlreadyCominbed,//兵书已经解锁不需再投入碎片合成
};

// 兵书类型ID
public enum EBookTypeID
{
    /// <summary>
    /// -1 is the failure value returned by BookTypeNameToBookTypeID. Each book's shard is the even
    /// ID and the book itself is the following odd ID.
    /// </summary>
    None = -1,
    BookType1Shard = 23000000,
    BookType1 = 23000001,
    BookType2Shard = 23000002,
    BookType2 = 23000003,
    BookType3Shard = 23000004,
    BookType3 = 23000005,
    BookType4Shard = 23000006,
    BookType4 = 23000007,
    BookType5Shard = 23000008,
    BookType5 = 23000009,
    BookType6Shard = 23000010,
    BookType6 = 23000011,
    BookType7Shard = 23000012,
    BookType7 = 23000013,
    BookType8Shard = 23000014,
    BookType8 = 23000015,
    BookType9Shard = 23000016,
    BookType9 = 23000017,
    BookType10Shard = 23000018,
    BookType10 = 23000019,
};

#if UNUSED_DUPLICATE
public enum EDriftingType
{
    None,
    Gold,
    Wood,
    Stone,
    Iron,
    Diamond,
    Coin,
    LotteryBox,// 勇士宝箱
    XP
}
#endif
#endregion

#region 常量(3)
public enum EBuildingAttackScopeType
{
    BAT_NONE,
    BAT_CIRCLE,
    BAT_CIRCLEHOLLOW_MORTAR,
    BAT_CIRCLEHOLLOW_MISSILELAUNCHER,
    BAT_CIRCLEMINE
}

// 建筑物的操作状态定义
public enum EBuildingOperationState
{
    EBS_Normal, //!< normal state
    EBS_Preview, //!< priview building for create
    EBS_Wrecked, //!< wrecked state
    EBS_Creating, //!< creating animation played
    EBS_Upgrading, //!< upgrading animation played
};

//2013/10/9 新手引导相关
public enum EActionType
{
    None,
    BuildUpgrade,
    Upgrade,
    Build,
    OpenPanel,
    WorldMap
};


// 技能
public struct CastSkillInfo
{
    public int damage;
    public int damageRadius;

    // 技能对单个目标的攻击范围
    public int damageRadiusAgainstTroops;

    public int randomRadius;
    public int timeBetweenHitsMS;
    public int numberOfHits;
    public int speed;
    public int LastFrame;
}

public struct DefencingBuildingButtonData
{
    public int nameData;
    public int level;
    public string name;
    public int uniqueIndex;
}

public enum EAddNonSynchronizableActorResult
{
    NotAdded,
    AddedToDefaultList,
    AddedToPendingList,
}

#endregion

#region 枚举(4)
/// <summary>
/// 子弹类型ID
/// 自动生成请勿更改
/// </summary>
public enum EAmmoTypeID
{
    /// <summary>
    /// -1 is the value returned when AmmoNameToAmmoID fails. The member names are matched exactly,
    /// including case, by the name parser.
    /// </summary>
    None = -1,
    boomcannon_projectile = 9000000,
    Cannonball = 9000001,
    flamethrower_projectile = 9000002,
    MortarAmmo_A = 9000003,
    ArtilleryAmmo = 9000004,
    HealAmmo = 9000005,
    HealerAmmo = 9000006,
    HealerAmmo_old = 9000007,
    FocusFireAmmo = 9000008,
    StunAmmo = 9000009,
    MissileAmmo = 9000010,
    RifleAmmo = 9000011,
    TurretAmmo = 9000012,
    MachineNestGunAmmo = 9000013,
    MachineGunAmmo = 9000014,
    TowerAmmo = 9000015,
    MortarAmmo_B = 9000016,
    BazookaAmmo = 9000017,
    TankShell = 9000018,
    BossMortar = 9000019,
    BarrageAmmo = 9000020,
    smoke_ammo = 9000021,
    GrenadierAmmo = 9000022,
};
#endregion

#region 资源类型id
public enum EAssetTypeID
{
    None,
    BaseFontReference,// 字体引用目录
    SharedSpriteReference,// 共用的图片引用目录
    InGameSpriteReference,// 游戏中专属的图片引用目录

    /// <summary>
    /// The building upgrade skins below appear to be offset by multiples of this value: for
    /// example, Cannon_LV2 is UnitBegin + 126 and Cannon_LV3 is UnitBegin + 226.
    /// </summary>
    IndexOffsetBetweenLevels = 100,

    // 以下是游戏里使用的资源
    // 单位开始
    UnitBegin = 1000000,

    // 单位类特殊资源类型
    WallSingle = UnitBegin + 52,
    WallDoubleLeft = UnitBegin + 53,
    WallDoubleRight = UnitBegin + 54,
    WallTriple = UnitBegin + 55,

    //建筑物汰换的资源
    Cannon_LV2 = UnitBegin + 126,
    /// <summary>
    /// Each level-3 skin sits exactly 100 above its level-2 skin, which keeps each level step equal
    /// to IndexOffsetBetweenLevels.
    /// </summary>
    Cannon_LV3 = UnitBegin + 226,

    FlameThrower_LV2 = UnitBegin + 124,
    FlameThrower_LV3 = UnitBegin + 224,

    BigBertha_LV2 = UnitBegin + 128,
    BigBertha_LV3 = UnitBegin + 228,

    /// <summary>
    /// Effects start just above UnitMax, so unit and effect ranges never overlap.
    /// </summary>
    UnitMax = 100000000,

    // 10 0000 000
    // 战场的效果特效资源
    EffectBegin = 100000001,
    Baozha01 = EffectBegin + 1,// 手雷爆炸
    Blast_boom01 = EffectBegin + 2,// 炮台炸出坑
    Cannon_shoot01 = EffectBegin + 3,//大炮射击
    Cannon_shoot02 = EffectBegin + 4,//大炮射击状态2
    Click01 = EffectBegin + 5,
    Click02 = EffectBegin + 6,
    Daoguang_fly01 = EffectBegin + 7,// 刀子飞的动画
    Die01 = EffectBegin + 8,//爆炸
    FlameThrower_hit01 = EffectBegin + 9,//火焰喷射撞击
    FlameThrower_shoot01 = EffectBegin + 10,//火焰喷射
    Flare_fly01 = EffectBegin + 11,
    Flare_hit01 = EffectBegin + 12,
    Flare_target01 = EffectBegin + 13,
    Heavy_fly01 = EffectBegin + 14,
    Hit01 = EffectBegin + 15,//加血
    Hit02 = EffectBegin + 16,//穿甲弹到达
    Hit03 = EffectBegin + 17,// boss 炮弹到达
    Huojian_fly01 = EffectBegin + 18,// 火箭"爆炸尾焰"
    Huoqiu_fly01 = EffectBegin + 19,// 冥海独有的
    Huoqiushu01 = EffectBegin + 20,
    Jian_fly01 = EffectBegin + 21,
    Jian_fly02 = EffectBegin + 22,
    Jian_fly03 = EffectBegin + 23,
    Cannon_fly01 = EffectBegin + 24,
    MachineGun_hit01 = EffectBegin + 25,
    Medic_fly01 = EffectBegin + 26,
    Medic_hit01 = EffectBegin + 27,
    Medic_hit02 = EffectBegin + 28,
    Medic_Shifa01 = EffectBegin + 29,// 医生施法
    Mortar_shoot01 = EffectBegin + 30,
    RocketAmmo = EffectBegin + 31,//火箭炮弹
    RocketAmmon02 = EffectBegin + 32,// 眩晕 buff 对应的帧动画特效
    Runshi_fly01 = EffectBegin + 33,// 跑式飞行动画
    ShockBomb_hit01 = EffectBegin + 34,
    ShockBomb_hit02 = EffectBegin + 35,
    Shoot01 = EffectBegin + 36,
    Shuiban01 = EffectBegin + 37,
    SmokeScrren_fly01 = EffectBegin + 38,
    SmokeScrren_hit01 = EffectBegin + 39,
    Tank_hit01 = EffectBegin + 40,// tank坦克爆炸特效
    Tank_hit02 = EffectBegin + 41,// tank坦克加农炮的冲击特效
    TankAmmo = EffectBegin + 42,
    Zooka_shoot01 = EffectBegin + 43,// zooka子弹击中去的特效展示
    ProjectShadow = EffectBegin + 44,// 3D 对应的阴影
    Wreck3x3_1 = EffectBegin + 45,
    Wreck4x4_1 = EffectBegin + 46,
    Wreck5x5_1 = EffectBegin + 47,
    FlyingWidget = EffectBegin + 48,// 主城友军兵种飞行的贴图
    UnUsed = EffectBegin + 49,// 开始建造和建造完毕1秒时间内显示的特效
    temp02 = EffectBegin + 50,//生产方格      

    // 制作建造中图片剪切的特效
    CreateingItem3By3 = EffectBegin + 51, //EBT_Building3By3建造中图
    CreateingItem4By4 = EffectBegin + 52, //EBT_Building4By4建造中图
    CreateingItem5By5 = EffectBegin + 53, //EBT_Building5By5建造中图

    // 制作升级中图片剪切的特效
    UpgradingItem3By3 = EffectBegin + 54, //EBT_Building3By3升级中图
    UpgradingItem4By4 = EffectBegin + 55, //EBT_Building4By4升级中图
    UpgradingItem5By5 = EffectBegin + 56, //EBT_Building5By5升级中图

    // 制作建造中进度条
    CreatingProgressBar = EffectBegin + 57, //长方形建造中进度条

    UnUsed01 = EffectBegin + 58, //KO图

    // 特效设置
    Villager = EffectBegin + 59,    //酒托特效
    SceneObjFlame = EffectBegin + 60,  // 火堆特效(场景流动资源)
    HeroGuardFloor = EffectBegin + 61,  //在主角脚下显示的亮圈
    HeroGuardFloor1 = EffectBegin + 62,  //在主角脚下显示的亮圈_关卡阵法

    APCFlag = EffectBegin + 63,// 建造时，APC导航标志
    CommonTip = EffectBegin + 64,// 通用的图片tips
    BubbleTips = EffectBegin + 65,// 气泡的图片
    BuildingUpgradeComplete = EffectBegin + 66,// 建筑升级完成的标记图片
    BuildingUpgradeTips = EffectBegin + 67,// 建筑可升级的图片标记

    DriftingSprite = EffectBegin + 68,// 物品漂浮图片
    DriftingText = EffectBegin + 69,// 文字飘浮

    UnUsed02 = EffectBegin + 70,

    // 野人换装新增图
    Denglubing01 = EffectBegin + 71,    // 野人更换装备的烟雾图
    Denglubing02 = EffectBegin + 72,   // 与denglubing01完全相同

    ResourceVehicle = EffectBegin + 73,

    PopupMenu = EffectBegin + 74,   // 建筑点击弹出列表

    CollectRes = EffectBegin + 75,

    AlphaToTexturePrefab = EffectBegin + 76,   // 通用的特效
    LoadingDoor = EffectBegin + 77,        // 关卡入口的门
    EditorUpArrow = EffectBegin + 78,      // 阵法编辑器使用
    EditorLeftArrow = EffectBegin + 79,    // 阵法编辑器使用
    EditorDownArrow = EffectBegin + 80,    // 阵法编辑器使用
    EditorRightArrow = EffectBegin + 81,   // 阵法编辑器使用
    AttackingScope = EffectBegin + 82,    // 攻击范围显示

    Medic_FlyGunBoat = EffectBegin + 83, // 神医飞艇挂在船上飞

    BuildingInfo = EffectBegin + 84, // 主城中炮台的轨迹范围

    FireworkEffect1 = EffectBegin + 85, //烟花1
    FireworkEffect2 = EffectBegin + 86, //烟花2
    SG_daoguang_fly02 = EffectBegin + 87, //刀光 关羽
    SG_Skills_daoguang_fly02 = EffectBegin + 88, //技能刀光 关羽
    SG_HeroLBshifa = EffectBegin + 89, //治疗动画
    /// <summary>
    /// EffectBegin + 90 and several later offsets have no member, so effect IDs are not contiguous.
    /// </summary>
    SG_Hero_zhangjiao01 = EffectBegin + 91, //张角庄稼效果
    SG_Skills_juqi01 = EffectBegin + 92, //技能气弯效果
    SG_Skills_daoguang_fly01 = EffectBegin + 93, //技能刀光 张角

    Fish01 = EffectBegin + 99, //用来作为鱼
    SG_cloud01 = EffectBegin + 100, //云
    SG_liushui = EffectBegin + 101, //流水背景
    SG_liushui01 = EffectBegin + 102,
    SG_liushui02 = EffectBegin + 103,
    SG_liushui03 = EffectBegin + 104,
    SG_liushui04 = EffectBegin + 105,
    SG_liushui05 = EffectBegin + 106,
    SG_liushui06 = EffectBegin + 107,
    SG_liushui07 = EffectBegin + 108,
    SG_Hero_scope01 = EffectBegin + 109, //张角脚底的攻击范围
    SG_Hero_zhangjiao02 = EffectBegin + 110, //张角圆轨迹
    SkillScreenEffect = EffectBegin + 119, //主技能界面技能范围tips指示效果
    Zooka_bullet_fly = EffectBegin + 120,
    SG_Snow01 = EffectBegin + 121,  //  正式服天气系统 下雪
    SG_river01 = EffectBegin + 122, //  正式服天气系统 水波

    SG_bird01 = EffectBegin + 123, //鸟满天飞
    SG_cloud_worldmap01 = EffectBegin + 124, //航拍美景云
    SG_Hailang01 = EffectBegin + 125,   //海浪
    SG_Hailang02 = EffectBegin + 126,   //海浪
    SG_Longjuanfeng01 = EffectBegin + 127,  //龙卷风
    SG_Boat01 = EffectBegin + 128,          //船飞来飞去
    SG_PolarBear = EffectBegin + 129,       //白熊（世界地图测试场景）
    SG_Eagle = EffectBegin + 130,           //老鹰（世界地图测试场景）  
    SG_Rain01 = EffectBegin + 131,           //下雨
    SG_Snow01_forScene = EffectBegin + 132,  //正式服场景下雪，左右飘动
    SG_Rain01_forScene = EffectBegin + 133,  //正式服场景下雨，左右飘动
    SG_Skills_medical01 = EffectBegin + 134, //治疗类SKILL
    /// <summary>
    /// The end marker for effects; the world-scene build IDs at 100000200 and above lie outside
    /// EffectBegin..EffectMax.
    /// </summary>
    EffectMax = EffectBegin + 135,


    // world scene build
    WBuildContainer = 100000200,         // 载具
    /// <summary>
    /// Continues sequentially from WBuildContainer, but 214, 217, 221 and 223 through 227 are
    /// skipped.
    /// </summary>
    WBuildElite = 100000201,
    WBuildHome = 100000202,
    WBuildInfinite = 100000203,
    WBuildMainPassDefence = 100000204,
    WBuildMainPassNPC = 100000205,
    WBuildMainPassNPCEmpty = 100000206,
    WBuildNPC = 100000207,
    WBuildOutpostMetal = 100000208,
    WBuildOutpostStone = 100000209,
    WBuildOutpostWood = 100000210,
    WBuildPlayer = 100000211,
    WBuildReg = 100000212,
    WBuildUnexplored = 100000213,
    WBuildGUIContainer = 100000215,
    WBuildGUIElite = 100000216,
    WBuildGUIInfinite = 100000218,
    WBuildGUIMainPassDefence = 100000219,
    WBuildGUIMainPassNPC = 100000220,
    WBuildGUINPC = 100000222,
    WBuildGUIUnexplored = 100000228,
    WBuildFlagRed = 100000229,
    WBuildFlagGreen = 100000230,
    WBuildFlagGUIRed = 100000231,
    WBuildFlagGUIGreen = 100000232,


    // UI资源
    UIBegin = 110000000,

    // 按钮类(按钮相关的配置文档目前放到UI/Button目录下)
    UIBtnModuleIconButton = UIBegin + 200,                      // 模块图标按钮
    UIBtnNavButtonLarge = UIBegin + 201,                        // 大导航按钮
    UIBtnTextButtonWithIcon = UIBegin + 202,                    // 图标按钮
    UIBtnTextButtonWithIconNumber = UIBegin + 203,              // 图标+数字按钮
    UIBtnTextButtonWarn = UIBegin + 204,                        // 提示性按钮--->比如升级按钮
    UIBtnWorldCoordinates = UIBegin + 205,                      // 世界坐标按钮
    UIBtnQQLogin = UIBegin + 206,                               // qq登入按钮
    UIBtnWXLogin = UIBegin + 207,                               // 微信登入按钮
    UIBtnNavButtonRound = UIBegin + 208,                        // 圆导航按钮
    UIBtnNavButtonRoundSmall = UIBegin + 209,                   // 小圆导航按钮

    // 窗口类(窗口相关的配置文档目前放到UI/Window目录下)
    UIWinFrindPanel = UIBegin + 1100,//好友窗口
    UIWinTaskPanel = UIBegin + 1101, //任务窗口
    UIWinMailPanel = UIBegin + 1102,// 邮箱窗口
    UIWinSetupPanel = UIBegin + 1103,
    UIWinTroopTraining = UIBegin + 1104,
    UIWinPlayerHelp = UIBegin + 1105,
    UIWinTrainingLevelInfo = UIBegin + 1106,// 1107 取经除妖 副本难度中等窗
    UIWinBag = UIBegin + 1107,
    UIWinDebug = UIBegin + 1108,
    UIWinBattleLog = UIBegin + 1109,
    UIWinLeagueUpgrade = UIBegin + 1110,
    UIWinLottery = UIBegin + 1111,
    UIWinFeedBack = UIBegin + 1112,
    UITipsPanel = UIBegin + 1113, // LandingPageView??   tip
    UIWinPVELevelsPanel = UIBegin + 1114,
    UIWinMyFriends = UIBegin + 1115,
    UIWinPVILevelsPanel = UIBegin + 1116,
    UIWinMall = UIBegin + 1117,
    UIWinOnceSweep = UIBegin + 1118,
    UIWinAchievementFeedback = UIBegin + 1119,
    UIWinAnnouncement = UIBegin + 1120,
    UIWinBuyCurrency = UIBegin + 1121,  // 购买体力、士气等货币界面
    UIWinPlayIntroduction = UIBegin + 1122,  //  游戏玩法界面

    // 控件类(控件相关的配置文档目前放到UI/小Panel目录下)
    UICtlPopupButtons = UIBegin + 2100,
    UICtlMaskAlpha50 = UIBegin + 2101,
    UICtlMessageBox = UIBegin + 2102,
    UICtlMessageList = UIBegin + 2103,
    UICtlWarningMessage = UIBegin + 2104,
    UICtlPopupTextTooltip = UIBegin + 2105,
    UICtlWorldOccupidStatus = UIBegin + 2106,
    UICtlPopupTooltip = UIBegin + 2107,
    UICtlWorldPopupButton = UIBegin + 2108,
    UICtlWorldTooltip = UIBegin + 2109,
    UICtlScreenBoundaryMask = UIBegin + 2110,
    UICtlLoginProgressBar = UIBegin + 2111,
    UICtlLoginInputPanel = UIBegin + 2112,
    UICtlHintMessage = UIBegin + 2113,
    UICtlLeagueUpLv1 = UIBegin + 2114,
    UICtlLeagueUpLv2 = UIBegin + 2115,
    UICtlLeagueUpLv3 = UIBegin + 2116,
    UICtlLeagueUpLv4 = UIBegin + 2117,
    UICtlLeagueUpLv5 = UIBegin + 2118,
    UICtlLeagueUpLv6 = UIBegin + 2119,
    UICtlSlideMenu = UIBegin + 2120,
    UICtlMaskAppReset = UIBegin + 2121,

    //以下资源是不进行考虑的
    #region 作为指引的一些 UI 控件，不需要描述达到何种兼容性什么的
    Dialogue = UIBegin + 3100, // 指引对话，适用一切分辨率
    Indicator = UIBegin + 3101,// 指引箭头，适用一切分辨率
    Finger = UIBegin + 3102,// 手指，适用一切分辨率
    MovieHUD = UIBegin + 3103,// 关于HUD 的设计，像跳过对话事件这样的UI 部件，适用任何分辨率
    Diagram = UIBegin + 3104,// Diagram 的设计，适用任何分辨率
    FrameUI = UIBegin + 3105,
    TipsWithButton = UIBegin + 3106,
    #endregion

    UIProfileLevelIcon = UIBegin + 4100,
    UIProfileResources = UIBegin + 4101,// DC 样式的资源数量
    UIProfileDiamond = UIBegin + 4102,// 钻石样式的资源数量
    UIProfileCoin = UIBegin + 4103,// 新资源样式

    /* 以下是游戏内UI资源 */
    ScoutSoldierItem = UIBegin + 5100,
    RewardInfoPanel = UIBegin + 5101,
    IslandInfoPanel = UIBegin + 5102,
    AttackSoldierItem = UIBegin + 5103,
    SkillPointPanel = UIBegin + 5104,
    MatchTimePanel = UIBegin + 5105,
    MatchResultPanel = UIBegin + 5106,
    FriendRankPanel = UIBegin + 5107,
    DefencePlacingPanel = UIBegin + 5108,
    ReplayRestartButton = UIBegin + 5109,
    ValidSodlierLabel = UIBegin + 5110,
    TreasureBoxPanel = UIBegin + 5111,
    FriendsHelpEffectPanel = UIBegin + 5112,
    StarQuestPanel = UIBegin + 5113,
    FriendsHelpHintInfo = UIBegin + 5114,

    /*以下是模块资源--------------------------- */
    UIWinBuildingInfo = UIBegin + 6100, //00 建筑信息窗口
    UIWinBuildingUpgrade = UIBegin + 6101, //01 建筑升级窗口
    UIWinRecruit = UIBegin + 6102, // 旧版本勇士部队窗口
    UIWinResearchItemInfo = UIBegin + 6103, // 研究解说窗口
    UIWinTroopSupplyment = UIBegin + 6105, // 部队补充窗口
    UIWinCostDiamond = UIBegin + 6106,
    UIWinSpadeConfirm = UIBegin + 6107,
    UIWinCreateBuilding = UIBegin + 6108,
    UIWinCancelBuilding = UIBegin + 6109,
    UIWinResearchUpgrade = UIBegin + 6110,
    UIWinConfirm = UIBegin + 6111,
    UIWinFriendsSeasonRank = UIBegin + 6112,
    UIWinHeroInfo = UIBegin + 6113,
    UIBtnSupplyAll = UIBegin + 6114,
    UIBtnInstantFinishSupplyAll = UIBegin + 6115,
    UIUnlockPanel = UIBegin + 6116,
    UIWinFriendRequest = UIBegin + 6117,
    UIWinSendFriendMessage = UIBegin + 6118,
    UIWinFriendsHelp = UIBegin + 6119,
    UIWinCallFriends = UIBegin + 6120,
    UISkillScreenEffect = UIBegin + 6121,

    UIWinPropGainApproach = UIBegin + 6122,
    UIWinRecommendFriends = UIBegin + 6123, // 推荐好友窗口
    UIWinNotification = UIBegin + 6124,    // 通知窗口 

    /*仅用于调试及运行的标签和窗口*/
    UIDebugLabel = UIBegin + 7001,
    UIRenderingLevelTips = UIBegin + 7002,  // 画质提示窗口

    // 活动界面直接调用的资源
    UIActivityNavButton = UIBegin + 8001,    // 活动侧边按钮
    UIActivityWinRegistration = UIBegin + 8002,    // 每日登录领取窗口
    UIActivityWinActivity = UIBegin + 8003,    // 活动大窗口
    UIActivityContentNormal = UIBegin + 8004,    // 组件:左标题+右列表摘要式说明
    UIActivityContentGrid = UIBegin + 8005,    // 组件:网格
    UIActivityContentTables = UIBegin + 8006,    // 组件:排行榜
    UIActivityContentStamina = UIBegin + 8007,    // 组件:体力(士气)诊疗卡
    UIActivityContentOnlineTables = UIBegin + 8008,    // 组件:在线奖励
    UIActivityContentList = UIBegin + 8009,    // 组件:纯列表
    // 调查问卷
    UISurveyButton = UIBegin + 9001,    // 调查问卷侧边按钮
    UISurveyPanel = UIBegin + 9002,    // 调查问卷面板

    // 充值界面
    UIPayPanel = UIBegin + 10001,  // 充值面板

    //抽奖界面
    UILotteryNavButton = UIBegin + 11001, //抽奖按钮

    /// <summary>
    /// Placed far past every UI group so the atlas reference cannot collide with them; UIMax is the
    /// next value.
    /// </summary>
    UIAtlasRef = UIBegin + 1000001,
    UIMax = UIBegin + 1000002,

    // 声音资源
    SoundBegin = 120000000,
    /// <summary>
    /// Takes the next implicit value, SoundBegin + 1.
    /// </summary>
    SoundTestName,
    SoundMax = 129999999,

    /// <summary>
    /// The upper bound for every asset ID, set above SoundMax.
    /// </summary>
    Max = 130000000,
}
#endregion
