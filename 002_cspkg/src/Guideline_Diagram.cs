/*
 * Shows the tutorial diagram and hands it Accomplished as the callback, so the step finishes when
 * the diagram reports it is done.
 */
using UnityEngine;

public class Guideline_Diagram : Guideline
{
	public Guideline_Diagram()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		TutorialManager.Instance.ShowDiagram(true, new Diagram.AccomplishDelegate(this.Accomplished));
	}

	public override bool CheckPrerequisites()
	{
		return this.targetOp == ETutorialOp.Diagram;
	}
}
