/*
 * Draws an IMGUI panel over the in-game map editor. OnGUI reads the logical editor's EditMode and
 * draws that mode's panel, then the Save and Load buttons, a red defence value label and, while a
 * pick is pending, a modal level window. The mode buttons move the editor round a loop: Place,
 * PickupGrid, Brush, LandingLine, Test, then back to Place. A building or trap pick is held in
 * currentBuildingID and currentBuildingIDBase until the level window accepts a level and sends
 * AddBuldingCmd, while an obstacle pick is sent at once at level 1. IsClickOnGUIButton repeats the
 * button rectangles so callers can test a mouse position against them.
 */
using UnityEngine;

[RequireComponent(typeof(InGameEditor))]
public class InGameEditorDesignerGUI : MonoBehaviour {
    // NOTE: THIS MUST BE WITH THE SAME ORDER AS IN LogicalData.cs:
    const int NUM_ITEM_IN_FIRST_MENU = 17;
    const int NUM_ITEM_IN_SECOND_MENU = 11;
    
    /// <summary>
    /// Sets the length of obstacleMenuList and obstacleIDs. Obstacle menu index i maps to
    /// ObstacleIDBase + i.
    /// </summary>
    const int NUM_OBSTACLES = 9;
    const int NUM_TRAPS = 2; 
    /// <summary>
    /// buildingIDs is shared by both building menus; Start shows how each menu's index reaches its
    /// entry.
    /// </summary>
    ComboBox buildingMenu;
    int[] buildingIDs;
    ComboBox buildingMenu2;
    ComboBox trapMenu;
    /// <summary>
    /// trapIDs runs parallel to trapMenuList, so trap menu index i reads trapIDs[i].
    /// </summary>
    int[] trapIDs = new int[NUM_TRAPS];
    
    ComboBox obstacleMenu;
    /// <summary>
    /// Start replaces this array with one of exactly NUM_OBSTACLES entries.
    /// </summary>
    int[] obstacleIDs = new int[NUM_OBSTACLES+1];
    
    InGameEditor editor;
    /// <summary>
    /// Set when a building or trap is picked, and cleared only when the level window accepts a
    /// valid level. While it is true, SetBuildingLevel draws the modal window on every OnGUI call.
    /// </summary>
    bool isShowingLevelSetWindow = false;
        
    /// <summary>
    /// Holds the last accepted level, which is passed to AddBuldingCmd straight after it is set.
    /// </summary>
    int currentBuildingLevel = 0;   
    /// <summary>
    /// ID of the pending building or trap; it stays -1 until the first pick.
    /// </summary>
    int currentBuildingID = -1;    
    /// <summary>
    /// Chooses which table DoSetLevelWindow reads the max level from and which item type it sends.
    /// The building menus set BuildingIDBase and the trap menu sets TrapIDBase.
    /// </summary>
    int currentBuildingIDBase = LogicalData.BuildingIDBase;    
    
    [HideInInspector]
    public string strSetLevel = string.Empty;
    [HideInInspector]
    public string strInfo = string.Empty;
    
    /// <summary>
    /// Style for the defence value label; Start colours its text red.
    /// </summary>
    GUIStyle defenceValueLabelStyle = new GUIStyle();
    
    /// <summary>
    /// Builds the menu captions, the ID tables that run parallel to them and the four combo boxes.
    /// It then caches the InGameEditor, which RequireComponent keeps on the same GameObject.
    /// </summary>
    void Start () {
        this.defenceValueLabelStyle.normal.textColor = Color.red;
        
        // 28 is 17 first-menu entries plus 11 second-menu entries. OnBuildingEditorGUI finds the
        // second menu's block at Length - NUM_ITEM_IN_SECOND_MENU, so this length must stay the
        // sum of both menu counts.
        buildingIDs = new int[28];
        
        // Captions are matched to IDs by index, so each list must keep the same order as the ID
        // table built below for its menu.
        GUIContent[] buildingMenuList = new GUIContent[NUM_ITEM_IN_FIRST_MENU] {
            new GUIContent("HQ"),
            new GUIContent("Housing"),
            new GUIContent("Wood Cutter"),
            new GUIContent("Sniper Tower"),
            new GUIContent("Mortar"),
            new GUIContent("Minigun"),
            new GUIContent("MissileLauncher"),
            new GUIContent("FlameThrower"),
            new GUIContent("Cannon"),
            new GUIContent("Super Cannon"),
            new GUIContent("Shock Launcher"),
            new GUIContent("Stone Quarry"),
            new GUIContent("Gold Storage"),
            new GUIContent("Wood Storage"),
            new GUIContent("Stone Storage"),
            new GUIContent("Vault"),
            new GUIContent("MapRoom"),         
        };   
        
        GUIContent[] buildingMenu2List = new GUIContent[NUM_ITEM_IN_SECOND_MENU] {
            new GUIContent("RareArtifact"),
            new GUIContent("Laboratory"),
            new GUIContent("Metal Storage"),
            new GUIContent("Metal Mine"),
            new GUIContent("Car"),
            new GUIContent("AIBunker"),
            new GUIContent("Crates1"),
            new GUIContent("Crates2"),
            new GUIContent("Crates3"),
            new GUIContent("Crates4"),
            new GUIContent("Crates5"),             
        };              
        
        GUIContent[] obstacleMenuList = new GUIContent[NUM_OBSTACLES] {
            new GUIContent("tree1"),
            new GUIContent("tree2"),
            new GUIContent("tree3"),
            new GUIContent("tree3b"),
            new GUIContent("stone1"),
            new GUIContent("stone2"),   
            new GUIContent("tree1b"),   
            new GUIContent("tree1c"),   
            new GUIContent("tree2b"),   
        };       
        
        GUIContent[] trapMenuList = new GUIContent[NUM_TRAPS] {
            new GUIContent("Mine"),
            new GUIContent("TankMine"),
        };         
        
        // Entries 0..16 follow buildingMenuList one to one. For example, first-menu index 3 reads
        // buildingIDs[3] = 1000020.
        buildingIDs[  0] = 1000000;        //1000000  HQ
        buildingIDs[  1] = 1000001;        //1000001  Housing
        buildingIDs[  2] = 1000002;        //1000002  Sawmill
        buildingIDs[  3] = 1000020;        //1000020  Sniper Tower
        buildingIDs[  4] = 1000021;        //1000021  Mortar
        buildingIDs[  5] = 1000022;        //1000022  Machine Gun
        buildingIDs[  6] = 1000023;        //1000023  Missile Launcher
        buildingIDs[  7] = 1000024;        //1000024  Flame Thrower
        buildingIDs[  8] = 1000026;        //1000026  Cannon
        buildingIDs[  9] = 1000028;        //1000028  Super Cannon
        buildingIDs[ 10] = 1000050;        //1000050  Shock Launcher
        buildingIDs[ 11] = 1000003;        //1000003  Stone Mine
        buildingIDs[ 12] = 1000005;        //1000005  Coin Storage
        buildingIDs[ 13] = 1000006;        //1000006  Wood Storage
        buildingIDs[ 14] = 1000007;        //1000007  Stone Storage
        buildingIDs[ 15] = 1000009;        //1000009  Vault
        buildingIDs[ 16] = 1000010;        //1000010  Data Room
        // Entries 17..21 back the first five captions of the second menu. For example, second-menu
        // index 1 reads buildingIDs[17 + 1] = 1000018.
        buildingIDs[ 17] = 1000013;        //1000013  RareArtifact
        buildingIDs[ 18] = 1000018;        //1000018  Laboratory
        buildingIDs[ 19] = 1000008;        //1000008  MetalStorage
        buildingIDs[ 20] = 1000004;        //1000004  MetalMine
        buildingIDs[ 21] = 1000017;        //1000017  Boat
        
        // Fills entries 22..27 with the consecutive IDs 1000031..1000036, which back second-menu
        // indexes 5..10.
        int ID_CRATE_BASE = 1000031;
        int buildingArrIndex = 22;
        for(int uIndex = 0; uIndex < 6; ++uIndex)
        {
            buildingIDs[buildingArrIndex + uIndex] = ID_CRATE_BASE + uIndex;
        }        
        
        // offsetIndex is 0, so obstacle menu index i gets ObstacleIDBase + i. For example, index 4
        // gives ObstacleIDBase + 4.
        obstacleIDs = new int[NUM_OBSTACLES];
        int offsetIndex = 0;
        int TREEOBSTACLE_ID_BASE = LogicalData.ObstacleIDBase;
        for(int uIndex = 0; uIndex < NUM_OBSTACLES; ++uIndex)
        {
            obstacleIDs[offsetIndex + uIndex] = TREEOBSTACLE_ID_BASE + uIndex;
        }
        
        // Same order as trapMenuList: index 0 gives 12000000 and index 1 gives 12000001.
        trapIDs = new int[NUM_TRAPS];
        trapIDs[0] = 12000000;
        trapIDs[1] = 12000001;
        
        // One item style is shared by all four combo boxes: white text, 4-pixel padding, and a new
        // 2x2 texture as the background for both hover states.
        GUIStyle itemStyle = new GUIStyle();
        itemStyle.normal.textColor = Color.white;          
        itemStyle.hover.background = itemStyle.onHover.background = new Texture2D(2, 2);
        itemStyle.padding.left = itemStyle.padding.right = itemStyle.padding.top = itemStyle.padding.bottom = 4;       
        
        // Each combo box starts out showing the caption at index 0 of its own list.
        buildingMenu = new ComboBox(new Rect(30, 30, 100, 20), buildingMenuList[0], buildingMenuList, "button", "box", itemStyle);
        buildingMenu2 = new ComboBox(new Rect(140, 30, 100, 20), buildingMenu2List[0], buildingMenu2List, "button", "box", itemStyle);
        obstacleMenu = new ComboBox(new Rect(270, 30, 100, 20), obstacleMenuList[0], obstacleMenuList, "button", "box", itemStyle);
        trapMenu = new ComboBox(new Rect(30, 80, 100, 20), trapMenuList[0], trapMenuList, "button", "box", itemStyle);        

        editor = GetComponent<InGameEditor>();
    }
    /// <summary>
    /// Unity can call OnGUI several times per frame, once for each GUI event. Everything here,
    /// including CalculateDefenceValue, therefore runs once per event rather than once per frame.
    /// </summary>
    void OnGUI()
    {
       // At most one mode panel is drawn. A mode not listed here draws no panel but still gets
       // Save, the defence label and the level window.
       if(editor.logicalEditor.EditMode == LogicalInGameEditor.EDITOR_MODE_PLACE) 
		{    
			OnBuildingEditorGUI();			
		}
		else if(editor.logicalEditor.EditMode == LogicalInGameEditor.EDITOR_MODE_BRUSH)
		{
			OnBrushEditorGUI();			
		}	
		else if(editor.logicalEditor.EditMode == LogicalInGameEditor.EDITOR_MODE_LANDING_LINE)
		{
			OnEditor_LandingLineGUI();		
		}
		else if(editor.logicalEditor.EditMode == LogicalInGameEditor.EDITOR_MODE_TEST)
		{
			OnEditorTestGUI();				
		}
		else if(editor.logicalEditor.EditMode == LogicalInGameEditor.EDITOR_MODE_PICKUP_GRID)
		{
			OnEditorPickupGridGUI();
		}
				
		//create save gui  
        GUILayout.BeginArea(new Rect(  30, 10, 60, 30));
        // In pickup-grid mode the Save button is drawn but does nothing. In other modes it writes
        // to Assets/Resources/ + CurrentMapFilePath + .json; for example, Maps/a becomes
        // Assets/Resources/Maps/a.json.
        if(GUILayout.Button("Save")) 
        {
        	if(editor.logicalEditor.EditMode == LogicalInGameEditor.EDITOR_MODE_PICKUP_GRID)
        	{
        		//need do nothing
        	}else
        	{
        		editor.SaveMap("Assets/Resources/" + LogicalMapLoader.Instance.CurrentMapFilePath + ".json");
        	}
        } 
        GUILayout.EndArea();     
        
		// Load is hidden in pickup-grid mode. It passes the fixed resource path Maps/testMap
		// together with the terrain file of the current map ID.
		if(editor.logicalEditor.EditMode != LogicalInGameEditor.EDITOR_MODE_PICKUP_GRID)
		{       
	        GUILayout.BeginArea(new Rect(90, 10, 60, 30));
	        if(GUILayout.Button("Load")) 
	        {
	           	string docFile = LogicalWorld.Instance.GetTerrainFile(LogicalWorld.Instance.CurrentMapID);
				editor.LoadMapFromPath("Maps/testMap",docFile);
	        }     	        
	        
	        GUILayout.EndArea();  
		}

        // show defence value text
        int defenceValue = editor.CalculateDefenceValue();        
        GUILayout.BeginArea(new Rect(50, 200, 150, 40));        
        // The defence value is recomputed on every OnGUI call, so the label follows placements
        // without any caching.
        GUILayout.Label(string.Format("DefenceValue:{0}", defenceValue), defenceValueLabelStyle);
        GUILayout.EndArea();   
       
        // Shows the level window while a building or trap pick is waiting for a level.
        SetBuildingLevel();		
    }
    
    /// <summary>
    /// Expects a position in Input.mousePosition space, whose origin is bottom-left, and flips y
    /// into GUI space, whose origin is top-left. For example, with Screen.height 600 a mouse y of
    /// 580 becomes 20. Both edges of each rectangle count as inside. The rectangles repeat the
    /// GUILayout areas drawn by OnGUI and the mode panels, so a button moved there has to be moved
    /// here as well.
    /// </summary>
    public bool IsClickOnGUIButton(Vector3 mousePosition)
    {
        mousePosition.y = Screen.height - mousePosition.y;
        Vector2 vecMop = new Vector2();        
        vecMop.x = mousePosition.x;
        vecMop.y = mousePosition.y;

        // Landing-line mode checks Save, Load, Test Mode and the four area buttons.
        if(editor != null && editor.logicalEditor != null
           && editor.logicalEditor.EditMode == LogicalInGameEditor.EDITOR_MODE_LANDING_LINE)
        {    
            // when landing line mode, we need check clicked on change landing line type
            if(vecMop.x >= 30 && vecMop.x <= 30 + 60
               && vecMop.y >= 10 && vecMop.y <= 10 + 30)
            {
                return true;
            }
            if(vecMop.x >= 90 && vecMop.x <= 90 + 60
               && vecMop.y >= 10 && vecMop.y <= 10 + 30)
            {
                return true;
            }
            if(vecMop.x >= 150 && vecMop.x <= 150 + 100
               && vecMop.y >= 10 && vecMop.y <= 10 + 30)
            {
                return true;
            }            
            if(vecMop.x >= 30 && vecMop.x <= 30 + 60
               && vecMop.y >= 50 && vecMop.y <= 50 + 30)
            {
                return true;
            }
            if(vecMop.x >= 90 && vecMop.x <= 90 + 60
               && vecMop.y >= 50 && vecMop.y <= 50 + 30)
            {
                return true;
            }            
            // The "Assembly Area" button at x 210..320.
            if(vecMop.x >= 210 && vecMop.x <= 210 + 110
               && vecMop.y >= 50 && vecMop.y <= 50 + 30)
            {
                return true;
            }
            if(vecMop.x >= 150 && vecMop.x <= 150 + 60
               && vecMop.y >= 50 && vecMop.y <= 50 + 30)
            {
                return true;
            }            
        }
        else if(editor != null && editor.logicalEditor != null)
		{
            // Place and pickup-grid modes share these checks: Save, the PickupGrid area at x
            // 150..240, y 10..40, and the Clear/Set area at x 150..210, y 50..80.
            if(editor.logicalEditor.EditMode == LogicalInGameEditor.EDITOR_MODE_PICKUP_GRID
               || editor.logicalEditor.EditMode == LogicalInGameEditor.EDITOR_MODE_PLACE)
            {
                if(vecMop.x >= 30 && vecMop.x <= 30 + 60
                   && vecMop.y >= 10 && vecMop.y <= 10 + 30)
                {
                    return true;
                }
                
                if(vecMop.x >= 150 && vecMop.x <= 150 + 90
                   && vecMop.y >= 10 && vecMop.y <= 10 + 30)
                {
                    return true;
                }
                
                if(vecMop.x >= 150 && vecMop.x <= 150 + 60
                   && vecMop.y >= 50 && vecMop.y <= 50 + 30)
                {
                    return true;
                }                
            }
        }
        // Brush mode, test mode and a null editor or logical editor all end here with false.
        return false;        
    }
    /// <summary>
    /// The area buttons pass indexes 0..3 to SetCurrentEditingLandingLine, with 3 used for the
    /// assembly area.
    /// </summary>
    void OnEditor_LandingLineGUI() 
	{  
		GUILayout.BeginArea(new Rect(150, 10, 100, 30));
		if(GUILayout.Button("Test Mode")) 
		{				
			editor.logicalEditor.EditMode = LogicalInGameEditor.EDITOR_MODE_TEST;
           	editor.logicalEditor.JustEnteredLandingLineEdit();      
           	editor.logicalEditor.JustClickedButton = true;
		}
		GUILayout.EndArea();   
		
        GUILayout.BeginArea(new Rect(30, 50, 60, 30));
        // The area buttons sit in one row at y 50, and IsClickOnGUIButton checks the same row.
        if(GUILayout.Button("Area 0")) 
        {	
           	editor.logicalEditor.SetCurrentEditingLandingLine(0);
           	editor.logicalEditor.JustClickedButton = true;
        }
        GUILayout.EndArea();   
        
         GUILayout.BeginArea(new Rect(90, 50, 60, 30));
        if(GUILayout.Button("Area 1")) 
        {	
           	editor.logicalEditor.SetCurrentEditingLandingLine(1);
           	editor.logicalEditor.JustClickedButton = true;
        }
        GUILayout.EndArea();   
        
         GUILayout.BeginArea(new Rect(150, 50, 60, 30));
        if(GUILayout.Button("Area 2")) 
        {	
           	editor.logicalEditor.SetCurrentEditingLandingLine(2);
           	editor.logicalEditor.JustClickedButton = true;
        }
        GUILayout.EndArea();  
        
         GUILayout.BeginArea(new Rect(210, 50, 110, 30));
        if(GUILayout.Button("Assembly Area")) 
        {	
           	editor.logicalEditor.SetCurrentEditingLandingLine(3);
           	editor.logicalEditor.JustClickedButton = true;
        }
        GUILayout.EndArea();   			  
	}
	/// <summary>
	/// Test mode's only panel button leads back to Place mode.
	/// </summary>
	void OnEditorTestGUI()
	{		
		GUILayout.BeginArea(new Rect(150, 10, 100, 30));
		if(GUILayout.Button("Build Mode")) 
		{				
			editor.logicalEditor.EditMode = LogicalInGameEditor.EDITOR_MODE_PLACE;
           		            	
           	editor.logicalEditor.JustClickedButton = true;
		}
		GUILayout.EndArea();    		
		
	}   
	
	 /// <summary>
	 /// Pickup-grid panel. Brush moves on to brush mode. The second button toggles pickupDataValue:
	 /// it reads Clear while the value is true and Set while it is false, and both labels use the
	 /// same rectangle.
	 /// </summary>
	 void OnEditorPickupGridGUI()
	 {
	 	GUILayout.BeginArea(new Rect(150, 10, 60, 30));
		if(GUILayout.Button("Brush")) 
		{
			editor.logicalEditor.EditMode = LogicalInGameEditor.EDITOR_MODE_BRUSH;
            editor.logicalEditor.JustClickedButton = true; 
            
		}
		GUILayout.EndArea();
		// Only one of Clear or Set is drawn per call, so a click flips the value and the other
		// label shows from the next GUI event on.
		if(editor.logicalEditor.pickupDataValue == true)
		{			
	        GUILayout.BeginArea(new Rect(150, 50, 60, 30));
	        if(GUILayout.Button("Clear")) 
	        {	
	           	//set pickup data
	           	editor.logicalEditor.pickupDataValue = false;
	        }
	        GUILayout.EndArea();  
        }else
        {
        	 GUILayout.BeginArea(new Rect(150, 50, 60, 30));
	        if(GUILayout.Button("Set")) 
	        {	
	           	//set pickup data
	           	editor.logicalEditor.pickupDataValue = true;
	        }
	        GUILayout.EndArea(); 
        }
	 }
    /// <summary>
    /// Place-mode panel. The two building menus and the trap menu open the level window. The
    /// obstacle menu adds a level-1 obstacle at once. The Delete key removes the current object,
    /// and PickupGrid switches mode.
    /// </summary>
    void OnBuildingEditorGUI()
    {   
    	//set building gui   
    	if(buildingMenu != null)
    	{      
        // The selection is cleared to -1 before each Show call. Only a returned index in 0..16
        // (the upper bound is 28 - 11 = 17) opens the level window.
        buildingMenu.SelectedItemIndex = -1;              
        int index = buildingMenu.Show();
        if( index >= 0 && index < (buildingIDs.Length - NUM_ITEM_IN_SECOND_MENU) )
        { 
            int buildingID = buildingIDs[index];
                        
            isShowingLevelSetWindow = true;                        
            currentBuildingID = buildingID;
            currentBuildingIDBase = LogicalData.BuildingIDBase;
        }                    
        
        // The second menu's result is read from SelectedItemIndex after Show and offset by Length
        // - NUM_ITEM_IN_SECOND_MENU = 17. So index 0 reads buildingIDs[17] and index 10 reads
        // buildingIDs[27].
        buildingMenu2.SelectedItemIndex = -1;
        buildingMenu2.Show();
        if(buildingMenu2.SelectedItemIndex >=0 && buildingMenu2.SelectedItemIndex < NUM_ITEM_IN_SECOND_MENU) 
    	{
    		int currentBuildingIndex = buildingMenu2.SelectedItemIndex + (buildingIDs.Length - NUM_ITEM_IN_SECOND_MENU); 
    		int buildingID = buildingIDs[currentBuildingIndex];
                        
            isShowingLevelSetWindow = true;                        
            currentBuildingID = buildingID;
            currentBuildingIDBase = LogicalData.BuildingIDBase;   	
    	}
    	}
    	//set obstacle gui     	
    	if(obstacleMenu != null)
    	{
        obstacleMenu.SelectedItemIndex = -1;              
        int index = obstacleMenu.Show();
        // Obstacles skip the level window and go straight to AddBuldingCmd as BIT_Obstacle at
        // level 1.
        if( index >= 0 && index < NUM_OBSTACLES ) 
        {
            int currentBuildingIndex = index;
            int obstacleID = obstacleIDs[currentBuildingIndex];
            
            editor.AddBuldingCmd(obstacleID, InGameEditor.BuildingItemType.BIT_Obstacle, 1);
        }         
        }
       
       //set traps gui 
       if(trapMenu != null)
       {
        // Traps reuse the buildings' level window but switch currentBuildingIDBase to TrapIDBase.
        // That makes DoSetLevelWindow read trap data and send BIT_Trap.
        trapMenu.SelectedItemIndex = -1;              
        int index = trapMenu.Show();       
        
        // build trap
        if( index >= 0 && index < NUM_TRAPS ) 
        {            
            
            int currentTrapIndex = index;
            int obstacleID = trapIDs[currentTrapIndex];            
            isShowingLevelSetWindow = true;                        
            currentBuildingID = obstacleID;
            currentBuildingIDBase = LogicalData.TrapIDBase;            
        }
        }
        
        //delete current cmd gui
        if(Input.GetKeyDown(KeyCode.Delete))
        {
            editor.DeleteCurrentObject();        	
        }
        
        //create pickup grid button
        GUILayout.BeginArea(new Rect(150, 10, 90, 30));
        // Leaving place mode also hides the building info panel by calling ShowBuildingInfo with
        // false.
        if(GUILayout.Button("PickupGrid")) 
        {
        	editor.logicalEditor.EditMode = LogicalInGameEditor.EDITOR_MODE_PICKUP_GRID;
			BuildingInfo.ShowBuildingInfo(false, Vector3.zero, null, null);
            editor.logicalEditor.JustClickedButton = true;
        }  
        
        GUILayout.EndArea();      
    }  
    
    /// <summary>
    /// Brush-mode panel. The size buttons set BrushSize to 1, 2 or 3. The type buttons set
    /// BrushType to one of the LogicalMapLoader area types. The wide top button switches to
    /// landing-line mode.
    /// </summary>
    void OnBrushEditorGUI() 
	{  
        GUILayout.BeginArea(new Rect(30, 50, 60, 30));
        if(GUILayout.Button("Size 1")) 
        {	
           	editor.logicalEditor.BrushSize = 1;
           	editor.logicalEditor.JustClickedButton = true;
        }
        GUILayout.EndArea();   
        
         GUILayout.BeginArea(new Rect(90, 50, 60, 30));
        if(GUILayout.Button("Size 2")) 
        {	
           	editor.logicalEditor.BrushSize = 2;
           	editor.logicalEditor.JustClickedButton = true;
        }
        GUILayout.EndArea();   
        
         GUILayout.BeginArea(new Rect(150, 50, 60, 30));
        if(GUILayout.Button("Size 3")) 
        {	
           	editor.logicalEditor.BrushSize = 3;
           	editor.logicalEditor.JustClickedButton = true;
        }
        GUILayout.EndArea();   
        
        GUILayout.BeginArea(new Rect(30, 80, 60, 30));
        if(GUILayout.Button("building")) 
        {	
           	editor.logicalEditor.BrushType = LogicalMapLoader.AREATYPE_BUILDING;
           	editor.logicalEditor.JustClickedButton = true;
        }
        GUILayout.EndArea();   
        
        GUILayout.BeginArea(new Rect(90, 80, 60, 30));
        if(GUILayout.Button("landing")) 
        {	
           	editor.logicalEditor.BrushType = LogicalMapLoader.AREATYPE_LANDING;
           	editor.logicalEditor.JustClickedButton = true;           
        }
        GUILayout.EndArea();  
        
        // landing1 and landing2 are stacked under the landing button, at y 110 and y 140.
        GUILayout.BeginArea(new Rect(90, 10+100, 60, 30));
        if(GUILayout.Button("landing1")) 
        {	
           	editor.logicalEditor.BrushType = LogicalMapLoader.AREATYPE_LANDING1;
           	editor.logicalEditor.JustClickedButton = true;           
        }
        GUILayout.EndArea();
        
        GUILayout.BeginArea(new Rect(90, 10+130, 60, 30));
        if(GUILayout.Button("landing2")) 
        {	
           	editor.logicalEditor.BrushType = LogicalMapLoader.AREATYPE_LANDING2;
           	editor.logicalEditor.JustClickedButton = true;           
        }
        GUILayout.EndArea();
          
         GUILayout.BeginArea(new Rect(150, 80, 60, 30));
        if(GUILayout.Button("blocking")) 
        {	
           	editor.logicalEditor.BrushType = LogicalMapLoader.AREATYPE_BLOCKING;
           	editor.logicalEditor.JustClickedButton = true;
        }
        GUILayout.EndArea();
        
        
         GUILayout.BeginArea(new Rect(150, 10, 160, 30));
        if(GUILayout.Button("Landing Line Mode")) 
        {			      	
			editor.logicalEditor.EditMode = LogicalInGameEditor.EDITOR_MODE_LANDING_LINE;       
           	editor.logicalEditor.JustEnteredLandingLineEdit();           
           	editor.logicalEditor.JustClickedButton = true;
        }
        GUILayout.EndArea();          
	}	
	
	//  set building level gui first
	void SetBuildingLevel()
    {
        if(isShowingLevelSetWindow)
        {        	
            // Window ID 0 uses DoSetLevelWindow as its body. While it is shown, GUI.ModalWindow
            // keeps the other GUI controls from taking input.
            GUI.ModalWindow(0, new Rect(140, 80, 200, 170), DoSetLevelWindow, "Set Building Level"); 
        }
    }
    
    /// <summary>
    /// Looks up the max level for the pending ID in the table chosen by currentBuildingIDBase. If
    /// no data is found, maxLevel stays -1, the label reads Level(1 ~ -1) and every input is
    /// rejected. Example: with max level 10, typing 3 and pressing OK closes the window and sends
    /// AddBuldingCmd at level 3; typing 0, 11 or any non-number sets strInfo instead.
    /// </summary>
    void DoSetLevelWindow(int windowID)
    {   
    	int maxLevel = -1;
    	if(currentBuildingIDBase == LogicalData.BuildingIDBase)
    	{
			LogicalBuildingData buildingData = LogicalData.GetBuildingData(currentBuildingID);
			if(buildingData != null)
			{
				maxLevel = buildingData.GetMaxLevel();
			}
    	}else if(currentBuildingIDBase == LogicalData.TrapIDBase)
    	{
			LogicalTrapsData trapData = LogicalData.GetTrapData(currentBuildingID);
			if(trapData != null)
			{
				maxLevel = trapData.GetMaxLevel();
			}    		
    	} 
    	
        string strLabel = string.Format("Level(1 ~ {0})", maxLevel);     
        GUI.Label (new Rect (60, 30, 80, 20), strLabel);
                    
        // The text field accepts at most 4 characters.
        strSetLevel = GUI.TextField(new Rect (40, 60, 120, 20), strSetLevel, 4);        
        GUI.Label (new Rect (40, 140, 120, 20), strInfo);        

        // parse set level        
        int setLevel = 0;        
        if(GUI.Button (new Rect (60, 100, 80, 20), "OK"))        
        { 
            // The value must parse and fall in 1..maxLevel. Only then is the window closed and the
            // command sent.
            if(int.TryParse(strSetLevel, out setLevel) == true && setLevel >= 1 && setLevel <= maxLevel)
            {
				currentBuildingLevel = setLevel;				
				isShowingLevelSetWindow = false;
                        
				// add to build item(not build now)	            
				if(currentBuildingIDBase == LogicalData.BuildingIDBase)
				{
					editor.AddBuldingCmd(currentBuildingID, InGameEditor.BuildingItemType.BIT_Normal, currentBuildingLevel);
				}else if(currentBuildingIDBase == LogicalData.TrapIDBase)
				{
					editor.AddBuldingCmd(currentBuildingID, InGameEditor.BuildingItemType.BIT_Trap, currentBuildingLevel);
				} 				
            }else
            {
                strInfo = "Illegal Input Level";
            }
        }
    }
}
