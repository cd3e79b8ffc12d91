/*
 * A circular trigger actor that, on each tick, tests world actors of a filter type against its
 * radius and raises enter or exit events when membership changes. actorInVolume holds the members
 * between ticks. Detect updates it against the world's actor list, and DeActivate, which Destroy
 * also runs, empties it. The verification data appends the radius and the member ids after the
 * base actor data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class LogicalTriggerVolume : LogicalActor, ILogicalVerifiable
{
    public delegate void TriggerEnterHandler(LogicalActor actor);
    public delegate void TriggerExitHandler(LogicalActor actor);

    public event TriggerEnterHandler OnTriggerEnter;
    public event TriggerExitHandler OnTriggerExit;

    public int radius;

    /// <summary>
    /// Matches this exact type or any subclass of it. Setting it to null disables filtering, so
    /// every actor is tested.
    /// </summary>
    public Type filterActorType = typeof(LogicalUnit);

    private List<LogicalActor> actorInVolume = new List<LogicalActor>();

    public LogicalTriggerVolume() { }

    /// <summary>
    /// Must equal the bytes that GetFullVerificationData writes: the base data, 4 bytes for the
    /// radius, and 4 per member. For example, 3 members give base + 16.
    /// </summary>
    public override int GetFullVerificationDataSize()
    {
        int size = 0;
        size += base.GetFullVerificationDataSize();
        size += 4;
        size += 4 * (this.actorInVolume == null ? 0 : this.actorInVolume.Count);
        return size;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
        memoryStreamForVerificationData.Write(BitConverter.GetBytes(this.radius), 0, 4);
        if (this.actorInVolume != null)
        {
            for (int i = 0; i < this.actorInVolume.Count; ++i)
            {
                LogicalActor actor = this.actorInVolume[i];
                // A null member is written as -1, so the member count still matches the size.
                memoryStreamForVerificationData.Write(BitConverter.GetBytes(actor == null ? -1 : actor.ActorId), 0, 4);
            }
        }
    }

    public override string ToString()
    {
        return string.Format("[LogicalTriggerVolume({0}): ActorId={1}, ActorStatus={2}, Location={3}, Radius={4}, ActorInVolume.Count={5}]", /* 0 */GetType().Name, /* 1 */ActorId, /* 2 */GetActorStatus(), /* 3 */Location, /* 4 */radius, /* 5 */this.actorInVolume == null ? 0 : this.actorInVolume.Count);
    }

    public override void Tick()
    {
        base.Tick();
        WIProfiler.BeginSample("LogicalTriggerVolume Detect");
        Detect();
        WIProfiler.EndSample();
    }

    public override void Destroy()
    {
        base.Destroy();
        DeActivate();
    }

    /// <summary>
    /// Only LogicalSoldier members get an exit event here. Other members are dropped by Clear
    /// without one.
    /// </summary>
    public void DeActivate()
    {
        if (this.actorInVolume == null)
            return;
        for (int i = 0; i < this.actorInVolume.Count; ++i)
        {
            LogicalActor actor = this.actorInVolume[i];

            if (actor is LogicalSoldier)
                TriggerExit(actor);
        }
        this.actorInVolume.Clear();
    }

    private void Detect()
    {
        List<LogicalActor> actorList = LogicalWorld.Instance.GetActorList();
        for (int i = 0; i < actorList.Count; ++i)
        {
            LogicalActor actor = actorList[i];

            if (this.filterActorType != null && this.filterActorType != actor.GetType() && !actor.GetType().IsSubclassOf(this.filterActorType))
                continue;

            if (IsInVolume(actor))
            {
                // The Contains checks make the events fire only on a change, so an actor that
                // stays inside does not trigger enter again on every tick.
                if (!this.actorInVolume.Contains(actor))
                {
                    this.actorInVolume.Add(actor);
                    TriggerEnter(actor);
                }
            }
            else
            {
                if (this.actorInVolume.Contains(actor))
                {
                    this.actorInVolume.Remove(actor);
                    TriggerExit(actor);
                }
            }
        }

        // Removes members that are no longer in the world list, which the first loop never visits.
        // It runs backwards so RemoveAt does not skip the next entry.
        for (int i = this.actorInVolume.Count - 1; i >= 0; --i)
        {
            LogicalActor actor = this.actorInVolume[i];
            if (!actorList.Contains(actor))
            {
                this.actorInVolume.RemoveAt(i);
                TriggerExit(actor);
            }
        }
    }

    private bool IsInVolume(LogicalActor actor)
    {
        int selfR = actor.Location.R;
        int selfS = actor.Location.S;

        int selfCanAttackBirthRadius = 0,
            selfCanAttackAddtionalAttackScope = 0;

        int targetR = this.Location.R;
        int targetS = this.Location.S;

        // Reuses the attack-range test with the actor as attacker and zero birth radius and extra
        // scope, and the volume's radius as the target size. The actor counts as inside only on
        // WithinAttackRange.
        LogicalCore.AttackRangeTestResult attackRangeTestResult = LogicalCore.TestIfCanAttackUnit(selfR, selfS, selfCanAttackBirthRadius, selfCanAttackAddtionalAttackScope, targetR, targetS, this.radius, 0);
        if (attackRangeTestResult == LogicalCore.AttackRangeTestResult.WithinAttackRange)
            return true;
        else
            return false;
    }

    private void TriggerEnter (LogicalActor other)
    {
        // With no subscribers, entering or exiting only changes membership.
        if (OnTriggerEnter != null)
            OnTriggerEnter(other);
    }

    private void TriggerExit(LogicalActor other)
    {
        if (OnTriggerExit != null)
            OnTriggerExit(other);
    }
}
