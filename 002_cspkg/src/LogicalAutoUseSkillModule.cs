/// <summary>
/// Casts the hero's skill automatically while the update window lasts. The module stops for good
/// once the hero itself is no longer a valid target. Otherwise, if the hero has a valid target, is
/// StandAttacking, and has an enabled skill suited to auto-casting, it activates the skill at the
/// target's location and delays the next call by the skill's total cooldown frames.
/// </summary>
public class LogicalAutoUseSkillModule : LogicalUpdateModule
{
	protected LogicalHeroBase		ownerHero;

	public LogicalAutoUseSkillModule(LogicalActor inOwner, int inUpdateFrameNum) : base(inOwner, inUpdateFrameNum)
	{
		ownerHero = inOwner as LogicalHeroBase;
	}

	public override ModuleSleepType Update()
	{
		if (!IsUpdateTimeEnd())
		{
			bool canCast = false;
			{
				if (!ownerHero.IsValidTarget())
				{
					return ModuleSleepType.SleepType_Forever;
				}

				if (ownerHero.TargetUnit != null && ownerHero.TargetUnit.IsValidTarget())
				{
					if (ownerHero.CurrentActionStatus == ESoldierActionStatus.StandAttacking)
					{
						if (ownerHero.Skill != null && ownerHero.Skill.IsEnable(false) && ownerHero.Skill.IsAutoCastSuitable())
						{
							canCast = true;
						}
					}
				}
			}
			if (canCast)
			{
				// enqueue the useSkill request
				ownerHero.ActiveSkill(ownerHero.TargetUnit.Location);
				nextCallFrameNum = LogicalWorld.Instance.FrameCount + ownerHero.Skill.CoolDownTotalFrame;
			}

			return ModuleSleepType.SleepType_None;
		}

		return ModuleSleepType.SleepType_None;
	}
}
