/*
 * Lets the player fill a transporter with troops, or with a hero or officer, and refill its
 * current load. On Awake it caches child widgets found by name, and ShowPanel records the
 * transporter and its hero flags. ShowPanel then opens either the current-troop info panel or the
 * selectable grid. ResetTroopItemGrid fills the grid from GetTroopInfo, and click handlers map a
 * grid child back to the same list index. From there they either send a produce-troop request
 * through OnlineClient or open the diamond-for-gold confirm window. SelectedTransporter and the
 * hero flags are shared state, so ShowPanel must run before any other method here does useful
 * work.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// A GUIWindow whose two views, TroopInfoPanel and ItemGridPanel, are swapped by toggling their
/// active state rather than by opening separate windows.
/// </summary>
public class TroopSupplymentGUIHud : GUIWindow
{
	private GameObject ItemGridPanel;
	private GameObject ItemInfoPanel;
	private GameObject ItemGrid;
	private GameObject TroopInfoPanel;
	private UILabel PanelTitle;
	
	private GameObject ReturnButton;
	
	private UIButton ChangeTroopButton;
	private UIButton SupplyTroopButton;
	
	/// <summary>
	/// The transporter passed to ShowPanel. Every display and request path reads its TroopData and
	/// logical unit, and most of them do nothing while it is null.
	/// </summary>
	private Transporter SelectedTransporter;
	
	/// <summary>
	/// True when the transporter is a HeroTransporter. It switches both the list contents and all
	/// titles and labels between hero and troop wording.
	/// </summary>
	private bool IsHeroTransporter = false;
	/// <summary>
	/// Set only when the transporter is a hero transporter and left as it was otherwise. It is read
	/// only behind IsHeroTransporter, so a leftover value has no effect on a troop transporter.
	/// </summary>
	private bool IsHeroGeneral = false;
	
	/// <summary>
	/// Decides whether ShowGridPanel shows the return button. It is false when the grid is the
	/// first view and true when the grid was reached from the change-troop button.
	/// </summary>
	private bool ShouldReturnButtonShow = false;
	
	/// <summary>
	/// Carries the soldier type chosen by a click or refill to the diamond confirm window and its
	/// confirm callback, which both run later.
	/// </summary>
	private EUnitTypeID SelectedTroopSoldierType = EUnitTypeID.None;
	
	private UILabel ChangeTroopButtonText;
	private UILabel SupplyTroopButtonText;
	private UILabel CurrentTroopTitle;
	private UILabel CurrentSpaceTitle;
	private UILabel ChangeTroopWarningLabel;
	
	/// <summary>
	/// Clone source for new grid rows. When it is unset the first existing grid child is cloned, so
	/// the grid then needs at least one child.
	/// </summary>
	public GameObject TroopItemPrefab;
	
	/// <summary>
	/// Filled stars equal the hero's StarLevel and hollow stars make up the rest to the maximum.
	/// For example, 2 of 5 gives 2 solid and 3 hollow.
	/// </summary>
	public GameObject SolidStarPrefab;
	public GameObject HollowStarPrefab;
	
	public UISprite ChangeTroopButtonTitle;
	public UISprite SupplyTroopButtonTitle;
	
	// GameObject name constants
	private static string NAME_ItemGridPanel = "ItemGridPanel";
	private static string NAME_ItemGrid = "ItemGrid";
	private static string NAME_ItemInfoPanel = "ItemInfoPanel";
	private static string NAME_PanelTitle = "PanelTitle";
	private static string NAME_ItemSprite = "ItemSprite";
	private static string NAME_ReturnButton = "ReturnButton";
	private static string NAME_TroopInfoPanel = "TroopInfoPanel";
	private static string NAME_ChangeTroopButton = "ChangeTroopButton";
	private static string NAME_SupplyTroopButton = "SupplyTroopButton";
	private static string NAME_GoldForTrainLabel = "GoldForTrainLabel";
	private static string NAME_TimeForTrainLabel = "TimeForTrainLabel";
	private static string NAME_CloseButton = "CloseButton";
	private static string NAME_ChangeTroopButtonText = "ChangeTroopButtonText";
	private static string NAME_SupplyTroopButtonText = "SupplyTroopButtonText";
	private static string NAME_CurrentTroopTitle = "CurrentTroopTitle";
	private static string NAME_CurrentSpaceTitle = "CurrentSpaceTitle";
	private static string NAME_ChangeTroopWarning = "ChangeTroopWarning";
	
	/// <summary>
	/// Resolves every widget once by child name. The troop-panel widgets are looked up only under
	/// TroopInfoPanel, so if that panel is missing they stay null and every later use is skipped by
	/// its null check.
	/// </summary>
	protected override void Awake ()
	{
		if (gameObject != null)
		{
			ReturnButton = GameObjectUtil.GetChildGameObject(gameObject, NAME_ReturnButton);
			
			ItemInfoPanel = GameObjectUtil.GetChildGameObject(gameObject, NAME_ItemInfoPanel);
			ItemGridPanel = GameObjectUtil.GetChildGameObject(gameObject, NAME_ItemGridPanel);
			TroopInfoPanel = GameObjectUtil.GetChildGameObject(gameObject, NAME_TroopInfoPanel);
			
			GameObject closeButtonObj = GameObjectUtil.GetChildGameObject(gameObject, NAME_CloseButton);
			if (closeButtonObj != null)
			{
				btnClose = closeButtonObj.GetComponent<UIButton>();
			}
			
			if (ItemGridPanel != null)
			{
				ItemGrid = GameObjectUtil.GetChildGameObject(ItemGridPanel, NAME_ItemGrid);
			}
			
			GameObject PanelTitleObj = GameObjectUtil.GetChildGameObject(gameObject, NAME_PanelTitle);
			if (PanelTitleObj != null)
			{
				PanelTitle = PanelTitleObj.GetComponent<UILabel>();
			}
			
			if(TroopInfoPanel!=null)
			{
				GameObject ChangeTroopButtonObj = GameObjectUtil.GetChildGameObject(TroopInfoPanel, NAME_ChangeTroopButton);
				
				if (ChangeTroopButtonObj != null)
				{
					ChangeTroopButton = ChangeTroopButtonObj.GetComponent<UIButton>();
				}
				
				GameObject SupplyTroopButtonObj = GameObjectUtil.GetChildGameObject(TroopInfoPanel, NAME_SupplyTroopButton);
				
				if (SupplyTroopButtonObj != null)
				{
					SupplyTroopButton = SupplyTroopButtonObj.GetComponent<UIButton>();
				}
				
				GameObject ChangeTroopButtonTextObj = GameObjectUtil.GetChildGameObject(TroopInfoPanel, NAME_ChangeTroopButtonText);
				if (ChangeTroopButtonTextObj != null)
				{
					ChangeTroopButtonText = ChangeTroopButtonTextObj.GetComponent<UILabel>();
				}
				
				GameObject SupplyTroopButtonTextObj = GameObjectUtil.GetChildGameObject(TroopInfoPanel, NAME_SupplyTroopButtonText);
				if (SupplyTroopButtonTextObj != null)
				{
					SupplyTroopButtonText = SupplyTroopButtonTextObj.GetComponent<UILabel>();
				}
				
				GameObject CurrentSpaceTitleObj = GameObjectUtil.GetChildGameObject(TroopInfoPanel, NAME_CurrentSpaceTitle);
				if (CurrentSpaceTitleObj != null)
				{
					CurrentSpaceTitle = CurrentSpaceTitleObj.GetComponent<UILabel>();
				}
				
				GameObject CurrentTroopTitleObj = GameObjectUtil.GetChildGameObject(TroopInfoPanel, NAME_CurrentTroopTitle);
				if (CurrentTroopTitleObj != null)
				{
					CurrentTroopTitle = CurrentTroopTitleObj.GetComponent<UILabel>();
				}
				
				GameObject ChangeTroopWarningObj = GameObjectUtil.GetChildGameObject(TroopInfoPanel, NAME_ChangeTroopWarning);
				if (ChangeTroopWarningObj != null)
				{
					ChangeTroopWarningLabel = ChangeTroopWarningObj.GetComponent<UILabel>();
				}
			}
		}
	}
	
	/// <summary>
	/// Pairs with UnRegisterDelegates, which removes exactly the three handlers added here, so the
	/// window can be registered again without doubling clicks.
	/// </summary>
	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();
			
		if (ChangeTroopButton != null)
		{
			EventDelegate.Add(ChangeTroopButton.onClick, OnChangeTroopButtonClick);
		}
		if (SupplyTroopButton != null)
		{
			EventDelegate.Add(SupplyTroopButton.onClick, OnSupplyTroopButtonClick);
		}if (ReturnButton != null)
		{
			UIButton btn = ReturnButton.GetComponent<UIButton>();
			
			if (btn != null)
			{
				// show troop info instead of item grid
				EventDelegate.Add(btn.onClick, ShowTroopInfoPanel);
			}
		}
	}
	
	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();
		
		if (ChangeTroopButton != null)
		{
			EventDelegate.Remove(ChangeTroopButton.onClick, OnChangeTroopButtonClick);
		}
		if (SupplyTroopButton != null)
		{
			EventDelegate.Remove(SupplyTroopButton.onClick, OnSupplyTroopButtonClick);
		}
		if (ReturnButton != null)
		{
			UIButton btn = ReturnButton.GetComponent<UIButton>();
			
			if (btn != null)
			{
				EventDelegate.Remove(btn.onClick, ShowTroopInfoPanel);
			}
		}
	}
	
	/// <summary>
	/// Makes the grid match GetTroopInfo one to one. Child i shows list entry i, which the click
	/// handlers rely on when they turn a child index back into an entry. It grows the grid by
	/// cloning, disables surplus children, and fills each visible row's icon, stars, cost, time,
	/// count and lock text.
	/// </summary>
	private void ResetTroopItemGrid()
	{
		if (ItemGrid != null)
		{
			List<TroopInfo> troopsShouldBeDisplayed = GetTroopInfo(IsHeroTransporter, IsHeroGeneral);
			
			int information_num = troopsShouldBeDisplayed.Count;
			
			// Children are only added, never destroyed. Later refreshes reuse and re-enable them,
			// and rows beyond the list length are simply hidden below.
			while (ItemGrid.transform.childCount < information_num)
			{
				if (TroopItemPrefab != null)
				{
					NGUITools.AddChild(ItemGrid, TroopItemPrefab);
				}
				else
				{
					NGUITools.AddChild(ItemGrid, ItemGrid.transform.GetChild(0).gameObject);
				}
			}
			
			UIGrid grid = ItemGrid.GetComponent<UIGrid>();
			if (grid != null)
			{
				grid.Reposition();
			}
			
			for (int i = 0; i < ItemGrid.transform.childCount; i++)
			{
				GameObject template = ItemGrid.transform.GetChild(i).gameObject;
				if (i >= information_num && template != null)
				{
					template.SetActive(false);
				}
				else if (template != null)
				{
					template.SetActive(true);
					
					UIButton button = template.GetComponent<UIButton>();
					if (button != null)
					{
						// Clearing first stops repeated refreshes of a reused row from stacking
						// several OnTroopItemClick handlers on one click.
						button.onClick.Clear();
						
						EventDelegate.Add(button.onClick, this.OnTroopItemClick);
					}
					
					// The tips button also routes to OnTroopItemClick. Because its collider sits
					// below the row, CheckTroopItemClicked treats the hit as a label and opens the
					// item info instead of producing.
					GameObject tipsButtonObj = GameObjectUtil.GetChildGameObject(template, "tipsbutton");
					if (tipsButtonObj != null)
					{
						button = tipsButtonObj.GetComponent<UIButton>();
						if (button != null)
						{
							EventDelegate.Add(button.onClick, this.OnTroopItemClick);
						}
					}
					
					GameObject starsContainer = GameObjectUtil.GetChildGameObject(template, "StarsContainer");
					if (starsContainer != null)
					{
						// Stars and level are shown only for heroes. In the hero list the unit
						// type id doubles as the hero id passed to GetHeroInfoByID.
						if (IsHeroTransporter)
						{
							starsContainer.SetActive(true);
							UILabel labelLv = NGUIUtils.FindChildUILabel(starsContainer, "level");
							if (labelLv != null)
							{
								labelLv.text = string.Format("LV.{0}", troopsShouldBeDisplayed[i].GetLevel());
							}
							HeroInfo heroInfo = DataManager.Instance.GetHeroInfoByID((int)troopsShouldBeDisplayed[i].GetUnitTypeID());
							if (heroInfo != null && heroInfo.HeroStarData != null)
							{
								int MaxStarLevel = heroInfo.HeroStarData.GetMaxStarLevel();
								UIGrid StarsGrid = GameObjectUtil.GetChildComponent<UIGrid>(starsContainer, "StarsGrid");
								if (StarsGrid != null)
								{
									// Old stars are destroyed before adding new ones, so a reused
									// row never keeps a previous hero's stars.
									GameObjectUtil.DestroyChildren(StarsGrid.gameObject);
									for (int starIndex = 0; starIndex < heroInfo.StarLevel; starIndex++)
									{
										NGUITools.AddChild(StarsGrid.gameObject, SolidStarPrefab);
									}
									for (int starIndex = 0; starIndex < MaxStarLevel - heroInfo.StarLevel; starIndex++)
									{
										NGUITools.AddChild(StarsGrid.gameObject, HollowStarPrefab);
									}
									StarsGrid.Reposition();
								}
							}
						}
						else
						{
							starsContainer.SetActive(false);
						}
					}
					
					GameObject ItemSprite = GameObjectUtil.GetChildGameObject(template, NAME_ItemSprite);
					
					UILabel label_cost = NGUIUtils.FindChildUILabel(template, "GoldCostLabel");
					UILabel label_time = NGUIUtils.FindChildUILabel(template, "TimeCostLabel");
					UILabel label_num = NGUIUtils.FindChildUILabel(template, "SoldierNumLabel");
					UILabel label_condition = NGUIUtils.FindChildUILabel(template, "ConditionLabel");
					
					UIButton btn_getSoul = NGUIUtils.FindChildUIButton(template, "getSoulBtn");
					
					UISprite itemSprite = ItemSprite.GetComponent<UISprite>();
					if (itemSprite != null)
					{
						itemSprite.spriteName = GUISpriteUtil.GetIconSpriteNameFromResearchItemID(troopsShouldBeDisplayed[i].GetUnitTypeID());
						itemSprite.KeepAspectRatioBasedOnWidth(150);
					}
					
					if (btn_getSoul != null)
						btn_getSoul.gameObject.SetActive(false);
					
					// A hero that is already produced counts as unavailable even when unlocked,
					// and it falls into the locked branch with its own message.
					bool heroProduced = troopsShouldBeDisplayed[i].IsHeroInfo() && troopsShouldBeDisplayed[i].IsProduced();
					if (troopsShouldBeDisplayed[i].IsUnlocked() && !heroProduced)
					{
						if (label_condition != null)
						{
							label_condition.gameObject.SetActive(false);
						}
						
						EUnitTypeID troopTypeID = troopsShouldBeDisplayed[i].GetUnitTypeID();
						
						// num is how many of this type would be trained. It starts at the
						// transporter's full capacity for the type at its current level.
						int num = OperationUtil.GetSoldierCapacityForTransporter(SelectedTransporter.logicalUnit.lvl, troopTypeID);
						
						// For the type already loaded, any soldiers present force num to 0 with
						// the already-filled note. For example, capacity 20 with 5 loaded gives
						// 15, then 0. With 0 loaded it stays at 20.
						if (SelectedTransporter.TroopData != null && troopTypeID == SelectedTransporter.TroopData.SoldierType)
						{
							num -= SelectedTransporter.TroopData.SoldierNum;
							num = num > 0 ? num : 0;
							
							if (SelectedTransporter.TroopData.SoldierNum > 0)
							{
								num = 0;
								if (label_condition != null)
								{
									label_condition.gameObject.SetActive(true);
									label_condition.text = L10NUtil.GetText("TID_ALREADY_FILLED_WITH_THIS_TROOP");
								}
							}
						}
						
						if (label_cost != null)
						{
							// The shown price is the new load's gold minus the gold value of the
							// current load. For example, 400 for the new troop minus 100 for the
							// current one shows 300, and a negative difference shows 0.
							int costGold = OperationUtil.GetTrainGoldForSoldier((EUnitTypeID)troopsShouldBeDisplayed[i].soldierData.TypeID, num);
							int costAddition = costGold - (SelectedTransporter.TroopData != null ? OperationUtil.GetTrainGoldForSoldier(SelectedTransporter.TroopData.SoldierType, SelectedTransporter.TroopData.SoldierNum) : 0);
							if (num > 0)
							{
								label_cost.gameObject.SetActive(true);
								label_cost.text = costAddition>0 ? costAddition.ToString() : "0";
								//check resource enough
								if (costAddition > DataManager.Instance.resourceData.GetResourceCount(EResourceType.Gold))
								{
									label_cost.color = new Color(1.0f, 0.5f, 0.5f);
								}
								else
								{
									label_cost.color = new Color(1.0f, 1.0f, 1.0f);
								}
							}
							else
							{
								label_cost.gameObject.SetActive(false);
							}
						}
						
						if (label_time != null)
						{
							if (num > 0)
							{
								label_time.gameObject.SetActive(true);
								label_time.text = L10NUtil.GetTimeString(OperationUtil.GetTrainTimeForSoldier((EUnitTypeID)troopsShouldBeDisplayed[i].soldierData.TypeID, num));
							}
							else
							{
								label_time.gameObject.SetActive(false);
							}
						}
						
						if (label_num != null)
						{
							// The count label is hidden for hero types even when num is positive.
							if (num > 0 && !LogicalTypes.IsHero(troopsShouldBeDisplayed[i].soldierData.TypeID))
							{
								label_num.gameObject.SetActive(true);
								label_num.text = L10NUtil.GetNumberMultiplyFormat(num);
							}
							else
							{
								label_num.gameObject.SetActive(false);
							}
						}
						
						if (itemSprite != null)
						{
							if (num > 0)
							{
								NGUIUtils.SetGrayScale(itemSprite.gameObject, false, false);
							}
							else
							{
								NGUIUtils.SetGrayScale(itemSprite.gameObject, true, false);
							}
						}
						
						if (num > 0)
						{
							NGUIUtils.SetGrayScale(template, false, false);
							
							// Overwritten by each available row, so the tutorial later points at
							// the last row that can be trained.
							targetItemForTutorial = template.transform;
						}
						else
						{
							NGUIUtils.SetGrayScale(template, true, false);
						}
					}
					else
					{
						if (label_cost != null)
						{
							label_cost.gameObject.SetActive(false);
						}
						if (label_time != null)
						{
							label_time.gameObject.SetActive(false);
						}
						if (label_num != null)
						{
							label_num.gameObject.SetActive(false);
						}
						
						if (label_condition != null)
						{
							label_condition.gameObject.SetActive(true);
							label_condition.text = heroProduced ? L10NUtil.GetText("TID_HERO_PRODUCED") : troopsShouldBeDisplayed[i].GetLockedDescription();
						}
						
						// The get-soul button is offered only when the entry has no research info
						// and is not an already-produced hero. Both the button and its parent row
						// route to OnGetSoulBtnClick.
						if (btn_getSoul != null && !heroProduced && troopsShouldBeDisplayed[i].researchInfo == null)
						{
							btn_getSoul.gameObject.SetActive(true);
							EventDelegate.Add(btn_getSoul.onClick, OnGetSoulBtnClick);
							
							UIButton labelBtn = btn_getSoul.transform.parent.GetComponent<UIButton>();
							EventDelegate.Add(labelBtn.onClick, OnGetSoulBtnClick);
						}
						
						if (itemSprite != null)
						{
							NGUIUtils.SetGrayScale(itemSprite.gameObject, true, false);
						}
						
						NGUIUtils.SetGrayScale(template, true, false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Entry point. The branch chosen here sets the first view, and Show_CheckTutorial runs last
	/// because it reads targetItemForTutorial, which ResetTroopItemGrid refreshes inside either
	/// view.
	/// </summary>
	public void ShowPanel(GameObject RelatedTransporter)
	{
		Show(RelatedTransporter, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
		
		SelectedTransporter = RelatedTransporter.GetComponent<Transporter>();
		if (SelectedTransporter != null)
		{
			if (SelectedTransporter is HeroTransporter)
			{
				IsHeroTransporter = true;
				HeroTransporter _heroTransporter = SelectedTransporter as HeroTransporter;
				IsHeroGeneral = _heroTransporter.IsGeneralTransporter();
			}
			else
			{
				IsHeroTransporter = false;
			}
			
			// No troop data, no soldier type, or an empty troop transporter opens the grid with no
			// way back. A hero transporter with a type but zero soldiers opens the info panel
			// instead.
			if (SelectedTransporter.TroopData == null || SelectedTransporter.TroopData.SoldierType == EUnitTypeID.None || 
				(SelectedTransporter.TroopData.SoldierNum == 0 && !IsHeroTransporter))
			{
				ShouldReturnButtonShow = false;
				ShowGridPanel();
			}
			else
			{
				ShowTroopInfoPanel();
			}
		}
		
		Show_CheckTutorial(RelatedTransporter);
	}
	
	/// <summary>
	/// Shows the current load with hero or troop wording and works out the free space. The refill
	/// cost, time and button appear only when space remains. The grid is still rebuilt and hidden
	/// here so its tutorial target stays current.
	/// </summary>
	public void ShowTroopInfoPanel()
	{
		if (SelectedTransporter != null)
		{
			Show(SelectedTransporter.gameObject, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
		}
		
		if (PanelTitle != null)
		{
			if (IsHeroTransporter)
			{
				if (IsHeroGeneral)
				{
					PanelTitle.text = L10NUtil.GetText("TID_CURRENT_HERO_TITLE");
				}
				else
				{
					// Hero transporters that are not general transporters use officer wording.
					PanelTitle.text = L10NUtil.GetText("TID_CURRENT_OFFICER_TITLE");
				}
			}
			else
			{
				PanelTitle.text = L10NUtil.GetText("TID_CURRENT_TROOPS_TITLE");
			}
		}
		
		if (SelectedTransporter != null)
		{
			if (IsHeroTransporter)
			{
				if (CurrentTroopTitle != null)
				{
					CurrentTroopTitle.text = L10NUtil.GetText("TID_TIP_HERO6");
				}
				if (CurrentSpaceTitle != null)
				{
					CurrentSpaceTitle.text = L10NUtil.GetText("TID_TIP_HERO4");
				}
				
				if (ChangeTroopButtonText != null)
				{
					ChangeTroopButtonText.text = L10NUtil.GetText("TID_BUTTON_CHANGE_ACTIVE_HERO");
				}
				
				if (SupplyTroopButtonText != null)
				{
					SupplyTroopButtonText.text = L10NUtil.GetText("TID_REPAIR");
				}
				
				if (ChangeTroopWarningLabel != null)
				{
					if (IsHeroGeneral)
					{
						ChangeTroopWarningLabel.text = L10NUtil.GetText("TID_TIP_HERO7");
						ChangeTroopWarningLabel.gameObject.SetActive(true);
					}
					else
					{
						ChangeTroopWarningLabel.gameObject.SetActive(false);
					}
				}
				
				if (SupplyTroopButtonTitle != null)
				{
					SupplyTroopButtonTitle.spriteName = "text_green_huifuwujiang";
				}
				if (ChangeTroopButtonTitle != null)
				{
					if (IsHeroGeneral)
						ChangeTroopButtonTitle.spriteName = "text_yellow_genghuanwujiang";
					else
						ChangeTroopButtonTitle.spriteName = "text_yellow_genghuanwenguan";
				}
			}
			else
			{
				if (CurrentTroopTitle != null)
				{
					CurrentTroopTitle.text = L10NUtil.GetText("TID_CURRENT_TROOPS");
				}
				if (CurrentSpaceTitle != null)
				{
					CurrentSpaceTitle.text = L10NUtil.GetText("TID_AVAILABLE_SPACE");
				}
				
				if (ChangeTroopButtonText != null)
				{
					ChangeTroopButtonText.text = L10NUtil.GetText("TID_BUTTON_CHANGE_TROOPS");
				}
				
				if (SupplyTroopButtonText != null)
				{
					SupplyTroopButtonText.text = L10NUtil.GetText("TID_BUTTON_REFILL_TROOPS");
				}
				
				if (ChangeTroopWarningLabel != null)
				{
					ChangeTroopWarningLabel.text = L10NUtil.GetText("TID_CHANGE_TROOPS_WARNING");
				}
				
				if (SupplyTroopButtonTitle != null)
				{
					SupplyTroopButtonTitle.spriteName = "text_green_buchongbingli";
				}
				if (ChangeTroopButtonTitle != null)
				{
					ChangeTroopButtonTitle.spriteName = "text_yellow_genghuanbingzhong";
				}
			}
			
			if (gameObject != null)
			{
				gameObject.SetActive(true);
			}
			
			if (ItemGridPanel != null)
			{
				ResetTroopItemGrid();
				
				ItemGridPanel.SetActive(false);
			}
			
			if (ItemInfoPanel != null)
			{
				ItemInfoPanel.SetActive(false);
			}
			
			if (ReturnButton != null)
			{
				ReturnButton.SetActive(false);
			}
			
			if (TroopInfoPanel != null)
			{
				TroopInfoPanel.SetActive(true);
				
				GameObject CurrentTroop = GameObjectUtil.GetChildGameObject(TroopInfoPanel, "CurrentTroop");
				GameObject CurrentSpace = GameObjectUtil.GetChildGameObject(TroopInfoPanel, "CurrentSpace");
				
				UILabel Label_GoldForTrain = NGUIUtils.FindChildUILabel(TroopInfoPanel, NAME_GoldForTrainLabel);
				UILabel Label_TimeForTrain = NGUIUtils.FindChildUILabel(TroopInfoPanel, NAME_TimeForTrainLabel);
				
				UISprite mainSprite = NGUIUtils.FindChildUISprite(TroopInfoPanel, NAME_ItemSprite);
				
				// The large body sprite is scaled to width 1000, and AdjustSpriteById then places
				// it per unit type.
				mainSprite.spriteName = GUISpriteUtil.GetSoldierBodySpriteName(SelectedTransporter.TroopData.SoldierType);
				mainSprite.KeepAspectRatioBasedOnWidth(1000, true);
				this.AdjustSpriteById(mainSprite, SelectedTransporter.TroopData.SoldierType);
				
				LogicalTroopData troopData = SelectedTransporter.TroopData;
					
				if (troopData != null)
				{
					// Free space is capacity minus the current count. For example, capacity 20 and
					// 12 loaded leave 8, so the time and gold labels are priced for 8 soldiers.
					int num = OperationUtil.GetSoldierCapacityForTransporter(SelectedTransporter.logicalUnit.lvl, troopData.SoldierType);
					
					if (CurrentTroop != null)
					{
						UILabel Label_SoldierNum = NGUIUtils.FindChildUILabel(CurrentTroop, "CurrentSoldierNumLabel");
						if (Label_SoldierNum != null)
						{
							if (IsHeroTransporter)
								Label_SoldierNum.gameObject.SetActive(false);
							else
							{
								Label_SoldierNum.gameObject.SetActive(true);
								Label_SoldierNum.text = troopData.SoldierNum.ToString();
							}
						}
						
						UISprite sprite = NGUIUtils.FindChildUISprite(CurrentTroop, "TroopHeadSprite");
						if (sprite != null)
						{
							sprite.spriteNameWidth = GUISpriteUtil.GetSoldierHeadSpriteName(SelectedTransporter.TroopData.SoldierType);
							sprite.SetGrayScale(false);
							// A hero transporter holding a hero type with zero soldiers gets its
							// head grayed. The gray is cleared first so a reused sprite does not
							// keep an earlier state.
							if (IsHeroTransporter && troopData.SoldierNum == 0 && troopData.SoldierType != EUnitTypeID.None)
								sprite.SetGrayScale(true);
						}
					}
					if (num > troopData.SoldierNum)
					{
						num -= troopData.SoldierNum;
						if (Label_TimeForTrain != null)
						{
							Label_TimeForTrain.gameObject.SetActive(true);
							Label_TimeForTrain.text = L10NUtil.GetTimeString(OperationUtil.GetTrainTimeForSoldier(troopData.SoldierType, num));
						}
						
						if (Label_GoldForTrain != null)
						{
							Label_GoldForTrain.gameObject.SetActive(true);
							Label_GoldForTrain.text = StringUtil.FormatNumber(OperationUtil.GetTrainGoldForSoldier(troopData.SoldierType, num));
						}
						
						if (SupplyTroopButton != null)
						{
							SupplyTroopButton.gameObject.SetActive(true);
						}
						
						if (CurrentSpace != null)
						{
							CurrentSpace.SetActive(true);
							
							UILabel Label_SoldierNum = NGUIUtils.FindChildUILabel(CurrentSpace, "CurrentSpaceLabel");
							if (Label_SoldierNum != null)
							{
								if (IsHeroTransporter)
									Label_SoldierNum.gameObject.SetActive(false);
								else
								{
									Label_SoldierNum.gameObject.SetActive(true);
									Label_SoldierNum.text = num.ToString();
								}
							}
							
							UISprite sprite = NGUIUtils.FindChildUISprite(CurrentSpace, "TroopHeadSprite");
							if (sprite != null)
							{
								sprite.spriteNameWidth = GUISpriteUtil.GetSoldierHeadSpriteName(SelectedTransporter.TroopData.SoldierType);
							}
						}
					}
					else
					{
						if (Label_GoldForTrain != null)
						{
							Label_GoldForTrain.gameObject.SetActive(false);
						}
						if (Label_TimeForTrain != null)
						{
							Label_TimeForTrain.gameObject.SetActive(false);
						}
						if (SupplyTroopButton != null)
						{
							SupplyTroopButton.gameObject.SetActive(false);
						}
						
						if (CurrentSpace != null)
						{
							CurrentSpace.SetActive(false);
						}
					}
					GameObject StarsContainer = GameObjectUtil.GetChildGameObject(TroopInfoPanel, "StarsContainer");
					if (StarsContainer != null)
					{
						if (IsHeroTransporter)
						{
							StarsContainer.SetActive(true);
							// Here the soldier type serves as the hero id, and the level comes
							// from HeroInfo rather than from a TroopInfo.
							HeroInfo heroInfo = DataManager.Instance.GetHeroInfoByID((int)troopData.SoldierType);
							if (heroInfo != null && heroInfo.HeroStarData != null)
							{
								UILabel labelLv = NGUIUtils.FindChildUILabel(StarsContainer, "level");
								if (labelLv != null)
								{
									labelLv.text = string.Format("LV.{0}", heroInfo.Level);
								}
								int MaxStarLevel = heroInfo.HeroStarData.GetMaxStarLevel();
								UIGrid StarsGrid = GameObjectUtil.GetChildComponent<UIGrid>(StarsContainer, "StarsGrid");
								if (StarsGrid != null)
								{
									GameObjectUtil.DestroyChildren(StarsGrid.gameObject);
									for (int starIndex = 0; starIndex < heroInfo.StarLevel; starIndex++)
									{
										NGUITools.AddChild(StarsGrid.gameObject, SolidStarPrefab);
									}
									for (int starIndex = 0; starIndex < MaxStarLevel - heroInfo.StarLevel; starIndex++)
									{
										NGUITools.AddChild(StarsGrid.gameObject, HollowStarPrefab);
									}
									StarsGrid.Reposition();
								}
							}
						}
						else
						{
							StarsContainer.SetActive(false);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Switches to the selectable list, using the change-hero or train title. It activates the grid
	/// before rebuilding it and hides the info panels.
	/// </summary>
	public void ShowGridPanel()
	{
		if (SelectedTransporter != null)
		{
			Show(SelectedTransporter.gameObject, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
		}
		
		if (PanelTitle != null)
		{
			if (IsHeroTransporter)
			{
				PanelTitle.text = L10NUtil.GetText("TID_CHANGE_HERO_TITLE");
			}
			else
			{
				PanelTitle.text = L10NUtil.GetText("TID_POPUP_TRAIN_TITLE");
			}
		}
		
		if (SelectedTransporter != null)
		{
			if (gameObject != null)
			{
				gameObject.SetActive(true);
			}
			if (ItemGridPanel != null)
			{
				ItemGridPanel.SetActive(true);
				ResetTroopItemGrid();
			}
			
			if (ItemInfoPanel != null)
			{
				ItemInfoPanel.SetActive(false);
			}
			
			if (ReturnButton != null)
			{
				ReturnButton.SetActive(ShouldReturnButtonShow);
			}
			
			if (TroopInfoPanel != null)
			{
				TroopInfoPanel.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Maps a hit collider to its grid row index, or -1. It climbs one parent at most, so only a
	/// row or a direct child of a row resolves to an index.
	/// </summary>
	private int GetClickedChildIndex(GameObject hitObj)
	{
		int Result = -1;
		if (ItemGrid != null && hitObj != null && hitObj.transform.IsChildOf(ItemGrid.transform))
		{
			if (hitObj.transform.parent != ItemGrid.transform)
			{
				hitObj = hitObj.transform.parent.gameObject;
			}
			
			for (int i = 0; i < ItemGrid.transform.childCount; i++)
			{
				if (hitObj.transform == ItemGrid.transform.GetChild(i))
				{
					Result = i;
					break;
				}
			}
		}
		return Result;
	}
	
	/// <summary>
	/// Returns true for any hit inside the grid while a logical transporter is selected, even when
	/// no action follows. OnTroopItemClick uses that result only to play the click sound.
	/// </summary>
	public bool CheckTroopItemClicked(GameObject hitGO)
	{
		LogicalTransporter transporter = null;
		if (SelectedTransporter != null)
		{
			transporter = SelectedTransporter.logicalUnit as LogicalTransporter;
		}
		
		if (transporter != null && ItemGrid != null && hitGO != null && hitGO.transform.IsChildOf(ItemGrid.transform))
		{
			bool isLabel = false;
			// A hit below the row counts as a label hit and opens item info, with ShowGridPanel as
			// the callback that reopens this list.
			if (hitGO.transform.parent != ItemGrid.transform)
			{
				isLabel = true;
				hitGO = hitGO.transform.parent.gameObject;
			}
			
			int indexTemp = -1;
			for (int i = 0; i < ItemGrid.transform.childCount; i++)
			{
				if (hitGO.transform == ItemGrid.transform.GetChild(i))
				{
					indexTemp = i;
					break;
				}
			}
			
			if (indexTemp >= 0)
			{
				// The list is rebuilt here and must come out in the same order as when the grid
				// was filled, or the index would select the wrong entry.
				List<TroopInfo> allInfos = GetTroopInfo(IsHeroTransporter, IsHeroGeneral);
				
				if (indexTemp < allInfos.Count)
				{
					// check if need to show item info panel
					if (isLabel)
					{
						Hide(EWindowCloseType.Close);
						
						GUIManager.Instance.GUIPlayerBaseController.ShowResearchItemInfo(allInfos[indexTemp], ShowGridPanel);
					}
					else
					{
						bool heroProduced  = allInfos[indexTemp].IsHeroInfo() && allInfos[indexTemp].IsProduced();
						if (allInfos[indexTemp].IsUnlocked() && !heroProduced)
						{
							// further check if resource is enough
							bool needAddition = true;
							
							EUnitTypeID soldierType = allInfos[indexTemp].GetUnitTypeID();
							
							int num = OperationUtil.GetSoldierCapacityForTransporter(transporter.lvl, soldierType);
							
							// Choosing the loaded type means a refill, so needAddition is false.
							// Any soldiers already present block it with num 0, which leads to the
							// already-filled or hero message below.
							if ( transporter.TroopData.SoldierType == soldierType)
							{
								num = num - transporter.TroopData.SoldierNum;
								needAddition = false;
								
								if (transporter.TroopData.SoldierNum > 0)
								{
									num = 0; // can't supply
								}
							}
							
							if (num > 0)
							{
								// The window closes before the request or the diamond panel opens,
								// whichever one follows.
								Hide(EWindowCloseType.Close);
								
								if (OperationUtil.IsResourceEnoughForTrainingSoldier(soldierType, num, transporter.TroopData.SoldierType, transporter.TroopData.SoldierNum) == true)
								{
									// The final flag is false on this direct path and true on the
									// diamond-confirm path.
									OnlineClient.Instance.OnlineRequest_Home_ProduceTroop(transporter.TransporterIndex, allInfos[indexTemp].GetUnitTypeID(),
										                                                      num, needAddition, IsHeroTransporter, false);
								}
								else
								{
									SelectedTroopSoldierType = soldierType;
									ShowDiamondForResourceInSupplyTroopConfirmPanel();
								}
							}
							else
							{
								if (IsHeroTransporter)
								{
									DisplayMessage(L10NUtil.GetText("TID_LOAD_HERO"), true);
								}
								else if (needAddition)
								{
									DisplayMessage(L10NUtil.GetText("TID_NO_ROOM_FOR_THIS_TROOP"), true);
								}
								else
								{
									DisplayMessage(L10NUtil.GetText("TID_ALREADY_FILLED_WITH_THIS_TROOP"), true);
								}
							}
						}
						else if(heroProduced)
						{
							string text = L10NUtil.GetText("TID_HERO_PRODUCED");
							DisplayMessage(text, true);
						}
					}
				}
			}
			
			return true;
		}
		
		return false;
	}
	
	//diamond for resource
	private void ShowDiamondForResourceInSupplyTroopConfirmPanel()
	{
		// Prices a full-capacity load of SelectedTroopSoldierType against the gold value of the
		// current load. While training, that value is counted at MaxSoldierNum instead of
		// SoldierNum. It then offers diamonds for the gold shortfall.
		LogicalTransporter transporter = null;
		transporter = SelectedTransporter.logicalUnit as LogicalTransporter;
		
		if (transporter != null && SelectedTroopSoldierType != EUnitTypeID.None)
		{
			int num = OperationUtil.GetSoldierCapacityForTransporter(transporter.lvl, SelectedTroopSoldierType);
			
			int costGold = OperationUtil.GetTrainGoldForSoldier(SelectedTroopSoldierType, num);
			int costAddition = costGold;
			if (transporter.TroopData.IsTraining)
			{
				costAddition -= OperationUtil.GetTrainGoldForSoldier(transporter.TroopData.SoldierType, transporter.TroopData.MaxSoldierNum);
			}
			else
			{
				costAddition -= OperationUtil.GetTrainGoldForSoldier(transporter.TroopData.SoldierType, transporter.TroopData.SoldierNum);
			}
			
			// The shortfall is the extra cost minus gold owned. For example, an extra 300 with 120
			// gold owned leaves 180, passed along with the full cost of the new load.
			int shortageGold = costAddition - DataManager.Instance.resourceData.GetResourceCount(EResourceType.Gold);
			List<ShortageOfResource> shortageList = new List<ShortageOfResource>();
			shortageList.Add(new ShortageOfResource(EResourceType.Gold, costGold, shortageGold));
			
			if (GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow != null)
			{
				string header = L10NUtil.BuyMissingResourcesHeader;
				string text = L10NUtil.BuyMissingResourcesText;
				GUIManager.Instance.GUIPlayerBaseController.ConfirmWindow.ShowDiamondPanel(
					header,
					text,
					OnDiamondForResourceInSupplyTroopConfirmButtonClick,
					shortageList,
					0,
					true //display tips
				);
			}
		}
	}
	
	/// <summary>
	/// Runs when the diamond offer is accepted and repeats the capacity sum from the click path,
	/// without the already-filled block. It closes the window whether or not a request is sent.
	/// </summary>
	private void OnDiamondForResourceInSupplyTroopConfirmButtonClick()
	{
		bool needAddition = true;
		LogicalTransporter transporter = null;
		if (SelectedTransporter != null && SelectedTroopSoldierType != EUnitTypeID.None)
		{
			transporter = SelectedTransporter.logicalUnit as LogicalTransporter;
			
			int num = OperationUtil.GetSoldierCapacityForTransporter(transporter.lvl, SelectedTroopSoldierType);
			
			if ( transporter.TroopData.SoldierType == SelectedTroopSoldierType)
			{
				num = num - transporter.TroopData.SoldierNum;
				needAddition = false;
			}
			
			if (num > 0)
			{
				OnlineClient.Instance.OnlineRequest_Home_ProduceTroop(transporter.TransporterIndex, SelectedTroopSoldierType, num, needAddition, IsHeroTransporter, true);
			}
		}
		Hide(EWindowCloseType.Close);
	}
	
	private void OnGetSoulBtnClick()
	{
		int hitIndex = -1;
		if (UICamera.lastHit.collider != null)
		{
			hitIndex = GetClickedChildIndex(UICamera.lastHit.collider.gameObject);
		}
		
		List<TroopInfo> troopInfo = GetTroopInfo(IsHeroTransporter, IsHeroGeneral);
		if (hitIndex != -1 && hitIndex < troopInfo.Count && GUIManager.Instance.GUIPlayerBaseController.PropApproachWnd != null)
		{
			HeroInfo heroInfo = DataManager.Instance.GetHeroInfoByID((int)troopInfo[hitIndex].GetUnitTypeID());
			if (heroInfo != null)
			{
				// The soul prop id comes from the hero's recruit-cost soul name. The count text is
				// owned over required, such as 3/10.
				int SoulId = (int)LogicalTypes.PropNameToPropID(heroInfo.HeroStarData.GetRecruitCostSoulName());
				string CountStr = DataManager.Instance.PlayerBagData.GetPropCount(SoulId) + "/" + heroInfo.HeroStarData.GetRecruitCostSoulNum();
				GUIManager.Instance.GUIPlayerBaseController.PropApproachWnd.ShowPropGainApproachPanel(SoulId, CountStr);
			}
		}
	}
	
	/// <summary>
	/// Opening the grid from here enables the return button, so the player can go back to the info
	/// panel.
	/// </summary>
	private void OnChangeTroopButtonClick()
	{
		OperationUtil.PlayCommonButtonClickedSound();
		
		ShouldReturnButtonShow = true;
		ShowGridPanel();
		
		OnChangeTroopButtonClick_CheckTutorial();
	}
	/// <summary>
	/// Refills the loaded type up to capacity and requests only the difference, as a non-addition
	/// request. When gold falls short it hands the type to the diamond panel instead.
	/// </summary>
	private void OnSupplyTroopButtonClick()
	{
		OperationUtil.PlayCommonButtonClickedSound();
		
		if (SelectedTransporter != null)
		{
			int num = OperationUtil.GetSoldierCapacityForTransporter(SelectedTransporter.logicalUnit.lvl,
			                                                         SelectedTransporter.TroopData.SoldierType);
			// A full transporter sends nothing, but the window still closes and the tutorial step
			// is still marked done.
			if (num > SelectedTransporter.TroopData.SoldierNum)
			{
				if (OperationUtil.IsResourceEnoughForTrainingSoldier(SelectedTransporter.TroopData.SoldierType,
					num, SelectedTransporter.TroopData.SoldierType, SelectedTransporter.TroopData.SoldierNum) == true)
				{
					OnlineClient.Instance.OnlineRequest_Home_ProduceTroop(SelectedTransporter.TransporterIndex, SelectedTransporter.TroopData.SoldierType,
					    num - SelectedTransporter.TroopData.SoldierNum, false, IsHeroTransporter, false);
				}
				else
				{
					SelectedTroopSoldierType = SelectedTransporter.TroopData.SoldierType;
					ShowDiamondForResourceInSupplyTroopConfirmPanel();
				}
			}
		}
		Hide(EWindowCloseType.Close);
		
		OnSupplyTroopButtonClick_CheckTutorial();
	}
	
	private void DisplayMessage(string text,bool isFailed)
	{
		GUIManager.Instance.GUICommonController.DisplayMessage(text, isFailed, 3);
	}
	
	private void OnTroopItemClick()
	{
		if (UICamera.lastHit.collider != null)
		{
			if (this.CheckTroopItemClicked(UICamera.lastHit.collider.gameObject))
			{
				OperationUtil.PlayCommonButtonClickedSound();
			}
		}
	}
	
	/// <summary>
	/// Builds the list that backs the grid: heroes of the requested general or officer kind, or
	/// soldier research entries that are not hero research. Entries flagged hasBeenRecruited are
	/// moved to the front, and order is otherwise kept. Every caller relies on identical inputs
	/// giving the same order, since grid indices point into it.
	/// </summary>
	private List<TroopInfo> GetTroopInfo(bool isHero,bool isGeneral)
	{
		List<TroopInfo> Result = new List<TroopInfo>();
		
		if (isHero)	//Output hero info summary
		{
			OfficersDataStorage heroData = DataManager.Instance.officerData;
			if (heroData != null && heroData.HeroInfoList != null)
			{
				int heroNum = heroData.HeroInfoList.Count;
				for (int i = 0; i < heroNum; i++)
				{
					HeroInfo info = heroData.HeroInfoList[i];
					if(info != null)
					{
						if (isGeneral)
						{
							if (info.IsGeneral())
							{
								TroopInfo heroInfo = new TroopInfo(info.HeroData, info.Level, info.HasBeenRecruited);
								
								Result.Add(heroInfo);
							}
						}//Output officer info summary
						else if (!info.IsGeneral())
						{
							TroopInfo heroInfo = new TroopInfo(info.HeroData, info.Level, info.HasBeenRecruited);
							
							Result.Add(heroInfo);
						}
					}
				}
			}
		}
		else
		{
			List<ResearchUpgradeInfo> soldierInfoList = DataManager.Instance.GetResearchUpgradeInfoList();
			if (soldierInfoList != null)
			{
				int researchInfoRelatedNum = soldierInfoList.Count;
				for (int i = 0; i < researchInfoRelatedNum; i++)
				{
					ResearchUpgradeInfo baseInfo = soldierInfoList[i];
					// Only soldier upgrade entries are taken, and those whose research info is
					// hero research are skipped, so heroes never show in the troop list.
					if (baseInfo != null && baseInfo is SoldierUpgradeInfo && !(baseInfo.researchInfo is HeroResearchInfo))
					{
						SoldierUpgradeInfo researchInfo = baseInfo as SoldierUpgradeInfo;
						
						TroopInfo troopInfo = new TroopInfo(researchInfo.soldierData, 0, false, researchInfo.researchInfo);
						
						Result.Add(troopInfo);
					}
				}
			}
		}
		
		List<TroopInfo> tempUnsortedTroopSummary = new List<TroopInfo>();
		List<TroopInfo> tempRecruitedTroopSummary = new List<TroopInfo>();
		
		// A stable split into recruited and not recruited. Entries built from research always pass
		// false to the constructor's recruited argument.
		for (int i = 0; i < Result.Count; i++)
		{
			if (Result[i].hasBeenRecruited)
			{
				tempRecruitedTroopSummary.Add(Result[i]);
			}
			else
			{
				tempUnsortedTroopSummary.Add(Result[i]);
			}
		}
		
		tempRecruitedTroopSummary.AddRange(tempUnsortedTroopSummary);
		return tempRecruitedTroopSummary;
	}
	
	/// <summary>
	/// Positions, rotates and scales the body sprite for specific unit types. All other types get
	/// the default offset and a 1.2 scale. A null sprite is ignored.
	/// </summary>
	private void AdjustSpriteById(UISprite sprite, EUnitTypeID id)
	{
		if (null == sprite)
		{
			return;
		}
		switch(id)
		{
		
			case EUnitTypeID.GuanYu:
			case EUnitTypeID.ZhangJiao:
			case EUnitTypeID.ChenGong:
			case EUnitTypeID.SunSX:
			case EUnitTypeID.SunCe:
				sprite.transform.localPosition = new Vector3(-83f, -202f);
				sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
				sprite.transform.localScale = new Vector3(1f, 1f, 1f);
				break;
			case EUnitTypeID.LiuBei:
				sprite.transform.localPosition = new Vector3(-456, -202f);
				sprite.transform.localRotation = new Quaternion(0, 180, 0, 0);
				sprite.transform.localScale = new Vector3(1f, 1f, 1f);
				break;
			case EUnitTypeID.ZhouYu:
			case EUnitTypeID.LuSu:
				sprite.transform.localPosition = new Vector3(-116f, -202f);
				sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
				sprite.transform.localScale = new Vector3(1f, 1f, 1f);
				break;
			default:
				sprite.transform.localPosition = new Vector3(-83f, -202f);
				sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
				sprite.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				break;
		}		
	}
	
	#region Tutorial
	/// <summary>
	/// Set by ResetTroopItemGrid to the last trainable row and cleared once the tutorial indicator
	/// has pointed at it.
	/// </summary>
	private Transform targetItemForTutorial;
	/// <summary>
	/// During the RecoveryHero step the tutorial target becomes the supply button. Otherwise it
	/// proceeds only during TrainTroops_Start, and only when this transporter's logical unit data
	/// matches the tutorial target id.
	/// </summary>
	private void Show_CheckTutorial(GameObject RelatedTransporter)
	{
		ETutorialOp op = ETutorialOp.None;
		int tutorialTargetID = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetID(ref op);
		
		if (op == ETutorialOp.RecoveryHero)
		{
			Transform target = SupplyTroopButton != null ? SupplyTroopButton.transform : null;
			if (target)
			{
				MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(target);
			}
			
			return;
		}
		
		//如果无教学，则至此退出
		if (tutorialTargetID <= 0 || op != ETutorialOp.TrainTroops_Start)
		{
			return;
		}
		
		Transporter transporter = RelatedTransporter != null ? RelatedTransporter.GetComponent<Transporter>() : null;
		
		// 主部队界面
		if (transporter != null && transporter.logicalUnit != null 
		    && transporter.logicalUnit.data == tutorialTargetID)
		{
			if (targetItemForTutorial != null)
			{
				// The tip wording depends on whether the logical unit is a hero transporter.
				string tipText = (transporter.logicalUnit is LogicalHeroTransporter) ? L10NUtil.SelectHeroTip : L10NUtil.SelectTroopTip;
				MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(targetItemForTutorial, Vector3.zero, tipText);
				
				targetItemForTutorial = null;
			}
		}
	}
	
	/// <summary>
	/// Both the change and supply buttons mark the RecoveryHero branch as accomplished.
	/// </summary>
	private void OnChangeTroopButtonClick_CheckTutorial()
	{
		MonoBehaviourSingleton<TutorialManager>.Instance.ForceBranchTutorialAccomplished(ETutorialOp.RecoveryHero);
	}
	
	private void OnSupplyTroopButtonClick_CheckTutorial()
	{
		MonoBehaviourSingleton<TutorialManager>.Instance.ForceBranchTutorialAccomplished(ETutorialOp.RecoveryHero);
	}
	#endregion
}
