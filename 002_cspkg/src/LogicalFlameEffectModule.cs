/// <summary>
/// Spreads totalDamage points of flame damage over UpdateFrameNum frames by dealing 1 damage,
/// sourced from the owner, on each call. Each call schedules the next one UpdateFrameNum /
/// totalDamage frames later, so 300 frames and 10 damage give a hit every 30 frames. TotalDamage
/// must be set to a nonzero value first. After the window ends the module sleeps forever, and
/// removal stops effect damage on a soldier owner.
/// </summary>
public class LogicalFlameEffectModule : LogicalUpdateModule
{
	private int totalDamage;

	public int TotalDamage
	{
		set { totalDamage = value; }
	}

	public LogicalFlameEffectModule(LogicalActor inOwner, int inUpdateFrameNum) : base(inOwner, inUpdateFrameNum)
	{}

	public int GetLeftTime()
	{
		return UpdateFrameNum - (LogicalWorld.Instance.FrameCount - StartFrameNum);
	}

	public override ModuleSleepType Update()
	{
		// Reduce the container's hp for a fixed time no matter how long the effect lasting

		if (!IsUpdateTimeEnd())
		{
			nextCallFrameNum = LogicalWorld.Instance.FrameCount + UpdateFrameNum / totalDamage;

			DamageInfo recordDamage2Oil = new DamageInfo();
			recordDamage2Oil.damage = 1;
			recordDamage2Oil.damageSource = Owner;

			LogicalUnit unitOwner = Owner as LogicalUnit;
			unitOwner.TakeDamage(recordDamage2Oil);

			return ModuleSleepType.SleepType_None;
		}

		return ModuleSleepType.SleepType_Forever;
	}

	public override void OnRemoved()
	{
		LogicalSoldier hero = Owner as LogicalSoldier;
		if (hero != null)
		{
			hero.StopTakeEffectDamage();
		}
	}
}
