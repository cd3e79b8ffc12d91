/*
 * Sets up one help row. SetItem parses the entry's type strings, works out a status from the
 * player's base (build, upgrade, open panel, world map or disable), then picks the title and
 * description and wires the action button for that status. The steps must run in this order
 * because the text and button methods read only itemStatus and the fields set before them. A click
 * closes the help window and then focuses a building, opens the build window, opens a panel or
 * moves to the world map. On the world map without the main base loaded, the action is deferred to
 * a PlayerBaseGUIController event after returning home.
 */
using UnityEngine;
using System;

public class PlayerHelpItemController : MonoBehaviour {
	
public UILabel helpTileLabel;
public UILabel helpDescribeLabel;
public UIButton actionBtn;

public UISprite actionBtnBGSprite;
public UISprite actionBtnNameSprite;
public UISprite actionBtnMaskSprite;

/// <summary>
/// Parsed config; the status checks for Upgrade and Build consult targetGroupType only when
/// targetID is None.
/// </summary>
private EActionType actionType;
private EUnitGroup targetGroupType;
private EUnitTypeID targetID;
private EUIInterfaceType uiInterfaceType;
/// <summary>
/// Unit type to place when the status is Build; it comes either from targetID or from the group's
/// quickest unit to build.
/// </summary>
private EUnitTypeID buildTargetType;

/// <summary>
/// Set by CheckStatusInOpenPanelState; only the default branch of PlayerHelpOpenPanel uses it.
/// </summary>
private GUIWindow targetUIInterface;//Target Window Class
private EPlayerHelpItemStatus itemStatus;

//Data
private int targetBuildingIndex = -1;
private string nameTID = string.Empty;
private string descriptionTID = string.Empty;

private string upgradeTitleTID = string.Empty;
private string upgradeDescribeTID = string.Empty;
private string buildTitleTID = string.Empty;
private string buildDescribeTID = string.Empty;
private string disableTitleTID = string.Empty;
private string disableDescribeTID = string.Empty;

public void SetItem(PlayerHelpData data)
{
	InitializeItem(data);
	CheckActionBtnStatus();
	SetTitleByStatus();
	SetDescribeByStatus();
	SetActionBtnByStatus();
}

protected void InitializeItem(PlayerHelpData data)
{
	// On the first failed parse the method warns and returns before copying any text ID, so on a
	// fresh item those stay empty and the enums after the failing one are not assigned.
	if(!LogicalTypes.TryParseToEnum(data.ActionType, out actionType))
	{
		WICore.InternalWarning("Dev: ActionType:" + data.ActionType + " Config Error ,Please Check Help.csv");
		return ;
	}
	
	if(!LogicalTypes.TryParseToEnum(data.TargetGroupType, out targetGroupType))
	{
		WICore.InternalWarning("Dev: TargetGroupType:" + data.TargetGroupType + " Config Error ,Please Check Help.csv");
		return;
	}
	
	if(!LogicalTypes.TryParseToEnum(data.TargetID, out targetID))
	{
		WICore.InternalWarning("Dev: TargetID:" + data.TargetID + " Config Error ,Please Check Help.csv");
		return;
	}
	
	if(!LogicalTypes.TryParseToEnum(data.UIInterfaceType , out uiInterfaceType))
	{
		WICore.InternalWarning("Dev: UIInterfaceType:" + data.UIInterfaceType + " Config Error ,Please Check Help.csv");
		return;
	}
	nameTID = data.NameTID;
	descriptionTID = data.DescriptionTID;
	upgradeTitleTID = data.UpgradeTitleTID;
	upgradeDescribeTID = data.UpgradeDescriptionTID;
	buildTitleTID = data.BuildTitleTID;
	buildDescribeTID = data.BuildDescriptionTID;
	disableTitleTID = data.DisableTitleTID;
	disableDescribeTID = data.DisableDescriptionTID;
}

protected void CheckActionBtnStatus()
{
	// The action type alone picks which check runs; None and unlisted values leave itemStatus as
	// it was.
	switch(actionType)
	{
		case EActionType.None:
			break;
		case EActionType.BuildUpgrade:
			CheckStatusInBuildUpgradeState();
			break;
		case EActionType.Upgrade:
			CheckStatusInUpgradeState();
			break;
		case EActionType.Build:
			CheckStatusInBuildState();
			break;
		case EActionType.OpenPanel:
			CheckStatusInOpenPanelState();
			break;
		case EActionType.WorldMap:
			itemStatus = EPlayerHelpItemStatus.WorldMap;
			break;
		default:
			break;
	}
}

protected void CheckStatusInBuildUpgradeState()
{
	CheckItemStatusOnBuilding(targetID);
}

protected void CheckStatusInUpgradeState()
{
	// A specific target takes priority over the group. None falls back to the group rule, HQ uses
	// its own upgrade check, and every other type goes through CheckItemStatusOnBuilding.
	switch(targetID)
	{
		case EUnitTypeID.None:
			CheckStatusInUpgradeStateByTargetGroupType();
			break;
		case EUnitTypeID.HQ:
			if(PlayerBaseProxy.CanUpgradeHQ())
			{
				targetBuildingIndex = PlayerBaseProxy.GetBuildingIndexByTypeID((int)targetID);
				itemStatus = EPlayerHelpItemStatus.Upgrade;
			}
			else
			{
				itemStatus = EPlayerHelpItemStatus.Disable;
			}
			break;
		default:
			CheckItemStatusOnBuilding(targetID);
			break;
	}
}

protected void CheckStatusInUpgradeStateByTargetGroupType()
{
	switch(targetGroupType)
	{
		case EUnitGroup.None:
			break;
		case EUnitGroup.Economy:
			//No Economy Unit 
			break;
		case EUnitGroup.Defense:
			// Takes the defense building with the shortest build time and checks its next level;
			// for example, a level 3 building is tested against the HQ requirement for level 4.
			MapObjectData data = PlayerBaseProxy.GetDefenseBuildingWithMinBuildTime();
			if(data == null || !PlayerHelpUtils.CanUpgradeBuilding(data.data , (data.lvl+1)))
			{
				//No defense Unit or Not meet the up condition. 
				itemStatus = EPlayerHelpItemStatus.Disable;
			}
			else
			{
				itemStatus = EPlayerHelpItemStatus.Upgrade;
				targetBuildingIndex = data.build_index;
			}
			break;
		case EUnitGroup.Support:
			break;
		default:
			break;
	}
}

protected void CheckStatusInBuildState()
{
	switch(targetID)
	{
		// Only group-based targets are handled; a concrete targetID leaves itemStatus unchanged
		// here.
		case EUnitTypeID.None : 
			CheckStatusInBuildStateByTargetGroupType();
			break;
		default:
			break;
	}
}

private void CheckStatusInBuildStateByTargetGroupType()
{
	switch(targetGroupType)
	{
		case EUnitGroup.None:
			break;
		case EUnitGroup.Economy:
			break;
		case EUnitGroup.Defense:
			// From the defense units the player may still create, picks the one with the shortest
			// level-1 build time; None means none can be created, which gives Disable.
			buildTargetType = PlayerHelpUtils.GetUnitWithMinBuildTime(EUnitGroup.Defense);
			if(buildTargetType != EUnitTypeID.None)
			{
				itemStatus = EPlayerHelpItemStatus.Build;
			}
			else
			{
				itemStatus = EPlayerHelpItemStatus.Disable;
			}
			break;
		case EUnitGroup.Support:
			break;
		default:
			break;
	}
}

private void CheckStatusInOpenPanelState()
{
	// Status starts as OpenPanel and is lowered to Disable only for Research when no building of
	// the checked type ID exists.
	itemStatus = EPlayerHelpItemStatus.OpenPanel;
	switch(uiInterfaceType)
	{
		case EUIInterfaceType.None:
			break;
		case EUIInterfaceType.Research:
			if(PlayerBaseProxy.BuildingExist(1000018))
			{
				targetUIInterface = GUIManager.Instance.GUIPlayerBaseController.ResearchUpgradeWindow;
			}
			else
			{
				itemStatus = EPlayerHelpItemStatus.Disable;
			}
			break;
		case EUIInterfaceType.TopPlayer:
			// TopPlayer and LeagueRank store the same window; PlayerHelpOpenPanel opens both
			// through dedicated rank calls instead.
			targetUIInterface = GUIManager.Instance.GUIModulesController.windowFriends;
			break;
		case EUIInterfaceType.Mission:
			targetUIInterface = GUIManager.Instance.GUIModulesController.windowTask;
			break;
		case EUIInterfaceType.LeagueRank:
			targetUIInterface = GUIManager.Instance.GUIModulesController.windowFriends;
			break;
		default:
			break;
	}
}

/// <summary>
/// Building a new one comes before upgrading. If another building of this type may be created, the
/// status is Build; otherwise the lowest-level one is offered for upgrade when the HQ allows its
/// next level, and Disable covers both no building and an unmet requirement. For example, with HQ
/// 5, the count limit reached and the lowest at level 2 needing HQ 4 for level 3, the result is
/// Upgrade.
/// </summary>
private void CheckItemStatusOnBuilding(EUnitTypeID typeID)
{
	//Check can build new one first
	if(PlayerHelpUtils.CanCreateBuilding((int)typeID))
	{
		itemStatus = EPlayerHelpItemStatus.Build;
		buildTargetType = typeID;
	}
	else
	{
		MapObjectData data = PlayerBaseProxy.GetPlayerBuildingWithMinLevelOfType((int)typeID);
		if(data != null)
		{
			if(PlayerHelpUtils.CanUpgradeBuilding(data.data , (data.lvl+1)))
			{
				targetBuildingIndex = data.build_index;
				itemStatus = EPlayerHelpItemStatus.Upgrade;
			}
			else
			{
				itemStatus = EPlayerHelpItemStatus.Disable;
			}
		}
		else
		{
			itemStatus = EPlayerHelpItemStatus.Disable;
		}
	}
}

//Action Start
private void SetActionBtnByStatus()
{
	// Resets the button first (clears handlers, enables it, ungrays the sprites) so a disabled or
	// differently wired state from an earlier SetItem does not remain.
	actionBtn.onClick.Clear();
	actionBtn.isEnabled = true;
	if(actionBtnBGSprite != null)
	{
		actionBtnBGSprite.SetGrayScale(false);
	}
	if(actionBtnNameSprite != null)
	{
		actionBtnNameSprite.SetGrayScale(false);
	}
	if(actionBtnMaskSprite != null)
	{
		actionBtnMaskSprite.SetGrayScale(false);
	}
	// Each status attaches at most one handler; None attaches nothing, which leaves the button
	// enabled with no action.
	switch(itemStatus)
	{
		case EPlayerHelpItemStatus.None:
			break;
		case EPlayerHelpItemStatus.Upgrade:
			EventDelegate.Add(actionBtn.onClick , PlayerHelpUpgrade);
			break;
		case EPlayerHelpItemStatus.Build:
			EventDelegate.Add(actionBtn.onClick , PlayerHelpBuild);
			break;
		case EPlayerHelpItemStatus.OpenPanel:
			EventDelegate.Add(actionBtn.onClick , PlayerHelpOpenPanel);
			break;
		case EPlayerHelpItemStatus.WorldMap:
			EventDelegate.Add(actionBtn.onClick , PlayerHelpWorldMap);
			break;
		case EPlayerHelpItemStatus.Disable:
			DisableActionBtn();
			break;
		default:
			break;
	}
}

//Based on States , Set Title and Describe
private void SetTitleByStatus()
{
	if(helpTileLabel != null)
	{
		// Upgrade, Build and Disable use their own title IDs; None, OpenPanel and WorldMap use the
		// entry's plain name.
		switch(itemStatus)
		{
			case EPlayerHelpItemStatus.Upgrade:
				helpTileLabel.text = L10NUtil.GetText(upgradeTitleTID);
				break;
			case EPlayerHelpItemStatus.Build:
				helpTileLabel.text = L10NUtil.GetText(buildTitleTID);
				break;
			case EPlayerHelpItemStatus.Disable:
				helpTileLabel.text = L10NUtil.GetText(disableTitleTID);
				break;
			case EPlayerHelpItemStatus.None:
			case EPlayerHelpItemStatus.OpenPanel:
			case EPlayerHelpItemStatus.WorldMap:
				helpTileLabel.text = L10NUtil.GetText(nameTID);
				break;
			default:
				break;
		}
	}
}

private void SetDescribeByStatus()
{
	if(helpDescribeLabel != null)
	{
		// Uses the same status mapping as SetTitleByStatus, with the description IDs.
		switch(itemStatus)
		{
			case EPlayerHelpItemStatus.Upgrade:
				helpDescribeLabel.text = L10NUtil.GetText(upgradeDescribeTID);
				break;
			case EPlayerHelpItemStatus.Build:
				helpDescribeLabel.text = L10NUtil.GetText(buildDescribeTID);
				break;
			case EPlayerHelpItemStatus.Disable:
				helpDescribeLabel.text = L10NUtil.GetText(disableDescribeTID);
				break;
			case EPlayerHelpItemStatus.None:
			case EPlayerHelpItemStatus.OpenPanel:
			case EPlayerHelpItemStatus.WorldMap:
				helpDescribeLabel.text = L10NUtil.GetText(descriptionTID);
				break;
			default:
				break;
		}
	}
}


//All kinds of Action
protected void PlayerHelpUpgrade()
{
	GUIManager.Instance.GUIModulesController.ClosePlayerHelpWindow();
	// The help window is already closed here. On the world map with the base not loaded, the focus
	// waits for EventGotoUnit after returning home; with the base loaded, it returns home and
	// focuses at once; outside the world map it focuses directly.
	if(WorldMapSceneGUILoader.isInWorldMap && !PlayerBaseGUIController.hasLoadedPlayerMainBase)
	{
		GUIManager.Instance.WorldMapSceneGUILoader.WorldMapGUIController.OnReturnHomeClick();
		PlayerBaseGUIController.EventGotoUnit += GotoUnit;
	}
	else if(WorldMapSceneGUILoader.isInWorldMap && PlayerBaseGUIController.hasLoadedPlayerMainBase)
	{
		GUIManager.Instance.WorldMapSceneGUILoader.WorldMapGUIController.OnReturnHomeClick();
		PlayerHelpUtils.GotoUnit(targetBuildingIndex,true);
	}
	else
	{
		PlayerHelpUtils.GotoUnit(targetBuildingIndex,true);
	}
}

/// <summary>
/// Event callback form of the upgrade jump; it uses the targetBuildingIndex stored when SetItem
/// ran.
/// </summary>
protected void GotoUnit()
{
	PlayerHelpUtils.GotoUnit(targetBuildingIndex,true);
}

protected void PlayerHelpBuild()
{
	GUIManager.Instance.GUIModulesController.ClosePlayerHelpWindow();
	if(WorldMapSceneGUILoader.isInWorldMap && !PlayerBaseGUIController.hasLoadedPlayerMainBase)
	{
		GUIManager.Instance.WorldMapSceneGUILoader.WorldMapGUIController.OnReturnHomeClick();
		PlayerBaseGUIController.EventGotoBuild += GotoBuild;
	}
	else if(WorldMapSceneGUILoader.isInWorldMap && PlayerBaseGUIController.hasLoadedPlayerMainBase)
	{
		GUIManager.Instance.WorldMapSceneGUILoader.WorldMapGUIController.OnReturnHomeClick();
		PlayerHelpUtils.GotoBuild(buildTargetType);
	}
	else if(buildTargetType == EUnitTypeID.None)
	{
		// Reached only outside the world map: when no build target was resolved, it logs targetID
		// and does nothing else.
		WICore.InternalWarning("Dev: Build Target Type :" + targetID.ToString() + " Error ,Check the Config File");
	}
	else
	{
		PlayerHelpUtils.GotoBuild(buildTargetType);
	}

}

protected void GotoBuild()
{
	PlayerHelpUtils.GotoBuild(buildTargetType);
}

protected void PlayerHelpOpenPanel()
{
	GUIManager.Instance.GUIModulesController.ClosePlayerHelpWindow();
	// Research needs the base scene, so it follows the same three-way deferral as upgrade, through
	// EventOpenPanel; the rank and mission panels open directly.
	switch(uiInterfaceType)
	{
		case EUIInterfaceType.Research:
			if(WorldMapSceneGUILoader.isInWorldMap && !PlayerBaseGUIController.hasLoadedPlayerMainBase)
			{
				GUIManager.Instance.WorldMapSceneGUILoader.WorldMapGUIController.OnReturnHomeClick();
				PlayerBaseGUIController.EventOpenPanel += OpenPanel;
			}
			else if(WorldMapSceneGUILoader.isInWorldMap && PlayerBaseGUIController.hasLoadedPlayerMainBase)
			{
				GUIManager.Instance.WorldMapSceneGUILoader.WorldMapGUIController.OnReturnHomeClick();
				GUIManager.Instance.GUIPlayerBaseController.ShowResearchUpgradeWindow();
			}
			else
			{	
				GUIManager.Instance.GUIPlayerBaseController.ShowResearchUpgradeWindow();
			}
			break;
		case EUIInterfaceType.TopPlayer:
			GUIManager.Instance.GUIModulesController.ShowRankWindowToggleTopPlayer();
			break;
		case EUIInterfaceType.LeagueRank:
			GUIManager.Instance.GUIModulesController.ShowRankWindowToggleLeague();
			break;
		case EUIInterfaceType.Mission:
			GUIManager.Instance.GUIModulesController.OpenTaskWindow();
			break;
		default:
		//fallback,but we'd better avoid it
		if(targetUIInterface != null)
		{
			// Reached only for interface types without an explicit case; shows the window stored
			// by CheckStatusInOpenPanelState, in exclusive mode.
			targetUIInterface.Show(null,EGUIWindowPriority.Normal,EGUIWindowShowMode.Exclusive);
		}
		break;
	}
}

protected void OpenPanel()
{
	// Deferred form that runs after returning home; it repeats the direct cases of
	// PlayerHelpOpenPanel without the fallback.
	switch(uiInterfaceType)
	{
		case EUIInterfaceType.None:
			break;
		case EUIInterfaceType.Research:
			GUIManager.Instance.GUIPlayerBaseController.ShowResearchUpgradeWindow();
			break;
		case EUIInterfaceType.TopPlayer:
			GUIManager.Instance.GUIModulesController.ShowRankWindowToggleTopPlayer();
			break;
		case EUIInterfaceType.Mission:
			GUIManager.Instance.GUIModulesController.OpenTaskWindow();
			break;
		case EUIInterfaceType.LeagueRank:
			GUIManager.Instance.GUIModulesController.ShowRankWindowToggleLeague();
			break;
		default:
			break;
	}
}

protected void PlayerHelpWorldMap()
{
	GUIManager.Instance.GUIModulesController.ClosePlayerHelpWindow();
	// Set before OnTransitFromPlayerBase, so it is already true when the transition starts.
	GUIManager.Instance.currentMatchShowPopMenu = true;
	GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseGUIController.OnTransitFromPlayerBase(WorldMapStore.MAPID_WORLDMAP,EGameMode.None);
}

protected void DisableActionBtn()
{
	// Grays the three sprites and disables the button; SetActionBtnByStatus undoes all of this at
	// its start.
	if(actionBtnBGSprite != null)
	{
		actionBtnBGSprite.SetGrayScale(true);
	}
	
	if(actionBtnNameSprite != null)
	{
		actionBtnNameSprite.SetGrayScale(true);
	}
	
	if(actionBtnMaskSprite != null)
	{
		actionBtnMaskSprite.SetGrayScale(true);
	}
	
	if(actionBtn != null)
	{
		actionBtn.isEnabled = false;
	}
}
}
