/*
 * Connects the world-map GUI to the game's GUI manager and switches the client between the
 * player's base view and the world map. Awake registers this loader with GUIManager and marks the
 * world-map client UI as ready. Init, Reset, Shutdown and DispatchEvent pass lifecycle calls on to
 * WorldMapGUIController and the building-button controller. Init subscribes to the display-toggle
 * and profile events, and Reset removes those subscriptions. A toggle swaps camera culling layers,
 * the camera mode, scene lights and music, loads map data, sets the static isInWorldMap flag, and
 * then forwards the toggle to the controllers.
 */
using UnityEngine;

public class WorldMapSceneGUILoader : MonoBehaviour, IGUISubsystem
{
    public WorldMapInGameGUIController WorldMapInGameGUIController;
    public WorldMapGUIController WorldMapGUIController;

    public IWorldMapBuildingButtonController worldMapBuildingButtonController;

    /// <summary>
    /// 0 means no level has been seen yet, so the first profile update only records the level.
    /// </summary>
    private int lastPlayerLevel = 0;

    void Awake()
    {
        // Registering in Awake lets GUIManager reach this loader before Init is called.
        GUIManager.Instance.WorldMapSceneGUILoader = this;
        LogicalWorld.Instance.TheWorldMap.WorldMapClientUIReady = true;

        if (WorldMapGUIController == null)
        {
            WICore.GeneralError("WorldMapGUIController is null!");
        }

        if (worldMapBuildingButtonController == null)
        {
            // The interface-typed field gets a default implementation when nothing has assigned
            // one.
            worldMapBuildingButtonController = new WorldMapBuildingButtonController();
        }
    }

    public void Init()
    {
        if (WorldMapGUIController != null)
        {
            WorldMapGUIController.Init();
        }

        // Init repeats Awake's fallback so the Init call below never runs on null.
        if (worldMapBuildingButtonController == null)
        {
            worldMapBuildingButtonController = new WorldMapBuildingButtonController();
        }

        worldMapBuildingButtonController.Init();

        // These subscriptions are removed in Reset. Calling Init twice without a Reset in between
        // adds each handler twice, so it runs twice per event.
        LogicalWorld.Instance.TheWorldMap.EventToggleWorldMapDisplay += EventToggleWorldMapDisplay;
        DataManager.Instance.EventPlayerProfileChanged += OnPlayerProfileUpdated;
    }


    public void Reset()
    {
        if (WorldMapGUIController != null)
        {
            WorldMapGUIController.Reset();
        }

        if (worldMapBuildingButtonController != null)
            worldMapBuildingButtonController.Reset();

        LogicalWorld.Instance.TheWorldMap.EventToggleWorldMapDisplay -= EventToggleWorldMapDisplay;
        DataManager.Instance.EventPlayerProfileChanged -= OnPlayerProfileUpdated;

    }

    public void Shutdown()
    {
        if (WorldMapGUIController != null)
        {
            WorldMapGUIController.Shutdown();
        }

        if (worldMapBuildingButtonController != null)
            worldMapBuildingButtonController.Shutdown();

    }

    public void DispatchEvent(GUISystemEventObject e)
    {
        if (WorldMapGUIController != null)
        {
            WorldMapGUIController.DispatchEvent(e);
        }

        if (worldMapBuildingButtonController != null)
            worldMapBuildingButtonController.DispatchEvent(e);

    }

    public void OnToggleToWorldMap(bool isShowWorldMap)
    {
        if (WorldMapInGameGUIController != null)
        {
            WorldMapInGameGUIController.OnToggleToWorldMap(isShowWorldMap);
        }

        if (WorldMapGUIController != null)
        {
            WorldMapGUIController.OnToggleToWorldMap(isShowWorldMap);
        }

        if (worldMapBuildingButtonController != null)
            worldMapBuildingButtonController.OnToggleToWorldMap(isShowWorldMap);
    }

    /// <summary>
    /// The flag is static so other code can read it without an instance. Toggles set it, OnDestroy
    /// clears it, and OnBuyRefreshWorldMapFinish checks it.
    /// </summary>
    public static bool isInWorldMap = false;
    /// <summary>
    /// WorldMapLayers are drawn while the map is open, and PlayerBaseLayers while the base is
    /// shown.
    /// </summary>
    private static string[] WorldMapLayers = {
        "WorldMapGround",
        "WorldMapBuilding"};
    private static string[] PlayerBaseLayers = {
                                "Default",
                                "TransparentFX",
                                "Ignore Raycast",
                                "Water",
                                "Ground",
                                "Weapon",
                                "InGameHUD",
                                "Unit"};

    protected void EventToggleWorldMapDisplay(bool bShow)
    {
        if (bShow == true)
        {
            foreach (string playerLayerName in PlayerBaseLayers)
            {
                // Each name clears one bit. For example, a layer at index 8 does mask &= ~256.
                // LayerMask.NameToLayer returns -1 for an undefined name, and C# masks the shift
                // count, so 1 << -1 becomes bit 31.
                Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer(playerLayerName));
            }
            foreach (string worldMapLayerName in WorldMapLayers)
            {
                Camera.main.cullingMask |= 1 << LayerMask.NameToLayer(worldMapLayerName);
            }
            // The UI camera likewise swaps the base GUI layer for the world-map GUI layer.
            UICamera.mainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("GUI"));
            UICamera.mainCamera.cullingMask |= 1 << LayerMask.NameToLayer("WorldMapGUI");

            ToggleCamera(true);

            // Only one scene light stays on: the world map's is enabled and the base's is disabled
            // when a callback controller exists.
            WorldMapGUIController.EnableSceneLight(true);
            if(GUIManager.Instance.guiCallBackController != null)
            {
                GUIManager.Instance.guiCallBackController.EnableSceneLight(false);
            }
            
            //启动世界地图背景音乐
            if (FMOD_StudioSystem.backgroundMusicAsset != null
                && !FMOD_StudioSystem.isPlayingSound)
            {
                FMOD.Studio.PLAYBACK_STATE state = FMOD.Studio.PLAYBACK_STATE.PLAYING;
                // isPlayingSound is set only after a successful start, so an invalid or missing
                // event leaves it false and the next entry tries again.
                FMOD_StudioSystem.backgroundMusic = FMOD_StudioSystem.instance.GetEvent(FMOD_StudioSystem.backgroundMusicAsset.id);
                if (FMOD_StudioSystem.backgroundMusic != null)
                {
                    //发现偶尔在第二次进入世界地图时，会因为事件无效而报错；因此特加此容错判断
                    FMOD_StudioSystem.backgroundMusic.getPlaybackState(out state);
                    if (state != FMOD.Studio.PLAYBACK_STATE.INVALID)
                    {
                        FMOD_StudioSystem.backgroundMusic.setVolume(FMOD_StudioSystem.BackgroundMusicVolume);
                        FMOD_StudioSystem.backgroundMusic.start();
                        FMOD_StudioSystem.isPlayingSound = true;
                    }
                }
            }

            // The parameter is set whenever an event instance is held, including one started on an
            // earlier entry.
            if (FMOD_StudioSystem.backgroundMusic != null)
            {
                //複製基地的timeline1的時間位置
                FMOD_StudioSystem.backgroundMusic.setParameterValue("Parameter 1", 0.05f);
            }
            
            // OnRadarUpgrade sets this flag. It is consumed here with the false overload and then
            // cleared, so only the next entry after an upgrade uses it.
            if (GUIManager.Instance.bShouldReloadWorldInfo == true)
            {
                LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(false);
                GUIManager.Instance.bShouldReloadWorldInfo = false;
            }
            else
            {
                LogicalWorld.Instance.TheWorldMap.LoadWorldMapData();
            }

            if (GUIManager.Instance.GUIModulesController != null)
            {
                GUIManager.Instance.GUIModulesController.ShowAccomplishedAchievement();
            }


            // The flag is raised only after layers, camera, music and data loading are done.
            isInWorldMap = true;
        }
        else
        {
            // Leaving the map runs in reverse order: world-map layers are removed before the base
            // layers are restored.
            foreach (string worldMapLayerName in WorldMapLayers)
            {
                Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer(worldMapLayerName));
            }
            foreach (string playerLayerName in PlayerBaseLayers)
            {
                Camera.main.cullingMask |= 1 << LayerMask.NameToLayer(playerLayerName);
            }
            UICamera.mainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("WorldMapGUI"));
            UICamera.mainCamera.cullingMask |= 1 << LayerMask.NameToLayer("GUI");

            ToggleCamera(false);
            WorldMapGUIController.EnableSceneLight(false);
            if (GUIManager.Instance.guiCallBackController != null)
            {
                GUIManager.Instance.guiCallBackController.EnableSceneLight(true);
            }

            isInWorldMap = false;
        }

        // Controllers receive the toggle after the camera state has changed, in both directions.
        // The sound and the friends window then follow whatever the direction.
        OnToggleToWorldMap(bShow);
        GameClient.Instance.ClientMusicManager.PlayFarmerSound();

        if (GUIManager.Instance.WatchedBattleVideoFromFriendsChannel && GUIManager.Instance.GUIModulesController != null)
        {
            GUIManager.Instance.GUIModulesController.OpenPlayerMyFriendsWindow();
        }
    }


    protected void ToggleCamera(bool isWorldmap)
    {
        CameraControllerParams cameraControllerParams = WorldMapInGameGUIController.CameraControllerParams;
        CameraController cameraController = GUIManager.Instance.GetCurrentCameraController();

        // The camera switch is skipped when there is no current camera controller or no
        // parameters.
        if (cameraController != null && WorldMapInGameGUIController.CameraControllerParams != null)
        {
            cameraController.ToggleWorldMapCamera(isWorldmap, cameraControllerParams);
        }
    }

    public void UnloadWorldMap()
    {
        if (WorldMapGUIController != null)
            WorldMapGUIController.UnloadWorldMap();

        if (worldMapBuildingButtonController != null)
        {
            worldMapBuildingButtonController.ResetWorldMapBuildingButtons();
        }
    }

    public void OnRadarUpgrade()
    {
        // This only flags a reload; the data is loaded on the next entry to the map.
        GUIManager.Instance.bShouldReloadWorldInfo = true;
    }

    public void OnBuyRefreshWorldMapFinish(int newIslandId)
    {
        // Ignored while the base view is showing.
        if (isInWorldMap && WorldMapGUIController != null)
        {
            WorldMapGUIController.OnBuyRefreshWorldMapFinish(newIslandId);
        }

    }

    private void OnPlayerProfileUpdated(bool isInitialize = false)
    {
        PlayerProfile playerProfile = DataManager.Instance.playerProfile;

        // Example: with lastPlayerLevel 0, a level-5 profile is recorded with no reload. A later
        // level-6 profile reloads map data with false and records 6.
        if (playerProfile.Level != lastPlayerLevel)
        {
            if (lastPlayerLevel != 0)
            {
                LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(false);
            }
            lastPlayerLevel = playerProfile.Level;
        }
    }


    void FixedUpdate()
    {
        // The building-button controller is driven on every physics step.
        if (worldMapBuildingButtonController != null)
            worldMapBuildingButtonController.OnFixedUpdate();
    }

    private void OnDestroy()
    {
        // These reset the static flag and undo Awake's UI-ready mark.
        isInWorldMap = false;
        LogicalWorld.Instance.TheWorldMap.WorldMapClientUIReady = false;
    }
}// End of class
