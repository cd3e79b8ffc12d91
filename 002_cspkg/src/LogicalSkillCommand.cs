/*
 * Command that asks the skill manager singleton to cast a skill of a given type at a target
 * position.
 */
using UnityEngine;

/// <summary>
/// 指令：释放技能
/// </summary>
public class LogicalSkillCommand : LogicalCommand {
    protected ESkillType skillType;
    /// <summary>
    /// 目标位置
    /// </summary>
    /// <value>目标位置</value>
    public HundredfoldIntPosition TargetPosition
    {
        get;
        private set;
    }

    /// <summary>
    /// 技能类型
    /// </summary>
	public ESkillType SkillType
	{
		get
		{
			return skillType;
		}
	}

    public LogicalSkillCommand(HundredfoldIntPosition inTargetPosition, ESkillType skillType)
    {
        this.skillType = skillType;
        TargetPosition = inTargetPosition;
	}
	
	/// <summary>
	/// The manager validates the cast and may do nothing: too soon after the previous cast, a flare
	/// on an invalid blocked tile, or a gunboat that cannot cast or pay.
	/// </summary>
	public override void Execute() {
		LogicalSkillManager.Instance.CastSkill(SkillType, TargetPosition);
	}
	
	public override string ToString() {
        return string.Format("[LogicalSkillCommand: FrameIndex={0}, TargetPosition={1}, SkillType={2}]", FrameIndex, TargetPosition, SkillType);
	}
}
