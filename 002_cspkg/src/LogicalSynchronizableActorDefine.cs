/*
 * Actor type IDs are grouped in numeric bands: buildings from 1000000, soldiers and heroes from
 * 2000000, skills from 3000000, decorations from 8000000 and mines from 12000000, all below Max =
 * 100000000. Begin and Max markers bracket the bands. For example, each hero lies strictly between
 * HeroBegin 2000007 and HeroMax 2000021.
 */
using UnityEngine;

public enum EUnitTypeIDGroup
{
    None,
    Character,
    Building,
    Skill,
};

//All actor's ID
public enum EUnitTypeID
{
    Unused = -1,
    None = 0,

    HQ = 1000000,
    Housing,
    WoodcuttersHut,
    StoneQuarry,
    MetalMine,
    GoldStorage,
    WoodStorage,
    StoneStorage,
    MetalStorage,
    Vault,
    MapRoom,
    ArtifactWorkshop,
    CommonArtifact,
    RareArtifact,
    EpicArtifact,
    Gunboat,
    Barrels,
    Boat,
    Laboratory,
    Wall,
    GuardTower,
    Mortar,
    MachineGunNest,
    MissileLauncher,
    FlameThrower,
    CommandCenter,
    Cannon,
    TutorialHQ,
    BigBertha,
    BossMachineGun,
    BossMortar,
    AIBunker,
    Crates1,
    Crates2,
    Crates3,
    Crates4,
    Crates5,
    DrTerrorTank,
    DrTerrorHatch,
    CommonArtifactIce,
    RareArtifactIce,
    EpicArtifactIce,
    CommonArtifactFire,
    RareArtifactFire,
    EpicArtifactFire,
    CommonArtifactDark,
    RareArtifactDark,
    EpicArtifactDark,
    HeroBoat,
    TutorialGuardTower,
    ShockLauncher,
    /// <summary>
    /// Implicit numbering ends here at 1000051; ArtilleryLauncher is set explicitly to 1000056.
    /// </summary>
    OfficialBoat,
    ///代号为振动的地震
    ArtilleryLauncher = 1000056,
    
    /// <summary>
    /// SoldierMax shares the value 2000021 with HeroMax, so SoldierBegin..SoldierMax also spans
    /// every hero. Converting 2000021 to a name may yield either.
    /// </summary>
    SoldierBegin = 1999999,
    Rifleman = 2000000,
    Heavy,
    Zooka,
    Warrior,
    Tank,
    AIUnits,
    Healer,
    
    HeroBegin = 2000007,
    GuanYu,
    ZhangFei,
    LiuBei,
    ZhangJiao,
    HuangGai,
    MengHuo,
    ZhuGeLiang,
    ZhouYu,
    LuSu,
    ChenGong,
    SunSX,
    SunCe,
    XiaoQiao,
    HeroMax = 2000021,
    SoldierMax = 2000021,
	
    /// <summary>
    /// Artillery through CrystalArrow equal their ESkillType value + 2999999. For example, Stun is
    /// 4 there and 3000003 here.
    /// </summary>
    Artillery = 3000000,
    Flare,
    Medkit,
    Stun,
    Airstrike,
    Smoke,
    AttackSpeedUp,
    CrystalArrow,
    SkillMax,
		
	
    //地图装饰单位
    Trees1 = 8000000,
    Trees2,
    Trees3,
    Trees3b,
    Stones1,
    Stones2,	
    Trees1b,
    Trees1c,
    Trees2b,
    
    
    Mine = 12000000,	// 地雷，不在编辑器上配置
    TankMine,			// 地雷，不在编辑器上配置

	Max = 100000000,
};

public enum EUnitGroup
{
    None = 0,
    Economy = 1,
    Defense = 2,
    Support = 3
};

public enum EOfficerType
{
	EOTMilitaryOfficer,	//武将
	EOTCivilOffier,		//文臣
}
