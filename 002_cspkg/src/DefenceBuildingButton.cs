/*
 * One button in the defence placement list, showing a building's level, icon and remaining count.
 * Pressing it makes it the owner's selected button with a pulsing scale tween, unless the owner
 * reports that the maximum is reached. OnCreateNewBuilding checks the map position and the owner's
 * permission, then spawns a trap or a building from the button data. It then lowers the count,
 * asks the owner to remove the button when the count reaches zero, and notifies the tutorial.
 */
using UnityEngine;
using ProtoBuf;
using msg;

public class DefenceBuildingButton : MonoBehaviour
{
    private UILabel nameLabel;
    private UILabel levelLabel;
    private UILabel numLabel;

    public UISprite selectedSprite;
    public DefencePlacingController ownerGUI;
    
    private string buttonName;
    /// <summary>
    /// Set only by SetData. IsTrap, SetButtonGray and OnCreateNewBuilding read it, so SetData must
    /// run first.
    /// </summary>
    public DefencingBuildingButtonData ButtonData { get { return buttonData; } }

    /// <summary>
    /// Copies of this building still to place. SetData starts it at 1, and AddBuildingNums raises
    /// it for each further copy.
    /// </summary>
    int buildingNums = 0;

    private DefencingBuildingButtonData buttonData;

    private BuildingIcon buildingIcon;
    
    float   scaleDuration = 0.7f;
    Vector3 defaultScale = Vector3.one;
    /// <summary>
    /// The tween target is the product of this and scaleSizeMin on each axis: 0.9 * 1.05 = 0.945.
    /// </summary>
    Vector3 scaleSizeMax = new Vector3(1.05f, 1.05f, 1.05f);
    Vector3 scaleSizeMin = new Vector3(0.9f, 0.9f, 0.9f);
    public UIButton ownerButton;
    
    /// <summary>
    /// Finds the Class and Number labels under TextInformation and the first BuildingIcon in the
    /// children. selectedSprite must already be assigned, since it is hidden here.
    /// </summary>
    protected virtual void Awake()
    {
        Transform expand = transform.FindChild("TextInformation");
        levelLabel = expand.FindChild("Class").GetComponent<UILabel>();
        numLabel = expand.FindChild("Number").GetComponent<UILabel>();

        buildingIcon = transform.GetComponentInChildren<BuildingIcon>();
        selectedSprite.gameObject.SetActive(false);
    }

    protected virtual void Start()
    {  
    }

    public void AddBuildingNums()
    {
        numLabel.text = L10NUtil.GetNumberMultiplyFormat( ++buildingNums );
    }
    
    void DecreasBuildingNums()
    {
        numLabel.text = L10NUtil.GetNumberMultiplyFormat( --buildingNums );
    }
    
    /// <summary>
    /// Resets the count to 1 rather than adding to it, so further copies must go through
    /// AddBuildingNums.
    /// </summary>
    public void SetData(DefencingBuildingButtonData data)
    {
        buttonData = data;
        
        levelLabel.text = string.Format("LV{0}", data.level);
        
        buildingNums = 1;
        numLabel.text = L10NUtil.GetNumberMultiplyFormat( 1 );
        
        if (buildingIcon != null)
        {
            buildingIcon.ShowIcon(data.nameData, data.level);
        }
    }
    
    public void SetButtonGray(bool isSetGray)
    {
        if (buildingIcon != null)
        {
            buildingIcon.ShowIcon(buttonData.nameData, buttonData.level, null, isSetGray);
        }
    }

    /// <summary>
    /// Clears the unit selection, then stops the previous button before starting this one.
    /// StopPingPongEffect clears the owner's selection and StartPingPongEffect then sets it to this
    /// button, so the order matters.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if ( ownerGUI.HasMaxDefenceBuilding() )
            return ;
        
        UnitManager.Instance.SelectUnit(null, true);

        if ( ownerGUI.CurSelectedDefenceButton != null )
        {
            ownerGUI.CurSelectedDefenceButton.StopPingPongEffect();
        }

        StartPingPongEffect();
    }
    
    void StartPingPongEffect()
    {
        ownerGUI.SetSelectedDefenceButton(this);
        selectedSprite.gameObject.SetActive(true);
        
        // Scales toward 0.945 and back over 0.7 seconds, repeating in both directions with easing.
        TweenScale tween = TweenScale.Begin(base.gameObject, scaleDuration, Vector3.Scale(scaleSizeMin, scaleSizeMax));
        tween.method = UITweener.Method.EaseInOut;
        tween.style = UITweener.Style.PingPong;
    }
    
    /// <summary>
    /// Snaps the scale back to one and disables the tween rather than removing it.
    /// </summary>
    public void StopPingPongEffect()
    {
        ownerGUI.SetSelectedDefenceButton(null);

        selectedSprite.gameObject.SetActive(false);
        TweenScale TS = transform.GetComponent<TweenScale>();
        if (TS != null)
        {
            TS.value = defaultScale;
            TS.enabled = false;
        }
        
    }

    // 判断建筑是不是陷阱
    bool IsTrap()
    {
        // Only these two values are placed with NewTrap; every other building goes through
        // NewBuilding.
        return buttonData.nameData == 12000000 || buttonData.nameData == 12000001;
    }

    public void OnCreateNewBuilding( int posX, int posY )
    {
        // An invalid position shows a tip message and leaves the count unchanged.
        if (!OperationUtil.CanCreateBuildingAt(buttonData.nameData, posX, posY))
        {
            LogicalWorld.Instance.DisplayMessage("TID_DEFENCE_TIP_UNVALID_BUILDING");
            return;
        }
        MapObjectData mapData = new MapObjectData();
        // The map data level is one below the button level, so a LV3 button creates data with lvl
        // 2.
        mapData.lvl = buttonData.level - 1;
        mapData.data = buttonData.nameData;
        mapData.x = posX;
        mapData.y = posY;
        mapData.build_index = buttonData.uniqueIndex;
            
        if (ownerGUI.CanCreateDefencingBuilding(mapData.data, this))
        {
            // 动一下放置时编辑层显示的建筑占地范围
            if (GameClient.Instance.ClientMapLoader != null && GameClient.Instance.ClientMapLoader.InGameEditor != null && GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor != null )
            {
                GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor.ResetValidPlacePosition();
            }

            if (IsTrap()) {
                LogicalMapLoader.Instance.NewTrap(mapData, false);
            } else {
                LogicalMapLoader.Instance.NewBuilding(mapData);
            }
            
            // The count drops only after a successful spawn; at zero, the owner deletes this
            // button's game object.
            DecreasBuildingNums();
            
            if (buildingNums == 0)
            {
                ownerGUI.DeleteDfenceBuildingButtonItem(gameObject, this);
            }

            // 放置防御塔结束
            {
                OnCreateNewBuilding_CheckTutorial();
            }
        }
    }

    void OnCreateNewBuilding_CheckTutorial()
    {
        TutorialManager.Instance.EventDefenceBuildingCreated();
    }
}
