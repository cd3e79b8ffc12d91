/*
 * Creates and tracks the world map building buttons and rescales their labels as the camera zooms.
 * World map events drive it: object-created events make or update one button for each object id in
 * worldMapBuildingButtons. Data-ready events reset the loader's buttons. The destroy-scene event
 * tears the whole hierarchy down and clears the dictionary. OnToggleToWorldMap hooks camera
 * movement while the map is shown, and each move feeds the current field of view to every enabled
 * button through DoTextFit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldMapInGameGUIController : MonoBehaviour
{
    /// <summary>
    /// Loaded on the first object-created event and reused for every building after that.
    /// </summary>
    protected GameObject buildingPrefab;
	public Transform buildingRootTransform;

    public CameraControllerParams CameraControllerParams;
    /// <summary>
    /// Keyed by WorldMapObject.id, filled only by EventWorldMapObjectCreated and emptied on unload
    /// or destroy.
    /// </summary>
    private Dictionary<int, IWorldMapBuildingButton> worldMapBuildingButtons = new Dictionary<int, IWorldMapBuildingButton>();
    private int ReceiveWorldMapDataListCount = 0;
    /// <summary>
    /// Field of view at the last label rescale; 0 until the first rescale happens.
    /// </summary>
    private float lastFOV = 0;
    public float ChangeTextSizeMinFovSpan = 0.15f;
	
	// Use this for initialization
	void Start ()
	{
        // Tells GUIManager the world map has started as soon as this component's first frame
        // begins.
        GUIManager.Instance.OnWorldMapStart();
	}
    
	new public void OnEnable()
	{
		LogicalWorld.Instance.TheWorldMap.EventWorldMapObjectCreated += EventWorldMapObjectCreated;
		LogicalWorld.Instance.TheWorldMap.EventWorldMapDataReady += EventWorldMapDataReady;
        LogicalWorld.Instance.TheWorldMap.EventLDestroyWorldMapScene += EventLDestroyWorldMapScene;
	}

	new public void OnDisable()
	{
		LogicalWorld.Instance.TheWorldMap.EventWorldMapObjectCreated -= EventWorldMapObjectCreated;
		LogicalWorld.Instance.TheWorldMap.EventWorldMapDataReady -= EventWorldMapDataReady;
        LogicalWorld.Instance.TheWorldMap.EventLDestroyWorldMapScene -= EventLDestroyWorldMapScene;
	}
	                                         
	void OnDestroy()
	{
		// Drops references to buttons whose GameObjects are being destroyed along with the scene.
		worldMapBuildingButtons.Clear ();
	}

    protected void EventWorldMapObjectCreated(WorldMapObject theNewlyCreated, bool isBatch = true)
    {
        if (buildingPrefab == null)
        {
            buildingPrefab = AssetStoreUtil.FindAsset(EAssetTypeID.WBuildContainer);
        }
        int id = theNewlyCreated.id;
        IWorldMapBuildingButton worldMapBuildingButton = null;

        // A repeated id updates the existing button in place, so an object never gets a second
        // building.
        if (worldMapBuildingButtons.ContainsKey(id))
        {
            worldMapBuildingButton = worldMapBuildingButtons[id];
            worldMapBuildingButton.SetWorldMapObject(theNewlyCreated, false);
        }
        else
        {
            // Free islands flagged to hide get no button and nothing is stored, so a later event
            // for the same id runs this check again.
            if (theNewlyCreated.IsIslandFree() && theNewlyCreated.IsHideWhenFree())
            {
                return;
            }
            Vector3 worldPosition = WICore.HundredfoldIntCoordToUnityCoord(theNewlyCreated.location);
            // Places the building on a fixed height just above the ground plane.
            worldPosition.y = 0.02f;
            GameObject newBuilding = UnitManager.InstantiateWorldMapObject(buildingPrefab, theNewlyCreated, worldPosition, CameraController.cameraRot);

            if (newBuilding == null)
            {
                WICore.InternalError(string.Format("Can't instantiate gameobject with prefab {0}", theNewlyCreated.dataID));

                return;
            }
			
            Transform newBuildingTransform = newBuilding.transform;
            Vector3 eulerAngles = newBuildingTransform.localRotation.eulerAngles;
            // Keeps the instantiated object's local Y and Z angles but forces X to 90. The world
            // rotation is then reset to identity and rotated by those angles, so the result does
            // not depend on the parent's rotation.
            eulerAngles.x = 90;

            // Adds the object id to the name, e.g. a prefab named Island becomes "Island(42)" for
            // id 42.
            newBuilding.name = string.Format("{0}({1})", newBuilding.name, theNewlyCreated.id);
            newBuildingTransform.parent = buildingRootTransform;
            newBuildingTransform.rotation = Quaternion.identity;
            newBuildingTransform.Rotate(eulerAngles);

            BaseWorldMapBuilding building = newBuilding.GetComponent<BaseWorldMapBuilding>();
            worldMapBuildingButton = building as IWorldMapBuildingButton;
            // Only buildings that implement IWorldMapBuildingButton are tracked. Other instances
            // stay in the scene but get no label fitting and no lookup.
            if (worldMapBuildingButton != null)
            {
                worldMapBuildingButton.SetWorldMapObject(theNewlyCreated, false);
            	worldMapBuildingButtons.Add(id, worldMapBuildingButton);
			}
        }
    }

    /// <summary>
    /// Keeps the button hidden for delay seconds, then shows it and starts its scale-up. The casts
    /// assume the button is a MonoBehaviour.
    /// </summary>
    protected IEnumerator DelayScalingUp(IWorldMapBuildingButton buildingButton, float delay)
	{
		((MonoBehaviour)buildingButton).gameObject.SetActive(false);
		yield return new WaitForSeconds (delay);
		if (buildingButton != null) {
			((MonoBehaviour)buildingButton).gameObject.SetActive(true);
			buildingButton.BeginScalingUp (1);
		}
	}

    protected void EventWorldMapDataReady(bool isCachedData)
	{
        // Counts data-ready events since the last unload, which sets it back to 0.
        ReceiveWorldMapDataListCount++;
		LogicalSyncManager.ClearExtraInfoForReplayMode ();
		if(GUIManager.Instance.WorldMapSceneGUILoader != null)
		{
            GUIManager.Instance.WorldMapSceneGUILoader.worldMapBuildingButtonController.ResetWorldMapBuildingButtons();
		}
	}
	
    protected void EventLDestroyWorldMapScene()
	{
		// Clears this controller's own state before asking the scene loader to unload its part.
		UnloadWorldMap();
		if(GUIManager.Instance.WorldMapSceneGUILoader != null)
		{
			GUIManager.Instance.WorldMapSceneGUILoader.UnloadWorldMap();
		}
    }

    protected void UnloadWorldMap()
	{
		ReceiveWorldMapDataListCount = 0;
		if (buildingRootTransform != null) {
			// Destroys the top-level ancestor of the building root, so the whole hierarchy that
			// holds the buildings goes at once, not only the root transform.
			DestroyImmediate (buildingRootTransform.root.gameObject);			
		}
		// The dictionary must be emptied here because every button it held was just destroyed.
		worldMapBuildingButtons.Clear();

		// Reset the GUI showing elements.
		if (GUIManager.Instance.WorldMapSceneGUILoader != null) {
			GUIManager.Instance.WorldMapSceneGUILoader.Reset();
		}
	}

    public void OnToggleToWorldMap(bool isShowWorldMap)
    {
        if (isShowWorldMap)
        {
            CameraController.OnCameraMove += OnCameraMove;
            // A camera touch handler is added only when no touch delegate profiles are registered,
            // so an existing input profile is not doubled.
            if (InputManager.Instance.IsTouchDelegateProfilesEmpty())
            {
                GUIManager.Instance.GetCurrentCameraController().AddCameraTouchHandler();
            }
        }
        else
        {
            // Unsubscribing while the map is hidden stops label refits for camera moves in other
            // scenes.
            CameraController.OnCameraMove -= OnCameraMove;
        }
    }

    void OnCameraMove()
    {
        // Requires both a scene loader and the static isInWorldMap flag, which OnReturnHomeClick
        // clears before loading home.
        if (GUIManager.Instance.WorldMapSceneGUILoader != null && WorldMapSceneGUILoader.isInWorldMap)
        {
            DoTextFit(false);
        }
    }

    void DoTextFit(bool ignoreLastFov = false)
    {
        CameraController cameraController = GUIManager.Instance.GetCurrentCameraController();
        if (cameraController != null)
        {
            float fov = cameraController.CurrentFov;
            float minFOV = cameraController.camMinFOV;
            float maxFOV = cameraController.camMaxFOV;      
            CheckWorldMapBuildingButtonTextSize(fov, minFOV, maxFOV, ignoreLastFov);
            // lastFOV only advances when the labels were rescaled, so slow zooming accumulates
            // until the span exceeds the minimum.
            if (ignoreLastFov || Mathf.Abs(lastFOV - fov) > ChangeTextSizeMinFovSpan)
            {
                lastFOV = fov;
            }
        }
    }

    void CheckWorldMapBuildingButtonTextSize(float currentFOV, float minFOV, float maxFOV, bool ignoreLastFov)
    {
        // Example with ChangeTextSizeMinFovSpan 0.15: lastFOV 0.5 and current 0.6 give a span of
        // 0.1, so nothing is rescaled. A later current of 0.7 gives 0.2, so every button rescales
        // from 0.5 to 0.7. ignoreLastFov forces a rescale at any span.
        float span = Mathf.Abs(lastFOV - currentFOV);
        if (((lastFOV != currentFOV) && span > ChangeTextSizeMinFovSpan) || ignoreLastFov)
        {
            foreach (IWorldMapBuildingButton buildingButton in worldMapBuildingButtons.Values)
            {
                // Disabled button components are skipped. The cast assumes every stored button is
                // a MonoBehaviour.
                if (buildingButton != null && ((MonoBehaviour)buildingButton).enabled)
                {
                    buildingButton.AutoFitScaleWithFOV(lastFOV, currentFOV, minFOV, maxFOV);
                }
            }
        }
    }

	/// <summary>
	/// Gets the world map building button by mapID. Return null, if there is no world map object with such mapID
	/// </summary>
	/// <returns>The world map building button.</returns>
	/// <param name="mapId">Map id.</param>
	public IWorldMapBuildingButton GetWorldMapBuildingButton(int mapId)
	{
		IWorldMapBuildingButton buildingButton = null;
		// Looks the key up in worldMapBuildingButtons, which is filled by object id in
		// EventWorldMapObjectCreated; a missing key returns null.
		if(worldMapBuildingButtons.ContainsKey(mapId))
		{
			buildingButton = worldMapBuildingButtons[mapId];
		}
		return buildingButton;
	}
}
