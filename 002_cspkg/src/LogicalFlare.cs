/*
 * Implements the flare effect. On start it disables every other flare in the world's actor list,
 * records its grid position and any unit or obstacle under it, and notifies eligible soldiers.
 * Tick then rescans the soldier list every checkFrameCountInterval ticks and notifies soldiers not
 * already in its list. On dying it notifies each soldier it affected and unlinks those still
 * pointing at it.
 */
using System;
using System.Collections.Generic;

public class LogicalFlare : LogicalEffectBase {
	private LogicalCore.DoubledGridPosition flarePosition;
	private LogicalUnit targetUnitByFlare;
	private int currentCheckFrameCount = 0;
	private bool isObstaclePos;


	private List<LogicalSoldier> affectedSoldierList = new List<LogicalSoldier>();
	/// <summary>
	/// Rescan period in ticks: after FlareStarted sets the counter, a rescan happens on every tenth
	/// Tick.
	/// </summary>
	private int checkFrameCountInterval = 10;

	/// <summary>
	/// Cleared when a newer flare starts or this one ends; while false, Tick does no rescans and
	/// FlareEnded sends no notifications.
	/// </summary>
	private bool enabled = true;

	public LogicalFlare() : base() {
	}
	
	public override int GetFullVerificationDataSize() {
		int size = 0;
		
		size += base.GetFullVerificationDataSize();

		return size;
	}
	
	public override void GetFullVerificationData(ref System.IO.MemoryStream memoryStreamForVerificationData) {
		base.GetFullVerificationData(ref memoryStreamForVerificationData);
	}
	
	public override string ToString() {
		return string.Format("[LogicalFlare: ActorId={0}, ActorStatus={1}, Location={2}, LifetimeMS={3}, LifeFrameCount={4}]", ActorId, GetActorStatus(), Location, LifeTimeMS, LifeFrameCount);
	}

	public bool IsEnable()
	{
		return enabled;
	}

	public override void Initialize(HundredfoldIntPosition location, int lifeTimeMS = 0)
    {
        base.Initialize(location, lifeTimeMS);
		FlareStarted();
	}

	public override void OnDying()
    {
        base.OnDying();
		FlareEnded();
	}

	public void SetEnable(bool newEnable) 
    {
		enabled = newEnable;
	}

	public override void Tick()
    {
        base.Tick();
		WIProfiler.BeginSample("LogicalFlare Tick");

		if (enabled) 
        {
			if (--currentCheckFrameCount <= 0) 
            {
				CheckAffectSoldiers();
				currentCheckFrameCount = checkFrameCountInterval;
			}
		}

		WIProfiler.EndSample();
	}

	private void FlareStarted() 
    {
		if (enabled) 
        {
			currentCheckFrameCount = checkFrameCountInterval;

			// Only one flare stays active: every other flare in the actor list is disabled, so its
			// later FlareEnded skips notifying its soldiers.
			var flareList = LogicalWorld.Instance.GetActorList();
			for (int i = 0; i < flareList.Count; i++) 
            {
				var other = flareList[i] as LogicalFlare;
				if (other != null && other != this) 
                {
					other.SetEnable(false);
				}
			}
				
			flarePosition = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(Location);
			// The unit lookup uses the foe team id, but FlareTargeted is called only when the
			// found unit reports the own team number; the unit is still passed to soldiers either
			// way.
			targetUnitByFlare = LogicalWorld.Instance.Game.GetUnitAtPos(Location, LogicalTypes.ETeamID.TeamID_Foe);
			if (targetUnitByFlare != null && targetUnitByFlare.GetTeamNum() == (int) LogicalTypes.ETeamID.TeamID_Own) 
            {
				targetUnitByFlare.FlareTargeted();
			}
			else
			{
				LogicalUnit obstacle = LogicalWorld.Instance.Game.GetObstacleAtPos(Location);
				if(obstacle != null)
				{
					flarePosition = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(Location);	
					isObstaclePos = true;
				}
			}

			CheckAffectSoldiers();
		}
	}

	private void FlareEnded() 
    {
		if (enabled) 
        {
			for (int i = 0; i < affectedSoldierList.Count; i++) 
            {
				var soldier = affectedSoldierList[i];
				soldier.OnFlareEnded();//通知
				// Only soldiers still pointing at this flare are unlinked; one now linked to
				// another flare keeps that link.
				if (soldier.effectedFlare == this) 
                {
					soldier.effectedFlare = null;
				}
			}
		}
		// Runs even when already disabled, so a flare holds no soldier references after dying.
		affectedSoldierList.Clear();

		SetEnable(false);
	}

	private void CheckAffectSoldiers() 
    {
		for (int i = 0; i < LogicalWorld.Instance.Game.SoldierList.Count; i++) 
        {
			var soldier = LogicalWorld.Instance.Game.SoldierList[i];
			if (!soldier.IsValidTarget() || !soldier.CanEffectedByFlare()) 
            {
				continue;
			}

			if (soldier.effectedFlare == this) 
            {
				continue;
			}

			// Soldiers already in the list are skipped, so each is notified once unless removed
			// through UnRegisgerAffectedSoldier.
			if (!affectedSoldierList.Contains(soldier)) 
            {
				soldier.OnFlareStarted(flarePosition, targetUnitByFlare, isObstaclePos);//通知
				affectedSoldierList.Add(soldier);
			}
		}
	}
	
	public void UnRegisgerAffectedSoldier (LogicalSoldier inTarget)
	{
		affectedSoldierList.Remove(inTarget);
	}

}
