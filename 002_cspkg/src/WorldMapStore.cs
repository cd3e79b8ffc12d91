/*
 * Builds the table of loadable scenes and maps terrain names to scene ids. ReadWorldMapStore walks
 * the objects in LogicalWorld's world map dictionary and produces a WorldMapSceneInfo array. The
 * array holds fixed startup and world map entries, one entry per island, a fallback home entry
 * when no island has TYPE_HOME, and a friend battle enemy base entry. While building it, the
 * method sets the static MAPID_* fields that WorldMapObject.IsDisplayOnWorldMap reads, so those
 * fields hold 0 until it has run. GetSceneId and GetTerrainSceneId turn an island or a terrain
 * name into a scene id constant.
 */
using JsonFx.Json;
using System;
using System.Collections.Generic;

/// <summary>
/// One loadable scene: its map id, its scene id and the resource paths derived from an island's
/// level files.
/// </summary>
[Serializable]
public class WorldMapSceneInfo
{
    public int mapID;
    public string mapName;
    public int sceneID;
    public string islandFile;
    public string soldierFile;
    public string mapFileName;

    public string levelFile;
    public string terrainInfoFile;

    public WorldMapSceneInfo()
    {
    }

    /// <summary>
    /// Derives resource paths from the island's file names and leaves mapID and sceneID to the
    /// caller. For example, BaseLevelFile "small_a" gives islandFile
    /// "LevelConfig/mountain/mountain_small_a" and terrainInfoFile
    /// "LevelConfig/terrain/terrain_small_a".
    /// </summary>
    public void UpdateData(WorldMapObject worldMapObject)
    {
        this.mapName =  worldMapObject.BaseLevelFile;
        this.islandFile = string.Format("LevelConfig/mountain/mountain_{0}", worldMapObject.BaseLevelFile);
        this.soldierFile = string.Format("LevelConfig/{0}", worldMapObject.SoldierFile);
        this.mapFileName = worldMapObject.BaseLevelFile;
        this.levelFile = string.Format("LevelConfig/{0}", worldMapObject.LevelFile);
        this.terrainInfoFile = string.Format("LevelConfig/terrain/terrain_{0}", worldMapObject.BaseLevelFile);
    }
}

/// <summary>
/// Fixed map ids. 4000 and 5001 are also accepted by WorldMapObject.IsIslandIdCorrect outside the
/// normal id range.
/// </summary>
public class WorldMapSpecialMapID
{
    public const int MAPID_WORLDMAP = 0;
    public const int MAPID_HOME = 1;
    public const int MAPID_DEFENDING = 4000;
    public const int MAPID_FRIENDBATTLE_ENEMYBASE = 5001;
    public const int MAPID_STARTUP = 5002;

    public static bool IsSpecialMapID(int mapId)
    {
        return mapId == MAPID_WORLDMAP ||
            mapId == MAPID_HOME ||
            mapId == MAPID_DEFENDING ||
            mapId == MAPID_FRIENDBATTLE_ENEMYBASE ||
            mapId == MAPID_STARTUP;
    }
}

public class WorldMapStore
{
    /// <summary>
    /// Scene ids returned by GetSceneId and GetTerrainSceneId; several terrain names map onto the
    /// same id.
    /// </summary>
    public const int SCENEID_STARTUP = 0;
    public const int SCENEID_HOME = 1;
    public const int SCENEID_WORLDMAP = 2;
    public const int SCENEID_ATTACK = 3;
    public const int SCENEID_MED_A = 5;
    public const int SCENEID_SMALL_A = 6;
    public const int SCENEID_SMALL_B = 7;
    public const int SCENEID_MAINLAND_A = 8;
    public const int SCENEID_MAINLAND_B = 9;
    public const int SCENEID_ENEMYBASE = 10;

    public const int SCENEID_PLAYERBASE = SCENEID_HOME;
    public const int SCENEID_HOME_MAINSCENE = 4;
    public const string SCENENAME_HOME = "PlayerBase";
    public const string SCENENAME_WORLDMAP = "WorldMap";
    public const string SCENENAME_ATTACK = "wanjia_01";
    public const string SCENENAME_SPLASH = "Splash";
    public const string SCENENAME_HOME_MAINSCENE = "PlayerBaseMainScene";
    public const string SCENENAME_STARTUP = "PlayerBaseMainScene";
    public const string TERRAINNAME_MED_A = "med_a";
    public const string TERRAINNAME_SMALL_A = "small_a";
    public const string TERRAINNAME_SMALL_B = "small_b";
    public const string TERRAINNAME_MAINLAND_A = "mainland_a";
    public const string TERRAINNAME_MAINLAND_B = "mainland_b";
    public const string TERRAINNAME_ENEMYBASE = "enemybase";
    public const string TERRAINNAME_DEFENCING = "DefencingIsland";
    public const string TERRAINNAME_DEFENCING2 = "DefencingIsland2";
    public const string TERRAINNAME_SPECIALDEFENCING = "SpecialDefencingIsland";
    public const string TERRAINNAME_SPECIALDEFENCING2 = "SpecialDefencingIsland2";
    public const string TERRAINNAME_PLAYERBASE = "playerbase";

    /// <summary>
    /// Runtime copies of map ids, assigned by ReadWorldMapStoreNetwork and 0 until then.
    /// </summary>
    public static int MAPID_HOME = 0;
    public static int MAPID_WORLDMAP = 0;
    public static int MAPID_FRIENDBATTLE_ENEMYBASE = 0;
    public static int MAPID_STARTUP = 0;

    public WorldMapSceneInfo[] MapList;

    public static WorldMapStore ReadWorldMapStore()
    {
        WorldMapStore map = ReadWorldMapStoreNetwork();
        return map;
    }

    private static WorldMapStore ReadWorldMapStoreNetwork()
    {
        WorldMapStore map = null;
        List<WorldMapObject> worldMapObjectDictionary = new List<WorldMapObject>();

        // The dictionary values are copied into a list, and the scene entries follow that
        // enumeration order.
        Dictionary<int, WorldMapObject> dict = LogicalWorld.Instance.TheWorldMap.AllWorldMapObjectDictionary;
        foreach (WorldMapObject obj in dict.Values)
        {
            worldMapObjectDictionary.Add(obj);
        }

        // The four extra slots are startup, world map, fallback home and friend battle base. When
        // a home island is found or islands are skipped, trailing slots stay null. For example, 10
        // islands with one home and none skipped give an array of 14 with 13 slots filled.
        int fixedMapCount = 4;
        int mapListLength = (worldMapObjectDictionary == null) ? fixedMapCount : worldMapObjectDictionary.Count + fixedMapCount;
        int mapIndex = 0;
        map = new WorldMapStore();
        map.MapList = new WorldMapSceneInfo[mapListLength];

        WorldMapSceneInfo info = new WorldMapSceneInfo();
        info.mapID = WorldMapSpecialMapID.MAPID_STARTUP;
        MAPID_STARTUP = info.mapID;
        info.sceneID = WorldMapStore.SCENEID_STARTUP;
        map.MapList[mapIndex] = info;
        mapIndex++;

        info = new WorldMapSceneInfo();
        info.mapID = WorldMapSpecialMapID.MAPID_WORLDMAP;
        MAPID_WORLDMAP = info.mapID;
        info.sceneID = WorldMapStore.SCENEID_WORLDMAP;
        map.MapList[mapIndex] = info;
        mapIndex++;
		
        bool mainMapFound = false;
        if (worldMapObjectDictionary != null)
        {
            for (int i = 0, len = worldMapObjectDictionary.Count; i < len; i++)
            {
                WorldMapObject iterObject = worldMapObjectDictionary[i];
                // Compares with the static field, which is 0 on the first run and 5001 on later
                // runs, so which islands are skipped depends on whether this method has run
                // before.
                if (iterObject.mapID == MAPID_FRIENDBATTLE_ENEMYBASE)
                {
                    continue;
                }

                info = new WorldMapSceneInfo();
                info.mapID = iterObject.mapID;
                info.sceneID = WorldMapStore.GetSceneId(iterObject);
                // The home island's map id becomes MAPID_HOME, and finding it suppresses the
                // fallback entry.
                if (iterObject.dataID == WorldMapObject.TYPE_HOME)
                {
                    MAPID_HOME = info.mapID;
                    mainMapFound = true;
                }

                info.UpdateData(iterObject);
                map.MapList[mapIndex] = info;                
                mapIndex++;
            }
        }

        // The warning is logged only when islands exist. With an empty dictionary the fallback
        // home is added silently, built from the playerbase terrain paths.
        if (!mainMapFound)
        {
            if (worldMapObjectDictionary != null && worldMapObjectDictionary.Count > 0)
            {
                WICore.GeneralWarning(string.Format("no home base found, auto create it"));
            }

            info = new WorldMapSceneInfo();
            info.mapID = WorldMapSpecialMapID.MAPID_HOME;
            MAPID_HOME = info.mapID;
            info.sceneID = WorldMapStore.SCENEID_HOME_MAINSCENE;
            info.mapName =  TERRAINNAME_PLAYERBASE;
            info.islandFile = string.Format("LevelConfig/mountain/mountain_{0}", info.mapName);
            info.mapFileName = info.mapName;
            info.soldierFile = info.islandFile;
            info.terrainInfoFile = string.Format("LevelConfig/terrain/terrain_{0}", info.mapName);
            map.MapList[mapIndex] = info;
            mapIndex++;
        }

        // Always added last, also from the playerbase terrain paths, and it publishes
        // MAPID_FRIENDBATTLE_ENEMYBASE.
        info = new WorldMapSceneInfo();
        info.mapID = WorldMapSpecialMapID.MAPID_FRIENDBATTLE_ENEMYBASE;
        MAPID_FRIENDBATTLE_ENEMYBASE = info.mapID;
        info.sceneID = WorldMapStore.SCENEID_ATTACK;
        info.mapName = TERRAINNAME_PLAYERBASE;
        info.islandFile = string.Format("LevelConfig/mountain/mountain_{0}", info.mapName);
        info.soldierFile = info.islandFile;
        info.mapFileName = info.mapName;
        info.terrainInfoFile = string.Format("LevelConfig/terrain/terrain_{0}", info.mapName);
        map.MapList[mapIndex] = info;
        mapIndex++;


        return map;
    }

    /// <summary>
    /// Uses the object only for the null check, then asks LogicalWorld to prepare the store again.
    /// </summary>
    public static void UpdateWorldMapStoreObject(WorldMapObject worldMapObject)
    {
        if (worldMapObject == null)
        {
            return;
        }

        LogicalWorld.Instance.prepareWorldMapStore();
        return;
    }

    /// <summary>
    /// Home islands load the home main scene; every other type uses the attack scene.
    /// </summary>
    public static int GetSceneId(WorldMapObject worldMapObject)
    {
        int sceneId = WorldMapStore.SCENEID_ATTACK;
        if (worldMapObject.IsHomeBase())
        {
            sceneId = WorldMapStore.SCENEID_HOME_MAINSCENE;
        }
        else
        {
            sceneId = WorldMapStore.SCENEID_ATTACK;
        }

        return sceneId;
    }

    /// <summary>
    /// Uses BaseLevelFile as the terrain name, and a null object gives -1.
    /// </summary>
    public static int GetTerrainSceneId(WorldMapObject worldMapObject)
    {
        int sceneId = -1;
        if (worldMapObject == null)
        {
            return sceneId;
        }

        string name = worldMapObject.BaseLevelFile;
        sceneId = WorldMapStore.GetTerrainSceneId(name);
        return sceneId;
    }

    /// <summary>
    /// Unknown or null names give -1. The defencing terrains reuse the small and mainland scenes;
    /// for example, "DefencingIsland2" maps to SCENEID_SMALL_B, which is 7.
    /// </summary>
    public static int GetTerrainSceneId(string terrainName)
    {
        int sceneId = -1;
        switch (terrainName)
        {
            case WorldMapStore.TERRAINNAME_MED_A:
                sceneId = WorldMapStore.SCENEID_MED_A;
                break;
            case WorldMapStore.TERRAINNAME_SMALL_A:
                sceneId = WorldMapStore.SCENEID_SMALL_A;
                break;
            case WorldMapStore.TERRAINNAME_SMALL_B:
                sceneId = WorldMapStore.SCENEID_SMALL_B;
                break;
            case WorldMapStore.TERRAINNAME_MAINLAND_A:
                sceneId = WorldMapStore.SCENEID_MAINLAND_A;
                break;
            case WorldMapStore.TERRAINNAME_MAINLAND_B:
                sceneId = WorldMapStore.SCENEID_MAINLAND_B;
                break;
            case WorldMapStore.TERRAINNAME_ENEMYBASE:
                sceneId = WorldMapStore.SCENEID_ENEMYBASE;
                break;
            case WorldMapStore.TERRAINNAME_DEFENCING:
                sceneId = WorldMapStore.SCENEID_SMALL_A;
                break;
            case WorldMapStore.TERRAINNAME_DEFENCING2:
                sceneId = WorldMapStore.SCENEID_SMALL_B;
                break;
            case WorldMapStore.TERRAINNAME_SPECIALDEFENCING:
                sceneId = WorldMapStore.SCENEID_MAINLAND_A;
                break;
            case WorldMapStore.TERRAINNAME_SPECIALDEFENCING2:
                sceneId = WorldMapStore.SCENEID_MAINLAND_B;
                break;
            case WorldMapStore.TERRAINNAME_PLAYERBASE:
                sceneId = WorldMapStore.SCENEID_HOME;
                break;
        }

        return sceneId;
    }
}
