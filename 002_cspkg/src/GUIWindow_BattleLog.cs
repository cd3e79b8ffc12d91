/*
 * Shows the battle log as a window that slides in and out, backed by a recycled list that uses
 * this class as its adapter, and pops up a tooltip for a chosen entry. DisplayBattleLog toggles
 * visibility. Showing calls Show, which loads BattleLog.logList into the grid and plays the tween
 * forward. Hiding plays the tween back, and OnFlyInFinish then clears the newLog flags, empties
 * the list and hides the window. Clicking an entry moves the camera so the entry's island sits at
 * a fixed screen point, and the camera's arrival callback builds either a village tip or a player
 * tip inside a shared PopupTooltip.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindow_BattleLog : GUIWindow, IUIListBetterAdapter
{
	public UIScrollView logScrollView;
    public UIGrid logGrid;
	public UIGridBetter logGridBetter;
	public UIPlayTween flyInOut;

    public GameObject battleLogItemPrefab;
    public GameObject battleLogTipPrefab;
    public GameObject battleLogTipPlayerPrefab;

    public GameObject popupTooltipPrefab;
    public PopupTooltip popTooltip;

    /// <summary>
    /// Screen points the camera moves an island to before a tip opens. Base and endless-level
    /// entries use the point at 40% of the screen height, and other entries the one at 15%. Both
    /// sit at 62.5% of the width and are computed once in Awake from the screen size at that
    /// moment.
    /// </summary>
    private Vector3 villageTipScreenPos;
    private Vector3 tipScreenPos;

	/// <summary>
	/// Holds the same list object as BattleLog.logList, so the newLog changes made on close apply
	/// to the shared entries. It is null while the window is cleared.
	/// </summary>
	private List<BattleLogData> battleLogList;
	private bool isShow = false;
	/// <summary>
	/// Entry waiting for its tip while the camera moves. HideBattleTip clears it, so a later
	/// arrival callback shows nothing.
	/// </summary>
	private BattleLogData showTipBattleLogData = null;
	/// <summary>
	/// Stays -1 until the first item click.
	/// </summary>
	private int currentClickedItemIndex = -1;

	/// <summary>
	/// Stretches the tween's collider height and the list background to the panel height, with the
	/// background 40 units taller.
	/// </summary>
	protected override void Awake()
	{
		logGridBetter = logGrid.GetComponent<UIGridBetter>();

        villageTipScreenPos = new Vector3(Screen.width * 0.625f, Screen.height * 0.4f);
        tipScreenPos = new Vector3(Screen.width * 0.625f, Screen.height * 0.15f);

		BoxCollider box = flyInOut.gameObject.GetComponent<BoxCollider>();
		Vector3 size = box.size;
		size.y = GUIFactory.GetPanelHeight();
		box.size = size;

		UISprite bg = logScrollView.transform.parent.GetComponent<UISprite>();
		bg.height = GUIFactory.GetPanelHeight() + 40;
	}

	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();

		EventDelegate.Add(flyInOut.onFinished, OnFlyInFinish, false);
	}

	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();

		EventDelegate.Remove(flyInOut.onFinished, OnFlyInFinish);
	}

	/// <summary>
	/// Reloads the list on every show, then plays the tween in the direction of isShow, which is
	/// forward when opening.
	/// </summary>
	public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Float)
	{
		base.Show(target, priority, mode);

		DisplayLogList();

		if(flyInOut != null)
		{
			flyInOut.Play(isShow);
		}
	}

	/// <summary>
	/// Tooltips are hidden and item highlights are reset even when the state does not change; the
	/// early return only skips showing or hiding again. Without a tween, the window hides at once
	/// instead of waiting for OnFlyInFinish.
	/// </summary>
	public void DisplayBattleLog(bool show)
	{
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips(null, false, true);
		ResetBattleLogItemSelectedState();

		if(isShow == show)
			return;

		isShow = show;

		if(labelTitle != null)
		{
			labelTitle.text = L10NUtil.BattleLog;
		}

		if(isShow)
		{
			Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
		}
		else
		{
			if(flyInOut != null)
			{
				flyInOut.Play(isShow);
			}
			else
			{
				Hide(EWindowCloseType.Close);
			}
		}
        Show_CheckTutorial(isShow);
	}

	protected override void OnCloseButtonClick()
	{
		DisplayBattleLog(false);
	}

	protected override void OnBtnMaskClick()
	{
		DisplayBattleLog(false);
	}

	/// <summary>
	/// Runs when the tween finishes in either direction, but acts only after a close, marking every
	/// entry as read before the list is dropped.
	/// </summary>
	void OnFlyInFinish()
	{
		if(!isShow && !isShow)
		{
			if(battleLogList != null)
			{
				for(int i = 0; i < battleLogList.Count; ++i)
				{
					BattleLogData bld = battleLogList[i];
					if(bld.newLog == true)
						bld.newLog = false;
				}
			}
			Clear();
			Hide(EWindowCloseType.Close);
		}
	}

	private void Clear()
	{
		HideBattleTip();
		ClearLogItems();
	}

	/// <summary>
	/// With the list set to null, GetCount reports 0, so the grid empties on NotifyDataChanged.
	/// </summary>
	private void ClearLogItems()
	{
		battleLogList = null;
		logGridBetter.NotifyDataChanged();
	}

    /// <summary>
    /// A missing log becomes an empty list, so the adapter methods have a list to read while the
    /// window is shown.
    /// </summary>
    private void DisplayLogList()
    {
		battleLogList = BattleLog.logList;
		if(battleLogList == null)
		{
			battleLogList = new List<BattleLogData>();
		}
		logGridBetter.SetAdapter(this);
		logGridBetter.NotifyDataChanged();
    }

    /// <summary>
    /// Does nothing while the window is hidden; the next Show reloads the log anyway.
    /// </summary>
    public void Refresh()
    {
        if (isShow)
        {
			DisplayLogList();
		}
    }

	#region IUIListBetterAdapter
	public int GetCount(IUIListBetter listBetter)
	{
		return battleLogList == null ? 0 : battleLogList.Count;
	}
	
	/// <summary>
	/// Returns null past the end of the list or while the list is cleared.
	/// </summary>
	public IListBetterData GetItemData(IUIListBetter listBetter, int index)
	{
		if(battleLogList != null && battleLogList.Count > index)
		{
			return battleLogList[index];
		}
		
		return null;
	}
	
	/// <summary>
	/// Reuses oldView when the grid supplies one. Otherwise it instantiates the item prefab under
	/// this window and returns the first component that implements IListBetterView. Without a
	/// prefab it returns null.
	/// </summary>
	public IListBetterView GetItemView(IUIListBetter listBetter, IListBetterView oldView, IListBetterData data, int index)
	{
		if(oldView == null && battleLogItemPrefab != null)
		{
			GameObject obj = NGUITools.AddChild(gameObject, battleLogItemPrefab);
			MonoBehaviour[] scripts = obj.GetComponents<MonoBehaviour>();
			foreach(MonoBehaviour script in scripts)
			{
				if(script is IListBetterView)
				{
					oldView = script as IListBetterView;
					break;
				}
			}
		}

		return oldView;
	}

	/// <summary>
	/// Gives every found item its unselected look: bgLight is off at even positions and on at odd
	/// ones, and bgDark is off on all of them.
	/// </summary>
	private void ResetBattleLogItemSelectedState()
	{
		BattleLogItem[] items = logGrid.transform.GetComponentsInChildren<BattleLogItem>();
		for(int i = 0, cnt = items.Length; i < cnt; ++i)
		{
			if(i%2 == 0)
			{
				items[i].bgLight.gameObject.SetActive(false);
			}
			else
			{
				items[i].bgLight.gameObject.SetActive(true);
			}
			items[i].bgDark.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Refreshes the view after the click handler and records the index that
	/// GetCurrentClickedItemIndex returns.
	/// </summary>
	public bool OnUIListBetterItemClick(IUIListBetter listBetter, IListBetterView view, int index)
	{
		IListBetterData data = GetItemData(listBetter, index);
		if(data == null)			
		{
			return false;
		}

		OnButtonClick((BattleLogData)data, (view as BattleLogItem));
		
		logGridBetter.RefreshView();
		currentClickedItemIndex = index;
		return true;
	}

	public int GetCurrentClickedItemIndex()
	{
		return currentClickedItemIndex;
	}
	
	/// <summary>
	/// After each data change the scroll position resets, and the tutorial target is looked up
	/// again among the rebuilt items.
	/// </summary>
	public void OnUIListBetterDataChanged(IUIListBetter listBetter)
	{
		logScrollView.ResetPosition();
        Show_CheckTutorial(isShow);
	}
	#endregion

	/// <summary>
	/// Islands that are missing, or hidden while free, get no tip and also skip the tutorial step.
	/// Otherwise the entry is stored in showTipBattleLogData, and the camera is asked, with 0.2
	/// passed, to bring the island to the chosen screen point and then call ShowBattleTip.
	/// </summary>
	private void OnButtonClick(BattleLogData data, BattleLogItem logItem)
	{
        HideBattleTip();
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips(popTooltip, false, true);
        WorldMapObject obj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(data.islandID);
        if (obj == null || (obj.IsHideWhenFree() && obj.IsIslandFree()))
        {
            return;
        }

            CameraController ccontroller = GUIManager.Instance.GetCurrentCameraController();
        if (ccontroller != null)
        {
            Vector3 tip = data.logType == EBattleLogType.BattleLog_NPCBase || data.logType == EBattleLogType.BattleLog_PlayerBase || data.logType == EBattleLogType.BattleLog_EndlessLevel ?
                                        villageTipScreenPos : tipScreenPos;
            Vector3 isLandPos = GetIsLandScreenPosition(data);
            showTipBattleLogData = data;
            ccontroller.FocusOnScreenPosition(tip, isLandPos, 0.2f, new CameraController.TargetReachedHandler(ShowBattleTip));
        }

        // tutorial
        OnButtonClick_CheckTutorial(logItem.spriteArrow.transform);
	}
	
	/// <summary>
	/// Clearing the pending entry first stops a camera arrival that is still under way from opening
	/// a tip.
	/// </summary>
	public void HideBattleTip()
	{
        showTipBattleLogData = null;
		if(popTooltip != null)
		{
			popTooltip.RemoveItems();
			popTooltip.Hide(true);
		}
	}
	
	/// <summary>
	/// Camera arrival callback. Base and endless-level entries get the village tip, and all other
	/// entries get the player tip.
	/// </summary>
	public void ShowBattleTip()
	{
        if (showTipBattleLogData == null) return;
        BattleLogData data = showTipBattleLogData;

        if(data.logType == EBattleLogType.BattleLog_NPCBase || data.logType == EBattleLogType.BattleLog_PlayerBase || data.logType == EBattleLogType.BattleLog_EndlessLevel)
        {
            ShowVillageBattleTip(data);
        }
        else
        {
            ShowPlayerBattleTip(data);
        }
	}

    /// <summary>
    /// Creates the shared PopupTooltip under the UI root on first use, empties it if it is already
    /// active, then adds a new BattleLogTip instance placed at the island's screen position.
    /// Endless-level entries use their own text ids. Other entries choose their text by whether
    /// AttackerOpenId decodes to a non-empty string.
    /// </summary>
    private void ShowVillageBattleTip(BattleLogData data)
    {
        if (popTooltip == null && popupTooltipPrefab != null)
        {
            GameObject go = NGUITools.AddChild(NGUITools.GetRoot(UICamera.mainCamera.gameObject), popupTooltipPrefab);
            popTooltip = go.GetComponent<PopupTooltip>();
            popTooltip.SetChildsActive(false);
        }
        
        if (popTooltip.gameObject.activeInHierarchy)
            popTooltip.RemoveItems();
        
        BattleLogTip battleLogTip = null;
        if (battleLogTipPrefab != null)
        {
            GameObject go = Instantiate(battleLogTipPrefab) as GameObject;
            battleLogTip = go.GetComponent<BattleLogTip>();
        }
        
        if (popTooltip != null && battleLogTip != null)
        {
            popTooltip.AddItem(battleLogTip.gameObject, battleLogTip.container.width, battleLogTip.container.height, true);
            popTooltip.Reposition();
        }

        if (battleLogTip != null)
        {
            popTooltip.Location = GetIsLandScreenPosition(data);
            popTooltip.NeedReposition = true;
            string tipString = null;
            string tipString2 = null;
            bool isPlayer = !string.IsNullOrEmpty(WIStringUtility.Utf8BytesToString(ref data.AttackerOpenId));
            if (data.logType == EBattleLogType.BattleLog_EndlessLevel)
            {
                tipString = L10NUtil.GetText("TID_ENDLESSLEVEL_BATTLE_LOG");
                tipString2 = L10NUtil.GetText("TID_ENDLESSLEVEL_BATTLE_LOG_TIPS");
            }
            else
            {
                tipString = isPlayer ? L10NUtil.VillageLostPlayer : L10NUtil.VillageLost;
                tipString2 = isPlayer ? L10NUtil.VillageLostHintPlayer : L10NUtil.VillageLostHint;
            }
            
            battleLogTip.Show(tipString, tipString2, data.victoryPointsLost);
            popTooltip.Display(popTooltip.Location);
        }
        
        CheckToolTipParent();
    }

    /// <summary>
    /// Whenever the tooltip's parent differs from the UI camera's parent, it is moved back there
    /// and its scale is reset to one.
    /// </summary>
    private void CheckToolTipParent()
    {
        // sometimes, this object will lost it's parent
        if (popTooltip != null && popTooltip.transform.parent != UICamera.mainCamera.transform.parent)
        {
            popTooltip.transform.parent = UICamera.mainCamera.transform.parent;
            popTooltip.transform.localScale = Vector3.one;
        }
    }

	/// <summary>
	/// Unlike the village tip, the content is filled before it is added to the tooltip. The map id
	/// falls back to WorldMapStore.MAPID_HOME when the island is not found. Home and outpost
	/// entries choose a title by whether the battle was lost and leave the second line empty, while
	/// other types use the village texts.
	/// </summary>
	private void ShowPlayerBattleTip(BattleLogData data)
	{
		WorldMapGUIUtil.PlayCommonButtonClickedSound();
		
		if(popTooltip == null && popupTooltipPrefab != null)
		{
			GameObject go = NGUITools.AddChild(NGUITools.GetRoot(UICamera.mainCamera.gameObject), popupTooltipPrefab);
			popTooltip = go.GetComponent<PopupTooltip>();
			popTooltip.SetChildsActive(false);
		}
		
		if(popTooltip.gameObject.activeInHierarchy)
			popTooltip.RemoveItems();
		
		BattleLogTip_Player battleLogTip_Player = null;
		if(battleLogTipPlayerPrefab != null)
		{
			GameObject go = Instantiate(battleLogTipPlayerPrefab) as GameObject;
			battleLogTip_Player = go.GetComponent<BattleLogTip_Player>();
		}
		
		if(popTooltip != null)
		{
			popTooltip.Location = GetIsLandScreenPosition(data);
			popTooltip.NeedReposition = true;
			bool lost = data.battleResult == EBattleResult.BattleResult_Lost;
			string tipString = string.Empty;
			string tipString2 = string.Empty;
			bool isPlayer = !string.IsNullOrEmpty(WIStringUtility.Utf8BytesToString(ref data.AttackerOpenId));
			if(data.logType == EBattleLogType.BattleLog_Home)
			{
				tipString = lost ? L10NUtil.YouLostBaseTitle : L10NUtil.BaseWasAttackedTitle;
			}
			else if(data.logType == EBattleLogType.BattleLog_Outpost)
			{
				tipString = lost ? L10NUtil.YouLostOutpostTitle : L10NUtil.OutpostWasAttackedTitle;
			}
			else
			{
				tipString = isPlayer ? L10NUtil.VillageLostPlayer : L10NUtil.VillageLost;
				tipString2 = isPlayer ? L10NUtil.VillageLostHintPlayer : L10NUtil.VillageLostHint;
			}
			
			WorldMapObject obj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(data.islandID);
			
			battleLogTip_Player.Show(lost, tipString, tipString2, data.attackerNickName, data.attackerLevel, data.attackerVictoryPoint, data.attackerPortaitUrl, data.victoryPointsLost, 
			                         data.resourceLost, data.troopsDeployed, data.troopsDestroyed, obj == null ? WorldMapStore.MAPID_HOME : obj.mapID, data.logType, 
			                         data.ReplayUrl, data.ReplayVer, data.LogIndex, data.AttackerOpenId, data.HasRevenged, data.hasGotRewards, data.rewardDiamondCount);
		}
		
		if(battleLogTip_Player != null)
		{
			popTooltip.AddItem(battleLogTip_Player.gameObject, battleLogTip_Player.GetWidth(), battleLogTip_Player.GetHeight(), true);
			popTooltip.Reposition();
			popTooltip.Display(popTooltip.Location);
		}
		
		CheckToolTipParent();
	}

	/// <summary>
	/// Converts the island's location to world space with WICore.HundredfoldIntCoordToUnityCoord
	/// and projects it through Camera.main. An unknown island gives the zero vector.
	/// </summary>
	private Vector3 GetIsLandScreenPosition(BattleLogData data)
	{
        WorldMapObject item = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(data.islandID);
        if (item != null)
        {
            Vector3 pisLand = WICore.HundredfoldIntCoordToUnityCoord(item.location);
            return Camera.main.WorldToScreenPoint(pisLand);
        }

        return Vector3.zero;
	}

    /// <summary>
    /// Acts only during the two battle-log tutorial steps. It scans visible items that have an
    /// arrow sprite and a new log for the first match: a home entry for the revenge step, or an NPC
    /// or player base entry for the NPC step. On show, that item's label becomes the tutorial
    /// target, which is null if nothing matched. On hide, the tutorial is told that the window
    /// closed.
    /// </summary>
    private void Show_CheckTutorial(bool show)
    {
        ETutorialOp top = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
		if(top == ETutorialOp.BattleLog_NPC || top == ETutorialOp.BattleLog_Revenge)
		{
			if(logGridBetter == null || logGridBetter.GetAdapter() == null)
			{
				return;
			}
			Transform t = null;
			IUIListBetterAdapter adapter = logGridBetter.GetAdapter();
			for(int i = 0, cnt = adapter.GetCount(logGridBetter); i < cnt; ++i)
			{
				ListBetterItem ins =  logGridBetter.GetItemView(i);
				if(!ins.IsVisible())
				{
					continue;
				}
				BattleLogItem bi =  (BattleLogItem)ins.viewContent;
				if(bi == null)
				{
					continue;
				}
				if(bi.spriteArrow == null || !bi.NewLog)
				{
					continue;
				}
				if(top == ETutorialOp.BattleLog_Revenge && bi.LogType == EBattleLogType.BattleLog_Home || 
				   top == ETutorialOp.BattleLog_NPC && (bi.LogType == EBattleLogType.BattleLog_NPCBase || bi.LogType == EBattleLogType.BattleLog_PlayerBase))
				{
					t = bi.lableName.transform;
					break;
				}
			}
			if(show)
            	MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(t);
			else
				MonoBehaviourSingleton<TutorialManager>.Instance.EventBattleLogWindowClosed();
		}
    }

    /// <summary>
    /// Passes the clicked item's arrow transform on only during the NPC step.
    /// </summary>
    private void OnButtonClick_CheckTutorial(Transform transform)
    {
        ETutorialOp top = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
        if (top == ETutorialOp.BattleLog_NPC && transform != null)
            MonoBehaviourSingleton<TutorialManager>.Instance.EventBattleLogItemClicked(transform);
    }
}
