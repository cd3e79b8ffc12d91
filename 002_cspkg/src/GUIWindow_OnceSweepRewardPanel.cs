/*
 * Shows the rewards of a single sweep. A caller either fills the grid with one
 * DropRewardController entry per dropped item or switches to the no-drop label. The caller also
 * sets the currency label and records which island was swept. Showing the window ends a pending
 * SweepIsland tutorial indicator. Closing it hides all popup tooltips and, if the swept island's
 * world map building is found and active, replays a click on it, so SetSweepIslandID has to be
 * called before the window closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindow_OnceSweepRewardPanel : GUIWindow 
{
	//Drop Items info panel prefab
	public GameObject dropItemPrefab;
	
	public UIGrid dropItemGrid;
	public UILabel dropCurrencyLable;
	public UILabel noDropItemLabel;
	
	private int sweepIslandID;
	
//---------------------------------------------------------------------------------
	public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive) {
		
		base.Show(target, priority, mode);
		Show_CheckTutorial();
	}
	
//---------------------------------------------------------------------------------	
	public override void CloseWindow(EWindowCloseType closeType = EWindowCloseType.Close)
	{
		GUIManager.Instance.GUICommonController.HideAllPopupTooltips(null,true,true);
		base.CloseWindow(closeType);
		
		// Looks up the button for the island stored by SetSweepIslandID; if that was never called
		// the id is still 0.
		IWorldMapBuildingButton islandBuildingButton = GUIManager.Instance.GUIModulesController.pveLevelsPanel.GetWorldMapBuildingButton(sweepIslandID);
		// The explicit cast turns a null button into null, which the next check handles.
		WorldMapBuilding worldMapBuilding = (WorldMapBuilding)islandBuildingButton;
		if(worldMapBuilding != null)
		{
			// Only a building that is active in the hierarchy is clicked, so a hidden map does not
			// react.
			if(worldMapBuilding.gameObject.activeInHierarchy == true)
			{
				// Runs the building's own click handling as if the player had tapped the swept
				// island.
				islandBuildingButton.ProcessClickEvent();
			}
		}
	}
	
//---------------------------------------------------------------------------------
	public void InitDropItemsGrid(List<DropItemInfo> dropItemList) {
		
		// Both widgets must be assigned for the old entries to be destroyed and the grid to
		// replace the no-drop label; otherwise new entries are added after whatever is already
		// there.
		if (dropItemGrid != null && noDropItemLabel != null) {
			dropItemGrid.gameObject.SetActive(true);
			GameObjectUtil.DestroyChildren(dropItemGrid.gameObject);
			noDropItemLabel.gameObject.SetActive(false);
		}
		
		// One prefab instance is added per DropItemInfo; an empty list leaves the grid empty but
		// visible.
		foreach (DropItemInfo dropItem in dropItemList) {
			
			if (dropItemPrefab != null) {
				GameObject dropItemObj = NGUITools.AddChild(dropItemGrid.gameObject, dropItemPrefab);
				//init each drop item
				if (dropItemObj != null) {
					DropRewardController dropItemController = dropItemObj.GetComponent<DropRewardController>();
					if (dropItemController != null) {
						// Hands the item data to the entry's controller; an entry without that
						// component stays as the prefab left it.
						dropItemController.Initialize(dropItem);	
					}
				}
			}
		}
		
		// Lays out the children once, after all of them have been added.
		dropItemGrid.Reposition();
	}
//---------------------------------------------------------------------------------
	public void SetDropCurrency(int currencyCount) {
		if (dropCurrencyLable != null) {
			// The count goes through StringUtil.FormatNumber instead of being shown raw.
			dropCurrencyLable.text = StringUtil.FormatNumber(currencyCount);
		}
	}
	
//---------------------------------------------------------------------------------
	public void SetSweepIslandID(int islandID)
	{
		sweepIslandID = islandID;
	}
	
//---------------------------------------------------------------------------------
	public void ShowNoDropItemLabel() {
		// Does nothing unless both widgets are assigned; otherwise hides the grid and shows the
		// localized no-drop text.
		if (dropItemGrid != null && noDropItemLabel != null) {
			dropItemGrid.gameObject.SetActive(false);
			noDropItemLabel.gameObject.SetActive(true);
			noDropItemLabel.text = L10NUtil.GetText("TID_PVE_SWEEP_NO_DROP_ITEM_GET");	
		}
	}
	
	
	
//---------------------------------------------------------------------------------
	//=================================================================================
	//          Tutorial
	//=================================================================================
	private void Show_CheckTutorial() {
		// The indicator is forced to finish only when the tutorial's current target step is the
		// island sweep; other steps are left as they are.
		ETutorialOp tutorialOp = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();

		// --> Tutorial
		if (tutorialOp == ETutorialOp.SweepIsland) {
			// Force close indicator
			MonoBehaviourSingleton<TutorialManager>.Instance.EventForceIndicatorFinish();
		}
		// <-- Tutorial
	}
	
}
