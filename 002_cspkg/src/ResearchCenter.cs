/*
 * Drives the visuals of a research center building: a progress bar while a research item is
 * upgrading and a bubble tip when some research could be started. Its properties read research
 * state from the logical unit cast to LogicalResearchCenter and fall back to defaults when the
 * cast fails. Initialize and Start subscribe to research state, resource and editor selection
 * events, and EventDrawableDestroy removes all three handlers. State changes show or hide the bar
 * and refresh the tips, while Update calls RefreshResearchItemProgress each frame during research.
 * When the end time is reached, that refresh plays the effects, grants XP and tells DataManager
 * the item is finished.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using System.Collections.Generic;

//科学院
public class ResearchCenter : Building
{
    /// <summary>
    /// Created from its asset on first show, then reused and only toggled active; it is parented to
    /// this building.
    /// </summary>
    private GameObject ResearchItemProgressBar;
    /// <summary>
    /// Created once by UpdateBubbleTipsVisibility and then only toggled active.
    /// </summary>
    private GameObject BubbleTips;

    /// <summary>
    /// Name of the socket whose local position is used for the research progress bar.
    /// </summary>
    private static string SOCKET_NAME_ResearchProgressBar = "Socket_ResearchProgressBar";
    private static string NAME_BubbleTips = "BubbleTips";

    /// <summary>
    /// False whenever the logical unit is not a LogicalResearchCenter, so callers need no cast of
    /// their own.
    /// </summary>
    public bool IsResearchItemUpgrading
    {
        get
        {
            LogicalResearchCenter researchC = logicalUnit as LogicalResearchCenter;
            if (researchC != null)
            {
                return researchC.IsResearchUpgrading;
            }
            return false;
        }
    }

    /// <summary>
    /// Value of IsResearchItemUpgrading at the previous state change, used to detect when research
    /// starts or stops.
    /// </summary>
    private bool recordedIsResearchItemUpgrading;

    /// <summary>
    /// Falls back to EUnitTypeID.Unused when the logical unit is not a research center.
    /// </summary>
    public EUnitTypeID UpgradingResearchItemID
    {
        get
        {
            LogicalResearchCenter researchC = logicalUnit as LogicalResearchCenter;
            if (researchC != null)
            {
                return researchC.UpgradingResearchItemID;
            }
            return EUnitTypeID.Unused;
        }
    }

    /// <summary>
    /// Falls back to 0 when the logical unit is not a research center; the same holds for the end
    /// and total time properties below.
    /// </summary>
    public uint CurrentResearchItemUpgradeStartTime
    {
        get
        {
            LogicalResearchCenter researchC = logicalUnit as LogicalResearchCenter;
            if (researchC != null)
            {
                return researchC.ResearchItemUpgradeStartTime;
            }
            return 0;
        }
    }

    public uint CurrentResearchItemUpgradeEndTime
    {
        get
        {
            LogicalResearchCenter researchC = logicalUnit as LogicalResearchCenter;
            if (researchC != null)
            {
                return researchC.ResearchItemUpgradeEndTime;
            }
            return 0;
        }
    }

    public uint CurrentResearchItemUpgradeTotalTime
    {
        get
        {
            LogicalResearchCenter researchC = logicalUnit as LogicalResearchCenter;
            if (researchC != null)
            {
                return researchC.ResearchItemUpgradeTotalTime;
            }
            return 0;
        }
    }
    #region 继承自Building

    /// <summary>
    /// Subscribes after base initialization, which sets up logicalUnit. Each handler added here
    /// must be removed in EventDrawableDestroy so that no callbacks reach a destroyed building.
    /// </summary>
    public override void Initialize(byte teamNum)
    {
        base.Initialize(teamNum);
        // 这个事件这里的确是ResearchCenter所写的！
        LogicalResearchCenter researchC = logicalUnit as LogicalResearchCenter;
        if (researchC != null)
        {
            researchC.EventResearchItemStateChanged += OnResearchItemStateChanged;
        }
        DataManager.Instance.EventResourceChanged += OnResourceChanged;
    }

    /// <summary>
    /// The selection handler is attached only when the whole editor chain exists, and the same
    /// check guards its removal. The bubble state is computed once here so it is correct before any
    /// event fires.
    /// </summary>
    public void Start()
    {
        if (GameClient.Instance.ClientMapLoader != null &&
            GameClient.Instance.ClientMapLoader.InGameEditor != null &&
            GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor != null)
        {
            GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor.eventStaticObjectSelected += OnSelectedUnitChanged;
        }
        UpdateBubbleTipsVisibility();
    }

    /// <summary>
    /// Removes the three handlers added in Initialize and Start before the base teardown runs.
    /// </summary>
    public override void EventDrawableDestroy()
    {
        LogicalResearchCenter researchC = logicalUnit as LogicalResearchCenter;
        if (researchC != null)
        {
            researchC.EventResearchItemStateChanged -= OnResearchItemStateChanged;
        }
        if (GameClient.Instance.ClientMapLoader != null &&
            GameClient.Instance.ClientMapLoader.InGameEditor != null &&
            GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor != null)
        {
            GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor.eventStaticObjectSelected -= OnSelectedUnitChanged;
        }
        DataManager.Instance.EventResourceChanged -= OnResourceChanged;
        base.EventDrawableDestroy();
    }

    #endregion

    // 研究科技的完成情况
    private void OnResearchItemStateChanged()
    {
        // Outside operate mode the call does nothing, and the recorded upgrading flag is not
        // updated either.
        if (LogicalWorld.Instance.Game.IsOperate())
        {
            LogicalResearchCenter researchC = logicalUnit as LogicalResearchCenter;
            if (researchC != null)
            {
                // A wrecked building never shows the research bar, even while research is running.
                if (researchC.IsResearchUpgrading && !logicalUnit.InWreckState())
                {
                    ShowResearchItemProgressBar();
                }
                else
                {
                    HideResearchItemProgressBar();
                }
                // The popup menu is refreshed only for a selected center whose upgrading flag
                // changed since the last call, for example when research has just started.
                if (researchC.selected && recordedIsResearchItemUpgrading != IsResearchItemUpgrading
                    // 刷新第一次开始研究时左侧研究按钮的显示
                    && GUIManager.Instance.PlayerBaseSceneGUILoader != null
                    && GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseInGameGUIController != null)
                {
                    GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseInGameGUIController.CheckShowPopupMenuForLastSelectedUnit(true);
                }
            }
            // Recorded after the comparison above so the next call can detect the next transition.
            recordedIsResearchItemUpgrading = IsResearchItemUpgrading;

            UpdateBubbleTipsVisibility();
            CheckShowUpgradeTips();
        }
    }

    private void ShowResearchItemProgressBar()
    {
        // The bar is created inactive and turned on only after its info and position are set.
        if (ResearchItemProgressBar == null)
        {
            GameObject playerBaseProgressBarAsset = AssetStore.Instance.FindAsset(100000058);
            if (playerBaseProgressBarAsset != null)
            {
                ResearchItemProgressBar = Instantiate(playerBaseProgressBarAsset) as GameObject;
                ResearchItemProgressBar.SetActive(false);
            }
        }
        // Only an inactive bar is set up here; an active bar is kept up to date by
        // RefreshResearchItemProgress.
        if (ResearchItemProgressBar != null && !ResearchItemProgressBar.activeInHierarchy)
        {
            // Finds the upgrade info whose id matches the upgrading item; if none matches, the bar
            // stays hidden.
            ResearchUpgradeInfo upgradingResearchItem = null;
            List<ResearchUpgradeInfo> infoL = DataManager.Instance.GetResearchUpgradeInfoList();
            if (infoL != null)
            {
                foreach (ResearchUpgradeInfo info in infoL)
                {
                    if (info.id == UpgradingResearchItemID)
                    {
                        upgradingResearchItem = info;
                        break;
                    }
                }
            }
            if (upgradingResearchItem != null)
            {
                uint now = OnlineClient.Instance.GetServerTime();
                uint endTime = upgradingResearchItem.researchInfo.UpgradeEndTime;
                float totalTime = (float)upgradingResearchItem.researchInfo.UpgradeTotalTime;
                int secsLeft = (int)(endTime - now);
                // Percentage is the elapsed share of the total time: total 100 s with 40 s left
                // gives (100 - 40) / 100 = 0.6.
                float percentage = (totalTime - secsLeft) / totalTime;
                // 注意 : important for client time bias
                int secs = (int)(endTime >= now ? endTime - now : 0);
                CommonProgressBar bar = ResearchItemProgressBar.GetComponent<CommonProgressBar>();
                if (bar != null)
                {
                    bar.SetProgressBarInfo(EProgressBarType.EPBT_Item, percentage, secs, UpgradingResearchItemID);
                }
                Transform socket = GetSocket(SOCKET_NAME_ResearchProgressBar);
                // The bar is parented to the building first, so the socket position is read in the
                // building's local space.
                ResearchItemProgressBar.transform.parent = transform;
                if (socket != null)
                {
                    ResearchItemProgressBar.transform.localPosition = socket.localPosition;
                }
                // updates the angle each time the building is selected
                ResearchItemProgressBar.transform.rotation = CameraController.cameraRot;

                // 注意 world space！
                Vector3 worldOffset = ResearchItemProgressBar.transform.TransformDirection(new Vector3(0, 2.5f, 0));
                ResearchItemProgressBar.transform.position = base.gameObject.transform.position + worldOffset;
                // updates the angle each time the building is selected
                ResearchItemProgressBar.transform.rotation = CameraController.cameraRot;

                ResearchItemProgressBar.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The instance is kept so the next show reuses it.
    /// </summary>
    private void HideResearchItemProgressBar()
    {
        if (ResearchItemProgressBar != null)
        {
            ResearchItemProgressBar.SetActive(false);
        }
    }

    /// <summary>
    /// Runs every frame while research is upgrading, once the bar exists; it updates the bar or, at
    /// the end time, completes the research on the client.
    /// </summary>
    private void RefreshResearchItemProgress()
    {
        if (IsResearchItemUpgrading && ResearchItemProgressBar != null)
        {
            ResearchUpgradeInfo upgradingResearchItem = null;
            List<ResearchUpgradeInfo> infoL = DataManager.Instance.GetResearchUpgradeInfoList();
            if (infoL != null)
            {
                foreach (ResearchUpgradeInfo info in infoL)
                {
                    if (info.id == UpgradingResearchItemID)
                    {
                        upgradingResearchItem = info;
                        break;
                    }
                }
            }
            if (upgradingResearchItem != null)
            {
                uint now = OnlineClient.Instance.GetServerTime();
                uint startTime = upgradingResearchItem.researchInfo.UpgradeStartTime;
                uint endTime = upgradingResearchItem.researchInfo.UpgradeEndTime;
                float totalTime = (float)upgradingResearchItem.researchInfo.UpgradeTotalTime;
                int secsLeft = (int)(endTime - now);
                float percentage = (totalTime - secsLeft) / totalTime;
                // Before the start time the bar is held at 0 instead of using the computed share.
                if (now < startTime)
                {
                    percentage = 0f;
                }
                // At or after the end time: the effect and notification window need the player
                // base GUI controller, the finish clip needs the music manager, then XP is granted
                // and DataManager is told which item finished.
                if (now >= endTime)
                {
                    if (GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseGUIController != null)
                    {
                        ShowBuildingEffect();
                        GUIManager.Instance.GUIPlayerBaseController.ShowNotificationWindowByResearch(upgradingResearchItem);
                    }
                    if (GameClient.Instance.ClientMusicManager != null)
                    {
                        GameClient.Instance.ClientMusicManager.PlayUpgradeFinishedClip();
                    }
                    // xp reward
                    foreach (ResearchUpgradeInfo info in DataManager.Instance.GetResearchUpgradeInfoList())
                    {
                        if (UpgradingResearchItemID == info.id)
                        {
                            int xp = info.GetUpgradeXP();
                            OperationUtil.ClientAddXPGain(xp, transform);
                            break;
                        }
                    }
                    DataManager.Instance.NotifyResearchItemUpdateFinished(UpgradingResearchItemID);
                    // A selected center has its popup menu rebuilt so it reflects the finished
                    // research.
                    if (logicalUnit != null && logicalUnit.selected)
                    {
                        GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseInGameGUIController.CheckShowPopupMenuForLastSelectedUnit(true);
                    }
                }
                else
                {
                    // 注意 : important for client time bias
                    int secs = (int)(endTime >= now ? endTime - now : 0);
                    CommonProgressBar bar = ResearchItemProgressBar.GetComponent<CommonProgressBar>();
                    if (bar != null)
                    {
                        bar.SetProgressBarInfo(EProgressBarType.EPBT_Item, percentage, secs, UpgradingResearchItemID);
                    }
                }
            }
        }
    }

    protected override void Update()
    {
        base.Update();
        // Progress work is skipped entirely when no research is running.
        if (IsResearchItemUpgrading)
        {
            RefreshResearchItemProgress();
        }
    }

    #region 科技化升级系统

    /// <summary>
    /// 科技完成气泡的显示的条件逻辑：不要与建筑升级类气泡混在一起，而是独立一套气泡（因为各种科技可能都满足升级条件）
    /// </summary>
    /// <returns></returns>
    private bool ShouldShowResearchBubbleTips()
    {
        // No research bubble while the building is being built, upgraded or is wrecked.
        if (logicalUnit != null)
        {
            if (logicalUnit.InBuildingProcess() || logicalUnit.InUpgradingProcess() || logicalUnit.InWreckState())
            {
                return false;
            }
        }
        // Bubbles appear only in operate mode.
        if (LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Operate)
        {
            return false;
        }
        // Hidden while research is already running or while the center is selected.
        if (IsResearchItemUpgrading || logicalUnit.selected)
        {
            return false;
        }
        // Shown as soon as one item is unlocked, can be upgraded and costs no more gold than the
        // player holds at its current level: with 500 gold, a 300-gold item shows the bubble.
        bool show = false;
        int goldCount = DataManager.Instance.resourceData.GetResourceCount(EResourceType.Gold);

        List<ResearchUpgradeInfo> infoL = DataManager.Instance.GetResearchUpgradeInfoList();
        if (infoL != null)
        {
            foreach (ResearchUpgradeInfo info in infoL)
            {
                if (info.IsUnlocked()
                    && info.CanUpgrade()
                    && info.GetUpgradeGoldCost(info.researchInfo.CurrentLevel) <= goldCount)
                {
                    show = true;
                    break;
                }
            }
        }

        return show;
    }

    private void UpdateBubbleTipsVisibility()
    {
        // Visibility is computed before the bubble may be created, so a new bubble gets the right
        // state in the same call.
        bool show = ShouldShowResearchBubbleTips();
        if (BubbleTips == null)
        {
            // Positioned from a child object named BubbleTips when one exists; otherwise it gets
            // local position (0, 4, 0), identity rotation and scale (3, 3, 1).
            if (AssetStore.Instance.FindAsset(100000066) != null)
            {
                BubbleTips = Instantiate(AssetStore.Instance.FindAsset(100000066)) as GameObject;
                BubbleTips.transform.parent = gameObject.transform;
                // 找到定位半径
                GameObject childGameObj = GameObjectUtil.GetChildGameObject(gameObject, NAME_BubbleTips, true);
                if (childGameObj != null)
                {
                    BubbleTips.transform.localPosition = childGameObj.transform.localPosition;
                    BubbleTips.transform.localRotation = childGameObj.transform.localRotation;
                    BubbleTips.transform.localScale = childGameObj.transform.localScale;
                }
                else
                {
                    BubbleTips.transform.localPosition = new Vector3(0, 4, 0);
                    BubbleTips.transform.localRotation = Quaternion.identity;
                    BubbleTips.transform.localScale = new Vector3(3, 3, 1);
                }

                if (BubbleTips != null)
                {
                    // Only the first TextMesh, inactive ones included, receives the localized
                    // research label.
                    TextMesh[] texts = BubbleTips.GetComponentsInChildren<TextMesh>(true);
                    if (texts != null && texts.Length > 0)
                    {
                        texts[0].text = L10NUtil.GetText("TID_BUILDING_TEXT_RESEARCH");
                    }
                }
            }
        }
        if (BubbleTips != null)
        {
            // Applied on every call, so selection, resource and research changes all update the
            // bubble.
            BubbleTips.SetActive(show);
        }
    }

    /// <summary>
    /// The selected unit is not used; any selection change only re-evaluates the bubble.
    /// </summary>
    private void OnSelectedUnitChanged(LogicalUnit newUnit)
    {
        UpdateBubbleTipsVisibility();
    }

    /// <summary>
    /// The initialize flag is not used; any resource change only re-evaluates the bubble.
    /// </summary>
    private void OnResourceChanged(bool isInitialize = false)
    {
        UpdateBubbleTipsVisibility();
    }

    #endregion

    /// <summary>
    /// Building's the operationState's changed,update it.
    /// </summary>
    /// <param name="newState"></param>
    protected override void EventBuildingOperationStateChanged(EBuildingOperationState newState)
    {
        // After the base class handles the new state, the research bar and tips are refreshed for
        // it.
        base.EventBuildingOperationStateChanged(newState);
        OnResearchItemStateChanged();
    }

    /// <summary>
    /// 设置进度条图层
    /// </summary>
    /// <param name="isSelected"></param>
    /// <returns></returns>
    public override bool SetProgressBarSelected(bool isSelected)
    {
        // Returns the base result unless the research bar exists and has a CommonProgressBar; then
        // that bar's selection is updated and the result is true.
        bool result = base.SetProgressBarSelected(isSelected);

        if (ResearchItemProgressBar == null)
        {
            return result;
        }

        CommonProgressBar bar = ResearchItemProgressBar.GetComponent<CommonProgressBar>();

        if (bar != null)
        {
            bar.setSelected(isSelected);
            return true;
        }
        return result;
    }

    /// <summary>
    /// 判断是否应该显示升级指示：研究所只在非研究时显示
    /// </summary>
    /// <returns></returns>
    protected override bool ShouldShowUpgradeTips()
    {
        // Adds one condition to the base checks: no upgrade tip while research is running.
        if (base.ShouldShowUpgradeTips())
        {
            if (IsResearchItemUpgrading)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Change the progress bar's sorting order for the gui is built above the scene and it will block some building's progress access.
    /// </summary>
    /// <param name="higher"></param>
    /// <returns></returns>
    public override bool ChangeProgressBarSortingOrder(bool higher)
    {
        // The research bar's order changes only when the base did not handle it and the bar is
        // active; the result is then true.
        bool result = base.ChangeProgressBarSortingOrder(higher);
        if (!result && ResearchItemProgressBar != null && ResearchItemProgressBar.activeInHierarchy)
        {
            CommonProgressBar bar = ResearchItemProgressBar.GetComponent<CommonProgressBar>();
            if (bar != null)
            {
                bar.ChangeSortingOrder(higher);
                result = true;
            }
        }
        return result;
    }
}
