/// <summary>
/// Opens a dialogue with the step's text, using textOnFailureTID instead of textTID only when the
/// tutorial failed and that id is set; textAlignRight picks bottom-right over bottom-left, and the
/// dialogue calls Accomplished to finish.
/// </summary>
public class Guideline_Dialogue : Guideline
{
	public Guideline_Dialogue()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		string tid = (!tutorialFailed || string.IsNullOrEmpty(this.textOnFailureTID)) ? this.textTID : this.textOnFailureTID;
		Dialogue.ESide align = (!this.textAlignRight) ? Dialogue.ESide.BottomLeft : Dialogue.ESide.BottomRight;
		TutorialManager.Instance.BeginDialogue(align, L10NUtil.GetText(tid), this.iconName, this.buttonIconName, 0f, this.targetOffset, new Dialogue.AccomplishDelegate(this.Accomplished));
	}

	public override bool CheckPrerequisites()
	{
		return !string.IsNullOrEmpty(this.textTID) && this.targetOp == ETutorialOp.Dialogue;
	}
}
