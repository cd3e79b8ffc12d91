/*
 * Shows one row of the task panel, bound by index to an entry of LogicalData.TaskDatabase.
 * SetInformation resets the row, fills its icon, texts, reward and progress from the entry, and
 * picks the button state. The button reads "go" for unfinished tasks with a target map, is greyed
 * and disabled for other unfinished tasks, is claimable once complete, and is replaced by a
 * got-reward mark after claiming. A click on an unfinished task closes the panel and opens the PVI
 * or level panel, returning home first when in the world map. A click on a completed, unclaimed
 * task sends the claim, updates the row locally and plays a diamond or item animation; primary
 * tasks then move the row on to the next task of the same type.
 */
using System;
using UnityEngine;

public class TaskItem : MonoBehaviourBase
{
    /// <summary>
    /// Negative map ids mark the two daily guide tasks. SetInformation hides their row while the
    /// matching mode is locked. A click sends PVE to the PVI level panel and PVP to the world map.
    /// </summary>
    public const int DAILY_TASK_PVE_MAP_ID = -1;//玩法指引 - 防守达伦镇
    public const int DAILY_TASK_PVP_MAP_ID = -2;//玩法指引 - 出击PVP

    public UISprite taskIcon;

    public UILabel taskTitle;

    public UILabel taskDesc;

    public UILabel diamondLabel;
    public UILabel progressLabel;
    public UISprite taskProgress;
    public UIButton getRewardBtn;
    public UISprite getRewardSprite;
    public UISprite getRewardBgSprite;
    public UISprite getRewardMask3Sprite;

    public UISprite diamondIcon;
    public UISprite itemIcon;
    public GameObject normalBg;
    public GameObject completedBg;
    public GameObject gotReward;
    public Animator getRewardEffect;

    public GameObject rewardItemPrefab;

    /// <summary>
    /// Created from rewardItemPrefab on the first item-reward claim, parented to this row and
    /// reused for later claims.
    /// </summary>
    private GameObject rewardItem;

    /// <summary>
    /// -1 means no entry is bound. Reset restores it, and SetInformation sets it only for a valid
    /// daily or primary entry.
    /// </summary>
    private int taskIndex = -1;
    private ETaskType taskType;
    /// <summary>
    /// Kept from the last successful SetInformation; Reset does not clear it.
    /// </summary>
    private GUIWindow_TaskPanel taskWnd;

    public int TaskIndex
    {
        get { return taskIndex; }
    }

    #region MonoBehaviourBase
	
    /// <summary>
    /// The handler is added here and removed in OnDestroy, so it is attached once for the row's
    /// lifetime.
    /// </summary>
    private void Start()
    {
        if (getRewardBtn != null)
        {
            EventDelegate.Add(getRewardBtn.onClick, OnBtnGetRewardClick);
        }
    }

    private void OnDestroy()
    {
        if (getRewardBtn != null)
        {
            EventDelegate.Remove(getRewardBtn.onClick, OnBtnGetRewardClick);
        }
    }

    /// <summary>
    /// Set when the reward effect starts. Update then polls the Animator until the effect has
    /// finished.
    /// </summary>
    private bool isPlayingEffect = false;
    private void Update()
    {
        if (isPlayingEffect)
        {
            // normalizedTime reaches 1 after one full play of the layer-0 state. The effect object
            // is hidden then, even if its clip loops.
            if (getRewardEffect != null && getRewardEffect.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                getRewardEffect.gameObject.SetActive(false);
                isPlayingEffect = false;
            }
        }
    }
    #endregion

    /// <summary>
    /// Order: notify the panel, play the click sound, restart the effect, then act on the bound
    /// entry. The first three steps happen even when the entry is invalid.
    /// </summary>
    private void OnBtnGetRewardClick()
    {
        //update the parent window to diasappear the tip
        if (taskWnd != null)
        {
            taskWnd.NotifyBtnGetRewardClick();
        }
        OperationUtil.PlayCommonButtonClickedSound();

        if (getRewardEffect != null)
        {
            // Deactivating and reactivating restarts the Animator from its default state, so the
            // effect replays even while a previous play is still running.
            getRewardEffect.gameObject.SetActive(false);
            isPlayingEffect = false;

            getRewardEffect.gameObject.SetActive(true);
            isPlayingEffect = true;
        }

        // Returns after the sound and effect have already played, leaving the row unchanged.
        if (LogicalData.TaskDatabase == null)
        {
            WICore.InternalError( "LogicalData.TaskDatabase was null, it happened afer restarting" );
            return;
        }
        // Same range as SetInformation. An unbound row, with taskIndex -1, does nothing past this
        // point.
        if (taskIndex >= 7 &&
            taskIndex < LogicalData.TaskDatabase.Count)
        {
            int additionalDiamondAmount = 0;
            bool needsAddDiamondToPlayer = false;
            LogicalTaskData logicalTaskData = LogicalData.TaskDatabase[taskIndex];

            if (taskType == ETaskType.ETTDaily)
            {
                if (logicalTaskData != null)
                {
                    if (!logicalTaskData.completed)
                    {
                        if (taskWnd != null)
                        {
                            taskWnd.CloseWindow(EWindowCloseType.Close);
                        }

                        // PVE guide task: shows a locked message if PVI is locked; otherwise opens
                        // the PVI panel, returning home first when in the world map.
                        if (logicalTaskData.mapId == DAILY_TASK_PVE_MAP_ID)
                        {
                            if (TutorialManager.IsPVILocked())
                            {
                                GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_PVI_LOCKED"), true, 3f);
                            }
                            else
                            {
                                if (!WorldMapSceneGUILoader.isInWorldMap)
                                {
                                    GUIManager.Instance.GUIModulesController.OpenPVILevelPanel(WorldMapObject.WorldTypePVIMode.NpcOccupied);
                                }
                                else
                                {
                                    // When going home needs a new scene load, only gotoMapId is
                                    // stored (here -1, the PVE marker) before returning home.
                                    // Otherwise home is reached at once and the panel is opened
                                    // directly.
                                    if (LogicalWorld.Instance.ShouldLoadNewScene(WorldMapStore.MAPID_HOME, EGameMode.Operate, EGameplayMode.Normal))
                                    {
                                        GUIManager.Instance.gotoMapId = logicalTaskData.mapId;
                                        GUIManager.Instance.WorldMapSceneGUILoader.WorldMapGUIController.OnReturnHomeClick();
                                    }
                                    else
                                    {
                                        GUIManager.Instance.WorldMapSceneGUILoader.WorldMapGUIController.OnReturnHomeClick();
                                        GUIManager.Instance.GUIModulesController.OpenPVILevelPanel(WorldMapObject.WorldTypePVIMode.NpcOccupied);
                                    }
                                }
                            }
                        }
                        else if (logicalTaskData.mapId == DAILY_TASK_PVP_MAP_ID)
                        {
                            // From the base this goes to the world map. If the player is already
                            // there, only the panel closes.
                            if (!WorldMapSceneGUILoader.isInWorldMap)
                            {
                                GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseGUIController.OnBackToWorldMapButtonClick();
                            }
                        }
                    }
                    else if (!logicalTaskData.gotReward)
                    {
                        if (taskWnd != null)
                        {
                            // -1 clears the daily task tip.
                            taskWnd.SetDailyTaskTip(-1);
                        }
                        //send request to get the reward
                        OnlineClient.Instance.OnlineRequest_Task_GetTaskReward(taskIndex - 5);
                        //update the diamondAmount
                        additionalDiamondAmount = DataManager.Instance.GetTaskDiamondReward(taskType, taskIndex);
                        // The claim request sends taskIndex - 5, so the row at index 7 sends 2.
                        // The diamond amount is taken from DataManager, not from the entry's
                        // diamondReward.
                        needsAddDiamondToPlayer = true;

                        if (taskProgress != null)
                        {
                            // The row switches to the claimed look without waiting for a server
                            // reply. This matches what SetInformation plus Reset show for a
                            // claimed task.
                            taskProgress.transform.parent.gameObject.SetActive(false);
                        }
                        if (null != getRewardBtn)
                        {
                            getRewardBtn.gameObject.SetActive(false);
                        }
                        if (gotReward != null)
                        {
                            gotReward.SetActive(true);
                        }
                        if (normalBg != null)
                        {
                            normalBg.SetActive(true);
                        }
                        if (completedBg != null)
                        {
                            completedBg.SetActive(false);
                        }
                    }
                }
            }
            else if (taskType == ETaskType.ETTPrimary)
            {
                if (logicalTaskData != null)
                {
                    if (!logicalTaskData.completed)
                    {
                        if (taskWnd != null)
                        {
                            taskWnd.CloseWindow(EWindowCloseType.Close);
                        }

                        if (!WorldMapSceneGUILoader.isInWorldMap)
                        {
                            // Outside the world map the level panel for the task's map opens
                            // directly. Inside it, the same two-way choice as for PVE is made.
                            GUIManager.Instance.GUIModulesController.OpenLevelPanelWithMapId(logicalTaskData.mapId, EGUIWindowPriority.Normal);
                        }
                        else
                        {
                            if (LogicalWorld.Instance.ShouldLoadNewScene(WorldMapStore.MAPID_HOME, EGameMode.Operate, EGameplayMode.Normal))
                            {
                                GUIManager.Instance.gotoMapId = logicalTaskData.mapId;
                                GUIManager.Instance.WorldMapSceneGUILoader.WorldMapGUIController.OnReturnHomeClick();
                            }
                            else
                            {
                                GUIManager.Instance.WorldMapSceneGUILoader.WorldMapGUIController.OnReturnHomeClick();
                                GUIManager.Instance.GUIModulesController.OpenLevelPanelWithMapId(logicalTaskData.mapId, EGUIWindowPriority.Normal);
                            }
                        }
                    }
                    else if (!logicalTaskData.gotReward)
                    {
                        //send request to get the reward
                        OnlineClient.Instance.OnlineRequest_Task_GetTaskReward(taskIndex - 5);
                        //update the diamondAmount
                        additionalDiamondAmount = DataManager.Instance.GetTaskDiamondReward(taskType, taskIndex);
                        needsAddDiamondToPlayer = true;

                        // -1 means no further task of the same type. The row then keeps this task
                        // and shows it as claimed.
                        int nextTaskIndex = LogicalData.GetNextSameTypeTaskIndex(taskIndex);
                        if (nextTaskIndex != -1)
                        {
                            LogicalTaskData nextLogicalTaskData = LogicalData.TaskDatabase[nextTaskIndex];
                            // The primary tip is cleared unless the next task is already complete
                            // and unclaimed, so a tip stays only while there is something to
                            // claim.
                            if (!nextLogicalTaskData.completed || nextLogicalTaskData.gotReward)
                            {
                                if (taskWnd != null)
                                {
                                    taskWnd.SetPrimaryTaskTip(-1);
                                }
                            }
                            // firstTime is false so that Reset does not stop the reward effect
                            // that has just started.
                            SetInformation(nextTaskIndex, taskWnd, false);
                        }
                        else
                        {
                            if (taskWnd != null)
                            {
                                taskWnd.SetPrimaryTaskTip(-1);
                            }
                            if (taskProgress != null)
                            {
                                taskProgress.transform.parent.gameObject.SetActive(false);
                            }
                            if (null != getRewardBtn)
                            {
                                getRewardBtn.gameObject.SetActive(false);
                            }
                            if (gotReward != null)
                            {
                                gotReward.SetActive(true);
                            }
                            if (normalBg != null)
                            {
                                normalBg.SetActive(true);
                            }
                            if (completedBg != null)
                            {
                                completedBg.SetActive(false);
                            }
                        }
                    }
                }
            }

            //update GUI
            if (needsAddDiamondToPlayer)
            {

                // A positive amount plays the diamond increment animation, with the diamond icon
                // as both start and end. Otherwise the reward is treated as an item, and a copy of
                // the item icon flies toward the slide menu's switch button.
                if (additionalDiamondAmount > 0)
                {
                    if (diamondIcon != null)
                    {
                        OperationUtil.PlayResourceIncrementAnimation(
                            diamondIcon.transform.position,
                            diamondIcon.transform.position, (int)OperationUtil.EResourceIncrementAnimationResourceType.Diamond, additionalDiamondAmount,
                            false, true, true);
                    }
                }
                else
                {
                    if (null == rewardItem && null != rewardItemPrefab)
                    {
                        rewardItem = (GameObject.Instantiate(rewardItemPrefab)) as GameObject;
                        if (null != rewardItem)
                        {
                            rewardItem.transform.parent = this.transform;
                        }
                    }
                    // Every object used by the tweens must exist. If any is missing, the item
                    // animation is skipped without error.
                    if (null != rewardItem && null != itemIcon && null != itemIcon.transform.parent
                        && null != GUIManager.Instance.GUIModulesController.slideMenu
                        && null != GUIManager.Instance.GUIModulesController.slideMenu.SwitchButton)
                    {
                        //update itemIcon's sprite
                        UISprite rewardItemSprite = NGUIUtils.FindChildUISprite(rewardItem, "ItemSprite");
                        if (null != rewardItemSprite)
                        {
                            rewardItemSprite.spriteName = itemIcon.spriteName;
                        }

                        TweenPosition itemPositionTween = rewardItem.GetComponent<TweenPosition>();
                        if (null != itemPositionTween)
                        {
                            // rewardItem is a child of this row, so both ends are in this row's
                            // local space. The switch button's world position is converted with
                            // InverseTransformPoint.
                            itemPositionTween.from = itemIcon.transform.parent.localPosition;
                            //Out Of Sceen
                            itemPositionTween.to =
                                this.transform.InverseTransformPoint(GUIManager.Instance.GUIModulesController.slideMenu.SwitchButton.transform.position);
                            itemPositionTween.ResetToBeginning();
                            itemPositionTween.PlayForward();
                        }

                        TweenScale itemScaleTween = rewardItem.GetComponent<TweenScale>();
                        if (null != itemScaleTween)
                        {
                            // Only the start scale is set; the end scale stays as the prefab
                            // defines it.
                            itemScaleTween.from = itemIcon.transform.parent.localScale;
                            itemScaleTween.ResetToBeginning();
                            itemScaleTween.PlayForward();
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Restores the default claimable look: progress visible, enabled button with the ling text on
    /// green, normal background and no got-reward mark. The effect is stopped only when firstTime
    /// is true. The index and type are cleared, so an invalid entry leaves the row unbound.
    /// </summary>
    private void Reset(bool firstTime)
    {
        if (taskProgress != null)
        {
            taskProgress.transform.parent.gameObject.SetActive(true);
        }
        if (null != getRewardBtn)
        {
            getRewardBtn.gameObject.SetActive(true);
            getRewardBtn.enabled = true;
        }
        if (getRewardSprite != null)
        {
            getRewardSprite.spriteNameWidth = "text_yellow_ling";
            getRewardSprite.KeepAspectRatioBasedOnWidth(127, true);
        }
        if (getRewardBgSprite != null)
        {
            getRewardBgSprite.spriteName = "bt_2_common_green";
        }
        if (getRewardMask3Sprite != null)
        {
            getRewardMask3Sprite.spriteName = "bt_2_common_green1";
        }
        if (normalBg != null)
        {
            normalBg.SetActive(true);
        }
        if (completedBg != null)
        {
            completedBg.SetActive(false);
        }
        if (gotReward != null)
        {
            gotReward.SetActive(false);
        }
        if (firstTime && getRewardEffect != null)
        {
            getRewardEffect.gameObject.SetActive(false);
            isPlayingEffect = false;
        }

        //no using taskIndex and taskType
        taskIndex = -1;
        taskType = ETaskType.ETTUnknown;
    }

    /// <summary>
    /// Indices below 7 or at or past the database count leave the row reset and unbound, with its
    /// active state unchanged. Entries that are neither daily nor primary are ignored the same way.
    /// </summary>
    public void SetInformation(int index, GUIWindow_TaskPanel parentWnd, bool firstTime = true)
    {
        Reset(firstTime);

        if (index >= 7 && index < LogicalData.TaskDatabase.Count)
        {
            LogicalTaskData mItem = LogicalData.TaskDatabase[index];
            if (null != mItem)
            {
                if (mItem.taskType == ETaskType.ETTDaily ||
                    mItem.taskType == ETaskType.ETTPrimary)
                {
                    if (mItem.mapId == DAILY_TASK_PVE_MAP_ID)
                    {
                        // A locked guide row is hidden but still bound and filled in, so it shows
                        // up as soon as it is activated.
                        this.gameObject.SetActive(!TutorialManager.IsPVILocked());
                    }
                    else if (mItem.mapId == DAILY_TASK_PVP_MAP_ID)
                    {
                        this.gameObject.SetActive(!TutorialManager.IsPVPLocked());
                    }
                    else
                    {
                        this.gameObject.SetActive(true);
                    }

                    taskIndex = index;
                    taskType = mItem.taskType;
                    taskWnd = parentWnd;

                    if (taskIcon != null)
                    {
                        taskIcon.spriteNameWidth = mItem.taskIcon;
                    }
                    if (taskTitle != null)
                    {
                        taskTitle.text = L10NUtil.GetText(mItem.taskTitle);
                    }
                    if (taskDesc != null)
                    {
                        taskDesc.text = L10NUtil.GetText(mItem.taskDescription);
                    }

                    // With diamonds, the label shows the formatted diamond amount and the item
                    // icon's parent is hidden. Otherwise the label shows propReward and the icon
                    // comes from the prop data for propName.
                    if (mItem.diamondReward > 0)
                    {
                        if (itemIcon != null)
                        {
                            itemIcon.transform.parent.gameObject.SetActive(false);
                        }
                        if (diamondIcon != null)
                        {
                            diamondIcon.gameObject.SetActive(true);
                        }

                        if (diamondLabel != null)
                        {
                            diamondLabel.text = StringUtil.FormatNumber(mItem.diamondReward);
                        }
                    }
                    else
                    {
                        LogicalPropBaseData propBaseData = LogicalData.GetPropBaseDataByID((int)LogicalTypes.PropNameToPropID(mItem.propName));
                        if (null != propBaseData)
                        {
                            if (null != itemIcon)
                            {
                                itemIcon.spriteName = propBaseData.PicStr;
                                itemIcon.transform.parent.gameObject.SetActive(true);
                            }
                        }
                        if (null != diamondIcon)
                        {
                            diamondIcon.gameObject.SetActive(false);
                        }

                        if (diamondLabel != null)
                        {
                            diamondLabel.text = mItem.propReward.ToString();
                        }
                    }

                    //get progress
                    if (progressLabel != null)
                    {
                        progressLabel.text = string.Format("{0}/{1}", mItem.progress, mItem.totalProgress);
                    }
                    //set the progress bar
                    if (taskProgress != null)
                    {
                        // For example, progress 3 of 5 gives 0.6. Progress 7 of 5 gives 1.4, which
                        // is clamped to 1.
                        float fillAmount = (float)mItem.progress / (float)mItem.totalProgress;
                        fillAmount = Mathf.Clamp(fillAmount, 0f, 1f);
                        taskProgress.fillAmount = fillAmount;
                    }

                    if (mItem.completed)
                    {
                        // Claimed: the progress bar and button are hidden and the got-reward mark
                        // is shown, on the normal background set by Reset.
                        if (mItem.gotReward)
                        {
                            if (taskProgress != null)
                            {
                                taskProgress.transform.parent.gameObject.SetActive(false);
                            }
                            if (null != getRewardBtn)
                            {
                                getRewardBtn.gameObject.SetActive(false);
                            }
                            if (gotReward != null)
                            {
                                gotReward.SetActive(true);
                            }
                        }
                        else
                        {
                            // Complete but unclaimed: the backgrounds swap only when both are
                            // assigned. The button keeps Reset's green claim look, enabled and not
                            // grey.
                            if (normalBg != null && completedBg != null)
                            {
                                normalBg.SetActive(false);
                                completedBg.SetActive(true);
                            }
                            //toggle gray scale
                            SetButtonGrayScale(false);
                        }
                    }
                    else
                    {
                        if (null != getRewardBtn)
                        {
                            // Primary tasks with any nonzero map, and daily tasks with a negative
                            // (guide) map, get the yellow "go" button that leads to the map. All
                            // other unfinished tasks get a disabled grey button.
                            if ((taskType == ETaskType.ETTPrimary && (mItem.mapId != 0))
                                || (taskType == ETaskType.ETTDaily && (mItem.mapId < 0)))
                            {
                                if (getRewardSprite != null)
                                {
                                    getRewardSprite.spriteNameWidth = "text_green_qianwang";
                                }
                                if (getRewardBgSprite != null)
                                {
                                    getRewardBgSprite.spriteName = "bt_2_common_yellow";
                                }
                                if (getRewardMask3Sprite != null)
                                {
                                    getRewardMask3Sprite.spriteName = "bt_2_common_yellow1";
                                }
                                SetButtonGrayScale(false);
                            }
                            else
                            {
                                getRewardBtn.enabled = false;
                                SetButtonGrayScale(true);
                            }
                        }

                    }

                }

            }

        }
    }

    /// <summary>
    /// Applies to every UISprite under the button, including inactive ones.
    /// </summary>
    private void SetButtonGrayScale(bool grayScale)
    {
        if (getRewardBtn != null)
        {
            UISprite[] allSprites = getRewardBtn.transform.GetComponentsInChildren<UISprite>(true);
            foreach (UISprite sprite in allSprites)
            {
                if (null != sprite)
                {
                    sprite.SetGrayScale(grayScale);
                }
            }
        }
    }
}
