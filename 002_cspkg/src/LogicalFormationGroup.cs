/*
 * Spreads soldiers attacking one target unit (Owner) over separate stand cells, so they form a
 * formation instead of piling onto one cell. When a soldier picks the target, TargetSelected
 * searches for an attackable cell along the line toward the target. If that cell is crowded, it
 * scans at angles around the target, then picks a random point inside the chosen cell and records
 * the soldier in a cell occupancy table. That table is static, so all groups share it until Reset,
 * while each group tracks its members in groupUnits and applies removals only in Update.
 * TargetReachedGoalPos sometimes nudges a soldier out of a crowded cell a short step toward the
 * target.
 */
using System;
using System.Collections.Generic;

public class LogicalFormationGroup
{
    /// <summary>
    /// The unit being attacked, which every range test and distance in this class refers to; it
    /// stays null until Initialize runs, so Initialize must come before any targeting call.
    /// </summary>
    private LogicalUnit Owner = null;

    //all logical units send from the building and gathered at this location
    private List<LogicalSoldier> groupUnits = new List<LogicalSoldier>();

    /// <summary>
    /// Soldiers queued for removal from groupUnits. TargetCancel can run while Update is looping
    /// over groupUnits, so they are only removed after that loop ends.
    /// </summary>
    private List<LogicalSoldier> defferedClearUnits = new List<LogicalSoldier>();

    private static readonly int naviGridWidth = LogicalCore.DoubledGridWidth;
    private static readonly int naviGridHeight = LogicalCore.DoubledGridHeight;
    /// <summary>
    /// Occupancy table indexed [P, Q] over the doubled navigation grid. Cells and their lists are
    /// created lazily by AddUnitGridStandInfo. Being static, it is shared by every
    /// LogicalFormationGroup.
    /// </summary>
    private static FormationGridInfo[,] formationGridInfo = new FormationGridInfo[naviGridWidth, naviGridHeight];  // n by n grid

    /// <summary>
    /// Minimum number of soldiers a cell must hold before
    /// RandomChooseUnitToPushMoveForwardInCondition may push one forward; combined with its own
    /// check of at least 2.
    /// </summary>
    private int UnitGridDensity = 2;
    private int MaxFormationScanAngle = 20;
    private int FormationScanAngleStep = 12;

    /// <summary>
    /// Drops every recorded cell occupant for all groups by allocating a fresh empty table.
    /// </summary>
    public static void Reset()
    {
        formationGridInfo = new FormationGridInfo[naviGridWidth, naviGridHeight];  // n by n grid
    }

    public LogicalFormationGroup()
    {

    }

    public void Initialize(LogicalUnit inOwner)
    {
        this.Owner = inOwner;
    }    
    /// <summary>
    /// Cancels each member that is no longer a valid target, which queues it in defferedClearUnits,
    /// then removes every queued soldier. List.Remove takes out only the first match, so a soldier
    /// queued once but added twice, as in the push-forward path, stays listed once.
    /// </summary>
    public void Update()
    {
        for (int i = 0; i < groupUnits.Count; i++)
        {
            LogicalSoldier unit = groupUnits[i];
            if (!unit.IsValidTarget())
            {
                TargetCancel(unit);
            }
        }

        if (defferedClearUnits.Count > 0)
        {
            for (int i = 0; i < defferedClearUnits.Count; i++)
            {
                LogicalSoldier unit = defferedClearUnits[i];
                groupUnits.Remove(unit);
            }
            defferedClearUnits.Clear();
        }
    }

    /// <summary>
    /// Clears route info on members that are still valid targets; it leaves their entries in the
    /// shared occupancy table as they are.
    /// </summary>
    public void Destroy()
    {
        for (int i = 0; i < groupUnits.Count; i++)
        {
            LogicalSoldier unit = groupUnits[i];
            if (unit.IsValidTarget())
            {
                unit.ClearFormationRouteInfo();
            }
        }
    }

    /// <summary>
    /// Releases the cell stored in the soldier's TargetFormationPos and queues the soldier to leave
    /// groupUnits at the next Update.
    /// </summary>
    public void TargetCancel(LogicalSoldier source)
    {
        RemoveUnitGridStandInfo(source.TargetFormationPos, source);
    }

    /// <summary>
    /// Returns false when the soldier can already attack Owner from where it stands, so no move is
    /// needed. Otherwise it returns true with a random point inside the chosen cell and registers
    /// the soldier there. If no cell is found, the current location is returned and logged, and the
    /// result is still true.
    /// </summary>
    public bool TargetSelected(LogicalSoldier source, out HundredfoldIntPosition newTargetPos)
    {
        if (source.TestIfTheSoldierCanAttackBuilding(source.Location, Owner) == LogicalCore.AttackRangeTestResult.WithinAttackRange)
        {
            newTargetPos = source.Location;
            return false;
        }

        bool result;

        LogicalCore.DoubledGridPosition targetPos = new LogicalCore.DoubledGridPosition();
        // CalcBestStandableGrid returns true in every case here, so the else branch below is not
        // taken.
        result = CalcBestStandableGrid(source, out targetPos);

        if (result)
        {
            newTargetPos = RandomFormationGridPos(targetPos, source);
            AddUnitGridStandInfo(targetPos, source);
        }
        else
        {
            newTargetPos = source.Location;
            WICore.InternalLog(string.Format("TargetSelected, actor [{0}] can't find BestStandableGrid", source.ActorId));
        }

        return true;
    }

    public bool TargetReachedGoalPos(LogicalSoldier source, out LogicalSoldier moveForwardTarget, out HundredfoldIntPosition newTargetPos)
    {
        // The soldier keeps its goal unless the random roll and crowding checks in the helper pick
        // it to move forward.
        return RandomChooseUnitToPushMoveForwardInCondition(source, out moveForwardTarget, out newTargetPos);
    }

    /// <summary>
    /// Takes the first attackable cell on the line from the soldier to the target. When that cell
    /// is already full by formation rules, it falls back to the angular scan around Owner.
    /// </summary>
    bool CalcBestStandableGrid(LogicalSoldier source, out LogicalCore.DoubledGridPosition targetPos)
    {
        // Sets MaxFormationScanAngle to 90; the scan below does not read it.
        CalcMaxFormationScanAngle();

        LogicalCore.DoubledGridPosition nearestAttackableGrid = CalcNearestAttackableGridInRangeV(source);
        if (IsFormationStanadableGrid(nearestAttackableGrid, source))
        {
            targetPos = nearestAttackableGrid;
        }
        else
        {
            targetPos = CalcFormationSuitableGrid(nearestAttackableGrid, source);
        }

        return true;
    }

    /// <summary>
    /// Falls back to the cell center. It then draws up to 99 random points inside the cell (100 is
    /// pre-decremented before each test) and keeps the first that is not blocked and lies within
    /// attack range of Owner.
    /// </summary>
    protected HundredfoldIntPosition RandomFormationGridPos(LogicalCore.DoubledGridPosition targetPos, LogicalSoldier source)
    {
        HundredfoldIntPosition unitPos = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(targetPos);
        int tryTimes = 100;
        while (--tryTimes > 0)
        {
            HundredfoldIntPosition randomPos = LogicalCore.GetRandomPositionWithinDoubledGridLogically(targetPos);
            if (CanStandableAttack(randomPos, source))
            {
                unitPos = randomPos;
                break;
            }
        }

        return unitPos;
    }

    int CalcMaxFormationScanAngle()
    {
        MaxFormationScanAngle = 90;
        return MaxFormationScanAngle;
    }

    /// <summary>
    /// Computes a path at once into the shared LogicalGame.TempImmediatePathFindingResult and hands
    /// it to the soldier. When forced, or when the soldier has no formation cell (P and Q both -1),
    /// Owner is passed only for soldiers with a positive maxAttackRange. In every other case Owner
    /// is passed. Avoidance counts are always zero.
    /// </summary>
    void UpdateUnitDestination(LogicalSoldier source, HundredfoldIntPosition goalPosition, bool bForced=false)
    {
        int totalAvoidanceTimes = 0;

        
        LogicalWorld.Instance.Game.FindPathImmediately(source.Location, goalPosition, ref LogicalGame.TempImmediatePathFindingResult, false);

        if (bForced || (source.TargetFormationPos.P == -1 && source.TargetFormationPos.Q == -1))
        {
            int remainAvoidanceTimes = 0;
            if (source.maxAttackRange > 0)
            {
                source.SetFormationRouteInfo(LogicalGame.TempImmediatePathFindingResult, goalPosition, totalAvoidanceTimes, remainAvoidanceTimes, Owner);
            }
            else
            {
                source.SetFormationRouteInfo(LogicalGame.TempImmediatePathFindingResult, goalPosition, totalAvoidanceTimes, remainAvoidanceTimes, null);
            }
        }
        else
        {
            source.SetFormationRouteInfo(LogicalGame.TempImmediatePathFindingResult, goalPosition, totalAvoidanceTimes, 0, Owner);
        }
    }

    void AddUnitGridStandInfo(LogicalCore.DoubledGridPosition targetPos, LogicalSoldier source)
    {
        // The soldier joins groupUnits even when the cell is out of range below, in which case
        // only the occupancy record is skipped.
        groupUnits.Add(source);

        if (targetPos.P >= 0 && targetPos.P < naviGridWidth
            && targetPos.Q >= 0 && targetPos.Q < naviGridHeight)
        {            
            // Creates the cell object and its list on first use, so lookups elsewhere must handle
            // either being null.
            if (formationGridInfo[targetPos.P, targetPos.Q] == null)
            {
                formationGridInfo[targetPos.P, targetPos.Q] = new FormationGridInfo();
            }
            if (formationGridInfo[targetPos.P, targetPos.Q].UnitList == null)
            {
                formationGridInfo[targetPos.P, targetPos.Q].UnitList = new LinkedList<LogicalSoldier>();
            }

            formationGridInfo[targetPos.P, targetPos.Q].UnitList.AddLast(source);
        }
        else
        {
            WICore.GeneralError(string.Format("AddUnitGridStandInfo error ."));
        }
    }

    void RemoveUnitGridStandInfo(LogicalCore.DoubledGridPosition targetPos, LogicalSoldier source)
    {
        // Queued before the bounds check, so the soldier leaves groupUnits even when its recorded
        // cell is outside the grid or was never allocated.
        defferedClearUnits.Add(source);

        if (targetPos.P >= 0 && targetPos.P < naviGridWidth
            && targetPos.Q >= 0 && targetPos.Q < naviGridHeight)
        {            
            if (formationGridInfo[targetPos.P, targetPos.Q] == null)
            {
                return;
            }
            if (formationGridInfo[targetPos.P, targetPos.Q].UnitList != null)
            {
                formationGridInfo[targetPos.P, targetPos.Q].UnitList.Remove(source);
            }
        }
    }
    /// <summary>
    /// Looks up the occupant list of the cell recorded in the soldier's TargetFormationPos.
    /// </summary>
    bool GetGridUnitListByUnit(LogicalSoldier source, out LinkedList<LogicalSoldier> UnitList)
    {
        LogicalCore.DoubledGridPosition targetPos = source.TargetFormationPos;
        return GetGridUnitListByPos(targetPos, out UnitList);
    }
    /// <summary>
    /// Returns true only for an in-bounds cell whose list exists; the list may still be empty.
    /// Out-of-range or never-used cells give false with a null list.
    /// </summary>
    bool GetGridUnitListByPos(LogicalCore.DoubledGridPosition targetPos, out LinkedList<LogicalSoldier> UnitList)
    {
        UnitList = null;
        if (targetPos.P >= 0 && targetPos.P < naviGridWidth
            && targetPos.Q >= 0 && targetPos.Q < naviGridHeight)
        {
            if (formationGridInfo[targetPos.P, targetPos.Q] == null)
            {
                return false;
            }
            if (formationGridInfo[targetPos.P, targetPos.Q].UnitList != null)
            {
                UnitList = formationGridInfo[targetPos.P, targetPos.Q].UnitList;
                return true;
            }

            return false;
        }

        return false;
    }
    /// <summary>
    /// Only rolls above 7 proceed, and then only when the soldier's cell holds at least 2 soldiers
    /// and at least UnitGridDensity. The soldier is moved a random 25 up to the upper bound in
    /// units straight toward Owner. For example, a soldier at (0,0) with Owner at (400,300) is 500
    /// away, so a draw of 50 gives ratio 0.1 and a goal of (40,30).
    /// </summary>
    bool RandomChooseUnitToPushMoveForwardInCondition(LogicalSoldier source, out LogicalSoldier moveForwardTarget, out HundredfoldIntPosition newTargetPos)
    {
        uint randomNum = LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(10);
        newTargetPos = source.Location;
        moveForwardTarget = null;

        if (randomNum <= 7U)
        {
            return false;
        }

        LinkedList<LogicalSoldier> UnitList = null;

        if (GetGridUnitListByUnit(source, out UnitList)
            && UnitList.Count >= 2
            && UnitList.Count >= UnitGridDensity)
        {
            LogicalSoldier moveDownUnit = source;
            HundredfoldIntPosition candicateVec = Owner.Location - moveDownUnit.Location;
            int candicateVecLen = candicateVec.Get2dLengthInInt32();
            uint distUpperBound = 100U;
            // Against a defense building, the upper bound shrinks to the soldier's range minus the
            // building's range when that gap lies strictly between 25 and 100. For example, ranges
            // 300 and 240 give a bound of 60.
            if (Owner is LogicalDefenseBuilding)
            {                
                int unitAttackRange = moveDownUnit.attackRange;
                int buildingAttackRange = Owner.attackRange;

                int maxDisplacement = unitAttackRange - buildingAttackRange;
                if (maxDisplacement > 25 && maxDisplacement < distUpperBound)
                {
                    distUpperBound = (uint)maxDisplacement;
                }
            }

            uint disSoldierToTarget = LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(25, distUpperBound);
            float ratio = (float)disSoldierToTarget / candicateVecLen;
            HundredfoldIntPosition posToMove = new HundredfoldIntPosition(0, 0, 0);
            posToMove.R = moveDownUnit.Location.R + (int)((Owner.Location.R - moveDownUnit.Location.R) * ratio);
            posToMove.S = moveDownUnit.Location.S + (int)((Owner.Location.S - moveDownUnit.Location.S) * ratio);
            LogicalCore.DoubledGridPosition doubledPosToMove = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(posToMove);

            if (!LogicalNaviGrid.Instance.IsBlockedAt(doubledPosToMove.P, doubledPosToMove.Q))
            {
                bool bValidDestination = true;
                // A bound below 100 means the defense-building narrowing was applied. The move is
                // then rejected if the building can reach the soldier where it stands now but
                // could not reach the new point.
                if (distUpperBound < 100U)
                {
                    LogicalDefenseBuilding attackTarget = Owner as LogicalDefenseBuilding;
                    if (LogicalCore.AttackRangeTestResult.WithinAttackRange == attackTarget.TestIfCanAttackSoldier(attackTarget.Location, moveDownUnit.Location)
                        && LogicalCore.AttackRangeTestResult.WithinAttackRange != attackTarget.TestIfCanAttackSoldier(attackTarget.Location, posToMove))
                    {
                        bValidDestination = false;
                    }
                }

                if (bValidDestination)
                {
                    // Moves the soldier's record from its old cell to the new one. The cancel
                    // queues it for removal and the add appends it again, which leaves one entry
                    // in groupUnits after Update.
                    TargetCancel(moveDownUnit);
                    AddUnitGridStandInfo(doubledPosToMove, moveDownUnit);

                    moveForwardTarget = moveDownUnit;
                    newTargetPos = posToMove;
                    return true;
                }
            }
            else
            {
                WICore.InternalLog(string.Format("RandomChooseUnitToPushMoveForwardInCondition choose unreachable goal position."));
            }
        }

        return false;
    }
    /// <summary>
    /// Walks cell by cell from the target cell back toward the attacker along the longer axis;
    /// integer division makes each major-axis step exactly one cell. The other axis shifts one cell
    /// toward the attacker whenever the true line misses the tested cell. It keeps the last
    /// attackable cell and stops at the grid edge, a blocked cell or a cell out of range. The
    /// attacker's own cell is never tested because i stops below tryTimes.
    /// </summary>
    LogicalCore.DoubledGridPosition CalcNearestAttackableGridInRange(LogicalSoldier source)
    {
        LogicalCore.DoubledGridPosition attackerPosition = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(source.Location);
        LogicalCore.DoubledGridPosition targetPos = LogicalCore.GetNearestNonBlockingGrid(Owner, attackerPosition);

        if ((targetPos.P == attackerPosition.P)
            || (targetPos.Q == attackerPosition.Q))
        {
            return CalcDirectNearestAttackableGridInRange(attackerPosition, targetPos, source);
        }

        // Slope as change in P per change in Q. It is finite here because equal P or Q was handled
        // above.
        float fSlope = (float)(targetPos.P - attackerPosition.P) / (float)(targetPos.Q - attackerPosition.Q);


        int tryTimes = 0;
        bool bPIndexMore = Math.Abs(targetPos.P - attackerPosition.P) >= Math.Abs(targetPos.Q - attackerPosition.Q);
        if (bPIndexMore)
        {
            tryTimes = Math.Abs(targetPos.P - attackerPosition.P);
        }
        else
        {
            tryTimes = Math.Abs(targetPos.Q - attackerPosition.Q);
        }

        LogicalCore.DoubledGridPosition testingPos = new LogicalCore.DoubledGridPosition();
        LogicalCore.DoubledGridPosition resultPos = targetPos;

        int newPGridIndex = targetPos.P;
        int newQGridIndex = targetPos.Q;

        // False when P and Q move the same way between attacker and target, which selects the
        // other corner pair in CalcSlopeValidGrid.
        bool bSlopeDirection = CalcSlopeDirection(attackerPosition, targetPos);
        for (int i = 1; i < tryTimes; i++)
        {
            int ithPIndex = targetPos.P - (targetPos.P - attackerPosition.P) / tryTimes * i;
            int ithQIndex = targetPos.Q - (targetPos.Q - attackerPosition.Q) / tryTimes * i;

            if (bPIndexMore)
            {
                testingPos.P = ithPIndex;
                testingPos.Q = newQGridIndex;
            }
            else
            {
                testingPos.P = newPGridIndex;
                testingPos.Q = ithQIndex;
            }

            if (!CalcSlopeValidGrid(fSlope, testingPos, source.Location, bSlopeDirection))
            {
                if (bPIndexMore)
                {
                    if (attackerPosition.Q > targetPos.Q)
                    {
                        ++newQGridIndex;
                    }
                    else
                    {
                        --newQGridIndex;
                    }
                }
                else
                {
                    if (attackerPosition.P > targetPos.P)
                    {
                        ++newPGridIndex;
                    }
                    else
                    {
                        --newPGridIndex;
                    }
                }

                if (bPIndexMore)
                {
                    testingPos.Q = newQGridIndex;
                }
                else
                {
                    testingPos.P = newPGridIndex;
                }
            }

            if ((bPIndexMore && (testingPos.Q < 0 || testingPos.Q >= naviGridHeight))
                || (!bPIndexMore && (testingPos.P < 0 || testingPos.P >= naviGridWidth)))
            {
                break;
            }

            bool bStandable = false;
            bool bCanAttack = CanStandableAttack(testingPos, source, out bStandable);

            if (bStandable)
            {
                if (bCanAttack)
                {
                    resultPos = testingPos;
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }

        return resultPos;
    }
    /// <summary>
    /// Used by CalcBestStandableGrid. Samples the straight line from the soldier's exact location
    /// to the center of the free cell nearest Owner every 25 units. It returns the first sampled
    /// cell that is free and in attack range, otherwise the target cell. Cells sharing a row or
    /// column with the soldier take the direct cell walk instead.
    /// </summary>
    LogicalCore.DoubledGridPosition CalcNearestAttackableGridInRangeV(LogicalSoldier source)
    {
        LogicalCore.DoubledGridPosition attackerPosition = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(source.Location);
        LogicalCore.DoubledGridPosition targetPos = LogicalCore.GetNearestNonBlockingGrid(Owner, attackerPosition);

        if ((targetPos.P == attackerPosition.P)
            || (targetPos.Q == attackerPosition.Q))
        {
            return CalcDirectNearestAttackableGridInRange(attackerPosition, targetPos, source);
        }


        HundredfoldIntPosition targetHeap = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(targetPos);
        int lineLength = (targetHeap - source.Location).Get2dLengthInInt32();

        LogicalCore.DoubledGridPosition testingPos = new LogicalCore.DoubledGridPosition();
        LogicalCore.DoubledGridPosition resultPos = targetPos;        

        //求两点连线向量
        HundredfoldIntPosition testingHIP = new HundredfoldIntPosition();
        vector tempTestHIP = new vector();
        vector sourcePos = new vector(source.Location);
        vector targetHeapV = new vector(targetHeap);
        vector lineVec = targetHeapV - sourcePos;
        lineVec.Normalize(1e-8f);


        // Sample spacing in position units along the line.
        int stepPowerOfLogicUnits = 25;

        int ithHIP = stepPowerOfLogicUnits;
        while (ithHIP <= lineLength)
        {
            tempTestHIP.X = sourcePos.X + lineVec.X * ithHIP;
            tempTestHIP.Y = sourcePos.Y + lineVec.Y * ithHIP;
            tempTestHIP.Z = sourcePos.Z + lineVec.Z * ithHIP;

            testingHIP.R = (int)tempTestHIP.X;
            testingHIP.S = (int)tempTestHIP.Y;
            testingHIP.T = 0;

            testingPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(testingHIP);

            if (testingPos.Q < 0 || testingPos.Q >= naviGridHeight
                || testingPos.P < 0 || testingPos.P >= naviGridWidth)
            {
                break;
            }

            bool bStandable = false;
            bool bCanAttack = CanStandableAttack(testingPos, source, out bStandable);

            if (bStandable && bCanAttack)
            {
                resultPos = testingPos;
                break;
            }

            ithHIP += stepPowerOfLogicUnits;
            // When a step overshoots the end by less than one step, the end point itself is
            // tested. For example, a length of 110 tests 25, 50, 75, 100 and then 110. A length
            // under 25 tests nothing and returns the target cell.
            if (ithHIP > lineLength && ithHIP < lineLength + stepPowerOfLogicUnits)
            {
                ithHIP = lineLength;
            }
        }

        return resultPos;
    }
    /// <summary>
    /// Samples from the center of attackerGrid toward the center of targetGrid every 25 units while
    /// below TryToLen, so a TryToLen of 100 tests 25, 50 and 75. It gives true and the first free,
    /// in-range cell. If nothing is found it returns false with attackableGrid left as
    /// attackerGrid. Sampled cells are not bounds-checked here.
    /// </summary>
    bool CalcAttackableGridInRangeV(LogicalCore.DoubledGridPosition attackerGrid, LogicalCore.DoubledGridPosition targetGrid, int TryToLen, LogicalSoldier source, out LogicalCore.DoubledGridPosition attackableGrid)
    {        
        bool bDetermine = false;

        HundredfoldIntPosition attackHip = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(attackerGrid);
        HundredfoldIntPosition targetHip = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(targetGrid);

        attackableGrid = attackerGrid;

        LogicalCore.DoubledGridPosition testingPos = new LogicalCore.DoubledGridPosition();

        HundredfoldIntPosition testingHIP = new HundredfoldIntPosition();
        vector tempTestHIP = new vector();

        vector attackVec = new vector(attackHip);
        vector targetVec = new vector(targetHip);

        vector lineVec = targetVec - attackVec;
        lineVec.Normalize(1e-8f);


        int stepPowerOfLogicUnits = 25;

        //from begin pos to target pos with step calculate if i can attack                
        int ithHIP = stepPowerOfLogicUnits;
        while (ithHIP < TryToLen)
        {
            tempTestHIP.X = attackVec.X + lineVec.X * ithHIP;
            tempTestHIP.Y = attackVec.Y + lineVec.Y * ithHIP;
            tempTestHIP.Z = attackVec.Z + lineVec.Z * ithHIP;

            testingHIP.R = (int)tempTestHIP.X;
            testingHIP.S = (int)tempTestHIP.Y;
            testingHIP.T = 0;

            testingPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(testingHIP);

            bool bStandable = false;
            bool bCanAttack = CanStandableAttack(testingPos, source, out bStandable);

            if (bStandable && bCanAttack )
            {
                bDetermine = true;
                attackableGrid = testingPos;
                break;
            }

            ithHIP += stepPowerOfLogicUnits;
        }


        return bDetermine;
    }
    /// <summary>
    /// Also returns true when either coordinate is equal, though callers reach this only when both
    /// differ.
    /// </summary>
    bool CalcSlopeDirection(LogicalCore.DoubledGridPosition attackerPosition, LogicalCore.DoubledGridPosition targetPos)
    {
        bool bSlopeDirection = true;
        if ((attackerPosition.P > targetPos.P) && (attackerPosition.Q > targetPos.Q)
                    || (attackerPosition.P < targetPos.P) && (attackerPosition.Q < targetPos.Q))
        {
            bSlopeDirection = false;
        }

        return bSlopeDirection;
    }

    /// <summary>
    /// Tells whether the attacker-to-target line crosses the tested cell. It takes two opposite
    /// corners 25 units from the cell center, computes slopes (R over S) from the attacker's exact
    /// position to each, and accepts when fSlope lies between them. bUseLeftTop picks the
    /// (-25,-25)/(+25,+25) corner pair, otherwise the (-25,+25)/(+25,-25) pair.
    /// </summary>
    bool CalcSlopeValidGrid(float fSlope, LogicalCore.DoubledGridPosition testPos, HundredfoldIntPosition attackerPosition, bool bUseLeftTop)
    {
        bool bValid = false;

        HundredfoldIntPosition testPosHI = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(testPos);

        if (bUseLeftTop)
        {
            HundredfoldIntPosition LeftTopPos;
            LeftTopPos = new HundredfoldIntPosition();
            HundredfoldIntPosition RightBottomPos;
            RightBottomPos = new HundredfoldIntPosition();

            LeftTopPos.R = testPosHI.R - 100 / 4;
            LeftTopPos.S = testPosHI.S - 100 / 4;

            RightBottomPos.R = testPosHI.R + 100 / 4;
            RightBottomPos.S = testPosHI.S + 100 / 4;

            float fLeftTopSlope = (float)(LeftTopPos.R - attackerPosition.R) / (float)(LeftTopPos.S - attackerPosition.S);
            float fRightBottomSlope = (float)(RightBottomPos.R - attackerPosition.R) / (float)(RightBottomPos.S - attackerPosition.S);

            if (fSlope <= fLeftTopSlope && fSlope >= fRightBottomSlope
                || fSlope <= fRightBottomSlope && fSlope >= fLeftTopSlope)
            {
                bValid = true;
            }
        }
        else
        {
            HundredfoldIntPosition LeftDownPos;
            LeftDownPos = new HundredfoldIntPosition();
            HundredfoldIntPosition RightTopPos;
            RightTopPos = new HundredfoldIntPosition();

            LeftDownPos.R = testPosHI.R - 100 / 4;
            LeftDownPos.S = testPosHI.S + 100 / 4;

            RightTopPos.R = testPosHI.R + 100 / 4;
            RightTopPos.S = testPosHI.S - 100 / 4;

            float fLeftDownSlope = (float)(LeftDownPos.R - attackerPosition.R) / (float)(LeftDownPos.S - attackerPosition.S);
            float fRightTopSlope = (float)(RightTopPos.R - attackerPosition.R) / (float)(RightTopPos.S - attackerPosition.S);

            if (fSlope <= fLeftDownSlope && fSlope >= fRightTopSlope
                || fSlope <= fRightTopSlope && fSlope >= fLeftDownSlope)
            {
                bValid = true;
            }
        }


        return bValid;
    }
    /// <summary>
    /// For attacker and target in the same row or column, steps one cell at a time from the
    /// attacker toward the target, up to and including the target. It returns the first cell where
    /// the soldier can attack, or the target cell if none qualifies. Identical cells return at
    /// once.
    /// </summary>
    LogicalCore.DoubledGridPosition CalcDirectNearestAttackableGridInRange(LogicalCore.DoubledGridPosition attackerPosition, LogicalCore.DoubledGridPosition targetPos, LogicalSoldier source)
    {
        if ((targetPos.P == attackerPosition.P) && (targetPos.Q == attackerPosition.Q))
        {
            return targetPos;
        }
        LogicalCore.DoubledGridPosition testingPos = new LogicalCore.DoubledGridPosition();
        LogicalCore.DoubledGridPosition resultPos = targetPos;

        if (targetPos.P == attackerPosition.P)
        {
            testingPos.P = targetPos.P;

            int tryTimes = Math.Abs(targetPos.Q - attackerPosition.Q);

            for (int i = 1; i <= tryTimes; i++)
            {
                // The quotient is always +1 or -1, so each pass moves exactly one cell.
                int ithQIndex = attackerPosition.Q + (targetPos.Q - attackerPosition.Q) / tryTimes * i;

                testingPos.Q = ithQIndex;

                bool bStandable = false;
                bool bCanAttack = CanStandableAttack(testingPos, source, out bStandable);

                if (bCanAttack)
                {
                    resultPos = testingPos;
                    break;
                }
            }

            return resultPos;
        }
        else if (targetPos.Q == attackerPosition.Q)
        {
            testingPos.Q = targetPos.Q;

            int tryTimes = Math.Abs(targetPos.P - attackerPosition.P);
            for (int i = 1; i <= tryTimes; i++)
            {
                int ithPIndex = attackerPosition.P + (targetPos.P - attackerPosition.P) / tryTimes * i;


                testingPos.P = ithPIndex;

                bool bStandable = false;
                bool bCanAttack = CanStandableAttack(testingPos, source, out bStandable);

                if (bCanAttack)
                {
                    resultPos = testingPos;
                    break;
                }
            }
            return resultPos;
        }

        return targetPos;
    }
    /// <summary>
    /// A blocked cell reports not standable and not attackable. A free cell is range-tested from
    /// its center position, not from any random point inside it.
    /// </summary>
    bool CanStandableAttack(LogicalCore.DoubledGridPosition testPos, LogicalSoldier source, out bool bStandable)
    {
        bool bCanAttack = false;
        if (!LogicalNaviGrid.Instance.IsBlockedAt(testPos.P, testPos.Q))
        {
            bStandable = true;
            HundredfoldIntPosition testPos_HIP = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(testPos);
            LogicalCore.AttackRangeTestResult tResult = source.TestIfTheSoldierCanAttackBuilding(testPos_HIP, Owner);
            if (tResult == LogicalCore.AttackRangeTestResult.WithinAttackRange)
            {
                bCanAttack = true;
            }
        }
        else // can't stand
        { 
            bStandable = false;
        }
        return bCanAttack;
    }
    /// <summary>
    /// Same test for an exact position; the blocking check uses the cell that contains it.
    /// </summary>
    bool CanStandableAttack(HundredfoldIntPosition testPos, LogicalSoldier source)
    {
        bool bCanAttack = false;
        LogicalCore.DoubledGridPosition testPos_DB = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(testPos);
        if (!LogicalNaviGrid.Instance.IsBlockedAt(testPos_DB.P, testPos_DB.Q))
        {
            LogicalCore.AttackRangeTestResult tResult = source.TestIfTheSoldierCanAttackBuilding(testPos, Owner);
            if (tResult == LogicalCore.AttackRangeTestResult.WithinAttackRange)
            {
                bCanAttack = true;
            }
        }

        return bCanAttack;
    }
    bool CanStanableGrid(LogicalCore.DoubledGridPosition testPos)
    {
        if (!LogicalNaviGrid.Instance.IsBlockedAt(testPos.P, testPos.Q))
        { 
            return true;
        }

        return false;
    }
    /// <summary>
    /// Cells that were never used, or whose list is missing, are always accepted. For soldiers with
    /// attackRange 450 or more, it counts group members of the same SoliderType. Fewer than 5
    /// require an empty cell, and 5 to 9 allow at most one occupant. After that, every soldier is
    /// refused a cell already holding FormationGridDensity or more.
    /// </summary>
    bool IsFormationStanadableGrid(LogicalCore.DoubledGridPosition targetPos, LogicalSoldier source)
    {
        LinkedList<LogicalSoldier> UnitList = null;

        if (GetGridUnitListByPos(targetPos, out UnitList))
        {
            //add control : heavy vehicles;
            if (source.attackRange >= 450)
            {
                int attackRangeType = 0;
                for (int i = 0; i < groupUnits.Count; i++)
                {
                    LogicalSoldier unit = groupUnits[i];
                    if (unit.SoliderType == source.SoliderType)
                    {
                        attackRangeType++;
                    }
                }

                if (attackRangeType < 5)
                {
                    if (UnitList.Count >= 1)
                    {
                        return false;
                    }
                }
                else if (attackRangeType >= 5
                    && attackRangeType < 10
                    )
                {
                    if (UnitList.Count >= 2)
                    {
                        return false;
                    }
                }


            }
            if (UnitList.Count >= source.FormationGridDensity)
            {
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// Rotates around Owner in steps of FormationScanAngleStep degrees, or 15 for riflemen and 10
    /// otherwise when a long-range type has fewer than 5 in the group. Each angle yields an entry
    /// and an exit candidate, each checked in that order. A candidate must have room, be free, and
    /// from it a 25-unit walk toward Owner's cell (up to 100) must find an attackable cell that
    /// also has room. It returns the first such cell, or goalPos if none.
    /// </summary>
    LogicalCore.DoubledGridPosition CalcFormaionAngleSuitableGrid(LogicalCore.DoubledGridPosition goalPos, LogicalSoldier source)
    {
        LogicalCore.DoubledGridPosition resultPos = goalPos;

        HundredfoldIntPosition standableEntry;
        standableEntry = new HundredfoldIntPosition();

        HundredfoldIntPosition standableExit;
        standableExit = new HundredfoldIntPosition();

        LogicalCore.DoubledGridPosition newFormationStandableGridTest;
        newFormationStandableGridTest = new LogicalCore.DoubledGridPosition();

        // Despite its name, this is Owner's own cell, the direction the short walks head toward.
        LogicalCore.DoubledGridPosition goalPosDB = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(Owner.Location);

        HundredfoldIntPosition ownHip = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(goalPos);

        HundredfoldIntPosition sourceOriginHip;
        sourceOriginHip = new HundredfoldIntPosition();
        sourceOriginHip.R = -1;
        sourceOriginHip.S = -1;

        int finalAngleStep = FormationScanAngleStep;

        int curNewStep = finalAngleStep;
        if (source.attackRange >= 450)
        {
            int attackRangeType = 0;
            for (int i = 0; i < groupUnits.Count; i++)
            {
                LogicalSoldier unit = groupUnits[i];
                if (unit.SoliderType == source.SoliderType)
                {
                    attackRangeType++;
                }
            }

            if (attackRangeType < 5)
            {
                if(source is LogicalRifleman)
                {
                    curNewStep = 15;
                }
                else
                {
                    curNewStep = 10;
                }

            }

        }
        for (int i = curNewStep; i < 180; i += curNewStep)
        {
            int tmpAngle = i;
            // Angles of 90 and above are scanned about the mirror of the start point through
            // Owner. The scaled unit vector equals the original offset, so the point is Owner +
            // (Owner - start). The angle folds back as 180 minus the angle. With step 12, angles
            // 12 to 84 use the original point and 96 to 168 reuse 84 down to 12 on the far side.
            if (tmpAngle >= 90)
            {
                //make new vector
                if (sourceOriginHip.R == -1 && sourceOriginHip.S == -1)   //first time
                {
                    vector initialOwnHipVec = new vector(ownHip);
                    vector tmpOwnerHip = new vector(Owner.Location);
                    vector newLenVec = tmpOwnerHip - initialOwnHipVec;
                    float newLen = newLenVec.Size();
                    newLenVec.Normalize(1e-8f);
                    newLenVec.X = newLenVec.X * newLen;
                    newLenVec.Y = newLenVec.Y * newLen;
                    newLenVec.Z = newLenVec.Z * newLen;
                    vector newHipVec = tmpOwnerHip + newLenVec;

                    sourceOriginHip.R = (int)newHipVec.X;
                    sourceOriginHip.S = (int)newHipVec.Y;
                    sourceOriginHip.T = (int)newHipVec.Z;

                    ownHip = sourceOriginHip;
                }

                tmpAngle = 180 - tmpAngle;
            }

            LogicalCore.ComputeStandGridByAngleW(tmpAngle, Owner.Location, ownHip, out standableExit, out standableEntry);
            LogicalCore.DoubledGridPosition standableEntry_DB = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(standableEntry);

            if (IsFormationStanadableGrid(standableEntry_DB, source) && CanStanableGrid(standableEntry_DB)
                && CalcAttackableGridInRangeV(standableEntry_DB, goalPosDB, 100, source, out newFormationStandableGridTest)
                && IsFormationStanadableGrid(newFormationStandableGridTest, source))
            {
                resultPos = newFormationStandableGridTest;
                break;
            }

            LogicalCore.DoubledGridPosition standableExit_DB = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(standableExit);
            if (IsFormationStanadableGrid(standableExit_DB, source) && CanStanableGrid(standableExit_DB)
                && CalcAttackableGridInRangeV(standableExit_DB, goalPosDB, 100, source, out newFormationStandableGridTest)
                && IsFormationStanadableGrid(newFormationStandableGridTest, source))
            {
                resultPos = newFormationStandableGridTest;
                break;
            }
        }

        return resultPos;
    }

    LogicalCore.DoubledGridPosition CalcFormationSuitableGrid(LogicalCore.DoubledGridPosition goalPos, LogicalSoldier source)
    {
        LogicalCore.DoubledGridPosition resultPos = CalcFormaionAngleSuitableGrid(goalPos, source);
        return resultPos;
    }

    /// <summary>
    /// Returns targetPos as given in every case; the list lookup does not change the result.
    /// </summary>
    LogicalCore.DoubledGridPosition CalcRandNearByGrid(LogicalCore.DoubledGridPosition targetPos, LogicalSoldier source)
    {
        LogicalCore.DoubledGridPosition resultPos = targetPos;
        LinkedList<LogicalSoldier> UnitList = null;

        if (GetGridUnitListByPos(targetPos, out UnitList))
        {
            if (UnitList.Count > 0)
            {
            }
        }

        return resultPos;
    }

}

/// <summary>
/// Describes a batch of soldiers of one unit type, with a capacity and level.
/// </summary>
public class SoldierGroup
{
    public EUnitTypeID Type;
    public int MaxCount;
    public int Level;

    public List<LogicalSoldier> LogicalSoldierGroup;

    public SoldierGroup()
    {

    }

    /// <summary>
    /// Copies only Type and MaxCount; Level keeps its default and LogicalSoldierGroup stays null.
    /// </summary>
    public SoldierGroup(SoldierGroup instance)
    {
        Type = instance.Type;
        MaxCount = instance.MaxCount;
    }

    /// <summary>
    /// Returns the location of the soldier at index Count / 2 in list order, not a geometric
    /// average. For example, with 4 or 5 soldiers it returns index 2, and an empty list gives
    /// (0,0). LogicalSoldierGroup must be assigned first, since the default and copy constructors
    /// leave it null.
    /// </summary>
    public HundredfoldIntPosition GetGroupCenterPos()
    {
        int i = 0;
        for (i = 0; i < LogicalSoldierGroup.Count; i++)
        {
            LogicalSoldier unit = LogicalSoldierGroup[i];
            if (i == (LogicalSoldierGroup.Count / 2))
            {
                return unit.Location;
            }
        }

        return new HundredfoldIntPosition(0, 0);
    }
}

/// <summary>
/// Pairs a unit type with a priority number.
/// </summary>
public struct SoldierAttackedPriority
{
    public EUnitTypeID type;
    public int priority;

    public SoldierAttackedPriority(EUnitTypeID newType, int newPriority)
    {
        type = newType;
        priority = newPriority;
    }
}
