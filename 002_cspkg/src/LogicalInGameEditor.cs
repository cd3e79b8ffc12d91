using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Provide utility functions for manipulating relation between game logical objects
/// and user operations on logical level, particularly on touches and clicks.
/// This class should not run any code throughout the game, instead it is intended
/// to be used during the edit phase only.
/// </summary>
public sealed class LogicalInGameEditor
{
	public delegate void EventRemoveBuildingHandler( LogicalUnit building );
	public event EventRemoveBuildingHandler eventRemoveBuilding;
	public delegate void EventStaticObjectSelected( LogicalUnit building );
	public event EventStaticObjectSelected eventStaticObjectSelected;
	public delegate LogicalUnit EventHittestForTree();
	public event EventHittestForTree eventHittestForTree;
	public delegate void EventSelectedBuildingMoveStarted();
	public event EventSelectedBuildingMoveStarted eventSelectedBuildingMoveStarted;
	public delegate void EventMoveBuildingSoundEffect();
	public event EventMoveBuildingSoundEffect eventMoveBuildingSoundEffect;

	public delegate void OnUnitPlaceTestResultChanged( LogicalUnit unit, bool canPlace );
	public event OnUnitPlaceTestResultChanged EventUnitPlaceTestResultChanged;
	public delegate void OnUnitPermanentlyMoved( LogicalUnit unit );
	public event OnUnitPermanentlyMoved EventUnitPermanentlyMoved;
	public delegate void OnUnitTemporaryMoved( LogicalUnit unit );
	public event OnUnitTemporaryMoved EventUnitTemporaryMoved;

	public int BuildingAreaWidth;
	public int BuildingAreaHeight;
	public bool[,] occupied;
	public LogicalUnit selectedBuildingUnit;
	private bool isTouchedDown;
	private bool[] pickupData;
	private BuildingPickupGridRegion selectedObjectPickupGridRegion;
	private bool pickupRegionUpdated;
	private bool isDoingPlacement;
	private LandingLineModeState currLandingLineModeState;
	private bool isDesignerMode;
	public bool JustClickedButton;
	private int editMode;
	private LogicalGame game;
	private float touchDownX;
	private float touchDownZ;
	private int secondMoveOffsetX;
	private int secondMoveOffsetZ;
	private bool hasTouchMoved;
	private float oldPosX;
	private float oldPosZ;
	private int brushSize = 3;
	private byte brushType = 1;
	public bool pickupDataValue = true;
	private bool bEnable = true;
	private bool canPlaceAtCurrentPosition = true;
	private bool hasValidPlacePosition = true;

	public LogicalInGameEditor()
	{
		game = LogicalWorld.Instance.Game;
		BuildingAreaWidth = LogicalMapLoader.Instance.AreaWidth;
		BuildingAreaHeight = LogicalMapLoader.Instance.AreaHeight;
		occupied = new bool[ BuildingAreaHeight, BuildingAreaWidth ];

		currLandingLineModeState = new LandingLineModeState();
		currLandingLineModeState.landingLines = new LandingLine[ MAX_LANDING_LINE ];
		for( int i = 0; i < MAX_LANDING_LINE; i++ )
		{
			currLandingLineModeState.landingLines[i] = new LandingLine();
		}
	}

	private bool SelectBuilding_CheckTutorial( LogicalUnit newUnit )
	{
		return MonoBehaviourSingleton<TutorialManager>.Instance.ShouldDisableSelection( newUnit );
	}

	public bool IsEnable
	{
		get { return bEnable; }
		set { bEnable = value;}
	}

	public void SetCurrentEditingLandingLine( int index )
	{
		if( index >= 0 && index < MAX_LANDING_LINE )
		{
			this.currLandingLineModeState.currLandingLine = index;
		}
	}

	private struct LandingLine
	{
		public float fx;
		public float fz;
		public float tx;
		public float tz;
	}

	private struct LandingLineModeState
	{
		public bool inited;
		public bool isFirstPointChosen;
		public bool isSecondPointChosen;
		public LandingLine[] landingLines;
		public int currLandingLine;
		public float x;
		public float z;
	}


	public int BrushSize
	{
		get { return this.brushSize; }
		set { this.brushSize = value; }
	}
	public byte BrushType
	{
		get { return this.brushType; }
		set { this.brushType = value; }
	}

	public bool IsDesignerMode
	{
		get { return this.isDesignerMode; }
		set { this.isDesignerMode = value; }
	}


	public const int EDITOR_MODE_BRUSH = 1;
	public const int EDITOR_MODE_PLACE = 0;
	public const int EDITOR_MODE_LANDING_LINE = 2;
	public const int EDITOR_MODE_TEST = 3;
	public const int EDITOR_MODE_PICKUP_GRID = 4;
	private const float HODE_TO_PLACE_TIME = 1.5f;
	public const int MAX_LANDING_LINE = 4;

	public int EditMode
	{
		get { return editMode; }
		set { editMode = value;	}
	}

	/// <summary>
	/// This should be called when the new map has been loaded.
	/// </summary>
	public void OnMapLoaded()
	{
	}
	
	public bool IsDoingPlacement
	{
		get { return isDoingPlacement; }
	}
	
	/// <summary>
	/// Should be called when user clicked and held down and then
	/// moving in the meantime.
	/// </summary>
	/// <param name="unityX">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="unityZ">
	/// A <see cref="System.Single"/>
	/// </param>
	public void OnTouchMoved( float unityX, float unityZ )
	{
		if( !isTouchedDown )
		{
			return;
		}
		
		switch( editMode )
		{
		case EDITOR_MODE_PLACE:
			OnTouchMovedPlacing( unityX, unityZ );
			break;
		case EDITOR_MODE_BRUSH:
			OnTouchMovedBrush( unityX, unityZ );
			break;
		case EDITOR_MODE_LANDING_LINE:
			OnTouchMoved_LandingLine( unityX, unityZ );
			break;
		case EDITOR_MODE_PICKUP_GRID:
			this.OnTouchMoved_BuildingPickupGrid( unityX, unityZ );
			break;
		}
	}
	
	public void OnTouchMoved_LandingLine( float unityX, float unityZ )
	{
		currLandingLineModeState.x = (int)unityX;
		currLandingLineModeState.z = (int)unityZ;
	}
	
	private void OnTouchMovedPlacing( float unityX, float unityZ )
	{
		// Both the pointer and the touch-down point are truncated to whole cells, so dx and dz are
		// whole-cell deltas and the move test below only passes after the pointer crosses at least
		// one cell.
		unityX = (int)unityX;
		unityZ = (int)unityZ;

		if( isTouchedDown )
		{
			float dx = unityX - touchDownX;			
			float dz = unityZ - touchDownZ;
			float touchMoveThreshold = dx * dx + dz * dz;
			
			// The squared distance is compared with 1, so a one-cell move in either axis counts as
			// a drag. Once set, hasTouchMoved stays true until the next touch down.
			if( touchMoveThreshold >= 1 )
			{
				hasTouchMoved = true;
				if( eventSelectedBuildingMoveStarted != null )
					eventSelectedBuildingMoveStarted();
			}

			// move this after test for touch moving
			// otherwise will cause position rounding problems.
			if( hasTouchMoved && IsDoingPlacement )
			{
				MoveBuildingPosition( selectedBuildingUnit, dx, dz );
				if( this.EventUnitTemporaryMoved != null )
				{
					this.EventUnitTemporaryMoved( selectedBuildingUnit );
				}

				bool toPlace = BuildingPlacingTest( selectedBuildingUnit );
				canPlaceAtCurrentPosition = toPlace;
				if( this.EventUnitPlaceTestResultChanged != null )
				{
					this.EventUnitPlaceTestResultChanged( selectedBuildingUnit, toPlace ); 
				}
			}
		}
	}

	private void MoveBuildingPosition( LogicalUnit unit, float dx, float dz )
	{
		if( unit == null )
		{
			return;
		}

		int oldx  = unit.x;
		int oldz  = unit.y;
		int newx, newz;

		// The target cell comes from the position saved at selection plus the offset kept from an
		// earlier drag plus this drag's delta. oldPosX holds unit.y and oldPosZ holds unit.x, so
		// newz is built from the X terms and newx from the Z terms; keep the swap paired with how
		// oldPosX and oldPosZ are filled.
		newz = (int)(oldPosX + secondMoveOffsetX + dx);
		newx = (int)(oldPosZ + secondMoveOffsetZ + dz);

		// Returning here when the cell is unchanged keeps the move sound and SetPosition from
		// firing on every sub-cell pointer movement.
		if( newx == oldx && newz == oldz )
		{	// No Move
			return;
		}

		if( eventMoveBuildingSoundEffect != null )
			eventMoveBuildingSoundEffect();

		unit.SetPosition( newx, newz );
	}

	private void OnTouchMoved_BuildingPickupGrid( float unityX, float unityZ )
	{
		if( !isTouchedDown )
			return;
		if( this.selectedBuildingUnit == null )
			return;

		// The pickup grid has twice the resolution of the building grid on each axis. For example,
		// unityX 3.7 maps to double-grid column 7, and a row holds BuildingAreaWidth*2 entries.
		int currDx = (int)(unityX*2);
		int currDz = (int)(unityZ*2);

		if(    currDx >= 0 && currDx < this.BuildingAreaWidth*2
			&& currDz >= 0 && currDz < this.BuildingAreaHeight*2  )
		{
			// This indexes pickupData, which is only written here and in UpdatePickupRegion, so it
			// must already be sized to at least (BuildingAreaWidth*2)*(BuildingAreaHeight*2)
			// before this mode is used.
			this.pickupData[ currDx + currDz*BuildingAreaWidth*2 ] = this.pickupDataValue;
			UpdatePickupRegion( currDx, currDz );
		}
	}

	public BuildingPickupGridRegion getBuildingPickupGridRegionData(){
		return selectedObjectPickupGridRegion;
	}

	public bool HasPickupRegionUpdated()
	{
		// This is a one-shot flag: reading it clears it, so only the first caller after a change
		// sees true.
		bool ret = pickupRegionUpdated;
		pickupRegionUpdated = false;
		return ret;
	}

	/// <summary>
	/// Grows the selected region's bounding box so it covers the touched double-grid cell, then
	/// copies that whole box out of pickupData row by row. For example, a region at offset (2,2)
	/// sized 3x3 that is touched at (7,3) becomes offset (2,2) sized 6x3.
	/// </summary>
	private void UpdatePickupRegion( int doubleGridX, int doubleGridZ )
	{
		pickupRegionUpdated = true;

		int minDx = Math.Min( doubleGridX, this.selectedObjectPickupGridRegion.offsetx);
		int minDz = Math.Min( doubleGridZ, this.selectedObjectPickupGridRegion.offsetz);
		// offset + size - 1 is the last inclusive cell, which is why one is added back when
		// computing the new size.
		int maxDx = Math.Max( doubleGridX, this.selectedObjectPickupGridRegion.offsetx + this.selectedObjectPickupGridRegion.width - 1);
		int maxDz = Math.Max( doubleGridZ, this.selectedObjectPickupGridRegion.offsetz + this.selectedObjectPickupGridRegion.height - 1);

		int newWidth = maxDx - minDx + 1;
		int newHeight = maxDz - minDz + 1;

		bool[] newData = new bool[ newWidth * newHeight ];
		int cnt = 0;
		for( int j = minDz; j <= maxDz; j ++ ){
			for( int i = minDx; i <= maxDx; i++){
				newData[ cnt ++ ] = this.pickupData[ j * BuildingAreaWidth * 2 + i ];
			}
		}

		this.selectedObjectPickupGridRegion.data = newData;
		this.selectedObjectPickupGridRegion.offsetx = minDx;
		this.selectedObjectPickupGridRegion.offsetz = minDz;
		this.selectedObjectPickupGridRegion.height = newHeight;
		this.selectedObjectPickupGridRegion.width = newWidth;
	}

	private void OnTouchMovedBrush( float unityX, float unityZ )
	{
		if( isTouchedDown )
		{
			int x = (int)unityX;
			int z = (int)unityZ;

			LogicalMapLoader.Instance.SetAreaTypeAt( x, z, brushType );

			// A brush size of 2 adds the cells to the +x/+z side, making a 2x2 block. A size of 3
			// or more adds the rest of the 3x3 block centred on (x, z). Sizes above 3 behave like
			// 3.
			if( brushSize > 1 )
			{
				LogicalMapLoader.Instance.SetAreaTypeAt( x + 1, z, brushType );
				LogicalMapLoader.Instance.SetAreaTypeAt( x + 1, z + 1, brushType );
				LogicalMapLoader.Instance.SetAreaTypeAt( x, z + 1, brushType );
			}

			if( brushSize > 2 )
			{
				LogicalMapLoader.Instance.SetAreaTypeAt( x - 1, z, brushType );
				LogicalMapLoader.Instance.SetAreaTypeAt( x - 1, z + 1, brushType );
				LogicalMapLoader.Instance.SetAreaTypeAt( x - 1, z - 1, brushType );
				LogicalMapLoader.Instance.SetAreaTypeAt( x + 1, z - 1, brushType );
				LogicalMapLoader.Instance.SetAreaTypeAt( x, z - 1, brushType );
			}
		}
	}
	
	public bool HasTouchMoved
	{
		get { return hasTouchMoved; }
	}
	
	public bool CanPlaceAtCurrentPosition
	{
		get { return canPlaceAtCurrentPosition; }
		set { canPlaceAtCurrentPosition = value; }
	}
	
	public bool HasValidPlacePosition
	{
		get { return hasValidPlacePosition; }
		set{hasValidPlacePosition = value;}
	}
	
	
	public void ForeProcessClickAndTouchDown( float unityX, float unityZ )
	{
		ProcessClick( unityX, unityZ );
		OnTouchDown( unityX, unityZ );
	}

	/// <summary>
	/// Handles a click as a touch down immediately followed by a touch up.
	/// </summary>
	public void ProcessClick( float unityX, float unityZ )
	{
		OnTouchDown( unityX, unityZ );
		OnTouchUp( unityX, unityZ );
	}

	/// <summary>
	/// Determine whether the specific position is clicked on the selectable building.
	/// </summary>
	/// <param name="unityX">
	/// X axis of the position in Unity coordinates
	/// </param>
	/// <param name="unityZ">
	/// Z axis of the position in Unity coordinates
	/// </param>
	/// <returns>
	/// Whether the specific position is clicked on the selectable building
	/// </returns>
	public bool IsSelectableBuildingAt( float unityX, float unityZ )
	{
		bool tmpProceedHitTesting = false;
		LogicalUnit tmpMatchedBuilding;

		tmpProceedHitTesting = this.IsSelectableBuildingAt( unityX, unityZ, game.BuildingList, out tmpMatchedBuilding );

		if( !tmpProceedHitTesting && this.isDesignerMode){
			tmpProceedHitTesting = this.IsSelectableBuildingAt( unityX, unityZ, game.GameObstacleList, out tmpMatchedBuilding );
		}

		return tmpProceedHitTesting && this.CanSelectBuilding( tmpMatchedBuilding );
	}


	/// <summary>
	/// If the local world need to capture this touch, true
	/// will be returned.
	/// </summary>
	/// <returns>
	/// The should capture the started touch.
	/// </returns>
	/// <param name='unityX'>
	///  X axis of the position in Unity coordinates
	/// </param>
	/// <param name='unityZ'>
	///  Z axis of the position in Unity coordinates
	/// </param>
	public bool ShouldCaptureStartedTouch( float unityX, float unityZ )
	{
		// The rest of this method depends on checking in this order: the current selection first,
		// then buildings, then obstacles in designer mode only. The touch is captured only when
		// the hit unit is the one already selected.
		bool tmpHitted = false;
		LogicalUnit tmpTouchDownHitUnit = null;

		// Selected Hit testing, high priority
		if( selectedBuildingUnit != null ){
			if( tmpHitted = this.HitTest( unityX, unityZ, selectedBuildingUnit ) ){
				tmpTouchDownHitUnit = selectedBuildingUnit;
			}
		}

		// Building Hit Test.
		if( !tmpHitted ){
			tmpHitted = this.IsSelectableBuildingAt( unityX, unityZ, game.BuildingList, out tmpTouchDownHitUnit );
		}

		// Obsactle Hit Test.
		if( !tmpHitted && this.isDesignerMode){
			tmpHitted = this.IsSelectableBuildingAt( unityX, unityZ, game.GameObstacleList, out tmpTouchDownHitUnit );
		}

		// Outside designer mode, units fixed in building mode are dropped so they cannot start a
		// drag.
		if( !this.isDesignerMode && tmpTouchDownHitUnit != null ){
			if( tmpTouchDownHitUnit.fixedInBuildingMode == true ){
				WICore.InternalLog( "tmpTouchDownHitUnit.fixedInBuildingMode --- ignore.");
				tmpTouchDownHitUnit = null;
			}
		}

		if( tmpTouchDownHitUnit == this.selectedBuildingUnit && 
			tmpTouchDownHitUnit != null ){
			return true;
		}else{
			return false;
		}
	}


	/// <summary>
	/// listToSearch is not used; the loop always walks game.BuildingList. This version tests only
	/// the collision region, and HitTest relies on that so the call does not recurse back into
	/// HitTest.
	/// </summary>
	protected bool IsSelectableBuildingAtExtend( float unityX, float unityZ, List<LogicalBuilding> listToSearch, out LogicalUnit outUnit )
	{
		outUnit = null;

		for( int cnt = 0; cnt < game.BuildingList.Count; cnt ++){
			// Ignore own case: CollisionRegionHitTest.
			LogicalUnit building = game.BuildingList[cnt];
			if( !this.CollisionRegionHitTest( unityX, unityZ, building ) ){
				continue;
			}
			outUnit = building;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Lookup runs in three passes: first the footprint of every building, then any obstacle
	/// footprint (which ends the search with no unit), and finally the fuller HitTest per building.
	/// listToSearch is not used here either.
	/// </summary>
	protected bool IsSelectableBuildingAt( float unityX, float unityZ, List<LogicalBuilding> listToSearch, out LogicalUnit outUnit )
	{
		outUnit = null;

		bool tmpProceedHitTesting = false;
		for(int cnt = 0; cnt < game.BuildingList.Count; cnt ++ ){
			LogicalUnit building = game.BuildingList[ cnt ];
			if( this.HitTestByBuildingArea( unityX, unityZ, building ) ){
				outUnit = building;
				return true;
			}
		}

		for(int cnt = 0; cnt < game.GameObstacleList.Count; cnt ++ ){
			LogicalUnit obsObj = game.GameObstacleList[ cnt ];
			if( this.HitTestByBuildingArea( unityX, unityZ, obsObj ) ){
				return false;
			}
		}

		if( !tmpProceedHitTesting ){
			for( int cnt = 0; cnt < game.BuildingList.Count; cnt ++){
				// Ignore own case: CollisionRegionHitTest.
				LogicalUnit building = game.BuildingList[cnt];
				if( !this.HitTest( unityX, unityZ, building ) ){
					continue;
				}
				outUnit = building;
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// listToSearch is not used; the loop always walks game.GameObstacleList.
	/// </summary>
	protected bool IsSelectableBuildingAt( float unityX, float unityZ, List<LogicalObstacle> listToSearch, out LogicalUnit outUnit )
	{
		outUnit = null;
		for( int cnt = 0; cnt < game.GameObstacleList.Count; cnt ++){
			// Ignore own case: CollisionRegionHitTest.
			LogicalUnit building = game.GameObstacleList[cnt];
			if( !this.HitTest( unityX, unityZ, building ) ){
				continue;
			}
			outUnit = building;
			return true;
		}
		return false;
	}
	
	public bool IsDefencingModeMovingMainBase( LogicalUnit unit )
	{
		if( unit.data == (int) EUnitTypeID.HQ && LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence )
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// This should be called when user touched down.
	/// </summary>
	/// <param name="unityX">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="unityZ">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <returns>
	/// Whether there is a building unit under the current selection
	/// </returns>
	public bool OnTouchDown( float unityX, float unityZ )
	{
		// The touch-down point is stored truncated to whole cells so that it matches the truncated
		// pointer positions in OnTouchMovedPlacing.
		touchDownX = (int)unityX;
		touchDownZ = (int)unityZ;

		hasTouchMoved = false;
		isTouchedDown = true;
		
		// In place mode, a drag can only start when something is already selected; the return
		// value reports that.
		if( editMode == EDITOR_MODE_PLACE )
		{
			if( selectedBuildingUnit != null )
			{
				isDoingPlacement = true;
				return true;
			}
			return false;
		}
		
		if( editMode == EDITOR_MODE_LANDING_LINE )
		{
			OnTouchDown_LandingLine(unityX,unityZ);
			return false;
		}
		
		if( editMode == EDITOR_MODE_PICKUP_GRID )
		{
			this.OnTouchMoved_BuildingPickupGrid( unityX, unityZ );
		}
		else if( editMode == EDITOR_MODE_BRUSH )
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Should be called once after switched to this mode
	/// </summary>
	public void JustEnteredLandingLineEdit()
	{
		currLandingLineModeState.inited = false;
		currLandingLineModeState.isFirstPointChosen = false;
		currLandingLineModeState.isSecondPointChosen = false;
	}
	
	private void OnTouchDown_LandingLine( float unityX, float unityZ )
	{
		// The first touch after JustEnteredLandingLineEdit only arms the mode. After that, touches
		// set the start point, then the end point, and a fourth touch clears both points so a new
		// line can begin.
		if( !currLandingLineModeState.inited )
		{
			currLandingLineModeState.inited= true;
		}
		else if (!currLandingLineModeState.isFirstPointChosen)
		{
			currLandingLineModeState.landingLines[currLandingLineModeState.currLandingLine].fx = (int)unityX;
			currLandingLineModeState.landingLines[currLandingLineModeState.currLandingLine].fz = (int)unityZ;
			currLandingLineModeState.isFirstPointChosen = true;
			
			WICore.GeneralLog("First point set");
		}
		else if (!currLandingLineModeState.isSecondPointChosen )
		{
			currLandingLineModeState.landingLines[currLandingLineModeState.currLandingLine].tx = (int)unityX;
			currLandingLineModeState.landingLines[currLandingLineModeState.currLandingLine].tz = (int)unityZ;
			currLandingLineModeState.isSecondPointChosen = true;
			
			WICore.GeneralLog("Second point set");
		}
		else
		{		// Try to reset the landing line config
			currLandingLineModeState.isSecondPointChosen = false;
			currLandingLineModeState.isFirstPointChosen = false;
			currLandingLineModeState.inited = true;

			WICore.GeneralLog("Reseted");
		}
	}
	
	public void InitShipLandingLine( int index, float fx, float fz, float tx, float tz )
	{
		if( index >= 0 && index < MAX_LANDING_LINE )
		{
			currLandingLineModeState.landingLines[index].fx = fx;
			currLandingLineModeState.landingLines[index].fz = fz;
			currLandingLineModeState.landingLines[index].tx = tx;
			currLandingLineModeState.landingLines[index].tz = tz;
		}
	}
	
	public void GetLandingLine( int index, out float fx, out float fz, out float tx, out float tz )
	{
		fx = fz = tx = tz = 0;
		if( index >= 0 && index < MAX_LANDING_LINE )
		{
			fx = currLandingLineModeState.landingLines[index].fx;
			fz = currLandingLineModeState.landingLines[index].fz;
			tx = currLandingLineModeState.landingLines[index].tx;
			tz = currLandingLineModeState.landingLines[index].tz;
			
			// For visual effect
			if( currLandingLineModeState.isFirstPointChosen &&
			   !currLandingLineModeState.isSecondPointChosen && 
			   index == currLandingLineModeState.currLandingLine )
			{
				fx = currLandingLineModeState.landingLines[index].fx;
				fz = currLandingLineModeState.landingLines[index].fz;
				tx = currLandingLineModeState.x;
				tz = currLandingLineModeState.z;
			}
		}
	}
	
	public bool shouldDrawLandingLine()
	{
		if( (this.editMode == EDITOR_MODE_TEST) || (this.editMode == EDITOR_MODE_LANDING_LINE ) ) {
			return true;
		}else {
			return false;
		}
	}
	
	/// <summary>
	/// This should be called when user touched up.
	/// </summary>
	/// <param name="unityX">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="unityZ">
	/// A <see cref="System.Single"/>
	/// </param>
	public void OnTouchUp( float unityX, float unityZ )
	{
		if( !isTouchedDown )
		{
			return;
		}
		
		switch( editMode )
		{
			case EDITOR_MODE_PLACE:
			OnTouchUpPlacing( unityX, unityZ );
			break;
		}
		
		isTouchedDown = false;
	}
	
	/// <summary>
	/// Handle up-touching in placement mode
	/// </summary>
	/// <param name="unityX">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="unityZ">
	/// A <see cref="System.Single"/>
	/// </param>
	public void OnTouchUpPlacing( float unityX, float unityZ )
	{
		// A placement is committed only when the touch actually dragged and the last placement
		// test passed. Otherwise the unit stays where the drag left it until the next
		// FinishPlacement.
		if( HasTouchMoved && canPlaceAtCurrentPosition )
		{
			FinishPlacement();
		}
		isDoingPlacement = false;
	}
	
	/// <summary>
	/// Should be called once before the building mode is opened
	/// </summary>
	public void ResetValidPlacePosition()
	{
		hasValidPlacePosition = false;
	}
	
	/// <summary>
	/// If a new building is about to placed, should call this first to commit
	/// previous placing.
	/// </summary>
	private void FinishPlacement()
	{
		// This runs either during a drag or when a selected unit sits in an invalid spot.
		if( IsDoingPlacement || 
		    ( selectedBuildingUnit != null && !canPlaceAtCurrentPosition ) )
		{
			if ( selectedBuildingUnit != null && !canPlaceAtCurrentPosition )
			{
				// place unit remove building
				if( LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence 
				   && !hasValidPlacePosition )
				{
					if( eventRemoveBuilding != null )
					{
						eventRemoveBuilding( selectedBuildingUnit );
						hasValidPlacePosition = true;
					}
				}
				else
				{
					// The building is moved back by the offset kept from earlier drags. dx and dz
					// are already added on top of oldPos plus the offset, so this lands on the
					// last committed position.
					MoveBuildingPosition( selectedBuildingUnit, -secondMoveOffsetX, -secondMoveOffsetZ );
				}
			}
			
			if( selectedBuildingUnit != null && canPlaceAtCurrentPosition )
			{
				// This is a new commit point: the current position is recorded (axes swapped, as
				// at selection) and the carried offset is cleared.
				oldPosX = selectedBuildingUnit.y;
				oldPosZ = selectedBuildingUnit.x;
				secondMoveOffsetX = 0;
				secondMoveOffsetZ = 0;
				hasValidPlacePosition = true;
			}
			
			
			if( EventUnitPermanentlyMoved != null )
			{
				EventUnitPermanentlyMoved( selectedBuildingUnit );	
			}
			
			
			isDoingPlacement = false;
		}
	}

	/// <summary>
	/// Clears the selection.
	/// </summary>
	public void	ClearSelection()
	{
		SelectBuilding( null );
	}
	
	/// <summary>
	/// Should be called whenever there is a newly tapped point.
	/// Previously selected unit will be dropped after this call
	/// so as the new one.
	/// </summary>
	/// <param name="newUnit">
	/// A <see cref="LogicalUnit"/>
	/// </param>
	public void SelectBuilding( LogicalUnit newUnit )
	{
		// Check Tutorial
		if( SelectBuilding_CheckTutorial( newUnit ) )
			return;

		// The previous unit is re-tested and finalized before it is replaced, so it is never left
		// in an invalid spot without being handled.
		if( newUnit != selectedBuildingUnit && selectedBuildingUnit != null )
		{
			canPlaceAtCurrentPosition = BuildingPlacingTest( selectedBuildingUnit );
			FinishPlacement();
		}

		if( !ShouldUnitBeSelectedInEditor( newUnit ) )
		{
			newUnit = null;
		}
		
		secondMoveOffsetX = 0;
		secondMoveOffsetZ = 0;
		
		// Selecting a different unit stores its start position.
		// Re-selecting the same unit instead keeps how far it has drifted from oldPos as the
		// offset for the next drag.
		if( selectedBuildingUnit != newUnit )
		{
			selectedBuildingUnit = newUnit;
			canPlaceAtCurrentPosition = BuildingPlacingTest( selectedBuildingUnit );
			
			if( selectedBuildingUnit != null )
			{
				oldPosX = selectedBuildingUnit.y;
				oldPosZ = selectedBuildingUnit.x;
			}
		}
		else
		{
			canPlaceAtCurrentPosition = BuildingPlacingTest( selectedBuildingUnit );
			if( this.EventUnitPlaceTestResultChanged != null )
			{
				this.EventUnitPlaceTestResultChanged( selectedBuildingUnit, canPlaceAtCurrentPosition );
			}
			
			if( selectedBuildingUnit != null )
			{
				secondMoveOffsetX = (int)(selectedBuildingUnit.y - oldPosX);
				secondMoveOffsetZ = (int)(selectedBuildingUnit.x - oldPosZ);
			}
		}
		
		if( eventStaticObjectSelected != null )
		{
			eventStaticObjectSelected( newUnit );
		}
	}
	
	private bool CanSelectBuilding( LogicalUnit logicalUnit )
	{
		// While a tutorial preview unit exists, only that unit counts as selectable. A null unit
		// is always allowed.
		LogicalUnit tutorialPreviewUnit = OperationUtil.GetCurrentPreviewStateUnit(_checkTutorial: false);
		if( logicalUnit != null && tutorialPreviewUnit != null)
		{
			if( tutorialPreviewUnit == logicalUnit )
			{
				return true;
			}else{
				return false;
			}
		}
		return true;
	}

	
	/// <summary>
	/// Determine whether the specific position is within the bounding box
	/// of the specific unit.
	/// </summary>
	/// <param name="unityX">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="unityZ">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="building">
	/// A <see cref="LogicalUnit"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	private bool HitTest( float unityX, float unityZ, LogicalUnit building )
	{
		bool hitted = false;
		
		if( building != null )
		{	
			HundredfoldIntPosition tmpPos = new HundredfoldIntPosition();
			tmpPos.R = ((int)(unityZ * 100.0f ) );
			tmpPos.S= ((int)(unityX * 100.0f ) );

			hitted = building.IsClickedInCollisionRegion( tmpPos );

			// When the collision region misses and no building's collision region contains the
			// point, the click goes to whichever building, among those whose expansion regions
			// contain it, has its centre closest to the point. This returns true only if that
			// building is this one.
			if( hitted == false ){
				LogicalUnit tmpHittedBuilding = null;

				// Determine Clicked Buildings
				if(!this.IsSelectableBuildingAtExtend( unityX, unityZ, game.BuildingList, out tmpHittedBuilding )){
					List<LogicalUnit> tmpOverlapedBuildingList = new List<LogicalUnit>();
					tmpOverlapedBuildingList.Clear();

					foreach( LogicalUnit otherBuilding in game.BuildingList ){
						if( otherBuilding.IsClickedInBuildingExpansionRegion( tmpPos ) ){
							tmpOverlapedBuildingList.Add( otherBuilding );
						}	
					}
					LogicalUnit hittedUnit = null;
					float minDistance = float.MaxValue;
					foreach( LogicalUnit tmpbuilding in tmpOverlapedBuildingList){
						float posx, posy;
						tmpbuilding.GetUnityCenterPosition( out posx, out posy );
						float tmpDz = posy - unityZ;
						float tmpDx = posx - unityX;
						float tmpDistance = tmpDz * tmpDz + tmpDx * tmpDx;
						if( tmpDistance < minDistance ){
							hittedUnit = tmpbuilding;
							minDistance = tmpDistance;
						}
					}

					if( hittedUnit == building ){
						hitted = true;
					}else{
						hitted = false;
					}
				}
			}
		}
		
		return hitted;
	}

	private bool HitTestByBuildingArea( float unityX, float unityZ, LogicalUnit building ){

		bool hitted = false;
		float xMin, xMax, zMin, zMax;
		GetBuildingArea( building, out xMin, out xMax, out zMin, out zMax );
		if(unityX >= xMin && unityX <= xMax && unityZ >= zMin && unityZ <= zMax ){
			hitted = true;
		}

		return hitted;
	}

	private bool CollisionRegionHitTest( float unityX, float unityZ, LogicalUnit building ){
		bool hitted = false;
		
		if( building != null )
		{	
			HundredfoldIntPosition tmpPos = new HundredfoldIntPosition();
			tmpPos.R = ((int)(unityZ * 100.0f ) );
			tmpPos.S = ((int)(unityX * 100.0f ) );
			
			hitted = building.IsClickedInCollisionRegion( tmpPos );
		}
		
		return hitted;
	}
	
	private bool IntersectTest( LogicalUnit building1, LogicalUnit building2 )
	{
		if( building1 != null && building2 != null )
		{
			float xMin, xMax, zMin, zMax;
			float xMin2, xMax2, zMin2, zMax2;
			GetBuildingArea( building1, out xMin, out xMax, out zMin, out zMax );
			GetBuildingArea( building2, out xMin2, out xMax2, out zMin2, out zMax2 );
			
			// The edges are compared with >= and <=, so rectangles that only touch along an edge
			// are not treated as intersecting.
			if  ( xMin >= xMax2 ||
				  xMax <= xMin2 ||
				  zMin >= zMax2 ||
				  zMax <= zMin2 )
			{
				return false;
			}
			
			return true;
		}
		return false;
	}
	
	public bool BuildingPlacingTest( LogicalUnit building )
	{
		bool placeable = true;
		float xMin, xMax, zMin, zMax;
		GetBuildingArea( building, out xMin, out xMax, out zMin, out zMax );
		
		// Any part outside the base grid fails immediately. xMax and zMax are exclusive, but they
		// are compared with >=, so a footprint that ends exactly on the far edge is also rejected.
		if( xMin < 0 ||
			xMax >= LogicalCore.BaseGridWidth ||
			zMax >= LogicalCore.BaseGridHeight ||
			zMin < 0 )
		{
			return false;
		}
		
		// Every whole cell from the truncated min up to (but not including) the truncated max must
		// have area type 0.
		for( int x = (int)xMin; x < (int)xMax; x++)
		{
			for( int z = (int)zMin; z < (int)zMax; z++)
			{
				if( LogicalMapLoader.Instance.GetAreaTypeAt(x, z) != 0)
				{
					return false;
				}
			}			
		}
		
		for(int cnt = 0; cnt < game.BuildingList.Count; cnt ++ ){
			LogicalUnit toCheckBuilding = game.BuildingList[ cnt ];
			if( toCheckBuilding == building ||
				!IntersectTest( toCheckBuilding, building ) )
			{
				continue;
			}
			placeable = false;
			break;
		}
		
		// check landScape Unit Conflicts.
		for(int cnt = 0; cnt < game.GameObstacleList.Count; cnt ++ ){
			LogicalUnit toCheckBuilding = game.GameObstacleList[ cnt ];
			if( toCheckBuilding == building ||
				!IntersectTest( toCheckBuilding, building ) )
			{
				continue;
			}
			placeable = false;
			break;
		}

		return placeable;
	}


	/// <summary>
	/// Calculate the bounding rect of the specified building
	/// Xmax and zMax are exclusive
	/// </summary>
	/// <param name="building">
	/// A <see cref="LogicalUnit"/>
	/// </param>
	/// <param name="xMin">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="xMax">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="zMin">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="zMax">
	/// A <see cref="System.Single"/>
	/// </param>
	public static void GetBuildingArea( LogicalUnit building, out float xMin, out float xMax, out float zMin, out float zMax )
	{
		// For a null unit, min stays above max, so the result is an empty rectangle that
		// IntersectTest and HitTestByBuildingArea never match.
		xMax = 0;
		zMax = 0;
		xMin = 1;
		zMin = 1;
		
		if( building != null )
		{
			float unityX, unityZ;
			building.GetUnityCenterPosition( out unityX, out unityZ );
			// The footprint is centred on the unit. For example, a centre of (5.5, 5.5) with a 3x3
			// floor space gives x and z both running from 4 to 7.
			float occupyWidth = building.GetFloorSpaceWidth() * 0.5f;
			float occupyHeight = building.GetFloorSpaceHeight() * 0.5f;
			
			xMin = unityX - occupyWidth;
			xMax = unityX + occupyWidth;
			zMax = unityZ + occupyHeight;
			zMin = unityZ - occupyHeight;
		}
	}

	/// <summary>
	/// Updates the occupation indicator on each grid in the map
	/// </summary>
	public void UpdateOccupation()
	{
		// Clear up all
		for( int z = 0; z < BuildingAreaHeight; ++z )
		{
			for( int x = 0; x < BuildingAreaWidth; ++x )
			{
				occupied[z,x] = false;
			}
		}

		for( int cnt = 0; cnt < game.BuildingList.Count; cnt ++ ){

			LogicalUnit building = game.BuildingList[ cnt ];
			if( building == null )
			{
				continue;
			}
			
			float unityX, unityZ;
			building.GetUnityCenterPosition( out unityX, out unityZ );
			float occupyWidth = building.GetFloorSpaceWidth() * 0.5f;
			float occupyHeight = building.GetFloorSpaceHeight() * 0.5f;
			// In the occupied grid, rows are indexed by unityX spanned with the height and columns
			// by unityZ spanned with the width, which is the opposite of GetBuildingArea. Cells
			// outside the area are skipped.
			for( int y = (int)(unityX - occupyHeight); y < (int)(unityX + occupyHeight); ++y )
			{
				for( int x = (int)(unityZ - occupyWidth); x < (int)(unityZ + occupyWidth); ++x )
				{
					if( x >= 0 && x < BuildingAreaWidth && y >= 0 && y < BuildingAreaHeight )
					{
						occupied[y, x] = true;
					}
				}
			}
		}


		
		for( int cnt = 0; cnt < game.GameObstacleList.Count; cnt ++ ){

			LogicalUnit building = game.GameObstacleList[ cnt ];
			if( building == null )
			{
				continue;
			}
			
			float unityX, unityZ;
			building.GetUnityCenterPosition( out unityX, out unityZ );
			float occupyWidth = building.GetFloorSpaceWidth() * 0.5f;
			float occupyHeight = building.GetFloorSpaceHeight() * 0.5f;
			for( int y = (int)(unityX - occupyHeight); y < (int)(unityX + occupyHeight); ++y )
			{
				for( int x = (int)(unityZ - occupyWidth); x < (int)(unityZ + occupyWidth); ++x )
				{
					if( x >= 0 && x < BuildingAreaWidth && y >= 0 && y < BuildingAreaHeight )
					{
						occupied[y, x] = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Determine whether the specific Logical unit can be selected on the
	/// scene.
	/// For instance, Obstacle unit should only be editable in landscaping mode.
	/// </summary>
	/// <param name="unit">
	/// A <see cref="LogicalUnit"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	private bool ShouldUnitBeSelectedInEditor( LogicalUnit unit )
	{
		if( unit == null )
		{
			return false;
		}
		LogicalUnit tutorialPreviewUnit = OperationUtil.GetCurrentPreviewStateUnit(_checkTutorial: false);
		if( tutorialPreviewUnit != null )
		{
			// While a tutorial preview unit exists, only that unit can be selected, and only when
			// it is not fixed in building mode; designer mode does not change this.
			return ( unit == tutorialPreviewUnit && !tutorialPreviewUnit.fixedInBuildingMode);
		}
		if( !IsDesignerMode )
		{
			if( unit.fixedInBuildingMode )
			{
				return false;
			}
			
			// Obstacle units should not be able to selected when not in landscaping mode
			if( LogicalTypes.IsObstacleID( (EUnitTypeID)unit.data ) )
			{
				return false;
			}
			
			if( IsDefencingModeMovingMainBase( unit) )
			{
				return false;
			}
		}
		
		return true;
	}
}
