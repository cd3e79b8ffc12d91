/*
 * Drives a building-picker panel that is shown and hidden by moving it on and off screen. The
 * panel holds groups of building buttons, and each group has its own tab. Show moves the panel
 * into view and refreshes every group. During a build step of the tutorial, it also selects the
 * tab holding the target building and points the tutorial indicator at that building's icon. While
 * that tutorial target is set, tab clicks are ignored. Show_Help does the same lookup for a unit
 * type and remembers the icon it pointed at, so that later tab clicks or closing clear only that
 * indicator.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

public class GUIWindow_CreateBuilding : GUIWindow
{
	public List<CreateBuildingGroup> createBuildingGroups;

	public UIPanel Root;
	public UISprite Bg1;
	public UISprite Bg2;
	public UIPanel Ecconomy;
	public UIPanel Defense;
	public UIPanel Support;

	/// <summary>
	/// Group of the current tutorial target, or None. Any other value makes OnTabButtonClicked
	/// return early; OnWindowClosed_CheckTutorial resets it.
	/// </summary>
	private EUnitGroup tutorialTargetGroupType;
	/// <summary>
	/// Icon that Show_Help last pointed the indicator at; it tells the help indicator apart from
	/// one set by the tutorial.
	/// </summary>
	private Transform playerHelpTargetTransform;

	// Constructor
	public GUIWindow_CreateBuilding()
	{

	}

	// Callbacks
	protected override void RegisterDelegates()
	{

	}

	protected override void UnRegisterDelegates()
	{

	}

	// Business Logic
	public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
	{
		GUIManager.Instance.AddOpenWindow(this, target, priority, mode);
		GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);

		SetMaskPanelVisible(true);

		// The panel stays in the scene and is shown or hidden by position: y 220 here, y -750 in
		// CloseWindow.
		Vector3 localPos = new Vector3(0.0f, 220.0f, 0.0f);
		base.gameObject.transform.localPosition = localPos;

		// Runs before UpdateGroupSelectState so the tab it selects is already set when every group
		// reloads.
		Show_CheckTutorial();
		BuildingItemButton.ResetAnimation();

		UpdateGroupSelectState(true);
		// The overrides in this class are empty, so the base handlers are registered here directly
		// and removed again in CloseWindow.
		base.RegisterDelegates();
	}

	public override void CloseWindow(EWindowCloseType closeType = EWindowCloseType.Close)
	{
		OnWindowClosed(closeType);
		GUIManager.Instance.RemoveOpenWindow(this);

		SetMaskPanelVisible(false);

		Vector3 localPos = new Vector3(0.0f, -750.0f, 0.0f);
		base.gameObject.transform.localPosition = localPos;

		base.UnRegisterDelegates();
	}

	protected override void OnWindowClosed(EWindowCloseType closeType)
	{
		base.OnWindowClosed(closeType);
		OnWindowClosed_CheckTutorial();
		OnWindowClosed_CheckHelp();
	}

	/// <summary>
	/// Stretches both backgrounds, and the clip width of the three group panels, to the root
	/// panel's width. The z component of an NGUI clip region is its width, so only z is replaced
	/// and the centre and height are kept.
	/// </summary>
	public void Initialize()
	{
		if (createBuildingGroups != null)
		{
			foreach (CreateBuildingGroup createBuildingGroup in createBuildingGroups)
			{
				createBuildingGroup.Initialize();
			}
		}

		if (Root != null)
		{
			if (Bg1 != null)
			{
				Bg1.width = (int)Root.width;
			}

			if (Bg2 != null)
			{
				Bg2.width = (int)Root.width;
			}

			if (Ecconomy != null)
			{
				Vector4 tmpVector4 = Ecconomy.baseClipRegion;
				tmpVector4.z = Root.width;
				Ecconomy.baseClipRegion = tmpVector4;
			}

			if (Defense != null)
			{
				Vector4 tmpVector4 = Defense.baseClipRegion;
				tmpVector4.z = Root.width;
				Defense.baseClipRegion = tmpVector4;
			}

			if (Support != null)
			{
				Vector4 tmpVector4 = Support.baseClipRegion;
				tmpVector4.z = Root.width;
				Support.baseClipRegion = tmpVector4;
			}
		}
	}

	public void OnTabButtonClicked()
	{
		// A true result means a tutorial target is set, so the tab stays as the tutorial chose it
		// and any help indicator is kept.
		if (OnTabButtonClicked_CheckTutorial())
		{
			return;
		}

		OnTabButtonClicked_CheckHelp();

		UpdateGroupSelectState(false);
	}

	private void UpdateGroupSelectState(bool reloadData)
	{
		if (createBuildingGroups != null)
		{
			foreach (CreateBuildingGroup createBuildingGroup in createBuildingGroups)
			{
				createBuildingGroup.UpdateSelectState(reloadData);
			}
		}
	}

	private void SetGroupSelected(EUnitGroup groupType)
	{
		if (createBuildingGroups != null)
		{
			foreach (CreateBuildingGroup createBuildingGroup in createBuildingGroups)
			{
				if (createBuildingGroup.groupType == groupType)
				{
					createBuildingGroup.SetToggleTabChecked(true);
				}
			}
		}
	}

	// Tutorial Support
	private void Show_CheckTutorial()
	{
		ETutorialOp op = ETutorialOp.None;
		// Type IDs of zero or less mean there is no building target.
		int typeID = TutorialManager.Instance.GetTargetID(ref op);

		if (typeID <= 0)
		{
			return;
		}

		if (op != ETutorialOp.Build_Start && op != ETutorialOp.Build_Finish)
		{
			return;
		}

		// Button info is refreshed first because the icon lookup below reads from those buttons.
		ForceUpdateButtonInfo();

		tutorialTargetGroupType = EUnitGroup.None;
		string buildingNameL10N = null;
		Transform targetIndicatorTransform = GetTargetBuildingTransform(typeID, ref tutorialTargetGroupType, ref buildingNameL10N);
		if (targetIndicatorTransform != null)
		{
			SetGroupSelected(tutorialTargetGroupType);
			TutorialManager.Instance.IndicatorPointTo(targetIndicatorTransform, new Vector3(0.0f, 0.0f, 0.0f), L10NUtil.GetCreateBuildingTip(buildingNameL10N), false, true, 0.0f, 0.0f, -140.0f);
		}
	}


	private void ForceUpdateButtonInfo()
	{
		if (createBuildingGroups != null)
		{
			for (int i = 0; i < createBuildingGroups.Count; ++i)
			{
				CreateBuildingGroup group = createBuildingGroups[i];
				group.ForceUpdateButtonInfo();
			}
		}
	}

	// @retval: True if need return
	private bool OnTabButtonClicked_CheckTutorial()
	{
		if (tutorialTargetGroupType != EUnitGroup.None)
		{
			return true;
		}

		return false;
	}

	private void OnWindowClosed_CheckTutorial()
	{
		// Cleared before the op check, so tab clicks work again even when the tutorial has left
		// its build step.
		tutorialTargetGroupType = EUnitGroup.None;

		ETutorialOp op = ETutorialOp.None;
		TutorialManager.Instance.GetTargetID(ref op);
		if (op != ETutorialOp.Build_Start && op != ETutorialOp.Build_Finish)
		{
			return;
		}

		// The indicator goes back to the add-building navigation button only when no unit is in
		// preview state.
		LogicalUnit whiteBuilding = OperationUtil.GetCurrentPreviewStateUnit();
		if (whiteBuilding == null)
		{
			Transform addButtonTarget = TutorialUtil.GetNaviButton(ENavButtonType.AddBuilding);
			if (addButtonTarget != null)
			{
				TutorialManager.Instance.IndicatorPointTo(addButtonTarget, new Vector3(0.0f, 0.0f, 0.0f), L10NUtil.ClickBuildingButton);
			}
		}
	}

	/// <summary>
	/// Asks each group, in list order, for the icon of typeID. The first group that returns one
	/// wins and writes its groupType. If none matches, the method returns null and groupType keeps
	/// the value passed in.
	/// </summary>
	private Transform GetTargetBuildingTransform(int typeID, ref EUnitGroup groupType, ref string nameL10N)
	{
		Transform tmpTransform = null;

		if (createBuildingGroups != null)
		{
			for (int i = 0; i < createBuildingGroups.Count; ++i)
			{
				CreateBuildingGroup group = createBuildingGroups[i];
				tmpTransform = group.GetBuildingIconTransform(typeID, ref nameL10N);
				if (tmpTransform != null)
				{
					groupType = group.groupType;
					return tmpTransform;
				}
			}
		}

		return null;
	}

	// Show Help
	public void Show_Help(EUnitTypeID unitTypeID, float indicatorDuration)
	{
		ForceUpdateButtonInfo();
		EUnitGroup groupType = EUnitGroup.None;
		string unitName = null;
		Transform tmpTransform = GetTargetBuildingTransform((int)unitTypeID, ref groupType, ref unitName);
		if (tmpTransform != null)
		{
			SetGroupSelected(groupType);
			// The tab is selected before Show, whose UpdateGroupSelectState(true) then reloads
			// every group with that selection.
			Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
			TutorialManager.Instance.IndicatorPointTo(tmpTransform, new Vector3(0.0f, 0.0f, 0.0f), L10NUtil.GetCreateBuildingTip(unitName), false, true, indicatorDuration, 0.0f, 0.0f);
			playerHelpTargetTransform = tmpTransform;
		}
	}

	private void OnTabButtonClicked_CheckHelp()
	{
		ClearIndicatorForHelp();
	}

	private void OnWindowClosed_CheckHelp()
	{
		ClearIndicatorForHelp();
	}

	public void ClearIndicatorForHelp()
	{
		// The indicator is reset only if it still points at the help target. If the tutorial has
		// moved it elsewhere, that indicator and the stored target are left alone.
		if (playerHelpTargetTransform != null && playerHelpTargetTransform == TutorialManager.Instance.GetIndicatorTarget())
		{
			TutorialManager.Instance.IndicatorPointTo(null, new Vector3(0.0f, 0.0f, 0.0f));
			playerHelpTargetTransform = null;
		}
	}

}
