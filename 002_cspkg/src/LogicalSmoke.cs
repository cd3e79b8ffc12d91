/*
 * Smoke effect: on Initialize it creates a trigger volume at its location and marks soldiers as in
 * smoke when they enter, clearing the mark when they leave; dying destroys the volume.
 */
using System;
using UnityEngine;

public class LogicalSmoke : LogicalEffectBase {
	public LogicalTriggerVolume triggerVolume;
    /// <summary>
    /// Copied to the trigger volume in Initialize, so changing it afterwards does not resize an
    /// existing volume.
    /// </summary>
    public int radius = 430;
	public LogicalSmoke() : base() {
	}
	
	public override int GetFullVerificationDataSize() {
		int size = 0;

		size += base.GetFullVerificationDataSize();
		// Accounts for the 4-byte trigger volume id written by GetFullVerificationData; the two
		// must stay in step.
		size += sizeof(Int32);

		return size;
	}
	
	public override void GetFullVerificationData(ref System.IO.MemoryStream memoryStreamForVerificationData) {
		base.GetFullVerificationData(ref memoryStreamForVerificationData);
		// Writes -1 when there is no volume; BitConverter uses the machine's byte order.
		memoryStreamForVerificationData.Write(System.BitConverter.GetBytes(triggerVolume == null ? -1 : triggerVolume.ActorId), 0, sizeof(Int32));
	}
	
	public override string ToString() {
		return string.Format("[LogicalSmoke: ActorId={0}, ActorStatus={1}, Location={2}, LifetimeMS={3}, LifeFrameCount={4}, TriggerVolume={5}]", ActorId, GetActorStatus(), Location, LifeTimeMS, LifeFrameCount, triggerVolume == null ? -1 : triggerVolume.ActorId);
	}

    public override void Initialize(HundredfoldIntPosition location, int lifeTimeMS = 0)
    {
        base.Initialize(location, lifeTimeMS);

        // Created after base.Initialize at the same location and filtered to LogicalSoldier; the
        // handlers also ignore any actor that is not a soldier.
        triggerVolume = LogicalWorld.Instance.CreateActor(typeof(LogicalTriggerVolume), location) as LogicalTriggerVolume;
        triggerVolume.filterActorType = typeof(LogicalSoldier);
        triggerVolume.radius = radius;

        triggerVolume.OnTriggerEnter += OnTriggerEnter;
        triggerVolume.OnTriggerExit += OnTriggerExit;
    }

    public override void OnDying() 
    {
        base.OnDying();
        LogicalWorld.Instance.DestroyActor(triggerVolume);
    }

    private void OnTriggerEnter(LogicalActor other) 
    {
        LogicalSoldier soldier = other as LogicalSoldier;
        if (soldier != null) 
        {
            soldier.SetInSmoke(true);
        }
    }

    private void OnTriggerExit(LogicalActor other) 
    {
        LogicalSoldier soldier = other as LogicalSoldier;
        if (soldier != null) 
        {
            soldier.SetInSmoke(false);
        }
    }
}
