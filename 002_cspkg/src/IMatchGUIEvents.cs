/// <summary>
/// 作战界面提供给其他子系统访问的接口，例如 作战动作脚本调用的。
/// </summary>
public interface IMatchGUIEvents : IGUISubsystem
{
	bool DisplayClickEffect(UnityEngine.GameObject particleSystemPrefa, UnityEngine.Vector3 targetPosition, bool useCameraRot = true);

	bool DeploymentSkill(ESkillType skillType, UnityEngine.Vector3 targetPosition);

    /// <summary>
    /// Troops are picked by soldier group ID plus transporter index, while DeploymentSkill takes
    /// only a skill type.
    /// </summary>
    bool DeploymentSoldier(int soliderGroupId, int transporterIndex, UnityEngine.Vector3 targetPosition);

	void RequireRetreat();

	bool DisplayAddSkillPointEffect(UnityEngine.Vector3 pos);

	/// <summary>
	/// Unlike DisplayAddSkillPointEffect, this takes no position and returns nothing.
	/// </summary>
	void DisplayNotEnoughSkillPointEffect();

	void TriggerPreSkillEffect(bool bTrigger, LogicalUnit inOwner);
}
