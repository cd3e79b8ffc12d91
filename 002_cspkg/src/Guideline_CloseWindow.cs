/// <summary>
/// Parses targetName into a window asset type and closes that opened window, then finishes at once;
/// an unknown name logs a warning and still finishes successfully, so the tutorial moves on.
/// </summary>
public class Guideline_CloseWindow : Guideline
{
	private EAssetTypeID targetWndAssetTypeID;

	public Guideline_CloseWindow()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		if (!LogicalTypes.TryParseToEnum<EAssetTypeID>(this.targetName, out this.targetWndAssetTypeID))
		{
			this.Accomplished(true);
			WICore.InternalWarning("[jdoe] Guideline_CloseWindow unknown targetName: " + this.targetName);
			return;
		}
		TutorialUtil.CloseOpenedWindow(this.targetWndAssetTypeID);
		this.Accomplished(true);
	}

	public override bool CheckPrerequisites()
	{
		return this.targetOp == ETutorialOp.CloseWindow;
	}
}
