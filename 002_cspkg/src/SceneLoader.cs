/*
 * Picks and additively loads the scene for the pending world map entry as soon as the component
 * wakes, then records that entry's scene info in Start. In the editor, when play starts from level
 * 0 or with no pending map, it forces the home map in Operate mode. On the first frame where the
 * loaded level is not 4, it requests the home data once. Other maps load a terrain scene taken
 * from a downloaded replay or from the map object, and may spawn a snow or rain effect chosen by a
 * five-hour weather rotation.
 */
using System;
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    public WorldMapSceneInfo WorldMapSceneInfo = null;

    private bool isEditorTest = false;
    public string MatchSceneName = "MatchMainScene";
    public string PlayerBaseSceneName = "PlayerBaseMainScene";
    private bool isFirstFrame = true;

    void Awake()
    {
        LoadScene();
    }

    /// <summary>
    /// Spawns the snow effect asset with a fixed scale and position, and returns false without
    /// spawning anything when the asset store lacks it.
    /// </summary>
    private bool LoadSnowForScene()
    {
        GameObject obj = AssetStore.Instance.FindAsset(100000133);
        if (obj != null)
        {
            GameObject go = Instantiate(obj) as GameObject;
            go.transform.localScale = new Vector3(8.0f, 1.0f, 12.0f);
            go.transform.localPosition = new Vector3(5.0f, 50.0f, 10.0f);
            return true;
        }
        return false;
    }

    private bool LoadRainForScene()
    {
        GameObject obj = AssetStore.Instance.FindAsset(100000134);
        if (obj != null)
        {
            GameObject go = Instantiate(obj) as GameObject;
            go.transform.localScale = new Vector3(5.0f, 1.0f, 5.0f);
            go.transform.localPosition = new Vector3(25.0f, 15.0f, 25.0f);
            return true;
        }
        return false;
    }

    private void LoadScene()
    {
        // Editor test mode needs the editor plus either level index 0 or the unset map id -1. When
        // it is set, the pending map is forced to home, so the branch below loads the player base.
        isEditorTest = (Application.loadedLevel == 0 || LogicalWorld.Instance.PendingMapID == -1) && Application.isEditor;
        if (isEditorTest)
        {
            LogicalWorld.Instance.prepareWorldMapStore();
            LogicalWorld.Instance.PendingMapID = WorldMapStore.MAPID_HOME;
            LogicalWorld.Instance.PendingPreferredGameMode = EGameMode.Operate;
        }

        string pendingLevelName = null;

        if(LogicalWorld.Instance.PendingMapID == WorldMapStore.MAPID_HOME)
        {
            pendingLevelName = "PlayerBase";
        }

        if(!string.IsNullOrEmpty(pendingLevelName))
        {
            Application.LoadLevelAdditive(pendingLevelName);
        }
        else
        {
            int sceneId = 0;
            // A missing map object counts as PVP here. A replay with a downloaded scene id above
            // zero uses that id, and the weather branch is skipped.
            if ((LogicalWorld.Instance.GetPendingIslandWorldMapObject()?.worldType ?? WorldMapObject.WorldType.PVP) == WorldMapObject.WorldType.PVP &&
                LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Replay &&
                LogicalSyncManager.DownloadedReplaySceneId > 0)
            {
                // Use replay data's sceneId instead of the one in worldmap.
                sceneId = LogicalSyncManager.DownloadedReplaySceneId;
            }
            else
            {
                WorldMapObject wmobj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(LogicalWorld.Instance.PendingMapID);
                if (wmobj != null)
                {
                    sceneId = WorldMapStore.GetTerrainSceneId(wmobj);

                    if (wmobj.weathers != null && wmobj.weathers.Length > 0)
                    {
                        ERegionWeather weather = ERegionWeather.None;
                        if (wmobj.weathers.Length > 1)
                        {
                            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
                            // Whole hours since the Unix epoch are wrapped over five hours per
                            // weather entry, so each entry lasts five hours in turn. With two
                            // entries and 123457 hours, 123457 % 10 = 7 and 7 / 5 = 1, which picks
                            // weathers[1].
                            long weatherIndex = ((long)ts.TotalSeconds / 3600) % (5 * wmobj.weathers.Length);
                            weather = wmobj.weathers[weatherIndex / 5];
                        }
                        else if (wmobj.weathers.Length == 1)
                        {
                            weather = wmobj.weathers[0];
                        }
                        WICore.GeneralLog("ixrobex: Weather is " + weather.ToString());
                        if (weather == ERegionWeather.Snowy)
                        {
                            LoadSnowForScene();
                        }
                        else if (weather == ERegionWeather.Rainy)
                        {
                            LoadRainForScene();
                        }
                    }
                }
            }

            // Zero means no scene was found, and the level that is already loaded is not loaded
            // again.
            if (sceneId > 0 && sceneId != Application.loadedLevel)
                Application.LoadLevelAdditive(sceneId);
        }
    }

    private void Start()
    {
        int mapID = LogicalWorld.Instance.PendingMapID;
		this.WorldMapSceneInfo = LogicalWorld.Instance.GetLevelSceneInfo(mapID);
    }

    private void Update()
    {
        if (isEditorTest && isFirstFrame && Application.loadedLevel != 4)
        {
            OnlineClient.Instance.OnlineRequest_Home_LoadHome();
            isFirstFrame = false;
        }

    }
}
