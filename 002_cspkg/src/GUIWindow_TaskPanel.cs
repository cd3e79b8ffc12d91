/*
 * Shows the task window with three tabs (daily tasks, primary tasks and achievements), each with a
 * scrolling grid of rows and a badge counting rewards ready to claim. Show sends two server
 * requests. Their replies come back through EventLoadedTaskInformation, which calls RankTask to
 * sort daily and primary rows, and through EventGetAchievementInfo, which rebuilds the achievement
 * rows. Rows are bound to indices into LogicalData.TaskDatabase, and the ranking rebinds existing
 * rows instead of creating new ones. A tutorial hook can force the primary tab open and point at a
 * reward button; the later tab clicks, reward click and window close then mark that tutorial
 * branch done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIWindow_TaskPanel : GUIWindow
{
    public GameObject TaskItemPrefab;

    public UIButton dailyTaskBtn;
    public GameObject dailyTaskSelected;
    public GameObject dailyTaskUnSelected;
    public GameObject dailyTaskPanel;
    public UIScrollView dailyTaskSV;
    public UIGrid dailyTaskGrid;
    public UILabel toGetRewardDailyTaskCountLabel; 
    /// <summary>
    /// Created once by InitDailyTask in database order, then rebound by SetDailyTask so that entry
    /// i is the i-th row shown after ranking.
    /// </summary>
    List<TaskItem> dailyTaskItemList;

    public UIButton primaryTaskBtn;
    public GameObject primaryTaskSelected;
    public GameObject primaryTaskUnSelected;
    public GameObject primaryTaskPanel;
    public UIScrollView primaryTaskSV;
    public UIGrid primaryTaskGrid;
    public UILabel toGetRewardPrimaryTaskCountLabel;
    List<TaskItem> primaryTaskItemList;

    public GameObject achievementItemPrefab;
    public UIButton achievementBtn;
    public GameObject achievementSelected;
    public GameObject achievementUnSelected;
    public GameObject achievementPanel;
    public UIScrollView achievementSV;
    public UIGrid achievementGrid;
    public UILabel toGetRewardAchievementCountLabel;
    List<AchievementItem> achievementItemList;

    /// <summary>
    /// Guards InitDailyTask so daily rows are built once per window instance; it stays false if the
    /// grid or prefab was missing, so a later call retries.
    /// </summary>
    bool init = false;
    /// <summary>
    /// Backing count for the daily badge; SetDailyTaskTip either replaces it or decrements it by
    /// one.
    /// </summary>
    int toGetRewardDailyTaskCount = 0;

    /// <summary>
    /// Same once-only guard for primary rows; achievement rows have no such guard and are rebuilt
    /// on every info reply.
    /// </summary>
    bool initPrimaryTask = false;
    int toGetRewardPrimaryTaskCount = 0;

    int toGetRewardAchievementCount = 0;

    /// <summary>
    /// True only after SetPrimaryTask_CheckTutorial has pointed the tutorial at a reward button;
    /// ForceRelatedTutorialFinished requires it, and closing the window clears it.
    /// </summary>
    bool targetTransformIsSet = false;

    /// <summary>
    /// 任务类型选择
    /// </summary>
    ETaskType type = ETaskType.ETTDaily;
	/// <summary>
	/// Ignored while the blocking tutorial step is active, and only a changed value switches tabs.
	/// The button handlers do not write type, so the comparison is against the last value set in
	/// code, not the tab on screen.
	/// </summary>
	public ETaskType TaskType
	{
		set
		{
			if ( TaskType_CheckTutorial() )
			{
				return;
			}

			if ( type != value )
			{
				type = value;
				if ( type == ETaskType.ETTDaily )
				{
					OnBtnDailyTaskClick();
				}
				else if ( type == ETaskType.ETTPrimary )
				{
					OnBtnPrimaryTaskClick();
				}
				else if ( type == ETaskType.ETTAchievement )
				{
					OnBtnAchievementClick();
				}
			}
		}
	}

    #region initialize

    void InitDailyTask()
    {
        // Creates one row per daily entry and passes its database index i, so after this step the
        // rows follow database order until RankTask rebinds them.
        if (!init && dailyTaskGrid != null && TaskItemPrefab != null)
        {
            init = true;
            dailyTaskItemList = new List<TaskItem>();
            for (int i = 0; i < LogicalData.TaskDatabase.Count; i++)
            {
                var task = LogicalData.TaskDatabase[i];
                if ( task != null )
                {
					if( task.taskType == ETaskType.ETTDaily )
					{
						GameObject obj = NGUITools.AddChild(dailyTaskGrid.gameObject, TaskItemPrefab);
						if (obj != null)
						{
							TaskItem item = obj.transform.GetComponent<TaskItem>();
							if (item != null)
							{
								item.SetInformation(i, this, true);
								dailyTaskItemList.Add(item);
							}
						}
					}
                }
            }
            // Lays out the newly added children; without this the rows stack at the grid origin.
            dailyTaskGrid.Reposition();
        }
    }

    void InitPrimaryTask()
    {
        if (!initPrimaryTask && primaryTaskGrid != null && TaskItemPrefab != null)
        {
            initPrimaryTask = true;
            primaryTaskItemList = new List<TaskItem>();
            // Creates one row only when the primary subtype changes, so a run of entries that
            // share a subtype gets one row. For example, subtypes 1,1,1,2,2 yield two rows, bound
            // to indices of the first entry of each run. RankTask emits one index per such run,
            // and SetPrimaryTask rebinds only if the two counts match.
            int lastTaskSubType = 0;
            for (int i = 0; i < LogicalData.TaskDatabase.Count; i++)
            {
                var task = LogicalData.TaskDatabase[i];
                if ( task != null )
                {
					if( task.taskType == ETaskType.ETTPrimary && lastTaskSubType != task.taskSubType )
					{
						lastTaskSubType = task.taskSubType;
						GameObject obj = NGUITools.AddChild(primaryTaskGrid.gameObject, TaskItemPrefab);
						if (obj != null)
						{
							TaskItem item = obj.transform.GetComponent<TaskItem>();
							if (item != null)
							{
								item.SetInformation(i, this, true);
								primaryTaskItemList.Add(item);
							}
						}
					}
                }
            }
            primaryTaskGrid.Reposition();
        }        
    }

    void InitAchievement()
    {
        // Rebuilt in full on every call: the list is recreated and the grid's children are
        // destroyed first, so repeated info replies do not duplicate rows. If the grid or prefab
        // is missing, the list stays empty.
        achievementItemList = new List<AchievementItem>();
        achievementItemList.Clear();
        if (achievementGrid != null && achievementItemPrefab != null)
        {
            GameObjectUtil.DestroyChildren(achievementGrid.gameObject);

			// Reclaimable first.
            var itr = LogicalData.AchievementDatabase.Keys;
			foreach( int itemKey in itr )
			{
				LogicalAchievementData ach = LogicalData.AchievementDatabase[itemKey];
                if (ach != null && ach.IsReclaimable())
                {
                    GameObject obj = NGUITools.AddChild(achievementGrid.gameObject, achievementItemPrefab);
                    if (obj != null)
                    {
                        AchievementItem item = obj.transform.GetComponent<AchievementItem>();
                        if (item != null)
                        {
                            item.achievementID = ach.ID;
                            item.SetAchievementInfo(ach, this);
                            achievementItemList.Add(item);
                        }
                    }
                }
			}

			// Then others.
			foreach( int itemKey in itr )
			{
				LogicalAchievementData ach = LogicalData.AchievementDatabase[itemKey];
                if (ach != null && !ach.IsReclaimable())
                {
                    GameObject obj = NGUITools.AddChild(achievementGrid.gameObject, achievementItemPrefab);
                    if (obj != null)
                    {
                        AchievementItem item = obj.transform.GetComponent<AchievementItem>();
                        if (item != null)
                        {
                            item.achievementID = ach.ID;
                            item.SetAchievementInfo(ach, this);
                            achievementItemList.Add(item);
                        }
                    }
                }
			}
            achievementGrid.Reposition();
        }
    }

	#endregion

    #region gui window layer

    /// <summary>
    /// Wires the three tab buttons; UnRegisterDelegates removes the same handlers, so both must
    /// list the same buttons.
    /// </summary>
    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();

        if (dailyTaskBtn != null)
        {
            EventDelegate.Add(dailyTaskBtn.onClick, OnBtnDailyTaskClick);
        }
        if (primaryTaskBtn != null)
        {
            EventDelegate.Add(primaryTaskBtn.onClick, OnBtnPrimaryTaskClick);
        }
        if (achievementBtn != null)
        {
            EventDelegate.Add(achievementBtn.onClick, OnBtnAchievementClick);
        }
    }

    protected override void UnRegisterDelegates()
    {
        base.UnRegisterDelegates();

        if (dailyTaskBtn != null)
        {
            EventDelegate.Remove(dailyTaskBtn.onClick, OnBtnDailyTaskClick);
        }
        if (primaryTaskBtn != null)
        {
            EventDelegate.Remove(primaryTaskBtn.onClick, OnBtnPrimaryTaskClick);
        }
        if (achievementBtn != null)
        {
            EventDelegate.Remove(achievementBtn.onClick, OnBtnAchievementClick);
        }
    }

    /// <summary>
    /// The requests go out before the base show, and their replies arrive later through the event
    /// handlers. Until then the tabs show whatever rows already exist.
    /// </summary>
    public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
    {
        BeginLoadTaskInformation();

        base.Show(target, priority, mode);

        // Reapplies the tab for the stored type directly, because the TaskType setter does nothing
        // when the value is unchanged.
        if (type == ETaskType.ETTDaily)
        {
            OnBtnDailyTaskClick();
        }
        else if (type == ETaskType.ETTPrimary)
        {
            OnBtnPrimaryTaskClick();
        }
        else if (type == ETaskType.ETTAchievement)
        {
            OnBtnAchievementClick();
        }
    }

    /// <summary>
    /// Lets the tutorial branch be completed on close before the flag is reset.
    /// </summary>
    protected override void OnWindowClosed( EWindowCloseType closeType )
    {
        base.OnWindowClosed( closeType );

        OnWindowClosed_CheckTutorial( closeType );
    }

    /// <summary>
    /// Only forwards to the tutorial check, which completes the branch if this window had pointed
    /// the tutorial at a reward button.
    /// </summary>
    public void NotifyBtnGetRewardClick()
    {
        NotifyBtnGetRewardClick_CheckTutorial();
    }

	#endregion

    #region update informatio

    // action
    public void BeginLoadTaskInformation()
    {
        OnlineClient.Instance.OnlineRequest_Task_LoadTaskInformation();
        OnlineClient.Instance.OnlineRequest_GetAchievementInfo();
    }

    /// <summary>
    /// 排序规则：
    /// 1. “可领取任务”在最上、“进行中”其次、“已完成任务”在最下方。
    /// </summary>
    public void RankTask()
    {
        List<int> canGetOrderIndex_Daily = new List<int>();
        List<int> inProgressOrderIndex_Daily = new List<int>();
        List<int> completedOrderIndex_Daily = new List<int>();
        // Within the ready-to-claim bucket, an entry whose completedTime beats every earlier one
        // goes to the front and the others are appended. Times 5,3,8 give order 8,5,3; times 3,5,4
        // give 5,3,4.
        ulong largestCompleteTime_Daily = 0;

        List<int> canGetOrderIndex_Primary = new List<int>();
        List<int> inProgressOrderIndex_Primary = new List<int>();
        List<int> completedOrderIndex_Primary = new List<int>();
        ulong largestCompleteTime_Primary = 0;

        for (int i = 0; i < LogicalData.TaskDatabase.Count; i++)
        {
            LogicalTaskData task = LogicalData.TaskDatabase[i];

			switch( task.taskType )
			{
			case ETaskType.ETTDaily:
				if ( task.completed )
				{
					if ( !task.gotReward )
					{
						if ( task.completedTime > largestCompleteTime_Daily )
						{
							largestCompleteTime_Daily = task.completedTime;
							canGetOrderIndex_Daily.Insert( 0, i );
						}
						else
						{
							canGetOrderIndex_Daily.Add( i );
						}
					}
					else
					{
						completedOrderIndex_Daily.Add( i );
					}
				}
				else
				{
					inProgressOrderIndex_Daily.Add( i );
				}
				break;
			case ETaskType.ETTPrimary:
				// WC is the run's subtype. The loop walks the run from its first entry and stops
				// at the first entry that is not completed (in progress), completed but not
				// rewarded (ready to claim), or rewarded and last in the run (finished). Example:
				// entries 4,5,6 share a subtype, 4 is rewarded and 5 is completed but unrewarded,
				// so index 5 goes to ready-to-claim and 6 is skipped.
				int WC = task.taskSubType;
				do
				{
					if ( task.completed )
					{
						if ( !task.gotReward )
						{
							if ( task.completedTime > largestCompleteTime_Primary )
							{
								largestCompleteTime_Primary = task.completedTime;
								canGetOrderIndex_Primary.Insert( 0, i );
							}
							else
							{
								canGetOrderIndex_Primary.Add( i );
							}
							// This break leaves the do-while, not the switch, so the skip loop
							// below still runs.
							break;
						}
						else
						{
							// A rewarded task is the last of its chain when the next entry is
							// missing, has another subtype or is not primary. That final entry goes
							// into the done bucket.
							if ( i + 1 >= LogicalData.TaskDatabase.Count || LogicalData.TaskDatabase[i + 1].taskSubType != WC || LogicalData.TaskDatabase[i + 1].taskType != ETaskType.ETTPrimary )
							{
								completedOrderIndex_Primary.Add( i );
								break;
							}
						}
					}
					else
					{
						inProgressOrderIndex_Primary.Add( i );
						break;
					}
					// Reached only when a rewarded entry is not the last in its run, so i+1 exists
					// and is in the same run, and the loop condition holds.
					task = LogicalData.TaskDatabase[++i ];
				} while ( WC == task.taskSubType && task.taskType == ETaskType.ETTPrimary );
				// Skips the rest of the run. On the first entry outside it, i is stepped back so
				// the for loop's increment lands on that entry; if the run reaches the end, i
				// equals Count and the outer loop ends.
				while ( ++i < LogicalData.TaskDatabase.Count )
				{
					task = LogicalData.TaskDatabase[i];
					if ( WC != task.taskSubType || task.taskType != ETaskType.ETTPrimary )
					{
						i--;
						break;
					}
				}
				break;
			}
        }

        // The badge takes the ready-to-claim count before the other buckets are appended to the
        // same list.
        SetDailyTaskTip(canGetOrderIndex_Daily.Count);
        canGetOrderIndex_Daily.AddRange(inProgressOrderIndex_Daily);
        canGetOrderIndex_Daily.AddRange(completedOrderIndex_Daily);
        SetDailyTask(canGetOrderIndex_Daily);

        SetPrimaryTaskTip(canGetOrderIndex_Primary.Count);
        canGetOrderIndex_Primary.AddRange(inProgressOrderIndex_Primary);
        canGetOrderIndex_Primary.AddRange(completedOrderIndex_Primary);
        SetPrimaryTask(canGetOrderIndex_Primary);
    }

    /// <summary>
    /// The default -1 means one reward was just claimed, so the count drops by one; any other value
    /// replaces it. SetDailyTaskTip(3) shows "3", two no-argument calls show "1", and a third hides
    /// the badge. The label's parent is toggled, so the badge background hides too. With no label
    /// the count is left unchanged but still logged.
    /// </summary>
    public void SetDailyTaskTip(int count = -1)
    {
        if (toGetRewardDailyTaskCountLabel != null)
        {
            if (count != -1)
            {
                toGetRewardDailyTaskCount = count;
                if (toGetRewardDailyTaskCount > 0)
                {
                    toGetRewardDailyTaskCountLabel.text = toGetRewardDailyTaskCount.ToString();
                    toGetRewardDailyTaskCountLabel.parent.gameObject.SetActive(true);
                }
                else
                {
                    toGetRewardDailyTaskCountLabel.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                toGetRewardDailyTaskCount--;
                if (toGetRewardDailyTaskCount <= 0)
                {
                    toGetRewardDailyTaskCountLabel.parent.gameObject.SetActive(false);

                }
                else
                {
                    toGetRewardDailyTaskCountLabel.text = toGetRewardDailyTaskCount.ToString();
                }
            }
        }
        WICore.GeneralLog(string.Format("SetDailyTaskTip count={0} toGetRewardDailyTaskCount={1}", count, toGetRewardDailyTaskCount));
    }

    /// <summary>
    /// Same set-or-decrement rules as the daily badge, applied to the primary tab's count and
    /// label.
    /// </summary>
    public void SetPrimaryTaskTip(int count = -1)
    {
        if (toGetRewardPrimaryTaskCountLabel != null)
        {
            if (count != -1)
            {
                toGetRewardPrimaryTaskCount = count;
                if (toGetRewardPrimaryTaskCount > 0)
                {
                    toGetRewardPrimaryTaskCountLabel.text = toGetRewardPrimaryTaskCount.ToString();
                    toGetRewardPrimaryTaskCountLabel.parent.gameObject.SetActive(true);
                }
                else
                {
                    toGetRewardPrimaryTaskCountLabel.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                toGetRewardPrimaryTaskCount--;
                if (toGetRewardPrimaryTaskCount <= 0)
                {
                    toGetRewardPrimaryTaskCountLabel.parent.gameObject.SetActive(false);

                }
                else
                {
                    toGetRewardPrimaryTaskCountLabel.text = toGetRewardPrimaryTaskCount.ToString();
                }
            }
        }
        WICore.GeneralLog(string.Format("SetPrimaryTaskTip count={0} toGetRewardPrimaryTaskCount={1}", count, toGetRewardPrimaryTaskCount));
    }

    /// <summary>
    /// Same rules again; CountReclaimableAchievementNum always passes a full count, so only outside
    /// callers use the decrement path.
    /// </summary>
    public void SetAchievementTip(int count = -1)
    {
        if (toGetRewardAchievementCountLabel != null)
        {
            if (count != -1)
            {
                toGetRewardAchievementCount = count;
                if (toGetRewardAchievementCount > 0)
                {
                    toGetRewardAchievementCountLabel.text = toGetRewardAchievementCount.ToString();
                    toGetRewardAchievementCountLabel.parent.gameObject.SetActive(true);
                }
                else
                {
                    toGetRewardAchievementCountLabel.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                toGetRewardAchievementCount--;
                if (toGetRewardAchievementCount <= 0)
                {
                    toGetRewardAchievementCountLabel.parent.gameObject.SetActive(false);

                }
                else
                {
                    toGetRewardAchievementCountLabel.text = toGetRewardAchievementCount.ToString();
                }
            }
        }
        WICore.GeneralLog(string.Format("SetAchievementTip count={0} toGetRewardAchievementCount={1}", count, toGetRewardAchievementCount));
   }

    /// <summary>
    /// Builds the rows on first use, then rebinds row i to ranked index i, but only when the ranked
    /// list has exactly as many entries as there are rows. Otherwise the rows keep their previous
    /// bindings.
    /// </summary>
    void SetDailyTask(List<int> taskIndexList)
    {
        if (!init)
        {
            InitDailyTask();
        }
        if (taskIndexList != null && taskIndexList.Count == dailyTaskItemList.Count)
        {
            for (int i = 0; i < taskIndexList.Count; i++)
            {
                dailyTaskItemList[i].SetInformation(taskIndexList[i], this, true);
            }
        }

        if (dailyTaskGrid != null)
        {
            dailyTaskGrid.Reposition();
        }
    }

    void SetPrimaryTask(List<int> taskIndexList)
    {
        if (!initPrimaryTask)
        {
            InitPrimaryTask();
        }
        if (taskIndexList != null && taskIndexList.Count == primaryTaskItemList.Count)
        {
            for (int i = 0; i < taskIndexList.Count; i++)
            {
                primaryTaskItemList[i].SetInformation(taskIndexList[i], this, true);
            }
        }

        if (primaryTaskGrid != null)
        {
            primaryTaskGrid.Reposition();
        }

        // Runs after rebinding because GetTargetTransform reads each row's TaskIndex to find the
        // tutorial target.
        SetPrimaryTask_CheckTutorial();
    }

    /// <summary>
    /// Full rebuild of the achievement rows, ordered with reclaimable entries first.
    /// </summary>
    void SetAchievement()
    {
		InitAchievement();
    }

    #endregion


    #region event handlers

    /// <summary>
    /// Each tab handler hides the other two panels, shows their unselected button state, activates
    /// its own panel, lays out its grid and resets its scroll position. None of them writes the
    /// type field.
    /// </summary>
    void OnBtnDailyTaskClick()
    {
        if (primaryTaskSelected != null)
        {
            primaryTaskSelected.SetActive(false);
        }
        if (primaryTaskUnSelected != null)
        {
            primaryTaskUnSelected.SetActive(true);
        }
        if (primaryTaskPanel != null)
        {
            primaryTaskPanel.SetActive(false);
        }


        if (achievementSelected != null)
        {
            achievementSelected.SetActive(false);
        }
        if (achievementUnSelected != null)
        {
            achievementUnSelected.SetActive(true);
        }
        if (achievementPanel != null)
        {
            achievementPanel.SetActive(false);
        }

        if (dailyTaskUnSelected != null)
        {
            dailyTaskUnSelected.SetActive(false);
        }
        if (dailyTaskSelected != null)
        {
            dailyTaskSelected.SetActive(true);
        }
        if (dailyTaskPanel != null)
        {
            dailyTaskPanel.SetActive(true);
        }

        if (dailyTaskGrid != null)
        {
            dailyTaskGrid.Reposition();
        }

        if (dailyTaskSV != null)
        {
            dailyTaskSV.ResetPosition();
        }

        OnBtnDailyTaskClick_CheckTutorial();
    }

    void OnBtnPrimaryTaskClick()
    {
        if (dailyTaskSelected != null)
        {
            dailyTaskSelected.SetActive(false);
        }
        if (dailyTaskUnSelected != null)
        {
            dailyTaskUnSelected.SetActive(true);
        }
        if (dailyTaskPanel != null)
        {
            dailyTaskPanel.SetActive(false);
        }

        if (achievementSelected != null)
        {
            achievementSelected.SetActive(false);
        }
        if (achievementUnSelected != null)
        {
            achievementUnSelected.SetActive(true);
        }
        if (achievementPanel != null)
        {
            achievementPanel.SetActive(false);
        }

        if (primaryTaskUnSelected != null)
        {
            primaryTaskUnSelected.SetActive(false);
        }
        if (primaryTaskSelected != null)
        {
            primaryTaskSelected.SetActive(true);
        }
        if (primaryTaskPanel != null)
        {
            primaryTaskPanel.SetActive(true);
        }

        if (primaryTaskGrid != null)
        {
            primaryTaskGrid.Reposition();
        }

        if (primaryTaskSV != null)
        {
            primaryTaskSV.ResetPosition();
        }

        OnBtnPrimaryTaskClick_CheckTutorial();
    }

    

    void OnBtnAchievementClick()
    {
        if (dailyTaskSelected != null)
        {
            dailyTaskSelected.SetActive(false);
        }
        if (dailyTaskUnSelected != null)
        {
            dailyTaskUnSelected.SetActive(true);
        }
        if (dailyTaskPanel != null)
        {
            dailyTaskPanel.SetActive(false);
        }

        if (primaryTaskSelected != null)
        {
            primaryTaskSelected.SetActive(false);
        }
        if (primaryTaskUnSelected != null)
        {
            primaryTaskUnSelected.SetActive(true);
        }
        if (primaryTaskPanel != null)
        {
            primaryTaskPanel.SetActive(false);
        }

        if (achievementUnSelected != null)
        {
            achievementUnSelected.SetActive(false);
        }
        if (achievementSelected != null)
        {
            achievementSelected.SetActive(true);
        }
        if (achievementPanel != null)
        {
            achievementPanel.SetActive(true);
        }

        if (achievementGrid != null)
        {
            achievementGrid.Reposition();
        }

        // Unlike the other two tabs, the scroll reset is skipped when the achievement scroll view
        // is not active in the hierarchy.
        if (achievementSV != null && achievementSV.gameObject.activeInHierarchy)
        {
            achievementSV.ResetPosition();
        }

        OnBtnAchievementClick_CheckTutorial();
    }

	#endregion

	#region Network event handlers

	/// <summary>
	/// The message itself is not read; ranking uses LogicalData.TaskDatabase as it stands when this
	/// runs.
	/// </summary>
	public void EventLoadedTaskInformation(msg.CSMissionFinishMissionRes data)
    { 
        RankTask();

        if (dailyTaskSV != null)
        {
            dailyTaskSV.ResetPosition();
        }

        if (primaryTaskSV != null)
        {
            primaryTaskSV.ResetPosition();
        }
    }

	/// <summary>
	/// achievement
	/// </summary>
	public void EventGetAchievementInfo(msg.CSAchievementInfoRes data)
    {
        SetAchievement();
        CountReclaimableAchievementNum();
    }

    public void EventGetAchievementReward(msg.CSAchievementGetAwardRes data)
    {
        // A result of 0 counts as success; the badge is recounted from the data instead of
        // decremented.
        if (data != null && data.result == 0)
        {
            CountReclaimableAchievementNum();
        }
        else
        {
            WICore.GeneralWarning("Failed to get achievement reward from server");
        }
    }

    /// <summary>
    /// Copies the reported level onto each known achievement and skips unknown IDs, then recounts
    /// the badge; the rows are not rebuilt here.
    /// </summary>
    public void EventAchievementAccomplish(msg.CSAchievementAccomplish data)
    {
        if (data != null)
        {
            int count = data.achievement.Count;
            for (int i = 0; i < count; ++i)
            {
                LogicalAchievementData logicalData = LogicalData.GetAchievementDataByID(data.achievement[i].achievement_id);
                if (logicalData != null)
                {
                    logicalData.currentLevel = data.achievement[i].level;
			    }
            }
            CountReclaimableAchievementNum();
        }
        else
        {
            WICore.GeneralWarning("Failed to get achievement accomplish info from server");
        }
    }

	#endregion

	/// <summary>
	/// Linear search over the current rows; returns the first row with a matching ID, or null when
	/// there are no rows or no match.
	/// </summary>
	AchievementItem GetAchievementItemByID( int ID )
	{
		if( achievementItemList != null )
		{
			int count = achievementItemList.Count;
			for( int i = 0; i < count; ++ i )
			{
			if( ID == achievementItemList[i].achievementID )
			{
					return achievementItemList[i];
				}
			}
			return null;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// count reclaimable achievements
	/// </summary>
	public void CountReclaimableAchievementNum()
    {
        int count = 0;
        bool notBegin = false;
        int achievementCount = 0;
        if ( LogicalData.AchievementDatabase == null )
        {
            WICore.InternalError( "LogicalData.AchievementDatabase was null, it happened afer restarting" );
            return;
        }
        foreach( var key in LogicalData.AchievementDatabase.Keys )
        {
            LogicalAchievementData data = LogicalData.AchievementDatabase[key];
            if( data != null )
            {
                if( data.currentLevel > data.reclaimedRewardTimes )
                {
                    count++;
                    if( !notBegin )
                    {
                        notBegin = true;
                    }
                }
                achievementCount++;
            }
        }

        SetAchievementTip( count );
    }

    #region tutorial related check

    /// <summary>
    /// Returns true only while the tutorial's target step is the one this window handles; the
    /// TaskType setter then refuses any tab change.
    /// </summary>
    bool TaskType_CheckTutorial()
    {
        var tutorialOp = TutorialManager.Instance.GetTargetOp();
        if ( tutorialOp == ETutorialOp.CivilHero_NotRecruited_CanNotBeRecruited )
        {
            return true;
        }
        return false;
    }

    void SetPrimaryTask_CheckTutorial()
    {
        var tutorialOp = TutorialManager.Instance.GetTargetOp();
        if ( tutorialOp == ETutorialOp.CivilHero_NotRecruited_CanNotBeRecruited )
        {
            var targetTransform = GetTargetTransform();
            if ( targetTransform != null )
            {
                // The flag is set only after OnBtnPrimaryTaskClick, so that click's
                // ForceRelatedTutorialFinished still sees false and does not end the tutorial step
                // that is being pointed at here.
                type = ETaskType.ETTPrimary;
                OnBtnPrimaryTaskClick();
                TutorialManager.Instance.UpdateTutorialTarget( targetTransform );
                targetTransformIsSet = true;
            }
        }
    }

    /// <summary>
    /// Finds the first primary row whose bound task has subtype 1, after checking its index against
    /// the database bounds. Returns that row's reward button transform, or null if the button or
    /// the row is missing.
    /// </summary>
    Transform GetTargetTransform()
    {
        for ( int i = 0; primaryTaskItemList != null && i < primaryTaskItemList.Count; i++ )
        {
            TaskItem item = primaryTaskItemList[i];
            if ( item != null && item.TaskIndex >= 0 && item.TaskIndex < LogicalData.TaskDatabase.Count )
            {
                LogicalTaskData task = LogicalData.TaskDatabase[item.TaskIndex];
                if ( task != null && task.taskType == ETaskType.ETTPrimary && task.taskSubType == 1 )
                {
                    return item.getRewardBtn != null ? item.getRewardBtn.transform : null;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Completes the tutorial branch only if this window set the target; tab clicks, the reward
    /// click and window close all route through here.
    /// </summary>
    void ForceRelatedTutorialFinished()
    {
        var tutorialOp = TutorialManager.Instance.GetTargetOp();
        if ( tutorialOp == ETutorialOp.CivilHero_NotRecruited_CanNotBeRecruited
            && targetTransformIsSet )
        {
            TutorialManager.Instance.ForceBranchTutorialAccomplished( ETutorialOp.CivilHero_NotRecruited_CanNotBeRecruited );
        }
    }

    void OnWindowClosed_CheckTutorial( EWindowCloseType closeType )
    {
        ForceRelatedTutorialFinished();
        // Cleared after the check so that the next opening starts with no tutorial target.
        targetTransformIsSet = false;
    }

    void OnBtnDailyTaskClick_CheckTutorial()
    {
        ForceRelatedTutorialFinished();
    }

    void OnBtnPrimaryTaskClick_CheckTutorial()
    {
        ForceRelatedTutorialFinished();
    }

    void OnBtnAchievementClick_CheckTutorial()
    {
        ForceRelatedTutorialFinished();
    }

    void NotifyBtnGetRewardClick_CheckTutorial()
    {
        ForceRelatedTutorialFinished();
    }


    #endregion
}
