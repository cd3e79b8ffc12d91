/*
 * Routes a tap on a world-map building to the popup buttons unless the tutorial takes it. While
 * the tutorial's current operation is Attack_NPC, the tap never reaches the popups, and only a
 * building whose mapID equals the tutorial target starts a match.
 */
using UnityEngine;

public class LevelsPanelBuildingButtonController : MonoBehaviour
{
	public void Reset()
	{
	}
	
	public void DisplayPopupButtons( WorldMapObject worldMapObjectData, Vector3 position )
	{
		if( DisplayPopupButtons_CheckTutorial( worldMapObjectData ) == true ) return;
		
		WorldMapBuildingButtonEvents.DisplayPopupButtons(worldMapObjectData, position);
	}
	
	public bool DisplayPopupButtons_CheckTutorial( WorldMapObject worldMapObjectData )
	{
		ETutorialOp eop = ETutorialOp.None;
		int mapId = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetValue( ref eop );
		
		if( eop == ETutorialOp.Attack_NPC )
		{
			if( mapId == worldMapObjectData.mapID )
			{
				// The replay id is "TR_" plus the mapID, e.g. "TR_7" for mapID 7.
				LogicalWorld.Instance.Game.SyncManager.ReplayIdentifier = "TR_" + worldMapObjectData.mapID;
				if( TutorialUtil.MatchBattleCtrl != null )
				{
					TutorialUtil.MatchBattleCtrl.GoToMatch( worldMapObjectData.mapID, EGameMode.Attack, EGameplayMode.Normal, TutorialUtil.LoadingCloud, true, false );
				}
			}
			return true;
		}
		
		return false;
	}
	
}
