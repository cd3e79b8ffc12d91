/*
 * Builds the officer recruit window, which lists every hero from DataManager's officer data in two
 * grids: generals go to the military grid, all others to the civil grid. UpdateRecruitPanelInfo
 * rebuilds both grids in three passes, so heroes that can be recruited now come first, recruited
 * ones next and the rest last, and then picks which tab to show. While the tutorial manager has a
 * target operation, the same passes record the first matching button as the tutorial target, and
 * the tab choice follows that target instead. The tab handlers, the tutorial checks and the
 * window-close reset share a set of flags that live for one opening of the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindow_Recruit : GUIWindow
{
	#region Recruit Panel
	public UIButton militaryPageButton;
	public GameObject militaryPageSelected;
	public GameObject militaryPageNotSelected;
	public GameObject militaryRecruitPanel;
	public UIScrollView militaryScrollView;
	public UIGrid militaryGrid;
	public GameObject militaryItemPrefab;

	public UIButton civilPageButton;
	public GameObject civilPageSelected;
	public GameObject civilPageNotSelected;
	public GameObject civilRecruitPanel;
	public UIScrollView civilyScrollView;
	public UIGrid civilGrid;
	public GameObject civilItemPrefab;

	public RecruitFeedback recruitFeedBack;
	public UILabel officersInBattleInfo;
	public UILabel currentTokenNum;
	#endregion

	#region New Tutorial
	// make sure that the pannel will be switched to civil one
	private bool forcePanelSwitchToCivil = false;

	// tutorial target points
	private bool recruitTargetFound = false;
	/// <summary>
	/// Each TargetFound flag turns true once the first matching item is handed to the tutorial
	/// manager, so later items in the same rebuild are skipped; OnWindowClosed_CheckTutorial clears
	/// them.
	/// </summary>
	private bool upgradeTargetFound = false;
	private bool bookCombineTargetFound = false;
	private bool civilTargetFound = false;

	// whether the target is general or not
	private bool recruitTargetIsGeneral = false;
	/// <summary>
	/// Read by SwitchTab_CheckTutorial: true opens the military tab, false the civil one, so a step
	/// whose target was never found falls back to the civil tab.
	/// </summary>
	private bool upgradeTargetIsGeneral = false;
	private bool bookCombineTargetIsGeneral = false;

	// whether the recruit tab clicked event fired at least once
	private bool tabHasSwitched = false;
	#endregion

	protected override void Start ()
	{
		base.Start ();
	}

	#region Recruit Panel
	/// <summary>
	/// Shows the military page and panel and hides the civil ones; it runs both from the page
	/// button and from SwitchRecruitTab.
	/// </summary>
	void OnMilitaryRecruitButtonClick()
	{
		if( militaryPageSelected != null )
		{
			militaryPageSelected.SetActive( true );
		}

		if( militaryPageNotSelected != null )
		{
			militaryPageNotSelected.SetActive( false );
		}

		if( militaryRecruitPanel != null )
		{
			militaryRecruitPanel.SetActive( true );

			militaryGrid.Reposition();
		}

		// 重绘星级UI
		OfficerItem[] officerItemArray = militaryGrid.GetComponentsInChildren<OfficerItem>();
		if( officerItemArray != null )
		{
			foreach( OfficerItem officerItem in officerItemArray )
			{
				officerItem.RepositionStarGrid();
			}
		}

		if( civilPageSelected != null )
		{
			civilPageSelected.SetActive( false );
		}

		if( civilPageNotSelected != null )
		{
			civilPageNotSelected.SetActive( true );
		}

		if( civilRecruitPanel != null )
		{
			civilRecruitPanel.SetActive( false );
		}

		// CHECK: Tag = TutorialPostEventCheck = ETutorialPostEvent.Action_OnMilitaryRecruitButtonClick
		OnMilitaryRecruitButtonClick_CheckTutorial();
	}

	// 内政征召部按钮回调
	void OnCivileRecruitButtonClick()
	{
		// Mirror of OnMilitaryRecruitButtonClick with the two sides swapped, so changes to one
		// usually belong in both.
		if( civilPageSelected != null )
		{
			civilPageSelected.SetActive( true );
		}

		if( civilPageNotSelected != null )
		{
			civilPageNotSelected.SetActive( false );
		}

		if( civilRecruitPanel != null )
		{
			civilRecruitPanel.SetActive( true );

			civilGrid.Reposition();
		}

		// 重绘星级UI
		OfficerItem[] officerItemArray = civilGrid.GetComponentsInChildren<OfficerItem>();
		if( officerItemArray != null )
		{
			foreach( OfficerItem officerItem in officerItemArray )
			{
				officerItem.RepositionStarGrid();
			}
		}

		if( militaryPageSelected != null )
		{
			militaryPageSelected.SetActive( false );
		}

		if( militaryPageNotSelected != null )
		{
			militaryPageNotSelected.SetActive( true );
		}

		if( militaryRecruitPanel != null )
		{
			militaryRecruitPanel.SetActive( false );
		}

		// CHECK: Tag = TutorialPostEventCheck = ETutorialPostEvent.Action_OnCivileRecruitButtonClick
		OnCivileRecruitButtonClick_CheckTutorial();
	}

	/// <summary>
	/// Destroys both grids' children and refills them. Because items are appended in pass order,
	/// each grid lists recruitable heroes, then recruited ones, then the rest, each group in
	/// HeroInfoList order.
	/// </summary>
	public void UpdateRecruitPanelInfo()
	{
		bool militaryPanelHasUnrecruited = false;
		bool civilPanelHasUnrecruited = false;

		// 清空上一次数据
		GameObjectUtil.DestroyChildren(militaryGrid.gameObject);
		GameObjectUtil.DestroyChildren(civilGrid.gameObject);

		// Holds the IDs placed by the first two passes so the third adds only leftover heroes.
		// Dictionary.Add throws on a repeated key, so each hero ID must reach Add at most once.
		Dictionary<int, bool> heroInfoTable = new Dictionary<int, bool>();
		heroInfoTable.Clear();

		// 首先遍历所有武将，将满足征召条件的添加到非征召列
		for( int i = 0; i < DataManager.Instance.officerData.HeroInfoList.Count; i ++ )
		{
			HeroInfo heroInfo = DataManager.Instance.officerData.HeroInfoList[i];
			if( ! heroInfo.HasBeenRecruited )
			{
				// A hero is recruitable when the bag holds a soul prop whose ID matches its
				// recruit-cost soul and whose count is at least the cost; with a cost of 10,
				// holding 12 qualifies and holding 9 does not.
				List<PropInfo> propInfoEachType = DataManager.Instance.GetBagPropInfoList(EPropType.EP_Soul);
				foreach( PropInfo itemPropInfo in propInfoEachType )
				{
					int itemID = (int)LogicalTypes.PropNameToPropID( heroInfo.HeroStarData.GetRecruitCostSoulName() );
					if( itemID == itemPropInfo.propID && itemPropInfo.propCount >= heroInfo.HeroStarData.GetRecruitCostSoulNum() )
					{
						OfficerItem itemObj = null;

						if( heroInfo.IsGeneral() )
						{
							GameObject item = NGUITools.AddChild( militaryGrid.gameObject, militaryItemPrefab );
							if( item != null )
							{
								itemObj = item.transform.GetComponent<OfficerItem>();
								itemObj.SetOfficerItemInfo( heroInfo.ID );
								// These two flags feed the tab choice at the end of the rebuild.
								militaryPanelHasUnrecruited = true;

								itemObj.heroInfoLvUpManager = GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow;
								itemObj.heroRecruitManager = this;
							}
						}
						else
						{
							GameObject item = NGUITools.AddChild( civilGrid.gameObject, civilItemPrefab );
							if( item != null )
							{
								itemObj = item.transform.GetComponent<OfficerItem>();
								itemObj.SetOfficerItemInfo( heroInfo.ID );
								civilPanelHasUnrecruited = true;

								itemObj.heroInfoLvUpManager = GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow;
								itemObj.heroRecruitManager = this;
							}
						}
						heroInfoTable.Add( heroInfo.ID, true );

						// CHECK: Tag = TutorialPostEventCheck = ETutorialPostEvent.UpdateRecruitPanelInfo()
						UpdateRecruitPanelInfo_CanBeRecuited_CheckTutorial(itemObj, heroInfo);
					}
				}
			}
		}

		// 遍历已征召的武将添加到列表
		for( int i = 0; i < DataManager.Instance.officerData.HeroInfoList.Count; i ++ )
		{
			HeroInfo heroInfo = DataManager.Instance.officerData.HeroInfoList[i];
			if( heroInfo.HasBeenRecruited )
			{

				OfficerItem itemObj = null;

				// 如果是主城武将
				if( heroInfo.IsGeneral() )
				{
					GameObject item = NGUITools.AddChild( militaryGrid.gameObject, militaryItemPrefab );
					if( item != null )
					{
						itemObj = item.transform.GetComponent<OfficerItem>();
						itemObj.SetOfficerItemInfo( heroInfo.ID );

						itemObj.heroInfoLvUpManager = GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow;
						itemObj.heroRecruitManager = this;
					}
				}
				else
				{
					GameObject item = NGUITools.AddChild( civilGrid.gameObject, civilItemPrefab );
					if( item != null )
					{
						itemObj = item.transform.GetComponent<OfficerItem>();
						itemObj.SetOfficerItemInfo( heroInfo.ID );

						itemObj.heroInfoLvUpManager = GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow;
						itemObj.heroRecruitManager = this;
					}
				}
				heroInfoTable.Add( heroInfo.ID, true );

				// CHECK: Tag = TutorialPostEventCheck = ETutorialPostEvent.UpdateRecruitPanelInfo()
				UpdateRecruitPanelInfo_HasBeenRecuited_CheckTutorial(itemObj, heroInfo);
			}
		}
		
		// 遍历剩余的武将添加到征召列
		for( int i = 0; i < DataManager.Instance.officerData.HeroInfoList.Count; i ++ )
		{
			HeroInfo heroInfo = DataManager.Instance.officerData.HeroInfoList[i];
			if( ! heroInfoTable.ContainsKey( heroInfo.ID ) )
			{
				if( heroInfo.IsGeneral() )
				{
					GameObject item = NGUITools.AddChild( militaryGrid.gameObject, militaryItemPrefab );
					if( item != null )
					{
						OfficerItem itemObj = item.transform.GetComponent<OfficerItem>();
						itemObj.SetOfficerItemInfo( heroInfo.ID );

						itemObj.heroInfoLvUpManager = GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow;
						itemObj.heroRecruitManager = this;
					}
				}
				else
				{
					GameObject item = NGUITools.AddChild( civilGrid.gameObject, civilItemPrefab );
					if( item != null )
					{
						OfficerItem itemObj = item.transform.GetComponent<OfficerItem>();
						itemObj.SetOfficerItemInfo( heroInfo.ID );

						itemObj.heroInfoLvUpManager = GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow;
						itemObj.heroRecruitManager = this;
					}
				}
			}
		}

		// CHECK: Tag = TutorialSwitchTabCheck = ETutorialSwitchTab.Start_SwitchRecruitTab
		if( SwitchTab_CheckTutorial() )
		{
			SwitchRecruitTab( ! militaryPanelHasUnrecruited && civilPanelHasUnrecruited || forcePanelSwitchToCivil );
			forcePanelSwitchToCivil = false;
		}
	}

	// make sure that the pannel will be switched to civil one
	public void ForcePanelSwitchToCivil()
	{
		// One-shot request, used by the next rebuild that reaches its own tab choice.
		forcePanelSwitchToCivil = true;
	}

	// switch the tab of the recruit panel
	private void SwitchRecruitTab( bool switchToCivileTab )
	{
		// switch the pannel
		militaryRecruitPanel.SetActive( ! switchToCivileTab );
		civilRecruitPanel.SetActive( switchToCivileTab );

		// switch the tab
		if( switchToCivileTab )
		{
			// The click handler called next sets the panels and repositions again, and also drives
			// the tab-click tutorial event once tabHasSwitched is set.
			civilGrid.Reposition();
			
			// CHECK: Tag = TutorialPostEventCheck = ETutorialPostEvent.Action_SwitchCivileRecruitTab
			OnCivileRecruitButtonClick();
		}
		else
		{
			militaryGrid.Reposition();
			
			// CHECK: Tag = TutorialPostEventCheck = ETutorialPostEvent.Action_SwitchMilitaryRecruitTab
			OnMilitaryRecruitButtonClick();
		}
	}
	#endregion

	#region Overwrite Base Methods: Show, OnWindowClosed, RegisterDelegates, UnRegisterDelegates
	public override void Show ( GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive )
	{
		base.Show (target, priority, mode);
		
		// Every Show asks the online client for all officers' data.
		OnlineClient.Instance.OnlineRequest_Home_AllOfficersInfo();
	}

	protected override void RegisterDelegates()
	{
		base.RegisterDelegates ();
		
		// Each Add here has a matching Remove in UnRegisterDelegates with the same handler.
		if( militaryPageButton != null )
		{
			EventDelegate.Add( militaryPageButton.onClick, OnMilitaryRecruitButtonClick );
		}
		
		if( civilPageButton != null )
		{
			EventDelegate.Add( civilPageButton.onClick, OnCivileRecruitButtonClick );
		}
	}
	
	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates ();
		
		if( militaryPageButton != null )
		{
			EventDelegate.Remove( militaryPageButton.onClick, OnMilitaryRecruitButtonClick );
		}
		
		if( civilPageButton != null )
		{
			EventDelegate.Remove( civilPageButton.onClick, OnCivileRecruitButtonClick );
		}
	}

	protected override void OnWindowClosed(EWindowCloseType closeType)
	{
		// After the base close, the tutorial state is reset so the next opening searches for
		// targets and counts tab clicks afresh.
		base.OnWindowClosed (closeType);

		// CHECK: Tag = TutorialPostEventCheck = ETutorialPostEvent.OnWindowClosed_GUIWindow_HeroRecruit
		OnWindowClosed_CheckTutorial(closeType);
	}
	#endregion


	#region Tutorial
	// CHECK: Tag = TutorialPostEventCheck = ETutorialPostEvent.UpdateRecruitPanelInfo()::: A_CanBeRecruited
	private void UpdateRecruitPanelInfo_CanBeRecuited_CheckTutorial(OfficerItem officerItem, HeroInfo heroInfo)
	{
		// Nothing is recorded while a tutorial step is pending.
		if( MonoBehaviourSingleton<TutorialManager>.Instance.IsTutorialPending() )
			return;

		ETutorialOp tutorialTarget = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();

		// Null when the item was not created or has no recruit button; both checks below then
		// fail.
		Transform recruitButton = ( officerItem != null && officerItem.recruitButton != null ) ? officerItem.recruitButton.transform : null;
		
		// recruit button
		if( recruitButton != null && tutorialTarget == ETutorialOp.Recruit && recruitTargetFound == false )
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(recruitButton);
			recruitTargetFound = true;

			if( heroInfo != null )
			{
				recruitTargetIsGeneral = heroInfo.IsGeneral();
			}
			else
			{
				recruitTargetIsGeneral = false;
			}
		}
		
		// For this step only non-general heroes qualify, which matches SwitchTab_CheckTutorial
		// always opening the civil tab for it.
		if( recruitButton != null && tutorialTarget == ETutorialOp.CivilHero_NotRecruited_CanBeRecruited && civilTargetFound == false && heroInfo != null && ! heroInfo.IsGeneral() )
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(recruitButton);
			civilTargetFound = true;
		}
	}

	// CHECK: Tag = TutorialPostEventCheck = ETutorialPostEvent.UpdateRecruitPanelInfo()::: B_HasBeenRecuited
	private void UpdateRecruitPanelInfo_HasBeenRecuited_CheckTutorial(OfficerItem officerItem, HeroInfo heroInfo)
	{
		if( MonoBehaviourSingleton<TutorialManager>.Instance.IsTutorialPending() )
			return;

		ETutorialOp tutorialTarget = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();

		// strengthen button

		EHeroUpgradeLimit heroUpgradeLimit = EHeroUpgradeLimit.None;
		
		// The upgrade target is the first recruited hero whose level or star upgrade check passes
		// for the current step; heroUpgradeLimit is not read afterwards.
		if( ( tutorialTarget == ETutorialOp.HeroUpgradeLevel && upgradeTargetFound == false && OperationUtil.CanHeroUpgradeLevel(heroInfo, ref heroUpgradeLimit) )
		   || ( tutorialTarget == ETutorialOp.HeroUpgradeStar && upgradeTargetFound == false && OperationUtil.CanHeroUpgradeStar(heroInfo, ref heroUpgradeLimit) ) )
		{
			Transform strengthenButton = ( officerItem != null && officerItem.strengthenButton != null ) ? officerItem.strengthenButton.transform : null;
			
			if( strengthenButton != null )
			{
				MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(strengthenButton);
				upgradeTargetFound = true;
				
				if( heroInfo != null )
				{
					upgradeTargetIsGeneral = heroInfo.IsGeneral();
				}
				else
				{
					upgradeTargetIsGeneral = false;
				}
				
				// The scroll view is picked by the same side the tab choice will open, so the
				// target item is placed in view there.
				UIScrollView scrollView = heroInfo.IsGeneral() ? militaryScrollView : civilyScrollView;
				if( scrollView != null )
				{
					NGUIUtils.RestrictWithinView(scrollView, officerItem.transform);
				}
			}
		}

		// combine book

		int unusedOutParam0 = 0;
		int unusedOutParam1 = 0;
		
		// The book-combine step also points at the strengthen button; the two values passed by ref
		// are not read.
		if( tutorialTarget == ETutorialOp.BookCombine && bookCombineTargetFound == false && OperationUtil.CanHeroCombineBook(heroInfo, ref unusedOutParam0, ref unusedOutParam1) )
		{
			Transform strengthenButton = ( officerItem != null && officerItem.strengthenButton != null ) ? officerItem.strengthenButton.transform : null;
			
			if( strengthenButton != null )
			{
				MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(strengthenButton);
				bookCombineTargetFound = true;

				if( heroInfo != null )
				{
					bookCombineTargetIsGeneral = heroInfo.IsGeneral();
				}
				else
				{
					bookCombineTargetIsGeneral = false;
				}
			}
		}
	}

	// CHECK: Tag = TutorialPostEventCheck = ETutorialPostEvent.Update()
	private bool SwitchTab_CheckTutorial()
	{
		// Returning true while pending lets UpdateRecruitPanelInfo make its normal tab choice.
		if( MonoBehaviourSingleton<TutorialManager>.Instance.IsTutorialPending() )
			return true;

		ETutorialOp tutorialTarget = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();

		// Each tutorial step opens the tab holding its recorded target and returns false so the
		// caller skips its own choice.
		if( tutorialTarget == ETutorialOp.Recruit )
		{
			SwitchRecruitTab( ! recruitTargetIsGeneral );
			return false;
		}
		
		if( tutorialTarget == ETutorialOp.HeroUpgradeLevel || tutorialTarget == ETutorialOp.HeroUpgradeStar )
		{
			SwitchRecruitTab( ! upgradeTargetIsGeneral );
			return false;
		}

		if( tutorialTarget == ETutorialOp.BookCombine )
		{
			SwitchRecruitTab( ! bookCombineTargetIsGeneral );
			return false;
		}

		if( tutorialTarget == ETutorialOp.CivilHero_NotRecruited_CanBeRecruited )
		{
			SwitchRecruitTab( true );
			return false;
		}

		// No tab-related step is active, so the caller decides.
		return true;
	}

	private void OnMilitaryRecruitButtonClick_CheckTutorial()
	{
		// Only tab switches after the first one since opening reach EventRecruitTabClicked.
		if( tabHasSwitched == true )
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.EventRecruitTabClicked();
		}
		
		tabHasSwitched = true;
	}

	private void OnCivileRecruitButtonClick_CheckTutorial()
	{
		if( tabHasSwitched == true )
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.EventRecruitTabClicked();
		}
		
		tabHasSwitched = true;
	}

	private void OnWindowClosed_CheckTutorial(EWindowCloseType closeType)
	{
		// forcePanelSwitchToCivil is not part of this reset and keeps its value across closes.
		recruitTargetFound = false;
		upgradeTargetFound = false;
		bookCombineTargetFound = false;
		civilTargetFound = false;
		recruitTargetIsGeneral = false;
		upgradeTargetIsGeneral = false;
		bookCombineTargetIsGeneral = false;
		tabHasSwitched = false;
	}
	#endregion
}
