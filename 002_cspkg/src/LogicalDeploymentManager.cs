/*
 * Tracks how many soldier groups the player has placed and turns each transporter landing into
 * soldiers entering the battle. DeploySoldier records the group in the next slot and asks the game
 * to spawn its transporter. When a transporter raises the static landed event subscribed in Init,
 * the handler picks a landing spot, activates each soldier of that group and sends it along a
 * disembark route or into pathfinding toward a rally point. Reset clears the counters these calls
 * share, and Shutdown also detaches the handler, so Init must run before landings can be handled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LogicalDeploymentManager : WISubsystem
{
    // Singleton
    public static readonly LogicalDeploymentManager Instance = new LogicalDeploymentManager();

    /// <summary>
    /// Also serves as the next free slot index passed to SetDeployedGroupId.
    /// </summary>
    private int soldierGroupsDeployed;  // How many soldiers are deployed in this loop?
    private bool finishedDeploy;        // Is it the time to finish deployment?

    #region WISubsystem Functions
    // Private constructor since this is a singleton
    private LogicalDeploymentManager() { }

    public override void Init()
    {
        // The event is static, so this one handler serves the landings of every transporter.
        LogicalTransporter.LogicalTransportLanded += LogicalTransportLandedHandler;
    }

    public override void Reset()
    {
        soldierGroupsDeployed = 0;
        finishedDeploy = false;
    }

    public override void Shutdown()
    {
        Reset();
        // Without this, a later Init would attach a second copy and each landing would run the
        // handler twice.
        LogicalTransporter.LogicalTransportLanded -= LogicalTransportLandedHandler;

        WICore.GeneralLog(string.Format("LogicalDeploymentManager Shutdown..."));
    }
    #endregion

    public int SoldierGroupsDeployed
    {
        get { return soldierGroupsDeployed; }
    }

    public bool FinishedDeploy
    {
        get { return finishedDeploy; }
    }

    /// <summary>
    /// Maps a raw integer to one of the seven unit types listed in the switch; any other value
    /// yields None and logs a warning.
    /// </summary>
    public EUnitTypeID GetSoldierType(int soldierData)
    {
        EUnitTypeID soldierType = EUnitTypeID.None;

        switch (soldierData)
        {
            case (int)EUnitTypeID.Rifleman:
                soldierType = EUnitTypeID.Rifleman;
                break;
            case (int)EUnitTypeID.Heavy:
                soldierType = EUnitTypeID.Heavy;
                break;
            case (int)EUnitTypeID.Zooka:
                soldierType = EUnitTypeID.Zooka;
                break;
            case (int)EUnitTypeID.Tank:
                soldierType = EUnitTypeID.Tank;
                break;
            case (int)EUnitTypeID.Warrior:
                soldierType = EUnitTypeID.Warrior;
                break;
            case (int)EUnitTypeID.Healer:
                soldierType = EUnitTypeID.Healer;
                break;
            case (int)EUnitTypeID.GuanYu:
                soldierType = EUnitTypeID.GuanYu;
                break;
            default:
                break;
        }

        if (soldierType == EUnitTypeID.None)
        {
            WICore.GeneralWarning(string.Format("no soldier value {0} matched!", soldierData));
        }

        return soldierType;
    }

    /// <summary>
    /// Records groupId in the next slot, then advances the count. With three groups, the third call
    /// raises the count to 3, which reaches LogicalSoldierGroups.Count and sets finishedDeploy.
    /// </summary>
    protected void ImmediateDeploySoldier(int groupId)
    {
        LogicalWorld.Instance.Game.SetDeployedGroupId(soldierGroupsDeployed, groupId);

        soldierGroupsDeployed++;
        if (soldierGroupsDeployed >= LogicalWorld.Instance.Game.LogicalSoldierGroups.Count)
        {
            finishedDeploy = true;
        }
    }

    /// <summary>
    /// The slot is recorded before DeployTransporter runs, whatever that call returns.
    /// </summary>
    public bool DeploySoldier(int groupId, HundredfoldIntPosition pos)
    {
        ImmediateDeploySoldier(groupId);

        // Each time the player deploys a soldier group, create the transporter associated with that group to move and draw. This needs the visual world's operation.
        return LogicalWorld.Instance.Game.DeployTransporter(groupId, pos, 1);
    }

    /// <summary>
    /// groupId indexes the game's soldier group list directly, so it must be a valid index into
    /// that list.
    /// </summary>
    private void LogicalTransportLandedHandler(LogicalTransporter sender, int groupId)
    {        
        List<SoldierGroup> logicalSoldierGroups = LogicalWorld.Instance.Game.LogicalSoldierGroups;
        if (logicalSoldierGroups.Count == 0)
        {
            return;
        }

        HundredfoldIntPosition debarkationPos = sender.GatePointPosition;
        HundredfoldIntPosition landedPos = sender.LandedPosition;

        // Debarkation soldiers
        int existSoldierCount = 0;
        sender.CurDebarkationSoldierNum = logicalSoldierGroups[groupId].LogicalSoldierGroup.Count;

        HundredfoldIntPosition linePs;
        linePs = new HundredfoldIntPosition();
        HundredfoldIntPosition linePe;
        linePe = new HundredfoldIntPosition();

        // Without a landing line no position can be tested against it, so the whole group stays
        // undeployed.
        if (!sender.GetLandingLine(landedPos, out linePs, out linePe))
        {
            return;
        }

        bool bNeedCheckRallyPos = true;
        // A non-positive value puts the landing point on the wrong side of the landing line. Up to
        // 1000 random non-blocking spots within radius 2 of the gate are tried, and the first one
        // kept must lie on the positive side, at least 50 units from the gate (a squared length
        // below 2500 fails) and at least 100 units from the line. If none passes, landedPos keeps
        // its value.
        if (LogicalCore.CalcPointBaseLinearEquation(landedPos, linePs, linePe) <= 0)
        {
            int tryCount = 1000;
            while (tryCount > 0)
            {
                tryCount--;
                HundredfoldIntPosition checkedPos = LogicalCore.GetRandomPositionWithinDoubledGridLogically(LogicalCore.GetRandomNonBlockingGridWithInRadiusLogically(
                    LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(debarkationPos), 2));
                if (LogicalCore.CalcPointBaseLinearEquation(checkedPos, linePs, linePe) <= 0)
                {
                    continue;
                }

                if ((checkedPos - debarkationPos).Get2dLengthSquared() < 50 * 50)
                { 
                    continue;
                }

                if (LogicalCore.CalcPoint2LineDist(checkedPos, linePs, linePe) < 1 * 100)
                {
                    continue;
                }

                landedPos = checkedPos;

                break;
            }

            if (tryCount >= 0)
            {
                bNeedCheckRallyPos = true;
            }
        }

        for (int i = 0; i < logicalSoldierGroups[groupId].LogicalSoldierGroup.Count; ++i)
        {
            LogicalSoldier logicalSoldier = logicalSoldierGroups[groupId].LogicalSoldierGroup[i];

            // A tank needs a gunboat skill point. When none is left, the message shows and the
            // handler returns, so this tank and every later soldier of the group never enter the
            // battle, while the earlier ones stay deployed.
            if (logicalSoldier is LogicalTank && !LogicalSkillManager.Instance.TheGunBoat.ConsumeTankSkillPoint())
            {
                GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_NOT_ENOUGH_ENERGY"), true, 3);
                return;
            }

            LogicalWorld.Instance.Game.SoldierList.Add(logicalSoldier);
            // Hidden since the match started (LogicalGame.StartMatch), the soldier shows as it lands.
            logicalSoldier.SetDrawableActive(true);

            // Each soldier gets its own random non-blocking spot within radius 3 of the landing
            // point.
            HundredfoldIntPosition pos = LogicalCore.GetRandomPositionWithinDoubledGridLogically(LogicalCore.GetRandomNonBlockingGridWithInRadiusLogically(
                LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(landedPos), 3));

            if (LogicalWorld.Instance.Game.IsUsingNewUI)
            {
                List<HundredfoldIntPosition> path = GetDownBoatPath(debarkationPos, logicalSoldier, existSoldierCount, sender);
                List<HundredfoldIntPosition> movePath = null;

                // With no down-boat path, the soldier starts from where it stands; otherwise it
                // starts from the gate.
                HundredfoldIntPosition fromPos = (path == null || path.Count == 0) ? logicalSoldier.Location : debarkationPos;

                if (bNeedCheckRallyPos)
                {
                    // Makes up to 1001 attempts and keeps the first position that is on the
                    // positive side, on a non-blocking cell and more than 100 units from the line.
                    // The area lookup divides S and R by 100 to get cell indices, S first. A
                    // failed attempt re-rolls within radius 2 of the landing point, so if every
                    // attempt fails, the last roll is used unchecked.
                    for (int i2 = 1000; i2 >= 0; i2--)
                    {
                        if (LogicalCore.CalcPointBaseLinearEquation(pos, linePs, linePe) > 0 &&
                            LogicalMapLoader.Instance.GetAreaTypeAt(pos.S / 100, pos.R / 100) != LogicalMapLoader.AREATYPE_BLOCKING &&
                            LogicalCore.CalcPoint2LineDist(pos, linePs, linePe) > 100)
                        {
                            break;
                        }

                        pos = LogicalCore.GetRandomPositionWithinDoubledGridLogically(LogicalCore.GetRandomNonBlockingGridWithInRadiusLogically(
                            LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(landedPos), 2));
                    }

                    logicalSoldier.RallyPosition = pos;
                }

                if (bNeedCheckRallyPos)
                {
                    // Compares how far the gate and the rally point sit from the line. For
                    // example, distances of 300 and 320 differ by 20, which is under 50, so the
                    // rally step is dropped. The flag lives outside the loop, so once it is
                    // cleared, every later soldier of this group also skips the rally search and
                    // walks the down-boat path.
                    int dist1 = LogicalCore.CalcPoint2LineDist(debarkationPos, linePs, linePe);
                    int dist2 = LogicalCore.CalcPoint2LineDist(pos, linePs, linePe);

                    if (Math.Abs(dist1 - dist2) < 50)
                    {
                        bNeedCheckRallyPos = false;
                    }

                    fromPos = logicalSoldier.Location;
                }

                logicalSoldier.HasValidRallyPoint = bNeedCheckRallyPos;
                logicalSoldier.DebarkationPosition = debarkationPos;

                // With the flag cleared, the soldier follows the down-boat route at once.
                // Otherwise a path from its current location to the rally point is queued, and the
                // landing callback acts on the result.
                if (!bNeedCheckRallyPos)
                {
                    movePath = path;
                    logicalSoldier.StartMovementByRoute(movePath, 0, null, false, false, true, false, true);
                }
                else
                {
                    LogicalWorld.Instance.Game.PathFindingEnqueue(logicalSoldier, fromPos, pos, new PostPathFindingAction(logicalSoldier.ActionOnFindPathForLanding));
                }
            }
            else
            {
                // The older flow sends the soldier straight toward its spot and sets it looking
                // for targets.
                logicalSoldier.FarMove(pos);
                logicalSoldier.SwitchActionStatus(ESoldierActionStatus.LookingForTarget, ESoldierActionStatus.None, ESoldierActionStatus.None);
            }
            logicalSoldier.SetActorStatus(EActorStatus.Active);

            // The running count is passed to GetDownBoatPath as each soldier's order index.
            existSoldierCount += 1;
        }
    }

    /// <summary>
    /// Builds a disembark route that starts at the soldier's location and ends at middlePos,
    /// keeping the soldier's T on every point. It returns null when middlePos.R is not positive.
    /// Non-tanks get a single straight hop, while tanks walk axis by axis.
    /// </summary>
    private List<HundredfoldIntPosition> GetDownBoatPath(HundredfoldIntPosition middlePos, LogicalSoldier s, int index, LogicalTransporter transporter)
    {
        int col = 100;
        List<HundredfoldIntPosition> downBoatPath = null;
        if (middlePos.R > 0)        
        {
            downBoatPath = new List<HundredfoldIntPosition>();
            downBoatPath.Add(s.Location);

            if (!(s is LogicalTank))
            {
                downBoatPath.Add(new HundredfoldIntPosition(middlePos.R, middlePos.S, s.Location.T));
                return downBoatPath;
            }
            
            int tempR = s.Location.R;
            int tempS = s.Location.S;
            // At angle 90 the tank moves along S first and then along R; at angle 0 the order is
            // reversed; any other angle gets one direct point.
            if (transporter.MoveForwardAngle == 90)
            {
                // Steps 100 units along S toward the target, clamped so the last step lands
                // exactly on it. From S=250 to 0 the points are 150, 50 and then 0 instead of -50,
                // and the clamp is what lets the loop end.
                int step = (tempS > middlePos.S ? -1 : 1) * col;
                while (tempS != middlePos.S)
                {
                    tempS += step;
                    if ((step < 0 && tempS < middlePos.S) || (step > 0 && tempS > middlePos.S))
                    {
                        tempS = middlePos.S;
                    }
                    downBoatPath.Add(new HundredfoldIntPosition(tempR, tempS, s.Location.T));
                }

                step = (tempR > middlePos.R ? -1 : 1) * col;
                while (tempR != middlePos.R)
                {
                    tempR += step;
                    if ((step < 0 && tempR < middlePos.R) || (step > 0 && tempR > middlePos.R))
                    {
                        tempR = middlePos.R;
                    }
                    downBoatPath.Add(new HundredfoldIntPosition(tempR, tempS, s.Location.T));
                }
            }
            else if (transporter.MoveForwardAngle == 0)
            {
                int step = (tempR > middlePos.R ? -1 : 1) * col;
                while (tempR != middlePos.R)
                {
                    tempR += step;
                    if ((step < 0 && tempR < middlePos.R) || (step > 0 && tempR > middlePos.R))
                    {
                        tempR = middlePos.R;
                    }
                    downBoatPath.Add(new HundredfoldIntPosition(tempR, tempS, s.Location.T));
                }

                step = (tempS > middlePos.S ? -1 : 1) * col;
                while (tempS != middlePos.S)
                {
                    tempS += step;
                    if ((step < 0 && tempS < middlePos.S) || (step > 0 && tempS > middlePos.S))
                    {
                        tempS = middlePos.S;
                    }
                    downBoatPath.Add(new HundredfoldIntPosition(tempR, tempS, s.Location.T));
                }
            }
            else
            {
                downBoatPath.Add(new HundredfoldIntPosition(middlePos.R, middlePos.S, s.Location.T));
            }
        }

        return downBoatPath;
    }
}
