/*
 * Draws and drives the visual side of a base editor whose rules live in LogicalInGameEditor. Start
 * builds a full-map grid mesh, arrow sprites, edge lines and an optional landing-line mesh, then
 * registers touch handlers with InputManager and CameraController and subscribes to the logical
 * editor's events. Touches are turned into ground points and passed to the logical editor, which
 * answers through events; the handlers recolour the selected building, move arrows, and mark the
 * grid stale through isGridUpToDate. Update rebuilds occupancy and the grid mesh while something
 * is selected or an edit mode is active. The map can be saved and reloaded from the loader's unit
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class InGameEditor : MonoBehaviour
{
	/// <summary>
	/// Holds the lists of spawned GameObjects (allBuildings, allTraps, allObstacles,
	/// allStaticUnits) that selection, deletion, defence totals and saving walk through.
	/// </summary>
	public MapLoader loader;
	private bool showDesignerMenu = false;
	
	/// <summary>
	/// Full-map grid mesh built in Start; each cell owns four consecutive vertices, and only its
	/// index buffers change afterwards.
	/// </summary>
	private Mesh mesh;
	private Vector3[] vertices;
	private Vector2[] uvs;
	/// <summary>
	/// GameObject in loader.allStaticUnits whose Unit matches the logical editor's current
	/// selection, or null when nothing is selected.
	/// </summary>
	private GameObject selectedBuilding = null;
	/// <summary>
	/// Single reusable cell mesh for the selected building's footprint; it is reparented to
	/// whichever building is selected and destroyed in OnDestroy.
	/// </summary>
	private GameObject selectedBuildingGrid = null;
	private TouchDelegateGroup touchDelegateGroup;
	
	/// <summary>
	/// Map size in cells, copied from LogicalMapLoader in Start; every vertex and index array here
	/// is sized from these two values.
	/// </summary>
	private int BuildingAreaHeight;
	private int BuildingAreaWidth;
	
	/// <summary>
	/// Found in Start from the main camera's root object; every screen-to-ground conversion goes
	/// through it.
	/// </summary>
	protected CameraController cameraController;
	/// <summary>
	/// The one touch the editor currently follows; set when a touch is captured and cleared on
	/// touch-up, so a second touch is refused while it is set.
	/// </summary>
	public UnifiedTouch managedTouch;
	/// <summary>
	/// Set by outside code before Start runs, because Start subscribes to its events straight away.
	/// </summary>
	[HideInInspector]
	public LogicalInGameEditor logicalEditor;
	
	// Arrows indicaes moving directions
	private GameObject leftArrow;
	/// <summary>
	/// Each arrow is a separate instantiated sprite object that UpdateArrows places around the
	/// selected building.
	/// </summary>
	private GameObject rightArrow;
	private GameObject upArrow;
	private GameObject downArrow;
	private const int MAX_LANDING_LINE = 4;
	/// <summary>
	/// Created only in designer mode, so UpdateLineMesh depends on shouldDrawLandingLine being true
	/// only in that mode.
	/// </summary>
	private GameObject LineMeshGameObject;
	private Mesh LineMesh;
	
	[HideInInspector]
	public Texture GridTextureNormal;
	
	[HideInInspector]
	public Texture GridTextureRed;
	
	[HideInInspector]
	public Texture GridTextureGreen;

	/// <summary>
	/// Stays unset when the loader has no move sound asset; OnMovebuildingByOneGrid checks it
	/// before use.
	/// </summary>
	private FMOD.Studio.EventInstance moveBuildingSoundEventInstance;
	
	private const int GRID_EDGE_LINE_NUM = 4;
	/// <summary>
	/// Four edge lines, stored as pairs of GameObject and LineRenderer at the same index.
	/// </summary>
	private GameObject[] gridEdgeLineRendererGameObjects;
	private LineRenderer[] gridEdgeLineRenderers;
	
	/// <summary>
	/// Index buffer shared by both grid submeshes, allocated on first use with room for six indices
	/// per map cell and reused on every rebuild.
	/// </summary>
	private int[] gridIndices = null;
	/// <summary>
	/// Write position into gridIndices; AddGridIndex advances it and
	/// FillGridIndicesWithZeroToArrayEnd pads the rest of the array.
	/// </summary>
	private int gridIndicesCnt;
	/// <summary>
	/// Dirty flag: every logical-editor event handler clears it, and UpdateGridMesh rebuilds the
	/// index buffers only while it is false, then sets it.
	/// </summary>
	private bool isGridUpToDate = false;
	
	public enum BuildingItemType
	{
		BIT_None = 0,
		BIT_Normal,
		BIT_Obstacle,
		BIT_Trap,
	}
	
	struct BuildCommand
	{
		public int objectID;
		public BuildingItemType type;
		public int buildingLevel;
	}
	
	/// <summary>
	/// Filled only by AddBuldingCmd; nothing in this class reads it back.
	/// </summary>
	private BuildCommand uncompletedBuildingCmd = new BuildCommand();
	
	// Use this for initialization
	void Start ()
	{
		// Order matters below: the grid mesh must exist before its renderer materials are set, and
		// the arrows must exist before HideArrows runs.
		WICore.GeneralLog("InGameEditor Start");
		
		Mesh newMesh = new Mesh();
		newMesh.subMeshCount = 2;
		
		// Vertex layout: cell (j, i) covers the unit square from (j, 0, i) to (j+1, 0, i+1) with
		// corners in order (0,0), (0,1), (1,1), (1,0), and the whole texture is mapped onto each
		// cell.
		BuildingAreaWidth = LogicalMapLoader.Instance.AreaWidth;
		BuildingAreaHeight = LogicalMapLoader.Instance.AreaHeight;
		
		// A 40 by 30 area, for example, gives 1200 cells and 4800 vertices; no indices are set
		// here, so nothing is drawn until UpdateGridMesh fills them.
		vertices = new Vector3[BuildingAreaHeight * BuildingAreaWidth * 4];
		uvs = new Vector2[BuildingAreaHeight * BuildingAreaWidth * 4];
		
		int v = 0;
		for(int j = 0; j < BuildingAreaWidth; j++)
		{
			for(int i = 0; i < BuildingAreaHeight; i++)
			{
				vertices[v] = new Vector3(j, 0, i);
				vertices[v+1] = new Vector3(j, 0, i+1);
				vertices[v+2] = new Vector3(j+1, 0, i+1);
				vertices[v+3] = new Vector3(j+1, 0, i);
				
				uvs[v] = new Vector2(0, 0);
				uvs[v+1] = new Vector2(0, 1);
				uvs[v+2] = new Vector2(1, 1);
				uvs[v+3] = new Vector2(1, 0);
				
				v+=4;
			}
		}
		
		newMesh.vertices = vertices;
		newMesh.uv = uvs;
		newMesh.RecalculateBounds();
		
		MeshFilter filter = transform.GetComponent<MeshFilter>();
		filter.mesh = newMesh;
		mesh = newMesh;
		
		// Slot 0 uses the grid texture for the free-cell submesh; slot 1 is a flat translucent
		// yellow used by submesh 1 for area-type-1 cells.
		Material[] materials = new Material[3];

		
		Material material = new Material(Shader.Find("Sprites/Default"));
		material.mainTexture = GridTextureNormal;
		material.color = new Color(1, 1, 1, 1);
		materials[0] = material;

		Material materialGreen = new Material(Shader.Find("Sprites/Default"));
		materialGreen.color = new Color(0.8f, 0.8f, 0, 0.8f);
		materials[1] = materialGreen;		
		
		transform.GetComponent<MeshRenderer>().materials = materials;
		
		showDesignerMenu = false;
		
		
		// The first group goes to InputManager and catches touches that begin over an NGUI
		// collider; the second group is handed to CameraController for touches on the ground.
		touchDelegateGroup = new TouchDelegateGroup(new InputManagerTouchStartedHandler(OnNGUITouchStarted),
														 new InputManagerTouchOngoingHandler(OnNGUITouchOngoing),
														 new InputManagerTouchFinishedHandler(OnNGUITouchFinished));

		InputManager.Instance.AddTouchHandler( EInputLayer.None, 0, touchDelegateGroup );
		
		cameraController = Camera.main.transform.root.gameObject.GetComponent<CameraController>();
		cameraController.OnClickForInGameEditor += ProcessClick;
		cameraController.OnTestClickOnSelectedUnitForInGameEditor += TestClickOnSelectedUnit;
		cameraController.DelegateGroupForInGameEditor = new TouchDelegateGroup(new InputManagerTouchStartedHandler(OnTouchStarted),
														 new InputManagerTouchOngoingHandler(OnTouchOngoing),
														 new InputManagerTouchFinishedHandler(OnTouchFinished));
		
		
		// Each subscription here is undone in OnDestroy; a new handler must be removed there as
		// well.
		logicalEditor.eventStaticObjectSelected += OnBuildingSelected;
		logicalEditor.EventUnitPermanentlyMoved += OnUnitPermanentlyMoved;
		logicalEditor.EventUnitTemporaryMoved += OnUnitTemporaryMoved;
		logicalEditor.EventUnitPlaceTestResultChanged += OnUnitPlaceTestResultChanged;
		logicalEditor.eventHittestForTree += eventHittestForTree;
		logicalEditor.eventSelectedBuildingMoveStarted += OnBuildngMoveStarted;
		logicalEditor.eventMoveBuildingSoundEffect += OnMovebuildingByOneGrid;

		// Landing lines are stored in the map as hundredfold integer positions, so each end is
		// converted to Unity units, and its x and z are passed as the editor's x and y.
		for(int i = 0; i < MAX_LANDING_LINE;i++)
		{
			HundredfoldIntPosition iStart;
			HundredfoldIntPosition iEnd;
			LogicalMapLoader.Instance.GetShipLandingLine(i, out iStart, out iEnd);
			Vector3 uStart = WICore.HundredfoldIntCoordToUnityCoord(iStart);
			Vector3 uEnd = WICore.HundredfoldIntCoordToUnityCoord(iEnd);
			logicalEditor.InitShipLandingLine(i, uStart.x, uStart.z, uEnd.x, uEnd.z);
		}
		
		CreateArrows();
		// HideArrows also disables the edge line renderers, which do not exist yet;
		// EnableGridEdgeLineRenderers checks the array for null, so the call is harmless here.
		HideArrows();
		HideGridMesh();
		
		if(logicalEditor.IsDesignerMode)
		    CreateLineMesh();
		
		CreateGridEdgeLineRenderers();
		EnableGridEdgeLineRenderers(false);

		if (loader.moveBuildingSoundAsset != null)
		{
			moveBuildingSoundEventInstance = FMOD_StudioSystem.instance.GetEvent(loader.moveBuildingSoundAsset.id);
		}
		
		WICore.GeneralLog("In game editor starting.");
	}
	
	/// <summary>
	/// Sets up an empty eight-vertex mesh, two vertices for each of the four landing lines;
	/// UpdateLineMesh fills in the positions and indices.
	/// </summary>
	private void CreateLineMesh()
	{
		LineMeshGameObject = new GameObject("LineMeshGameObject");
		LineMeshGameObject.AddComponent<MeshFilter>();
		LineMeshGameObject.AddComponent<MeshRenderer>();
		LineMeshGameObject.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Transparent/Diffuse"));
		LineMesh = new Mesh();
		LineMeshGameObject.GetComponent<MeshFilter>().mesh = LineMesh;
		
		LineMesh.subMeshCount = 1;
		LineMesh.vertices = new Vector3[8];
		LineMesh.uv = new Vector2[8]{new Vector2(),new Vector2(),new Vector2(),new Vector2(),new Vector2(),new Vector2(),new Vector2(),new Vector2()};
	}
	
	/// <summary>
	/// Rebuilds the landing-line mesh from the logical editor's current lines, line i using
	/// vertices 2i and 2i+1.
	/// </summary>
	private void UpdateLineMesh()
	{
		LineMeshGameObject.GetComponent<MeshRenderer>().enabled = true;
		Vector3[] vertices = new Vector3[MAX_LANDING_LINE * 2];
		for(int i = 0; i < MAX_LANDING_LINE;i++)
		{
			float fromX;
			float fromY;
			float toX;
			float toY;
			logicalEditor.GetLandingLine(i, out fromX, out fromY, out toX, out toY);
			vertices[i * 2] = new Vector3(fromX, 0, fromY);
			vertices[i * 2 + 1] = new Vector3(toX, 0, toY);
		}
		LineMesh.vertices = vertices;
		
		int[] indices = new int[MAX_LANDING_LINE * 2];
		// Indices 0..7 in order under MeshTopology.Lines give pairs (0,1), (2,3), (4,5), (6,7),
		// one segment for each landing line.
		for(int i = 0; i < MAX_LANDING_LINE * 2; i++)
		{
			indices[i] = i;
		}
		LineMesh.SetIndices(indices, MeshTopology.Lines, 0);
		LineMesh.RecalculateBounds();
	}
	
	/// <summary>
	/// Each arrow is instantiated from an asset store entry and given CameraController.cameraRot so
	/// the sprite matches the camera's rotation.
	/// </summary>
	private void CreateArrows()
	{
		GameObject t = AssetStore.Instance.FindAsset(100000080);
		leftArrow = Instantiate(t) as GameObject;	                        
		leftArrow.transform.localRotation = CameraController.cameraRot;    	
		
		t = AssetStore.Instance.FindAsset(100000082);
		rightArrow = Instantiate(t) as GameObject;	                        
		rightArrow.transform.localRotation = CameraController.cameraRot;    	
		
		t = AssetStore.Instance.FindAsset(100000079);
		upArrow = Instantiate(t) as GameObject;	                        
		upArrow.transform.localRotation = CameraController.cameraRot;    	
		
		t = AssetStore.Instance.FindAsset(100000081);
		downArrow = Instantiate(t) as GameObject;	                        
		downArrow.transform.localRotation = CameraController.cameraRot;    	
	}
	
	/// <summary>
	/// Moves all four arrows to the building's position and shows them, then pushes each one out
	/// from the centre by half the footprint plus half a cell.
	/// </summary>
	private void UpdateArrows(GameObject parentObjects)
	{
		//update arrows
		leftArrow.transform.position = parentObjects.transform.position;
		leftArrow.GetComponent<SpriteRenderer>().enabled = true;
		rightArrow.transform.position = parentObjects.transform.position;
		rightArrow.GetComponent<SpriteRenderer>().enabled = true;
		upArrow.transform.position = parentObjects.transform.position;
		upArrow.GetComponent<SpriteRenderer>().enabled = true;
		downArrow.transform.position = parentObjects.transform.position;
		downArrow.GetComponent<SpriteRenderer>().enabled = true;
		
		// Falls back to a width of 2 when there is no Unit component; a width of 3 gives an offset
		// of 3 / 2 + 0.5 = 2.0 cells.
		Unit unit = parentObjects.GetComponentInChildren<Unit>();
		int width = 2;
		if(unit!=null)
			width = unit.logicalUnit.width;
		float offset = ((float)width / 2 + 0.5f );
		// Left and right move along z, up and down along x, and all four are lifted by 0.1 so they
		// draw above the grid.
		leftArrow.transform.position += new Vector3(0, 0.1f, -offset);
		rightArrow.transform.position += new Vector3(0, 0.1f, offset);
		upArrow.transform.position += new Vector3(-offset, 0.1f, 0);
		downArrow.transform.position += new Vector3(offset, 0.1f, 0);	
	}
	
	/// <summary>
	/// Hides the arrows and the edge lines together, since both belong to the building's selected
	/// state.
	/// </summary>
	public void HideArrows()
	{
		leftArrow.GetComponent<SpriteRenderer>().enabled = false;
		rightArrow.GetComponent<SpriteRenderer>().enabled = false;
		upArrow.GetComponent<SpriteRenderer>().enabled = false;
		downArrow.GetComponent<SpriteRenderer>().enabled = false;
		
		EnableGridEdgeLineRenderers(false);
	}
	
	/// <summary>
	/// Enables the full-map grid and, when a selected building has a footprint grid, that grid and
	/// its edge lines too.
	/// </summary>
	private void ShowGridMesh()
	{
		transform.GetComponent<MeshRenderer>().enabled = true;
		
		ShowGridMeshForSelectedBuilding();
	}
	
	/// <summary>
	/// Hides the full-map grid and also hides the footprint grid and edge lines, but only when a
	/// footprint grid exists.
	/// </summary>
	private void HideGridMesh()
	{
		transform.GetComponent<MeshRenderer>().enabled = false;
		
		HideGridMeshForSelectedBuilding();
	}
	
	private void ShowGridMeshForSelectedBuilding()
	{
		if(selectedBuildingGrid!=null)
		{
			selectedBuildingGrid.GetComponent<MeshRenderer>().enabled = true;	
			
			EnableGridEdgeLineRenderers();
		}
	}

	private void HideGridMeshForSelectedBuilding()
	{
		if(selectedBuildingGrid!=null)
		{
			selectedBuildingGrid.GetComponent<MeshRenderer>().enabled = false;	
			
			EnableGridEdgeLineRenderers(false);
		}
	}
	
	/// <summary>
	/// Undoes every registration made in Start and destroys the objects this component created; the
	/// null checks cover a destroy that happens before Start has finished.
	/// </summary>
	void OnDestroy()
	{
		WICore.GeneralLog("InGameEditor OnDestroy");
		if(cameraController!=null)
		{
			cameraController.OnClickForInGameEditor -= ProcessClick;
			cameraController.OnTestClickOnSelectedUnitForInGameEditor -= TestClickOnSelectedUnit;
			cameraController.DelegateGroupForInGameEditor = null;
		}
		
		if(logicalEditor!=null)
		{
			logicalEditor.eventStaticObjectSelected -= OnBuildingSelected;
			logicalEditor.EventUnitPermanentlyMoved -= OnUnitPermanentlyMoved;
			logicalEditor.EventUnitTemporaryMoved -= OnUnitTemporaryMoved;
			logicalEditor.EventUnitPlaceTestResultChanged -= OnUnitPlaceTestResultChanged;
			logicalEditor.eventHittestForTree -= eventHittestForTree;
			logicalEditor.eventSelectedBuildingMoveStarted -= OnBuildngMoveStarted;
			logicalEditor.eventMoveBuildingSoundEffect -= OnMovebuildingByOneGrid;
		}
		
		if(touchDelegateGroup!=null)
		{
			InputManager.Instance.RemoveTouchHandler( EInputLayer.None, touchDelegateGroup );
		}
		
		Destroy(leftArrow);
		Destroy(rightArrow);
		Destroy(upArrow);
		Destroy(downArrow);
		
		if(selectedBuildingGrid!=null)
		{
			Destroy(selectedBuildingGrid);
		}
		
		DestroyGridEdgeLineRendererGameObjects();
	}

	/// <summary>
	/// Does no bounds check: the array has room for six indices per cell, which is exactly what one
	/// full pass can add.
	/// </summary>
	private void AddGridIndex(int i)
	{
		gridIndices[gridIndicesCnt++] = i;
	}
	
	/// <summary>
	/// Pads the unused tail with index 0, so the leftover triangles are (0,0,0), have no area and
	/// draw nothing, while the array length stays the same.
	/// </summary>
	private void FillGridIndicesWithZeroToArrayEnd()
	{
		for (int i = gridIndicesCnt; i < gridIndices.Length; ++i)
		{
			gridIndices[i] = 0;
		}
	}
	
	/// <summary>
	/// Keeps the grid visible or hidden for the current edit mode each frame, then rebuilds the two
	/// submeshes only when isGridUpToDate is false.
	/// </summary>
	private void UpdateGridMesh()
	{
		// With no selection and edit mode 0 the grid is left untouched; modes 1 and 3 show it and
		// mode 4 hides it, and these checks run before the dirty flag so visibility is set every
		// frame.
		if(selectedBuilding == null && logicalEditor.EditMode == 0)
		{
			return;
		}
		
		if(logicalEditor.EditMode == 1 || logicalEditor.EditMode == 3)
		{
			ShowGridMesh();
		}
		
		if (logicalEditor.EditMode == 4)
		{
			HideGridMesh();
			return;
		}
		
		if (isGridUpToDate)
		{
			return;
		}
		isGridUpToDate = true;
		
		if (gridIndices == null)
		{
			gridIndices = new int[BuildingAreaHeight * BuildingAreaWidth * 6];
			gridIndicesCnt = 0;
		}
	
		// The write position is reset on every rebuild so the buffer is refilled from the start.
		gridIndicesCnt = 0;
		
		int v = 0;
		for (int i = 0; i < BuildingAreaHeight; i++)
		{
			for (int j = 0; j < BuildingAreaWidth; j++)
			{
				// Submesh 0 draws only cells that are both unoccupied and of area type 0, two
				// triangles per cell (v, v+1, v+2) and (v, v+2, v+3), so occupied or non-buildable
				// cells show as gaps.
				if(!logicalEditor.occupied[i,j] && LogicalMapLoader.Instance.GetAreaTypeAt(i, j) == 0)
				{
					AddGridIndex(v);
					AddGridIndex(v + 1);
					AddGridIndex(v + 2);
					
					AddGridIndex(v);
					AddGridIndex(v + 2);
					AddGridIndex(v + 3);
				}
				
				// v advances for every cell, drawn or not, because each cell's four vertices sit
				// at a fixed offset.
				v+=4;
			}
		}
		
		FillGridIndicesWithZeroToArrayEnd();
		mesh.SetIndices(gridIndices, MeshTopology.Triangles, 0);
		
		// Submesh 1 is rebuilt only when showDesignerMenu is set; otherwise it keeps whatever
		// indices it had before.
		if (!showDesignerMenu)
			return;
		
		// The same buffer is reused for the second pass; SetIndices above has already taken the
		// first pass's contents into the mesh.
		gridIndicesCnt = 0;
		v = 0;
		
		//Shows dead areas
		for (int i = 0; i < BuildingAreaHeight; i++)
		{
			for (int j = 0; j < BuildingAreaWidth; j++)
			{
				if(LogicalMapLoader.Instance.GetAreaTypeAt(i, j) == 1)
				{
					AddGridIndex(v);
					AddGridIndex(v + 1);
					AddGridIndex(v + 2);
					
					AddGridIndex(v);
					AddGridIndex(v + 2);
					AddGridIndex(v + 3);
				}
				
				v+=4;
			}
		}
		
		FillGridIndicesWithZeroToArrayEnd();
		mesh.SetIndices(gridIndices, MeshTopology.Triangles, 1);
	}
	
	/// <summary>
	/// Adds defenseValue over every active building whose logical unit is a LogicalBuilding, plus
	/// every non-null trap; inactive buildings count zero, while traps are not checked for being
	/// active.
	/// </summary>
	public int CalculateDefenceValue()
	{
		int defValue = 0;
		foreach(GameObject o in loader.allBuildings)
		{
			if(o != null)
			{
				if(o.activeInHierarchy == false)
					continue;
				
				Unit unit = o.GetComponent<Unit>();
				if(unit.logicalUnit is LogicalBuilding)
				{
					LogicalBuilding building = (LogicalBuilding)unit.logicalUnit;
					defValue += building.defenseValue;
				}
			}
		}
		
		foreach(GameObject o in loader.allTraps)
		{
			if(o != null)
			{
				// This cast requires every entry in allTraps to carry a LogicalTrap.
				LogicalTrap trap = (LogicalTrap)o.GetComponent<Unit>().logicalUnit;
				defValue += trap.defenseValue;
			}
		}
		
		return defValue;
	}
	
	/// <summary>
	/// Captures the touch only when NGUI's last raycast hit a collider and no other touch is
	/// already held; returning true tells the input layer this handler took it.
	/// </summary>
	private bool OnNGUITouchStarted( UnifiedTouch touch )
	{	
		if(UICamera.lastHit.collider != null)
		{
			if(managedTouch != null)
			{	
				return false;
			}
			else
			{
				managedTouch = touch;
				return true;
			}
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Reads the position from managedTouch rather than from a parameter, so only the captured
	/// touch moves the selection.
	/// </summary>
	private void OnNGUITouchOngoing()
	{
		if(!logicalEditor.IsEnable)
		{
			return;
		}
		
		if(managedTouch != null)
		{
			Vector3 point = cameraController.ConvertScreenPointToGroundPointForCamera(managedTouch.Position);
			logicalEditor.OnTouchMoved(point.x, point.z);
		}
	}
	
	/// <summary>
	/// Ends the drag at the touch's ground point and frees managedTouch so the next touch can be
	/// captured.
	/// </summary>
	private void OnNGUITouchFinished( UnifiedTouch touch )
	{
		if(!logicalEditor.IsEnable)
		{
			return;
		}
		
		Vector3 point = cameraController.ConvertScreenPointToGroundPointForCamera(touch.Position);
		logicalEditor.OnTouchUp(point.x, point.z);
		managedTouch = null;
	}
	
	
	/// <summary>
	/// Called by CameraController for a plain click; converts the screen point to the ground and
	/// lets the logical editor decide what was hit.
	/// </summary>
	public void ProcessClick(UnifiedTouch touch) 
	{	
		if (!logicalEditor.IsEnable) {
			return;
		}
		
		if(cameraController == null)
		{
			return;
		}
	
		Vector3 point = cameraController.ConvertScreenPointToGroundPointForCamera(touch.Position);
		logicalEditor.ProcessClick(point.x, point.z);
	}
	
	/// <summary>
	/// Lets CameraController ask, before it acts on a touch, whether the touch lands on the
	/// selected unit, in which case the editor keeps it instead of the camera.
	/// </summary>
	private bool TestClickOnSelectedUnit(UnifiedTouch touch)
	{
		if(cameraController == null)
			return false;
		
		Vector3 point = cameraController.ConvertScreenPointToGroundPointForCamera(touch.Position);
		return logicalEditor.ShouldCaptureStartedTouch(point.x, point.z);
	}
	
	/// <summary>
	/// Captures a ground touch only when the logical editor accepts the touch-down and no other
	/// touch is held; in every other case the touch is left to the camera.
	/// </summary>
	private bool OnTouchStarted( UnifiedTouch touch )
	{	
		if (!logicalEditor.IsEnable) {
			return false;
		}
		
		if(cameraController == null)
		{
			return false;
		}
		
		Vector3 point = cameraController.ConvertScreenPointToGroundPointForCamera(touch.Position);
		
		if(logicalEditor.OnTouchDown(point.x, point.z))
		{
			if(managedTouch == null)
			{	
				managedTouch = touch;
				return true;
			}			
		}
		
		return false;		
	}
	
	/// <summary>
	/// Works like OnNGUITouchOngoing, but for touches captured through the camera's delegate group.
	/// </summary>
	public void OnTouchOngoing()
	{
		if(!logicalEditor.IsEnable)
		{
			return;
		}
		
		if(managedTouch != null)
		{
			Vector3 point = cameraController.ConvertScreenPointToGroundPointForCamera(managedTouch.Position);
			logicalEditor.OnTouchMoved(point.x, point.z);
		}
	}
	
	private void OnTouchFinished( UnifiedTouch touch )
	{
		if(!logicalEditor.IsEnable)
		{
			return;
		}
		
		Vector3 point = cameraController.ConvertScreenPointToGroundPointForCamera(touch.Position);
		logicalEditor.OnTouchUp(point.x, point.z);
		managedTouch = null;
	}
	
	/// <summary>
	/// Exposes the logical editor's flag so outside code can tell a drag apart from a tap.
	/// </summary>
	public bool HasLogicalEditorTouchMoved() {
		return logicalEditor.HasTouchMoved;
	}
	
	// Update is called once per frame
	void Update () {
		if(selectedBuilding != null || logicalEditor.EditMode == 1 || logicalEditor.EditMode == 3)
		{
			logicalEditor.UpdateOccupation();
			
			UpdateGridMesh();
		}
		
		if(logicalEditor.shouldDrawLandingLine())
		{	
			UpdateLineMesh();
		}
	}
	
	/// <summary>
	/// Passed straight through from the logical editor.
	/// </summary>
	public bool IsDoingPlacement {
		get {
			return logicalEditor.IsDoingPlacement;
		}
	}
	
	/// <summary>
	/// After a move is committed, the building is set back to white, placement is finalised outside
	/// designer mode, the actor manager is told about the building change, and the grid is hidden
	/// until the next selection or move.
	/// </summary>
	private void OnUnitPermanentlyMoved(LogicalUnit unit)
	{
		isGridUpToDate = false;
		
		if(selectedBuilding != null && selectedBuilding.GetComponent<Unit>().logicalUnit == unit) {
			ChangeColor(selectedBuilding, Color.white);
			if(!logicalEditor.IsDesignerMode)
			{
				unit.FinishPlacement();
			}
		}
		
		NonSynchronizableActorManager.Instance.ResponseOnBuildingOperate(false, unit, null, true, false);
		
		HideGridMesh();
	}
	
	/// <summary>
	/// During a drag the edge lines follow the building's current footprint and the grid stays
	/// visible.
	/// </summary>
	private void OnUnitTemporaryMoved(LogicalUnit unit)
	{
		isGridUpToDate = false;
		
		if(selectedBuilding != null && selectedBuilding.GetComponent<Unit>().logicalUnit == unit)
		{
			UpdateGridEdgeLineRenderers(unit);
			ShowGridMesh();
		}
	}
	
	/// <summary>
	/// Shows whether the current spot is valid: the building turns white or red, the footprint grid
	/// swaps between the green and red textures, and the arrows follow the building.
	/// </summary>
	private void OnUnitPlaceTestResultChanged(LogicalUnit unit, bool canPlace)
	{
		isGridUpToDate = false;
		
		if(selectedBuilding != null && selectedBuilding.GetComponent<Unit>().logicalUnit == unit) {
			if (unit.IsPreviewState) {
				// The button gets !canPlace, so it is passed true exactly when the building cannot
				// be placed.
				GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseInGameGUIController.changePreviewConfirmButton(!canPlace);
			}
			
			if(canPlace)
			{
				ChangeColor(selectedBuilding, Color.white);
			}
			else
			{
				ChangeColor(selectedBuilding, Color.red);
			}
			
			if(selectedBuildingGrid != null)
			{
				Material mat = selectedBuildingGrid.GetComponent<MeshRenderer>().materials[0];
				if(mat != null)
				{
					if(canPlace)
					{
						mat.mainTexture = GridTextureGreen;
					}
					else
					{
						mat.mainTexture = GridTextureRed;
					}
				}
			}
			
			UpdateArrows(selectedBuilding);
		}
	}
	
	
	/// <summary>
	/// Walks the whole hierarchy depth-first, moving sprites from the effectHigher layer back to
	/// unit; sprites on any other layer are left alone.
	/// </summary>
	private void BringObjectSpritesToNormal(GameObject obj)
	{
		SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
		if(spriteRenderer != null)
		{	
			if(spriteRenderer.sortingLayerName == SortingLayers.effectHigher)
			{
				spriteRenderer.sortingLayerName = SortingLayers.unit;
			}
		}
		
		foreach(Transform child in obj.transform)	
		{
			BringObjectSpritesToNormal(child.gameObject);
		}
	}
	
	/// <summary>
	/// Mirror of BringObjectSpritesToNormal: raises sprites on the unit layer to effectHigher so
	/// the dragged building draws over its neighbours.
	/// </summary>
	private void BringObjectSpritesToFront(GameObject obj)
	{
		SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
		if(spriteRenderer != null)
		{	
			if(spriteRenderer.sortingLayerName == SortingLayers.unit)
			{
				spriteRenderer.sortingLayerName = SortingLayers.effectHigher;
			}
		}
		
		foreach(Transform child in obj.transform)	
		{
			BringObjectSpritesToFront(child.gameObject);
		}
	}
	
	/// <summary>
	/// Tints only the sprites of the object's direct children; the root object and deeper
	/// descendants keep their colour.
	/// </summary>
	private void ChangeColor(GameObject obj, Color color)
	{
		foreach(Transform child in obj.transform)	
		{
			SpriteRenderer spriteRenderer = child.GetComponent<SpriteRenderer>();
			if(spriteRenderer != null)
			{
				spriteRenderer.material.color = color;
			}
		}
	}
	
	/// <summary>
	/// Returns the obstacle under the mouse, or null. A raycast limited to the unit layer is tried
	/// first, then the unit at the ground point; any unit that is not a LogicalObstacle also gives
	/// null.
	/// </summary>
	private LogicalUnit eventHittestForTree()
	{
		Vector3 point = Input.mousePosition;
		Vector3 unityCoord = GameObjectUtil.ConvertScreenPointToGroundPoint(point);
		Ray ray = Camera.main.ScreenPointToRay(point);

		 RaycastHit hitInfo;
		 Transform hitPoint = null;
		 int unitHitLayer = LayerMask.NameToLayer(Layers.unit);
		 
		 if(Physics.Raycast(ray, out hitInfo, Mathf.Infinity, 1<<unitHitLayer)) {
			 hitPoint = hitInfo.transform;
		 }
		
		Unit u = null;
		if(hitPoint!=null)
		{
			u = GameObjectUtil.GetUnitScriptInHierarchy(hitPoint.gameObject);
		}
		
		if(u == null)
		{
			u = UnitManager.GetUnitAt(unityCoord);
		}
		
		if(u!=null && u.gameObject!=null && u.logicalUnit is LogicalObstacle)
		{
			return u.logicalUnit;
		}
		
		return null;
	}
	
	private void OnBuildngMoveStarted()
	{
		isGridUpToDate = false;
		
		if(selectedBuilding != null) {
			BringObjectSpritesToFront(selectedBuilding);
		}
	}

	/// <summary>
	/// Plays the move sound once for each grid step, but only if it is not already playing, so a
	/// quick drag does not stack overlapping copies; the volume is set again on each start.
	/// </summary>
	private void OnMovebuildingByOneGrid()
	{
		isGridUpToDate = false;

		if (moveBuildingSoundEventInstance != null)
		{
			FMOD.Studio.PLAYBACK_STATE state = FMOD.Studio.PLAYBACK_STATE.STARTING;

			moveBuildingSoundEventInstance.getPlaybackState(out state);

			if (state != FMOD.Studio.PLAYBACK_STATE.PLAYING)
			{
				moveBuildingSoundEventInstance.setVolume(FMOD_StudioSystem.SoundEffectsVolume);

				moveBuildingSoundEventInstance.start();
			}
		}
	}

	/// <summary>
	/// Resets the old selection's tint and sorting layer, then finds the GameObject for the new
	/// logical unit in allStaticUnits; null input clears the selection and hides the arrows and
	/// grids.
	/// </summary>
	private void OnBuildingSelected(LogicalUnit logicalBuildingUnit)
	{
		isGridUpToDate = false;
		
		if(selectedBuilding != null) {
			ChangeColor(selectedBuilding, Color.white);
			BringObjectSpritesToNormal(selectedBuilding);
		}	
		
		if(logicalBuildingUnit == null)
		{
			selectedBuilding = null;
			HideArrows();
			HideGridMesh();
			return;
		}
		
		selectedBuilding = null;
		foreach(GameObject g in loader.allStaticUnits)
		{
			if(g == null)
			{
				continue;	
			}
			
			LogicalUnit unit = g.GetComponent<Unit>().logicalUnit;
			if(unit == logicalBuildingUnit) {
				selectedBuilding = g;
				UpdateArrows(selectedBuilding);
				
				LogicalInGameEditor logicalEditor = this.logicalEditor;
				// A failed placement test on selection marks the building red straight away rather
				// than waiting for a place-test event.
				if(logicalEditor != null && !logicalEditor.BuildingPlacingTest(logicalBuildingUnit))
				{ 
					if (logicalBuildingUnit.IsPreviewState) {
						GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseInGameGUIController.changePreviewConfirmButton(true);
					}
					
					ChangeColor(selectedBuilding, Color.red);
				}
				break;
			}
		}
		
		if(selectedBuilding != null)
		{
			// If the unit is not found in allStaticUnits, selectedBuilding stays null and no
			// footprint grid is built.
			CreateGridMeshFor(selectedBuilding);
		}
	}
	
	/// <summary>
	/// Removes the selected building entirely and hides everything tied to it; does nothing when
	/// nothing is selected.
	/// </summary>
	public void DeleteCurrentObject()
	{	
		if(selectedBuilding != null)
		{
			DestroyStaticUnit(selectedBuilding);
			selectedBuilding = null;
			HideArrows();
			HideGridMesh();
		}
	}
	
	/// <summary>
	/// Removes the object from all four loader lists; List.Remove returns false when the item is
	/// absent, so it does not matter which list holds it. It then clears the editor's selection if
	/// it pointed at this unit, and has LogicalWorld destroy the actor.
	/// </summary>
	public void DestroyStaticUnit(GameObject obj)
	{
		if(obj != null)
		{
			loader.allBuildings.Remove(obj);
			loader.allObstacles.Remove(obj);
			loader.allTraps.Remove(obj);
			loader.allStaticUnits.Remove(obj);
			
			LogicalUnit unit = obj.GetComponentInChildren<Unit>().logicalUnit;
			if(logicalEditor.selectedBuildingUnit == unit)
			{
				logicalEditor.selectedBuildingUnit = null;
			}
			
			LogicalWorld.Instance.DestroyActor(unit);
		}
	}
	
	/// <summary>
	/// Stores the level minus one, the same shift SaveMap applies to unit.lvl.
	/// </summary>
	public void AddBuldingCmd(int objectId, BuildingItemType type, int level)
	{
		uncompletedBuildingCmd.objectID = objectId;
		uncompletedBuildingCmd.type = type;
		uncompletedBuildingCmd.buildingLevel = level - 1;
	}
	
	/// <summary>
	/// Puts a trap at the cell under the mouse. Map data's x is the floored ground z and y is the
	/// floored ground x, so a ground point (3.7, 0, 5.2) becomes x = 5, y = 3.
	/// </summary>
	public void AddNewTrap(int trapType, int level)
	{
		Vector3 point = GameObjectUtil.ConvertScreenPointToGroundPoint(Input.mousePosition);
		point.x = Mathf.Floor(point.x);
		point.z = Mathf.Floor(point.z);
		
		MapObjectData newObject = new MapObjectData();
		newObject.lvl = level;
		newObject.data = trapType;
		newObject.x = (int)point.z;
		newObject.y = (int)point.x;
		
		LogicalMapLoader.Instance.NewTrap(newObject, false);
	}
	
	/// <summary>
	/// Same cell mapping as AddNewTrap, handed to NewObstacle.
	/// </summary>
	public void AddNewObstacle(int obstacleType, int level)
	{
		Vector3 point = GameObjectUtil.ConvertScreenPointToGroundPoint(Input.mousePosition);
		point.x = Mathf.Floor(point.x);
		point.z = Mathf.Floor(point.z);
		
		MapObjectData newObject = new MapObjectData();
		newObject.lvl = level;
		newObject.data = obstacleType;
		newObject.x = (int)point.z;
		newObject.y = (int)point.x;
		
		LogicalMapLoader.Instance.NewObstacle(newObject);
	}
	
	/// <summary>
	/// Same cell mapping as AddNewTrap, handed to NewBuilding.
	/// </summary>
	public void AddNewBuilding(int buildType, int level)
	{
		Vector3 point = GameObjectUtil.ConvertScreenPointToGroundPoint(Input.mousePosition);
		point.x = Mathf.Floor(point.x);
		point.z = Mathf.Floor(point.z);
		
		MapObjectData newObject = new MapObjectData();
		newObject.lvl = level;
		newObject.data = buildType;
		newObject.x = (int)point.z;
		newObject.y = (int)point.x;
		
		LogicalMapLoader.Instance.NewBuilding(newObject);
	}
	
	/// <summary>
	/// Each of the four edge lines is a 0.03-wide white LineRenderer on its own GameObject, with
	/// two positions set later by UpdateGridEdgeLineRenderers.
	/// </summary>
	private void CreateGridEdgeLineRenderers()
	{
		gridEdgeLineRendererGameObjects = new GameObject[GRID_EDGE_LINE_NUM];
		gridEdgeLineRenderers = new LineRenderer[GRID_EDGE_LINE_NUM];
		for (int i = 0; i < GRID_EDGE_LINE_NUM; ++i)
		{
			gridEdgeLineRendererGameObjects[i] = new GameObject("GridEdgeLine" + i.ToString());
			
			gridEdgeLineRenderers[i] = new LineRenderer();
			gridEdgeLineRenderers[i] = gridEdgeLineRendererGameObjects[i].AddComponent<LineRenderer>();
			gridEdgeLineRenderers[i].material = new Material(Shader.Find("Unlit/Text"));
			gridEdgeLineRenderers[i].SetColors(Color.white, Color.white);
			gridEdgeLineRenderers[i].SetWidth(0.03f, 0.03f);
			gridEdgeLineRenderers[i].SetVertexCount(2);
		}
	}
	
	private void UpdateGridEdgeLineRenderers(LogicalUnit unit)
	{
		if (unit == null)
		{
			return;
		}
		
		float minX, maxX, minY, maxY;
		LogicalInGameEditor.GetBuildingArea(unit, out minX, out maxX, out minY, out maxY);
		
		Vector3[] points = new Vector3[8];
		for (int i = 0; i < (GRID_EDGE_LINE_NUM << 1); ++i)
		{
			points[i] = new Vector3(0f, 0f, 0f);
		}
		
		points[2*0 + 0].z = minY;
		points[2*0 + 1].z = minY;
		points[2*1 + 0].z = maxY;
		points[2*1 + 1].z = maxY;
		
		// A coordinate of 0 doubles as the not-yet-set marker. The upward scan keeps the first
		// index with area type 0 as the start, and the downward scan keeps the first one it finds
		// as the end.
		for (int i = 0; i < BuildingAreaWidth; ++i)
		{
			if (LogicalMapLoader.Instance.GetAreaTypeAt(i, (int)minY) == 0 && points[2*0 + 0].x == 0f)
			{
				points[2*0 + 0].x = i;
			}
			if (LogicalMapLoader.Instance.GetAreaTypeAt(i, (int)maxY) == 0 && points[2*1 + 0].x == 0f)
			{
				points[2*1 + 0].x = i;
			}
		}
		for (int i = BuildingAreaWidth; i >= 0; --i)
		{
			if (LogicalMapLoader.Instance.GetAreaTypeAt(i, (int)minY) == 0 && points[2*0 + 1].x == 0f)
			{
				points[2*0 + 1].x = i;
			}
			if (LogicalMapLoader.Instance.GetAreaTypeAt(i, (int)maxY) == 0 && points[2*1 + 1].x == 0f)
			{
				points[2*1 + 1].x = i;
			}
		}

		// Same scans along the perpendicular axis for the two lines at x = minX and x = maxX.
		points[2*2 + 0].x = minX;
		points[2*2 + 1].x = minX;
		points[2*3 + 0].x = maxX;
		points[2*3 + 1].x = maxX;
		
		for (int i = 0; i < BuildingAreaWidth; ++i)
		{
			if (LogicalMapLoader.Instance.GetAreaTypeAt((int)minX, i) == 0 && points[2*2 + 0].z == 0f)
			{
				points[2*2 + 0].z = i;
			}
			if (LogicalMapLoader.Instance.GetAreaTypeAt((int)maxX, i) == 0 && points[2*3 + 0].z == 0f)
			{
				points[2*3 + 0].z = i;
			}
		}
		for (int i = BuildingAreaWidth; i >= 0; --i)
		{
			if (LogicalMapLoader.Instance.GetAreaTypeAt((int)minX, i) == 0 && points[2*2 + 1].z == 0f)
			{
				points[2*2 + 1].z = i;
			}
			if (LogicalMapLoader.Instance.GetAreaTypeAt((int)maxX, i) == 0 && points[2*3 + 1].z == 0f)
			{
				points[2*3 + 1].z = i;
			}
		}
		
		for (int i = 0; i < GRID_EDGE_LINE_NUM; ++i)
		{
			gridEdgeLineRenderers[i].SetPosition(0, points[2 * i]);
			gridEdgeLineRenderers[i].SetPosition(1, points[2 * i + 1]);
		}
	}
	
	/// <summary>
	/// Defaults to enabling; null checks let this run before the renderers are created or after
	/// they are destroyed.
	/// </summary>
	private void EnableGridEdgeLineRenderers(bool enable = true)
	{
		if (gridEdgeLineRendererGameObjects != null)
		{
			for (int i = 0; i < GRID_EDGE_LINE_NUM; ++i)
			{
				if (gridEdgeLineRendererGameObjects[i] != null)
				{
					gridEdgeLineRendererGameObjects[i].GetComponent<LineRenderer>().enabled = enable;
				}
			}
		}
	}
	
	private void DestroyGridEdgeLineRendererGameObjects()
	{
		if (gridEdgeLineRendererGameObjects != null)
		{
			for (int i = 0; i < GRID_EDGE_LINE_NUM && i < gridEdgeLineRendererGameObjects.Length; ++i)
			{
				if (gridEdgeLineRendererGameObjects[i] != null)
				{
					Destroy(gridEdgeLineRendererGameObjects[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Builds a cell-by-cell mesh covering the building's footprint and parents it to the building;
	/// it returns early when the grid already belongs to this building, so reselecting does no
	/// work.
	/// </summary>
	private void CreateGridMeshFor(GameObject building)
	{
		if (building == null || (selectedBuildingGrid != null && selectedBuildingGrid.transform.parent == building.transform))
		{
			return;
		}
		
		float minX, maxX, minY, maxY;
		LogicalUnit unit = building.GetComponent<Unit>().logicalUnit;
		LogicalInGameEditor.GetBuildingArea(unit, out minX, out maxX, out minY, out maxY);
		
		// Footprint size in cells, for example minX 10, maxX 13, minY 4, maxY 7 gives 3 by 3 = 9
		// cells, 36 vertices and 54 indices.
		int h = (int)(maxX - minX);
		int w = (int)(maxY - minY);
		
		if (selectedBuildingGrid == null)
		{
			selectedBuildingGrid = new GameObject("selectedBuildingGrid");
			selectedBuildingGrid.name = "SelectedBuildingGrid";
			selectedBuildingGrid.AddComponent<MeshFilter>();
			selectedBuildingGrid.AddComponent<MeshRenderer>();
			
			Material material = new Material(Shader.Find("Sprites/Default"));
			material.mainTexture = GridTextureGreen;
			material.color = new Color(1, 1, 1, 1);
			selectedBuildingGrid.GetComponent<MeshRenderer>().material = material;
		}
		
		if (selectedBuildingGrid != null)
		{
			Vector3[] vertices = new Vector3[h * w * 4];
			Vector2[] uvs = new Vector2[h * w * 4];
			int[] indices = new int[h * w * 6];
			
			int vIndex = 0, iIndex = 0;
			for (int i = (int)minX; i < (int)maxX; ++i)
			{
				for (int j = (int)minY; j < (int)maxY; ++j)
				{
					// Vertices are in world coordinates using the same corner order and UVs as the
					// full-map grid.
					vertices[vIndex] = new Vector3(i, 0, j);
					vertices[vIndex + 1] = new Vector3(i, 0, j + 1);
					vertices[vIndex + 2] = new Vector3(i + 1, 0, j + 1);
					vertices[vIndex + 3] = new Vector3(i + 1, 0, j);
					
					uvs[vIndex] = new Vector2(0, 0);
					uvs[vIndex + 1] = new Vector2(0, 1);
					uvs[vIndex + 2] = new Vector2(1, 1);
					uvs[vIndex + 3] = new Vector2(1, 0);
					
					indices[iIndex] = vIndex;
					indices[iIndex + 1] = vIndex+1;
					indices[iIndex + 2] = vIndex+2;
					indices[iIndex + 3] = vIndex;
					indices[iIndex + 4] = vIndex+2;
					indices[iIndex + 5] = vIndex+3;
					
					vIndex+=4;
					iIndex+=6;
				}
			}
			
			// Detaching and moving the grid to the origin before reparenting means the world-space
			// vertices line up with the map, because setting transform.parent keeps the world
			// position.
			selectedBuildingGrid.transform.parent = null;
			selectedBuildingGrid.transform.position = Vector3.zero;
		
			Mesh newMesh = new Mesh();
			newMesh.vertices = vertices;
			newMesh.uv = uvs;
			newMesh.SetIndices(indices, MeshTopology.Triangles, 0);
			newMesh.RecalculateBounds();
			
			MeshFilter filter = selectedBuildingGrid.GetComponent<MeshFilter>();
			filter.mesh = newMesh;	
			
			selectedBuildingGrid.transform.parent = building.transform;
			// Left hidden here; ShowGridMeshForSelectedBuilding turns it on when the grid is next
			// shown.
			selectedBuildingGrid.GetComponent<MeshRenderer>().enabled = false;
		}
	}
	
	/// <summary>
	/// Rebuilds loadedMap from the live GameObjects: each unit's data, x, y and level minus one go
	/// into the building, trap and obstacle arrays, landing lines are added in designer mode, and
	/// LogicalMapLoader writes the result to path.
	/// </summary>
	public void SaveMap(string path)
	{
		LogicalMapLoader.Instance.loadedMap = new LogicalMap();
		WICore.GeneralLog("Saving map...");
		
		List<MapObjectData> buildingList = new List<MapObjectData>();
		foreach(GameObject go in loader.allBuildings)
		{
			LogicalUnit unit = go.GetComponent<Unit>().logicalUnit;
			MapObjectData mapData = new MapObjectData();
			mapData.data = unit.data;
			mapData.lvl = unit.lvl - 1;
			mapData.x = unit.x;
			mapData.y = unit.y;
			buildingList.Add(mapData);
			
			WICore.GeneralLog(string.Format("(type:{0}, lvl:{1}, x:{2}, y:{3}", mapData.data, mapData.lvl, mapData.x, mapData.y));
			WICore.GeneralLog(string.Format("visual position({0}", go.transform.position));
		}
		
		List<MapObjectData> trapList = new List<MapObjectData>();
		foreach(GameObject go in loader.allTraps)
		{
			LogicalUnit unit = go.GetComponent<Unit>().logicalUnit;
			
			MapObjectData mapData = new MapObjectData();
			mapData.data = unit.data;
			mapData.lvl = unit.lvl - 1;
			mapData.x = unit.x;
			mapData.y = unit.y;
			trapList.Add(mapData);			
		}
		
		List<MapObjectData> obstacleList = new List<MapObjectData>();
		foreach(GameObject go in loader.allObstacles)
		{
			LogicalUnit unit = go.GetComponent<Unit>().logicalUnit;
			
			MapObjectData mapData = new MapObjectData();
			mapData.data = unit.data;
			mapData.lvl = unit.lvl - 1;
			mapData.x = unit.x;
			mapData.y = unit.y;
			obstacleList.Add(mapData);
		}
		
		LogicalMapLoader.Instance.loadedMap.buildings = buildingList.ToArray();
		LogicalMapLoader.Instance.loadedMap.obstacles = obstacleList.ToArray();
		LogicalMapLoader.Instance.loadedMap.traps = trapList.ToArray();

		if (logicalEditor.IsDesignerMode)
		{
			for(int i = 0; i < MAX_LANDING_LINE;i++)
			{
				float fromX;
				float fromY;
				float toX;
				float toY;
				logicalEditor.GetLandingLine(i, out fromX, out fromY, out toX, out toY);
				Vector3 uFrom = new Vector3(fromX, 0, fromY);
				Vector3 uTo = new Vector3(toX, 0, toY);
				// Landing lines are converted back to hundredfold integer positions, the reverse
				// of the conversion in Start.
				HundredfoldIntPosition iFrom = WICore.UnityCoordToHundredfoldIntCoord(uFrom);
				HundredfoldIntPosition iTo = WICore.UnityCoordToHundredfoldIntCoord(uTo);
				LogicalMapLoader.Instance.SetShipLandingLine(i, iFrom, iTo);
			}
		}
		
		LogicalMapLoader.Instance.SaveMap(path);
	}
	
	public void LoadMapFromJson(string json, string terrain)
	{
		LoadMap(json, null, terrain);
	}
	
	public void LoadMapFromPath(string path, string terrain)
	{
		LoadMap(null, path, terrain);
	}
	
	/// <summary>
	/// Tears down every existing static unit before loading so the loader lists hold only the new
	/// map, then updates occupancy and the grid.
	/// </summary>
	public void LoadMap(string json, string path, string terrain)
	{
		DestroyAllStaticUnits();
		
		LogicalMapLoader.Instance.LoadMap(json, path, terrain, null);
		logicalEditor.UpdateOccupation();
		UpdateGridMesh();
	}
	
	private void DestroyAllStaticUnits()
	{
		// The list is copied first because DestroyStaticUnit removes entries from allStaticUnits,
		// and changing a List while a foreach walks it throws.
		GameObject[] objectsToDestroy = loader.allStaticUnits.ToArray();
		foreach(GameObject obj in objectsToDestroy)
		{
			DestroyStaticUnit(obj);
		}
	}
	
	/// <summary>
	/// Forwards UnitManager's selected unit, or null when none is selected, to the logical editor's
	/// SelectBuilding.
	/// </summary>
	public void NotifySelectedUnitChanged()
	{
		LogicalUnit unit = null;
		Unit u = UnitManager.Instance.SelectedUnit;
		if(u != null)
			unit = u.logicalUnit;
		if(logicalEditor!=null)
			logicalEditor.SelectBuilding(unit);
	}
}
