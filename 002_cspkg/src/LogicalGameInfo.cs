/*
 * Holds the setup data for one logical match (gameplay mode, defender heroes and soldiers, attack
 * units and battle buffers) and applies it when the match starts. Callers fill the lists through
 * the Set methods and then call PreStartMatch, which stores the game that every target lookup
 * reads. PostStartMatch then turns each battle buffer into attribute modifiers or a gunboat
 * skill-point change, and PostStartAttackInMatch runs when the attack phase begins. The
 * defence-mode subclass adds way-point routes: at match start it places each soldier at the first
 * point of its group's route and gives it the rest of the route, and it keeps every soldier
 * inactive until the attack phase activates them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 逻辑游戏数据
/// </summary>
public class LogicalGameInfo
{
    /// <summary>
    /// 当前的逻辑游戏
    /// </summary>
    protected LogicalGame curGame;

    /// <summary>
    /// 游戏模式
    /// </summary>
    protected EGameplayMode gameplayMode;

    /// <summary>
    /// 防守方的英雄
    /// </summary>
    protected List<LogicalDefenderHeroInfo> defenderHeroes;

    /// <summary>
    /// 战斗中进攻的单位
    /// </summary>
    protected List<LogicalAttackUnitInfo> attackUnits;

    /// <summary>
    /// 战斗中的Buffer
    /// </summary>
    protected List<LogicalBattleBuffer> battleBuffers;

    /// <summary>
    /// 防守方的士兵
    /// </summary>
    protected List<LogicalDefenderSoldierInfo> defenderSoldierList;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="inGameplayMode">游戏模式</param>
    public LogicalGameInfo(EGameplayMode inGameplayMode)
    {
        gameplayMode = inGameplayMode;
    }

    /// <summary>
    /// Gets the defender heroes.
    /// </summary>
    /// <value>
    /// The defender heroes.
    /// </value>
    public List<LogicalDefenderHeroInfo> DefenderHeroes
    {
        get
        {
            return defenderHeroes;
        }
    }

    /// <summary>
    /// Gets the attack units.
    /// </summary>
    /// <value>
    /// The attack units.
    /// </value>
    public List<LogicalAttackUnitInfo> AttackUnits
    {
        get
        {
            return attackUnits;
        }
    }

    public List<LogicalBattleBuffer> BattleBuffers
    {
        get
        {
            return battleBuffers;
        }
    }

    /// <summary>
    /// Gets the defender soldier list.
    /// </summary>
    /// <value>
    /// The defender soldier list.
    /// </value>
    public List<LogicalDefenderSoldierInfo> DefenderSoldierList
    {
        get
        {
            return defenderSoldierList;
        }
    }

    /// <summary>
    /// Gets the gameplay mode.
    /// </summary>
    /// <value>
    /// The gameplay mode.
    /// </value>
    public EGameplayMode GameplayMode
    {
        get
        {
            return gameplayMode;
        }
    }

    /// <summary>
    /// 根据游戏信息设置游戏开始前的相关配置，游戏尽量不涉及变化不大的ui表现
    /// 如果设置了跳过游戏准备阶段，那么战斗开始时间等于游戏开始时间
    /// </summary>
    public virtual EGameplayMode PreStartMatch(LogicalGame game)
    {
        // Stored here because the Get*TargetList methods read curGame, so this must run before
        // PostStartMatch.
        curGame = game;
        return gameplayMode;
    }

    /// <summary>
    /// 根据游戏信息进行游戏开始后的初始化
    /// </summary>
    public virtual void PostStartMatch(LogicalGame game)
    {
        //在游戏开始时进行初始化战斗BUffer效果。
        InitBufferEffect(true);
        // Absolute values are applied in a first pass over all buffers and percent values in a
        // second. For energy this order changes the result: 10 points with +5 absolute and 2500
        // percent become 15, then 15 × 1.25 = 18.75, rounded up to 19.
        InitBufferEffect(false);
    }

    /// <summary>
    /// 设置战斗开始Buffer效果
    /// </summary>
    /// <param name="useAbsoluteValue">事否使用绝对值,如果否则使用比例值</param>
    protected void InitBufferEffect(bool useAbsoluteValue)
    {
        if (battleBuffers != null && battleBuffers.Count > 0)
        {
            foreach (LogicalBattleBuffer buffer in battleBuffers)
            {
                // A buffer can carry both kinds of value and is visited once per pass. The
                // absolute pass skips values of zero or below, while the percent pass skips only
                // zero, so negative percents still apply.
                if (useAbsoluteValue && buffer.absolute_value <= 0)
                    continue;
                if (!useAbsoluteValue && buffer.percent_value == 0)
                    continue;

                switch (buffer.type)
                {
                    // AttackSpeed, Loot and MovementSpeed only log and add no modifier.
                    case LogicalBattleBuffer.BufferType.AttackSpeed:
                        WICore.GeneralError("Unknow function about AttackSpeed buffer!");
                        break;
                    case LogicalBattleBuffer.BufferType.BuildingDamage:
                        List<LogicalUnit> targetBuildingList = GetBuildingTargetList(buffer);
                        ApplyBattleBuffer(targetBuildingList, AttributeModifier.AttributeType.Damage, useAbsoluteValue, buffer);
                        break;
                    case LogicalBattleBuffer.BufferType.BuildingHP:
                        List<LogicalUnit> targeBuildingtList = GetBuildingTargetList(buffer);
                        ApplyBattleBuffer(targeBuildingtList, AttributeModifier.AttributeType.HP, useAbsoluteValue, buffer);
                        break;
                    case LogicalBattleBuffer.BufferType.Energy:
                        if (useAbsoluteValue)
                        {
                            // Energy changes the gunboat's skill points directly instead of adding
                            // a modifier to units.
                            LogicalSkillManager.Instance.TheGunBoat.CurSkillPoint += buffer.absolute_value;
                            if (LogicalSkillManager.Instance.TheGunBoat.CurSkillPoint == 0)
                            {
                                WICore.GeneralLog(string.Format("[dev01].......error skill point,absolute_value is {0}", buffer.absolute_value));
                            }
                        }
                        else
                        {
                            // percent_value is in units of 1/10000. For example, 10 points with
                            // 2500 give 10 × 1.25 = 12.5, which CeilToInt rounds up to 13.
                            float t1 = LogicalSkillManager.Instance.TheGunBoat.CurSkillPoint * (1 + buffer.percent_value / 10000f);
                            LogicalSkillManager.Instance.TheGunBoat.CurSkillPoint = (int)Mathf.CeilToInt(t1);
                            if (LogicalSkillManager.Instance.TheGunBoat.CurSkillPoint == 0)
                            {
                                WICore.GeneralLog(string.Format("[dev01].......error skill point,percent_value is {0}", buffer.percent_value));
                            }
                        }
                        break;
                    case LogicalBattleBuffer.BufferType.HeroDamage:
                        List<LogicalUnit> targetDHeroList = GetHeroTargetList(buffer);
                        ApplyBattleBuffer(targetDHeroList, AttributeModifier.AttributeType.Damage, useAbsoluteValue, buffer);
                        break;
                    case LogicalBattleBuffer.BufferType.HeroHP:
                        List<LogicalUnit> targetHheroList = GetHeroTargetList(buffer);
                        ApplyBattleBuffer(targetHheroList, AttributeModifier.AttributeType.HP, useAbsoluteValue, buffer);
                        break;
                    case LogicalBattleBuffer.BufferType.Loot:
                        WICore.GeneralWarning("Unknow function about loot buffer!");
                        break;
                    case LogicalBattleBuffer.BufferType.MovementSpeed:
                        WICore.GeneralError("Unknow function about MovementSpeed buffer!");
                        break;
                    case LogicalBattleBuffer.BufferType.TroopDamage:
                        List<LogicalUnit> targetTroopList = GetAttackerTargetList(buffer);
                        ApplyBattleBuffer(targetTroopList, AttributeModifier.AttributeType.Damage, useAbsoluteValue, buffer);
                        break;
                    case LogicalBattleBuffer.BufferType.TroopHP:
                        List<LogicalUnit> targeTroopList = GetAttackerTargetList(buffer);
                        ApplyBattleBuffer(targeTroopList, AttributeModifier.AttributeType.HP, useAbsoluteValue, buffer);
                        break;
                    default: break;
                }
            }
        }
    }

    /// <summary>
    /// 根据Buffer获取目标建筑列表
    /// </summary>
    /// <param name="buffer"></param>
    /// <returns></returns>
    protected List<LogicalUnit> GetBuildingTargetList(LogicalBattleBuffer buffer)
    {
        // The buffer's faction is not checked, so both building buffer types act on every building
        // in curGame.
        if (curGame.BuildingList.Count > 0)
        {
            List<LogicalUnit> targetTargetList = new List<LogicalUnit>();
            for (int i = 0; i < curGame.BuildingList.Count; i++)
            {
                // A data_affected of 0 selects every building; any other value must equal the
                // building's UnitTypeID.
                if (buffer.data_affected == 0 || buffer.data_affected == (int)curGame.BuildingList[i].UnitTypeID)
                {
                    targetTargetList.Add(curGame.BuildingList[i]);
                }
            }
            return targetTargetList;
        }
        // Returns null rather than an empty list when there are no buildings; ApplyBattleBuffer
        // returns early on null.
        return null;
    }

    /// <summary>
    /// 根据Buffer获取目标英雄列表
    /// </summary>
    /// <param name="buffer"></param>
    /// <returns></returns>
    protected List<LogicalUnit> GetHeroTargetList(LogicalBattleBuffer buffer)
    {
        List<LogicalUnit> targetTargetList = null;
        targetTargetList = new List<LogicalUnit>();
        // A positive data_affected names one unit type; zero or below means all heroes of the
        // buffer's faction.
        if (buffer.data_affected > 0)//对特定英雄产生影响
        {
            if (buffer.faction == EFaction.Defender)
            {
                foreach (LogicalUnit actor in curGame.SoldierList)
                {
                    if ((int)actor.UnitTypeID == buffer.data_affected)
                    {
                        targetTargetList.Add(actor);
                        // The loop stops at the first match, so only one defender unit of that
                        // type gets the buffer.
                        break;
                    }
                }
            }
            else
            {
                // This replaces the list made above. GetAttackerTargetList picks the groups whose
                // type equals data_affected, and returns an empty list unless the faction is
                // Attacker.
                targetTargetList = GetAttackerTargetList(buffer);
            }
        }
        else //对所有英雄产生影响
        {
            if (buffer.faction == EFaction.Defender)
            {
                foreach (LogicalUnit actor in curGame.SoldierList)
                {
                    // With no specific type, defender heroes are the LogicalHeroGeneral units on
                    // own team (TeamID_Own) in SoldierList.
                    if (actor is LogicalHeroGeneral && actor.GetTeamNum() == (int)LogicalTypes.ETeamID.TeamID_Own)
                    {
                        targetTargetList.Add(actor);
                    }
                }
            }
            else
            {
                // Attacker heroes come from the world's current game soldier groups, not from
                // curGame, and every member of each hero-typed group is added.
                List<SoldierGroup> temp = LogicalWorld.Instance.Game.LogicalSoldierGroups;
                for (int i = 0; i < temp.Count; i++)
                {
                    SoldierGroup group = temp[i];
                    if (LogicalTypes.IsHero((int)group.Type))
                    {
                        foreach (LogicalUnit actor in group.LogicalSoldierGroup)
                        {
                            targetTargetList.Add(actor);
                        }
                    }
                }
            }
        }
        return targetTargetList;
    }

    /// <summary>
    /// 根据Buffer获取目标部队列表
    /// </summary>
    /// <param name="buffer"></param>
    /// <returns></returns>
    protected List<LogicalUnit> GetAttackerTargetList(LogicalBattleBuffer buffer)
    {
        List<LogicalUnit> targetTargetList = new List<LogicalUnit>();
        if (buffer.faction == EFaction.Attacker)
        {
            // Stays None when data_affected is 0, so the type comparison below matches only groups
            // whose Type is None.
            EUnitTypeID unitTypeID = EUnitTypeID.None;
            if (buffer.data_affected > 0)//对特定兵种产生影响
            {
                unitTypeID = (EUnitTypeID)buffer.data_affected;
            }
            List<SoldierGroup> temp = LogicalWorld.Instance.Game.LogicalSoldierGroups;
            for (int i = 0; i < temp.Count; i++)
            {
                SoldierGroup group = temp[i];
                // With data_affected 0, every non-hero group is taken. With a positive id, the
                // first test is false and only groups of exactly that type are taken, whether or
                // not they are heroes.
                if ((buffer.data_affected == 0 && !LogicalTypes.IsHero((int)group.Type)) || group.Type == unitTypeID)//选择的目标部队不能为英雄
                {
                    foreach (LogicalUnit actor in group.LogicalSoldierGroup)
                    {
                        targetTargetList.Add(actor);
                    }
                }
            }
        }
        return targetTargetList;
    }

    /// <summary>
    /// 战斗中应用
    /// </summary>
    /// <param name="targetUnitList"></param>
    /// <param name="inType"></param>
    /// <param name="useAbsoluteValue"></param>
    /// <param name="buffer"></param>
    protected void ApplyBattleBuffer(List<LogicalUnit> targetUnitList, AttributeModifier.AttributeType inType, bool useAbsoluteValue,
                                                                                                            LogicalBattleBuffer buffer)
    {
        float battleBufferValue = 0;
        if (useAbsoluteValue)
        {
            battleBufferValue = buffer.absolute_value;
        }
        else
        {
            // A percent becomes a multiplier, so 1500 gives 1 + 0.15 = 1.15, while an absolute
            // value is passed through as is.
            battleBufferValue = 1 + buffer.percent_value / 10000f;
        }
        if (targetUnitList == null)
        {
            return;
        }
        foreach (LogicalUnit target in targetUnitList)
        {
            // Each target gets its own modifier object, built with the same value and the flag
            // telling it whether the value is absolute.
            AttributeModifier BattleBufferModifier = new AttributeModifier(inType, battleBufferValue, 99999999, useAbsoluteValue);
            target.AddModifier(BattleBufferModifier);
        }
    }

    /// <summary>
    /// 进入战斗阶段后执行（任何时候对部队操作后，都需要由此函数执行进入战斗阶段的基本操作）
    /// </summary>
    public virtual void PostStartAttackInMatch(LogicalGame game)
    {
    }

    /// <summary>
    /// Sets the defender heros.
    /// </summary>
    /// <param name="inDefenderHeros">The in defender heros.</param>
    public void SetDefenderHeros(List<LogicalDefenderHeroInfo> inDefenderHeros)
    {
        defenderHeroes = inDefenderHeros;
    }

    /// <summary>
    /// Sets the attack units.
    /// </summary>
    /// <param name="inAttackUnits">The in attack units.</param>
    public void SetAttackUnits(List<LogicalAttackUnitInfo> inAttackUnits)
    {
        attackUnits = inAttackUnits;
    }

    /// <summary>
    /// 设置战斗Buffer
    /// </summary>
    /// <param name="inBattleBuffers"></param>
    public void SetBattleBuffers(List<LogicalBattleBuffer> inBattleBuffers)
    {
        battleBuffers = inBattleBuffers;
    }

    /// <summary>
    /// Sets the defender soldiers.
    /// </summary>
    /// <param name="inDefenderSoldiers">The in defender soldiers.</param>
    public void SetDefenderSoldiers(List<LogicalDefenderSoldierInfo> inDefenderSoldiers)
    {
        defenderSoldierList = inDefenderSoldiers;
    }
}

/// <summary>
/// Game info for defence mode, in which the soldier groups walk fixed way-point routes, one route
/// per group index.
/// </summary>
public class LogicalDefenceModeGameInfo : LogicalGameInfo
{
    /// <summary>
    /// 逻辑路点信息
    /// </summary>
    private LogicalWayPointInfo[] wayPointInfo;

    /// <summary>
    /// 防守方建筑列表
    /// </summary>
    private List<MapObjectData> defenceBuildingList = new List<MapObjectData>();

    /// <summary>
    /// 另一种进攻模式开关
    /// </summary>
    private bool isSpecialAttackingMode = false;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="inWayPointInfo">路点信息</param>
    /// <param name="isUsingSpeicalAttackingMode">是否使用特殊的进攻模式</param>
    public LogicalDefenceModeGameInfo(LogicalWayPointInfo[] inWayPointInfo, bool isUsingSpeicalAttackingMode)
        : base(EGameplayMode.Defence)
    {
        // wayPointInfo must hold at least one entry per soldier group, because PostStartMatch
        // indexes it by group position.
        wayPointInfo = inWayPointInfo;
        isSpecialAttackingMode = isUsingSpeicalAttackingMode;
    }

    /// <summary>
    /// 防守建筑列表
    /// </summary>
    public List<MapObjectData> DefenceBuildingList
    {
        get
        {
            return defenceBuildingList;
        }
    }

    /// <summary>
    /// 根据游戏信息设置游戏开始前的相关配置，游戏尽量不涉及变化不大的ui表现
    /// 如果设置了跳过游戏准备阶段，那么战斗开始时间等于游戏开始时间
    /// </summary>
    public override EGameplayMode PreStartMatch(LogicalGame game)
    {
        // Defence mode sets a 3-second pre-battle phase and turns off main-base-destroyed victory
        // and the end-of-match building explosions before the base stores the game.
        game.GameBeforeBattleLengthInSecond = 3;
        game.IsMainBaseDestroyedVictory = false;
        game.AllowMatchEndBuildingExplode = false;
        return base.PreStartMatch(game);
    }

    /// <summary>
    /// 添加建筑数据
    /// </summary>
    /// <param name="data">建筑数据</param>
    public void AddDefenceBuildingData(MapObjectData data)
    {
        defenceBuildingList.Add(data);
    }

    protected Queue<HundredfoldIntPosition> GetSoldierGroupWayPoints(int groupIndex)
    {
        Queue<HundredfoldIntPosition> wayPoints = new Queue<HundredfoldIntPosition>();
        // An index beyond the array throws IndexOutOfRangeException.
        WayPoint[] wayPointGroup = wayPointInfo[groupIndex].wayPointList;
        for (int i = 0; i < wayPointGroup.Length; i++)
        {
            // Way points are scaled by 100 into hundredfold coordinates, with y passed first and x
            // second. A point with x = 5 and y = 7 becomes (700, 500).
            wayPoints.Enqueue(new HundredfoldIntPosition(wayPointGroup[i].y * 100, wayPointGroup[i].x * 100));
        }
        return wayPoints;
    }

    /// <summary>
    /// 根据游戏信息进行游戏开始后的初始化
    /// </summary>
    public override void PostStartMatch(LogicalGame game)
    {
        // Battle buffers are applied first, before the soldiers are placed and registered.
        base.PostStartMatch(game);

        Queue<HundredfoldIntPosition> wayPoints = new Queue<HundredfoldIntPosition>(); ;

        int npcGroup = 0;
        for (int i = 0; i < game.LogicalSoldierGroups.Count; i++)
        {
            SoldierGroup group = game.LogicalSoldierGroups[i];
            int idx = 0;
            for (int j = 0; j < group.LogicalSoldierGroup.Count; j++)
            {
                LogicalSoldier soldier = group.LogicalSoldierGroup[j];

                // A new queue is built for each soldier because Dequeue removes the start point
                // and the remaining queue is handed to that soldier's follow behaviour.
                wayPoints = GetSoldierGroupWayPoints(npcGroup);
                HundredfoldIntPosition startPos = wayPoints.Dequeue();

                HundredfoldIntPosition startPoint = new HundredfoldIntPosition();
                HundredfoldIntPosition endPoint = new HundredfoldIntPosition();
                LogicalMapLoader.Instance.GetShipLandingLine(0, out startPoint, out endPoint);
                // An all-zero start point is treated as a failed lookup. The return leaves the
                // whole method, so the remaining soldiers are not placed and the registration loop
                // below does not run.
                if (startPoint.R == 0 && startPoint.S == 0 && startPoint.T == 0)
                {
                    WICore.InternalWarning(string.Format("GetShipLandingLine failed by index {0} in InitTransporterState", 0));
                    return;
                }
                int aspectAngle = LogicalCore.AdjustAngle(ref startPoint, ref endPoint);
                // The formation slot is chosen by group index and the soldier's position in its
                // group (idx, reset per group) around the route's first point.
                HundredfoldIntPosition ps1 = LogicalSkillManager.Instance.TheGunBoat.CalcDeployFormationPos(npcGroup, idx, startPos, aspectAngle, false);

                // The soldier is moved to its slot and then follows the rest of the route;
                // isSpecialAttackingMode is passed through to the behaviour.
                soldier.FarMove(ps1);
                soldier.AddFollowWaypointsBehavior(wayPoints, isSpecialAttackingMode);

                idx++;
            }
            npcGroup++;
        }

        // Runs after every soldier is placed. It registers each soldier in the world's soldier
        // list but leaves it inactive until PostStartAttackInMatch.
        for (int i = 0; i < game.LogicalSoldierGroups.Count; i++)
        {
            SoldierGroup group = game.LogicalSoldierGroups[i];
            for (int j = 0; j < group.LogicalSoldierGroup.Count; j++)
            {
                LogicalSoldier soldier = group.LogicalSoldierGroup[j];
                LogicalWorld.Instance.Game.SoldierList.Add(soldier);
                soldier.SetActorStatus(EActorStatus.Inactive);
            }
        }
    }

    public override void PostStartAttackInMatch(LogicalGame game)
    {
        for (int i = 0; i < game.LogicalSoldierGroups.Count; i++)
        {
            SoldierGroup group = game.LogicalSoldierGroups[i];
            for (int j = 0; j < group.LogicalSoldierGroup.Count; j++)
            {
                LogicalSoldier soldier = group.LogicalSoldierGroup[j];
                soldier.SetActorStatus(EActorStatus.Active);
            }
        }
        // The soldiers that PostStartMatch left inactive are activated for the attack phase, and
        // the flag is set.
        game.HasEnterBeginBattle = true;
    }
}
