/// <summary>
/// Waits for a match result on the island whose id equals targetValue; victory finishes
/// successfully, defeat unsuccessfully, and other results or islands are ignored.
/// </summary>
public class Guideline_Occupy : Guideline
{
	public Guideline_Occupy()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
	}

	public override bool CheckPrerequisites()
	{
		return this.targetOp == ETutorialOp.Occupy_NPC;
	}

	public override void EventMatchResult(EMatchResult result, int islandID)
	{
		if (islandID != this.targetValue)
		{
			return;
		}
		if (result == EMatchResult.MR_Victory)
		{
			this.Accomplished(true);
		}
		else if (result == EMatchResult.MR_Defeat)
		{
			this.Accomplished(false);
		}
	}
}
