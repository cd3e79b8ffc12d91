/// <summary>
/// Heals nearby soldiers in periodic pulses. Initialize records the start frame, so the first pulse
/// comes DamageIntervalFrame frames later. On each due frame, Tick runs the base tick first and
/// then scans the game's soldier list. For each valid, damaged soldier whose team number is not 0
/// and who is within DamageRadius, it calls TakeTreatment with a DamageInfo carrying Damage as the
/// amount and the kit as the source. Distances are compared squared, so a radius of 300 admits
/// squared lengths up to 90000.
/// </summary>
public class LogicalMediKit : LogicalEffectBase
{
    public int DamageRadius;

    public int Damage;

    public int DamageIntervalFrame;

	protected int StartFrame;

    public LogicalMediKit()
	{ }

    public override void Initialize(HundredfoldIntPosition location, int lifeTimeMS)
    {
        base.Initialize(location, lifeTimeMS);

        StartFrame = LogicalWorld.Instance.FrameCount;
    }

    public override void Tick()
    {
        base.Tick();

        WIProfiler.BeginSample("LogicalMediKit Tick");

		if (LogicalWorld.Instance.FrameCount >= StartFrame + DamageIntervalFrame) 
		{
			// The next pulse is due at FrameCount + DamageIntervalFrame, because the check
			// adds the interval. With an interval of 10 and a pulse at frame 10, the next
			// pulse is at frame 20.
			StartFrame = LogicalWorld.Instance.FrameCount;

            for (int j = 0; j < LogicalWorld.Instance.Game.SoldierList.Count; j++)
            {
                LogicalSoldier actor = LogicalWorld.Instance.Game.SoldierList[j];

                if (!actor.IsValidTarget())
                {
                    continue;
                }

                if (!actor.IsDamaged())
                {
                    continue;
                }

                if (actor.GetTeamNum() == 0)
                {
                    continue;
                }

                int distSquared = (actor.Location - this.Location).Get2dLengthSquared();
                if (distSquared <= (DamageRadius * DamageRadius))
                {           
                    DamageInfo damageInfo = new DamageInfo();
                    damageInfo.damage = Damage;
                    damageInfo.damageSource = this;
                    actor.TakeTreatment(damageInfo);
                }
            }
		}

        WIProfiler.EndSample();
    }
}
