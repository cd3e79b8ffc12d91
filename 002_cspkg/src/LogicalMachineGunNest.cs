/*
 * Machine-gun nest that strafes instead of aiming at a unit. Each bullet goes to one of
 * bulletIndentiy points spread across a triangle toward the target and jittered with the logical
 * random generator. BuildingFire rebuilds the point list when a pattern is used up, the list is
 * empty or the target changes, then walks the list in order. The target position, start position,
 * every point and the index go into the verification data, and the target is re-chosen after every
 * shot.
 */
using UnityEngine;
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Collections.Generic;
using msg;

class LogicalMachineGunNest : LogicalDefenseBuilding, ILogicalVerifiable
{
    /// <summary>
    /// Number of points per strafe pattern; spacing divides by bulletIndentiy - 1, so this must
    /// stay at least 2.
    /// </summary>
    protected int bulletIndentiy = 5;
    /// <summary>
    /// Angle passed to ComputeTrianglePos to build the spread triangle.
    /// </summary>
    protected int attackAngle = 25;
    /// <summary>
    /// Distance, in hundredfold units, that the strafe start point is moved from Location toward
    /// the target.
    /// </summary>
    protected int weaponOffset = 80;
    /// <summary>
    /// Percent of the start-to-target distance used as the jitter range in S.
    /// </summary>
    protected int randomRateY = 12;
    protected HundredfoldIntPosition targetPos;
    protected HundredfoldIntPosition startPos;
    protected HundredfoldIntPosition realTargetPos;
    protected List<HundredfoldIntPosition> targetList = new List<HundredfoldIntPosition>();
    protected int targetIndex;
    protected int preTargetIndex;
    protected int curStrafeBulletNum;
    protected LogicalUnit preTargetUnit = null;
    private bool forceChooseAnotherTarget = false;
    public LogicalMachineGunNest(EUnitTypeID inTypeID) :
        base(inTypeID)
    {
        ammoType = EAmmoTypeID.MachineNestGunAmmo;
    }

    public override int GetFullVerificationDataSize()
    {
        int res = 0;
        res += base.GetFullVerificationDataSize();
        res += sizeof(int);
        res += sizeof(int);
        res += sizeof(int);
        res += sizeof(int);
        res += sizeof(int);
        res += sizeof(int);
        // Three ints per strafe point plus targetIndex; with five points this adds 6*4 + 60 + 4 =
        // 88 bytes to the base size, matching the writes below.
        res += sizeof(int) * 3 * (targetList == null ? 0 : targetList.Count);
        res += sizeof(int);
        return res;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
        // Field order is targetPos, then startPos, then the points, then targetIndex.
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetPos.R), 0, sizeof(int));
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetPos.S), 0, sizeof(int));
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetPos.T), 0, sizeof(int));

        memoryStreamForVerificationData.Write(BitConverter.GetBytes(startPos.R), 0, sizeof(int));
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(startPos.S), 0, sizeof(int));
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(startPos.T), 0, sizeof(int));
        if (targetList != null)
        {
            for (int i = 0; i < targetList.Count; i++)
            {
                memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetList[i].R), 0, sizeof(int));
                memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetList[i].S), 0, sizeof(int));
                memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetList[i].T), 0, sizeof(int));
            }
        }
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetIndex), 0, sizeof(int));
    }

    public override void GetProtoBufVerificationData(ref msg.LogicalActorDetail actorDetail)
    {
        base.GetProtoBufVerificationData(ref actorDetail);
        actorDetail.target_pos = new msg.HundredfoldIntPosition();
        actorDetail.target_pos.r = targetPos.R;
        actorDetail.target_pos.s = targetPos.S;
        actorDetail.target_pos.t = targetPos.T;
    }

    public override string ToString()
    {
        return string.Format("[LogicalMachineGunNest: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}, TeamNum={7}, ResTime={8}, IsStartingFire={9}, TargetPos={10}, StartPos={11}, TargetIndex={12}, HP={13}/{14}, Damage={15}/{16}]", ActorId, GetActorStatus(), Location, data, x, y, lvl, GetTeamNum(), res_time, IsStartingFire, targetPos, startPos, targetIndex, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds);
    }
    protected override HundredfoldIntPosition GetBulletTargetPos()
    {
        return realTargetPos;
    }
    protected override bool IsStrafe()
    {
        return true;
    }
    protected override LogicalUnit GetBulletTarget()
    {
        return null;
    }
    protected override void BuildingFire()
    {
        base.BuildingFire();
        curStrafeBulletNum++;
        // Trace with five points: the first shot finds the list empty and builds it, and shots
        // then use points 0 through 4. The sixth shot brings the count to 5, rebuilds the list and
        // starts again at point 0.
        if (curStrafeBulletNum == bulletIndentiy
            || targetList.Count == 0
            || preTargetUnit != targetUnit)
        {
            ComputeRealTargetPos();
            curStrafeBulletNum = 0;
            preTargetUnit = targetUnit;
        }
        realTargetPos = targetList[targetIndex];
        // preTargetIndex is set to targetIndex right after this check, so the index advances on
        // every shot and wraps after bulletIndentiy.
        if (preTargetIndex == targetIndex)
        {
            targetIndex = (targetIndex + 1) % bulletIndentiy;
        }
        preTargetIndex = targetIndex;
        FireBullet();
        forceChooseAnotherTarget = true;

    }
    public void ComputeRealTargetPos()
    {
        // startPos is shifted weaponOffset along the unit direction toward the target; for a
        // target straight along R, the shift is +80 in R and 0 in S.
        targetPos = targetUnit.Location;
        startPos = Location;
        HundredfoldIntPosition dPos = targetPos - startPos;
        double xRate = dPos.R / (double)dPos.Get2dLengthInInt32();
        double yRate = dPos.S / (double)dPos.Get2dLengthInInt32();
        startPos.R += (int)(xRate * weaponOffset);
        startPos.S += (int)(yRate * weaponOffset);

        HundredfoldIntPosition left = new HundredfoldIntPosition();
        HundredfoldIntPosition right = new HundredfoldIntPosition();
        LogicalCore.ComputeTrianglePos(startPos, targetPos, attackAngle, out left, out right);
        // Integer division: a triangle base 410 wide in R gives an R jitter range of 102.
        int randomRangex = (right.R - left.R) / (bulletIndentiy - 1);
        int randomRangeY = LogicalCore.Get2dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(targetPos, startPos);
        // Twelve percent of the distance, truncated: a distance of 920 gives 110.
        randomRangeY = randomRangeY * randomRateY / 100;
        targetList.Clear();
        ComputeRandomTargetList(randomRangex, randomRangeY, left, right);
    }

    private void ComputeRandomTargetList(float randomRangex, float randomRangeY, HundredfoldIntPosition left, HundredfoldIntPosition right)
    {
        for (int i = 0; i < bulletIndentiy; i++)
        {
            HundredfoldIntPosition pos = new HundredfoldIntPosition();
            // Points are spaced evenly from left to right; with five points, i/4 places them 0,
            // 1/4, 1/2, 3/4 and all of the way across.
            pos.R = left.R + (right.R - left.R) * i / (bulletIndentiy - 1);
            pos.S = left.S + (right.S - left.S) * i / (bulletIndentiy - 1);
            // Jitter is -range/2 plus a NextUInt32(100) draw times range/100; with a range of 110,
            // a draw of 0 gives -55 and a draw of 50 gives 0. Two draws are taken per point, R
            // first, so the random sequence is consumed in a fixed order.
            pos.R += (int)(-randomRangex / 2 + LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(100) * randomRangex / 100);
            pos.S += (int)(-randomRangeY / 2 + LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(100) * randomRangeY / 100);
            targetList.Add(pos);
        }
    }

    protected override bool NeedChooseAnotherTarget()
    {
        return forceChooseAnotherTarget;
    }

    protected override LogicalUnit ChooseTarget()
    {
        forceChooseAnotherTarget = false;
        return base.ChooseTarget();
    }
}
