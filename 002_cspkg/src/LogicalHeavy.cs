/*
 * Models a machine-gun soldier that strafes: before firing, it spreads a row of bullet target
 * points across a cone toward its current target. ComputeRealTargetPos records the start and
 * target positions and asks LogicalCore for the two cone edge points. ComputeRandomTargetList then
 * fills targetList with evenly spaced, randomly jittered points between those edges. The two
 * positions, the point list and targetIndex are appended to the base verification bytes, and the
 * size method counts them the same way.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;
using JsonFx.Json;
using msg;


public class LogicalHeavy : LogicalSoldier, ILogicalVerifiable
{
    protected HundredfoldIntPosition targetPos; // 这个属性可以由client从服务器上获取，不用保存的效验数据中，暂时保存在里面，方便查看。 client没有进行逻辑计算
    protected HundredfoldIntPosition startPos; //另外一穷左侧点
    protected int preTargetIndex = 0;
    protected int targetIndex = 0;
    protected List<HundredfoldIntPosition> targetList = new List<HundredfoldIntPosition>();

    protected int curStrafeBulletNum = 0;
    /// <summary>
    /// Number of bullet target points generated per strafe; it must stay above 1 because both the
    /// spacing and the interpolation divide by bulletIndentiy - 1.
    /// </summary>
    protected int bulletIndentiy = 5;
    protected int attackAngle = 15;
    protected int weaponOffset = 80;
    protected int randomRateY = 30;

    protected LogicalUnit preTargetUnit = null;
    //--------------------------------------------------------------------------------------------------------
    public LogicalHeavy() : base (EUnitTypeID.Heavy)
    {
        SoliderType = EUnitTypeID.Heavy;

        ammoType = EAmmoTypeID.MachineGunAmmo;

        intervalBeforeAttacking = 0;
        intervalMinAfterAttacking = 400;
        intervalMaxAfterAttacking = 830;
    }
    /// <summary>
    /// Gets the full verification data size.
    /// </summary>
    public override int GetFullVerificationDataSize()
    {
        int length = 0;
        length += base.GetFullVerificationDataSize();
        // Six Int32 values for targetPos and startPos (R, S, T each), then 12 bytes per target
        // point and 4 for targetIndex. With 5 points this adds 24 + 60 + 4 = 88 bytes to the base
        // size.
        length += 4;
        length += 4;
        length += 4;
        length += 4;
        length += 4;
        length += 4;
        length += 12*(targetList == null ? 0 : targetList.Count);
        length += 4;
        return length;
    }

    //--------------------------------------------------------------------------------------------------------------
    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetPos.R), 0, 4);
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetPos.S), 0, 4);
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetPos.T), 0, 4);

        memoryStreamForVerificationData.Write(BitConverter.GetBytes(startPos.R), 0, 4);
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(startPos.S), 0, 4);
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(startPos.T), 0, 4);

        // A null list writes no points, matching the zero that the size method counts for it.
        if(targetList != null)
        {
            for (int i = 0; i < targetList.Count; i++)
            {
                memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetList[i].R), 0, 4);
                memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetList[i].S), 0, 4);
                memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetList[i].T), 0, 4);
            }
        }
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(targetIndex), 0, 4);
    }

    //--------------------------------------------------------------------------------------------------------------
	public override void GetProtoBufVerificationData(ref LogicalActorDetail actorDetail)
    {
        base.GetProtoBufVerificationData(ref actorDetail);
        // Only the target position goes into the message; startPos, the point list and targetIndex
        // appear only in the byte stream.
        actorDetail.target_pos = new msg.HundredfoldIntPosition();
        actorDetail.target_pos.r = this.targetPos.R;
        actorDetail.target_pos.s = this.targetPos.S;
        actorDetail.target_pos.t = this.targetPos.T;
    }
    /// <summary>
    /// Initialize the specified solider data.
    /// </summary>
    public override void Initialize(byte teamNum)
    {
        base.Initialize(teamNum);
    }
    //--------------------------------------------------------------------------------------------------------
    public override string ToString()
    {
        return String.Format
		(
			"[LogicalHeavy: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}, TargetPos={7}, StartPos={8}, TargetIndex={9}, HP={10}/{11}, Damage={12}/{13}]",
			ActorId, GetActorStatus(), Location, data, x, y, lvl, targetPos, startPos, targetIndex, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds
		);
    }
    public void ComputeRealTargetPos()
    {
        targetPos = targetUnit.Location;
        startPos = this.Location;
        HundredfoldIntPosition left;
        HundredfoldIntPosition right;

        LogicalCore.ComputeTrianglePos(startPos, targetPos, attackAngle, out left, out right);

        // Spacing between neighbouring points along R, computed with integer division; for
        // example, edges at R 0 and 400 with 5 bullets give 100.
        int randomRangex = (int)(right.R - left.R) / (bulletIndentiy-1);

        int distance = LogicalCore.Get2dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(targetPos, startPos);

        // Scales the distance to randomRateY percent, so a distance of 1000 gives a jitter range
        // of 300 along S.
        distance = distance * randomRateY /  100;

        // Cleared so that the list holds exactly bulletIndentiy points for the current target
        // instead of accumulating earlier ones.
        targetList.Clear();

        ComputeRandomTargetList(randomRangex, distance, left, right);

    }
    private void ComputeRandomTargetList(float randomRangex, float randomRangeY, HundredfoldIntPosition left, HundredfoldIntPosition right)
    {
        for (int i = 0; i < bulletIndentiy; i++)
        {
            HundredfoldIntPosition realPos = new HundredfoldIntPosition();
            // Linear interpolation from left (i = 0) to right (i = bulletIndentiy - 1);
            // multiplying before dividing truncates only once, so R runs 0, 100, 200, 300, 400 in
            // the example above.
            realPos.R = (int)left.R + (int)(right.R - left.R) * i / (bulletIndentiy - 1);
            realPos.S = (int)left.S + (int)(right.S - left.S) * i / (bulletIndentiy - 1);
            // Each point draws two numbers from the shared logical generator, R first and then S,
            // so changing the bullet count or this order shifts every later draw from it. The
            // offset is -range/2 plus the range scaled by the draw over 100.
            realPos.R += (int)(-randomRangex / 2 + LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(100) * randomRangex / 100);
            realPos.S += (int)(-randomRangeY / 2 + LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(100) * randomRangeY / 100);
            targetList.Add(realPos);
        }
    }

    protected override bool IsStrafe()
    {
        return true;
    }

	protected override void RealFire()
	{
		FireBullet();
	}
}
