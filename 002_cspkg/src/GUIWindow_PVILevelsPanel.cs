/*
 * Shows the PVI play modes in a one-page scroll view whose single LevelsPanelContent is refilled
 * for the mode chosen by a row of sub buttons. SUBBUTTONS_TYPES and PVI_MODES are parallel arrays:
 * currentIndex picks both the highlighted button and the mode, and a None entry only shows a
 * coming-soon message. Awake builds the sub buttons and the NPC occupied timer. Show rebuilds the
 * content and selects the button for currentIndex, which callers may set first through SetPVIMode.
 * World map data updates refresh the content, the tip counters and the timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindow_PVILevelsPanel : GUIWindow, IUIPageScrollViewAdapter
{
	private const int SUBBUTTONS_DEPTH_BASE = 120;
	private static ENavButtonType[] SUBBUTTONS_TYPES = new ENavButtonType[] { ENavButtonType.PVISubOccupied, ENavButtonType.PVISubInfinite, ENavButtonType.PVISubTraining, ENavButtonType.PVISubExpedition, ENavButtonType.PVISubHuperzia };
	/// <summary>
	/// Index i matches SUBBUTTONS_TYPES[i]. Only the first two entries name a playable mode.
	/// </summary>
	private static WorldMapObject.WorldTypePVIMode[] PVI_MODES = new WorldMapObject.WorldTypePVIMode[] { WorldMapObject.WorldTypePVIMode.NpcOccupied, WorldMapObject.WorldTypePVIMode.Endless, WorldMapObject.WorldTypePVIMode.None, WorldMapObject.WorldTypePVIMode.None, WorldMapObject.WorldTypePVIMode.None };
	
	public UIWidget Widget;
	public UIPageScrollView ContentPageScrollView;
	public GameObject LevelsPanelContentPrefab;
	public UIGrid SubButtonsGrid;
	public Transform RefreshCountDown;
	public Transform SubViewsNPC;
	public Transform SubViewsEndless;
	
	protected LevelsPanelContent levelsPanelContent;
	/// <summary>
	/// This indexes both arrays and starts at 0, the first button.
	/// </summary>
	protected int currentIndex;
	public int contentPanelWidth;
	public int contentPanelHeight;
	
	public UIButton NPCPlayIntroductionButton;
	public UIButton EndlessPlayIntroductionButton;
	
	protected NavButton[] SubButtons;
	protected WorldMapOccupidStatus npcOccupiedStatus;

	#region Tutorial
	/// <summary>
	/// This is the map ID that the PVI unlock tutorial points at.
	/// </summary>
	private int targetPVIIslandID = 1001;
	
	#endregion
	
	protected override void Awake()
	{
		base.Awake();
		
		ContentPageScrollView.contentPanelWidth = contentPanelWidth;
		ContentPageScrollView.contentPanelHeight = contentPanelHeight;
		CreateSubButtons();
		CreateNPCViews();
	}

	private void CreateNPCViews()
	{
		if (RefreshCountDown != null && GUIManager.Instance.GUIFactory != null)
		{
			// The countdown widget is attached under RefreshCountDown, shifted 20 units left,
			// raised by SUBBUTTONS_DEPTH_BASE in depth, and set to the NPC timer type.
			npcOccupiedStatus = GUIManager.Instance.GUIFactory.AttachAsset<WorldMapOccupidStatus>(
				EAssetTypeID.UICtlWorldOccupidStatus, RefreshCountDown.gameObject, new Vector3(-20, 0f), false);
			NGUITools.AdjustDepth(npcOccupiedStatus.gameObject, SUBBUTTONS_DEPTH_BASE);
			npcOccupiedStatus.OccupiedType = WorldOccupiedTimerType.NPC;
		}
	}
	
	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();
		LogicalWorld.Instance.TheWorldMap.EventWorldMapDataReady += EventWorldMapDataReady;
		if (NPCPlayIntroductionButton != null)
			EventDelegate.Add(NPCPlayIntroductionButton.onClick, OnNPCPlayIntroductionButtonClick);
		if (EndlessPlayIntroductionButton != null)
			EventDelegate.Add(EndlessPlayIntroductionButton.onClick, OnEndlessPlayIntroductionButtonClick);
	}
	
	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();
		LogicalWorld.Instance.TheWorldMap.EventWorldMapDataReady -= EventWorldMapDataReady;
		if (NPCPlayIntroductionButton != null)
			EventDelegate.Remove(NPCPlayIntroductionButton.onClick, OnNPCPlayIntroductionButtonClick);
		if (EndlessPlayIntroductionButton != null)
			EventDelegate.Remove(EndlessPlayIntroductionButton.onClick, OnEndlessPlayIntroductionButtonClick);
	}
	
	public override void Show( GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive )
	{
		base.Show(target, priority, mode);
		
		ReloadContents();
		RefreshSubButtonTips();
		// The selection applies currentIndex, which comes from SetPVIMode or is 0 by default.
		SelectSubButton(SUBBUTTONS_TYPES[currentIndex]);
		Show_CheckTutorial();
	}
	
	public void SetPVIMode(WorldMapObject.WorldTypePVIMode mode)
	{
		if (mode == WorldMapObject.WorldTypePVIMode.None)
			return;
		// The last matching index wins. None, or a mode not in the array, leaves currentIndex
		// unchanged.
		for (int i = 0; i < PVI_MODES.Length; i++)
		{
			if (PVI_MODES[i] == mode)
				currentIndex = i;
		}
	}
	
	protected void EventWorldMapDataReady( bool isCachedData )
	{
		if ( !isCachedData )
		{
			ContentPageScrollView.NotifyDataChanged();
			RefreshSubButtonTips();
		}
		
		// The timer refreshes for both cached and fresh data.
		if (npcOccupiedStatus != null)
			npcOccupiedStatus.RefreshData();
	}
	
	protected void RefreshSubButtonTips()
	{
		for(int i = 0, cnt = SubButtons.Length; i < cnt; i++)
		{
			NavButton button = SubButtons[i];
			if(button != null)
			{
				ENavButtonType type = button.ButtonType;
				// Only the occupied and infinite buttons have counters, and every other button
				// shows 0.
				int tipsNumber = 0;
				switch(type)
				{
				case ENavButtonType.PVISubOccupied:
					tipsNumber = StatusHistoryLogUtil.GetStatusValuePVI();
					break;
				case ENavButtonType.PVISubInfinite:
					tipsNumber = StatusHistoryLogUtil.GetStatusValuePVC();
					break;
				}
				button.SetTipsNumber(tipsNumber);
			}
		}
	}
	
	protected void RefreshViewsVisible()
	{
		// The NPC panel is shown only for NpcOccupied and the endless panel only for Endless, so
		// both are hidden for any other mode. SetActive runs only when visibility actually
		// changes.
		var mode = PVI_MODES[currentIndex];
		var panels = new List<Transform>(); panels.Add(SubViewsNPC); panels.Add(SubViewsEndless);
		var viz = new List<Transform>();
		switch (mode)
		{
			case WorldMapObject.WorldTypePVIMode.NpcOccupied: viz.Add(SubViewsNPC); break;
			case WorldMapObject.WorldTypePVIMode.Endless: viz.Add(SubViewsEndless); break;
		}
		for (int i = 0; i < panels.Count; i++)
		{
			var panel = panels[i];
			if (panel == null)
				continue;
			bool visible = viz.Contains(panel);
			if (panel.gameObject.activeSelf != visible)
				panel.gameObject.SetActive(visible);
		}
	}

	protected void ReloadContents()
	{
		if(ContentPageScrollView == null)
			return;
		
		ContentPageScrollView.Alignment = UIPageScrollView.PageScrollAlignment.Left;
		ContentPageScrollView.SetAdapter(this);
		ContentPageScrollView.NotifyDataChanged();
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
	}
	
	public void OnLevelsPanelBuildingClicked(int mapId, Vector3 screenPosition)
	{
		if(currentIndex >= 0 && levelsPanelContent != null)
		{
			levelsPanelContent.OnLevelsPanelBuildingClicked(mapId, screenPosition);
		}
		OnLevelsPanelBuildingClicked_CheckTutorial(mapId);
	}
	
	public override void CloseWindow( EWindowCloseType closeType = EWindowCloseType.Close )
	{
		// The introduction window opened by the intro buttons is closed together with this one.
		if (GUIManager.Instance.GUIModulesController != null)
			GUIManager.Instance.GUIModulesController.ClosePlayIntroductionWindow();
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
		base.CloseWindow(closeType);
		CloseWindow_CheckTutorial();
	}

	protected void CreateSubButtons()
	{
		if(SubButtonsGrid == null)
			return;
		// One button is created for each entry of SUBBUTTONS_TYPES, in array order, so button i
		// lines up with PVI_MODES[i].
		int subButtonsCount = SUBBUTTONS_TYPES.Length;
		GameObject subButtonPrefab = AssetStoreUtil.FindAsset(EAssetTypeID.UIBtnNavButtonRoundSmall);
		if(subButtonPrefab == null)
			return;
		
		SubButtons = new NavButton[subButtonsCount];
		for(int i = 0; i < subButtonsCount; i++)
		{
			GameObject child = NGUITools.AddChild(SubButtonsGrid.gameObject, subButtonPrefab);
			NGUITools.AdjustDepth(child, SUBBUTTONS_DEPTH_BASE);
			NavButton navButton = child.GetComponent< NavButton >();
			navButton.SetButtonType(SUBBUTTONS_TYPES[i]);
			navButton.OnClickCallback = OnSubButtonClicked;
			SubButtons[i] = navButton;
		}
		
		// Reposition lays out the grid once all the buttons exist.
		SubButtonsGrid.Reposition();
	}
	
	private void OnSubButtonClicked(NavButton button)
	{
		ENavButtonType type = button.ButtonType;

		SelectSubButton(type);
	}
	
	private void SelectSubButton(ENavButtonType type)
	{
		if(SubButtons == null)
		{
			return;
		}
		
		NavButton select = null;
		int index = -1;
		// If several buttons match, the last one is kept.
		for(int i = 0; i < SubButtons.Length; i++)
		{
			if(SubButtons[i].ButtonType == type)
			{
				select = SubButtons[i];
				index = i;
			}
		}
		
		WorldMapObject.WorldTypePVIMode mode = WorldMapObject.WorldTypePVIMode.None;
		if(index >= 0 && index < PVI_MODES.Length)
		{
			mode = PVI_MODES[index];
		}
		if(mode != WorldMapObject.WorldTypePVIMode.None)
		{
			// currentIndex and the content change only once the content page exists, while the
			// highlight and the counters update either way.
			if(levelsPanelContent != null)
			{
				currentIndex = index;
				ContentPageScrollView.NotifyDataChanged();
				RefreshViewsVisible();
			}
			
			for(int i = 0; i < SubButtons.Length; i++)
			{
				SubButtons[i].SetSelected(SubButtons[i] == select);
			}

			// Choosing a mode resets its status counter, so RefreshSubButtonTips then shows 0 on
			// that button.
			switch(mode)
			{
			case WorldMapObject.WorldTypePVIMode.NpcOccupied:
				StatusHistoryLogUtil.ResetStatusValuePVI();
				break;
			case WorldMapObject.WorldTypePVIMode.Endless:
				StatusHistoryLogUtil.ResetStatusValuePVC();
				break;
			}

			RefreshSubButtonTips();
		}
		else
		{
			// Buttons whose mode is None show this short message and change nothing else.
			GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_COMING_SOON"), false, 1f);
		}
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
	}
	
	public IWorldMapBuildingButton GetWorldMapBuildingButton(int mapID)
	{
		IWorldMapBuildingButton ret = null;
		WorldMapObject mapObj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(mapID);
		// Only PVI objects are looked up, and always on the single content page.
		if (mapObj != null && mapObj.IsWorldTypePVI())
		{
			if (levelsPanelContent != null)
			{
				ret = levelsPanelContent.GetWorldMapBuildingButton(mapID);
			}
		}
		return ret;
	}
	
	#region UIPageScrollView Data Adapter

	public int GetUIPageScrollViewCount( IUIPageScrollView pageScrollView )
	{
		// There is always exactly one page, and switching modes refills it.
		return 1;
	}

	public IUIPageScrollViewItemView GetUIPageScrollViewItemView( IUIPageScrollView pageScrollView, IUIPageScrollViewItemView oldView, int index )
	{
		LevelsPanelContent levelsPanelContent = (LevelsPanelContent)oldView;
		
		if(levelsPanelContent == null)
		{
			GameObject child = NGUITools.AddChild(gameObject, LevelsPanelContentPrefab);
			levelsPanelContent = child.GetComponent< LevelsPanelContent >();
			levelsPanelContent.ContentWidth = contentPanelWidth;
			levelsPanelContent.ContentHeight = contentPanelHeight;
		}
		
		// The page shows whatever mode currentIndex selects, so NotifyDataChanged after changing
		// currentIndex is what switches modes.
		levelsPanelContent.SetPVILevelContent(PVI_MODES[currentIndex]);
		levelsPanelContent.EnableDrag(ContentPageScrollView.IsDragAble);
		this.levelsPanelContent = levelsPanelContent;
		
		return levelsPanelContent;
	}

	public bool OnUIPageScrollViewItemClick( IUIPageScrollView pageScrollView, IUIPageScrollViewItemView view, int index )
	{
		return true;
	}
	
	public void OnUIPageScrollViewPageChanged( IUIPageScrollView pageScrollView, int fromPageIndex, int toPageIndex )
	{
	}

	#region PlayIntroduction
	private void OnNPCPlayIntroductionButtonClick()
	{
		// Open tooltips are hidden first, and the window opens only if the modules controller
		// exists.
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
		string content = L10NUtil.GetText("TID_NPC_PLAY_INTRODUCTION_INFO");
		if (GUIManager.Instance.GUIModulesController != null)
			GUIManager.Instance.GUIModulesController.OpenPlayIntroductionWindow(content);
	}
	
	private void OnEndlessPlayIntroductionButtonClick()
	{
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
		string content = L10NUtil.GetText("TID_ENDLESS_PLAY_INTRODUCTION_INFO");
		if (GUIManager.Instance.GUIModulesController != null)
			GUIManager.Instance.GUIModulesController.OpenPlayIntroductionWindow(content);
	}
	#endregion

	#region Tutorial

	private void Show_CheckTutorial()
	{
		ETutorialOp op = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
		if (op == ETutorialOp.UnlockPVI)
		{
			// For UnlockPVI, the forced indicator is ended and the tutorial is retargeted at the
			// target island's button if it has been built.
			MonoBehaviourSingleton<TutorialManager>.Instance.EventForceIndicatorFinish();
			IWorldMapBuildingButton mapButton = GetWorldMapBuildingButton(targetPVIIslandID);
			if (mapButton != null)
			{
				MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget((mapButton as MonoBehaviour).transform);
			}
		}
	}

	private void OnLevelsPanelBuildingClicked_CheckTutorial(int mapId)
	{
		ETutorialOp op = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
		if (op == ETutorialOp.UnlockPVI)
		{
			// Clicking the target island while UnlockPVI is active ends the forced indicator.
			if (mapId == targetPVIIslandID)
			{
				MonoBehaviourSingleton<TutorialManager>.Instance.EventForceIndicatorFinish();
			}
		}
	}
	
	private void CloseWindow_CheckTutorial()
	{
		// The tutorial manager is told about the close whatever tutorial op is current.
		MonoBehaviourSingleton<TutorialManager>.Instance.EventPVIWindowClosed();
	}
	
	#endregion
	#endregion
}
