/*
 * Runs a mine-like trap that arms when a soldier of another team comes within triggerRadius. It
 * then counts down actionFrame ticks, damages soldiers in range and removes itself from the world.
 * Tick drives the whole sequence each frame, using isInTriggerRange for arming and
 * makeExplodeDamage for the blast. The trap cannot be attacked or stunned, has no blocking
 * footprint, and does nothing in Scout mode.
 */
using UnityEngine;
using System;
using System.IO;
using JsonFx.Json;
using msg;


public class LogicalTrap : LogicalBuilding,ILogicalVerifiable
{
    [JsonIgnore]
    public int triggerRadius;
    [JsonIgnore]
    public int actionFrame;
    public bool isActive = false;

    protected int curActionFrame = 0;

    public bool isTankMine = false;

    public LogicalTrap(EUnitTypeID inTypeID) : base(inTypeID)
    {
        SetActorStatus(EActorStatus.Active);
        curActionFrame = actionFrame;
        CanBeAttacked = false;
        hitpoints = 1;
    }

	//--------------------------------------------------------------------------------------------------------------
	public override int GetFullVerificationDataSize()
	{
		int length = 0;
		length += base.GetFullVerificationDataSize();
		return length;
	}

	//--------------------------------------------------------------------------------------------------------------
	public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
	{
		base.GetFullVerificationData(ref memoryStreamForVerificationData);
	}


	public override string ToString()
	{
		return String.Format("[LogicalTrap: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}]",ActorId, GetActorStatus(), Location, data, x, y, lvl);
	}
    protected override bool CanRewardSkillPointByKilled()
    {
        return false;
    }
    public override bool CanBeAttackedBy(LogicalUnit attacker)
    {
        return false;
    }
    public override bool CanExplodeWhenGameFinished()
    {
        return false;
    }

    public override void Tick()
    {
        // Returns before base.Tick, so in Scout mode the trap neither updates nor arms.
        if(LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Scout)
        {
            return;
        }
        
        base.Tick();
        WIProfiler.BeginSample("LogicalTrap Tick");
        // A zero countdown is refilled from actionFrame before use, so counting starts from
        // actionFrame even when it was zero at construction.
        if (curActionFrame == 0)
        {
            curActionFrame = actionFrame;
        }
        for(int i= 0; i < LogicalWorld.Instance.Game.SoldierList.Count;i++)
        {
            LogicalSoldier soldier = LogicalWorld.Instance.Game.SoldierList[i];
            if (soldier.GetTeamNum() == GetTeamNum())
            {
                continue;
            }
            if (isInTriggerRange(soldier.Location))
            {
                // Arming latches: leaving the radius later does not clear isActive; only the
                // explosion does.
                isActive = true;
            }
        }

        if(isActive)
        {
            // Decrements once per active tick, including the arming tick; with actionFrame 3, the
            // blast happens on the third tick counting the one on which an enemy enters range.
            curActionFrame--;
            if (curActionFrame == 0)
            {
                isActive = false;
                makeExplodeDamage();
                //play effect;
                OnPlayMineExplodeEffect();
                LogicalWorld.Instance.DestroyActor(this);
            }
        }
        WIProfiler.EndSample();
    }
    
    protected void makeExplodeDamage()
    {
        for(int i=0;i<LogicalWorld.Instance.Game.SoldierList.Count;i++)
        {
            LogicalSoldier soldier = LogicalWorld.Instance.Game.SoldierList[i];
            if (soldier == null)
                continue;
            // The blast test calls each soldier's own CheckInProjectileRange with damageRadius
            // around the trap's R and S.
            bool inRange = soldier.CheckInProjectileRange(damageRadius,new HundredfoldIntPosition(Location.R, Location.S));
            if (inRange)
            {
                DamageInfo damageInfo = new DamageInfo();
                damageInfo.damage = damage;
                if (isTankMine)
                {
                     // Tank mines scale the base damage by the coefficient for this trap and
                     // soldier pair.
                     damageInfo.damage *=GetDamageCoefficient(this,soldier);
                }
                soldier.TakeDamage(damageInfo);
            }
        }
    }

    public override bool CheckInProjectileRange(int attackRange, HundredfoldIntPosition projectilePos)
    {
        // Squared planar distance is compared with triggerRadius squared, so no square root is
        // needed; a point exactly on the boundary counts as outside.
        int disR = (Location.R - projectilePos.R) * (Location.R - projectilePos.R) + (Location.S - projectilePos.S) * (Location.S - projectilePos.S);

        if (disR < triggerRadius * triggerRadius)
        {
            return true;
        }
        return false;
    }

    protected bool isInTriggerRange(HundredfoldIntPosition pos)
    {
        int disx = pos.R - Location.R;
        int disy = pos.S - Location.S;
        // The same squared test is used for arming: with triggerRadius 200, an offset of (120,
        // 160) gives 40000, which is not below 40000, so the trap does not arm.
        if (disx * disx + disy * disy < triggerRadius * triggerRadius)
        {
            return true;
        }
        return false;
    }

    protected override void OnPlayMineExplodeEffect()
    {
        base.OnPlayMineExplodeEffect();
    }

    protected override bool CanBeStunned()
    {
        return false;
    }
    public override int GetBlockingWidth()
    {
        return 0;
    }
    public override int GetBlockingHeight()
    {
        return 0;
    }
}
