using UnityEngine;

/// <summary>
/// Loads the home-base screens by passing each lifecycle call and event to both controllers, always
/// the non-in-game one first.
/// </summary>
public class PlayerBaseSceneGUILoader : MonoBehaviour, IGUISubsystem
{
	public PlayerBaseGUIController playerBaseGUIController;
	public PlayerBaseInGameGUIController playerBaseInGameGUIController;
	
	void Awake()
	{
		if(null == playerBaseGUIController)
		{
			WICore.GeneralError("playerBaseGUIController is required!");
		}
		if(null == playerBaseInGameGUIController)
		{
			WICore.GeneralError("playerBaseInGameGUIController is required!");
		}
		// Registers even when a controller is missing; the error above does not stop Awake, so
		// later calls would fail on the null field.
		GUIManager.Instance.PlayerBaseSceneGUILoader = this;
	}
	
	public void Init()
	{
		playerBaseGUIController.Init();
		playerBaseInGameGUIController.Init();
	}
	
	public void Reset()
	{
		playerBaseGUIController.Reset();
		playerBaseInGameGUIController.Reset();
	}
	
	public void Shutdown()
	{
		playerBaseGUIController.Shutdown();
		playerBaseInGameGUIController.Shutdown();
	}

	public void DispatchEvent(GUISystemEventObject e)
	{
		playerBaseGUIController.DispatchEvent(e);
		playerBaseInGameGUIController.DispatchEvent(e);
	}
	
	public void OnRadarUpgrade()
	{
		// Sets the reload flag at once, while the map data itself is refreshed by the delayed call
		// below.
		GUIManager.Instance.bShouldReloadWorldInfo = true;
		
		// Refresh World Map Data when temple level changed.
		// NOTE: because we need to know both new and old radar level, delay refreshing a bit.
		Invoke("RefreshWorldMapData", 1.0f); // delay 1 sec
	}

	/// <summary>
	/// Called only by name through Invoke, so renaming it silently breaks the radar refresh.
	/// </summary>
	protected void RefreshWorldMapData()
	{
		LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(false);
	}
	
}
