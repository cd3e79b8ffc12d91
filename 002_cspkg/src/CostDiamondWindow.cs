/*
 * Shows a popup that asks the player to spend diamonds to finish an upgrade instantly, buy missing
 * wood, metal or stone, or free a busy builder. SetWindowByType is the entry point. It shows the
 * window, stores the type, target object, cost, operation and busy building in fields, fills the
 * title and prompt, and lists the lacking resources in a grid. When the diamond button is pressed,
 * OnCostDiamondButtonClicked reads those same fields and checks the diamond balance. It then sends
 * the matching online request, or opens the recharge panel if diamonds are short. Prompt items
 * added to the grid are destroyed on close and on each click path that closes the window.
 */
using UnityEngine;
using System.Collections.Generic;
using msg;
using ProtoBuf;

public class CostDiamondWindow : GUIWindow
{
    /// <summary>
    /// Picks the title, the prompt text and whether lacking resources are listed. In the click
    /// handler, every value except EWT_InstantComplete is handled as EWT_CostDiamond.
    /// </summary>
    public enum EWindowType
    {
        EWT_None,
        EWT_InstantComplete,
        EWT_CostDiamond,
        EWT_CostDiamondForLackResouce,
        EWT_CostDiamondForBuildingUnit,
        EWT_CostDiamondForBoth
    }

    /// <summary>
    /// Horizontal offset for each prompt item beyond the first, used to shift the grid left in
    /// SetLackResInfo.
    /// </summary>
    protected const float ResouceItemHalfWidth = (82f);

    /// <summary>
    /// Instantiated once per lacking resource; the icon and amount are filled only if the instance
    /// has a ResoucePrompt component.
    /// </summary>
    public GameObject ResoucePromptPrefab;
    /// <summary>
    /// Parent of the prompt items. Its child count drives the position shift, and
    /// DestoryResourceGridChild empties it.
    /// </summary>
    protected UIGrid ResoucePromptGrid;

    protected UIButton closeBtn;
    protected UIButton costDiamondBtn;

    protected UILabel diamondAmountLabel;
    protected UILabel windowTitleLabel;
    protected UILabel windowPromptLabel;
    /// <summary>
    /// Stored by SetWindowByType and passed on, with MissResource, to the create, upgrade and
    /// concurrent-op calls on click.
    /// </summary>
    protected BuildingOperateType curOperateType;
    protected bool MissResource;

    /// <summary>
    /// Base position for the grid shift; Awake sets it to zero.
    /// </summary>
    protected Vector3 gridOriginalPos;

    protected GameObject DiamondIcon;
    protected GameObject OkBtn;

    /// <summary>
    /// The click handler overwrites this before its switch, so only instant complete keeps its own
    /// value.
    /// </summary>
    protected EWindowType curWindowType;
    protected GameObject currentObject;
    /// <summary>
    /// Diamonds the player pays. It is compared with the diamond balance on click, and a value of
    /// zero or less shows the OK label instead of a number.
    /// </summary>
    protected int costDiamondAmount;
    /// <summary>
    /// Non-null only when the caller passes a busy building. It selects the free speed-up texts and
    /// the speed-up path on click.
    /// </summary>
    protected LogicalUnit curBusyLogicalBuilding;

    /// <summary>
    /// Animation is turned off before the base Awake runs. The per-show state is then reset and the
    /// child widgets are looked up once.
    /// </summary>
    protected override void Awake()
    {
        isAnimationEnable = false;
        base.Awake();
        curWindowType = EWindowType.EWT_None;
        currentObject = null;
        curBusyLogicalBuilding = null;

        curOperateType = BuildingOperateType.BOT_None;
        MissResource = false;

        gridOriginalPos = Vector3.zero;

        InitObjectInfo();
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// The click handler is added here and removed in UnRegisterDelegates; both skip it if the
    /// button was not found.
    /// </summary>
    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();

        if (costDiamondBtn != null)
            EventDelegate.Add(costDiamondBtn.onClick, OnCostDiamondButtonClicked);
    }

    /// <summary>
    /// Looks up widgets by child name: title and content under Background; CountLabel, diamondIcon
    /// and OkName under DiamondBuyButton; and the ResouceCostGrid grid.
    /// </summary>
    private void InitObjectInfo()
    {
        GameObject backgourndObject = transform.FindChild("Background").gameObject;

        if (backgourndObject != null)
        {
            windowTitleLabel = backgourndObject.transform.FindChild("title").gameObject.GetComponent<UILabel>() as UILabel;
            windowPromptLabel = backgourndObject.transform.FindChild("content").gameObject.GetComponent<UILabel>() as UILabel;
        }

        costDiamondBtn = transform.FindChild("DiamondBuyButton").gameObject.GetComponent<UIButton>() as UIButton;

        if (costDiamondBtn != null)
        {
            Transform costLabelObj = costDiamondBtn.gameObject.transform.FindChild("CountLabel");
            if (costLabelObj != null)
            {
                diamondAmountLabel = costLabelObj.gameObject.GetComponent<UILabel>() as UILabel;
            }

            DiamondIcon = costDiamondBtn.gameObject.transform.FindChild("diamondIcon").gameObject;
            OkBtn = costDiamondBtn.gameObject.transform.FindChild("OkName").gameObject;
        }

        ResoucePromptGrid = transform.FindChild("ResouceCostGrid").gameObject.GetComponent<UIGrid>() as UIGrid;
    }

    /// <summary>
    /// Adds one prompt item for each of wood, metal and stone, in that order, whose entry exists
    /// and is above zero; other types in the dictionary are ignored. lackResDict must not be null,
    /// because ContainsKey is called on it directly.
    /// </summary>
    private void SetLackResInfo(Dictionary<EResourceType, int> lackResDict)
    {
        int lackNum = 0;

        if (lackResDict.ContainsKey(EResourceType.Wood))
        {
            lackNum = lackResDict[EResourceType.Wood];

            if (lackNum > 0 && ResoucePromptGrid != null && ResoucePromptPrefab != null)
            {
                GameObject obj = NGUITools.AddChild(ResoucePromptGrid.gameObject, ResoucePromptPrefab);
                obj.SetActive(true);

                // Reposition runs right after each AddChild, so the grid lays the items out in the
                // order they are added.
                ResoucePromptGrid.Reposition();

                ResoucePrompt script = obj.GetComponent<ResoucePrompt>();
                if (script != null)
                {
                    script.SetResoucePromptInfo(GUISpriteUtil.GetResourceIconByType(EResourceType.Wood),
                        (lackNum.ToString()), true, true);
                }
            }
        }

        if (lackResDict.ContainsKey(EResourceType.Metal))
        {
            lackNum = lackResDict[EResourceType.Metal];

            if (lackNum > 0 && ResoucePromptGrid != null && ResoucePromptPrefab != null)
            {
                GameObject obj = NGUITools.AddChild(ResoucePromptGrid.gameObject, ResoucePromptPrefab);
                obj.SetActive(true);

                ResoucePromptGrid.Reposition();

                ResoucePrompt script = obj.GetComponent<ResoucePrompt>();
                if (script != null)
                {
                    script.SetResoucePromptInfo(GUISpriteUtil.GetResourceIconByType(EResourceType.Metal), 
                        (lackNum.ToString()), true, true);
                }
            }
        }

        if (lackResDict.ContainsKey(EResourceType.Stone))
        {
            lackNum = lackResDict[EResourceType.Stone];

            if (lackNum > 0 && ResoucePromptGrid != null && ResoucePromptPrefab != null)
            {
                GameObject obj = NGUITools.AddChild(ResoucePromptGrid.gameObject, ResoucePromptPrefab);
                obj.SetActive(true);

                ResoucePromptGrid.Reposition();

                ResoucePrompt script = obj.GetComponent<ResoucePrompt>();
                if (script != null)
                {
                    script.SetResoucePromptInfo(GUISpriteUtil.GetResourceIconByType(EResourceType.Stone),
                        (lackNum.ToString()), true, true);
                }
            }
        }

        // Shifts the grid left by one half-width for each item beyond the first. For 3 items, x
        // becomes gridOriginalPos.x - 82 * 2 = -164 from the origin. The count includes any
        // earlier items not yet destroyed, and with no children the grid keeps its position.
        if (ResoucePromptGrid != null)
        {
            int childCount = ResoucePromptGrid.transform.childCount;

            if (childCount > 0)
            {
                Vector3 pos = gridOriginalPos;
                pos.x -= ResouceItemHalfWidth * (childCount - 1);

                ResoucePromptGrid.transform.localPosition = pos;
            }
        }
    }

    /// <summary>
    /// Shows and fills the window. targetObj must carry a Unit: its logicalUnit supplies the name
    /// for EWT_InstantComplete and the request data on click. The optional busy building is kept
    /// for the speed-up texts and requests.
    /// </summary>
    public void SetWindowByType(EWindowType type, GameObject targetObj, int amount, Dictionary<EResourceType, int> lackResDict, BuildingOperateType opType, bool bMissingRes, LogicalUnit curOperatingBuilding = null)
    {
        base.Show(targetObj);

        curWindowType = type;
        currentObject = targetObj;
        curOperateType = opType;
        MissResource = bMissingRes;

        costDiamondAmount = amount;

        // A positive cost shows the formatted number with the diamond icon and realigns the sprite
        // to the label. Zero or a negative cost hides both and shows the OK label instead.
        if (amount > 0)
        {
            diamondAmountLabel.gameObject.SetActive(true);

            DiamondIcon.SetActive(true);
            OkBtn.SetActive(false);

            diamondAmountLabel.text = StringUtil.FormatNumber(amount);
            NGUIUtils.AutoAdjustSpritePositionToLabel(diamondAmountLabel);
        }
        else
        {
            diamondAmountLabel.gameObject.SetActive(false);

            DiamondIcon.SetActive(false);
            OkBtn.SetActive(true);
        }
         
        curBusyLogicalBuilding = curOperatingBuilding;

        Unit opUnit = targetObj.GetComponent<Unit>();

        // Free speed-up time shown in the prompt. It is 0 without a busy building or when none is
        // left, and 1 for values from 1 to 60. Above 60 it is the value divided by 60 with integer
        // division, so 150 gives 2.
        int freetime = 0;

        if (curBusyLogicalBuilding != null && DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft > 0 )
        {
            freetime = 1;

            if (DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft > 60)
            {
                freetime = DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft / 60;
            }
        }

        // Each case sets the title and prompt. Every case except EWT_InstantComplete also fills
        // the resource grid, and EWT_None leaves the text unchanged.
        switch( type )
        {
            case EWindowType.EWT_InstantComplete:
                windowTitleLabel.text = L10NUtil.PopupHeaderAboutToInstantUpgrade;
                string displayName = L10NUtil.GetText(opUnit.logicalUnit.nameL10nKey);
                windowPromptLabel.text = L10NUtil.GetPopupInstantUpgrade(displayName, amount);
                break;

            case EWindowType.EWT_CostDiamond:
                windowTitleLabel.text = L10NUtil.BuyMissingResourcesHeader;
                windowPromptLabel.text = L10NUtil.BuyMissingResourcesText;
                SetLackResInfo(lackResDict);
                break;

            case EWindowType.EWT_CostDiamondForBoth:
                windowTitleLabel.text = L10NUtil.SpeedUpAndBuyMissingResourceHeader;
                // With a busy building and free time, a positive GetDiamondNumForTime result gives
                // the text saying free time is not enough, with the diamond cost. Otherwise it
                // gives the text for free time alone.
                if (curBusyLogicalBuilding != null && freetime > 0)
                {
                    int leftTime = OperationUtil.GetDiamondNumForTime(curBusyLogicalBuilding, true);
                    if (leftTime > 0)
                    {
                        windowPromptLabel.text = L10NUtil.UseFreeSpeedUpTimeNotEnoughAndBuyMissingResourceForBuilding(curOperatingBuilding.nameL10nKey, freetime, costDiamondAmount);
                    }
                    else
                    {
                        windowPromptLabel.text = L10NUtil.UseFreeSpeedUpTimeAndBuyMissingResourceForBuilding(curBusyLogicalBuilding.nameL10nKey, freetime);
                    }
                }
                else
                {
                    windowPromptLabel.text = L10NUtil.GetSpeedUpAndBuyMissingResourceText(curBusyLogicalBuilding.nameL10nKey);
                }
                SetLackResInfo(lackResDict);
                break;

            case EWindowType.EWT_CostDiamondForLackResouce:
                windowTitleLabel.text = L10NUtil.BuyMissingResourcesHeader;
                windowPromptLabel.text = L10NUtil.BuyMissingResourcesText;
                SetLackResInfo(lackResDict);
                break;

            case EWindowType.EWT_CostDiamondForBuildingUnit:
                windowTitleLabel.text = L10NUtil.NotEnoughWorkersHeader;

                // Makes the same choice as the combined case, but with worker texts. Without a
                // busy building or free time, the plain not-enough-workers text is shown.
                if(curBusyLogicalBuilding != null && freetime > 0)
                {
                    int leftTime = OperationUtil.GetDiamondNumForTime(curBusyLogicalBuilding, true);
                    if(leftTime > 0)
                    {
                        windowPromptLabel.text = L10NUtil.UseFreeSpeedUpTimeNotEnoughForBuilding(curOperatingBuilding.nameL10nKey, freetime, costDiamondAmount);
                    }
                    else
                    {
                        windowPromptLabel.text = L10NUtil.UseFreeSpeedUpTimeForBuilding(curBusyLogicalBuilding.nameL10nKey, freetime);
                    }
                }
                else
                {
                    windowPromptLabel.text = L10NUtil.NotEnoughWorkersText;
                }
                SetLackResInfo(lackResDict);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears the prompt items on close, so the next show starts with an empty grid and a correct
    /// child count.
    /// </summary>
    protected override void OnWindowClosed(EWindowCloseType closeType)
    {
        DestoryResourceGridChild();
    }

    /// <summary>
    /// Plays the click sound, then reads the Unit of the stored target. SetWindowByType must have
    /// set currentObject before the button is pressed.
    /// </summary>
    private void OnCostDiamondButtonClicked()
    {
        OperationUtil.PlayCommonButtonClickedSound();

        Unit opUnit = currentObject.GetComponent<Unit>();
        LogicalUnit opLogicalUnit = opUnit.logicalUnit;

        // Collapses every other type to EWT_CostDiamond, so the switch below has only two live
        // cases.
        if (curWindowType != EWindowType.EWT_InstantComplete)
        {
            curWindowType = EWindowType.EWT_CostDiamond;
        }

        // Not enough diamonds: the window closes, the grid is cleared and the recharge panel opens
        // if the base controller exists. No request is sent.
        if (costDiamondAmount > DataManager.Instance.resourceData.GetResourceCount(EResourceType.Diamond))
        {
            CloseWindow();
            DestoryResourceGridChild();

            if (GUIManager.Instance.GUIPlayerBaseController != null)
            {
                GUIManager.Instance.GUIPlayerBaseController.ShowRechargeConfirmPanel();
            }
            return;
        }

        switch (curWindowType)
        {
            // Sends an upgrade request for the stored unit with the instant flag set, and writes a
            // log line. Nothing is sent if the unit has no logical unit.
            case EWindowType.EWT_InstantComplete:
                CloseWindow();

                if (null != opLogicalUnit)
                {
                    // Home_UpgradeBuilding
                    OnlineClient.Instance.OnlineRequest_Home_UpgradeBuilding(opLogicalUnit.data, opLogicalUnit.uniqueIndex, true, opLogicalUnit.lvl, false);
                    WICore.GeneralLog(string.Format("OnCostDiamondButtonClicked EWindowType.EWT_InstantComplete data:{0} index:{1} lvl:{2}", opLogicalUnit.data, opLogicalUnit.uniqueIndex, opLogicalUnit.lvl));                                
                }

                DestoryResourceGridChild();
                break;

            case EWindowType.EWT_CostDiamond:

                // Without a busy building, a create or an upgrade request is sent for the target
                // unit, chosen by curOperateType. Any other operation type sends nothing.
                if ( currentObject != null && curBusyLogicalBuilding == null)
                {
                    if ( opUnit != null && opUnit.logicalUnit != null && curOperateType == BuildingOperateType.BOT_Create )
                    {
                        OnlineClient.Instance.OnlineRequest_Home_CreateBuilding(opUnit.logicalUnit.data, opUnit.logicalUnit.x, opUnit.logicalUnit.y, false, MissResource) ;
                    }
                    else if ( opUnit != null && opUnit.logicalUnit != null && curOperateType == BuildingOperateType.BOT_Upgrade ) 
                    {
                        OnlineClient.Instance.OnlineRequest_Home_UpgradeBuilding(opUnit.logicalUnit.data, opUnit.logicalUnit.uniqueIndex, false, opUnit.logicalUnit.lvl, MissResource) ;
                    }
                }
                else if (currentObject != null && curBusyLogicalBuilding != null)
                {
                    // With a busy building, the balance is read again and the busy building's
                    // current process is ended first, on the server's side.
                    int curDiamond = DataManager.Instance.resourceData.GetResourceCount( EResourceType.Diamond );

                    if ( curDiamond >= costDiamondAmount )
                    {
                        var serverTime = OnlineClient.Instance.GetServerTime();
                        uint endTime = 0;

                        // Any free speed-up time left picks the free speed-up request instead of
                        // the paid instant-finish one.
                        bool freeUse = DataManager.Instance.playerProfile.BuildingFreeSpeedUpTimeLeft > 0;

                        // Handles a building in its create process or, failing that, in its
                        // upgrade process. A building in neither state sends nothing.
                        if (curBusyLogicalBuilding.InBuildingProcess() ) // should verify the state at same time check
                        {
                            endTime = curBusyLogicalBuilding.GetBuildingCreatingEndTime();

                            // Sends only if more than 3 remain before the end time. For example,
                            // serverTime 100 with endTime 103 sends nothing, while endTime 104
                            // sends.
                            if (serverTime + 3 < endTime)
                            {
                                // The instant-finish request carries a list with one entry whose
                                // type and delta are both 0.
                                List<CSTxResDelta> costint = new List<CSTxResDelta>();
                                CSTxResDelta item = new CSTxResDelta();
                                item.res_type = 0;
                                item.res_delta = 0;
                                costint.Add(item);

                                // Records the pending operation on the target unit, and whether
                                // free time was used, before the speed-up or end request is sent.
                                DataManager.Instance.SetConcurrentOpInfo(curBusyLogicalBuilding,
                                    opLogicalUnit, curOperateType, MissResource, freeUse);
                                if (freeUse)
                                {
                                    OnlineClient.Instance.OnlineRequest_Home_SpeedUpCreateBuilding(curBusyLogicalBuilding.data, curBusyLogicalBuilding.uniqueIndex,  0);                                   
                                }
                                else
                                {
                                    OnlineClient.Instance.OnlineRequest_Home_EndCreateBuilding(curBusyLogicalBuilding.data, curBusyLogicalBuilding.uniqueIndex, EndOperateBuildingType.ECBT_InstantFinish, costint);
                                }
                            }
                        }
                        else if (curBusyLogicalBuilding.InUpgradingProcess())
                        {
                            endTime = curBusyLogicalBuilding.GetBuildingUpgradeEndTime();
                            if (serverTime + 3 < endTime)
                            {
                                DataManager.Instance.SetConcurrentOpInfo(curBusyLogicalBuilding,
                                    opLogicalUnit, curOperateType, MissResource, freeUse);
                              
                                if (freeUse)
                                {
                                    OnlineClient.Instance.OnlineRequest_Home_SpeedUpUpgradeBuilding(curBusyLogicalBuilding.data, curBusyLogicalBuilding.uniqueIndex, 0);
                                 
                                }
                                else
                                {
                                    // Unlike the create branch, the paid upgrade end passes 1
                                    // instead of a cost list.
                                    OnlineClient.Instance.OnlineRequest_Home_EndUpgradeBuilding( curBusyLogicalBuilding.data, curBusyLogicalBuilding.uniqueIndex, 1 ); 
                                }                               
                            }
                        }
                    }
                }
                // Reached on both the busy and the non-busy paths, including when no request was
                // sent.
                CloseWindow();
                DestoryResourceGridChild();
                break;

            default:
                break;
        }
    }

    protected override void UnRegisterDelegates()
    {
        base.UnRegisterDelegates();

        if (costDiamondBtn != null)
            EventDelegate.Remove(costDiamondBtn.onClick, OnCostDiamondButtonClicked);
    }

    /// <summary>
    /// Destroys every child of the prompt grid; does nothing if the grid was not found.
    /// </summary>
    private void DestoryResourceGridChild()
    {
        if (ResoucePromptGrid != null)
        {
            GameObjectUtil.DestroyChildren(ResoucePromptGrid.gameObject);
        }
    }
}
