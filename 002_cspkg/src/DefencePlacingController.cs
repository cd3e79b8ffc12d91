/*
 * Manages placing defence buildings before a match, using a strip of buttons with one button for
 * each building kind and level, and keeps a placed/max counter. When the match status becomes
 * NotBattle, the cap is read from the town hall level and one button is added for each building
 * the player has created. A placement asks CanCreateDefencingBuilding to raise the count. Removing
 * a building, from the editor event or the popup menu's Cancel, lowers the count and puts the
 * building back on its button. Start must run RegisterDelegates before the popup menu is shown,
 * because the menu forwards clicks through OnPopupMenuItemClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class DefencePlacingController : MonoBehaviour
{
    //List of Defence building button
    public UIGrid defencingButtonGrid;
    public GameObject defencingButtonItemPrefab;
    /// <summary>
    /// Buttons are matched by nameData and level, so each kind-and-level pair gets one entry, and
    /// duplicates raise that button's count.
    /// </summary>
    List<DefenceBuildingButton> defenceBuildingButtonList = new List<DefenceBuildingButton>();

    //Max buildings that can be placed
    int maxBuildingsCanPlace = 5;
    
    //What button to placing defence building was seleted
    DefenceBuildingButton curSelectedDefenceButton;
    public DefenceBuildingButton CurSelectedDefenceButton
    {
        get { return curSelectedDefenceButton; }
    }

    //There are how many buildings has been placed.
    int curPlacedBuildingNums = 0;
    public int CurPlaceBuildingNums
    {
        get { return curPlacedBuildingNums; }
    }

    /// <summary>
    /// The logical unit and GameObject of the last selected Building. Only OnSelectedUnitChanged
    /// sets them, and the popup menu's Cancel path reads them.
    /// </summary>
    LogicalUnit curSelectBuildingUnit = null;
    GameObject popupMenu = null;
    GameObject selectedBuilding = null;
    CameraController myCameraControl;

    public UILabel createBuildingTips;
    public UISprite spriteBackground;
    public UIPanel scrollViewPanel;

    /// <summary>
    /// Given to the popup menu as its click callback. RegisterDelegates subscribes OnPopupMenuClick
    /// to it.
    /// </summary>
    public PopupMenu.PopupMenuItemClickHandler OnPopupMenuItemClick;

    #region level创建建筑根据屏幕分辨率调整位置
    /// <summary>
    /// Fits the toolbar, the scroll clip region and the grid to the panel width. The clip region's
    /// z holds its width. The grid is moved so its first cell's centre sits half a cell in from the
    /// left edge. With width 1000 and cellWidth 120, x = -500 + 60 = -440.
    /// </summary>
    void Resize()
    {
        //toolbar
        spriteBackground.width = GUIFactory.GetPanelWidth();

        //container
        Vector4 clipRegion = scrollViewPanel.baseClipRegion;
        clipRegion.z = GUIFactory.GetPanelWidth();
        scrollViewPanel.baseClipRegion = clipRegion;

        //button
        Vector3 pos = defencingButtonGrid.transform.localPosition;
        pos.x = GUIFactory.GetPanelWidth() * -0.5f + defencingButtonGrid.cellWidth * 0.5f;
        defencingButtonGrid.transform.localPosition = pos;
    }

    #endregion

    /// <summary>
    /// The grid stays hidden until MatchStatusChanged fills it. The popup menu is created inactive
    /// with the camera's rotation and is then reused for every selection.
    /// </summary>
    void Awake()
    {
        Resize();

        if (defencingButtonGrid != null)
        {
            defencingButtonGrid.gameObject.SetActive(false);
        }

        //弹出菜单
        if (AssetStore.Instance.FindAsset(100000075) != null)
        {
            popupMenu = GameObject.Instantiate(AssetStore.Instance.FindAsset(100000075), new Vector3(0, 0, 0), CameraController.cameraRot) as GameObject;
            popupMenu.SetActive(false);
        }
    }

    // Use this for initialization
    void Start ()
    {
        RegisterDelegates();
    }


    #region 匹配状态改变时，控制显示匹配界面
    /// <summary>
    /// Only NotBattle has an effect. The cap must be computed before the list is built so the
    /// counter label is right.
    /// </summary>
    public void MatchStatusChanged(EMatchStatus status)
    {
        if (status == EMatchStatus.NotBattle)
        {
            ComputeMaxDefencingBuildingNum();
            ShowDefenceBuildingList();
        }
	}

    #endregion 匹配状态改变时，控制显示匹配界面

    #region GUICore 初始化
    public void Init()
    {
    }
    #endregion GUICore 初始化

    #region GUICore 重置
    public void Reset()
    {
    }
    #endregion GUICore 重置


    #region GUICore 反初始化
    public void Shutdown()
    {
    }
    #endregion GUICore 反初始化

    #region GUICore 消息递送
    /// <summary>
    /// Only SelectedUnitChanged is handled, and every other event type is ignored.
    /// </summary>
    public void DispatchEvent(GUISystemEventObject e)
    {
        GUISystemEventType GUIEventType = e.EventType;
        switch (GUIEventType)
        {
            
            case GUISystemEventType.SelectedUnitChanged:
                OnSelectedUnitChanged();
                break;
            default:
                break;
        }

    }
    #endregion GUICore 消息递送

    #region 取消代理

    void UnRegisterGameEditorDelegates()
    {
        // The remove-building event is unsubscribed under the same conditions
        // RegisterGameEditorDelegates used to subscribe it.
        if (GameClient.Instance.ClientMapLoader != null && GameClient.Instance.ClientMapLoader.InGameEditor != null && GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor != null && LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence)
        {
            GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor.eventRemoveBuilding -= OnRemoveBuidling;
        }

        if (myCameraControl != null)
        {
            myCameraControl.OnClickForDefenceMode -= OnTouchClick;
        }

        CameraController.OnCameraMove -= OnCameraMove;
     }
    #endregion 取消代理


    #region 注册代理
    void RegisterGameEditorDelegates()
    {
        // The editor's remove event is hooked only when the whole editor chain exists and the game
        // is in Defence mode.
        if (GameClient.Instance.ClientMapLoader != null && GameClient.Instance.ClientMapLoader.InGameEditor != null && GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor != null && LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence)
        {
            GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor.eventRemoveBuilding += OnRemoveBuidling;
        }

        // The CameraController is looked up on the root object of the main camera's hierarchy and
        // kept, so the same instance can be unsubscribed later.
        GameObject cameraRoot = Camera.main.transform.root.gameObject;
        myCameraControl = cameraRoot.GetComponent<CameraController>();
        if (myCameraControl != null)
        {
            myCameraControl.OnClickForDefenceMode += OnTouchClick;
        }

        CameraController.OnCameraMove += OnCameraMove;
    }


    void UnRegisterDelegates()
    {
        UnRegisterGameEditorDelegates();

        OnPopupMenuItemClick -= OnPopupMenuClick;
     }
   

    void RegisterDelegates()
    {
        RegisterGameEditorDelegates();

        OnPopupMenuItemClick += OnPopupMenuClick;
    }
    #endregion 注册代理

    //处理 加速按钮
    void OnClickAccelerateButton()
    {
        LogicalWorld.Instance.ToggleFrameRate();
    }

    #region 计算建筑数量
    void ComputeMaxDefencingBuildingNum()
    {
        int curTownHallLevel = DataManager.Instance.GetTownHallLevel();
        LogicalTownHallLevelsData logicalTownHallLevelData = LogicalData.GetTownHallLevelsData(curTownHallLevel);
        // The field is passed by ref, so the town hall data for the current level can overwrite
        // the cap. The label then shows "0/<cap>".
        logicalTownHallLevelData.GetIntValue("DefenceBuilding", ref maxBuildingsCanPlace);

        createBuildingTips.text = "0" + "/" + maxBuildingsCanPlace.ToString();
    }
    #endregion 计算建筑数量

    #region 回收建筑
    /// <summary>
    /// Destroys every placed defence building except those whose data is 1000000, and returns each
    /// one to its button.
    /// </summary>
    void RecoveryBuildingsExceptMainbase()
    {
        for (int i = 0; i < UnitManager.buildingList.Count; i++)
        {
            Building building = UnitManager.buildingList[i] as Building;
            LogicalDefenseBuilding logicalDefenceBuilding = building.logicalUnit as LogicalDefenseBuilding;
            if (logicalDefenceBuilding != null)
            {
                if (logicalDefenceBuilding.data != 1000000)
                {
                    GameClient.Instance.ClientMapLoader.InGameEditor.DestroyStaticUnit(building.gameObject);
                    RecoverDefencingBuilding(logicalDefenceBuilding.data, logicalDefenceBuilding.lvl, logicalDefenceBuilding.uniqueIndex);
                }
            }
        }

        // RecoverDefencingBuilding reactivates the grid through AddDefenceBuildingButtonItem, so
        // the grid is hidden here, after the loop.
        defencingButtonGrid.gameObject.SetActive(false);
    }

    #endregion 回收建筑

    void HideExtraUIInDesign()
    {
        HideUnitInfo();
        HidePopupMenu();
        GUIManager.Instance.GUICommonController.HidePopupTextTooltip(false);
    }

    #region GameObject 删除消息
    /// <summary>
    /// Unsubscribes the delegates and tears down the in-game editor, so no handler is left pointing
    /// at this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        UnRegisterDelegates();
        if (GameClient.Instance.ClientMapLoader != null)
        {
            GameClient.Instance.ClientMapLoader.DeleteInGameEditor();
            UnRegisterGameEditorDelegates();
        }
    }
    #endregion GameObject 删除消息

    void ShowDefenceBuildingList()
    {
        // Each created building goes through AddDefenceBuildingButtonItem, so buildings with the
        // same data and level stack on one button.
        List<MapObjectDataBase> buildingList = DataManager.Instance.GetPlayerCreatedBuildings(true);

        foreach (MapObjectDataBase building in buildingList)
        {
            AddDefenceBuildingButtonItem(building.data, building.lvl, building.build_index);
        }

        defencingButtonGrid.gameObject.SetActive(true);
    }

    #region 设置按钮状态灰度
    /// <summary>
    /// Greys the button out and switches its UIButton component off, so the look and the
    /// clickability change together.
    /// </summary>
    public void SetButtonsStatus(DefenceBuildingButton button, bool isActive)
    {
        button.SetButtonGray(!isActive);
        UIButton parent = button.gameObject.GetComponent<UIButton>();
        parent.enabled = isActive;
    }

    /// <summary>
    /// Applies the same grey and enable state to every child of the grid.
    /// </summary>
    public void SetButtonsStatusInGrid(bool isActive)
    {
        for (int i = 0; i < defencingButtonGrid.transform.childCount; i++)
        {
            Transform child = defencingButtonGrid.transform.GetChild(i);
            DefenceBuildingButton button = child.GetComponent<DefenceBuildingButton>();
            button.SetButtonGray(!isActive);
            UIButton parent = child.GetComponent<UIButton>();
            parent.enabled = isActive;
        }
    }
    #endregion 设置按钮状态

    #region 判断是否有可创建的防御建筑
    /// <summary>
    /// Compares with equality. It relies on CanCreateDefencingBuilding never letting the count go
    /// past the cap.
    /// </summary>
    public bool HasMaxDefenceBuilding()
    {
        if (curPlacedBuildingNums == maxBuildingsCanPlace)
        {
            return true;
        }

        return false;
    }
    #endregion 判断是否有可创建的防御建筑

    #region 设置被选中的防御按钮
    public void SetSelectedDefenceButton(DefenceBuildingButton inDefenceButton)
    {
        curSelectedDefenceButton = inDefenceButton;
        SetSelectedDefenceButton_CheckTutorial();
    }
    #endregion 设置被选中的防御按钮

    #region 创建防御建筑
    /// <summary>
    /// Reserves a slot and returns true when the count is below the cap. Otherwise it shows the
    /// cap-reached message and returns false. Example: cap 5 with 4 placed gives 5 and the label
    /// "5/5"; the buttons are then greyed and disabled and the max message shows for 3. With 5
    /// already placed, the result is false.
    /// </summary>
    public bool CanCreateDefencingBuilding(int buildingIndex, DefenceBuildingButton creatButton)
    {
        if (curPlacedBuildingNums < maxBuildingsCanPlace)
        {
            curPlacedBuildingNums++;

            createBuildingTips.text = curPlacedBuildingNums.ToString() + "/" + maxBuildingsCanPlace.ToString();

            if (curPlacedBuildingNums == maxBuildingsCanPlace)
            {
                curSelectedDefenceButton.StopPingPongEffect();
                SetButtonsStatusInGrid(false);
                SetButtonsStatus(creatButton, false);

                GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_DEFENCE_BUILDING_MAX"), false, 3);
            }

            return true;
        }
        else
        {
            LogicalWorld.Instance.DisplayMessage("TID_BUILDING_CAP_REACHED");
        }

        return false;
    }
    #endregion 创建防御建筑

    #region 回收防御建筑
    public void RecoverDefencingBuilding(int nameData, int level, int uniqueIndex)
    {
        // The count is never lowered below zero. The building is still returned to its button even
        // when the count is already zero.
        if (curPlacedBuildingNums > 0)
        {
            curPlacedBuildingNums--;

            createBuildingTips.text = curPlacedBuildingNums.ToString() + "/" + maxBuildingsCanPlace.ToString();

            // Runs only on the step down from the cap, when the buttons were disabled. With cap 5,
            // going from 5 to 4 re-enables the whole grid.
            if (curPlacedBuildingNums == maxBuildingsCanPlace - 1)
            {
                SetButtonsStatusInGrid(true);
            }
        }

        AddDefenceBuildingButtonItem(nameData, level, uniqueIndex);
        
    }
    #endregion 回收防御建筑

    #region 删除防御建筑Button
    /// <summary>
    /// Removes the button from the list so later lookups cannot find it. Destroys the button
    /// object, and Reposition closes the gap it leaves in the grid.
    /// </summary>
    public void DeleteDfenceBuildingButtonItem(GameObject gObject, DefenceBuildingButton button)
    {
        defenceBuildingButtonList.Remove(button);
        NGUITools.Destroy(gObject);
        defencingButtonGrid.Reposition();
    }
    #endregion 删除防御建筑Button

    /// <summary>
    /// Order matters here: the editor's current object is deleted and the selection cleared before
    /// the building is counted back and returned to its button.
    /// </summary>
    void OnRemoveBuidling(LogicalUnit building)
    {
        GameClient.Instance.ClientMapLoader.InGameEditor.DeleteCurrentObject();
        UnitManager.Instance.SelectUnit(null, true);
        RecoverDefencingBuilding(building.data, building.lvl, building.uniqueIndex);
    }

    public void AddDefenceBuildingButtonItem(int nameData, int level, int uniqueIndex)
    {
        // Reactivates the grid in case it was hidden, for example by
        // RecoveryBuildingsExceptMainbase.
        if (!defencingButtonGrid.gameObject.activeInHierarchy)
        {
            defencingButtonGrid.gameObject.SetActive(true);
        }

        // Only the first building of a kind and level supplies uniqueIndex. Later matches just
        // raise the existing button's count.
        DefenceBuildingButton creatButton = defenceBuildingButtonList.Find(b => b.ButtonData.nameData == nameData && b.ButtonData.level == level);
        if (creatButton != null)
        {
            creatButton.AddBuildingNums();
        }
        else
        {
            CreateNewDefenceBuildingButton(nameData, level, uniqueIndex);
            defencingButtonGrid.Reposition();
        }
    }

    #region 创建防御建筑Button
    void CreateNewDefenceBuildingButton(int nameData, int level, int uniqueIndex)
    {
        GameObject prefab = defencingButtonItemPrefab;

        // NGUITools.AddChild parents the new item under the grid, so Reposition lays it out with
        // the other buttons.
        GameObject item = NGUITools.AddChild(defencingButtonGrid.gameObject, prefab);

        DefencingBuildingButtonData data = new DefencingBuildingButtonData();
        data.level = level;
        data.nameData = nameData;
        data.uniqueIndex = uniqueIndex;

        DefenceBuildingButton button = item.GetComponent<DefenceBuildingButton>();
        // Gives the button a reference back to this controller, so it can call the placement
        // methods.
        button.ownerGUI = this;
        button.SetData(data);

        defenceBuildingButtonList.Add(button);

        NGUITools.SetActiveSelf(item, true);
    }
    #endregion 创建防御建筑Button

    //返回按钮
    void OnClickExitButton()
    {
        GUIManager.Instance.MatchBattleController.PlayCommonButtonClickedSound();
        GUIManager.Instance.guiCallBackController.OnBackToWorldMapButtonClick();
    }

    void OnClickExitButtonInAttacking()
    {
        LogicalWorld.Instance.Game.RequireSurrender();
    }

    //处理 整个UI界面 触摸点击事件
    public bool OnTouchClick(UnifiedTouch touch)
    {
        if (touch == null)
        {
            return false;
        }

        //防御编辑模式下获取当前触摸点对应的3D场景单位（建筑物+树+障碍等静态场景单位)
        Ray ray = Camera.main.ScreenPointToRay(touch.Position);
        RaycastHit hit;
        int overLayer = LayerMask.NameToLayer(Layers.inGameHud);
        // Only the in-game HUD layer is hit-tested here, so popup menu items take priority over
        // whatever lies below them in the scene.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << overLayer))
        {
            Transform t = hit.transform;
            if (t != null)
            {
                if (CheckPopupMenuItemClicked(t.gameObject))
                {
                    return true;
                }
            }
        }

        Vector3 touchPos = GameObjectUtil.ConvertScreenPointToGroundPoint(touch.Position);
        
        //创建防御建筑
        if (curSelectedDefenceButton != null && UnitManager.Instance.SelectedUnit == null)
        {
            // Casting truncates toward zero, and z is passed before x. A ground point of (3.7, 0,
            // -2.4) gives (-2, 3).
            curSelectedDefenceButton.OnCreateNewBuilding((int)touchPos.z, (int)touchPos.x);
        }
        
        {
            // Tapping the unit that is already selected deselects it, as long as it has not been
            // moved. Any other tap selects the unit found there, which may be null.
            Unit unit = UnitManager.GetUnitAtEx(touchPos, true, true, false);
            if (unit != null && unit == UnitManager.Instance.SelectedUnit && !unit.logicalUnit.positionChanged)
            {
                UnitManager.Instance.DeSelectUnit(unit);
            }
            else
            {
                UnitManager.Instance.SelectUnit(unit, true);
            }
        }

        return false;
    }
    
	void OnCameraMove()
	{
		GUIManager.Instance.GUICommonController.HidePopupTextTooltip(false);
	}

    public bool CheckPopupMenuItemClicked(GameObject hitObject)
    {
        if (popupMenu != null)
        {
            PopupMenu popupMenuScript = popupMenu.GetComponent<PopupMenu>();
            if (popupMenuScript != null)
            {
                return popupMenuScript.CheckPopupMenuItemClicked(hitObject);
            }
        }

        return false;
    }

    public void HidePopupMenu()
    {
        if (popupMenu != null)
        {
            PopupMenu popupMenuScript = popupMenu.GetComponent<PopupMenu>();
            popupMenuScript.HidePopupMenu();
        }
    }

    /// <summary>
    /// The menu always offers Info and Cancel, and it is bound to the tapped building's GameObject.
    /// </summary>
    void ShowPopupMenu(Unit building)
    {
        //选中3D物体，显示对应建筑物菜单
        List<PopupMenuItemProperty> params1 = new List<PopupMenuItemProperty>();
        params1.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Info));
        params1.Add(new PopupMenuItemProperty(EPopupMenuItemType.EPMIT_Cancel));

        if (popupMenu != null)
        {
            PopupMenu popupMenuScript = popupMenu.GetComponent<PopupMenu>();
            if (popupMenuScript != null)
            {
                popupMenuScript.SetPopupMenuInfo(params1, OnPopupMenuItemClick, building.gameObject);
                popupMenuScript.Show();
            }
        }
    }

    //建筑菜单按钮点击响应
    void OnPopupMenuClick(PopupMenuItem item, GameObject relatedGameObject)
    {
        switch (item.MenuItemType)
        {
            case EPopupMenuItemType.EPMIT_Info:
                GUIManager.Instance.GUIPlayerBaseController.ShowBuildingInfo(relatedGameObject);
                break;
            case EPopupMenuItemType.EPMIT_Cancel:
                MoveCurSelectBuildingToBottomErea();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Adds half the screen width and one cell height to the grid's position, uses the sum as a
    /// screen point and raycasts onto the ground layer. If the ray misses, the target stays at the
    /// origin. The building tweens there over 0.3 seconds and is then removed.
    /// </summary>
    void MoveCurSelectBuildingToBottomErea()
    {
        Vector3 targetPos = new Vector3();
        Vector3 screenPos = defencingButtonGrid.transform.position;
        screenPos += new Vector3(Camera.main.pixelWidth / 2, defencingButtonGrid.cellHeight, 0);

        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit hit;
        int overLayer = LayerMask.NameToLayer(Layers.ground);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << overLayer))
        {
            targetPos = hit.point;
        }

        TweenPosition tween = TweenPosition.Begin(selectedBuilding.gameObject, 0.3f, targetPos);
        EventDelegate.Add(tween.onFinished, OnRemovedBuildingReachDestination);
    }

    /// <summary>
    /// Called when the tween finishes. It removes the cached selected unit, as if the editor had
    /// raised its remove event.
    /// </summary>
    void OnRemovedBuildingReachDestination()
    {
        OnRemoveBuidling(curSelectBuildingUnit);
    }

    public void HideUnitInfo()
    {
        if (curSelectBuildingUnit != null)
        {
            UnitManager.Instance.DeSelectUnit(UnitManager.FindUnit(curSelectBuildingUnit));

            // A building left in Preview state is set back to Normal when its info is hidden.
            if (curSelectBuildingUnit.OperationState == EBuildingOperationState.EBS_Preview)
            {
                curSelectBuildingUnit.OperationState = EBuildingOperationState.EBS_Normal;
            }
        }
    }

    void OnSelectedUnitChanged()
    {
        HidePopupMenu();

        // The menu is hidden first on every selection change. It is shown again only for a
        // Building whose data is not 1000000, and that unit is cached for the Cancel path.
        if (UnitManager.Instance.SelectedUnit != null && UnitManager.Instance.SelectedUnit.logicalUnit.data != 1000000 && UnitManager.Instance.SelectedUnit as Building)
        {
            curSelectBuildingUnit = UnitManager.Instance.SelectedUnit.logicalUnit;
            selectedBuilding = UnitManager.Instance.SelectedUnit.gameObject;
            ShowPopupMenu(UnitManager.Instance.SelectedUnit);
        }
    }

    public Transform GetTargetBuildingButton()
    {
        if (defenceBuildingButtonList != null && defenceBuildingButtonList.Count > 0)
        {
            return defenceBuildingButtonList[0].transform;
           
        }

        return null;
    }

    public bool FinishedPlacementAll()
    {
        // Placement counts as finished when the cap is reached or when no buttons remain.
        return curPlacedBuildingNums == maxBuildingsCanPlace || (defenceBuildingButtonList != null && defenceBuildingButtonList.Count == 0);
    }

    void SetSelectedDefenceButton_CheckTutorial()
    {
        // Tells the tutorial manager whether any defence button is now selected (true when
        // non-null).
        MonoBehaviourSingleton<TutorialManager>.Instance.EventDefenceBuildingButtonStateChanged(curSelectedDefenceButton != null);
    }
}
