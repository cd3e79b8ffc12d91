/*
 * Keeps the client-side registry of unit view objects for a base map and keeps it in step with
 * data and server events. InstantiateUnit and DestroyUnit recycle view objects through a shared
 * pool, and GetUnitType picks the view script to attach from the class of the logical unit. The
 * static lists of buildings, obstacles and units back all the lookup methods, which scan them
 * linearly by index, type ID, position or logical unit. Init subscribes the building, research,
 * troop and sync handlers; these update views, levels, notifications and tutorial hooks as events
 * arrive. Reset clears the lists and unsubscribes them, and selection state lives in selectedUnit,
 * with each change reported to the GUI and the in-game editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton subsystem. Most lists and pool helpers are static, so every caller shares them whether
/// or not it goes through Instance; only selection, wrecks and the event handlers are per instance.
/// </summary>
public sealed class UnitManager : WISubsystem
{
    /// <summary>
    /// Created eagerly when the class is first touched. The private constructor below keeps this
    /// the only instance.
    /// </summary>
    public static readonly UnitManager Instance = new UnitManager();
    private UnitManager() { }

    public delegate void EventTrapCreatedHandler(LogicalUnit trap);
    /// <summary>
    /// Raised from OnCreateNewBuilding after a client-side mine or tank mine preview has been
    /// turned into a real trap. It carries the logical trap, not its view.
    /// </summary>
    public event EventTrapCreatedHandler EventTrapCreated;

    public static GunBoat gunboat = null;
    /// <summary>
    /// Holds every object InstantiateUnit has created, both active and deactivated ones. Entries
    /// stay in the list after DestroyUnit, and only Reset empties it.
    /// </summary>
    static List<GameObject> _unitPool = new List<GameObject>();    // Pool for all units, build for performance and memory efficiency reason.
    /// <summary>
    /// Lookup source for most of the query methods below. It also holds traps, because
    /// UpdateTrapsLevel and the trap sync find LogicalTrap units through it.
    /// </summary>
    public static List<Unit> buildingList = new List<Unit>();
    public static List<Obstacle> obstacleList = new List<Obstacle>();
    /// <summary>
    /// Scanned by GetRadarLevel, GetUnitAt, FindUnit and the click picking in GetUnitAtEx, so it
    /// must cover every unit that can be selected or looked up by logical unit.
    /// </summary>
    public static List<Unit> unitList = new List<Unit>();
    public static List<GUIBattleController.RewardEffectInfo> RewardEffectsList = new List<GUIBattleController.RewardEffectInfo>();

    /// <summary>
    /// Changed only through SelectUnit and DeSelectUnit, which also toggle the unit's own selected
    /// flag and notify listeners.
    /// </summary>
    private Unit selectedUnit = null;

    // Save represents of carcasses enemies have dropped, so we can destroy them
    //  later when required.
    System.Collections.Generic.List<GameObject> wreckList =
        new System.Collections.Generic.List<GameObject>();

    public Unit SelectedUnit
    {
        get { return selectedUnit; }
    }

    /// <summary>
    /// Reset runs first, so calling Init again first removes the old handlers and clears the lists
    /// before subscribing again. This keeps handlers from stacking up.
    /// </summary>
    public override void Init()
    {
        Reset();

        Init_Op();
    }

    /// <summary>
    /// Clears all shared lists and the wreck list, then unsubscribes the handlers. Objects in the
    /// pool are only dropped from the list, not destroyed here.
    /// </summary>
    public override void Reset()
    {
        if (_unitPool != null)
        {
            _unitPool.Clear();
        }

        if (buildingList != null)
        {
            buildingList.Clear();
        }

        if (obstacleList != null)
        {
            obstacleList.Clear();
        }

        if (unitList != null)
        {
            unitList.Clear();
        }

        if (wreckList != null)
        {
            wreckList.Clear();
        }

        if (RewardEffectsList != null)
        {
            RewardEffectsList.Clear();
        }

        Reset_Op();
    }

    /// <summary>
    /// Wires the data, officer and map-loader events to this instance's handlers. It must stay
    /// symmetric with Reset_Op, or a handler would survive Reset and fire twice after the next
    /// Init.
    /// </summary>
    private void Init_Op()
    {
        DataManager.Instance.EventCreateBuilding += OnCreateNewBuilding;
        DataManager.Instance.EventEndCreateBuilding += OnEndCreateNewBuilding;
        DataManager.Instance.EventUpgradeBuilding += OnUpgradeNormalBuilding;
        DataManager.Instance.EventEndUpgradeBuilding += OnEndUpgradeNormalBuilding;
        DataManager.Instance.EventResearchItemStateChanged += OnResearchItemStateChanged;
        DataManager.Instance.EventTroopDataChanged += OnTroopDataChanged;
        OfficersDataStorage.EventRecruitBubbleVisibility += UpdateRecruitBubbleTipsVisibility;
        LogicalMapLoader.Instance.EventSynchronizeUnitsWithServer += SynchronizeAllUnitsWithServer;
    }

    private void Reset_Op()
    {
        DataManager.Instance.EventCreateBuilding -= OnCreateNewBuilding;
        DataManager.Instance.EventEndCreateBuilding -= OnEndCreateNewBuilding;
        DataManager.Instance.EventUpgradeBuilding -= OnUpgradeNormalBuilding;
        DataManager.Instance.EventEndUpgradeBuilding -= OnEndUpgradeNormalBuilding;
        DataManager.Instance.EventResearchItemStateChanged -= OnResearchItemStateChanged;
        DataManager.Instance.EventTroopDataChanged -= OnTroopDataChanged;
        OfficersDataStorage.EventRecruitBubbleVisibility -= UpdateRecruitBubbleTipsVisibility;
        LogicalMapLoader.Instance.EventSynchronizeUnitsWithServer -= SynchronizeAllUnitsWithServer;
    }

    #region Object Pool
    /// <summary>
    /// Returns an active view object for logicalUnit at the given pose. It reuses an inactive
    /// pooled object of the same logical type when pooling is allowed, and otherwise instantiates
    /// prefab and registers it in the pool. Note that when an object is reused, prefab is ignored.
    /// </summary>
    public static GameObject InstantiateUnit(GameObject prefab, LogicalUnit logicalUnit, Vector3 position, Quaternion rotation, byte teamNum)
    {
        GameObject go = null;
        // Try to find reusable units in pool.
        // Using object pool would disable collision filter, so disable it in scout mode.
        if (!LogicalWorld.Instance.Game.IsScout() && LogicalWorld.Instance.Game.CurrentGameType != EGameplayMode.Defence)
        {
            // A linear search, so its cost grows with the number of objects ever created in this
            // session. Find returns the first match or null.
            go = _unitPool.Find(delegate(GameObject g)
            {
                if (g == null)
                {
                    return false;
                }

                Unit unit = g.GetComponent<Unit>();
                if (unit != null && unit.logicalUnit != null)
                {
                    // An object is reused only if its logical type matches exactly, not a
                    // subclass, and it is inactive. Because the match is by type, a reused object
                    // is rebound to the new logicalUnit, and its team and transform are reset.
                    return unit.logicalUnit.GetType() == logicalUnit.GetType() && !g.activeInHierarchy;
                }

                return false;
            });
        }
        // Unity's bool conversion is false both for null and for a destroyed object, so either
        // case falls through to creating a new one.
        if (go)
        {
            Unit script = go.GetComponent<Unit>();

            if (script != null)
            {
                // The logical unit is rebound before Initialize so that initialization reads the
                // new unit's data and teamNum, not the data of the unit the object last showed.
                script.logicalUnit = logicalUnit;
                script.Initialize(teamNum);
            }

            go.SetActive(true);
            go.transform.position = position;
            go.transform.rotation = rotation;
        }
        else
        {
            // Create new object including script.
            go = GameObject.Instantiate(prefab, position, rotation) as GameObject;
            // A fresh prefab instance normally has no Unit yet, so the type-specific script is
            // added here and initialized with the team.
            AddUnitScriptComponent(go, logicalUnit, teamNum);
            // Add to pool.
            _unitPool.Add(go);
        }
        return go;
    }

    /// <summary>
    /// Plain instantiation with no pooling and no Unit script attached, so these objects are not
    /// found by the pool-based helpers.
    /// </summary>
    public static GameObject InstantiateWorldMapObject(GameObject prefab, WorldMapObject worldMapObject, Vector3 position, Quaternion rotation)
    {
        GameObject go = GameObject.Instantiate(prefab, position, rotation) as GameObject;
        return go;
    }

    /// <summary>
    /// Deactivates instead of destroying, which makes the object eligible for reuse in
    /// InstantiateUnit. Objects without a Unit component are left untouched. It does not remove the
    /// unit from buildingList, obstacleList or unitList.
    /// </summary>
    public static void DestroyUnit(GameObject go)
    {
        if (go != null)
        {
            Unit script = go.GetComponent<Unit>();
            if (script)
            {
                // Deactivate it so that it can be reused later.
                go.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Does nothing if the object already carries a Unit, so an object is never given a second view
    /// script. The concrete script type comes from GetUnitType, and it is bound to logicalUnit
    /// before Initialize runs.
    /// </summary>
    public static void AddUnitScriptComponent(GameObject go, LogicalUnit logicalUnit, byte teamNum)
    {
        if (go == null || logicalUnit == null || go.GetComponent<Unit>() != null)
        {
            return;
        }

        System.Type unitType = GetUnitType(logicalUnit);
        Unit unit = go.AddComponent(unitType) as Unit;

        unit.logicalUnit = logicalUnit;

        unit.Initialize(teamNum);
    }

    /// <summary>
    /// Maps the logical unit's class to its view script with is-checks in a fixed order. The first
    /// branch that matches wins, so a more specific logical class must be tested before any class
    /// it derives from. Within each family, an unmatched class falls back to the family base, such
    /// as Building, Soldier or Obstacle, and anything outside the listed families gets plain Unit.
    /// </summary>
    private static System.Type GetUnitType(LogicalUnit logicalUnit)
    {
        if (logicalUnit is LogicalBuilding)
        {
            if (logicalUnit is LogicalMachineGunNest)
            {
                return typeof(MachineGunNest);
            }
            else if (logicalUnit is LogicalGuardTower)
            {
                return typeof(GuardTower);
            }
            else if (logicalUnit is LogicalShockLauncher)
            {
                return typeof(ShockLauncher);
            }
            else if (logicalUnit is LogicalMortar)
            {
                return typeof(Mortar);
            }
            else if (logicalUnit is LogicalTrap)
            {
                return typeof(Trap);
            }
            else if (logicalUnit is LogicalResearchCenter)
            {
                return typeof(ResearchCenter);
            }
            else if (logicalUnit is LogicalHeroTransporter)
            {
                return typeof(HeroTransporter);
            }
            else if (logicalUnit is LogicalTransporter)
            {
                return typeof(Transporter);
            }
            else if (logicalUnit is LogicalCrate)
            {
                return typeof(Crate);
            }
            else if (logicalUnit is LogicalGunBoat)
            {
                return typeof(GunBoat);
            }
            else if (logicalUnit is LogicalArtilleryLauncher)
            {
                return typeof(ArtilleryLauncher);
            }
            else
            {
                return typeof(Building);
            }
        }
        else if (logicalUnit is LogicalSoldier)
        {
            if (logicalUnit is LogicalRifleman)
            {
                return typeof(Rifleman);
            }
            else if (logicalUnit is LogicalHeavy)
            {
                return typeof(Heavy);
            }
            else if (logicalUnit is LogicalZooka)
            {
                return typeof(Zooka);
            }
            else if (logicalUnit is LogicalWarrior)
            {
                return typeof(Warrior);
            }
            else if (logicalUnit is LogicalTank)
            {
                return typeof(Tank);
            }
            else
            {
                return typeof(Soldier);
            }
        }
        else if (logicalUnit is LogicalObstacle)
        {
            if (logicalUnit is LogicalTree)
            {
                return typeof(Tree);
            }
            else
            {
                return typeof(Obstacle);
            }
        }
        else if (logicalUnit is LogicalDeco)
        {
            return typeof(Deco);
        }
        else if (logicalUnit is LogicalResourceShip)
        {
            return typeof(ResourceShip);
        }
        else if (logicalUnit is LogicalLandingShip)
        {
            return typeof(LandingShip);
        }
        else
        {
            return typeof(Unit);
        }
    }

    /// <summary>
    /// Applies one sorting order to every renderer in the hierarchy of go, including nested
    /// children, because IterateChildren is called with its recursive flag. Children without a
    /// renderer are skipped.
    /// </summary>
    static void SetUnitSortingOrder(GameObject go, int sortingOrder)
    {
        GameObjectUtil.IterateChildren(go, delegate(GameObject child)
        {
            if (child.renderer != null)
            {
                child.renderer.sortingOrder = sortingOrder;
            }

        }, true);
    }
    #endregion
    #region Looping through the list
    /// <summary>
    /// Works through the pool, not unitList, so deactivated pooled objects are switched too and
    /// show the same state when they are reused. Only children named exactly HealthBar or HealthBG
    /// are affected.
    /// </summary>
    public static void SetShowUnitHealthBar(bool bShow)
    {
        foreach (GameObject go in _unitPool)
        {
            GameObjectUtil.IterateChildren(go, delegate(GameObject child)
            {
                if (child.name == "HealthBar")
                {
                    child.SetActive(bShow);
                }else if (child.name == "HealthBG")
                {
                    child.SetActive(bShow);
                }
            }, true);
        }
    }
    #endregion

    /// <summary>
    /// True when the object or its hierarchy carries a Unit script, as found by
    /// GetUnitScriptInHierarchy. A null or destroyed object gives false.
    /// </summary>
    public static bool IsUnit(GameObject gameObject)
    {
        return (gameObject && GameObjectUtil.GetUnitScriptInHierarchy(gameObject) != null) ? true : false;
    }

    /// <summary>
    /// Compares the team numbers of the two Unit scripts found in each hierarchy. It returns false,
    /// not true, when either object is missing or has no Unit.
    /// </summary>
    public static bool OnSameTeam(GameObject thisObject, GameObject otherObject)
    {
        if (thisObject != null && otherObject != null)
        {
            Unit thisScript = GameObjectUtil.GetUnitScriptInHierarchy(thisObject);
            Unit otherScript = GameObjectUtil.GetUnitScriptInHierarchy(otherObject);
            if (thisScript != null && otherScript != null)
            {
                return thisScript.GetTeamNum() == otherScript.GetTeamNum();
            }
        }

        return false;
    }


    /// <summary>
    /// Returns the first building whose floor area covers the (P, Q) cell, or null. If footprints
    /// overlap, the building that comes earlier in buildingList wins.
    /// </summary>
    public static LogicalUnit GetLogicalUnitAtInFloorPos(int posP, int posQ)
    {
        foreach (Unit unit in buildingList)
        {
            if (unit.logicalUnit == null)
            {
                continue;
            }
            if (unit.logicalUnit.InMyFloorArea(posP, posQ))
            {
                return unit.logicalUnit;
            }
        }

        return null;
    }

    /// <summary>
    /// The blocked-cell test on the navigation grid runs first as a cheap filter. Only a blocked
    /// cell triggers the scan of buildings for one whose blocking area covers it.
    /// </summary>
    public static LogicalUnit GetLogicalUnitAt(int naviP, int naviQ)
    {
        if (LogicalNaviGrid.Instance.IsBlockedAt(naviP, naviQ))
        {
            for (int i = 0; i < buildingList.Count; i++)
            {
                Unit unit = buildingList[i];
                if (unit.logicalUnit == null)
                {
                    continue;
                }
                if (unit.logicalUnit.InMyBlockingArea(naviP, naviQ))
                {
                    return unit.logicalUnit;
                }
            }
        }
        return null;
    }

    public static LogicalUnit GetLogicalUnitAt(LogicalCore.DoubledGridPosition pos)
    {
        return GetLogicalUnitAt(pos.P, pos.Q);
    }

    /// <summary>
    /// The radar level is the level of the first MapRoom that is neither a placement preview nor
    /// still under construction. Without one it is 0, so a room that is still being built counts as
    /// no radar.
    /// </summary>
    public static int GetRadarLevel()
    {
        for (int i = 0; i < unitList.Count; ++i)
        {
            Unit unit = unitList[i];
            if (unit.logicalUnit != null && unit.logicalUnit.data == (int)(EUnitTypeID.MapRoom) && !unit.logicalUnit.IsPreviewState && !unit.logicalUnit.InBuildingProcess())
            {
                return unit.logicalUnit.lvl;
            }
        }
        return 0;
    }

    /// <summary>
    /// Hit test against each unit's building area on the ground plane (x and z), with inclusive
    /// bounds. The first unit in unitList order whose area contains pos is returned.
    /// </summary>
    public static Unit GetUnitAt(Vector3 pos)
    {
        for (int i = 0; i < unitList.Count; ++i)
        {
            Unit unit = unitList[i];
            if (unit.logicalUnit == null)
            {
                continue;
            }
            float xMin;
            float xMax;
            float zMin;
            float zMax;
            LogicalInGameEditor.GetBuildingArea(unit.logicalUnit, out xMin, out xMax, out zMin, out zMax);
            if (pos.x >= xMin && pos.x <= xMax && pos.z >= zMin && pos.z <= zMax)
            {
                return unit;
            }
        }
        return null;
    }

    /// <summary>
    /// The loop does not stop at a match, so if several buildings share the index the last one in
    /// the list is returned.
    /// </summary>
    public static Unit GetBuildingByIndex(int buildingIndex)
    {
        Unit ret = null;
        for (int i = 0; i < buildingList.Count; ++i)
        {
            Unit unit = buildingList[i];
            if (unit.logicalUnit != null && unit.logicalUnit.uniqueIndex == buildingIndex)
            {
                ret = unit;
            }
        }
        return ret;
    }

    public static Unit GetBuilding(EUnitTypeID unitTypeID)
    {
        return GetBuilding((int)unitTypeID);
    }

    /// <summary>
    /// Returns the first building whose type ID (logicalUnit.data) equals typeID, in list order.
    /// </summary>
    public static Unit GetBuilding(int typeID)
    {
        for (int i = 0; i < buildingList.Count; i++)
        {
            Unit unit = buildingList[i];
            if (unit.logicalUnit != null && unit.logicalUnit.data == typeID)
            {
                return unit;
            }
        }

        return null;
    }

    /// <summary>
    /// Picks the building of that type with the highest uniqueIndex. For example, indexes 3, 9 and
    /// 5 give the one with 9; no match gives null.
    /// </summary>
    public static Unit GetLastCreatedBuilding(int typeID)
    {
        Unit ret = null;
        for (int i = 0; i < buildingList.Count; i++)
        {
            Unit unit = buildingList[i];

            if (unit.logicalUnit != null && unit.logicalUnit.data == typeID)
            {
                if (ret == null || unit.logicalUnit.uniqueIndex > ret.logicalUnit.uniqueIndex)
                {
                    ret = unit;
                }
                
            }
        }
        return ret;
    }

    /// <summary>
    /// Only Building views are considered, so other entries in buildingList that share the logical
    /// unit are not returned.
    /// </summary>
    public static Unit GetBuildingFromLogicalBuilding(LogicalUnit inLogicalBuilding)
    {
        for (int i = 0; i < buildingList.Count; i++)
        {
            Unit unit = buildingList[i];
            Building building = unit as Building;
            if (building != null && building.logicalUnit == inLogicalBuilding)
            {
                return building;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches by reference on the logical obstacle and scans obstacleList only.
    /// </summary>
    public static Obstacle GetObstacleFromLogicalObstacle(LogicalObstacle obstacle)
    {
        for (int i = 0; i < obstacleList.Count; ++i)
        {
            Obstacle unit = obstacleList[i];
            if (unit.logicalUnit == obstacle)
            {
                return unit;
            }
        }
        return null;
    }

    /// <summary>
    /// Reference match over unitList. A null target returns null at once rather than matching an
    /// entry whose logical unit is unset.
    /// </summary>
    public static Unit FindUnit(LogicalUnit inTarget)
    {
        if (inTarget == null)
        {
            return null;
        }

        for (int i = 0; i < unitList.Count; i++)
        {
            Unit unit = unitList[i];
            if (unit.logicalUnit == inTarget)
            {
                return unit;
            }
        }

        return null;
    }

    #region Wreck Stuff
    /// <summary>
    /// Unity's bool test skips null and destroyed objects, so only live wrecks are recorded.
    /// </summary>
    public void AddWreck(GameObject wreck)
    {
        if (wreck)
            wreckList.Add(wreck);
    }

    /// <summary>
    /// Destroying the which represent for the carcasses.
    /// </summary>
    public void DestroyAllWreck()
    {
        // Each wreck goes back through ClientObjectPool rather than Object.Destroy.
        for (int i = 0; i < wreckList.Count; ++i)
        {
            GameObject wreck = wreckList[i];
            ClientObjectPool.Instance.Destroy(wreck);
        }
    }
    #endregion

    #region Unit Selection
    /// <summary>
    /// Picks the unit under a ground click. Units whose collision region holds the click come
    /// first. If there are none, the unit nearest to the click among those whose expansion region
    /// holds it is taken. Soldiers are excluded unless isSoldierSelectable is true; with
    /// isHeroSelectable set, hero generals stay selectable anyway.
    /// </summary>
    public static Unit GetUnitAtEx(Vector3 pos, bool isSoldierSelectable, bool selectedUnitFirst = false, bool isHeroSelectable = false)
    {
        List<Unit> tmpSelectUnits = new List<Unit>();
        bool allBlocks = true;
        foreach (Unit unit in unitList)
        {
            if (unit.logicalUnit == null)
            {
                continue;
            }
            // Skips a soldier when soldiers are not selectable, unless heroes are selectable and
            // this soldier is a hero general.
            if (!isSoldierSelectable && unit.logicalUnit is LogicalSoldier && (!isHeroSelectable || !(unit.logicalUnit is LogicalHeroGeneral)))
            {
                continue;
            }

            // World coordinates become integer hundredths, with z as R and x as S. For example, x
            // = 3.456 gives S = 345, because the cast truncates toward zero.
            HundredfoldIntPosition tmpIntClickPos = new HundredfoldIntPosition();
            tmpIntClickPos.R = (int)(pos.z * 100f);
            tmpIntClickPos.S = (int)(pos.x * 100f);
            if (unit.logicalUnit.IsClickedInCollisionRegion(tmpIntClickPos))
            {
                // allBlocks stays true only while every hit so far is a tree. That lets trees be
                // chosen when nothing else was clicked.
                if (!(unit.logicalUnit is LogicalTree))
                    allBlocks = false;
                tmpSelectUnits.Add(unit);
            }
        }

        // Nothing was clicked directly, so fall back to the wider expansion regions and choose by
        // distance to each unit's centre.
        if (tmpSelectUnits.Count == 0)
        {
            List<Unit> unitsList = new List<Unit>();
            unitsList.Clear();
            foreach (Unit unit in unitList)
            {
                if (unit.logicalUnit == null)
                {
                    continue;
                }
                if (!isSoldierSelectable && unit.logicalUnit is LogicalSoldier && (!isHeroSelectable || !(unit.logicalUnit is LogicalHeroGeneral)))
                {
                    continue;
                }

                HundredfoldIntPosition tmpIntClickPos = new HundredfoldIntPosition();
                tmpIntClickPos.R = (int)(pos.z * 100f);
                tmpIntClickPos.S = (int)(pos.x * 100f);

                if (unit.logicalUnit.IsClickedInBuildingExpansionRegion(tmpIntClickPos))
                {
                    unitsList.Add(unit);
                }
            }

            Unit resultUnit = null;
            float minDis = float.MaxValue;

            foreach (Unit unit in unitsList)
            {
                float realCenterX, realCenterZ;
                unit.logicalUnit.GetUnityCenterPosition(out realCenterX, out realCenterZ);
                float disZ = realCenterZ - pos.z;
                float disX = realCenterX - pos.x;
                // The squared distance is enough for finding the minimum, so no square root is
                // taken. Ties keep the unit that came first.
                float tmpDis = disZ * disZ + disX * disX;
                if (tmpDis < minDis)
                {
                    resultUnit = unit;
                    minDis = tmpDis;
                }
            }
            return resultUnit;
        }
        else
        {
            // A single direct hit is returned as is, even if it is a tree.
            if (tmpSelectUnits.Count == 1)
            {
                return tmpSelectUnits[0];
            }
            else
            {
                float distance = 0;
                Unit resultUnit = null;
                foreach (Unit unit in tmpSelectUnits)
                {
                    // When a non-tree was also hit, trees are ignored so they never cover a
                    // building.
                    if (!allBlocks && unit.logicalUnit is LogicalTree)
                    {
                        continue;
                    }
                    // With selectedUnitFirst set, an already selected unit among the hits wins at
                    // once, which keeps repeated clicks on the current selection stable.
                    if (selectedUnitFirst && unit.logicalUnit.selected)
                    {
                        return unit;
                    }
                    else
                    {
                        Vector2 pos1 = new Vector2(unit.logicalUnit.Location.S, unit.logicalUnit.Location.R);
                        // For S ≥ 0 the score is (S + R) / √2, the position projected on the
                        // diagonal. For example, S = 4 and R = 6 give 10 / √2 ≈ 7.07.
                        // Vector2.Angle is unsigned, so a negative S scores as if it were
                        // positive.
                        float angle = Vector2.Angle(pos1, new Vector2(0, 1)) + 45;
                        float radian = angle * Mathf.PI / 180;
                        float sinValue = Mathf.Sin(radian);
                        float distanceTemp = pos1.magnitude * sinValue;
                        // distance starts at 0, so only a positive score can be chosen. If no hit
                        // scores above 0, the result is null.
                        if (distance < distanceTemp)
                        {
                            distance = distanceTemp;
                            resultUnit = unit;
                        }
                    }
                }

                return resultUnit;
            }
        }
    }
    #endregion

    /// <summary>
    /// Clears the unit's own flag if it is selected, and clears selectedUnit only when it is this
    /// same unit. Listeners are notified either way.
    /// </summary>
    public void DeSelectUnit(Unit newUnit)
    {
        if (newUnit != null && newUnit.IsSelected())
        {
            newUnit.SetSelected(false);
        }
        if (selectedUnit == newUnit)
        {
            selectedUnit = null;
        }
        GUIManager.Instance.NotifySelectedUnitChanged();

        if (GameClient.Instance.ClientMapLoader != null && GameClient.Instance.ClientMapLoader.InGameEditor != null)
        {
            GameClient.Instance.ClientMapLoader.InGameEditor.NotifySelectedUnitChanged();
        }
    }

    /// <summary>
    /// Moves the selection to newUnit, unless the tutorial blocks it. While a placement preview is
    /// active, the selection goes to that preview's unit instead of newUnit. Passing null clears
    /// the selection.
    /// </summary>
    public void SelectUnit(Unit newUnit, bool allowReselect = true)
    {
        if (SelectUnit_CheckTutorial(newUnit))
        {
            return;
        }

        // Argument 0 asks for the current preview unit whatever its type. If one exists it
        // overrides the clicked unit, so the building being placed stays selected.
        LogicalUnit logicalUnit = OperationUtil.GetCurrentPreviewStateUnit(0);
        if (logicalUnit != null)
        {
            if (selectedUnit != null)
            {
                selectedUnit.SetSelected(false);
            }

            selectedUnit = FindUnit(logicalUnit);
            selectedUnit.SetSelected(true);
        }
        else
        {
            // With allowReselect false, clicking the current selection again changes nothing and
            // sends no notifications.
            if (selectedUnit == newUnit && !allowReselect)
            {
                return;
            }
            if (selectedUnit != null)
            {
                selectedUnit.SetSelected(false);
            }
            selectedUnit = newUnit;
            if (selectedUnit != null)
            {
                selectedUnit.SetSelected(true);
            }
        }
        GUIManager.Instance.NotifySelectedUnitChanged();

        // Notify game mode editor
        if (GameClient.Instance.ClientMapLoader != null && GameClient.Instance.ClientMapLoader.InGameEditor != null)
        {
            GameClient.Instance.ClientMapLoader.InGameEditor.NotifySelectedUnitChanged();
        }
    }

    // For player base mode.
    #region player base management
    public static void SetBuildingAttachmentsVisible(bool visible)
    {
        for (int i = 0; i < buildingList.Count; i++)
        {
            Unit building = buildingList[i];

            building.SetAttachmentsVisible(visible);
        }
    }

    #region on create new building
    // Create new building
    void OnCreateNewBuilding(BuildingOperationInfo info, bool isServer)
    {
        // Handles the event that confirms a building's creation. Mines and tank mines finish their
        // preview as a ready trap, while other buildings turn their preview into a building under
        // construction. Both paths refresh the count of buildings that can still be created.
        if (info != null)
        {
            // Traps skip construction, so they are handled here and the method returns early,
            // before the construction sound and the preview-to-building steps.
            if (info.data == (int)EUnitTypeID.Mine || info.data == (int)EUnitTypeID.TankMine)
            {
                if (!isServer)
                {
                    // Only the client side finishes the trap view. When the preview lookup fails,
                    // the concurrent operation's NewOperateBuilding is tried next.
                    LogicalUnit preTrap = OperationUtil.GetCurrentPreviewStateUnit(info.data);

                    if (preTrap == null || !preTrap.IsPreviewState)
                    {
                        preTrap = DataManager.Instance.GetConcurrentOpInfo().NewOperateBuilding;
                    }

                    // The trap gets its server index and level, its state is set to normal, the
                    // view finishes creating, and the preview ends before EventTrapCreated is
                    // raised.
                    if (preTrap != null && preTrap.IsPreviewState && preTrap is LogicalTrap)
                    {
                        Trap newTrap = FindUnit(preTrap) as Trap;
                        if (newTrap != null)
                        {
                            SetLogicalTrapInfo(preTrap, info);
                            newTrap.FinishCreating();
                            LogicalMapLoader.Instance.EndPreview();
                            if (EventTrapCreated != null)
                            {
                                EventTrapCreated(preTrap);
                            }
                        }
                    }
                }
                // This still runs for server-side events, so the available count is refreshed even
                // when no preview was finished.
                GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseGUIController.UpdateCreateBuildingAvailableNumber();
                return;
            }

            // The preview is found by the type ID from the server info, with the concurrent
            // operation's NewOperateBuilding as the fallback.
            LogicalUnit preview = OperationUtil.GetCurrentPreviewStateUnit(info.data);
            if (preview == null || !preview.IsPreviewState)
            {
                preview = DataManager.Instance.GetConcurrentOpInfo().NewOperateBuilding;
            }
            if (preview != null && preview.IsPreviewState)
            {
                NonSynchronizableActorManager.Instance.ResponseOnBuildingOperate(true, preview);
                // The preview takes the index assigned by the server, which later lookups such as
                // GetUnitByUniqueIndex and OnEndCreateNewBuilding match on.
                preview.uniqueIndex = info.index;
                LogicalTransporter lTransporter = preview as LogicalTransporter;
                if (lTransporter != null)
                {
                    lTransporter.TransporterIndex = info.TransporterIndex;
                }
                // Entering the creating state before EndPreview makes the preview a building under
                // construction rather than one that is cancelled.
                preview.OperationState = EBuildingOperationState.EBS_Creating;
                LogicalMapLoader.Instance.EndPreview();
            }
            if (preview != null)
            {
                // Runs even when the found unit is no longer a preview, so listeners still learn
                // of the creation state for that index.
                DataManager.Instance.NotifyBuildingCreateStateChanged(preview.uniqueIndex, false);
            }
            GameClient.Instance.ClientMusicManager.PlayStartBuildingClip();
            GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseGUIController.UpdateCreateBuildingAvailableNumber();
            Unit unit = GetBuildingFromLogicalBuilding(preview);
            if (unit != null)
            {
                unit.SetAttachmentsVisible(false);
            }
        }

        // Sent for a null info too, so upgrade tips are rechecked after every create event.
        OperationUtil.NotifyBuildingCheckShowUpgradeTips();
    }
    
    /// <summary>
    /// Copies the server's index and level onto a trap and marks it normal. It does nothing when
    /// either argument is null.
    /// </summary>
    private void SetLogicalTrapInfo(LogicalUnit logicalunit ,BuildingOperationInfo info)
    {
        if (logicalunit !=null && info !=null)
        {
            logicalunit.uniqueIndex = info.index;
            logicalunit.lvl = info.lvl;
            logicalunit.OperationState = EBuildingOperationState.EBS_Normal;
        }
    }
    #endregion

    #region on create new building
    // Create new building
    void OnEndCreateNewBuilding(BuildingOperationInfo endInfo, bool isServer)
    {
        // Finds the building by the server index and applies the end type: InstantFinish completes
        // construction and Stop cancels it. Other end types change no state, but on the client the
        // operate response and attachments still run. Only the first matching building is handled.
        if (endInfo != null)
        {
            for (int i = 0; i < buildingList.Count; i++)
            {
                Unit unit = buildingList[i];
                Building building = unit as Building;
                if (building != null && unit.logicalUnit.uniqueIndex == endInfo.index)
                {
                    bool isCancel = false;
                    // isCancel is passed to the operate response so it can tell a cancelled
                    // construction from a finished one.
                    switch (endInfo.endType)
                    {
                        case EndOperateBuildingType.ECBT_InstantFinish:
                            {
                                building.FinishCreating();
                            }
                            break;
                        case EndOperateBuildingType.ECBT_Stop:
                            {
                                building.CancelCreating();
                                isCancel = true;
                            }
                            break;
                    }
                    // Only the client side sends the operate response and shows the attachments
                    // again, which undoes the hiding done in OnCreateNewBuilding.
                    if (!isServer)
                    {
                        NonSynchronizableActorManager.Instance.ResponseOnBuildingOperate(false, unit.logicalUnit, building, false, isCancel);
                        building.SetAttachmentsVisible(true);
                    }
                    break;
                }
            }
        }
        OperationUtil.NotifyBuildingCheckShowUpgradeTips();
    }
    #endregion

    #region upgrade normal building
    /// <summary>
    /// Handles the start of an upgrade for the building whose uniqueIndex matches. Zero start and
    /// end times mean the upgrade completed at once; otherwise the building enters the upgrading
    /// state at the new level.
    /// </summary>
    void OnUpgradeNormalBuilding(BuildingOperationInfo upgradeInfo, bool isServer)
    {
        Building targetBuilding = null;
        for (int i = 0; i < buildingList.Count; i++)
        {
            Unit unit = buildingList[i];
            if (unit is Building && unit.logicalUnit.uniqueIndex == upgradeInfo.index)
            {
                targetBuilding = unit as Building;
                break;
            }
        }

        // View update.
        if (targetBuilding != null)
        {

            LogicalMapLoader.Instance.AddBuilderVillagers((LogicalBuilding)targetBuilding.logicalUnit);

            // An instant upgrade is applied only when it raises the level by exactly one. For
            // example, level 3 to 4 finishes, while info for 5 on a level 3 building changes
            // nothing and the method returns before the tips check.
            if (upgradeInfo.start_Time == 0 && upgradeInfo.end_Time == 0)
            {
                if (upgradeInfo.lvl - targetBuilding.logicalUnit.lvl == 1)
                {
                    targetBuilding.FinishUpgrading(true, upgradeInfo);
                }
                return;
            }
            else
            {
                if (upgradeInfo.start_Time != 0 || upgradeInfo.end_Time != 0)
                {
                    targetBuilding.logicalUnit.OperationState = EBuildingOperationState.EBS_Upgrading;
                }

                // The logical level is set to the target level as soon as the upgrade starts.
                targetBuilding.logicalUnit.lvl = upgradeInfo.lvl;
                DataManager.Instance.NotifyBuildingUpgradeStateChanged(targetBuilding.logicalUnit.uniqueIndex);
                NonSynchronizableActorManager.Instance.ResponseOnBuildingOperate(true, targetBuilding.logicalUnit);
                targetBuilding.SetAttachmentsVisible(false);
            }
        }
        OperationUtil.NotifyBuildingCheckShowUpgradeTips();
    }
    #endregion

    #region upgrade normal building
    /// <summary>
    /// Counterpart of OnEndCreateNewBuilding for upgrades: Stop cancels the upgrade and
    /// InstantFinish completes it with the end info.
    /// </summary>
    void OnEndUpgradeNormalBuilding(BuildingOperationInfo endInfo, bool isServer)
    {
        if (endInfo != null)
        {
            Building targetBuilding = null;
            for (int i = 0; i < buildingList.Count; i++)
            {
                Unit unit = buildingList[i];
                if (unit is Building && unit.logicalUnit.uniqueIndex == endInfo.index)
                {
                    targetBuilding = unit as Building;
                    break;
                }
            }

            if (targetBuilding != null)
            {
                bool isCancel = false;
                // Other end types leave the building as it is. The client-side response below
                // still runs with isCancel false.
                switch (endInfo.endType)
                {
                    case EndOperateBuildingType.ECBT_Stop:
                        {
                            targetBuilding.CancelUpgrading();
                            isCancel = true;
                        }
                        break;
                    case EndOperateBuildingType.ECBT_InstantFinish:
                        {
                            targetBuilding.FinishUpgrading(true, endInfo);
                        }
                        break;
                }
                // Attachments hidden when the upgrade started are shown again here, on the client
                // only.
                if (!isServer)
                {
                    targetBuilding.SetAttachmentsVisible(true);
                    NonSynchronizableActorManager.Instance.ResponseOnBuildingOperate(false, targetBuilding.logicalUnit, targetBuilding, false, isCancel);
                }
            }
        }

        OperationUtil.NotifyBuildingCheckShowUpgradeTips();
    }
    #endregion

    #region on research lab info change
    /// <summary>
    /// On research changes, the research centre is refreshed and the finish notification is
    /// scheduled again. Trap levels and soldier stats are then re-derived from the research data.
    /// </summary>
    private void OnResearchItemStateChanged()
    {
        if (LogicalWorld.Instance.Game != null && LogicalWorld.Instance.Game.ResearchCenter != null)
        {
            LogicalWorld.Instance.Game.ResearchCenter.NotifyResearchItemStateChanged();
            NotificationManager.Instance.CancelResearchUpgradeFinishedNotification();
            if (LogicalWorld.Instance.Game.ResearchCenter.IsResearchUpgrading)
            {
                ResearchUpgradeInfo researchInfo = DataManager.Instance.GetResearchUpgradeInfoByID(LogicalWorld.Instance.Game.ResearchCenter.UpgradingResearchItemID);
                if (researchInfo != null)
                {
                    string buildingName = L10NUtil.GetText(researchInfo.GetItemNameTIDKey());
                    // The notification names the level being reached, one above the current level.
                    int lvl = researchInfo.researchInfo.CurrentLevel + 1;
                    int leftSeconds = 0;
                    // The remaining seconds are measured against server time. An end time that is
                    // already past gives 0, and then no notification is sent.
                    if (researchInfo.researchInfo.UpgradeEndTime > OnlineClient.Instance.GetServerTime())
                    {
                        leftSeconds = (int)(researchInfo.researchInfo.UpgradeEndTime - OnlineClient.Instance.GetServerTime());
                    }
                    if (leftSeconds > 0)
                    {
                        NotificationManager.Instance.SendResearchUpgradeFinishedNotification(buildingName, lvl, leftSeconds);
                    }
                }
            }
        }
        // Runs even when there is no game or research centre, so trap and soldier levels always
        // follow the latest research data.
        UpdateTrapsLevel();
        UpdateSoldierProperty();
    }

    /// <summary>
    /// Mine and tank mine levels come from research. Every trap in buildingList is overwritten with
    /// the level of its kind.
    /// </summary>
    public void UpdateTrapsLevel()
    {
        int trapLevel = OperationUtil.GetTrapLevel(false);
        int tankMineLevel = OperationUtil.GetTrapLevel(true);
        for (int i = 0; i < buildingList.Count; i++)
        {
            Unit unit = buildingList[i];
            if (unit.logicalUnit != null && unit.logicalUnit is LogicalTrap)
            {
                LogicalTrap logicTrap = unit.logicalUnit as LogicalTrap;
                // isTankMine chooses which of the two research levels applies to this trap.
                if (logicTrap.isTankMine)
                {
                    logicTrap.lvl = tankMineLevel;
                }
                else
                {
                    logicTrap.lvl = trapLevel;
                }
            }
        }
    }

    /// <summary>
    /// Pushes research levels to every soldier group and its live soldiers. Groups without upgrade
    /// info or soldier data keep their old values.
    /// </summary>
    private void UpdateSoldierProperty()
    {
        if (LogicalWorld.Instance.Game != null && LogicalWorld.Instance.Game.LogicalSoldierGroups != null)
        {
            for (int i = 0; i < LogicalWorld.Instance.Game.LogicalSoldierGroups.Count; ++i)
            {
                SoldierGroup group = LogicalWorld.Instance.Game.LogicalSoldierGroups[i];
                EUnitTypeID unitTypeID = group.Type;
                
                SoldierUpgradeInfo soldierUpgradeInfo = DataManager.Instance.GetResearchUpgradeInfoByID(unitTypeID) as SoldierUpgradeInfo;
                if (soldierUpgradeInfo != null && soldierUpgradeInfo.soldierData != null)
                {
                    // Damage and max hitpoints are recomputed from the soldier data for the new
                    // level. Current hitpoints are not touched here.
                    group.Level = soldierUpgradeInfo.researchInfo.CurrentLevel;

                    if (group.LogicalSoldierGroup != null)
                    {
                        for (int j = 0; j < group.LogicalSoldierGroup.Count; ++j)
                        {
                            LogicalSoldier logicSoldier = group.LogicalSoldierGroup[j];
                            logicSoldier.lvl = group.Level;
                            logicSoldier.damage = soldierUpgradeInfo.soldierData.GetDamage(group.Level);
                            logicSoldier.maxHitpoints = soldierUpgradeInfo.soldierData.GetHitPoints(group.Level);
                        }
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Starts placing a building of the type in mapObjData. Mines and tank mines are created as
    /// traps at their researched level; other types go through CreatePreviewBuilding.
    /// </summary>
    public void AddPreviewBuilding(MapObjectData mapObjData)
    {
        WICore.GeneralLog(string.Format("AddPreviewBuilding data={0}", mapObjData.data));
        // Traps are not built as normal buildings, so they do not get a preview building.
        if (mapObjData.data != (int)EUnitTypeID.Mine && mapObjData.data != (int)EUnitTypeID.TankMine)
        {
            LogicalMapLoader.Instance.CreatePreviewBuilding(mapObjData);
        }
        else
        {
            EUnitTypeID trapType = EUnitTypeID.Mine;
            if (mapObjData.data == (int)EUnitTypeID.TankMine)
            {
                trapType = EUnitTypeID.TankMine;
            }
            ResearchUpgradeInfo trapInfo = DataManager.Instance.GetResearchUpgradeInfoByID(trapType);
            if (trapInfo != null)
            {
                mapObjData.lvl = trapInfo.researchInfo.CurrentLevel;
            }
            LogicalMapLoader.Instance.NewTrap(mapObjData, true);
        }
    }

    /// <summary>
    /// Shows or hides the recruit bubble on the main base building.
    /// </summary>
    public void UpdateRecruitBubbleTipsVisibility(bool shouldShow)
    {
        LogicalUnit mainBase = LogicalWorld.Instance.Game.MainBase;
        if (mainBase != null)
        {
            Building building = FindUnit(mainBase) as Building;
            if (building != null)
            {
                // While the main base is being built, upgraded or is a wreck, the bubble is hidden
                // whatever shouldShow says.
                if (mainBase.InBuildingProcess() || mainBase.InUpgradingProcess() || mainBase.InWreckState())
                {
                    building.ShowBubbleTips(false, null);
                }
                else
                {
                    building.ShowBubbleTips(shouldShow, L10NUtil.GetText("TID_recruit_bubble"));
                }
            }
        }
    }

    // Update trainTiming for all troops.
    void OnTroopDataChanged(bool isServer)
    {
        // The troop data changed, so each valid transporter refreshes its training timing.
        if (LogicalWorld.Instance.Game != null && LogicalWorld.Instance.Game.LogicalTransporters != null)
        {
            for (int i = 0; i < LogicalWorld.Instance.Game.LogicalTransporters.Count; ++i)
            {
                LogicalTransporter transporter = LogicalWorld.Instance.Game.LogicalTransporters[i];
                if (transporter.IsValid())
                {
                    transporter.NotifyTroopDataChanged();
                }
            }
        }

        // All troops ready notification
        NotificationManager.Instance.CancelAllTroopReadyNotification();

        // The all-ready notification is sent only when every transporter would end up full.
        // maxTroopWaitTime becomes the longest remaining training time; for example, 120 s and 300
        // s left give 300.
        bool isAllTroopsReady = true;
        int maxTroopWaitTime = 0;
        List<TransporterInfo> transporterInfoList = DataManager.Instance.GetTransporterInfoList();
        uint curServerTime = OnlineClient.Instance.GetServerTime();

        if (transporterInfoList != null && transporterInfoList.Count > 0)
        {
            for (int i = 0; i < transporterInfoList.Count; ++i)
            {
                TransporterInfo transporterInfo = transporterInfoList[i];
                if (transporterInfo.TroopData != null)
                {
                    if (transporterInfo.TroopData.IsTraining)
                    {
                        // Only training with time still left counts toward the wait. A transporter
                        // still training does not clear the ready flag, because it will fill when
                        // training ends.
                        if (transporterInfo.TroopData.TrainEndTime - curServerTime > 0)
                        {
                            int trainLeftTime = (int)(transporterInfo.TroopData.TrainEndTime - curServerTime);
                            if (trainLeftTime > maxTroopWaitTime)
                            {
                                maxTroopWaitTime = trainLeftTime;
                            }
                        }
                    }
                    else
                    {
                        //隐藏做特殊处理,如果解锁了精锐兵种，就显示招兵提示
                        if (UnitDataAccessProxy.IsHeroTransporter(transporterInfo.TransporterIndex))
                        {
                            List<SoldierUpgradeInfo> tmplist = DataManager.Instance.GetHeroUpgradeInfoList();
                            bool bshow = false;
                            for (int m = 0; m < tmplist.Count; m++)
                            {
                                SoldierUpgradeInfo ginfo = tmplist[m];
                                if (ginfo.IsUnlocked())
                                {
                                    bshow = true;
                                    break;
                                }
                            }
                            if (!bshow)
                            {
                                continue;
                            }
                        }

                        // An idle transporter with no soldier type assigned will never fill, so
                        // the notification is dropped.
                        if (transporterInfo.TroopData.SoldierType == EUnitTypeID.None)
                        {
                            isAllTroopsReady = false;
                            break;
                        }

                        // An idle transporter below the capacity for its level and soldier type is
                        // also not ready. The loop stops at the first such case.
                        int transporterLevel = UnitDataAccessProxy.GetTransporterLevel(transporterInfo.TransporterIndex);
                        int soldierCapacity = OperationUtil.GetSoldierCapacityForTransporter(transporterLevel, transporterInfo.TroopData.SoldierType);
                        if (transporterInfo.TroopData.SoldierNum < soldierCapacity)
                        {
                            isAllTroopsReady = false;
                            break;
                        }
                    }
                }
                else
                {
                    isAllTroopsReady = false;
                    break;
                }
            }
        }

        // Nothing is sent when nothing is training, even if every transporter is full, because
        // there is no time to wait for.
        if (isAllTroopsReady && maxTroopWaitTime > 0)
        {
            NotificationManager.Instance.SendAllTroopReadyNotification(maxTroopWaitTime);
        }

        GUIManager.Instance.NotifyTransporterInfoChanged(isServer);

        OnTroopDataChanged_CheckTutorial();
    }

    /// <summary>
    /// Reports training progress to the tutorial for transporters whose type matches the tutorial's
    /// target ID. It returns early when the tutorial has no target or operation.
    /// </summary>
    private void OnTroopDataChanged_CheckTutorial()
    {
        ETutorialOp op = ETutorialOp.None;
        int id = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetID(ref op);
        // Both checks are needed: a zero ID or a None operation means no training step is active.
        if (id <= 0 || op == ETutorialOp.None)
        {
            return;
        }

        bool isTrainingMain = false;

        bool hasIncompleteSub = false;

        for (int i = 0; i < UnitManager.buildingList.Count; i++)
        {
            Transporter trans = UnitManager.buildingList[i] as Transporter;
            LogicalTransporter ts = trans != null ? (trans.logicalUnit as LogicalTransporter) : null;
            if (ts != null && ts.data == id && ts.TroopData != null)
            {
                // Across the matching transporters, the flags record whether any is training and
                // whether any is idle and empty.
                isTrainingMain |= ts.TroopData.IsTraining;
                hasIncompleteSub |= (!ts.TroopData.IsTraining && ts.TroopData.SoldierNum == 0);

                // Check starting this troop.
                if (ts.TroopData.IsTraining && ts.TroopData.SoldierNum == 0)
                {
                    MonoBehaviourSingleton<TutorialManager>.Instance.EventTrainTroopsStarted(ts.data, ts.TransporterIndex);
                }
                else if (!ts.TroopData.IsTraining && ts.TroopData.SoldierNum > 0 && ts.TroopData.SoldierNum == ts.TroopData.MaxSoldierNum)
                {
                    MonoBehaviourSingleton<TutorialManager>.Instance.EventTrainTroopsFinished(ts.data, ts.TransporterIndex);
                }
            }
        }

        // Both flags false means none is training and none is idle and empty. This is also the
        // case when no transporter matches the ID.
        if (isTrainingMain == false && hasIncompleteSub == false)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.EventTrainTroopsFinishedAll(id);
        }
    }
    #endregion

    /// <summary>
    /// Returns the first ResearchCenter view in buildingList, or null.
    /// </summary>
    public ResearchCenter GetResearchCenter()
    {
        for (int i = 0; i < buildingList.Count; i++)
        {
            Unit unit = buildingList[i];
            if (unit is ResearchCenter)
            {
                return unit as ResearchCenter;
            }
        }
        return null;
    }

    /// <summary>
    /// Searches the logical transporters for the given index. It is true while that transporter is
    /// being built or upgraded, and false when no transporter has the index.
    /// </summary>
    public bool IsTransporterUnderConstruction(int transporterIndex)
    {
        if (LogicalWorld.Instance.Game != null && LogicalWorld.Instance.Game.LogicalTransporters != null)
        {
            for (int i = 0; i < LogicalWorld.Instance.Game.LogicalTransporters.Count; ++i)
            {
                LogicalTransporter tranport = LogicalWorld.Instance.Game.LogicalTransporters[i];
                if (tranport.TransporterIndex == transporterIndex)
                {
                    return tranport.InUpgradingProcess() || tranport.InBuildingProcess();
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Counts Boat-type transporters that have troop data; those without troop data are left out.
    /// </summary>
    public int GetTransporterCount()
    {
        int ret = 0;
        for (int i = 0; i < buildingList.Count; i++)
        {
            Unit unit = buildingList[i];
            Transporter transporter = unit as Transporter;
            LogicalTransporter logicTransporter = transporter != null ? (transporter.logicalUnit as LogicalTransporter) : null;
            if (logicTransporter != null && logicTransporter.data == (int)(EUnitTypeID.Boat) && logicTransporter.TroopData != null)
            {
                ret++;
            }
        }
        return ret;
    }

    /// <summary>
    /// Skips entries whose logical unit is missing or not valid, so units already destroyed are not
    /// matched while a sync is running.
    /// </summary>
    public Unit GetUnitByUniqueIndex(int uniqueIndex)
    {
        for (int i = 0; i < buildingList.Count; ++i)
        {
            if (buildingList[i] != null && buildingList[i].logicalUnit != null &&
                buildingList[i].logicalUnit.IsValid() && buildingList[i].logicalUnit.uniqueIndex == uniqueIndex)
            {
                return buildingList[i];
            }
        }
        return null;
    }

    #region synchronize with server
    /// <summary>
    /// A unit counts as in sync when type, index, level and all four construction and upgrade times
    /// match the server data. For transporters the boat index must match too. Resource collection
    /// fields are not compared here.
    /// </summary>
    bool IsUnitSyncWithData(Unit unit, MapObjectData data)
    {
        if (unit != null && unit.logicalUnit.data == data.data && unit.logicalUnit.uniqueIndex == data.build_index &&
            unit.logicalUnit.lvl == data.lvl && unit.logicalUnit.GetBuildingCreatingStartTime() == data.build_start_time &&
            unit.logicalUnit.GetBuildingCreatingEndTime() == data.build_end_time &&
            unit.logicalUnit.GetBuildingUpgradingStartTime() == data.upgrade_start_time &&
            unit.logicalUnit.GetBuildingUpgradeEndTime() == data.upgrade_end_time)
        {
            if (unit.logicalUnit is LogicalTransporter)
            {
                LogicalTransporter transporter = unit.logicalUnit as LogicalTransporter;
                if (transporter != null && transporter.TransporterIndex != data.boat_index)
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares only the resource collection counters and times for the same index.
    /// </summary>
    bool IsResourceCollctingInfoSync(Unit unit, MapObjectData data)
    {
        if (unit != null && unit.logicalUnit != null &&
            unit.logicalUnit.uniqueIndex == data.build_index &&
            unit.logicalUnit.unCollectNum == data.mine_uncollect_num &&
            unit.logicalUnit.mineCollectTime == data.mine_collect_time &&
            unit.logicalUnit.mineDisplayTime == data.mine_display_time)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Light sync path: only the collection counters of resource-producing buildings are copied.
    /// Nothing is created, destroyed or reselected.
    /// </summary>
    void SyncBuildingResourceCollectInfo(LogicalMap unitInfoFromServer)
    {
        WICore.GeneralLog("[Cat] SyncBuildingResourceCollectInfo Called!");
        if (unitInfoFromServer.buildings != null)
        {
            for (int i = 0; i < unitInfoFromServer.buildings.Length; i++)
            {
                MapObjectData data = unitInfoFromServer.buildings[i];
                if (LogicalTypes.CanProduceResource(data.data))
                {
                    Unit unit = GetUnitByUniqueIndex(data.build_index);
                    if (unit != null && unit.logicalUnit != null)
                    {
                        unit.logicalUnit.mineCollectTime = data.mine_collect_time;
                        unit.logicalUnit.mineDisplayTime = data.mine_display_time;
                        unit.logicalUnit.unCollectNum = data.mine_uncollect_num;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Makes the client map match the server map. Traps that are out of sync are rebuilt, buildings
    /// missing on the server are removed, and out-of-sync buildings are recreated, including their
    /// running operations. If anything was destroyed, the open windows are closed.
    /// </summary>
    public void SynchronizeAllUnitsWithServer(LogicalMap unitInfoFromServer, bool onlySyncResourceCollectInfo = false)
    {
        if (onlySyncResourceCollectInfo)
        {
            SyncBuildingResourceCollectInfo(unitInfoFromServer);
            return;
        }
        bool shouldCloseCurrentWindow = false;
        List<int> buildingIndices = new List<int>();

        // The selection is cleared first, so no selected view refers to an actor destroyed below.
        SelectUnit(null);

        // Trap.
        if (unitInfoFromServer.traps != null)
        {
            // Every trap whose index is missing on the client, or whose data differs, is destroyed
            // if it exists and then created again from the server data.
            for (int i = 0; i < unitInfoFromServer.traps.Length; i++)
            {
                MapObjectData data = unitInfoFromServer.traps[i];
                Unit unit = GetUnitByUniqueIndex(data.build_index);
                if (unit == null || !IsUnitSyncWithData(unit, data))
                {
                    if (unit != null && unit.logicalUnit != null && unit.logicalUnit.IsValid())
                    {
                        if (GameClient.Instance.ClientMapLoader != null)
                        {
                            GameClient.Instance.ClientMapLoader.RemoveCurrentBuildingReference(unit.logicalUnit);
                        }
                        LogicalWorld.Instance.DestroyActor(unit.logicalUnit);
                        shouldCloseCurrentWindow = true;
                    }

                    LogicalMapLoader.Instance.NewTrap(data, false);
                }
                // Trap indexes go into buildingIndices too, so the removal pass below does not
                // treat traps as buildings that are gone from the server.
                buildingIndices.Add(data.build_index);
            }
        }

        // Building
        if (unitInfoFromServer.buildings != null)
        {
            // Swap creation/upgrade in front with the last one.
            int creationIndex = -1;
            // creationIndex ends as the last server building with any nonzero build or upgrade
            // time.
            for (int i = 0; i < unitInfoFromServer.buildings.Length; i++)
            {
                if (unitInfoFromServer.buildings[i].build_start_time != 0 || unitInfoFromServer.buildings[i].build_end_time != 0 ||
                    unitInfoFromServer.buildings[i].upgrade_start_time != 0 || unitInfoFromServer.buildings[i].upgrade_end_time != 0)
                {
                    creationIndex = i;
                }
                buildingIndices.Add(unitInfoFromServer.buildings[i].build_index);
            }
            // That building is swapped to the end of the array so it is created after all the
            // others. For example, with 5 entries and an operation at index 2, entries 2 and 4
            // swap. An operating building already at index 0 is not moved.
            if (creationIndex > 0)
            {
                MapObjectData last = unitInfoFromServer.buildings[unitInfoFromServer.buildings.Length - 1];
                unitInfoFromServer.buildings[unitInfoFromServer.buildings.Length - 1] = unitInfoFromServer.buildings[creationIndex];
                unitInfoFromServer.buildings[creationIndex] = last;
            }

            // Remove those doesn't match with each other.
            for (int i = 0; i < buildingList.Count; i++)
            {
                // Removal pass: valid client buildings whose index is absent on the server are
                // destroyed. Previews are kept because they have not been sent to the server yet.
                if (buildingList[i] != null && buildingList[i].logicalUnit != null && buildingList[i].logicalUnit.IsValid())
                {
                    // Current target building does not exist on server now. Destroy it.
                    if (!buildingIndices.Contains(buildingList[i].logicalUnit.uniqueIndex)
                        && !buildingList[i].logicalUnit.IsPreviewState) // Preview building wasn't submitted to server yet
                    {
                        if (GameClient.Instance.ClientMapLoader != null)
                        {
                            GameClient.Instance.ClientMapLoader.RemoveCurrentBuildingReference(buildingList[i].logicalUnit);
                        }
                        // A construction or upgrade in progress is cancelled before the actor is
                        // destroyed, so the operate response and view state are unwound.
                        if (buildingList[i] is Building)
                        {
                            if (buildingList[i].logicalUnit.InBuildingProcess() || buildingList[i].logicalUnit.InUpgradingProcess())
                            {
                                Building building = buildingList[i] as Building;
                                NonSynchronizableActorManager.Instance.ResponseOnBuildingOperate(false, building.logicalUnit, building, false, true);
                                if (building.logicalUnit.InBuildingProcess())
                                {
                                    building.CancelCreating();
                                }
                                else
                                {
                                    building.CancelUpgrading();
                                }
                            }
                        }
                       LogicalWorld.Instance.DestroyActor(buildingList[i].logicalUnit);
                       shouldCloseCurrentWindow = true;
                    }
                }
            }

            // Create or replace pass, in the possibly reordered server order.
            for (int i = 0; i < unitInfoFromServer.buildings.Length; i++)
            {
                MapObjectData data = unitInfoFromServer.buildings[i];
                Unit unit = GetUnitByUniqueIndex(data.build_index);
                if (unit == null || !IsUnitSyncWithData(unit, data))
                {
                    // This building seems to be modified/deleted on server.
                    // Destroy original building on client.
                    if (unit != null && unit.logicalUnit != null && unit.logicalUnit.IsValid())
                    {
                        if (GameClient.Instance.ClientMapLoader != null)
                        {
                            GameClient.Instance.ClientMapLoader.RemoveCurrentBuildingReference(unit.logicalUnit);
                        }
                        if (unit is Building)
                        {
                            if (unit.logicalUnit.InBuildingProcess() || unit.logicalUnit.InUpgradingProcess())
                            {
                                Building building = unit as Building;
                                NonSynchronizableActorManager.Instance.ResponseOnBuildingOperate(false, building.logicalUnit, building, false, true);
                                if (building.logicalUnit.InBuildingProcess())
                                {
                                    building.CancelCreating();
                                }
                                else
                                {
                                    building.CancelUpgrading();
                                }
                                // The cancelled operation is also cleared from the
                                // operating-building record before a new one may be set below.
                                DataManager.Instance.ResetCurrentOperatingBuildingInfo(data.data, data.build_index, BuildingOperateType.BOT_None, true);
                            }
                        }
                        
                        LogicalWorld.Instance.DestroyActor(unit.logicalUnit);
                        shouldCloseCurrentWindow = true;
                    }

                    // Create new building.
                    bool shouldStartOperating = false;
                    // Construction times take priority over upgrade times. The operation is
                    // recorded before NewBuilding, and afterwards the new unit is looked up by
                    // index to start its operate response.
                    if (data.build_start_time != 0 || data.build_end_time != 0)
                    {
                        shouldStartOperating = true;
                        DataManager.Instance.SetCurrentOperatingBuildingInfo(data.data, data.build_index, BuildingOperateType.BOT_Create,
                            data.build_start_time, data.build_end_time, data.build_time_len);
                    }
                    else
                        if (data.upgrade_start_time != 0 || data.upgrade_end_time != 0)
                        {
                            shouldStartOperating = true;
                            DataManager.Instance.SetCurrentOperatingBuildingInfo(data.data, data.build_index, BuildingOperateType.BOT_Upgrade,
                                data.upgrade_start_time, data.upgrade_end_time, data.upgrade_time_len);
                        }
                    LogicalMapLoader.Instance.NewBuilding(data);
                    if (shouldStartOperating)
                    {
                        Unit buildingUnit = GetUnitByUniqueIndex(data.build_index);
                        if (buildingUnit != null)
                        {
                            NonSynchronizableActorManager.Instance.ResponseOnBuildingOperate(true, buildingUnit.logicalUnit);
                        }
                    }
                }
                else
                    if (unit != null && !IsResourceCollctingInfoSync(unit, data))
                    {
                        // A building whose structure is in sync can still differ in its collection
                        // counters, so only those are copied.
                        if (unit.logicalUnit != null)
                        {
                            unit.logicalUnit.mineCollectTime = data.mine_collect_time;
                            unit.logicalUnit.mineDisplayTime = data.mine_display_time;
                            unit.logicalUnit.unCollectNum = data.mine_uncollect_num;
                        }
                    }
            }
            // Closing every window keeps open GUI from pointing at a destroyed building.
            if (shouldCloseCurrentWindow)
            {
                GUIManager.Instance.CloseAllWindows();
            }
        }

        // Runs after both sync paths except the resource-only one, which returns early.
        OperationUtil.NotifyBuildingCheckShowUpgradeTips();
    }

    /// <summary>
    /// Sets both the collect and display time of the first transporter with this index. An unknown
    /// index changes nothing.
    /// </summary>
    public static void UpdateTransportMineTime(int index, uint time)
    {
        if (LogicalWorld.Instance.Game != null && LogicalWorld.Instance.Game.LogicalTransporters != null)
        {
            for (int i = 0; i < LogicalWorld.Instance.Game.LogicalTransporters.Count; ++i)
            {
                LogicalTransporter tranport = LogicalWorld.Instance.Game.LogicalTransporters[i];
                if (tranport.TransporterIndex == index)
                {
                    tranport.mineCollectTime = tranport.mineDisplayTime = time;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Finds a hero transporter of the given type whose hero is assigned but dead. That means troop
    /// data is present, the soldier type is set, the soldier count is 0, it is a hero and it is not
    /// training.
    /// </summary>
    public static Unit GetHeroTransporterWithDeadHero(int typeID)
    {
        for (int i = 0; i < buildingList.Count; ++i)
        {
            LogicalHeroTransporter logicalTransporter = buildingList[i].logicalUnit as LogicalHeroTransporter;
            if (logicalTransporter != null && logicalTransporter.data == typeID && logicalTransporter.TroopData != null &&
                logicalTransporter.TroopData.SoldierType != EUnitTypeID.None && logicalTransporter.TroopData.SoldierNum == 0 &&
                logicalTransporter.TroopData.IsHero && !logicalTransporter.TroopData.IsTraining)
            {
                return buildingList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first defence building. Without one it falls back to the first building in the
    /// list, and to null only when the list is empty.
    /// </summary>
    public static Unit GetDefenseUnitToAttack()
    {
        for (int i = 0; i < buildingList.Count; ++i)
        {
            Unit curUnit = buildingList[i];
            LogicalDefenseBuilding defenseBuilding = buildingList[i].logicalUnit as LogicalDefenseBuilding;
            if (defenseBuilding != null)
            {
                return curUnit;
            }
        }
        if (buildingList.Count > 0)
        {
            return buildingList[0];
        }
        return null;
    }
    #endregion

    #region CheckTutorial
    /// <summary>
    /// True means the tutorial currently forbids selecting this unit, and SelectUnit then returns
    /// without any change.
    /// </summary>
    private bool SelectUnit_CheckTutorial(Unit newUnit)
    {
        return MonoBehaviourSingleton<TutorialManager>.Instance.ShouldDisableSelection(newUnit != null ? newUnit.logicalUnit : null);
    }
    #endregion
}
