/*
 * A tutorial step that points the indicator at the PVE navigation button and completes when the
 * island whose ID equals targetValue is attacked.
 */
using UnityEngine;

public class Guideline_Attack : Guideline
{	
	public override void Execute(bool tutorialFailed = false)
	{	
		base.Execute();

		Transform target = GetTargetTransform();
		if (target != null)
		{
			TutorialUtil.SetNaviButtonVisible(ENavButtonType.PVELevel, true);
			MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(target, Vector3.zero, GetTip());
		}
	}
	
	public override bool CheckPrerequisites()
	{
		// When a world map object exists for targetValue, its attackability decides. Otherwise the
		// check passes only if a target transform exists, which happens only for Attack_NPC.
		WorldMapObject worldMapObject = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(this.targetValue);
		if(worldMapObject != null) {
			return worldMapObject.IsAttackable();
		}
		
		return GetTargetTransform() != null;
	}
	
	public override Transform GetTargetTransform()
	{
		switch(this.targetOp) {
		case ETutorialOp.Attack_NPC:
			return TutorialUtil.GetNaviButton(ENavButtonType.PVELevel);
		default:
			return null;
		}
	}
	
	public override string GetTip()
	{
		return L10NUtil.ClickPVEButton;
	}

	public override void EventAttackedIsland(int islandID)
	{
		if(islandID == this.targetValue) {
			this.Accomplished();
		}
	}
}
