/*
 * Fills one page of a scrolling levels panel with a background sprite sized to the page height and
 * one building widget per world-map object. SetPVELevelContent and SetPVILevelContent choose the
 * sprite and the object list, then both call UpdateLevelContent. UpdateLevelContent reuses pooled
 * WorldMapBuilding instances, creates more from a shared prefab, and hides any left over. A static
 * cache keyed by object id is shared by all instances; SetBuilding compares new data against it to
 * choose a clear or fly-in animation before the cache is updated. The lookup helpers search only
 * active buildings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelsPanelContent : MonoBehaviour, IUIPageScrollViewItemView 
{
	public UIWidget Widget;
	public UI2DSprite BackGroundSprite;
	public GameObject BuildingsNode;
	public Sprite[] LevelSprites;
	public LevelsPanelBuildingButtonController BuildingButtonController;
	public int ContentWidth;
	public int ContentHeight;

	protected UIDragScrollView DragScrollView;
	protected WorldMapObject.WorldTypePVIMode pviMode = WorldMapObject.WorldTypePVIMode.None;
	
	/// <summary>
	/// Static, so every LevelsPanelContent instance shares it. During a refresh it still holds the
	/// previous refresh's data, which SetBuilding compares against before UpdateLevelContent
	/// overwrites it.
	/// </summary>
	public static Dictionary<int, WorldMapObject> cacheWorldMapObjects = new Dictionary<int,WorldMapObject>();
	
	protected BoxCollider boxCollider;

	public GameObject [] normalIsland;
	public GameObject [] eliteIsland;

	protected int pveLevel;
	
	public bool enableContentEditor = false;
	
	public GameObject buildingContainer = null;
	
	/// <summary>
	/// Pool of building widgets whose indices line up with the current world-map object list;
	/// entries past that list's length stay inactive for reuse.
	/// </summary>
	private List<WorldMapBuilding> buildingList = null;
	const int BUILDING_DEPTH = 20;
	/// <summary>
	/// Indices into LevelSprites for the two PVI modes; PVE pages index LevelSprites by level
	/// directly.
	/// </summary>
	const int PVI_BACKGROUND_SPRITE_INDEX = 21;
	const int PVC_BACKGROUND_SPRITE_INDEX = 22;
	private GameObject buildingPrefab = null;
	
	private void Awake()
	{
		// Both components are read from Widget's object, so Widget must be assigned before Awake;
		// EnableDrag tolerates a missing UIDragScrollView, but UpdateLevelContent needs the
		// BoxCollider.
		boxCollider = Widget.GetComponent<BoxCollider>();
		DragScrollView = Widget.GetComponent<UIDragScrollView>();
	}

    public void SetPVELevelContent(int inLevel)
	{
		pveLevel = inLevel;
		
		// inLevel must be a valid index into LevelSprites; no range check is made here.
		Sprite bgSprite = LevelSprites[inLevel];
		List<WorldMapObject> worldMapObjectList = LogicalWorld.Instance.TheWorldMap.GetPVEWorldMapObjects(pveLevel);
		
        UpdateLevelContent(bgSprite, worldMapObjectList);
	}

	public void SetPVILevelContent(WorldMapObject.WorldTypePVIMode mode)
	{
		this.pviMode = mode;
	
		// get background sprite
		// =====================
		int bgSpriteIndex = 0;
		switch (this.pviMode)
		{
			case WorldMapObject.WorldTypePVIMode.NpcOccupied:
			    bgSpriteIndex = PVI_BACKGROUND_SPRITE_INDEX;
			    break;
			case WorldMapObject.WorldTypePVIMode.Endless:
			    bgSpriteIndex = PVC_BACKGROUND_SPRITE_INDEX;
			    break;
		}
		Sprite bgSprite = null;
		if ((bgSpriteIndex >= 0) && (bgSpriteIndex < LevelSprites.Length))
		{
    		bgSprite = LevelSprites[bgSpriteIndex];	
		}
		if (bgSprite == null)
		{
		    WICore.GeneralWarning(string.Format("the background sprite at index {0} is null", bgSpriteIndex));
		}
		// get world map objects
		// =====================
		List<WorldMapObject> worldMapObjectList = LogicalWorld.Instance.TheWorldMap.GetPVIWorldMapObjects(this.pviMode);
		
        UpdateLevelContent(bgSprite, worldMapObjectList);
	}
	
    private void UpdateLevelContent(Sprite backgroundSprite, List<WorldMapObject> worldMapObjects)
    {		
		if (buildingList == null)
		{
			buildingList = new List<WorldMapBuilding>();
		}
		if (buildingPrefab == null)
		{
			buildingPrefab = AssetStoreUtil.FindAsset(EAssetTypeID.WBuildGUIContainer);
		}
		
		int backgroundHeight = ContentHeight;
		
		// Width keeps the sprite's aspect ratio at the fixed ContentHeight and is rounded up; a
		// 20x10 sprite at height 640 gives 1280.
		int backgroundWidth = Mathf.CeilToInt(backgroundSprite.bounds.size.x * backgroundHeight / backgroundSprite.bounds.size.y);
		ContentWidth = backgroundWidth;
		
		Widget.width = ContentWidth;
		Widget.height = ContentHeight;
		
		BackGroundSprite.height = backgroundHeight;
		BackGroundSprite.width = backgroundWidth;

		BackGroundSprite.sprite2D = backgroundSprite;
		
		// The collider is resized to cover the whole background.
		boxCollider.size = new Vector2(backgroundWidth, backgroundHeight);
			
		if (LogicalWorld.Instance.TheWorldMap != null)
		{	
			int buildingListLength = 0;
			if (worldMapObjects != null)
			{
				buildingListLength = worldMapObjects.Count;
			}
			// If the pool is smaller than the list, every pooled building is reused and the rest
			// are instantiated; otherwise the first buildingListLength are reused and the surplus
			// is deactivated and renamed building_cache. With 3 pooled and 5 objects, indices 0-2
			// are reused and 3-4 are created.
			if (buildingList.Count < buildingListLength)
			{
				for (int index = 0; index < buildingList.Count; index++)
				{
					SetBuilding(worldMapObjects[index], buildingList[index]);
				}
				for (int index = buildingList.Count; index < buildingListLength; index++)
				{
					// New buildings are parented under buildingContainer, and SetBuilding runs on
					// them before the UIWidget is added.
					GameObject buildingGameObject = NGUITools.AddChild(buildingContainer, buildingPrefab);
					WorldMapBuilding building = buildingGameObject.GetComponent<WorldMapBuilding>();
					
					buildingList.Add(building);
					
					SetBuilding(worldMapObjects[index], building);
					
					if (buildingGameObject != null)
					{
						UIWidget widget = buildingGameObject.AddComponent<UIWidget>();
						widget.depth = BUILDING_DEPTH;
						widget.width = 2;
						widget.height = 3;
					}
				}
			}
			else
			{
				for (int index = 0; index < buildingListLength; index++)
				{
					SetBuilding(worldMapObjects[index], buildingList[index]);
				}
				for (int index = buildingListLength; index < buildingList.Count; index++)
				{
					if (buildingList[index].gameObject.activeSelf)
					{
						buildingList[index].gameObject.SetActive(false);
						buildingList[index].name = "building_cache";
					}
				}
			}
			
			// This runs after every SetBuilding call, so those comparisons saw the previous
			// refresh's cache entries. Each entry is then added or replaced by id.
			for (int index = 0; index < buildingListLength; index++)
			{
				WorldMapObject worldMapObjectData = buildingList[index].worldMapData;
				
				if (worldMapObjectData == null) continue;
				
				// save into cache
				if ((cacheWorldMapObjects.ContainsKey(worldMapObjectData.id) == false))
				{
					cacheWorldMapObjects.Add(worldMapObjectData.id, worldMapObjectData);
				}
				else
				{
					cacheWorldMapObjects[worldMapObjectData.id] = worldMapObjectData;
				}
			}

		}
    }
	
	private void SetBuilding(WorldMapObject buildingData, WorldMapBuilding building)
	{
		// The map location is converted to Unity units, then y and z are swapped: its z becomes
		// the panel's y and its y becomes z.
		Vector3 t = WICore.HundredfoldIntCoordToUnityCoord(buildingData.location);
		Vector3 p = new Vector3(t.x, t.z, t.y);
		
		building.transform.localPosition = p;
		
		if (building != null)
		{
			building.name = "building_"+buildingData.mapID;
			
			var dataCache = cacheWorldMapObjects.ContainsKey(buildingData.id) ? cacheWorldMapObjects[buildingData.id] : null;
			
			// Free islands flagged to hide still get their data assigned, so the cache still
			// records them, but they stay inactive.
			if (buildingData.IsIslandFree() && buildingData.IsHideWhenFree())
			{
				building.SetWorldMapObject(buildingData, true);
				// do nothing - set building inactive
				if (building.gameObject.activeSelf)
				{
					building.gameObject.SetActive( false );
				}
				
			}
			else
			{
				// check new clear building created
				bool bool_newClearCreated = 
					dataCache != null && 
						dataCache.id > 0 && 
							dataCache.id == buildingData.id && 
								(dataCache.state != buildingData.state ||
								(buildingData.state == WorldMapObject.STATE_ISLAND_FREE &&
								 			buildingData.starRating > dataCache.starRating)
								);
				// A change counts as new when the cached entry with the same positive id has a
				// different state, or the island is now free with a higher starRating than cached.
				// For example, cached starRating 1 and now free with 2 counts as a new clear.
				// Animations play only while this page is active in the hierarchy.
				if (bool_newClearCreated && this.gameObject.activeInHierarchy && 
					buildingData.state == WorldMapObject.STATE_ISLAND_FREE)
				{
					building.EnableDisplayFlag(false);
				}

				if (bool_newClearCreated)
				{
					building.SetWorldMapObject(buildingData, true);
				}
				else
				{
					building.SetWorldMapObject(buildingData, true);
				}
				
				if (bool_newClearCreated && this.gameObject.activeInHierarchy)
				{
					// Cleared islands get the success animation with stars hidden meanwhile; any
					// other state change gets the fly-in scaling. Both coroutines hide the
					// building at end of frame and show it again after 1 second.
					if (buildingData.state == WorldMapObject.STATE_ISLAND_FREE)
					{
						if (building.gameObject.activeSelf == false)
						{
							building.gameObject.SetActive( false );
						}
						
						building.IsDisplayingStars = false;
						
						// play animation - clear building
						StartCoroutine(DelayDisplayingSuccessAnimation(building, 1f));
					}
					else
					{
						if (building.gameObject.activeSelf)
						{
							building.gameObject.SetActive( false );
						}
						
						// play animation - fly in new building
						StartCoroutine(DelayScalingUp(building, 1f));
					}
				}
				else
				{
					// With no detected change, the building is simply shown.
					if (building.gameObject.activeSelf == false)
					{
						building.gameObject.SetActive( true );
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Hides the building at the end of the current frame, waits delay seconds, then reactivates it
	/// and starts the scale-up, unless the button reference is gone.
	/// </summary>
	protected IEnumerator DelayScalingUp(IWorldMapBuildingButton buildingButton, float delay)
	{
	    yield return new WaitForEndOfFrame();
	    ((MonoBehaviour)buildingButton).gameObject.SetActive( false );
	    yield return new WaitForSeconds(delay); 
	    if (buildingButton != null)
	    {
	        ((MonoBehaviour)buildingButton).gameObject.SetActive( true );
	        buildingButton.BeginScalingUp( 1f ); 
	    }
	}			
	
	protected IEnumerator DelayDisplayingSuccessAnimation(IWorldMapBuildingButton buildingButton, float delay)
	{
	    yield return new WaitForEndOfFrame();
	    ((MonoBehaviour)buildingButton).gameObject.SetActive( false );
	    yield return new WaitForSeconds(delay); 
	    if (buildingButton != null)
	    {
	        ((MonoBehaviour)buildingButton).gameObject.SetActive( true );
	        buildingButton.DisplaySuccessAnimation(); 
	    }
	}
	
	public void EnableDrag(bool enable)
	{
		// Writes only when the value changes; a missing UIDragScrollView is ignored.
		if (DragScrollView != null && DragScrollView.enabled != enable)
		{
			DragScrollView.enabled = enable;
		}
	}
	
	void OnPress(bool isPressed)
	{
		if(isPressed){
			// Any press on the page closes the open popup tooltips.
			GUIManager.Instance.GUICommonController.HideAllPopupTooltips(null, false, true);
		}
	}
	
	public void OnLevelsPanelBuildingClicked(int mapId, Vector3 screenPosition)
	{
		if (BuildingButtonController != null)
		{
			// The result is used without a null check, so mapId must exist on the world map.
			WorldMapObject worldMapData = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(mapId);
			// Endless-level bases show popup buttons only when enabled. Otherwise a tooltip
			// explains why: the required radar level if the player's is lower, else the opening
			// time.
			if(worldMapData.IsEndlessLevelBase())
			{
				if(worldMapData.IsEndlessLevelEnable())
				{
					BuildingButtonController.DisplayPopupButtons(worldMapData, screenPosition );
				}else{
					
					string targetContent = null;
					if(DataManager.Instance.GetRadarLevel() < worldMapData.radarLevel)
					{
						targetContent = L10NUtil.GetRequiredRadarLevel(worldMapData.radarLevel);
					}else{
						targetContent = L10NUtil.GetEndlessLevelOpenTime(worldMapData.id);
					}
					
					GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(targetContent,screenPosition, UIWidget.Pivot.Center, 250, null);
				}
			}else{
			BuildingButtonController.DisplayPopupButtons(worldMapData, screenPosition );

		}
	}
	}
	
	public int GetContentWidth()
	{
		return this.ContentWidth;
	}
	
	public int GetContentHeight()
	{
		return this.ContentHeight;
	}
	
	/// <summary>
	/// Linear scan of the pool in which hidden entries never match; the first active building with
	/// the mapID wins.
	/// </summary>
	public IWorldMapBuildingButton GetWorldMapBuildingButton(int mapID)
	{
		if (buildingList == null)
		{
		    return null;
		}
		
		for (int i = 0, buildingListLength = buildingList.Count; i < buildingListLength; ++i)
		{
			if (buildingList[i] != null && buildingList[i].gameObject != null && 
			    buildingList[i].gameObject.activeSelf && buildingList[i].worldMapData != null && 
			    buildingList[i].worldMapData.mapID == mapID)
			{
				return buildingList[i];
			}
		}
		return null;
	}
	
	public IWorldMapBuildingButton GetBuildingButtonForStarRating(int targetStarRating, int mapIDException = -1)
	{
		if (buildingList == null)
		{
		    return null;
		}
		
		for (int i = 0, buildingListLength = buildingList.Count; i < buildingListLength; ++i)
		{
			WorldMapBuilding building = buildingList[i];
			
			if (building != null && building.gameObject != null && 
			    building.gameObject.activeSelf && building.worldMapData != null && 
			    building.worldMapData.starRating == targetStarRating)
			{
				// A negative mapIDException turns off the exclusion; otherwise the first active
				// building with that rating and a different mapID is returned.
				if (mapIDException < 0 || building.worldMapData.mapID != mapIDException)
				{
				    return building;
				}
			}
		}
		return null;
	}	
}
