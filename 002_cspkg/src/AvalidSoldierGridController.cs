/*
 * Fills a grid with one button per available soldier group and sets a label to say whether any
 * troops exist. ShowAvalidSoldier is the public entry: it shows the grid, picks the label text
 * from the number of logical soldier groups, and rebuilds the grid only when that number is
 * positive. The rebuild clears the old buttons. It then takes groups either from the logical
 * game's soldier groups, when the test-read-from-file flag is set, or from the current battle's
 * attack units. Finally it lays the grid out in one of two arrangements, depending on how many
 * children the grid holds.
 */
using UnityEngine;

public class AvalidSoldierGridController : MonoBehaviour
{
	public UIGrid grid;
	
	public void ShowAvalidSoldier(UILabel vaildTroopLabel)
	{
		// The grid is shown before the null check, so it becomes active even when no label is
		// passed and nothing else happens.
		grid.gameObject.SetActive(true);
		if (vaildTroopLabel == null)
		{
			return;
		}

		System.Collections.Generic.List<SoldierGroup> soldierGroups = LogicalWorld.Instance.Game.LogicalSoldierGroups;
		// The label text depends on the logical soldier groups, while outside test-from-file mode
		// the buttons come from the battle's attack units.
		if(soldierGroups.Count > 0)
		{		
			vaildTroopLabel.text = L10NUtil.GetText("TID_TROOPS_AVAILABLE");
			ShowAvalidSoldierGrid(vaildTroopLabel);
		}
		else
		{
			vaildTroopLabel.text = L10NUtil.GetText("TID_NO_TROOPS_AVAILABLE");
		}
		vaildTroopLabel.gameObject.SetActive(true);
	}
	
	// show avalid soldier grid
	private void ShowAvalidSoldierGrid(UILabel vaildTroopLabel)
	{
		if (grid != null) 
		{
			// Existing buttons are deactivated as well as destroyed, and every remaining child is
			// then deactivated too, so the grid shows no old entries before new buttons are added.
			UIButton[] uiButtons = grid.gameObject.transform.GetComponentsInChildren<UIButton>();
			foreach (UIButton uiButton in uiButtons)
			{
				uiButton.gameObject.SetActive(false);
				NGUITools.Destroy(uiButton.gameObject);
			}
			
			NGUITools.SetActiveChildren(grid.gameObject, false);
			
			// groupId counts only the buttons actually added, so ids stay dense (0, 1, 2...) even
			// when attack units are skipped.
			int groupId = 0;
			if(LogicalWorld.Instance.Game.IsTestReadDataFromFile)
			{
				foreach (SoldierGroup soldierGroup in LogicalWorld.Instance.Game.LogicalSoldierGroups)
				{
					AddSoldierButton(grid, soldierGroup.Type, soldierGroup.LogicalSoldierGroup.Count, groupId, groupId);		
					groupId++;
				}
			}
			else
			{
				LogicalBattleInfo logicalBattleInfo = BattleData.GetCurrentBattleInfo();
				if (logicalBattleInfo != null && logicalBattleInfo.AttackUnits != null)
				{
					foreach (LogicalAttackUnitInfo logicalAttackUnitInfo in logicalBattleInfo.AttackUnits)
					{
						// Units with a zero data id, a count of zero or less, or an officer type
						// get no button.
						if (logicalAttackUnitInfo.dataID != 0
						    && logicalAttackUnitInfo.count > 0
						    && !LogicalTypes.IsOfficer(logicalAttackUnitInfo.dataID))
						{
							AddSoldierButton(grid,
							                 (EUnitTypeID)logicalAttackUnitInfo.dataID,
							                 logicalAttackUnitInfo.count,
							                 groupId,
							                 logicalAttackUnitInfo.transporterIndex);
							groupId++;
						}
					}
				}
			}


			// With more than 8 children the grid switches to six per line, moves to y 150 and the
			// label moves to y 220; for example, 9 buttons fill rows of at most six, while 8 or
			// fewer keep the default layout.
			int soldierCount = grid.transform.childCount;
			if(soldierCount > 8)
			{
				grid.maxPerLine = 6;
				Vector3 gridPos = grid.transform.position;
				gridPos.y = 150; //push down the grid
				grid.transform.position = gridPos;
				grid.RepositionInReverse(2);

				//push up the label
				Vector3 labelPos = vaildTroopLabel.transform.position;
				labelPos.y = 220;
				vaildTroopLabel.transform.position = labelPos;
			}
			else
			{
				grid.Reposition();
			}
		}
	}
	
	private void AddSoldierButton(UIGrid grid, EUnitTypeID soldierType, int soldierCount, int groupId, int transporterIndex)
	{
		// Every button is instantiated from the same prefab as a child of the grid; if that fails,
		// the method returns without attaching data.
		GameObject NumberIconButtonPrefab = AssetStore.Instance.FindAsset(110005100);
		GameObject uiGameObject = NGUITools.AddChild(grid.gameObject, NumberIconButtonPrefab);
		if(uiGameObject == null) return;
		
		NumberIconButton numberButton = uiGameObject.GetComponent<NumberIconButton>();
		// A positive count gets the head sprite and anything else gets the disabled icon; the
		// count string becomes the button text and groupId its soldier group id, which
		// NumberIconButton copies onto its widgets each frame.
		string soldierIconSpriteName = (soldierCount > 0) ? GUISpriteUtil.GetSoldierHeadSpriteName(soldierType) :
			GUISpriteUtil.GetSoliderIconSpriteNameDisable(soldierType);
		
		numberButton.dataProperty = new NumberIconButtonProperty(groupId, soldierCount.ToString(), soldierIconSpriteName);
	}
}
