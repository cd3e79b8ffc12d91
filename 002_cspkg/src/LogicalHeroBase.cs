/*
 * Specialises a soldier as a hero whose behaviour changes when its team number is 0. Such heroes
 * ignore flares, never retreat, and receive an auto skill module at battle start. Heroes on other
 * teams use the soldier rules.
 */
using System;
using UnityEngine;
using JsonFx.Json;
using msg;

public class LogicalHeroBase : LogicalSoldier
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LogicalHeroBase"/> class.
    /// </summary>
    public LogicalHeroBase(EUnitTypeID inTypeID) : base (inTypeID)
    {
    }

    //--------------------------------------------------------------------------------------------------------
    public override bool CanEffectedByFlare()
    {
        if (GetTeamNum() == 0)
        {
            return false;
        }
        return base.CanEffectedByFlare();
    }

    public override bool ShouldRetreat()
    {
        if (GetTeamNum() == 0)
        {
            return false;
        }
        return base.ShouldRetreat();
    }

    public override void OnBeginBattle()
    {
        base.OnBeginBattle();
        if (GetTeamNum() == 0)
        {
            // The module is created only as the battle begins and is passed the game's total
            // in-battle frame count.
            CreateUpdateModule(typeof(LogicalAutoUseSkillModule), this, LogicalWorld.Instance.Game.GameInBattleFramesTotal);
        }
    }

    //--------------------------------------------------------------------------------------------------------
    public override string ToString()
    {
        return String.Format("[LogicalHeroBase({0}): ActorId={1}, ActionStatus={2}, Location={3}, Data={4}, X(aka M)={5}, Y(aka N)={6}, Level={7}, HP={8}/{9}, Damage={10}/{11}]", this.GetType().Name, ActorId, CurrentActionStatus.ToString(), Location, data, x, y, lvl, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds);
    }
}
