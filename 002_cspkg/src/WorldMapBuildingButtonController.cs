/*
 * Connects the world-map camera's touch and move events to the building buttons found in the
 * scene, and decides which building's popup buttons to show. A click is raycast against every
 * building collider. A hit hands the click to that building. A miss closes the battle log and all
 * popup tooltips. Selecting a building activates it, deactivates the rest, and shows its popup
 * either at once or after a countdown driven by OnFixedUpdate. The building list is found once and
 * cached. Init, Reset and ResetWorldMapBuildingButtons clear the cache so the next lookup scans
 * the scene again.
 */
using UnityEngine;

public class WorldMapBuildingButtonController : IWorldMapBuildingButtonController, IGUISubsystem
{
	private CameraController camCon;
	/// <summary>
	/// Lazily built cache of the scene's buildings; null means "scan again on next use" (see
	/// GetWorldMapBuildingButtons).
	/// </summary>
	private IWorldMapBuildingButton[] worldMapBuildingButtons;
	
    // The delay time of popup buttons of the building the player attacked.
    private float NotifyPopupButtonDelay;
    // The popup buttons of the building the player attacked.
	private IWorldMapBuildingButton NotifyPopupButtonData;
	
	public WorldMapBuildingButtonController()
	{
		
	}
	
  
    public void Init()
    {
        // Clearing the cache here makes the first lookup after start-up find the buildings of the
        // currently loaded scene.
        worldMapBuildingButtons = null;
    }
	
    public void Reset()
    {
        worldMapBuildingButtons = null;
        // Detaches the camera handlers as well, so a reset controller no longer reacts to
        // world-map touches until OnToggleToWorldMap(true) runs again.
        UnRegisterEvents();
    }
	
	public void Shutdown()
	{
        UnRegisterEvents();
	}
	
	public void DispatchEvent(GUISystemEventObject e)
	{
		
	}
	
	/// <summary>
	/// Call when the world map's buildings are replaced, so the next lookup does not return the old
	/// scene's objects.
	/// </summary>
	public void ResetWorldMapBuildingButtons()
    {
            worldMapBuildingButtons = null;
    }

    /// <summary>
    /// Handlers are attached only while the world map is shown, so touches on other screens never
    /// reach ProcessClickEvent.
    /// </summary>
    public void OnToggleToWorldMap(bool isShowWorldmap)
    {
        if (isShowWorldmap)
        {
            RegisterEvents();
        }
        else
        {
            UnRegisterEvents();
        }
    }

	/// <summary>
	/// Hit test given to the camera controller: true only when the touch lands on some building's
	/// collider.
	/// </summary>
	private bool OnTestClickForWorldMap(UnifiedTouch touch)
	{
        return GetCoveringBuildingButton(touch.Position) != null;
    }

    /// <summary>
    /// Serves both the click and the click-on-nothing events; ProcessClickEvent raycasts again, so
    /// a miss still closes open tooltips.
    /// </summary>
    private void OnClickForWorldMap(UnifiedTouch touch)
	{
        ProcessClickEvent(touch.Position);
	}
	
    private void RegisterEvents()
    {
        // The controller is fetched fresh on each call and stored in camCon; if no controller is
        // current, nothing is attached.
        camCon = GUIManager.Instance.GetCurrentCameraController();
        if (camCon != null)
        {
            camCon.OnTestClickForWorldMap += OnTestClickForWorldMap;
            camCon.OnClickForWorldMap += OnClickForWorldMap;
            camCon.OnClickOnNothingForWorldMap += OnClickForWorldMap;
            // OnCameraMove is a static event on CameraController, unlike the three instance events
            // above.
            CameraController.OnCameraMove += OnCameraMove;
        }
    }

    private void UnRegisterEvents()
    {
        // Detaches from whichever controller is current at the time of the call, using the same
        // handlers that RegisterEvents attached.
        camCon = GUIManager.Instance.GetCurrentCameraController();
        if (camCon != null)
        {
            camCon.OnTestClickForWorldMap -= OnTestClickForWorldMap;
            camCon.OnClickForWorldMap -= OnClickForWorldMap;
            camCon.OnClickOnNothingForWorldMap -= OnClickForWorldMap;
            CameraController.OnCameraMove -= OnCameraMove;
        }
    }
	
    /// <summary>
    /// Looks the building up by mapId first; an unknown mapId does nothing.
    /// </summary>
    public void NotifyWorldMapBuildingButtonStateChanged(int mapId, bool selected, float delay = 0)
    {
        IWorldMapBuildingButton button = GetWorldMapBuildingButton(mapId);
        if (button != null)
        {
            NotifyWorldMapBuildingButtonStateChanged(button, selected, delay);
        }
    }

    /// <summary>
    /// Only a non-null button with selected == true has any effect; passing false does not
    /// deactivate anything.
    /// </summary>
    public void NotifyWorldMapBuildingButtonStateChanged(IWorldMapBuildingButton button, bool selected, float delay = 0)
    {
        if (button != null && selected)
        {
            IWorldMapBuildingButton[] worldMapBuildingButtons = GetWorldMapBuildingButtons();
            foreach (IWorldMapBuildingButton worldMapBuildingButton in worldMapBuildingButtons)
            {
                // Reference comparison, so exactly the given button is left active and every other
                // building is switched off.
                bool buttonActive = (worldMapBuildingButton == button);
                worldMapBuildingButton.SetActive(buttonActive);

                if (buttonActive)
                {
                    if (delay > 0)
                    {
                        NotifyPopupButtonData = worldMapBuildingButton;
                        // Defers the popup. The countdown is stretched by 10%, so delay 2 becomes
                        // 2.2, which OnFixedUpdate counts down before calling
                        // OpenNotifyPopupButtons.
                        NotifyPopupButtonDelay = delay * 1.1f;
                    }
                    else
                    {
                        WorldMapObject obj = button.GetWorldMapObject();
                        Vector3 position = ((MonoBehaviour)button).gameObject.transform.position;
                        // The popup is placed in screen space, so the building's world position is
                        // projected through the main camera.
                        Vector3 screenPosition = Camera.main.WorldToScreenPoint(position);

                        DisplayPopupButtons(obj, screenPosition);
                    }
                }
            }
        }
    }

    // The position is the screen position of the building in the world map.
    private void DisplayPopupButtons(WorldMapObject worldMapObjectData, Vector3 position)
    {
        // When the tutorial consumes the click, the normal popup is not shown.
        if (DisplayPopupButtons_CheckTutorial(worldMapObjectData))
        {
            return;
        }
        WorldMapBuildingButtonEvents.DisplayPopupButtons(worldMapObjectData, position);
    }

    /// <summary>
    /// Runs when the delayed countdown ends; the screen position is computed now, not when the
    /// delay started, so camera moves during the delay are taken into account.
    /// </summary>
    private void OpenNotifyPopupButtons()
    {
        if (NotifyPopupButtonData == null)
        {
            return;
        }

        WorldMapObject worldMapObjectData = (NotifyPopupButtonData as IWorldMapBuildingButton).GetWorldMapObject();
        Vector3 screenPosition = Camera.main.WorldToScreenPoint(((MonoBehaviour)NotifyPopupButtonData).gameObject.transform.position);

        DisplayPopupButtons(worldMapObjectData, screenPosition);

        // Clearing both fields prevents a second opening on later fixed updates.
        NotifyPopupButtonData = null;
        NotifyPopupButtonDelay = 0;
    }

    public void StopNotifyPopupButtons()
    {
        // Only the pending button is cleared, not the countdown; when the countdown expires,
        // OpenNotifyPopupButtons finds null and returns.
        NotifyPopupButtonData = null;
        GUIManager.Instance.GUICommonController.HideAllPopupTooltips(null, true);
    }
	
    //for cinamatic effect
    public void OnFixedUpdate()
    {
        // A zero or negative value means no popup is pending, so most frames exit here.
        if (NotifyPopupButtonDelay <= 0)
        {
            return;
        }

        // Fixed timestep: with delay 2.2 and a step of 0.02, the popup opens on about the 110th
        // fixed update.
        NotifyPopupButtonDelay -= Time.fixedDeltaTime;
        if (NotifyPopupButtonDelay <= 0)
        {
            OpenNotifyPopupButtons();
        }
    }

	// move camera to current island
    public void MoveCameraToCurrentIsland(int mapId, EGameMode mode, EGameplayMode playerMode = EGameplayMode.Normal)
    {
        // The warning path returns without moving the camera when the mapId has no world-map
        // object.
        WorldMapObject worldMapObject = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(mapId);

        if (worldMapObject == null)
        {
            WICore.GeneralWarning(string.Format("Fail to find worldmapObject with mapId {0}", mapId));
            return;
        }

        // The camera moves only when LogicalWorld reports that a new scene should be loaded for
        // this map, mode and gameplay mode.
        if (LogicalWorld.Instance.ShouldLoadNewScene(mapId, mode, playerMode))
        {
            CameraController cameraCtrl = GUIManager.Instance.GetCurrentCameraController();
            if (cameraCtrl != null)
            {
                // The object's stored location is converted to Unity coordinates and projected to
                // screen space, then the view is moved from the screen centre toward that point,
                // passing 0.5.
                Vector3 targetPosition = Camera.main.WorldToScreenPoint(WICore.HundredfoldIntCoordToUnityCoord(worldMapObject.location));
                cameraCtrl.FocusOnScreenPosition(cameraCtrl.ScreenCenter, targetPosition, 0.5f);
            }
        }
    }
	
	// get the selected building button from the world map
	private IWorldMapBuildingButton GetSeletedWorldMapBuildingButton()
	{
		// Returns the first active building in scan order, or null when none is active.
		IWorldMapBuildingButton[] worldMapBuildingButtons = GetWorldMapBuildingButtons();
		foreach (IWorldMapBuildingButton button in worldMapBuildingButtons)
		{
			if (button.IsActive())
			{
				return button;
			}
		}
		return null;
	}
	
    private IWorldMapBuildingButton[] GetWorldMapBuildingButtons()
    {
        if (worldMapBuildingButtons == null)
        {
            // The scene is scanned only when the cache is null; each found component is stored in
            // the cache after an "as" cast to the button interface.
            BaseWorldMapBuilding[] buttons = Object.FindObjectsOfType<BaseWorldMapBuilding>();
            worldMapBuildingButtons = new IWorldMapBuildingButton[buttons.Length];
            int ii = 0;
            foreach (BaseWorldMapBuilding button in buttons)
            {
                worldMapBuildingButtons[ii] = button as IWorldMapBuildingButton;
                ii++;
            }
        }

        return worldMapBuildingButtons;
    }
	
    public IWorldMapBuildingButton GetWorldMapBuildingButton(int mapID)
    {
        IWorldMapBuildingButton[] buttons = GetWorldMapBuildingButtons();
        // Linear search, first match wins; buildings without a world-map object are skipped.
        for (int ii = 0; buttons != null && ii < buttons.Length; ii++)
        {
            if (buttons[ii].GetWorldMapObject() != null
                && buttons[ii].GetWorldMapObject().mapID == mapID)
            {
                return buttons[ii];
            }
        }

        return null;
    }
	
	private void ProcessClickEvent(Vector3 screenPosition)
	{
        // A single hit test decides between the building handling the click itself and the dismiss
        // path below.
        IWorldMapBuildingButton covering = GetCoveringBuildingButton(screenPosition);
        if (covering == null)
        {
            // Unity object truthiness: the battle log is closed only while the world-map GUI
            // controller exists.
            if (GUIManager.Instance.WorldMapSceneGUILoader.WorldMapGUIController)
            {
                // if battle log window is shown, hide it
                GUIManager.Instance.GUIModulesController.OpenBattleLogWindow(false);
            }

            GUIManager.Instance.GUICommonController.HideAllPopupTooltips(null, false, true);
        }
        else
        {
            covering.ProcessClickEvent();
        }
	}

    /// <summary>
    /// Any camera movement closes popup tooltips, except during the start-up zoom-in, so the
    /// opening camera animation does not dismiss anything.
    /// </summary>
    private void OnCameraMove()
    {
        if (GUIManager.Instance.WorldMapSceneGUILoader.WorldMapGUIController)
        {
            CameraController cam = GUIManager.Instance.GetCurrentCameraController();
            if (cam != null && !cam.IsStartUpZoomInFinish())
            {
                return;
            }
            GUIManager.Instance.GUICommonController.HideAllPopupTooltips(null, false, true);
        }
    }

    private IWorldMapBuildingButton GetCoveringBuildingButton(Vector3 screenPosition)
    {
        // Without a main camera, no ray can be built, so nothing counts as covered.
        if (Camera.main == null)
        {
            return null;
        }

        Ray ray = Camera.main.ScreenPointToRay(screenPosition);

        IWorldMapBuildingButton[] buttons = GetWorldMapBuildingButtons();

        {
            RaycastHit info;
            int length = buttons.Length;
            // Returns the first button in array order whose collider the ray hits within 99999
            // units, not necessarily the nearest one.
            for (int i = 0; i < length; i++)
            {
                IWorldMapBuildingButton button = buttons[i];
                Collider collider = button.GetCollider();
                if (collider.Raycast(ray, out info, 99999f))
                {
                    return button;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns true when the normal popup must be suppressed; a null object returns false and lets
    /// the popup proceed.
    /// </summary>
    private bool DisplayPopupButtons_CheckTutorial(WorldMapObject worldMapObjectData)
    {
        if (worldMapObjectData == null)
        {
            return false;
        }

        Transform toggleTransform = GetWorldMapBuilding(worldMapObjectData);
        if (toggleTransform != null)
        {
            // The tutorial is told about the click on every call where the building is found, even
            // outside the mainline tutorial.
            MonoBehaviourSingleton<TutorialManager>.Instance.EventWorldMapBuildingClicked(toggleTransform);
        }

        if (MonoBehaviourSingleton<TutorialManager>.Instance.InMainlineTutorial())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Matches by reference to the same WorldMapObject and only considers buttons that are
    /// WorldMapBuilding components.
    /// </summary>
    private Transform GetWorldMapBuilding(WorldMapObject inWorldMapData)
    {
        IWorldMapBuildingButton[] mySelfBuildingList = GetWorldMapBuildingButtons();
        for (int ii = 0; ii < mySelfBuildingList.Length; ii++)
        {
            WorldMapBuilding buildingButton = mySelfBuildingList[ii] as WorldMapBuilding;
            if (buildingButton != null && buildingButton.worldMapData == inWorldMapData)
            {
                return buildingButton.transform;
            }
        }

        return null;
    }

    /// <summary>
    /// First building in scan order that is an outpost, attackable and already explored; null if
    /// none.
    /// </summary>
    public Transform GetFreeOutpost()
    {
        IWorldMapBuildingButton[] mySelfBuildingList = GetWorldMapBuildingButtons();
        for (int ii = 0; ii < mySelfBuildingList.Length; ii++)
        {
            WorldMapBuilding buildingButton = mySelfBuildingList[ii] as WorldMapBuilding;
            if (buildingButton != null && buildingButton.worldMapData != null && buildingButton.worldMapData.IsOutPost() && buildingButton.worldMapData.IsAttackable() && buildingButton.worldMapData.hasBeenExplored)
            {
                return buildingButton.transform;
            }
        }

        return null;
    }

    /// <summary>
    /// Same search as GetFreeOutpost, but for an attackable, explored player base.
    /// </summary>
    public Transform GetPlayerBase()
    {
        IWorldMapBuildingButton[] mySelfBuildingList = GetWorldMapBuildingButtons();
        for (int ii = 0; ii < mySelfBuildingList.Length; ii++)
        {
            WorldMapBuilding buildingButton = mySelfBuildingList[ii] as WorldMapBuilding;
            if (buildingButton != null && buildingButton.worldMapData != null && buildingButton.worldMapData.IsPlayerBase() && buildingButton.worldMapData.IsAttackable() && buildingButton.worldMapData.hasBeenExplored)
            {
                return buildingButton.transform;
            }
        }

        return null;
    }
}
