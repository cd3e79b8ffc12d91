/*
 * Missile launcher defense building. It scans the whole actor list for targets and keeps its
 * current target unless a closer soldier with a higher attack priority appears. It re-chooses only
 * when the reload countdown is exactly zero at a state update. The first missile of each volley
 * aims at the target itself; later ones go to a random valid soldier near the target, within a
 * radius set by the distance and attackHalfAngle. It adds no fields to the verification data.
 */
using UnityEngine;
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Collections.Generic;
using msg;

class LogicalMissileLauncher : LogicalDefenseBuilding, ILogicalVerifiable
{
    //Target tracking stuff..
    private int attackHalfAngle = 8;
    /// <summary>
    /// Reused by GetHitPos for candidate positions and cleared on each call.
    /// </summary>
    private List<HundredfoldIntPosition> targetPosList = new List<HundredfoldIntPosition>();
    public LogicalMissileLauncher(EUnitTypeID inTypeID) :
        base(inTypeID)
    {
        ammoType = EAmmoTypeID.MissileAmmo;
    }

    public override int GetFullVerificationDataSize()
    {
        int res = 0;
        res += base.GetFullVerificationDataSize();
        return res;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
    }

    public override string ToString()
    {
        return string.Format("[LogicalMissileLauncher: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}, TeamNum={7}, ResTime={8}, IsStartingFire={9}]", ActorId, GetActorStatus(), Location, data, x, y, lvl, GetTeamNum(), res_time, IsStartingFire);
    }

    protected override void BuildingFire()
    {
        base.BuildingFire();
        if (targetUnit == null)
        {
            return;
        }
        FireProjectile();
    }

    protected override bool NeedChooseAnotherTarget()
    {
        // True only while the reload countdown, which TryToFire decrements every tick, stands
        // exactly at 0.
        return curReloadFrameCount == 0;
    }

    protected override LogicalUnit ChooseTarget()
    {
        List<LogicalActor> actorList = LogicalWorld.Instance.GetActorList();
        LogicalSoldier target = null;
        int dis = int.MaxValue;
        int major_priority = 0;

        for (int i = 0; i < actorList.Count; i++)
        {
            LogicalActor actor = actorList[i];
            LogicalSoldier soldier = (actor as LogicalSoldier);
            if ((soldier == null) || (actor == this))
            {
                continue;
            }

            if (!IsTargetValid(soldier))
            {
                continue;
            }

            // With no valid current target this is a plain nearest search; the check gives the
            // same answer for every soldier because targetUnit does not change inside the loop.
            if (!HasValidTarget())
            {
                int curdis = (Location - soldier.Location).Get2dLengthSquared();
                if (curdis < dis)
                {
                    dis = curdis;
                    target = soldier;
                }
            }
            else
            {
                if (dis == int.MaxValue)
                {
                    // The bar starts at the current target's distance, so a candidate must be
                    // closer than that target and, after a pick, closer than the pick.
                    dis = (Location - targetUnit.Location).Get2dLengthSquared();
                }

                int curdis = (Location - soldier.Location).Get2dLengthSquared();
                if (curdis < dis)
                {
                    int priority = LogicalWorld.Instance.Game.GetSoldierAttackedPriority(soldier.SoliderType);
                    // Priority must strictly exceed the best so far, which starts at 0. With the
                    // current target at squared distance 400, soldier A at 100 with priority 2 is
                    // taken, and soldier B at 50 with priority 1 is then passed over.
                    if (priority > major_priority)
                    {
                        dis = curdis;
                        target = soldier;
                        major_priority = priority;
                    }   
                }
            }
        }


        if (HasValidTarget() && target == null)
        {
            // When no better candidate appears, the current valid target is kept.
            target = targetUnit as LogicalSoldier;
        }
        return target;
    }

    protected override HundredfoldIntPosition GetHitPos()
    {
        if (targetUnit == null)
        {
            WICore.InternalError("LogicalMissileLauncher::GetCurrentTargetPos, targetUnit = null");
            return new HundredfoldIntPosition();
        }
        // curShotsBeforeReload is still full on the first shot of a volley, because TryToFire
        // calls BuildingFire before decrementing it, so that missile aims at the target itself.
        if (curShotsBeforeReload == shotsBeforeReload)
        {
            return targetUnit.Location;
        }
        targetPosList.Clear();
        HundredfoldIntPosition targetPos = targetUnit.Location;
        int dis = (Location - targetPos).Get2dLengthInInt32();
        // The spread radius is distance times sin(8 degrees): at a distance of 1000 it is 139, so
        // rSquare is 19321.
        int r = (int)(dis * LogicalMath.SinDegInDouble(attackHalfAngle));
        int rSquare = r * r;
        List<LogicalActor> actorList = LogicalWorld.Instance.GetActorList();
        for (int i = 0; i < actorList.Count; i++)
        {
            LogicalActor actor = actorList[i];
            LogicalSoldier soldier = (actor as LogicalSoldier);
            if ((soldier == null) || (actor == this))
            {
                continue;
            }

            if (!IsTargetValid(soldier))
            {
                continue;
            }

            int disSquare = (targetPos - soldier.Location).Get2dLengthSquared();
            // The target itself is a candidate when it is valid and r is positive, since its
            // distance to itself is 0.
            if (disSquare < rSquare)
            {
                targetPosList.Add(soldier.Location);
            }
        }
        if (targetPosList.Count == 0)
        {
            return targetUnit.Location;
        }
        // If the draw equals the count, it is pulled back to the last index.
        int index = (int)(LogicalWorld.LogicalRandomNumberGenerator.NextUInt32((uint)targetPosList.Count));
        if (index == targetPosList.Count)
        {
            index--;
        }
        return targetPosList[index];
    }
}
