/// <summary>
/// Pauses or resumes the match by setting the logical world frame rate to 0 or 1, only while the
/// match is before or in battle, then finishes immediately either way.
/// </summary>
public class Guideline_PauseResume : Guideline
{
	public Guideline_PauseResume()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		if (LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.BeforeBattle || LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.InBattle)
		{
			if (this.targetOp == ETutorialOp.Match_Pause)
			{
				LogicalWorld.Instance.FrameRate = 0;
			}
			else if (this.targetOp == ETutorialOp.Match_Resume)
			{
				LogicalWorld.Instance.FrameRate = 1;
			}
		}
		this.Accomplished(true);
	}

	public override bool CheckPrerequisites()
	{
		return this.targetOp == ETutorialOp.Match_Pause || this.targetOp == ETutorialOp.Match_Resume;
	}
}
