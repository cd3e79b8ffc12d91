/*
 * Drives one entry of the building-creation list. SetButtonProperty fills it from a
 * BuildingItemButtonProperty: labels, the icon, a cost grid rebuilt through InitComponent, and an
 * unlocked or locked look. The click handler is registered in Start and removed in OnDestroy. On a
 * click it either shows the unlock text or builds a level-1 MapObjectData, clears or keeps the
 * current preview, and picks a position from a tutorial target, a transporter slot or a placement
 * search. It then closes the window, adds a preview building and pans the camera to it.
 */
using UnityEngine;

public class BuildingItemButton : MonoBehaviour
{
    /// <summary>
    /// Vertical shift, in local units, added to the cost grid for each cost entry beyond the first.
    /// </summary>
    private const int ResouceItemHalfHeight = 25;
    public UIButton CreateItemButton;
    public GameObject unitIconRoot;
    public GameObject ResoucePromptPrefab;
    public UISprite _spriteBuildingIcon = null;
    public UILabel _labelBuildingName = null;
    public UILabel _labelBuildingDesc = null;
    public UILabel _labelBuildingTime = null;
    public UILabel _labelBuildingTimeCount = null;
    public UILabel _labelBuildingItem = null;
    public UILabel _labelBuildingItemCount = null;
    public UIGrid _BuildCostGrid = null;
    /// <summary>
    /// Local position of the cost grid recorded on the first InitComponent call; later layouts
    /// offset from it, so shifts do not pile up across refreshes.
    /// </summary>
    private Vector3 _BuildCostGridPosition = default(Vector3);
    public UILabel _labelBuildUnlockDesc = null;
    /// <summary>
    /// Copied from the property in SetButtonProperty; decides whether a click places a preview or
    /// shows the unlock text.
    /// </summary>
    private bool bEnabled;
    public UISprite _spriteBackground = null;
    public UISprite _spriteMask3 = null;
    public UISprite _spriteMask4 = null;
    public UISprite _spriteMask5 = null;
    public UISprite _spriteMask6 = null;
    public GameObject BuyInfoPanel;
    public GameObject UnlockInfoPanel;
    protected BuildingItemButtonProperty curButtonProperty = null;
    private BuildingIcon buildingIcon;
    /// <summary>
    /// Type id of the building or trap this entry creates, compared against the current preview and
    /// the tutorial target.
    /// </summary>
    public int buildingTypeID;
    private bool inited = false;

    /// <summary>
    /// Description label colour for unlocked entries; LabelDisableColor is used for locked ones.
    /// </summary>
    private static Color LabelEnableColor = new Color(0.3137255f, 0.19607843f, 0.11764706f);
    private static Color LabelDisableColor = new Color(0.06666667f, 0.06666667f, 0.06666667f);

    private void Awake()
    {
        buildingIcon = transform.GetComponentInChildren<BuildingIcon>();
    }

    void Start()
    {
        // Registered in Start and removed in OnDestroy, so the handler stays attached for the
        // object's lifetime.
        RegisterEvent();
    }

    /// <summary>
    /// The first call only records the cost grid position. Each later call empties the grid, so
    /// SetButtonProperty can add cost entries again without duplicates.
    /// </summary>
    void InitComponent()
    {
        if (!inited)
        {
            if (_BuildCostGrid != null)
            {
                _BuildCostGridPosition = new Vector3();
                _BuildCostGridPosition.x = _BuildCostGrid.transform.localPosition.x;
                _BuildCostGridPosition.y = _BuildCostGrid.transform.localPosition.y;
                _BuildCostGridPosition.z = _BuildCostGrid.transform.localPosition.z;
            }

            inited = true;
        }
        else
        {
            if (_BuildCostGrid != null)
            {
                while (_BuildCostGrid.transform.childCount > 0)
                {
                    GameObject deleteChild = _BuildCostGrid.transform.GetChild(0).gameObject;
                    if (deleteChild != null)
                    {
                        // Destroy takes effect at the end of the frame, so the child is detached
                        // first to make childCount drop and let the loop finish.
                        deleteChild.transform.parent = null;
                        NGUITools.Destroy(deleteChild);
                    }
                }
            }
        }
    }

    void RegisterEvent()
    {
        if ((bool)CreateItemButton)
        {
            EventDelegate.Add(CreateItemButton.onClick, OnCreateBuildingButtonClicked);
        }       
    }

    void RemoveRegisterEvent()
    {
        if ((bool)CreateItemButton)
        {
            EventDelegate.Remove(CreateItemButton.onClick, OnCreateBuildingButtonClicked);
        }
    }

    void OnDestroy()
    {
        RemoveRegisterEvent();
    }
    
    /// <summary>
    /// A tutorial that targets another type blocks the click entirely; otherwise a locked entry
    /// shows its unlock text and an unlocked one creates a preview.
    /// </summary>
    void OnCreateBuildingButtonClicked()
    {
        // check tutorial, block
        if (OnCreateBuildingButtonClicked_CheckTutorial())
        {
            return;
        }

        if (bEnabled)
        {
            // create new unit
            MapObjectData data = new MapObjectData();
            // The new unit starts at level 1; x and y stay 0 until a position is found.
            data.data = buildingTypeID;
            data.lvl = 1;

            // clear last build
            LogicalUnit lastBuild = OperationUtil.GetCurrentPreviewStateUnit();
            if (lastBuild != null)
            {
                // A preview of another type is deselected, removed from the editor and destroyed
                // before the new one is made. A preview of the same type is kept, and the click
                // only closes the window.
                if (lastBuild.data != data.data)
                {
                    // delete last unit & ui
                    UnitManager.Instance.DeSelectUnit(UnitManager.FindUnit(lastBuild));
                    GameClient.Instance.ClientMapLoader.InGameEditor.DeleteCurrentObject();
                    LogicalWorld.Instance.DestroyActor(lastBuild);
                }
                else
                {
                    CloseCurrentWindow();
                    return;
                }
            }

            // empty space
            int floorSpaceWidth = 0, floorSpaceHeight = 0;
            LogicalBuildingData logicalBuildingData = LogicalData.GetBuildingData(buildingTypeID);
            if (logicalBuildingData != null)
            {
                // The footprint is read at level index 0 from building data, then from trap data;
                // if neither exists it stays 0 by 0.
                floorSpaceWidth = logicalBuildingData.GetWidth(0);
                floorSpaceHeight = logicalBuildingData.GetHeight(0);
            }
            else
            {
                LogicalTrapsData logicalTrapData = LogicalData.GetTrapData(buildingTypeID);
                if (logicalTrapData != null)
                {
                    floorSpaceWidth = logicalTrapData.GetWidth(0);
                    floorSpaceHeight = logicalTrapData.GetHeight(0);
                }
            }
            
            // find new transporter index for storage boat
            if (buildingTypeID == 1000017 || buildingTypeID == 1000048 || buildingTypeID == 1000051)
            {
                // Each of these three types takes the next transporter index after the current
                // maximum: a maximum of 2 gives 3.
                data.boat_index = UnitDataAccessProxy.GetMaxTransporterIndex() + 1;
            }

            if (buildingTypeID != 1000017)
            {
                // A valid tutorial target position wins. Otherwise types 12000000 and 12000001 and
                // Defense-class buildings use the defence search, and all other types use the
                // general search.
                if (!FindPositionForNewBuilding_CheckTutorial(ref data.x, ref data.y, floorSpaceWidth, floorSpaceHeight))
                {
                    if(buildingTypeID != 12000000 && buildingTypeID != 12000001 && logicalBuildingData.GetBuildingClass(1) != "Defense")
                    {
                        OperationUtil.FindPositionForNewBuilding(out data.x, out data.y, floorSpaceWidth, floorSpaceHeight);
                    }
                    else
                    {
                        OperationUtil.FindPositionForNewDefenseBuilding(out data.x, out data.y, floorSpaceWidth, floorSpaceHeight);
                    }
                }
            }
            else
            {
                // Type 1000017 takes the fixed position for its transporter order instead of a
                // search; if that position is all zero, x and y stay 0.
                int order = OperationUtil.GetTransporterOrderByTransporterIndex(data.boat_index);
                vector unitPosition =OperationUtil.GetTransporterPositionByIndex(order);

                if (unitPosition != new vector(0, 0, 0))
                {
                    // Map x holds world Z and map y holds world X, the same swap used for the
                    // camera move and the tutorial target.
                    data.y = (int)unitPosition.X;
                    data.x = (int)unitPosition.Z;
                }
            }


            // add build request, store event code, map info
            CloseCurrentWindow();

            // Position (0, 0) is treated as no space found. It shows the space message instead of
            // adding a preview, and by this point the window has already been closed.
            if (data.x == 0 && data.y == 0)
            {
                GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_PLAYERBASE_SPACE_NOT_ENOUGH"));
            }
            else
            {
                UnitManager.Instance.AddPreviewBuilding(data);

                // move camera
                CameraController controller = GUIManager.Instance.GetCurrentCameraController();
                if (controller != null)
                {
                    float unitPosX = data.y;
                    float unitPosY = 0.0f;
                    float unitPosZ = data.x;
                    // Projects the unit's world point (world X from data.y, world Z from data.x)
                    // to the screen, then asks the controller to bring that point to the screen
                    // centre, with 0.4 as the last argument.
                    Vector3 oldStart = Camera.main.WorldToScreenPoint(new Vector3(unitPosX, unitPosY, unitPosZ));
                    oldStart.z = 0;

                    Vector3 newStart = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
                    controller.FocusOnScreenPosition(newStart, oldStart, 0.4f);
                }
            }
        }
        else
        {
            // Locked entries show the unlock description from their label, or an empty message
            // when that label is unassigned.
            string tips = string.Empty;
            if(_labelBuildUnlockDesc != null)
            {
                tips = _labelBuildUnlockDesc.text;
            }
            GUIManager.Instance.GUICommonController.DisplayMessage(tips);
        }
    }

    void CloseCurrentWindow()
    {
        // Unity's bool conversion also treats a destroyed window as absent.
        if ((bool)GUIManager.Instance.GUIPlayerBaseController.CreateBuildingWindow)
        {
            GUIManager.Instance.GUIPlayerBaseController.CreateBuildingWindow.CloseWindow();
        }
    }

    /// <summary>
    /// Call on each refresh. InitComponent clears previous cost entries, then labels, costs, panels
    /// and grayscale are set from other. The icon is drawn at level 1, grayed when locked, with
    /// keepInRect false, and any tweens on the entry are disabled.
    /// </summary>
    public void SetButtonProperty(BuildingItemButtonProperty other)
    {
        InitComponent();
        buildingTypeID = other.typeID;
        bEnabled = other.bEnabled;

        LogicalBuildingData logicalBuildingData = LogicalData.GetBuildingData(other.typeID);
        if (logicalBuildingData != null)
        {
            _labelBuildingName.text = L10NUtil.GetText(logicalBuildingData.GetNameL10nKey(0));
        }
        else
        {
            LogicalTrapsData logicalTrapsData = LogicalData.GetTrapData(other.typeID);
            if (logicalTrapsData != null)
            {
                _labelBuildingName.text = L10NUtil.GetText(logicalTrapsData.GetNameL10nKey(0));
            }
        }

        _labelBuildingDesc.text = other.textBuildingDesc;

        if (buildingIcon != null)
            buildingIcon.ShowIcon(buildingTypeID, 1, null, !bEnabled, true, false);

        if (bEnabled)
        {
            _labelBuildingDesc.color = LabelEnableColor;
            int result = 0;

            // A cost entry is added only when the count parses to a positive int: "0" or
            // unparsable text adds nothing, while "250" adds one.
            if (int.TryParse(other.textBuildingCostResCount1, out result) && result > 0)
            {
                AddNewResoucePromptItem(1, other.textBuildingCostResCount1);
            }

            if (int.TryParse(other.textBuildingCostResCount2, out result) && result > 0)
            {
                AddNewResoucePromptItem(2, other.textBuildingCostResCount2);
            }

            if (int.TryParse(other.textBuildingCostResCount3, out result) && result > 0)
            {
                AddNewResoucePromptItem(3, other.textBuildingCostResCount3);
            }

            _labelBuildingTime.text = other.textBuildingCostTime;
            _labelBuildingTimeCount.text = other.textBuildingCostTimeCount;
            _labelBuildingItemCount.text = other.textBuildingCountInfo;
            _labelBuildingItem.text = other.textBuildingCount;
            // modify to correct grid position according to items count
            if (_BuildCostGrid != null)
            {
                int childCount = _BuildCostGrid.transform.childCount;
                if (childCount > 0)
                {
                    Vector3 goalPos = new Vector3();
                    goalPos.x = _BuildCostGridPosition.x;
                    goalPos.y = _BuildCostGridPosition.y;
                    goalPos.z = _BuildCostGridPosition.z;
                    // Moves the grid up 25 units per extra entry from the recorded base: three
                    // entries give base y + 50.
                    goalPos.y += ResouceItemHalfHeight * (childCount - 1);
                    _BuildCostGrid.transform.localPosition = goalPos;
                }
            }

            if (BuyInfoPanel != null)
            {
                BuyInfoPanel.SetActive(true);
            }

            if (UnlockInfoPanel != null)
            {
                UnlockInfoPanel.SetActive(false);
            }

            // Unlocked entries clear grayscale on the background and masks; the locked branch
            // applies it to the same sprites.
            if (_spriteBackground != null)
            {
                _spriteBackground.SetGrayScale(false);
            }

            if (_spriteMask3 != null)
            {
                _spriteMask3.SetGrayScale(false);
            }

            if (_spriteMask4 != null)
            {
                _spriteMask4.SetGrayScale(false);
            }

            if (_spriteMask5 != null)
            {
                _spriteMask5.SetGrayScale(false);
            }

            if (_spriteMask6 != null)
            {
                _spriteMask6.SetGrayScale(false);
            }
        }
        else
        {
            _labelBuildingDesc.color = LabelDisableColor;
            // Only the locked branch writes the unlock text, which the click handler later shows
            // as its message.
            _labelBuildUnlockDesc.text = other.textBuildUnlockDesc;

            if (UnlockInfoPanel != null)
            {
                UnlockInfoPanel.SetActive(true);
            }

            if (BuyInfoPanel != null)
            {
                BuyInfoPanel.SetActive(false);
            }

            if (_spriteBackground != null)
            {
                _spriteBackground.SetGrayScale(true);
            }

            if (_spriteMask3 != null)
            {
                _spriteMask3.SetGrayScale(true);
            }

            if (_spriteMask4 != null)
            {
                _spriteMask4.SetGrayScale(true);
            }

            if (_spriteMask5 != null)
            {
                _spriteMask5.SetGrayScale(true);
            }

            if (_spriteMask6 != null)
            {
                _spriteMask6.SetGrayScale(true);
            }
        }

        // Tweens are stopped, and the button is reset to opaque white with full hover alpha, so
        // the entry is shown fully opaque.
        TweenAlpha tweenAlpha = GetComponent<TweenAlpha>();
        if (tweenAlpha != null)
        {
            tweenAlpha.enabled = false;
        }
        TweenScale tweenScale = GetComponent<TweenScale>();
        if (tweenScale != null)
        {
            tweenScale.enabled = false;
        }


        UIButton button = GetComponent<UIButton>();
        if (button != null)
        {
            button.defaultColor = new Color(1.0f, 1.0f, 1.0f, 1.0f); 
            button.hover.a = 1.0f;
        }
    }


    void OnAlphaAnimationFinished()
    {
        UIButton button = GetComponent<UIButton>();
        if (button != null)
        {
            button.defaultColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            button.hover.a = 1.0f;
        }
    }

    /// <summary>
    /// Adds one cost entry and repositions the grid. Prompt is true when the player owns enough: a
    /// need of 500 with 300 owned gives false. int.Parse relies on the caller having already
    /// checked the count.
    /// </summary>
    void AddNewResoucePromptItem(int resType, string resCount)
    {
        if(ResoucePromptPrefab !=null && _BuildCostGrid !=null)
        {
            GameObject resoucePromptItem = NGUITools.AddChild(_BuildCostGrid.gameObject, ResoucePromptPrefab);
            if (resoucePromptItem != null)
            {
                resoucePromptItem.SetActive(true);
                _BuildCostGrid.Reposition();
                ResoucePrompt resoucePrompt = resoucePromptItem.GetComponent<ResoucePrompt>();
                if(resoucePrompt !=null)
                {
                    int curOwn = DataManager.Instance.resourceData.GetResourceCount(resType);
                    int needCount = int.Parse(resCount);
                    bool prompt = needCount <= curOwn;
                    resoucePrompt.SetResoucePromptInfo(GUISpriteUtil.GetResourceIconByType(resType), resCount, prompt);
                }
            }
        }
    }

    public static void ResetAnimation()
    {
    }

    /// <summary>
    /// Same reset as the end of SetButtonProperty, plus the entry's scale set back to 1.
    /// </summary>
    public void StopAnimation()
    {
        TweenAlpha tweenAlpha = GetComponent<TweenAlpha>();
        if (tweenAlpha != null)
        {
            tweenAlpha.enabled = false;
        }
        TweenScale tweenScale = GetComponent<TweenScale>();
        if (tweenScale != null)
        {
            tweenScale.enabled = false;
        }


        UIButton button = GetComponent<UIButton>();
        if (button != null)
        {
            button.defaultColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            button.hover.a = 1.0f;
        }
        gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public void RepositionCostGrid()
    {
        if (_BuildCostGrid != null)
        {
            _BuildCostGrid.Reposition();
        }
    }

    /// <summary>
    /// Returns true to block the click. It blocks only for Build_Start or Build_Finish with a
    /// positive target, and only on other types. With target 5, button 5 hides the AddBuilding nav
    /// button and lets the click continue, while button 7 is blocked.
    /// </summary>
    bool OnCreateBuildingButtonClicked_CheckTutorial() 
    {
        ETutorialOp op = ETutorialOp.None;
        int targetID = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetID(ref op);
        if (op == ETutorialOp.None || targetID <= 0)
            return false;

        if (op != ETutorialOp.Build_Start
            && op != ETutorialOp.Build_Finish)
            return false;

        if (targetID == buildingTypeID)
            TutorialUtil.SetNaviButtonVisible(ENavButtonType.AddBuilding, false);
        return targetID != buildingTypeID;
    }

    /// <summary>
    /// Uses the tutorial target only for a build op with a non-zero position where the footprint
    /// passes the placement test. Otherwise it returns false, logging when the test fails, and the
    /// caller falls back to a search.
    /// </summary>
    private bool FindPositionForNewBuilding_CheckTutorial(ref int UnitPosX, ref int UnitPosY, int floorSpaceWidth, int floorSpaceHeight)
    {
        ETutorialOp op = ETutorialOp.None;
        Vector3 pos = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetPosition(ref op);
        if (((op != ETutorialOp.Build_Start && op != ETutorialOp.Build_Finish && op != ETutorialOp.Build_Instant)) || pos == default(Vector3))
        {
            return false;
        }
        // Swapped as elsewhere: map x from world z, map y from world x.
        int xpos = (int)pos.z;
        int ypos = (int)pos.x;
        if (LogicalWorld.Instance.Game.CreateBuildingPositionTest(xpos, ypos, floorSpaceWidth, floorSpaceHeight))
        {
            UnitPosX = xpos;
            UnitPosY = ypos;
            return true;
        }
        else
        {
            WICore.InternalWarning("FindPositionForNewBuilding_CheckTutorial failed, invalid target position " + pos);
            return false;
        }
    }

    /// <summary>
    /// Null when no BuildingIcon child was found in Awake.
    /// </summary>
    public Transform GetBuildingIconTransform()
    {
        if (buildingIcon != null)
        {
            return buildingIcon.GetBuildingIconTransform();
        }
        return null;
    }
}
