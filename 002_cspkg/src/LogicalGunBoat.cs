/*
 * Gunboat building that holds the player's skill energy and equipped skills, lays out soldiers
 * landing from transports, and runs queued airstrikes. Initialize fills equipedSkillList from the
 * replay, island-file or player-base source, loads the formation JSON and sets the starting
 * energy. Every change to CurSkillPoint goes through its setter, which raises
 * EventUpdateSkillPointHandler. StartAirstrike appends one entry to each of eight parallel lists.
 * Tick calls Airstrike every frame; it fires one projectile per due entry and clears all the lists
 * together once every entry is out of hits.
 */
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// One equipped skill. CurConsumePoint is its present cost, and it grows by ConsumeAdvanceStep each
/// time ConsumeSkillPoint pays for it.
/// </summary>
public class EquipedSkill
{
    public ESkillType Type;

    public int CurConsumePoint;

    public int ConsumeAdvanceStep;

    public int Level;

    public EquipedSkill(ESkillType inType, int inInitConsumPoint, int inConsumeAdvanceStep, int inLevel = 1)
    {
        Type = inType;
        CurConsumePoint = inInitConsumPoint;
        ConsumeAdvanceStep = inConsumeAdvanceStep;
        Level = inLevel;
    }
}

/// <summary>
/// Shape read from the TransportDeployFormationStore JSON. StandIndex holds 1-based cell numbers,
/// one per soldier, which CalcDeployFormationPos turns into rows and columns.
/// </summary>
public class TDSoldierDeployFormation
{
    public int Index;
    public int[] StandIndex;
}

public class TransportDeployFormationInfo
{
    public int Width;//列
    public int Height;//行

    public TDSoldierDeployFormation[] DeployFormations;
}

/// <summary>
/// Maps a soldier count to the Index of the TDSoldierDeployFormation used for groups of that size.
/// </summary>
public class TransportSoldierFormation
{
    public int Count;
    public int Index;
}

public class TransportDeployFormationData
{
    public TransportSoldierFormation[] SoldierFormations;
    public TransportDeployFormationInfo[] FormationList;
}

public class LogicalGunBoat : LogicalBuilding, ILogicalVerifiable
{
    public delegate void AirstrikeFired();
    public delegate void EventDisplayAnimation(string animationName);
    public delegate void EventUpdateSkillPoint();
    public event AirstrikeFired EventAirstrikeFired;
    public event EventDisplayAnimation EventDisplayAnimationHandler;
    public event EventUpdateSkillPoint EventUpdateSkillPointHandler;

    /// <summary>
    /// Airstrike defaults. StartAirstrike overwrites all of them except airstrikeNumberOfHitsOuter,
    /// and Airstrike reads the latest values for every queued strike, not the values in force when
    /// that strike was queued.
    /// </summary>
    private int airstrikeDamage = 306;
    private int airstrikeDamageRadius = 149;
    private int airstrikeDmaageRadiusAgainstTroops;
    private int airstrikeNumberOfHits = 15;
    /// <summary>
    /// Shots per strike budgeted to the border ring of the random grid; the inner points are
    /// budgeted the remaining hits.
    /// </summary>
    private int airstrikeNumberOfHitsOuter = 2;//外圈的数量
    private int airstrikeTimeBetweenHisMS = 300;
    private int airstrikeRandomRadius = 300;
    private int airstrikeIntervalFrameCount;
    private int airstrikeRandomHalfGridSize;
    private int airstrikeSpeed;


    private int curSkillPoint;
    /// <summary>
    /// Energy paid for each tank deployed.
    /// </summary>
    private int tankConsumeSkillPoint = 2;
    /// <summary>
    /// Parallel lists indexed by strike: entry i of each belongs to the same queued airstrike. They
    /// are appended together in StartAirstrike and cleared together in Airstrike, which keeps the
    /// indices aligned.
    /// </summary>
    private List<int> curAirstrikeIntervalFrameCountList = new List<int>();
    private List<int> curAirstrikeNumberOfHitsList = new List<int>();
    private List<int> curAirstrikeNumberOfHitsOuterList = new List<int>();
    private List<int> curAirstrikeNumberOfHitsInnerList = new List<int>();
    private List<HundredfoldIntPosition> airstrikeMainTargetPosList = new List<HundredfoldIntPosition>();
    private List<HundredfoldIntPosition> curAirstirkeTargetPosList = new List<HundredfoldIntPosition>();
    private List<List<HundredfoldIntPosition>> airstrikeTargetGroupInnerList = new List<List<HundredfoldIntPosition>>();
    private List<List<HundredfoldIntPosition>> airstrikeTargetGroupOuterList = new List<List<HundredfoldIntPosition>>();

    private List<EquipedSkill> equipedSkillList = new List<EquipedSkill>();

    private TransportDeployFormationData transportDeployFormationData;

    public int rotationY;

    public LogicalGunBoat()
        : base(EUnitTypeID.Gunboat)
    {
        CanBeAttacked = false;
        fixedInBuildingMode = true;
    }

    public override int GetFullVerificationDataSize()
    {
        int size = 0;
        size += base.GetFullVerificationDataSize();
        return size;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
    }
    
    public override void GetProtoBufVerificationData(ref msg.LogicalActorDetail actorDetail)
    {
        base.GetProtoBufVerificationData(ref actorDetail);
        // The skill point is the only gunboat value added to the protobuf detail beyond the base
        // data.
        actorDetail.gunboat_current_skill_point = curSkillPoint;
    }

    public List<EquipedSkill> EquipedSkillList
    {
        get
        {
            return equipedSkillList;
        }
    }

    public int CurSkillPoint 
    {
        get
        {
            return curSkillPoint;
        }
        set
        {
            // Every assignment notifies listeners through OnSkillPointChanged, even one that
            // leaves the value unchanged; zero is also logged.
            if (value == 0)
            {
                WICore.GeneralLog("[alexlee]..............curSkill point is zero");
            }
            curSkillPoint = value;
            OnSkillPointChanged();
        }
    }
    
    public override string ToString ()
    {
        return string.Format("[LogicalGunBoat: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}]", ActorId, GetActorStatus(), Location, data, x, y, lvl);
    }

    public override void Initialize (byte teamNum)
    {
        base.Initialize (teamNum);
        // The skill source depends on the mode. Replay reads the player base as well, file-test
        // mode uses the island file, and any other mode uses the player base.
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
        {
            ReadSkillDataFromReplayFile();
        }
        else if (LogicalWorld.Instance.Game.IsTestReadDataFromFile)
        {
            ParseIslandDataInfo();
        }
        else
        {
            ReadSkillDataFromPlayerBase();
        }
        LoadTransportDeployFormations();
        LogicalWorld.Instance.Game.InitBeachDirection(Location);

        var buildingData = LogicalData.GetBuildingData(data);
        nameL10nKey = buildingData.GetNameL10nKey(lvl);
        infoL10nKey = buildingData.GetInfoL10nKey(lvl);
        subtitleL10nKey = buildingData.GetSubtitleL10nKey(lvl);

        // Set after the skill source, so the energy from ParseIslandDataInfo is replaced by the
        // building's starting energy at this level, and in file-test mode by 9999.
        CurSkillPoint = buildingData.GetStartingEnergy(lvl);
        if (LogicalWorld.Instance.Game.IsTestReadDataFromFile)
        {
            CurSkillPoint = 9999;
        }
    }
    
    public override bool CanExplodeWhenGameFinished()
    {
        return false;
    }

    //Called when we got out island from editor
    private void ParseIslandDataInfoTemp()
    {
        EquipedSkill flareSkill = new EquipedSkill(ESkillType.Flare, 2, 3, 1);
        equipedSkillList.Add(flareSkill);

        EquipedSkill artillerySkill = new EquipedSkill(ESkillType.Artillery, 3, 3, 1);
        equipedSkillList.Add(artillerySkill);

        EquipedSkill smokeSkill = new EquipedSkill(ESkillType.Smoke, 2, 2, 1);
        equipedSkillList.Add(smokeSkill);

        EquipedSkill stunSkill = new EquipedSkill(ESkillType.Stun, 2, 2, 1);
        equipedSkillList.Add(stunSkill);

        EquipedSkill medkitSkill = new EquipedSkill(ESkillType.Medkit, 2, 2, 1);
        equipedSkillList.Add(medkitSkill);

        EquipedSkill airstrikeSkill = new EquipedSkill(ESkillType.Airstrike, 6, 3, 1);
        equipedSkillList.Add(airstrikeSkill);
    }

    //Called in green box
    private void ReadSkillDataFromPlayerBase()
    {
        List<SkillUpgradeInfo> skillUpgradeInfoList = DataManager.Instance.GetSkillUpgradeInfoList();
        equipedSkillList.Clear();

        for (int i = 0; i < skillUpgradeInfoList.Count; ++i)
        {
            SkillUpgradeInfo skilliInfo = skillUpgradeInfoList[i];
            if (!skilliInfo.IsUnlocked())
            {
                continue;
            }
    
            // Skill ids are offset from 3000000: id 3000000 maps to enum value 1 and 3000002 to 3.
            // Only unlocked skills are equipped, with the cost and step from the skill data and
            // the researched level.
            ESkillType curSkillType = (ESkillType)((int)skilliInfo.id - 3000000 + 1);
            int curConsumPoint = skilliInfo.skillData.GetEnergy();
            int curConsumeAdvanceStep = skilliInfo.skillData.GetEnergyIncrease();
            int curLevel = skilliInfo.researchInfo.CurrentLevel;
            EquipedSkill equipedSkill = new EquipedSkill(curSkillType, curConsumPoint, curConsumeAdvanceStep, curLevel);
            equipedSkillList.Add(equipedSkill);
        }
    }
    private void ReadSkillDataFromReplayFile()
    {
        ReadSkillDataFromPlayerBase();
    }

    //Called when we got a island from green box or debug console
    private void ParseIslandDataInfo()
    {
        string islandStringName = LogicalWorld.Instance.GetIslandFileName(LogicalWorld.Instance.CurrentMapID);
        // When the island file can't be read or yields no data, the skill list and energy are left
        // as they were.
        if (LogicalIslandDataReader.Reader.ReadIslandData(islandStringName, false))
        {
            LogicalIslandData islandData = LogicalIslandDataReader.Reader.GetIsLandData(islandStringName, false);
            if (islandData != null)
            {
                if (equipedSkillList == null)
                {
                    equipedSkillList = new List<EquipedSkill>();
                }
                else
                {
                    equipedSkillList.Clear();
                }

                foreach (LogicalIslandSkill islandSkillInfo in islandData.SkillList)
                {
                    ESkillType type = LogicalSkillManager.Instance.GetSkillType(islandSkillInfo.data);
                    int consumInit = islandSkillInfo.consume_init;
                    int consumeAdvance = islandSkillInfo.consume_advancestep;
                    int level = islandSkillInfo.level;

                    EquipedSkill equipedSkill = new EquipedSkill(type, consumInit, consumeAdvance, level);
                    equipedSkillList.Add(equipedSkill);
                }

                LogicalIslandInfo islandInfo = islandData.BaseInfo;
                CurSkillPoint = islandInfo.skill_point_init;
            }
        }
    }

    protected void LoadTransportDeployFormations()
    {
        // A missing file or a failed parse only logs. The formation data then stays unset, and
        // CalcDeployFormationPos returns a default position.
        string sDeployFormation = "Maps/TransportDeployFormationStore";
        System.IO.TextReader tr = null;
        WICore.GetTextReaderFromAppData(out tr, null, sDeployFormation);
        if (tr == null)
        {
            WICore.InternalWarning(string.Format("LoadTransportDeployFormations failed, can't find file {0}", sDeployFormation));
            return;
        }
        string jsonString = tr.ReadToEnd();
        tr.Close();
        
        try
        {
            transportDeployFormationData = JsonFx.Json.JsonReader.Deserialize<TransportDeployFormationData>(jsonString);
        }
        catch (Exception exception)
        {
            WICore.GeneralLog(exception.ToString());
            return;
        }
        if (transportDeployFormationData == null)
        {
            WICore.InternalWarning(string.Format("LoadTransportDeployFormations failed, parse jason file {0} failed", sDeployFormation));
            return;
        }
    }

    /// <summary>
    /// Finds the first SoldierFormations entry whose Count equals the size of the soldier group,
    /// then the first FormationList entry holding a DeployFormations item with that Index. It then
    /// offsets calcPos by 50 units per cell for the soldier's StandIndex. If no entry matches, or
    /// inSoldierIndex is past StandIndex, calcPos comes back without an offset.
    /// </summary>
    public HundredfoldIntPosition CalcDeployFormationPos(int inGroupID, int inSoldierIndex, HundredfoldIntPosition calcPos, int angle, bool forceByRow = false)
    {
        bool forceRDirection = false;
        // Rows are Width cells wide for angles up to 90 or when forced by row, otherwise Height
        // cells wide.
        if (forceByRow || angle <= 90)
        {
            forceRDirection = true;
        }

        if (transportDeployFormationData == null)
        {
            return new HundredfoldIntPosition();
        }

        for (int i = 0; i < transportDeployFormationData.SoldierFormations.Length; ++i )
        {
            TransportSoldierFormation curTransportSoldierFormation = transportDeployFormationData.SoldierFormations[i];
            if (curTransportSoldierFormation.Count != LogicalWorld.Instance.Game.LogicalSoldierGroups[inGroupID].LogicalSoldierGroup.Count)
            {
                continue;
            }
            for (int j = 0; j < transportDeployFormationData.FormationList.Length; ++j)
            {
                TransportDeployFormationInfo curTransportDeployFormationInfo = transportDeployFormationData.FormationList[j];
                bool isBreak = false;
                int maxColumn = forceRDirection ? curTransportDeployFormationInfo.Width : curTransportDeployFormationInfo.Height;
                
                for (int k = 0; k < curTransportDeployFormationInfo.DeployFormations.Length; ++k)
                {
                    TDSoldierDeployFormation curTDSoldierDeployFormation = curTransportDeployFormationInfo.DeployFormations[k];
                    if (curTDSoldierDeployFormation.Index != curTransportSoldierFormation.Index)
                    {
                        continue;
                    }
                    if (inSoldierIndex < curTDSoldierDeployFormation.StandIndex.Length)
                    {
                        // StandIndex is 1-based. With value 5 and 3 columns, cell 4 gives row 1
                        // and column 1, an offset of R +50 and S +50 at angle 0.
                        int curPos = curTDSoldierDeployFormation.StandIndex[inSoldierIndex] - 1;
                        int rowIndex = curPos / maxColumn;
                        int columnIndex = curPos % maxColumn;

                        // For angles in (0, 90] the cell offset is rotated by the angle. At 90,
                        // column 1, row 0 (R 50, S 0) becomes R 50·cos90 − 0 ≈ 0 and S 0 +
                        // 50·sin90 = 50, truncated to R +0, S +50.
                        if(angle > 0 && angle <= 90)
                        {
                            int originalR = (int) (columnIndex * 50f);
                            int originalS = (int) (rowIndex * 50f);
                            float scaleX =  originalR * (float) LogicalMath.CosDegInDouble (angle) - originalS * (float) LogicalMath.SinDegInDouble (angle);
                            float scaleY = originalS * (float) LogicalMath.CosDegInDouble (angle) + originalR * (float) LogicalMath.SinDegInDouble (angle);
                            calcPos.R += (int) scaleX;
                            calcPos.S += (int) scaleY;
                            
                        }
                        else
                        {
                            calcPos.R += columnIndex * 50;
                            calcPos.S += rowIndex * 50;
                        }
                    }

                    isBreak = true;
                    break;
                }

                if (isBreak)
                {
                    break;
                }
            }
            // Only the first soldier formation with a matching count is tried.
            break;
        }
        return calcPos;
    }

    public override void Tick()
    {
        base.Tick();
        WIProfiler.BeginSample("Airstrike");
        Airstrike();
        WIProfiler.EndSample();
    }

    public bool CanDeployTank(int tankCount)
    {
        // Each tank costs tankConsumeSkillPoint, so three tanks need 6 points at the default of 2.
        return curSkillPoint >= tankConsumeSkillPoint * tankCount;
    }

    public bool ConsumeTankSkillPoint()
    {
        if (curSkillPoint >= tankConsumeSkillPoint)
        {
            CurSkillPoint -= tankConsumeSkillPoint;
            return true;
        }

        return false;
    }

    public bool ConsumeSkillPoint(ESkillType skillType)
    {
        // Only the first equipped skill of the type is used. The cost paid is the one before the
        // increase: a skill starting at 2 with step 3 costs 2, then 5, then 8.
        EquipedSkill equipedSkill = null;
        for (int i = 0; i < equipedSkillList.Count; ++i)
        {
            EquipedSkill tmpEquipedSkill = equipedSkillList[i];
            if (tmpEquipedSkill.Type == skillType)
            {
                equipedSkill = tmpEquipedSkill;
                break;
            }
        }

        if (equipedSkill != null && curSkillPoint >= equipedSkill.CurConsumePoint)
        {
            int tmpcurConsumPoint = equipedSkill.CurConsumePoint;
            equipedSkill.CurConsumePoint += equipedSkill.ConsumeAdvanceStep;

            CurSkillPoint -= tmpcurConsumPoint;
            return true;
        }

        return false;
    }

    public void OnTargetBuildingDestroyed(LogicalBuilding building)
    {
    }

    public void AddSkillPoint(int inAddSkillPointNum)
    {
        CurSkillPoint += inAddSkillPointNum;
    }

    public bool CanCastSkill(ESkillType skillType)
    {
        // Checks only the first equipped skill of the type; a type that isn't equipped returns
        // false.
        bool result = false;
        for (int i = 0; i < equipedSkillList.Count; ++i)
        {
            EquipedSkill tmpEquipedSkill = equipedSkillList[i];
            if (tmpEquipedSkill.Type == skillType)
            {
                if (curSkillPoint >= tmpEquipedSkill.CurConsumePoint)
                {
                    result = true;
                }
                break;
            }
        }
        return result;
    }

    public void StartAirstrike(HundredfoldIntPosition targetPos, CastSkillInfo info)
    {
        airstrikeSpeed = info.speed;
        airstrikeDamage = info.damage;
        airstrikeDamageRadius = info.damageRadius;
        airstrikeDmaageRadiusAgainstTroops = info.damageRadiusAgainstTroops;
        airstrikeNumberOfHits = info.numberOfHits;
        airstrikeTimeBetweenHisMS = info.timeBetweenHitsMS;
        airstrikeRandomRadius = info.randomRadius;

        // The interval is the number of 33 ms frames between shots, so 300 ms gives 9 frames. The
        // random radius becomes a grid half-size in 100-unit cells, so 300 gives 3.
        airstrikeIntervalFrameCount = airstrikeTimeBetweenHisMS / 33;
        airstrikeRandomHalfGridSize = (airstrikeRandomRadius / 100);
        // The parameters above are already stored before this check, so even a strike that returns
        // here changes what later shots of queued strikes use.
        if (airstrikeNumberOfHitsOuter > airstrikeNumberOfHits)
        {
            return;
        }

        // The first countdown starts full, so a new strike's first shot comes
        // airstrikeIntervalFrameCount ticks later: with 9 frames, on the ninth Tick.
        airstrikeMainTargetPosList.Add(targetPos);
        curAirstirkeTargetPosList.Add(targetPos);
        curAirstrikeIntervalFrameCountList.Add(airstrikeIntervalFrameCount);
        curAirstrikeNumberOfHitsList.Add(airstrikeNumberOfHits);
        curAirstrikeNumberOfHitsOuterList.Add(airstrikeNumberOfHitsOuter);
        curAirstrikeNumberOfHitsInnerList.Add(airstrikeNumberOfHits - airstrikeNumberOfHitsOuter);

        List<HundredfoldIntPosition> tmpTargetGroupInner = new List<HundredfoldIntPosition>();
        List<HundredfoldIntPosition> tmpTargetGroupOuter = new List<HundredfoldIntPosition>();
        // Builds a square grid around the target with 100-unit spacing. Half-size 3 gives 7×7 = 49
        // points: 24 on the border (outer) and 25 inside, including the target (inner). Half-size
        // 0 leaves only the target, which counts as outer.
        for (int i = -airstrikeRandomHalfGridSize; i <= airstrikeRandomHalfGridSize; ++i)
        {
            for (int j = -airstrikeRandomHalfGridSize; j <= airstrikeRandomHalfGridSize; ++j)
            {
                HundredfoldIntPosition tempPos = new HundredfoldIntPosition(0, 0, 0);
                tempPos.R = targetPos.R + i * 100;
                tempPos.S = targetPos.S + j * 100;
                if (Math.Abs(i) == airstrikeRandomHalfGridSize || Math.Abs(j) == airstrikeRandomHalfGridSize)
                {
                    tmpTargetGroupOuter.Add(tempPos);
                }
                else
                {
                    tmpTargetGroupInner.Add(tempPos);
                }
            }
        }

        airstrikeTargetGroupInnerList.Add(tmpTargetGroupInner);
        airstrikeTargetGroupOuterList.Add(tmpTargetGroupOuter);

        if (EventAirstrikeFired != null)
        {
            EventAirstrikeFired();
        }
    }

    private void Airstrike()
    {
        // Each strike with hits left counts down its own interval. When the count reaches zero it
        // is reset, and one projectile is fired from the artillery launch position at the next
        // chosen point.
        for (int i = 0; i < curAirstrikeNumberOfHitsList.Count; ++i)
        { 
            if (curAirstrikeNumberOfHitsList[i] > 0)
            {
                if (--curAirstrikeIntervalFrameCountList[i] <= 0)
                {
                    curAirstrikeIntervalFrameCountList[i] = airstrikeIntervalFrameCount;
                    FireSkillProjectile(ESkillType.Airstrike, LogicalSkillManager.Instance.ArtillerySkillLaunchPos, GetCurrentAirstirkeTargetPos(i), airstrikeDamage, airstrikeSpeed, true, airstrikeDamageRadius, airstrikeDmaageRadiusAgainstTroops, 0, 1000);
                    --curAirstrikeNumberOfHitsList[i];
                    if(LogicalSkillManager.Instance.ArtilleryLauncher != null)
                    {
                        LogicalSkillManager.Instance.ArtilleryLauncher.OnPlayAnimation("fire", 0, string.Empty);
                    }
                }
            }
        }

        // The lists are cleared only once every strike is done, so indices stay aligned while any
        // strike still has hits.
        bool isFinished = true;
        for (int i = 0; i < curAirstrikeNumberOfHitsList.Count; ++i)
        {
            if (curAirstrikeNumberOfHitsList[i] > 0)
            {
                isFinished = false;
                break;
            }
        }

        if (isFinished && curAirstrikeNumberOfHitsList.Count > 0)
        {
            curAirstrikeIntervalFrameCountList.Clear();
            curAirstrikeNumberOfHitsList.Clear();
            curAirstrikeNumberOfHitsOuterList.Clear();
            curAirstrikeNumberOfHitsInnerList.Clear();
            airstrikeMainTargetPosList.Clear();
            curAirstirkeTargetPosList.Clear();
            airstrikeTargetGroupInnerList.Clear();
            airstrikeTargetGroupOuterList.Clear();
        }
    }

    private HundredfoldIntPosition GetCurrentAirstirkeTargetPos(int i)
    {
        // The first shot, taken while the remaining count still equals airstrikeNumberOfHits, goes
        // to the main target and spends neither budget.
        if (curAirstrikeNumberOfHitsList[i] == airstrikeNumberOfHits)
        {
            curAirstirkeTargetPosList[i] = airstrikeMainTargetPosList[i];
        }
        else
        {
            int selectGroupIndex = 0;
            // With both budgets left the group is chosen at random (0 inner, 1 outer); otherwise
            // the group with budget left is used. When no budget is left, or the inner group is
            // empty, no new point is drawn and the previous position is fired at again.
            if (curAirstrikeNumberOfHitsInnerList[i] > 0 && curAirstrikeNumberOfHitsOuterList[i] > 0)
            {
                selectGroupIndex = (int) LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(2);
            }
            else if (curAirstrikeNumberOfHitsInnerList[i] > 0)
            {
                selectGroupIndex = 0;
            }
            else if (curAirstrikeNumberOfHitsOuterList[i] > 0)
            {
                selectGroupIndex = 1;
            }

            if (selectGroupIndex == 0 && curAirstrikeNumberOfHitsInnerList[i] > 0 && airstrikeTargetGroupInnerList[i].Count > 0)
            {
                // Redraws until the point differs from the last one. With a single point in the
                // group that point is taken.
                while (true)
                {
                    int selectedIndex = (int) LogicalWorld.LogicalRandomNumberGenerator.NextUInt32((uint)airstrikeTargetGroupInnerList[i].Count);
                    HundredfoldIntPosition selectedPos = airstrikeTargetGroupInnerList[i][selectedIndex];
                    if (selectedPos != curAirstirkeTargetPosList[i] || airstrikeTargetGroupInnerList[i].Count == 1)
                    {
                        curAirstirkeTargetPosList[i] = selectedPos;
                        --curAirstrikeNumberOfHitsInnerList[i];
                        break;
                    }
                }
            }
            else if (selectGroupIndex == 1 && curAirstrikeNumberOfHitsOuterList[i] > 0)
            {
                // Same redraw rule as the inner group, spending the outer budget instead.
                while (true)
                {
                    int selectedIndex = (int) LogicalWorld.LogicalRandomNumberGenerator.NextUInt32((uint)airstrikeTargetGroupOuterList[i].Count);
                    HundredfoldIntPosition selectedPos = airstrikeTargetGroupOuterList[i][selectedIndex];
                    if (selectedPos != curAirstirkeTargetPosList[i] || airstrikeTargetGroupOuterList[i].Count == 1)
                    {
                        curAirstirkeTargetPosList[i] = selectedPos;
                        --curAirstrikeNumberOfHitsOuterList[i];
                        break;
                    }
                }
            }
        }
        return curAirstirkeTargetPosList[i];
    }

    protected EquipedSkill GetEquipedSkill(ESkillType type)
    {
        for (int i = 0; i < equipedSkillList.Count; ++i)
        {
            EquipedSkill equipedSkill = equipedSkillList[i];
            if(equipedSkill.Type == type)
            {
                return equipedSkill;
            }
        }
        
        return null;
    }

    /// <summary>
    /// A skill that isn't equipped reports level 0.
    /// </summary>
    public override int GetSkillLevel(ESkillType skillType)
    {
        EquipedSkill equipedSkill = GetEquipedSkill(skillType);
        if (equipedSkill != null)
        {
            return equipedSkill.Level;
        }

        return 0;
    }

    public void DisplayAnimation(string animationName)
    {
        if (EventDisplayAnimationHandler != null)
        {
            EventDisplayAnimationHandler(animationName);
        }
    }

    public void OnSkillPointChanged()
    {
        if (EventUpdateSkillPointHandler != null)
        {
            EventUpdateSkillPointHandler();
        }
    }
}
