/*
 * Fills four help grids (stronger, richer, home defence, diamond) from data lists each time the
 * window is enabled, with one item prefab per entry, and writes a tips panel for a chosen
 * category. Show opens the window and may then switch it to the home defence page, either because
 * a static flag asks for it or because a tutorial step is active; in both cases it also sets a
 * private flag. RedirectTips reads that flag, and only ShowStrongerTips calls it, so the stronger
 * tips are replaced once by the home defence tips and the flag is then cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIWindow_PlayerHelpSystem : GUIWindow {
public UIGrid helpContentStrongerGrid;
public UIGrid helpContentRicherGrid;
public UIGrid helpContentHomeDefenceGrid;
public UIGrid helpContentDiamondGrid;

public GameObject helpItemPrefab;

public UILabel tipsQuestionLabel;
public UILabel tipsTitleLabel;
public UILabel tipsContentLabel;

public UIToggle strongerToggle;
public UIToggle richerToggle;
public UIToggle homeDefenceToggle;
public UIToggle diamondToggle;

public UIScrollView helpContentScrollView;

/// <summary>
/// Set by Show when the home defence page was forced; RedirectTips reads it and then clears it.
/// </summary>
private bool isShouldShowHomeDefenceTips;

public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Float)
{
	base.Show(target,priority,mode);
	CheckDefenseMode();
	Show_CheckTutorial();
}

protected void CheckDefenseMode()
{
    // The static flag is reset at once, so the forced page applies to this Show only and not to
    // later openings.
    if(PlayerHelpUtils.isShowPlayerHelpPanelFromDefenseMode)
    {
        PlayerHelpUtils.isShowPlayerHelpPanelFromDefenseMode = false;
        ShowHomeDefenseTogglePage();
        isShouldShowHomeDefenceTips = true;
    }
}

protected override void RegisterDelegates()
{
	base.RegisterDelegates();
}

protected override void UnRegisterDelegates()
{
	base.UnRegisterDelegates();

}

protected override void OnEnable()
{
	base.OnEnable();
	// All four grids are rebuilt on every enable so they reflect the current base;
	// AssembleHelpGrid removes old children first, so items do not pile up across openings.
	AssembleDiamondHelpItem();
	AssembleHomeDefenceHelpItem();
	AssembleRicherHelpItem();
	AssembleStrongerHelpItem();
}

private void AssembleStrongerHelpItem()
{
	List<PlayerHelpData> playerHelpDataList = DataManager.Instance.GetPlayerHelpStrongerDataList();
	AssembleHelpGrid(helpContentStrongerGrid,playerHelpDataList);
}

private void AssembleRicherHelpItem()
{
	List<PlayerHelpData> playerHelpDataList = DataManager.Instance.GetPlayerHelpRicherDataList();
	AssembleHelpGrid(helpContentRicherGrid,playerHelpDataList);
}

private void AssembleHomeDefenceHelpItem()
{
	List<PlayerHelpData> playerHelpDataList = DataManager.Instance.GetPlayerHelpHomeDefenceDataList();
	AssembleHelpGrid(helpContentHomeDefenceGrid,playerHelpDataList);
}

private void AssembleDiamondHelpItem()
{
	List<PlayerHelpData> playerHelpDataList = DataManager.Instance.GetPlayerHelpDiamondDataList();
	AssembleHelpGrid(helpContentDiamondGrid,playerHelpDataList);
}

private void AssembleHelpGrid(UIGrid inGrid , List<PlayerHelpData> helpDataList)
{
	// Children are destroyed before the null check, so a missing list or prefab leaves the grid
	// empty rather than stale, and only the log line follows.
	GameObjectUtil.DestroyChildren(inGrid.gameObject);
	if(helpDataList != null && helpItemPrefab != null)
	{
		for(int i = 0 ; i < helpDataList.Count ; i ++)
		{
			PlayerHelpData data = helpDataList[i];
			// Adds one child per data entry, in list order; a child without a
			// PlayerHelpItemController stays in the grid but shows no data.
			GameObject temp = NGUITools.AddChild(inGrid.gameObject , helpItemPrefab);
			if(temp != null)
			{
				PlayerHelpItemController itemController = temp.GetComponent<PlayerHelpItemController>();
				if(itemController != null)
				{
					itemController.SetItem(data);
				}
			}
		}
		// Runs after every child is added, so the grid lays them out once at their final count.
		GameObjectUtil.ForceUIGridReposition(inGrid);
	}
	else
	{
		WICore.InternalLog("Dev :Assemble " + inGrid.name + " Item Failed");
	}
}

public void ShowStrongerTips()
{
	PlayerHelpData item = DataManager.Instance.GetPlayerHelpStrongerTipsData();
	if(tipsQuestionLabel != null)
	{
		tipsQuestionLabel.text = L10NUtil.GetText(item.NameTID);
	}

	if(tipsTitleLabel != null)
	{
		tipsTitleLabel.text = L10NUtil.GetText(item.SubNameTID);
	}

	if(tipsContentLabel != null)
	{
		tipsContentLabel.text = L10NUtil.GetText(item.DescriptionTID);
	}

	// Scrolls the tips panel back to its start so the new text is not shown at the old scroll
	// offset.
	ResetScrollView();
	// When the flag is set, the labels just written are overwritten with the home defence tips.
	RedirectTips();
}

public void ShowRicherTips()
{
	PlayerHelpData item = DataManager.Instance.GetPlayerHelpRicherTipsData();
	if(tipsQuestionLabel != null)
	{
		tipsQuestionLabel.text = L10NUtil.GetText(item.NameTID);
	}
	
	if(tipsTitleLabel != null)
	{
		tipsTitleLabel.text = L10NUtil.GetText(item.SubNameTID);
	}
	
	if(tipsContentLabel != null)
	{
		tipsContentLabel.text = L10NUtil.GetText(item.DescriptionTID);
	}

	ResetScrollView();
}

public void ShowHomeDefenceTips()
{
	PlayerHelpData item = DataManager.Instance.GetPlayerHelpHomeDefenceTipsData();
	if(tipsQuestionLabel != null)
	{
		tipsQuestionLabel.text = L10NUtil.GetText(item.NameTID);
	}
	
	if(tipsTitleLabel != null)
	{
		tipsTitleLabel.text = L10NUtil.GetText(item.SubNameTID);
	}
	
	if(tipsContentLabel != null)
	{
		tipsContentLabel.text = L10NUtil.GetText(item.DescriptionTID);
	}
	
	ResetScrollView();
}

public void ShowDiamondTips()
{
	PlayerHelpData item = DataManager.Instance.GetPlayerHelpDiamondTipsData();
	if(tipsQuestionLabel != null)
	{
		tipsQuestionLabel.text = L10NUtil.GetText(item.NameTID);
	}
	
	if(tipsTitleLabel != null)
	{
		tipsTitleLabel.text = L10NUtil.GetText(item.SubNameTID);
	}
	
	if(tipsContentLabel != null)
	{
		tipsContentLabel.text = L10NUtil.GetText(item.DescriptionTID);
	}
	
	ResetScrollView();
}

protected void ResetScrollView()
{
	if(helpContentScrollView != null)
	{
		helpContentScrollView.ResetPosition ();
	}
}

protected void RedirectTips()
{
	if(isShouldShowHomeDefenceTips)
	{
		// The flag is cleared after the switch, so later stronger tips show normally.
		ShowHomeDefenceTips();
		isShouldShowHomeDefenceTips = false;
	}
}

private void  Show_CheckTutorial()
{
     ETutorialOp idTut = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
       // Any active tutorial target op other than None forces the home defence page, just as the
       // defence-mode flag does.
       if( idTut != ETutorialOp.None){
           ShowHomeDefenseTogglePage();
		   isShouldShowHomeDefenceTips = true;
       }
}

private void ShowHomeDefenseTogglePage()
{
    // Leaves exactly one toggle on: home defence is set first, then the other three are turned
    // off.
    homeDefenceToggle.value = true;
    strongerToggle.value = false;
    richerToggle.value = false;
    diamondToggle.value = false;
}
}
