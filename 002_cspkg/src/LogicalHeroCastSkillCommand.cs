/*
 * Command that makes a soldier, found by group id, activate its skill at an optional target
 * position.
 */
using UnityEngine;

/// <summary>
/// 指令：士兵释放技能
/// </summary>
public class LogicalHeroCastSkillCommand : LogicalCommand {
	/// <summary>
	/// 组别索引
	/// </summary>
	/// <value>组别索引</value>
	public int GroupId {
		get;
		private set;
	}

	public int TransporterIndex {
		get;
		private set;
	}

    public HundredfoldIntPosition TargetPosition {
        get;
        private set;
    }

	/// <summary>
	/// This overload leaves TargetPosition at its default value, which Execute still passes to
	/// ActiveSkill.
	/// </summary>
	public LogicalHeroCastSkillCommand(int groupId, int transporterIndex) : base() {
		GroupId = groupId;
		TransporterIndex = transporterIndex;
	}

    public LogicalHeroCastSkillCommand(int groupId, int transporterIndex, HundredfoldIntPosition targetPos)
        : base()
    {
        GroupId = groupId;
        TransporterIndex = transporterIndex;
        TargetPosition = targetPos;
    }
	
	public override void Execute() {
		LogicalSoldier soldier = LogicalWorld.Instance.Game.GetSoldierByGroupID(GroupId);
		// When no soldier matches GroupId the command does nothing; TransporterIndex is only used
		// by ToString.
		if (soldier != null) {
            soldier.ActiveSkill(TargetPosition);
		}
	}
	
	public override string ToString() {
		return string.Format("[LogicalHeroCastSkillCommand: FrameIndex={0}, GroupId={1}, TransporterIndex={2}]", FrameIndex, GroupId, TransporterIndex);
	}
}
