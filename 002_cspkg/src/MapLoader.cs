/*
 * Turns the logical map loader's creation events into Unity scene objects, and keeps lists of the
 * static units it has placed. Awake subscribes every handler to LogicalMapLoader.Instance and
 * registers this component as GameClient's map loader, and OnDestroy removes the same handlers and
 * releases the FMOD sound. Units, soldiers, boats and villagers get their prefabs from AssetStore
 * by numeric ID and are spawned through UnitManager or NonSynchronizableActorManager. Walls take
 * two phases: each wall event links the new node to its grid neighbours in a pending list, and the
 * finish event picks each wall's shape and only then spawns it. In Defence games, Update also
 * fades the waypoint markers in a staggered cycle.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MapLoader : MonoBehaviour
{
    public GameObject map;

    public GameObject gunBoat;

    public GameObject enemyHQPrefab;
    public GameObject victoryRewardGoldPrefab;
    public GameObject victoryRewardStonePrefab;
    public GameObject victoryRewardWoodPrefab;
    public GameObject victoryRewardIronPrefab;
 
    public GameObject RareArtifact;
    public GameObject WIBaseBuilding;
    /// <summary>
    /// Groups of waypoint markers, one inner list per route; Update fades these and
    /// DestroyWayPointList destroys them.
    /// </summary>
    private List<List<GameObject>> wayPointsGameObjectList = new List<List<GameObject>>();
   
   
    /// <summary>
    /// Filled with five colours by InitWayPointColor, which runs only from Awake, so once
    /// DestroyWayPointList clears it the list stays empty.
    /// </summary>
    private List<Color> wayPointColorList;
    /// <summary>
    /// Running clock for the waypoint fade: Update adds Time.deltaTime to it each frame in Defence
    /// mode, starting from 1.5 seconds.
    /// </summary>
    private float firstWayPointDisappearTime = 1.5f;
    /// <summary>
    /// Length in seconds of one fade cycle; the clock is taken modulo this value, and the result
    /// divided by it gives the alpha.
    /// </summary>
    private float WayPointDisappearTime = 1.5f;
    /// <summary>
    /// Delay added per marker index, so marker i runs its cycle 0.1 * i seconds behind marker 0.
    /// </summary>
    private float wayPointAppearDelayTime = 0.1f;

    public List<GameObject> wayPointObjectList;

    /// <summary>
    /// Walls reported by EventLogicalWallCreated wait here as linked nodes until
    /// EventLogicalWallFinishCreated classifies and spawns them, then the list is cleared.
    /// </summary>
    private List<WallNode> pendingWallConstructionList = new List<WallNode>();

    public FMODAsset buildingExplodeSoundAsset;
    [HideInInspector]
    public FMOD.Studio.EventInstance buildingExplodeSoundEventInstance;

    /// <summary>
    /// Static flag, so its value outlives any one MapLoader instance.
    /// </summary>
    public static bool lastMapVictory = false;

    /// <summary>
    /// Path relative to Application.dataPath; SaveMap joins the two with "/".
    /// </summary>
    public string savedMapFileName = "Resources/Maps/SavedMap.json";

    [HideInInspector]
    public GameObject curCreatingBuilding;

    [HideInInspector]
    public List<GameObject> allBuildings;

    [HideInInspector]
    public List<GameObject> allTraps;

    [HideInInspector]
    public List<GameObject> allObstacles;

    [HideInInspector]
    public List<GameObject> allStaticUnits;

    [HideInInspector]
    public GameObject newlyCreatedBuilding = null;

    // map designer mode
    public bool isDesignerMode;

    public bool loadDataFromLocalFile;

    public Texture EditorGridTextureNormal;

    public Texture EditorGridTextureRed;

    public Texture EditorGridTextureGreen;

    /// <summary>
    /// Created once by EventLogicalInGameEditorCreated and destroyed in OnDestroy; while it is
    /// non-null, a second editor event builds nothing.
    /// </summary>
    private GameObject inGameEditorObject;

    private InGameEditor inGameEditor;

    public InGameEditor InGameEditor
    {
        get
        {
            return inGameEditor;
        }
    }

    public string defaultMapFileName;

    public FMODAsset moveBuildingSoundAsset;

    /// <summary>
    /// Subscribes before any Start runs, so the handlers are in place for map load events, and
    /// makes this loader reachable as GameClient.Instance.ClientMapLoader.
    /// </summary>
    void Awake()
    {
        LogicalMapLoader.Instance.EventLogicalSoldierCreated += new LogicalMapLoader.LogicalSoldierCreatedHandler(EventLogicalSoldierCreated);
        LogicalMapLoader.Instance.EventLogicalUnitsCreated += new LogicalMapLoader.LogicalUnitsCreatedHandler(EventLogicalUnitsCreated);
        LogicalMapLoader.Instance.EventLogicalWallCreated += new LogicalMapLoader.LogicalWallCreatedHandler(EventLogicalWallCreated);
        LogicalMapLoader.Instance.EventLogicalWallFinishCreated += new LogicalMapLoader.LogicalWallFinishCreatedHandler(EventLogicalWallFinishCreated);

        LogicalMapLoader.Instance.EventGetDefaultMapFileName += new LogicalMapLoader.GetDefaultMapFileNameHandler(EventGetDefaultMapFileName);

        LogicalMapLoader.Instance.EventLogicalInGameEditorCreated += new LogicalMapLoader.LogicalInGameEditorCreated(EventLogicalInGameEditorCreated);

        // This callback lets the logical loader ask the isDesignerMode inspector flag, not receive
        // it.
        LogicalMapLoader.Instance.EventIsDesingerMode += new LogicalMapLoader.IsDesingerMode(DetermineIsInDesignerMode);
        
        LogicalMapLoader.Instance.EventLogicalGunBoatCreated += new LogicalMapLoader.LogicalGunBoatCreatedHandler(EventLogicalGunBoatCreated);
        LogicalMapLoader.Instance.EventLogicalTransporterCreated += new LogicalMapLoader.LogicalTransporterCreatedHandler(EventLogicalTransporterCreated);
        LogicalMapLoader.Instance.EventBuilderVillagerCreated += new LogicalMapLoader.BuilderVillagerCreatedHandler(EventBuilderVillagerCreated);
        LogicalMapLoader.Instance.EventReapVillagerCreated += new LogicalMapLoader.ReapVillagerCreatedHandler(EventReapVillagerCreated);
        LogicalMapLoader.Instance.EventTransporterVillagerCreated += new LogicalMapLoader.TransporterVillagerCreatedHandler(EventTransporterVillagerCreated);
        LogicalMapLoader.Instance.EventFinishLoadMap += new LogicalMapLoader.FinishLoadMapHandler(EventFinishLoadMap);

		LogicalMapLoader.Instance.EventLogicalArtilleryLauncherCreated += new LogicalMapLoader.LogicalArtilleryLauncherHandler(EventLogicalArtilleryLauncherCreated);

        GameClient.Instance.ClientMapLoader = this;

        InitWayPointColor();
    }

    /// <summary>
    /// Each handler is removed with a new delegate built from the same method and this instance; C#
    /// delegate equality matches these, so the original subscriptions really are removed.
    /// </summary>
    void OnDestroy()
    {
        LogicalMapLoader.Instance.EventLogicalSoldierCreated -= new LogicalMapLoader.LogicalSoldierCreatedHandler(EventLogicalSoldierCreated);
        LogicalMapLoader.Instance.EventLogicalUnitsCreated -= new LogicalMapLoader.LogicalUnitsCreatedHandler(EventLogicalUnitsCreated);
        LogicalMapLoader.Instance.EventLogicalWallCreated -= new LogicalMapLoader.LogicalWallCreatedHandler(EventLogicalWallCreated);
        LogicalMapLoader.Instance.EventLogicalWallFinishCreated -= new LogicalMapLoader.LogicalWallFinishCreatedHandler(EventLogicalWallFinishCreated);

        LogicalMapLoader.Instance.EventGetDefaultMapFileName -= new LogicalMapLoader.GetDefaultMapFileNameHandler(EventGetDefaultMapFileName);

        LogicalMapLoader.Instance.EventLogicalInGameEditorCreated -= new LogicalMapLoader.LogicalInGameEditorCreated(EventLogicalInGameEditorCreated);

        LogicalMapLoader.Instance.EventIsDesingerMode -= new LogicalMapLoader.IsDesingerMode(DetermineIsInDesignerMode);
        
        LogicalMapLoader.Instance.EventLogicalGunBoatCreated -= new LogicalMapLoader.LogicalGunBoatCreatedHandler(EventLogicalGunBoatCreated);
        LogicalMapLoader.Instance.EventLogicalTransporterCreated -= new LogicalMapLoader.LogicalTransporterCreatedHandler(EventLogicalTransporterCreated);
        LogicalMapLoader.Instance.EventBuilderVillagerCreated -= new LogicalMapLoader.BuilderVillagerCreatedHandler(EventBuilderVillagerCreated);
        LogicalMapLoader.Instance.EventReapVillagerCreated -= new LogicalMapLoader.ReapVillagerCreatedHandler(EventReapVillagerCreated);
        LogicalMapLoader.Instance.EventTransporterVillagerCreated -= new LogicalMapLoader.TransporterVillagerCreatedHandler(EventTransporterVillagerCreated);
        LogicalMapLoader.Instance.EventFinishLoadMap -= new LogicalMapLoader.FinishLoadMapHandler(EventFinishLoadMap);

		LogicalMapLoader.Instance.EventLogicalArtilleryLauncherCreated -= new LogicalMapLoader.LogicalArtilleryLauncherHandler(EventLogicalArtilleryLauncherCreated);

        // The editor GameObject is owned here, so it is destroyed with the loader rather than left
        // in the scene.
        if (inGameEditorObject != null)
        {
            Destroy(inGameEditorObject);
            inGameEditorObject = null;
        }

        ReleaseEventInstances();
	}

    /// <summary>
    /// The explode sound instance is taken in Start and released in OnDestroy, so the FMOD instance
    /// lives as long as this component.
    /// </summary>
    void Start()
    {
        GetEventInstances();
    }

    void GetEventInstances()
    {
        buildingExplodeSoundEventInstance = GetEventInstance(buildingExplodeSoundAsset);
    }

    void ReleaseEventInstances()
    {
        ReleaseEventInstance(buildingExplodeSoundEventInstance);
    }

    /// <summary>
    /// Returns null when no asset is assigned in the inspector, and callers get a null instance
    /// instead of an exception.
    /// </summary>
    FMOD.Studio.EventInstance GetEventInstance(FMODAsset asset)
    {
        if (asset != null)
        {
            return FMOD_StudioSystem.instance.GetEvent(asset.id);
        }
        
        return null;
    }

    /// <summary>
    /// Stops the instance at once before releasing it; the check on FMOD_StudioSystem.IsValid
    /// covers the studio system being gone already during shutdown.
    /// </summary>
    void ReleaseEventInstance(FMOD.Studio.EventInstance eventInstance)
    {
        if (eventInstance != null && FMOD_StudioSystem.IsValid())
        {
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE));
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.release());
            eventInstance = null;
        }
    }

    bool DetermineIsInDesignerMode()
    {
        return isDesignerMode;
    }

    protected string EventGetDefaultMapFileName()
    {
        return defaultMapFileName;
    }

    /// <summary>
    /// Example: with dataPath "/Game/Assets" the map is written to
    /// "/Game/Assets/Resources/Maps/SavedMap.json".
    /// </summary>
    public void SaveMap()
    {
        string fileName = Application.dataPath + "/" + savedMapFileName;
        LogicalMapLoader.Instance.SaveMap(fileName);
    }

    /// <summary>
    /// The int is read as an EUnitTypeID; Housing gives the gold reward, WoodcuttersHut wood,
    /// StoneQuarry stone and MetalMine iron, and any other type gives null.
    /// </summary>
    public GameObject GetUnitRewardPrefab(int data)
    {
        switch ((EUnitTypeID) data)
        {
            case EUnitTypeID.Housing:
                return victoryRewardGoldPrefab;
            case EUnitTypeID.WoodcuttersHut:
                return victoryRewardWoodPrefab;
            case EUnitTypeID.StoneQuarry:
                return victoryRewardStonePrefab;
            case EUnitTypeID.MetalMine:
                return victoryRewardIronPrefab;
            default:
                return null;
        }
    }

    /// <summary>
    /// In Operate mode the main base comes from AssetStore ID 1000000, the same asset GetUnitPrefab
    /// uses for HQ; in every other mode the enemyHQPrefab field is used.
    /// </summary>
    protected GameObject GetMainBasePrefab()
    {
        if (LogicalWorld.Instance.PendingPreferredGameMode == EGameMode.Operate)
        {
            return AssetStore.Instance.FindAsset(1000000);
        }
        else
        {
            return enemyHQPrefab;
        }
    }

    /// <summary>
    /// Maps a unit type ID to its prefab. Only some cases pass level on to AssetStore.FindAsset, so
    /// those types can have a prefab for each level, and the rest ignore level. RareArtifact is the
    /// one case served by an inspector field, and unknown types return null.
    /// </summary>
    public GameObject GetUnitPrefab(int typeID, int level = 0)
    {
        switch ((EUnitTypeID)typeID)
        {
            case EUnitTypeID.HQ:
				return AssetStore.Instance.FindAsset(1000000);
			case EUnitTypeID.CommandCenter:
				return AssetStore.Instance.FindAsset(1000025); 
			case EUnitTypeID.TutorialHQ:
                return AssetStore.Instance.FindAsset(1000000);
			case EUnitTypeID.Housing:
				return AssetStore.Instance.FindAsset(1000001);
			case EUnitTypeID.WoodcuttersHut:
				return AssetStore.Instance.FindAsset(1000002);
			case EUnitTypeID.GuardTower:
				return AssetStore.Instance.FindAsset(1000020);
			case EUnitTypeID.TutorialGuardTower:
				return AssetStore.Instance.FindAsset(1000020);
			case EUnitTypeID.Mortar:
				return AssetStore.Instance.FindAsset(1000021, level);
			case EUnitTypeID.MachineGunNest:
				return AssetStore.Instance.FindAsset(1000022, level  );
			case EUnitTypeID.MissileLauncher:
				return AssetStore.Instance.FindAsset(1000023, level);
			case EUnitTypeID.FlameThrower:
				return AssetStore.Instance.FindAsset(1000024, level);
			case EUnitTypeID.Cannon:
				return AssetStore.Instance.FindAsset(1000026, level);
			case EUnitTypeID.BigBertha:
				return AssetStore.Instance.FindAsset(1000028, level);
			case EUnitTypeID.ShockLauncher:
				return AssetStore.Instance.FindAsset(1000050);
			case EUnitTypeID.StoneQuarry:
				return AssetStore.Instance.FindAsset(1000003);
			case EUnitTypeID.MetalMine:
				return AssetStore.Instance.FindAsset(1000004, level);
			case EUnitTypeID.GoldStorage:
				return AssetStore.Instance.FindAsset(1000005);
			case EUnitTypeID.WoodStorage:
				return AssetStore.Instance.FindAsset(1000006);
			case EUnitTypeID.StoneStorage:
				return AssetStore.Instance.FindAsset(1000007);
			case EUnitTypeID.MetalStorage:
				return AssetStore.Instance.FindAsset(1000008);
			case EUnitTypeID.Vault:
				return AssetStore.Instance.FindAsset(1000009);
			case EUnitTypeID.MapRoom:
				return AssetStore.Instance.FindAsset(1000010, level);
			case EUnitTypeID.RareArtifact:
				return RareArtifact;
			case EUnitTypeID.Boat:
				return AssetStore.Instance.FindAsset(1000017);
			case EUnitTypeID.Laboratory:
				return AssetStore.Instance.FindAsset(1000018);
			case EUnitTypeID.AIBunker:
				return AssetStore.Instance.FindAsset(1000031);
			case EUnitTypeID.Crates1:
				return AssetStore.Instance.FindAsset(1000032);
			case EUnitTypeID.Crates2:
				return AssetStore.Instance.FindAsset(1000033);
			case EUnitTypeID.Crates3:
				return AssetStore.Instance.FindAsset(1000034);
			case EUnitTypeID.Crates4:
				return AssetStore.Instance.FindAsset(1000035);
			case EUnitTypeID.Crates5:
				return AssetStore.Instance.FindAsset(1000036);
			case EUnitTypeID.ArtifactWorkshop:
				return AssetStore.Instance.FindAsset(1000011);
			case EUnitTypeID.HeroBoat:
				return AssetStore.Instance.FindAsset(100000062);
			case EUnitTypeID.OfficialBoat:
				return AssetStore.Instance.FindAsset(100000063);
			case EUnitTypeID.Trees1:
				return AssetStore.Instance.FindAsset(8000000);
			case EUnitTypeID.Trees2:
				return AssetStore.Instance.FindAsset(8000001);
			case EUnitTypeID.Trees3:
				return AssetStore.Instance.FindAsset(8000002);
			case EUnitTypeID.Trees3b:
				return AssetStore.Instance.FindAsset(8000003);
			case EUnitTypeID.Stones1:
				return AssetStore.Instance.FindAsset(8000004);
			case EUnitTypeID.Stones2:
				return AssetStore.Instance.FindAsset(8000004);
			case EUnitTypeID.Trees1b:
				return AssetStore.Instance.FindAsset(8000006);
			case EUnitTypeID.Trees1c:
				return AssetStore.Instance.FindAsset(8000007);
			case EUnitTypeID.Trees2b:
				return AssetStore.Instance.FindAsset(8000008);
			case EUnitTypeID.Mine:
				return AssetStore.Instance.FindAsset(12000000);
			case EUnitTypeID.TankMine:
				return AssetStore.Instance.FindAsset(12000001);
            case EUnitTypeID.Gunboat:
                return AssetStore.Instance.FindAsset(1000015);
            case EUnitTypeID.ArtilleryLauncher:
                return AssetStore.Instance.FindAsset(1000056);
            default:
                return null;
        }
    }

    /// <summary>
    /// Soldiers find their prefab by using their UnitTypeID directly as the AssetStore ID, and
    /// spawn at Vector3.zero. The handler reports false with a warning when no asset matches.
    /// </summary>
    public bool EventLogicalSoldierCreated(LogicalMapLoader sender, LogicalSoldier s, byte teamNum)
    {
        GameObject prefab = null;

        prefab = AssetStore.Instance.FindAsset((int)s.UnitTypeID);

        if (prefab == null) {
            WICore.GeneralWarning("In MapLoader.LogicalSoldierCreated(), unknown LogicalSoldier s of type " + s.GetType().ToString() + " found!");
            return false;
        }

        UnitManager.InstantiateUnit(prefab, s, Vector3.zero, CameraController.cameraRot, teamNum);

        return true;
    }

    /// <summary>
    /// Spawns the view for one static unit at its logical centre and files it by the type byte: 0
    /// building, 1 trap, 2 obstacle. Any other value is kept only in allStaticUnits. Gun boats also
    /// become the base GUI's Apache reference, and transporters outside Operate mode switch to the
    /// enemy material.
    /// </summary>
    void EventLogicalUnitsCreated(LogicalMapLoader sender, LogicalUnit logicalUnit, byte teamNum, byte type, bool isUpgrade = false)
    {
        // The prefab comes from logicalUnit.data and lvl, so the null check on logicalUnit below
        // comes after logicalUnit has already been read here.
        GameObject prefab = GetUnitPrefab(logicalUnit.data, logicalUnit.lvl);


        if (prefab == null)
        {
            if (logicalUnit != null)
            {
                WICore.InternalError("In MapLoader.EventLogicalUnitsCreated() prefab is null for " + logicalUnit.data);
            }
            return;
        }

        Vector3 position = new Vector3();
        // GetUnityCenterPosition fills only x and z, so y stays 0.
        logicalUnit.GetUnityCenterPosition(out position.x, out position.z);

        // if prefab is boat
        GameObject unit = null;
        if (logicalUnit is LogicalGunBoat) {
            unit = UnitManager.InstantiateUnit(prefab, logicalUnit, position, CameraController.cameraRot, teamNum);
            if (GameClient.Instance.playerBaseGUIScene != null) {
                GameClient.Instance.playerBaseGUIScene.Apache = unit;
            }
        }
        else if (logicalUnit is LogicalTransporter)
        {
            unit = UnitManager.InstantiateUnit(prefab, logicalUnit, position, CameraController.cameraRot, teamNum);
            if (LogicalWorld.Instance.PendingPreferredGameMode != EGameMode.Operate) {
                ChangeMaterial changeMat = unit.GetComponent<ChangeMaterial>();
                if (changeMat != null) {
                    changeMat.ChangeToEnemyMateria();
                }
            }
        }
        else {
            // pass team to unit to handle
            unit = UnitManager.InstantiateUnit(prefab, logicalUnit, position, CameraController.cameraRot, teamNum);
        }

        newlyCreatedBuilding = unit;

        allStaticUnits.Add(unit);

        switch (type)
        {
            case 0:
                allBuildings.Add(unit);
                break;
            case 1:
                allTraps.Add(unit);
                break;
            case 2:
                allObstacles.Add(unit);
                break;
        }

        // A unit in preview state is selected straight away, and the in-game editor gets a click
        // at the unit's centre, so the placement is handled as if the user had clicked it.
        if (logicalUnit.IsPreviewState)
        {
            UnitManager.Instance.SelectUnit(UnitManager.FindUnit(logicalUnit), true);

            GameObject inGameEditorObj = GameClient.Instance.ClientMapLoader.GetInGameEditorObject();

            if (inGameEditorObj != null)
            {
                InGameEditor editor = inGameEditorObj.GetComponent<InGameEditor>();

                if (editor != null && editor.logicalEditor != null)
                {
                    // centerX is built from y and height, and centerZ from x and width. Example:
                    // x=10, y=4, width=2, height=3 gives centerX=5.5 and centerZ=11.
                    float centerX = logicalUnit.y + logicalUnit.height * 0.5f;
                    float centerZ = logicalUnit.x + logicalUnit.width * 0.5f;

                    editor.logicalEditor.ProcessClick(centerX, centerZ);
                }
            }
        }

        // After an upgrade, the unit's view is looked up again and selected.
        if ( isUpgrade && UnitManager.FindUnit(logicalUnit) != null)
        {
            Unit tempUnit = UnitManager.FindUnit(logicalUnit);
            UnitManager.Instance.SelectUnit(tempUnit, true);
        }
    }

    /// <summary>
    /// Links the new wall to each pending wall one cell away in x or y. A wall whose x is one
    /// larger becomes the newbie's right neighbour, and one whose y is one larger becomes its down
    /// neighbour. Diagonal walls and walls on the same cell are not linked. Each call scans the
    /// whole pending list.
    /// </summary>
    void EventLogicalWallCreated(LogicalMapLoader sender, LogicalUnit logicalUnit)
    {
        if (logicalUnit != null && pendingWallConstructionList != null) {
            WallNode newbie = new WallNode(logicalUnit);
            foreach (WallNode wall in pendingWallConstructionList) {
                // Example: a pending wall at (5,3) and a newbie at (4,3) give xDiff=1, so the
                // pending wall's left is the newbie and the newbie's right is the pending wall.
                int xDiff = wall.unit.x - newbie.unit.x;
                int yDiff = wall.unit.y - newbie.unit.y;
                if (xDiff == 1 && yDiff == 0) {
                    wall.left = newbie;
                    newbie.right = wall;
                }
                else if (xDiff == -1 && yDiff == 0) {
                    wall.right = newbie;
                    newbie.left = wall;
                }
                else if (yDiff == 1 && xDiff == 0) {
                    wall.up = newbie;
                    newbie.down = wall;
                }
                else if (yDiff == -1 && xDiff == 0) {
                    wall.down = newbie;
                    newbie.up = wall;
                }
            }

            pendingWallConstructionList.Add(newbie);
        }
    }

    /// <summary>
    /// Needs every EventLogicalWallCreated call for the map to have run first, because a wall's
    /// shape depends on all of its neighbours. Classifies every node, then spawns one prefab per
    /// classified wall with team 0, and empties the list for the next batch.
    /// </summary>
    void EventLogicalWallFinishCreated(LogicalMapLoader sender) {
        // all walls are detected, now can determine wall type
        
        if (pendingWallConstructionList == null  || pendingWallConstructionList.Count == 0) {
            return;
        }

        foreach (WallNode wall in pendingWallConstructionList) {
            // Single covers walls with no up or left neighbour that have only down, only right, or
            // both down and right.
            if (((wall.down != null && wall.up == null && wall.left == null && wall.right == null)
                 || (wall.right != null && wall.left == null && wall.up == null && wall.down == null)
                 || (wall.down != null && wall.right != null && wall.up == null && wall.left == null))) {
                wall.type = EWallType.WT_Single;
            }
            else if (wall.left != null && wall.up == null) {
                wall.type = EWallType.WT_Double_Left;
            }
            else if (wall.up != null && wall.left == null) {
                wall.type = EWallType.WT_Double_Right;
            }
            else if (wall.up != null && wall.left != null) {
                wall.type = EWallType.WT_Triple;
            }
            else {
                print("[devlog] unclassified wall type detected, fix it!");
            }
        }
        

        foreach (WallNode wall in pendingWallConstructionList) {
            // A wall with a null unit, or one whose type has no prefab, is skipped, not spawned.
            GameObject prefab = wall.unit != null ? GetWallPrefabByType(wall.type) : null;

            if (prefab == null)
            {
                continue;
            }

            Vector3 position = new Vector3();
            wall.unit.GetUnityCenterPosition(out position.x, out position.z);

            UnitManager.InstantiateUnit(prefab, wall.unit, position, CameraController.cameraRot, 0);
        }

        pendingWallConstructionList.Clear();
    }

    /// <summary>
    /// One wall in the pending grid graph. up and down are the walls at y-1 and y+1, and left and
    /// right the walls at x-1 and x+1, as set by EventLogicalWallCreated.
    /// </summary>
    public class WallNode {
        public LogicalUnit unit;
        public EWallType type;
        public WallNode up;
        public WallNode down;
        public WallNode left;
        public WallNode right;

        public WallNode(LogicalUnit wall) {
            this.unit = wall;
        }
    }

    /// <summary>
    /// WT_None is the default value, so a node that no rule classifies stays at WT_None.
    /// </summary>
    public enum EWallType {
        WT_None,
        WT_Single,
        WT_Double_Left,
        WT_Double_Right,
        WT_Triple,
    }

    /// <summary>
    /// Spawns a villager from asset 100000060 at the given position in ReadyToReap status. It sets
    /// the house as both its move target and the Building to reap, then starts its status. The
    /// prefab is looked up again for the spawn after the null check.
    /// </summary>
    public bool EventReapVillagerCreated(LogicalMapLoader sender, LogicalBuilding house, HundredfoldIntPosition position)
    {
        if (AssetStore.Instance.FindAsset(100000060) == null)
        {
            WICore.InternalError("In MapLoader.EventReapVillagerCreated(), cannot instantiate prefab because it is null!");
            return false;
        }

        GameObject obj = NonSynchronizableActorManager.InstantiateVillager(
                    AssetStore.Instance.FindAsset(100000060),
                    position, CameraController.cameraRot,
                    EVillagerActionStatus.ReadyToReap,
                    typeof(ReaperVillager));

        if (obj != null)
        {
            ReaperVillager villager = obj.GetComponent<ReaperVillager>();
            // The villager's component is used without a null check, so the prefab must carry
            // ReaperVillager.
            villager.moveTarget = house;
            villager.reapBuilding = UnitManager.GetBuildingFromLogicalBuilding(house) as Building;
            villager.InitStatus(EVillagerActionStatus.ReadyToReap);
        }

        return true;
    }

    /// <summary>
    /// Builder villagers use the same asset as the other villagers, start Idle, and right away
    /// check whether a building needs them to move to it.
    /// </summary>
    public bool EventBuilderVillagerCreated(LogicalMapLoader sender, HundredfoldIntPosition position)
    {
        GameObject prefab = AssetStore.Instance.FindAsset(100000060);

        if (prefab == null)
        {
            WICore.InternalError("In MapLoader.EventBuilderVillagerCreated(), cannot instantiate prefab because it is null!");
            return false;
        }

        GameObject character = NonSynchronizableActorManager.InstantiateVillager(prefab,
                                           position, CameraController.cameraRot,
                                           EVillagerActionStatus.Idle,
                                           typeof(BuildVillager));

        if (character != null) {
            BuildVillager builderVillager = character.GetComponent<BuildVillager>();
            builderVillager.CheckIfMoveToBuildingTarget();
        }

        return true;
    }

    /// <summary>
    /// Spawns a transport villager at the source building only if a route to the target building is
    /// found at once. The villager walks that route carrying resourceType. If no route is found,
    /// nothing is spawned and false is returned.
    /// </summary>
    public bool EventTransporterVillagerCreated(LogicalMapLoader sender, LogicalBuilding source, LogicalBuilding target, EResourceType resourceType)
    {
        GameObject prefab = AssetStore.Instance.FindAsset(100000060);

        if (prefab == null)
        {
            WICore.InternalError("In MapLoader.EventTransporterVillagerCreated(), cannot instantiate prefab because it is null!");
            return false;
        }

        HundredfoldIntPosition source_Pos = source.GetHundredfoldCenterPosition();
        // S is raised by 50 per unit of blocking height on both ends. Example: a building with
        // blocking height 4 has its point moved by 200 in hundredfold units.
        source_Pos.S += source.GetBlockingHeight() * 50;
        HundredfoldIntPosition target_Pos = target.GetHundredfoldCenterPosition();
        target_Pos.S += target.GetBlockingHeight() * 50;

        // The route lands in the static LogicalGame.TempImmediatePathFindingResult, which is used
        // by StartMovementByRoute straight away before any other path query can overwrite it.
        if (LogicalWorld.Instance.Game.FindPathImmediately(source_Pos, target_Pos,
            ref LogicalGame.TempImmediatePathFindingResult, false))
        {
            GameObject obj = NonSynchronizableActorManager.InstantiateVillager(
                        prefab,
                        source_Pos, CameraController.cameraRot,
                        EVillagerActionStatus.Transport,
                        typeof(Villager));

            Villager villager = obj.GetComponent<Villager>();
            villager.transportedResourceType = resourceType;
            villager.StartMovementByRoute(LogicalGame.TempImmediatePathFindingResult, false);
        }
        else
        {
            WICore.InternalError(String.Format("In MapLoader.EventTransporterVillagerCreated(), cannot find path from {0} to {1}!", source_Pos, target_Pos));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs the waypoint fade only while the current game is Defence. The clock keeps running from
    /// where it stopped, because it is never reset here.
    /// </summary>
    void Update()
    { 
        if( LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence )
        {
            firstWayPointDisappearTime += Time.deltaTime;

            foreach (List<GameObject> wayPointList in wayPointsGameObjectList) {
                for (int i = 0; i < wayPointList.Count; i++) {

                    // C# % keeps the sign of the dividend, so a marker whose delay has not passed
                    // gives a negative or zero value and is skipped. Example: at clock 2.0, marker
                    // 0 gets 0.5 (alpha 0.33) and marker 3 gets 1.7 % 1.5 = 0.2 (alpha 0.13).
                    float tempTime = (firstWayPointDisappearTime - wayPointAppearDelayTime*i) % WayPointDisappearTime;
                    if (tempTime > 0) {
                        // Markers are switched on here but never switched off in Update, so once a
                        // marker has appeared it stays active and only its alpha cycles.
                        wayPointList[i].gameObject.SetActive(true);

                        SpriteRenderer renderer = wayPointList[i].GetComponentInChildren<SpriteRenderer>();
                        Color temp = renderer.color;
                        // Alpha climbs from near 0 to near 1 over each 1.5 second cycle, then
                        // drops back to 0, which gives the repeating fade.
                        renderer.color =  new Color(temp.r, temp.g, temp.b, tempTime/WayPointDisappearTime);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys every marker and empties both lists. The colour list is emptied too, and only Awake
    /// fills it again.
    /// </summary>
    public void DestroyWayPointList() {
        foreach (List<GameObject> wayPointList in wayPointsGameObjectList)
        {
            foreach (GameObject wayPoint in wayPointList) {
                Destroy(wayPoint);
            }
        }
        
        wayPointColorList.Clear();
        wayPointsGameObjectList.Clear();
    }


    /// <summary>
    /// Maps each wall shape to its AssetStore prefab. WT_None and unknown values give null, and
    /// callers read null as "spawn nothing".
    /// </summary>
    GameObject GetWallPrefabByType(EWallType type) {
        switch (type) {
            case EWallType.WT_Single:
                return AssetStore.Instance.FindAsset(1000052);
            case EWallType.WT_Double_Left:
                return AssetStore.Instance.FindAsset(1000053);
            case EWallType.WT_Double_Right:
                return AssetStore.Instance.FindAsset(1000054);
            case EWallType.WT_Triple:
                return AssetStore.Instance.FindAsset(1000055);
            case EWallType.WT_None:
                return null;
            default:
                return null;
        }
    }

    /// <summary>
    /// Destroys the editor's whole GameObject, while DeleteInGameEditor removes only the component
    /// and clears the field.
    /// </summary>
    public void ReomveInGameEditor() {
        if (inGameEditor != null) {
            Destroy(inGameEditor.gameObject);
        }
    }

    /// <summary>
    /// Builds the editor object only the first time. It gives the object a mesh filter and
    /// renderer, links the InGameEditor to this loader and to the logical editor, and passes on the
    /// three grid textures from the inspector.
    /// </summary>
    void EventLogicalInGameEditorCreated(LogicalInGameEditor editor)
    {
        if (inGameEditorObject == null)
        {
            inGameEditorObject = new GameObject("InGameEditor");
            inGameEditorObject.AddComponent<MeshFilter>();
            inGameEditorObject.AddComponent<MeshRenderer>();

            inGameEditor = inGameEditorObject.AddComponent<InGameEditor>();
            inGameEditor.loader = this;
            inGameEditor.logicalEditor = editor;

            inGameEditor.GridTextureNormal = EditorGridTextureNormal;
            inGameEditor.GridTextureGreen = EditorGridTextureGreen;
            inGameEditor.GridTextureRed = EditorGridTextureRed;
        }
    }

    public GameObject GetInGameEditorObject()
    {
        return inGameEditorObject;
    }

    /// <summary>
    /// Spawns the gun boat at its logical location with team 0, sorted on the in-game HUD layer,
    /// and faces it toward the attack angle. In scout games its drawable is hidden. Returns false
    /// if asset 1000015 is missing or the boat is null.
    /// </summary>
    bool EventLogicalGunBoatCreated(LogicalMapLoader sender, LogicalGunBoat logicalGunBoat)
    {
        if (AssetStore.Instance.FindAsset(1000015) == null)
        {
            return false;
        }

        if (logicalGunBoat != null)
        {
            HundredfoldIntPosition location = logicalGunBoat.Location;

            Vector3 gunBoatPosition = WICore.HundredfoldIntCoordToUnityCoord(location);

            GameObject gunBoat = UnitManager.InstantiateUnit(AssetStore.Instance.FindAsset(1000015),
                                                logicalGunBoat, gunBoatPosition, CameraController.cameraRot, 0);

            GameObjectUtil.SetSortingOrder(gunBoat, Layers.inGameHud, 1, true);

            // Subtracting 45 makes an attack angle of 45 the centre case. Example: an angle of 90
            // gives 45, which is positive, so the sprite is mirrored and plays Ready_Left facing
            // the other way; an angle of 30 gives -15 and plays Ready_Left unmirrored.
            int angle = LogicalWorld.Instance.Game.GetAttackAngle() - 45;

            if (angle == 0)
            {
                logicalGunBoat.DisplayAnimation("Ready_Center");
            }
            else
            {
                if (angle > 0) {
                    Vector3 originalScale = gunBoat.transform.localScale;
                    originalScale.x *= -1;
                    gunBoat.transform.localScale = originalScale;
                }
                logicalGunBoat.DisplayAnimation("Ready_Left");

            }

            if (LogicalWorld.Instance.Game.IsScout())
            {
                logicalGunBoat.SetDrawableActive(false);
            }
            else
            {
                logicalGunBoat.SetDrawableActive(true);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Picks a construction site prefab by footprint size: 5 or more uses 100000054, exactly 4 uses
    /// 100000053, and 3 or less (zero and negative included) uses 100000052.
    /// </summary>
    public GameObject GetBuildingConstructionPrefab(int size)
    {
        GameObject prefab = null;
        if (size > 4)
        {
            prefab = AssetStore.Instance.FindAsset(100000054);
        }
        else if (size > 3)
        {
            prefab = AssetStore.Instance.FindAsset(100000053);
        }
        else
        {
            prefab = AssetStore.Instance.FindAsset(100000052);
        }

        return prefab;
    }

    /// <summary>
    /// Both transporter prefabs must exist, or nothing is spawned. A hero transporter, or any
    /// transporter outside Operate mode, uses asset 100000051, and only a plain transporter in
    /// Operate mode uses 1000017. It spawns with Quaternion.identity, not the camera rotation.
    /// </summary>
    bool EventLogicalTransporterCreated(LogicalMapLoader sender, LogicalTransporter transporter, byte teamNum)
    {
        if (AssetStore.Instance.FindAsset(1000017) == null || AssetStore.Instance.FindAsset(100000051) == null)
        {
            return false;
        }

        GameObject transporterPrefab = AssetStore.Instance.FindAsset(1000017);
        if ((transporter is LogicalHeroTransporter) || LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Operate) {
            transporterPrefab = AssetStore.Instance.FindAsset(100000051);
        }

        if (transporter != null)
        {
            HundredfoldIntPosition transportLocation = transporter.Location;

            Vector3 temp = WICore.HundredfoldIntCoordToUnityCoord(transportLocation);

                UnitManager.InstantiateUnit(
                    transporterPrefab, transporter, 
                    temp, Quaternion.identity, 
                    teamNum);
        }

        return false;
    }

    /// <summary>
    /// Finds the building view whose logical unit is this exact instance and removes it from
    /// allStaticUnits and allBuildings. allTraps and allObstacles are left as they are. If several
    /// match, the last one in the list is removed.
    /// </summary>
    public void RemoveCurrentBuildingReference(LogicalUnit logicalUnit)
    {
        if (logicalUnit != null)
        {
            GameObject matchGameObject = null;
            foreach (GameObject obj in allStaticUnits)
            {
                if (obj != null)
                {
                    Building comUnit = obj.GetComponent<Building>();
                    // The match uses reference equality on the logical unit, and objects without a
                    // Building component are never matched.
                    if (comUnit != null && comUnit.logicalUnit != null &&
                        comUnit.logicalUnit == logicalUnit)
                    {
                        matchGameObject = obj;
                    }
                }
            }
            if (matchGameObject != null)
            {
                allStaticUnits.Remove(matchGameObject);
                allBuildings.Remove(matchGameObject);
                matchGameObject = null;
            }

        }
    }

    /// <summary>
    /// True only when the building now being created is already among the spawned static units.
    /// </summary>
    public bool IsObjectReferencesInEditorMode()
    {
        if (allStaticUnits.Contains(curCreatingBuilding))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Colours are stored in a fixed order: red, blue, green, yellow, black.
    /// </summary>
    void InitWayPointColor() {
        wayPointColorList = new List<Color>();

        //Red, Blue, Green, Yellow, Black
        
        wayPointColorList.Add(Color.red);
        wayPointColorList.Add(Color.blue);
        wayPointColorList.Add(Color.green);
        wayPointColorList.Add(Color.yellow);
        wayPointColorList.Add(Color.black);
    }

    /// <summary>
    /// Runs only on the home map. For each building still being built or upgraded, it schedules a
    /// notification with the seconds left until the end time, measured against server time. An
    /// upgrade passes lvl + 1 as the level being reached.
    /// </summary>
    protected void EventFinishLoadMap()
    {
        if (LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_HOME)
        {
            // need to send notifications of our incomplete buildings that are in process    
            foreach (LogicalBuilding building in LogicalWorld.Instance.Game.BuildingList)
            {
                if (building.InBuildingProcess())
                {
                    // The difference is cast to int, so any fraction of the remaining time is cut
                    // off, and an end time already past gives a negative wait.
                    int waitingTime = (int)(building.GetBuildingCreatingEndTime()
                        - OnlineClient.Instance.GetServerTime());
                    NotificationManager.Instance.SendBuildingConstructionNotification
                        (building.data, building.uniqueIndex, waitingTime);

                }
                else if (building.InUpgradingProcess())
                {
                    // upgrading
                    int waitingTime = (int)(building.GetBuildingUpgradeEndTime()
                        - OnlineClient.Instance.GetServerTime());
                    NotificationManager.Instance.SendBuildingUpgradeNotification
                       (building.data, building.uniqueIndex, building.lvl + 1, waitingTime);
                }
            }
        }
    }

    /// <summary>
    /// Destroys only the InGameEditor component and clears the field; inGameEditorObject and its
    /// mesh components stay until OnDestroy.
    /// </summary>
    public void DeleteInGameEditor()
    {
        if (inGameEditor != null)
        {
            Destroy(inGameEditor);
            inGameEditor = null;
        }
    }

	/// <summary>
	/// Spawns the artillery launcher at its logical location with team 1, where the gun boat uses
	/// team 0. It uses the same angle rule as the gun boat: 45 gives Ready_Center, and any other
	/// angle gives Ready_Left, mirrored when the angle is above 45.
	/// </summary>
	bool EventLogicalArtilleryLauncherCreated(LogicalMapLoader sender, LogicalArtilleryLauncher artilleryLauncher)
	{
		GameObject prefab = AssetStore.Instance.FindAsset(1000056);
		if (prefab == null)
		{
			return false;
		}
		
		if (artilleryLauncher != null)
		{
			HundredfoldIntPosition location = artilleryLauncher.Location;
			
			Vector3 position = WICore.HundredfoldIntCoordToUnityCoord(location);
			
			GameObject obj = UnitManager.InstantiateUnit(prefab,
			                                                 artilleryLauncher, position, CameraController.cameraRot, 1);
			
			int angle = LogicalWorld.Instance.Game.GetAttackAngle() - 45;
			
			if (angle == 0)
			{
				artilleryLauncher.OnPlayAnimation("Ready_Center", 0, string.Empty);
			}
			else
			{
				if (angle > 0) {
					Vector3 originalScale = obj.transform.localScale;
					originalScale.x *= -1;
					obj.transform.localScale = originalScale;
				}
				artilleryLauncher.OnPlayAnimation("Ready_Left", 0, string.Empty);
				
			}
		}
		
		return true;
	}
}
