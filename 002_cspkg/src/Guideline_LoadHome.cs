/// <summary>
/// Loads the home map in operate mode, through the loading cloud's closing callback when a cloud
/// exists and directly otherwise; either way the map id is recorded as the current match map. The
/// step finishes only when a load-home event arrives while the current map is home.
/// </summary>
public class Guideline_LoadHome : Guideline
{
	public Guideline_LoadHome()
	{
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		if (TutorialUtil.LoadingCloud != null)
		{
			TutorialUtil.LoadingCloud.CloseCloud(new NewLoadingCloud.ClosingCloudCallbackHandler(this.LoadingCloudCallback), WorldMapStore.MAPID_HOME, EGameMode.Operate, false);
		}
		else
		{
			LogicalWorld.Instance.RequestLoadLevel(WorldMapStore.MAPID_HOME, EGameMode.Operate, true);
			GUIManager.Instance.currentMatchMapID = WorldMapStore.MAPID_HOME;
		}
	}

	private void LoadingCloudCallback(int mapId, EGameMode gameMode)
	{
		LogicalWorld.Instance.RequestLoadLevel(mapId, gameMode, true);
		GUIManager.Instance.currentMatchMapID = mapId;
	}

	public override bool CheckPrerequisites()
	{
		return this.targetOp == ETutorialOp.LoadHome;
	}

	public override void EventLoadHomeFinished()
	{
		if (LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_HOME)
		{
			this.Accomplished(true);
		}
	}
}
