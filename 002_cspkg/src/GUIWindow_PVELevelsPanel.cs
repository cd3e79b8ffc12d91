/*
 * Shows the PVE chapters as horizontal pages in a page scroll view, one page per entry of an int
 * array, with left and right buttons, a chapter name and an "n/total" pager, plus a stamina
 * counter and a buy button. Callers set the types through SetWorldMapObjectTypes, or the Show
 * overload taking a WorldMapObject, before the window appears. ReloadContents hands the window
 * itself to the scroll view as its adapter, and the scroll view builds LevelsPanelContent pages
 * that are stored by page index. The nav buttons, the scroll view callback and the tutorial checks
 * all share currentIndex, and UpdateNavViews follows each change to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindow_PVELevelsPanel : GUIWindow, IUIPageScrollViewAdapter
{
	private const string NAVBUTTON_BACKGROUND_NORMAL = "bg_a_background_200";
	private const string NAVBUTTON_BACKGROUND_DISABLE = "bg_a_background_201";
	private const int RADAR_LEVEL_MAX = 20;
	
	public UIWidget Widget;
	public UIPageScrollView ContentPageScrollView;
	public UIButton NavLeftButton;
	public UIButton NavRightButton;
	public GameObject LevelsPanelContentPrefab;
	public int contentPanelWidth;
	public int contentPanelHeight;
	public UILabel chapterNameLabel;
	public UILabel chapterPagerLabel;
	
	protected LinkedList< LevelsPanelContent > cacheLevelsPanelContents = new LinkedList< LevelsPanelContent >();
	/// <summary>
	/// Slot i holds the page built for index i and is filled lazily by GetUIPageScrollViewItemView,
	/// so a slot stays null until the scroll view asks for that page.
	/// </summary>
	protected LevelsPanelContent[] levelsPanelContents;
	/// <summary>
	/// -1 means no page has been chosen yet, so SetWorldMapObjectTypes falls back to the last page.
	/// </summary>
	protected int currentIndex = -1;
	protected int[] contentTypes;
	protected UISprite navLeftButtonBackground;
	protected UISprite navRightButtonBackground;
	/// <summary>
	/// This is read from UnitManager on each Show, and the right button is drawn disabled when
	/// currentIndex equals it.
	/// </summary>
	protected int radarLevel;

	public UIButton staminaBtn;
	public UILabel stamina_Label;
	public UIButton buyStaminaBtn;
	
	protected override void Awake()
	{
		base.Awake();
		
		// The sizes are copied before any page exists so that the scroll view lays pages out at
		// the size the adapter gives each LevelsPanelContent.
		ContentPageScrollView.contentPanelWidth = contentPanelWidth;
		ContentPageScrollView.contentPanelHeight = contentPanelHeight;

		ContentPageScrollView.EventUpdateCurrentIndexFromScrollView += EventUpdateCurrentIndexFromScrollView;
		
		navLeftButtonBackground = NavLeftButton.GetComponent< UISprite >();
		navRightButtonBackground = NavRightButton.GetComponent< UISprite >();
	}

	/// <summary>
	/// A pageIndex of -1 keeps the current page if it is still in range and otherwise picks the
	/// last one, so 4 types with currentIndex -1 give currentIndex 3. A non-negative pageIndex is
	/// used as given.
	/// </summary>
	public void SetWorldMapObjectTypes(int[] types, int pageIndex = -1)
	{
		contentTypes = types;
		
		if(pageIndex >= 0)
		{
			currentIndex = pageIndex;
		}
		else if(currentIndex < 0 || currentIndex >= contentTypes.Length)
		{
			currentIndex = contentTypes.Length - 1;
		}
		
		ReloadContents();
	}
	
	public void Show(int[] types, WorldMapObject worldMapObject, EGUIWindowPriority priority = EGUIWindowPriority.Normal)
	{
		// The object's radar level serves as the page index, and the contents are rebuilt before
		// the base Show runs.
		SetWorldMapObjectTypes(types, worldMapObject.radarLevel);
		Show(null, priority, EGUIWindowShowMode.Exclusive);
		
		// The button is found only if its page has already been built, and the cast yields null
		// when none is returned. The click is replayed only for an active building.
		IWorldMapBuildingButton buildingButton = GetWorldMapBuildingButton(worldMapObject.mapID);
		WorldMapBuilding building = (WorldMapBuilding)buildingButton;
		if (building != null && building.gameObject.activeInHierarchy)
		{
			buildingButton.ProcessClickEvent();
		}
	}
	
	public override void Show( GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive )
	{
		base.Show(target, priority, mode);

		// If the selected page is at or above the player's radar level, the last page is selected
		// instead and the contents are rebuilt.
		radarLevel = UnitManager.GetRadarLevel();
		if(currentIndex >= radarLevel)
		{
			currentIndex = contentTypes.Length - 1;
			ReloadContents();
		}
		
		UpdateNavViews();
		Show_CheckTutorial();
	}
	
	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();

		EventDelegate.Add(NavLeftButton.onClick, OnLeftButtonClick);
		EventDelegate.Add(NavRightButton.onClick, OnRightButtonClick);
		// The handler is removed again in UnRegisterDelegates, so the two methods must stay
		// symmetric or the world map keeps a stale subscription.
		LogicalWorld.Instance.TheWorldMap.EventWorldMapDataReady += EventWorldMapDataReady;

		if(staminaBtn != null)
		{
			EventDelegate.Add(staminaBtn.onClick, ShowStaminaPopupText, false);
		}

		if(buyStaminaBtn != null)
		{
			EventDelegate.Add(buyStaminaBtn.onClick, ShowBuyStaminaWindow, false);
		}
	}
	
	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();

		EventDelegate.Remove(NavLeftButton.onClick, OnLeftButtonClick);
		EventDelegate.Remove(NavRightButton.onClick, OnRightButtonClick);
		LogicalWorld.Instance.TheWorldMap.EventWorldMapDataReady -= EventWorldMapDataReady;

		if(staminaBtn != null)
		{
			EventDelegate.Remove(staminaBtn.onClick, ShowStaminaPopupText);
		}

		if(buyStaminaBtn != null)
		{
			EventDelegate.Remove(buyStaminaBtn.onClick, ShowBuyStaminaWindow);
		}

	}

	protected override void Start()
	{
		// Stamina is recomputed at once and then every 0.05 seconds, which keeps the label that
		// Update draws current.
		InvokeRepeating("CalculateStamina", 0f, 0.05f);
	}

	private void CalculateStamina()
	{
		DataManager.Instance.CalculateStamina();
	}

	private void ShowStaminaPopupText()
	{
		// A second click on the stamina button hides the countdown popup that the first click
		// opened.
		if(GUIManager.Instance.GUICommonController.IsUpdatePopupTextVisiable(staminaBtn.gameObject))
		{
			GUIManager.Instance.GUICommonController.HideUpdatePopupText(true);
		}
		else
		{
			Vector3 targetPos = UICamera.mainCamera.WorldToScreenPoint(staminaBtn.transform.position);
			string timeStr = DataManager.Instance.GetCountDownTimeString();
			GUIManager.Instance.GUICommonController.ShowUpdatePopupText(timeStr, targetPos, UIWidget.Pivot.Center, 200, staminaBtn.gameObject);
		}
	}

	protected override void Update()
	{
		// The popup countdown text is refreshed every frame, and the label reads current/limit, so
		// 35 and 100 give "35/100".
		GUIManager.Instance.GUICommonController.SetUpdatePopupText(DataManager.Instance.GetCountDownTimeString()); 

		if(stamina_Label != null)
		{
			stamina_Label.text = DataManager.Instance.GetPlayerStamina().ToString() + "/" + MiniworldUtil.GetPlayerStaminaPointSuperiorLimit().ToString();
		}
	}

	protected void ShowBuyStaminaWindow()
	{
		// Buying is refused with a three-second message when stamina already exceeds the buyable
		// maximum.
		if(DataManager.Instance.GetPlayerStamina() > DataManager.Instance.GetStaminaCanBuyMaxValue())
		{
			string _message = L10NUtil.GetText("TID_STAMINA_CAN_NOT_BUY");
			GUIManager.Instance.GUICommonController.DisplayMessage(_message, true, 3f);
			return;
		}

		List<ShortageOfResource> shortages = new List<ShortageOfResource>();
		// The purchase is a fixed 120 stamina. The times line shows today's buy count plus one,
		// while the price is looked up with the count before this purchase: after 2 buys it reads
		// "3" and uses the price for 2.
		ShortageOfResource stamina = new ShortageOfResource(EResourceType.Stamina, 0, 120);
		shortages.Add(stamina);
		string _header = L10NUtil.BuyStaminaWithDiamondHeader;
		string _btimes = L10NUtil.GetText("TID_BUYSTAMINATIMES_CURDAY").Replace("<times>", (DataManager.Instance.GetStaminaBuyTimesCurDay() + 1).ToString());
		string _bbody = _btimes + "\n" + L10NUtil.GetText("TID_BUYSTAMINA_PRICE").Replace("<price>", DataManager.Instance.GetDiamondPriceByBuyStaminaTimes(DataManager.Instance.GetStaminaBuyTimesCurDay()).ToString());
		string _body = _bbody.Replace("<staminaNum>", 120.ToString());
		
		GUIManager.Instance.GUIPlayerBaseController.ShowDiamondConfirmPanel(_header, _body, new ConfirmPanel.ConfirmButtonClickHandler(this.OnConfirmDiamondForBuyStamina), shortages, 0, true, EGUIWindowShowMode.Float, false, false);
	}
	
	protected void OnConfirmDiamondForBuyStamina()
	{
		// The limit is checked again because stamina keeps being recalculated while the confirm
		// panel is open.
		if(DataManager.Instance.GetPlayerStamina() <= DataManager.Instance.GetStaminaCanBuyMaxValue())
		{
			OnlineClient.Instance.OnlineRequest_Home_BuyStamina();
		}
	}

	protected void EventWorldMapDataReady( bool isCachedData )
	{
		// Cached data is ignored, and only fresh data makes the scroll view query the adapter
		// again.
		if ( !isCachedData )
			ContentPageScrollView.NotifyDataChanged();
	}
	
	protected void ReloadContents()
	{
		if(ContentPageScrollView == null)
			return;
		
		// The array is sized before SetAdapter so that the adapter can store pages by index, and
		// references to pages built for the previous types are dropped.
		levelsPanelContents = new LevelsPanelContent[contentTypes.Length];
		
		ContentPageScrollView.SetAdapter(this);
		// The index is set before NotifyDataChanged so that the rebuilt view opens on the current
		// page.
		ContentPageScrollView.currentScrolledIndex = currentIndex;
		ContentPageScrollView.NotifyDataChanged();
		UpdateNavViews();
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
	}
	
	protected void OnLeftButtonClick()
	{
		if(currentIndex <= 0)
			return;
		
		currentIndex--;
		UpdateNavViews();
		ContentPageScrollView.PreviousPage();
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
	}
	
	protected void OnRightButtonClick()
	{
		// On the last page, the right button instead offers a radar upgrade, naming the level as
		// currentIndex + 1.
		if(currentIndex >= contentTypes.Length - 1)
		{
			string message = L10NUtil.GetText("TID_NGWORLDMAP_UPGRADERADARLEVEL").Replace("<level>", (currentIndex + 1).ToString());
			GUIManager.Instance.GUICommonController.ShowMessageBox(message, OnUpgradeRadarLevelClick,
	          L10NUtil.GetText("TID_NGWORLDMAP_RADARLEVELTOOLOW"), MessageBoxButtonsType.OKCancel);
			return;
		}
		
		// The index and labels are updated before the scroll view moves, and the scroll view's
		// index callback later reports the same value.
		currentIndex++;
		UpdateNavViews();
		ContentPageScrollView.NextPage();
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
	}

	private void OnUpgradeRadarLevelClick(MessageBoxResult res)
	{
		if(res == MessageBoxResult.OK)
		{
			// Pressing OK closes this window and goes to the map room if one exists, or to its
			// build screen if not.
			Hide(EWindowCloseType.Close);
			MapObjectData mapObjectData = PlayerBaseProxy.GetBuildingByTypeID((int)EUnitTypeID.MapRoom);
			if( mapObjectData != null )
				PlayerHelpUtils.GotoUnit(mapObjectData.build_index, true);
			else
				PlayerHelpUtils.GotoBuild(EUnitTypeID.MapRoom);
		}
	}
	
	protected void EventUpdateCurrentIndexFromScrollView(int index)
	{
		// The scroll view calls this when a swipe settles on a page, which keeps currentIndex in
		// step with dragging.
		currentIndex = index;
		UpdateNavViews();
	}
	
	protected void UpdateNavViews()
	{
		if(chapterNameLabel != null)
		{
			chapterNameLabel.text = L10NUtil.GetChapterNameByRadarLevel(currentIndex);
		}
		
		if(chapterPagerLabel != null)
		{
			// Page numbers are shown one-based, so index 2 of 5 types reads "3/5".
			chapterPagerLabel.text = string.Format("{0}/{1}", currentIndex + 1, contentTypes.Length);
		}
		
		if(navLeftButtonBackground != null)
		{
			// The buttons are reactivated here because Show_CheckTutorial can hide them.
			if(!navLeftButtonBackground.cachedGameObject.activeSelf)
			{
				navLeftButtonBackground.cachedGameObject.SetActive(true);
			}
			
			navLeftButtonBackground.spriteName = (currentIndex == 0)?NAVBUTTON_BACKGROUND_DISABLE:NAVBUTTON_BACKGROUND_NORMAL;
		}
		
		if(navRightButtonBackground != null)
		{
			if(!navRightButtonBackground.cachedGameObject.activeSelf)
			{
				navRightButtonBackground.cachedGameObject.SetActive(true);
			}
			
			navRightButtonBackground.spriteName = (currentIndex == radarLevel) ? NAVBUTTON_BACKGROUND_DISABLE : NAVBUTTON_BACKGROUND_NORMAL;
		}
	}
	
	public void OnLevelsPanelBuildingClicked(int mapId, Vector3 screenPosition)
	{
		if(currentIndex >= 0 && levelsPanelContents != null && levelsPanelContents.Length > currentIndex && levelsPanelContents[currentIndex] != null)
		{
			levelsPanelContents[currentIndex].OnLevelsPanelBuildingClicked(mapId, screenPosition);
		}
	}
	
	public override void CloseWindow( EWindowCloseType closeType = EWindowCloseType.Close )
	{
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips();
		base.CloseWindow(closeType);
		CloseWindow_CheckTutorial();
	}
	
	public IWorldMapBuildingButton GetWorldMapBuildingButton(int mapID)
	{
		IWorldMapBuildingButton ret = null;
		WorldMapObject mapObj = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(mapID);
		if (mapObj != null && mapObj.IsWorldTypePVE())
		{
			// The building's radar level selects its page. The result is null for non-PVE objects
			// and for pages not yet built.
			int radarLevel = mapObj.radarLevel;
			if (levelsPanelContents != null && levelsPanelContents.Length > radarLevel && levelsPanelContents[radarLevel] != null)
			{
				ret = levelsPanelContents[radarLevel].GetWorldMapBuildingButton(mapID);
			}
		}
		return ret;
	}
	
	#region UIPageScrollView Data Adapter
	
	public int GetUIPageScrollViewCount(IUIPageScrollView pageScrollView)
	{
		return contentTypes == null ? 0 : contentTypes.Length;
	}
	
	public IUIPageScrollViewItemView GetUIPageScrollViewItemView(IUIPageScrollView pageScrollView, IUIPageScrollViewItemView oldView, int index)
	{
		// The scroll view passes back an earlier view for reuse, and the prefab is instantiated
		// only when there is none.
		LevelsPanelContent levelsPanelContent = (LevelsPanelContent)oldView;
		
		if(levelsPanelContent == null)
		{
			GameObject child = NGUITools.AddChild(gameObject, LevelsPanelContentPrefab);
			child.transform.localPosition = Vector3.zero;
			
			levelsPanelContent = child.GetComponent< LevelsPanelContent >();
			levelsPanelContent.ContentWidth = contentPanelWidth;
			levelsPanelContent.ContentHeight = contentPanelHeight;
		}
		
		levelsPanelContent.SetPVELevelContent(index);
		levelsPanelContent.EnableDrag(ContentPageScrollView.IsDragAble);

		// The page is recorded for later lookups, so the index must lie within contentTypes.
		levelsPanelContents[index] = levelsPanelContent;
		
		return levelsPanelContent;
	}
	
	public bool OnUIPageScrollViewItemClick(IUIPageScrollView pageScrollView, IUIPageScrollViewItemView view, int index)
	{
		return true;
	}
	
	public void OnUIPageScrollViewPageChanged(IUIPageScrollView pageScrollView, int fromPageIndex, int toPageIndex)
	{
		OnUIPageScrollViewPageChanged_CheckTutorial();
	}
	
	#endregion

	#region Tutorial

	private void Show_CheckTutorial()
	{
		ETutorialOp op = ETutorialOp.None;
		// GetTargetValue also writes the tutorial op through the ref argument. For Attack_NPC, the
		// returned value is used as the target map ID.
		int val = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetValue(ref op);
		if (op == ETutorialOp.Attack_NPC)
		{
			// The NPC attack tutorial pins the window to the first page and hides both nav
			// buttons.
			if (currentIndex != 0)
			{
				currentIndex = 0;
				ReloadContents();
			}
			
			IWorldMapBuildingButton mapButton = GetWorldMapBuildingButton(val);
			if (mapButton != null)
			{
				MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo((mapButton as MonoBehaviour).transform, Vector3.zero);
			}

			if (NavLeftButton != null)
			{
				NavLeftButton.gameObject.SetActive(false);
			}
			
			if (NavRightButton != null)
			{
				NavRightButton.gameObject.SetActive(false);
			}
		}

		CheckSweepTutorial();
	}
	
	private void CloseWindow_CheckTutorial()
	{
		ETutorialOp op = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
		if (op == ETutorialOp.Attack_NPC)
		{
			// While the NPC attack tutorial is active, the indicator moves back to the PVE
			// navigation button after the window closes.
			Transform btnTran = TutorialUtil.GetNaviButton(ENavButtonType.PVELevel);
			if (btnTran != null)
			{
				MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(btnTran, Vector3.zero);
			}
		}
	}

	private void CheckSweepTutorial()
	{
		if (levelsPanelContents != null && currentIndex >= 0 && currentIndex < levelsPanelContents.Length)
		{
			LevelsPanelContent levelsPanelContent = levelsPanelContents[currentIndex];
			if (levelsPanelContent != null)
			{
				// The sweep tutorial fires only when the current page has a building button for
				// these star-rating arguments and the player holds a sweeping ticket.
				MonoBehaviour monoBehaviour = levelsPanelContent.GetBuildingButtonForStarRating(3, 2001) as MonoBehaviour;
				bool hasSweepingTicket = TutorialUtil.SweepingTicketCount > 0;
				
				if (hasSweepingTicket && monoBehaviour != null && monoBehaviour.transform != null)
				{
					MonoBehaviourSingleton<TutorialManager>.Instance.EventSweepStarRatingIsland(monoBehaviour.transform);
				}
			}
		}
	}

	private void OnUIPageScrollViewPageChanged_CheckTutorial()
	{
		// The check runs again on each page change because its target depends on which page is
		// shown.
		CheckSweepTutorial();
	}

	#endregion
}
