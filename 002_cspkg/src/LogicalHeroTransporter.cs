/*
 * Hero transporter that places its gate and soldier formation according to its forward angle. It
 * respawns soldiers only when the troop type or count changes. In Operate mode it puts the group's
 * soldiers into play after each successful troop update. Its soldier state switch does nothing.
 */
using System;
using System.IO;

public class LogicalHeroTransporter : LogicalTransporter
{
    public LogicalHeroTransporter (EUnitTypeID inTypeID) : base(inTypeID)
    {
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
    
    public override string ToString ()
    {
        return string.Format("[LogicalHeroTransporter: ActorId={0}, ActorStatus={1}, Location={2}, LandedPosition={3}, GatePointPosition={4}, CurrentLogicalStartPosition={5}, CurrentLogicalEndPosition={6}, CurrentMovementFrame={7}, CurrentMovementTotalFrame={8}]", ActorId, GetActorStatus(), Location, LandedPosition, GatePointPosition, CurrentLogicalStartPosition, CurrentLogicalEndPosition, CurrentMovementFrame, CurrentMovementTotalFrame);
    }

    public override bool CanExplodeWhenGameFinished()
    {
        return true;
    }

    /// <summary>
    /// Angles other than 0 and 90 share one diagonal offset.
    /// </summary>
    public override HundredfoldIntPosition GetGatePointOffset()
    {
        if (moveForwardAngle == 0)
        {
            return new HundredfoldIntPosition(-300, 0, 0);
        }
        else if (moveForwardAngle == 90)
        {
            return new HundredfoldIntPosition(0, -300, 0);
        }
        else
        {
            return new HundredfoldIntPosition(-150, -200, 0);
        }
    }

    public override HundredfoldIntPosition GetSoldierFormationStartPointOffset(bool forceRDirection = false)
    {
        // forceRDirection selects the angle-0 offset whatever the angle, and that offset also
        // differs between Operate mode and every other mode.
        if (moveForwardAngle == 0 || forceRDirection)
        {
            if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate)
            {
                return new HundredfoldIntPosition (-130, 15, 0);
            }
            else
            {
                return new HundredfoldIntPosition (-150, -30, 0);
            }
        }
        else if (moveForwardAngle == 90)
        {
            return new HundredfoldIntPosition(80, -150, 0);
        }
        else
        {
            return new HundredfoldIntPosition(-40, -100, 0);
        }
    }

    protected override bool ShouldRespawnSoldiers(EUnitTypeID type, int inSoldierNum, int inMaxSoldierNum, bool inIsHero,
        uint inTrainStartTime, uint inTrainEndTime)
    {
        // Max count, hero flag and training times play no part: a respawn happens only when there
        // is no troop data, or when its type or count differs.
        if (troopData == null || troopData.SoldierType != type || troopData.SoldierNum != inSoldierNum)
        {
            return true;
        }
        return false;
    }
    
    //一旦兵营里的兵数量发生了改变，表明训练中队列状态度生产完成了
    public override bool SetToopInfo(EUnitTypeID type, int inSoldierNum, int inMaxSoldierNum, bool inIsHero, uint inTrainStartTime, uint inTrainEndTime, uint inTrainTotalTime)
    {
        //重新同步registerxp数据，不然龙穴领的xp百分比会不对
        if (LogicalTypes.IsOfficer((int)type) && troopData != null && troopData.SoldierNum != inSoldierNum)
        {
            // Runs before base.SetToopInfo while troopData still holds the old count, so the
            // comparison above can see the change.
            OnlineClient.Instance.OnlineRequest_Home_SyncResourceCollectInfo();
        }
    
        bool result = base.SetToopInfo(type, inSoldierNum, inMaxSoldierNum, inIsHero, inTrainStartTime, inTrainEndTime, inTrainTotalTime);
        // Only in Operate mode, and only with a group index inside LogicalSoldierGroups: each
        // soldier of the group is made active, set to wander, ticked in Operate mode and added to
        // the game's SoldierList.
        if (result &&
            LogicalWorld.Instance.Game != null &&
            LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate &&
            LogicalWorld.Instance.Game.LogicalSoldierGroups != null &&
            SoldierGroupIndex >= 0 && 
            SoldierGroupIndex < LogicalWorld.Instance.Game.LogicalSoldierGroups.Count)
        {
            SoldierGroup ssGroup = LogicalWorld.Instance.Game.LogicalSoldierGroups[SoldierGroupIndex];
            if (ssGroup != null && ssGroup.LogicalSoldierGroup != null)
            {
                for (int i = 0; i < ssGroup.LogicalSoldierGroup.Count; ++i)
                {
                    LogicalSoldier logicalSoidier = ssGroup.LogicalSoldierGroup[i];
                    logicalSoidier.SetActorStatus(EActorStatus.Active);
                    logicalSoidier.SwitchActionStatus(ESoldierActionStatus.Wander, ESoldierActionStatus.None, ESoldierActionStatus.None);
                    logicalSoidier.ShouldTickInOperateMode = true;
                    LogicalWorld.Instance.Game.SoldierList.Add(logicalSoidier);
                }
            }
        }
        return result;
    }

    protected override void SwitchSoldierState()
    {
        //Hero transpoter not switch between empty and support. just always in empty state
    }
}
