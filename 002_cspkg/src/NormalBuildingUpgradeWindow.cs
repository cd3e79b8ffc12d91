/*
 * Fills the building upgrade window for one building object and handles its two buttons. When
 * shown, it reads that unit's next-level cost, build time and, for the 1000000 unit type, an
 * unlock list, then fills the resource prompt grid, the time label and the diamond label. Awake
 * finds the child widgets through Init and only afterwards attaches the button handlers, because
 * those handlers need both buttons found. Show clears the resource grid, stores the building in
 * curBuildingObject and recomputes totalCostDiamond, which the instant button later hands to the
 * shared CostDiamondWindow. The upgrade button either sends the upgrade request directly or opens
 * that window in one of three cost modes, and tutorial checks can hide the instant button or
 * swallow its click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NormalBuildingUpgradeWindow : NormalBuildingUpgradePromptWindow
{
    /// <summary>
    /// Upper bound for the children named upgradeItem0 to upgradeItem7 that HideAllUpgradeItem
    /// walks; each index is looked up by that exact name directly under this transform.
    /// </summary>
    protected const int MaxUpgradeItemCount = 8;
    //粗偷懒，每个资源项高度
    protected const float ResouceItemHalfHeight = 15f;
    //资源显示列表使用的资源预制对象
    public GameObject ResoucePromptPrefab;
    //用来显示UI标题文字标签对应的Label引用
    protected UILabel titleLabel;
    //标志用来升级瞬间完成按钮引用
    protected UIButton InstantButton;
    //标志用来升级按钮引用
    protected UIButton UpgradeButton;
    //用来显示瞬间完成所需钻石数量的文字标签对应的Label引用
    protected UILabel InstantAmoutLabel;
    //用来显示升级所需时间的文字标签对应的Label引用
    protected UILabel UpgradeTimeLabel;
    //主建筑的图片的Sprite组件引用
    protected UI2DSprite buildingIcon2DSprite;
    //建筑物升级窗口所关联的建筑物游戏对象
    protected GameObject curBuildingObject;
    //升级所需资源列表对应的UIGrid
    protected UIGrid ResourcePromptGrid;
    //资源显示列表初始位置(锚点为中心点)
    protected Vector3 ResouceGridOrignalPos = Vector3.zero;
    //用来显示点击升级后获得的解锁道具信息的UIWidget
    public UIWidget UnlockItemPanel;
    //用来显示解锁道具列表的UIGrid
    public UIGrid UnlockItemGrid;
    //用来显示解锁道具列表的UIScrollView
    public UIScrollView UnlockItemScrollView;
    //解锁道具预制对应的游戏对象
    public GameObject UnlockItemPrefab;
    //用来保存解锁道具信息的list列表
    protected List<UnlockItemInfo> unlockItemList;
    //用来显示升级内容的UIWidget
    public UIWidget PromptWidget;
    //用来显示瞬间升级和升级按钮的UIWidget
    public UIWidget ButtonWidget;
    //用来显示描述信息的文本
    public UILabel upgradeMapRoomTipLabel;

    /// <summary>
    /// Diamond price shown on the instant button. SetUpgradeInfoByTargetObject computes it as the
    /// price of the full resource cost plus the price of the full build time.
    /// OnInstantButtonClicked passes on the stored value, so it always reflects the building shown
    /// last.
    /// </summary>
    private int totalCostDiamond = 0;

    /// <summary>
    /// Unity内置函数：Awake。
    /// Mono在实例化该脚本时被调用，在所有的Update,FixedUpdate和LateUpdate函数被调用之前被执行，每个生命周期内只被执行一次。
    /// Awake会在所有的gameObject的Start()函数被执行之前执行，但是只能保证同一物体上的组件的实例已经加载和已存在，
    /// 不能保证其他物体上的脚本是否已被加载，所以不能在Awake()里调用任何其他的游戏物体或组件。
    /// </summary>
    override protected void Awake()
    {
        // Base setup runs before this class looks up its own children.
        base.Awake();
        // Zero doubles as the not-yet-captured marker read by ResetResoucePromptLayout, which
        // records the grid's real position the first time rows are laid out.
        ResouceGridOrignalPos = Vector3.zero;
        Init();
        // Must follow Init, because the handlers are attached to InstantButton and UpgradeButton,
        // which Init fills in.
        ResisterDelegate();
    }

    //注册按钮响应事件
    private void ResisterDelegate()
    {
        //注册点击瞬间升级按钮的响应函数
        EventDelegate.Add(InstantButton.onClick, OnInstantButtonClicked);
        //注册点击升级按钮的响应函数
        EventDelegate.Add(UpgradeButton.onClick, OnUpgradeButtonClicked);
    }

    /// <summary>
    /// 初始化窗口标题栏，按钮以及图片等
    /// </summary>
    override public void Init()
    {
        // Each child is found by name; when a named child is absent its fields stay null, and the
        // label setters below check for null before writing.
        GameObject moneyTimeGroupGameObject = GameObjectUtil.GetChildGameObject(gameObject, "InstantButton");
        if (moneyTimeGroupGameObject != null)
        {
            InstantButton = moneyTimeGroupGameObject.GetComponent<UIButton>();
            InstantAmoutLabel = moneyTimeGroupGameObject.transform.FindChild("CostLabel").gameObject.GetComponent<UILabel>();
        }

        GameObject UpgradeButtonTimeGameObject = GameObjectUtil.GetChildGameObject(gameObject, "UpgradeButton");
        if (UpgradeButtonTimeGameObject != null)
        {
            UpgradeButton = UpgradeButtonTimeGameObject.GetComponent<UIButton>();
            UpgradeTimeLabel = UpgradeButtonTimeGameObject.transform.FindChild("time").gameObject.GetComponent<UILabel>();
        }

        GameObject gameObjectParent = transform.FindChild("PanelBackGround").gameObject;
        if (gameObjectParent != null)
        {
            // The title label is searched from the window root, not from PanelBackGround;
            // PanelBackGround only decides whether the lookup happens.
            titleLabel = GameObjectUtil.GetChildGameObject(gameObject, "PanelTitle").GetComponent<UILabel>();
        }

        // This grid receives one prompt row per resource whose cost is greater than zero.
        ResourcePromptGrid = transform.FindChild("ResourcePromptGrid").gameObject.GetComponent<UIGrid>();
    }

    /// <summary>
    /// 隐藏所有的升级内容项
    /// </summary>
    private void HideAllUpgradeItem()
    {
        //依次设置升级内容项
        for (int itemIndex = 0; itemIndex < MaxUpgradeItemCount; itemIndex++)
        {
            // With MaxUpgradeItemCount at 8 the names run from upgradeItem0 to upgradeItem7.
            string upgradeItemName = string.Format("upgradeItem{0}", itemIndex);
            GameObject upgradeItemGameObject = transform.FindChild(upgradeItemName).gameObject;
            if (upgradeItemGameObject != null)
            {
                upgradeItemGameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 轮廓标签显示建筑物的名称和等级。
    /// </summary>
    /// <param name="unit">Unit.</param>
    public void SetTitleBarInfo(LogicalUnit unit, int itemLevel)
    {
        if (titleLabel != null)
        {
            // Localizes the unit name from its key, then combines it with the level passed in;
            // callers pass the current level plus one, so the title names the target level.
            string unitName = L10NUtil.GetText(unit.nameL10nKey);
            titleLabel.text = L10NUtil.GetItemUpgradeTitle(unitName, itemLevel);
        }
    }

    /// <summary>
    /// 设置升级所需时间
    /// </summary>
    private void SetUpgradeTimeInfo(string timeStr)
    {
        if (UpgradeTimeLabel != null)
        {
            UpgradeTimeLabel.text = timeStr;
            // Runs only after the text is set, so the helper works from the updated label.
            NGUIUtils.AutoAdjustSpritePositionToLabel(UpgradeTimeLabel);
        }
    }
    /// <summary>
    /// 窗口打开，写入要升级的建筑物的目标等级和属性以及所需时间、砖石等资源
    /// </summary>
    public override void Show(GameObject go, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
    {
        // The grid is emptied after the base Show because SetResouceInfo only ever adds rows;
        // without this, rows from an earlier showing would stay next to the new ones.
        base.Show(go, priority, mode);
        if (ResourcePromptGrid != null)
        {
            GameObjectUtil.DestroyChildren(ResourcePromptGrid.gameObject);
        }

        if (go != null)
        {
            // Kept for the button handlers, which read the Unit from this object when clicked.
            curBuildingObject = go;
            SetUpgradeInfoByTargetObject(curBuildingObject);
        }

        // Runs even when go is null; in that case it only re-enables the instant button.
        Show_CheckTutorial(go);
    }

    protected override void SetBasicInfo(LogicalUnit unit)
    {
        string unitName = L10NUtil.GetText(unit.nameL10nKey);
        // The title uses the next level, lvl + 1; for example, a level 4 unit shows the level 5
        // title.
        labelTitle.text = L10NUtil.GetItemUpgradeTitle(unitName, unit.lvl + 1);

        // When upgrading is allowed, the button row is shown and the prompt hidden; otherwise the
        // prompt states the requirement and the buttons are hidden.
        if (CanUpgrade(unit))
        {
            SetBasicInfoForNormalUpgrade(unit);
        }
        else
        {
            SetBasicInfoForUpgradePrompt(unit);
        }

        if (upgradeMapRoomTipLabel != null)
        {
            // Hidden first on every call so that a tip set for a 1000010 unit does not stay
            // visible for another unit. The key is built from the target level; for example, level
            // 2 gives TID_UPGRADERADARLEVEL_TIPS_3.
            upgradeMapRoomTipLabel.gameObject.SetActive(false);
            if (unit.data == 1000010)
            {
                upgradeMapRoomTipLabel.text = L10NUtil.GetText("TID_UPGRADERADARLEVEL_TIPS_" + (unit.lvl + 1));
                upgradeMapRoomTipLabel.gameObject.SetActive(true);
            }
        }
    }

    protected bool CanUpgrade(LogicalUnit unit)
    {
        // A null unit gives false.
        bool ret = false;
        if (unit != null)
        {
            if (unit.data == 1000000)
            {
                // For 1000000 both OperationUtil.CanUpgradeHQ and a level below
                // PlayerBaseGUIController.CurrentOpenHQLevel must hold; for example, with that
                // limit at 10, a level 10 unit cannot upgrade even when the first check passes.
                ret = OperationUtil.CanUpgradeHQ() && unit.lvl < PlayerBaseGUIController.CurrentOpenHQLevel;
            }
            else
            {
                //升级建筑的条件：建筑等级小于主建筑等级
                ret = OperationUtil.CanUpgradeBuilding(unit);
            }
        }

        return ret;
    }

    /// <summary>
    /// Each widget is optional and skipped when unassigned; this is the exact inverse of
    /// SetBasicInfoForUpgradePrompt.
    /// </summary>
    protected void SetBasicInfoForNormalUpgrade(LogicalUnit unit)
    {
        if (ButtonWidget != null)
        {
            ButtonWidget.gameObject.SetActive(true);
        }

        if (PromptWidget != null)
        {
            PromptWidget.gameObject.SetActive(false);
        }

        if (labelSubtitle != null)
        {
            labelSubtitle.gameObject.SetActive(false);
        }
    }

    protected void SetBasicInfoForUpgradePrompt(LogicalUnit unit)
    {
        if (ButtonWidget != null)
        {
            ButtonWidget.gameObject.SetActive(false);
        }

        if (PromptWidget != null)
        {
            PromptWidget.gameObject.SetActive(true);
        }

        if (labelSubtitle != null)
        {
            labelSubtitle.gameObject.SetActive(true);
            // The subtitle shows the current level, not the target level.
            labelSubtitle.text = L10NUtil.GetLevelNum(unit.lvl);
        }

        if (unit.data == 1000000)
        {
            int playerLevelNeededForHQ = OperationUtil.GetPlayerLevelNeededToUpgradeHQ();
            // When OperationUtil.GetPlayerHQLevel already reaches CurrentOpenHQLevel, the
            // full-level tip replaces the experience-level requirement text.
            if (OperationUtil.GetPlayerHQLevel() >= PlayerBaseGUIController.CurrentOpenHQLevel)
            {
                labelInfo.text = UpgradeFullTips;
            }
            else
            {
                labelInfo.text = L10NUtil.GetRequiredExpLevel(playerLevelNeededForHQ);
            }
            
        }
        else
        {
            // Other units show the requirement returned for their type id and target level,
            // formatted through GetRequiredTownMallLevel.
            int buildingLevelNeed = OperationUtil.GetBuildingHQLevelRequirement(unit.data, unit.lvl + 1);
            labelInfo.text = L10NUtil.GetRequiredTownMallLevel(buildingLevelNeed);
        }
    }

    /// <summary>
    /// 设置升级窗口相关信息
    /// </summary>
    /// <param name="go"></param>
    public void SetUpgradeInfoByTargetObject(GameObject go)
    {
        if (go != null)
        {
            Unit unit = go.GetComponent<Unit>();
            SetTitleBarInfo(unit.logicalUnit, unit.logicalUnit.lvl + 1);
            if (unit != null)
            {
                LogicalUnit logicalUnit = unit.logicalUnit;
                if (logicalUnit != null)
                {
                    // Show has already emptied the grid, so this appends exactly one row for each
                    // resource with a positive cost.
                    SetUpgradeResoucesInfo(logicalUnit);                    
                    SetUnlockItemInfo(logicalUnit);
                }
                LogicalBuildingData logicalBuildingData = LogicalData.GetBuildingData(logicalUnit.data);
                string upgradeTimeStr = OperationUtil.GetBuildTimeStringCn(logicalBuildingData, logicalUnit.lvl + 1);
                SetUpgradeTimeInfo(upgradeTimeStr);

                // The cost string is comma-separated, with wood, stone and metal at indices 0, 1
                // and 2. SetUpgradeResoucesInfo and IsResourcesAvailable read it in the same
                // order.
                string costString = OperationUtil.GetBuildingBuildCost(logicalUnit.data, logicalUnit.lvl + 1);
                int[] resArray = null;
                StringUtil.CommaSeparatedStringToIntArray(costString, out resArray);
                int needTotalTime = OperationUtil.GetBuildTimeInSeconds(logicalUnit.data, logicalUnit.lvl + 1);
                // Both arguments are the full build time, so this prices finishing the whole build
                // from the start.
                int instantDiamond = OperationUtil.GetDiamondNumForTime(needTotalTime, needTotalTime);

                //建筑物立即完成消耗
                List<ShortageOfResource> shortageOfResource = new List<ShortageOfResource>();
                // Each resource is priced as if none of it were held: the needed and lacking
                // amounts are both the full cost. For example, a cost string of "100,0,50" adds
                // wood (100,100) and metal (50,50) and skips stone because its cost is 0.
                if (resArray[0] > 0)
                {
                    ShortageOfResource woodShortage = new ShortageOfResource(EResourceType.Wood, resArray[0], resArray[0]);
                    shortageOfResource.Add(woodShortage);
                }
                if (resArray[1] > 0)
                {
                    ShortageOfResource stoneShortage = new ShortageOfResource(EResourceType.Stone, resArray[1], resArray[1]);
                    shortageOfResource.Add(stoneShortage);
                }
                if (resArray[2] > 0)
                {
                    ShortageOfResource metalShortage = new ShortageOfResource(EResourceType.Metal, resArray[2], resArray[2]);
                    shortageOfResource.Add(metalShortage);
                }
                int shortageDiamond = OperationUtil.GetDiamondNumForShortageOfResource(shortageOfResource);
                // This sum is what the instant button displays and what OnInstantButtonClicked
                // later passes on.
                totalCostDiamond = shortageDiamond + instantDiamond;
                if (InstantAmoutLabel != null)
                {
                    InstantAmoutLabel.text = StringUtil.FormatNumber(totalCostDiamond);
                    NGUIUtils.AutoAdjustSpritePositionToLabel(InstantAmoutLabel);
                }
            }
        }
    }

    /// <summary>
    /// 设置解锁道具信息
    /// </summary>
    /// <param name="logicalUnit"></param>
    private void SetUnlockItemInfo(LogicalUnit logicalUnit)
    {
        // Any unit other than 1000000, or no unit, hides the unlock panel and leaves the grid
        // untouched.
        if (logicalUnit == null 
            || logicalUnit.data != 1000000)
        {//只有主建筑才需要显示解锁信息
            if (UnlockItemPanel != null)
            {
                UnlockItemPanel.gameObject.SetActive(false);
            }
            return;
        }

        if (UnlockItemPanel != null)
        {
            // The panel stays hidden until the list is known to be non-empty, so a null or empty
            // list leaves it hidden.
            UnlockItemPanel.gameObject.SetActive(false);

            unlockItemList = OperationUtil.GetUnlockItemInfoList(logicalUnit.lvl + 1);
            if (unlockItemList != null && unlockItemList.Count > 0)
            {
                if (UnlockItemGrid != null && UnlockItemPrefab != null)
                {
                    //预先添加足够的游戏物体
                    while (UnlockItemGrid.transform.childCount < unlockItemList.Count)
                    {
                        NGUITools.AddChild(UnlockItemGrid.gameObject, UnlockItemPrefab);
                    }
                    //禁用所有的游戏物体
                    NGUITools.SetActiveChildren(UnlockItemGrid.gameObject, false);

                    // Child i displays unlockItemList[i]; OnUnlockItemClicked relies on this index
                    // match to find the entry a click refers to.
                    for (int unlockIndex = 0; unlockIndex < unlockItemList.Count; unlockIndex++)
                    {
                        Transform unlockItemTransform = UnlockItemGrid.transform.GetChild(unlockIndex);
                        GameObject unlockItemGameObject = unlockItemTransform.gameObject;
                        unlockItemGameObject.SetActive(true);

                        UnlockItem unlockItem = unlockItemGameObject.GetComponent<UnlockItem>();
                        if (unlockItem != null)
                        {
                            unlockItem.SetUnlockItemInfo(unlockItemList[unlockIndex]);
                        }

                        // The click handler takes no arguments; it recovers the clicked item from
                        // UICamera.lastHit.
                        UIButton UnlockItemUIButton = unlockItemGameObject.GetComponent<UIButton>();
                        if (UnlockItemUIButton != null)
                        {
                            //使用EventDelegate代理，隐式存在参数
                            EventDelegate.Add(UnlockItemUIButton.onClick, OnUnlockItemClicked);
                        }
                    }
                }
                //显示UI
                UnlockItemPanel.gameObject.SetActive(true);

                if (UnlockItemGrid != null)
                {
                    // Reposition and ResetPosition run after the panel is activated, so the layout
                    // uses the current set of active children.
                    UnlockItemGrid.Reposition();
                }

                if (UnlockItemScrollView != null)
                {
                    UnlockItemScrollView.ResetPosition();
                }
            }
        }
    }

    /// <summary>
    /// 设置升级所需的资源
    /// </summary>
    private void SetUpgradeResoucesInfo(LogicalUnit logicalUnit)
    {
        // Same cost lookup as SetUpgradeInfoByTargetObject, so the rows shown match the diamond
        // price computed there.
        string resString = OperationUtil.GetBuildingBuildCost(logicalUnit.data, logicalUnit.lvl + 1);
        int[] resArray = null;
        StringUtil.CommaSeparatedStringToIntArray(resString, out resArray);

        if (resArray.Length > 0)
        {
            SetResouceInfo(EResourceType.Wood, resArray[0]);
            SetResouceInfo(EResourceType.Stone, resArray[1]);
            SetResouceInfo(EResourceType.Metal, resArray[2]);
            // Layout is corrected once, after all three rows are added, because the offset depends
            // on the final child count.
            ResetResoucePromptLayout();
        }
    }

    /// <summary>
    /// 设置资源数量提示信息
    /// </summary>
    private void SetResouceInfo(EResourceType type, int count)
    {
        //为了预加载的ByPass而添加的代码，预加载会删除界面物体，需要重新获取
        if (ResourcePromptGrid == null)
        {
            ResourcePromptGrid = transform.FindChild("ResourcePromptGrid").gameObject.GetComponent<UIGrid>();
        }

        // A zero or negative amount adds no row, so after the three calls the grid holds zero to
        // three children.
        if (count > 0 && ResoucePromptPrefab != null && ResourcePromptGrid != null)
        {
            GameObject resoucePromptGameObject = NGUITools.AddChild(ResourcePromptGrid.gameObject, ResoucePromptPrefab);
            resoucePromptGameObject.SetActive(true);
            ResourcePromptGrid.Reposition();

            ResoucePrompt resoucePrompt = resoucePromptGameObject.GetComponent<ResoucePrompt>();
            if (resoucePrompt != null)
            {
                // The row is marked with whether the held amount covers the cost; for example, a
                // cost of 300 with 250 held gives false.
                int resCount = DataManager.Instance.resourceData.GetResourceCount(type);
                string iconStr = GUISpriteUtil.GetResourceIconByType((int)type);
                resoucePrompt.SetResoucePromptInfo(iconStr, count.ToString(), count <= resCount, true);
            }
        }
    }

    /// <summary>
    /// 根据有效资源显示列表数量修正其显示位置
    /// </summary>
    private void ResetResoucePromptLayout()
    {
        if (ResourcePromptGrid != null)
        {
            int childCount = ResourcePromptGrid.transform.childCount;
            if (childCount > 0)
            {
                // The first captured position is reused on later calls, so the upward shift below
                // never accumulates across showings.
                if(ResouceGridOrignalPos == Vector3.zero)
                {//说明还没有初始化
                    ResouceGridOrignalPos = ResourcePromptGrid.transform.localPosition;
                }

                Vector3 resoucrGridPos = ResouceGridOrignalPos;
                // Raises the grid by half a row height for each row beyond the first, keeping the
                // rows centred on the captured origin; for example, three rows move it up 15 * 2 =
                // 30 units, and one row leaves it in place.
                resoucrGridPos.y += ResouceItemHalfHeight * (childCount - 1);
                ResourcePromptGrid.transform.localPosition = resoucrGridPos;
            }  
        }
    }

    //点击瞬间升级按钮
    private void OnInstantButtonClicked()
    {
        // During the tutorial step for this building, the click is swallowed before any sound or
        // close.
        if (OnInstantButtonClicked_CheckTutorial())
        {
            return;
        }

        //播放播放点击确认按钮音效
        OperationUtil.PlayCommonButtonClickedSound();

        // This window is hidden before the diamond window is activated. An empty lack dictionary
        // is passed because totalCostDiamond already prices every resource in full.
        Hide(EWindowCloseType.Close);

        Dictionary<EResourceType, int> lackResouceDictionary = new Dictionary<EResourceType, int>();

        CostDiamondWindow window = GUIManager.Instance.GUIPlayerBaseController.CostDiamondWindow;

        if (window != null)
        {
            window.gameObject.SetActive(true);
            window.SetWindowByType(CostDiamondWindow.EWindowType.EWT_InstantComplete, curBuildingObject, totalCostDiamond, lackResouceDictionary, BuildingOperateType.BOT_Upgrade, false, null);
        }
    }

    //点击升级按钮
    private void OnUpgradeButtonClicked()
    {
        // Only clears the tutorial pointer; unlike the instant check, it never blocks the click.
        OnUpgradeButtonClicked_CheckTutorial();

        //播放播放点击确认按钮音效
        OperationUtil.PlayCommonButtonClickedSound();

        Dictionary<EResourceType, int> lackResouceDictionary;
        Dictionary<EResourceType, int> needResouceDictionary;

        // A non-null result means another build or upgrade is running; together with whether
        // resources suffice, this picks one of four outcomes.
        LogicalUnit buildingUnit = OperationUtil.GetCurrentCreatingOrUpgradingBuilding();

        Unit unit = curBuildingObject.GetComponent<Unit>();
        // Fills need with all three amounts and lack with only the shortfalls.
        bool isResourceAvailable = IsResourcesAvailable(unit.logicalUnit, out needResouceDictionary, out lackResouceDictionary);
        if (buildingUnit == null && isResourceAvailable)
        {
            //当前没有进行中的建造或者升级任务，而所需资源足够，那么直接升级
            //(QA.33982)升级造价处理： 资源直接扣除。
            if(curBuildingObject != null && unit != null && unit.logicalUnit != null)
            {
                // Direct path: no running job and enough of every resource, so the request is sent
                // with the unit's current level.
                OnlineClient.Instance.OnlineRequest_Home_UpgradeBuilding(unit.logicalUnit.data, unit.logicalUnit.uniqueIndex, false, unit.logicalUnit.lvl);

                Hide(EWindowCloseType.Close);
            }           
        }
        else
        {
            if (unit != null && unit.logicalUnit != null)
            {
                Hide(EWindowCloseType.Close);
                CostDiamondWindow window = GUIManager.Instance.GUIPlayerBaseController.CostDiamondWindow;
                if (window != null)
                {
                    List<ShortageOfResource> shortageOfResource = new List<ShortageOfResource>();
                    // Only resources present in the lack dictionary are priced, each with its full
                    // need and its shortfall, unlike the instant path, which prices the full cost.
                    if (lackResouceDictionary.ContainsKey(EResourceType.Wood))
                    {
                        shortageOfResource.Add(new ShortageOfResource(EResourceType.Wood, needResouceDictionary[EResourceType.Wood], lackResouceDictionary[EResourceType.Wood]));
                    }
                    if (lackResouceDictionary.ContainsKey(EResourceType.Metal))
                    {
                        shortageOfResource.Add(new ShortageOfResource(EResourceType.Metal, needResouceDictionary[EResourceType.Metal], lackResouceDictionary[EResourceType.Metal]));
                    }
                    if (lackResouceDictionary.ContainsKey(EResourceType.Stone))
                    {
                        shortageOfResource.Add(new ShortageOfResource(EResourceType.Stone, needResouceDictionary[EResourceType.Stone], lackResouceDictionary[EResourceType.Stone]));
                    }
                    int resDiamond = OperationUtil.GetDiamondNumForShortageOfResource(shortageOfResource);
                    // Prices finishing the running job; when no job is running, the branch below
                    // that handles that case uses only resDiamond.
                    int timeDiamond = OperationUtil.GetDiamondNumForTime(buildingUnit, true);
                    
                    // The else branch is reached only when a job is running or resources are
                    // short, so these three branches cover every remaining case.
                    if (buildingUnit == null && !isResourceAvailable)
                    {
                        window.gameObject.SetActive(true);
                        window.SetWindowByType(CostDiamondWindow.EWindowType.EWT_CostDiamondForLackResouce, 
                            curBuildingObject, resDiamond, lackResouceDictionary, BuildingOperateType.BOT_Upgrade, true);
                    }
                    else if (buildingUnit != null && isResourceAvailable)
                    {
                        window.gameObject.SetActive(true);
                        window.SetWindowByType(CostDiamondWindow.EWindowType.EWT_CostDiamondForBuildingUnit, 
                            curBuildingObject, timeDiamond, lackResouceDictionary, BuildingOperateType.BOT_Upgrade, false, buildingUnit);
                    }
                    else if (buildingUnit != null && !isResourceAvailable)
                    {
                        window.gameObject.SetActive(true);
                        // Both obstacles at once, so the price is their sum; for example, 40 for
                        // missing resources plus 25 for the running job gives 65.
                        int totalDiamond = resDiamond + timeDiamond;

                        window.SetWindowByType(CostDiamondWindow.EWindowType.EWT_CostDiamondForBoth, 
                            curBuildingObject, totalDiamond, lackResouceDictionary, BuildingOperateType.BOT_Upgrade, 
                            true, buildingUnit);
                    }
                }
            }
        }
    }

    private bool IsResourcesAvailable(LogicalUnit logicalUnit, out Dictionary<EResourceType, int> needResDictionary, out Dictionary<EResourceType, int> lackResDictionary)
    {
        // Each resource is checked on its own, so the lack dictionary ends with zero to three
        // entries. For example, a need of 100 wood with 70 held stores a lack of 30, while need
        // always stores 100.
        bool result = true;

        string resString = OperationUtil.GetBuildingBuildCost(logicalUnit.data, logicalUnit.lvl + 1);
        int[] resArray = null;
        StringUtil.CommaSeparatedStringToIntArray(resString, out resArray);
        lackResDictionary = new Dictionary<EResourceType, int>();
        needResDictionary = new Dictionary<EResourceType, int>();

        int wood = resArray[0];
        int currentWoodCount = DataManager.Instance.resourceData.GetResourceCount(EResourceType.Wood);
        if (wood > currentWoodCount)
        {
            result = false;
            lackResDictionary.Add(EResourceType.Wood, wood - currentWoodCount);
        }
        needResDictionary.Add(EResourceType.Wood, wood);

        int stone = resArray[1];
        int currentStoneCount = DataManager.Instance.resourceData.GetResourceCount(EResourceType.Stone);
        if (stone > currentStoneCount)
        {
            result = false;
            lackResDictionary.Add(EResourceType.Stone, stone - currentStoneCount);
        }
        needResDictionary.Add(EResourceType.Stone, stone);

        int metal = resArray[2];
        int currentMetalCount = DataManager.Instance.resourceData.GetResourceCount(EResourceType.Metal);
        if (metal > currentMetalCount)
        {
            result = false;
            lackResDictionary.Add(EResourceType.Metal, metal - currentMetalCount);
        }
        needResDictionary.Add(EResourceType.Metal, metal);

        return result;
    }

    /// <summary>
    /// Reports the shortfall through lackAmount; for example, a need of 50 with 20 held gives false
    /// and 30, and enough diamonds leave it at 0.
    /// </summary>
    private bool IsDiamondAvailable(int needAmount, out int lackAmount)
    {
        lackAmount = 0;
        int diamondCount = DataManager.Instance.resourceData.GetResourceCount(EResourceType.Diamond);
        if (diamondCount < needAmount)
        {
            lackAmount = needAmount - diamondCount;
            return false;
        }

        return true;
    }


    /// <summary>
    /// 认为窗口物体销毁的时候需要调用该函数
    /// </summary>
    private void RemoveDelegates()
    {
        // Removes the same two handlers that Awake attached through ResisterDelegate.
        EventDelegate.Remove(InstantButton.onClick, OnInstantButtonClicked);
        EventDelegate.Remove(UpgradeButton.onClick, OnUpgradeButtonClicked);
    }

    private void Destory()
    {
        RemoveDelegates();
    }

    protected override void OnWindowClosed(EWindowCloseType closeType)
    {
        base.OnWindowClosed(closeType);
        if (ResourcePromptGrid != null)
        {
            // Rows are destroyed on close as well as at the next Show; the tooltip that
            // OnUnlockItemClicked may have opened is hidden too.
            GameObjectUtil.DestroyChildren(ResourcePromptGrid.gameObject);
        }

        GUIManager.Instance.GUICommonController.HidePopupTextTooltip();
    }

    private void OnUnlockItemClicked()
    {
        if (UICamera.lastHit.collider != null
            && UnlockItemGrid != null && unlockItemList != null)
        {
            Transform clickTransform = UICamera.lastHit.collider.gameObject.transform;
            int itemIndex = -1;
            // Compares the hit collider's own object with each direct grid child; a collider on a
            // nested child matches none of them, and then nothing is shown.
            for (int itemChildIndex = 0; itemChildIndex < UnlockItemGrid.transform.childCount; itemChildIndex++)
            {
                if (clickTransform == UnlockItemGrid.transform.GetChild(itemChildIndex))
                {
                    itemIndex = itemChildIndex;
                    break;
                }
            }

            // An index beyond the list, such as a leftover pooled child, is ignored.
            if (itemIndex >= 0 && itemIndex < unlockItemList.Count)
            {
                Vector3 screenPos = UICamera.mainCamera.WorldToScreenPoint(clickTransform.position);
                //向上偏移10个像素点
                screenPos.y += 10.0f;
                string popupText = string.Format("{0}\n{1}", unlockItemList[itemIndex].ItemName, unlockItemList[itemIndex].ItemDesc);
                GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(popupText, screenPos);
            }
        }
    }

    private void Show_CheckTutorial(GameObject go)
    {
        if (InstantButton != null)
        {
            InstantButton.gameObject.SetActive(true);
        }

        // A target id of zero or less means no tutorial step is active, so both buttons stay as
        // set above.
        int targetId = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetID();
        if(targetId <= 0)
        {
            return;
        }

        Unit thisUnit = go != null ? go.GetComponent<Unit>() : null;
        if(thisUnit != null && thisUnit.logicalUnit != null)
        {
            // The tutorial targets a building type by comparing its id with the unit's data value;
            // on a match, the pointer goes to the upgrade button and the instant button is hidden.
            if(thisUnit.logicalUnit.data == targetId)
            {
                if(UpgradeButton != null)
                {
                    MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(UpgradeButton.transform, Vector3.zero, L10NUtil.StartUpgradeTip);
                }

                if(InstantButton != null)
                {
                    InstantButton.gameObject.SetActive(false);
                }
            }
        }
    }

    private bool OnInstantButtonClicked_CheckTutorial()
    {
        int targetId = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetID();
        if (targetId <= 0)
        {
            return false;
        }

        Unit thisUnit = curBuildingObject != null ? curBuildingObject.GetComponent<Unit>() : null;
        if (thisUnit != null && thisUnit.logicalUnit != null)
        {
            if (thisUnit.logicalUnit.data == targetId)
            {
                return true;
            }
        }

        return false;
    }

    private void OnUpgradeButtonClicked_CheckTutorial()
    {
        int targetId = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetID();
        if (targetId <= 0)
        {
            return;
        }

        Unit thisUnit = curBuildingObject != null ? curBuildingObject.GetComponent<Unit>() : null;
        if (thisUnit != null && thisUnit.logicalUnit != null)
        {
            if (thisUnit.logicalUnit.data == targetId)
            {
                MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(null, Vector3.zero);
            }
        }
    }
}
