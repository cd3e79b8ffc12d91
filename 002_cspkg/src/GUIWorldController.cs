/*
 * Creates the world-map overlay widgets through the GUI factory according to the current scene
 * type, keeps references to them, and forwards display, hide and refresh requests. Init must run
 * before the forwarding methods do anything, because each of them silently skips a widget whose
 * reference is null. Reset clears the references, and this class only ever clears
 * coordinatesButton.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIWorldController : IGUISubsystem
{
	#region UI references.
	public CoordinatesButton coordinatesButton;
	public WorldMapPopupButtons popupButtons;
	public WorldMapBuildingTooltip popupToolTip;
	public WorldMapOccupidStatus playerOccupiedStatus;
	#endregion

	#region IGUISubsystem Impl.
	public void Init()
	{
		CreateUIs();
	}

	/// <summary>
	/// Only the references are dropped; the attached game objects are not destroyed here, so a
	/// later CreateUIs attaches fresh copies.
	/// </summary>
	public void Reset()
	{
		coordinatesButton = null;
		popupButtons = null;
		popupToolTip = null;
		playerOccupiedStatus = null;
	}

	public void Shutdown()
	{
	}

	public void DispatchEvent(GUISystemEventObject e)
	{
	}
	#endregion
	#region Protected utility method.
	protected void CreateUIs()
	{
		// With the factory disabled nothing is attached, so every Display, Hide and refresh call
		// below becomes a no-op.
		if (!GUIFactory.Enable)
			return;

        // This flag picks the layer: WorldMapGUI on the world map, otherwise the plain GUI layer
        // in the player base.
        bool isWorldMap = GUIManager.Instance.CurrentSceneType == ESceneType.WorldMap;

        if (GUIManager.Instance.CurrentSceneType == ESceneType.WorldMap)
        {
            // The null checks stop repeated CreateUIs calls from attaching a second copy while a
            // reference is still held.
            if (playerOccupiedStatus == null)
            {
                playerOccupiedStatus = GUIManager.Instance.GUIFactory.AttachAsset<WorldMapOccupidStatus>(EAssetTypeID.UICtlWorldOccupidStatus, new Vector3(-148, -150, 0f), EGUIAnchor.TopRight, EGUILayer.WorldMapGUI);
                playerOccupiedStatus.OccupiedType = WorldOccupiedTimerType.PLAYER;
            }
        }

        if (GUIManager.Instance.CurrentSceneType == ESceneType.WorldMap ||
            GUIManager.Instance.CurrentSceneType == ESceneType.PlayerBase)
		{
			if (popupButtons == null)
			{
                popupButtons = GUIManager.Instance.GUIFactory.AttachAsset<WorldMapPopupButtons>(EAssetTypeID.UICtlWorldPopupButton, Vector3.zero, 
                                                                                                EGUIAnchor.Center, isWorldMap ? EGUILayer.WorldMapGUI : EGUILayer.GUI);
			}

			if (popupToolTip == null)
			{
				popupToolTip = GUIManager.Instance.GUIFactory.AttachAsset<WorldMapBuildingTooltip>(EAssetTypeID.UICtlWorldTooltip, Vector3.zero,
																										EGUIAnchor.Center, isWorldMap ? EGUILayer.WorldMapGUI : EGUILayer.GUI);
				// The tooltip is shifted left from its centre anchor by one full panel width.
				popupToolTip.transform.localPosition = Vector3.left * GUIFactory.GetPanelWidth();
			}
		}
	}
	#endregion

	public void OnEventWorldMapDataReady()
	{
		if( coordinatesButton != null )
		{
			coordinatesButton.Reload();
		}

		if( playerOccupiedStatus != null )
		{
			playerOccupiedStatus.RefreshData();
		}
	}
	

	/// <summary>
	/// popupSpace defaults to 45 and is passed on unchanged.
	/// </summary>
	public void DisplayWorldPopupButtons(PopupButtons.PopupButtonsCallbackHandler callback,
											List<PopupButtonProperty> data,
											Vector3 worldPosition,
											WorldMapObject worldMapObject,
											bool showReward,
											float popupSpace = 45.0f )
	{
		if(popupButtons != null)
		{
			popupButtons.DisplayPopupButtons( callback, data, worldPosition, worldMapObject, showReward, popupSpace );
		}
	}

	public void HideWorldPopupButtons(bool displayAnimation)
	{
		if(popupButtons != null)
		{
			popupButtons.Hide(displayAnimation);
		}
	}

	public void DisplayWorldPopupTooltip(	PopupButtons.PopupButtonsCallbackHandler callback,
											List<PopupButtonProperty> data,
											Vector3 worldPosition,
											WorldMapObject worldMapObject)
	{
		if(popupToolTip != null)
		{
			popupToolTip.DisplayPopupButtons(callback, data, worldPosition, worldMapObject );
		}
	}

	public void HideWorldPopupTooltip(bool displayAnimation)
	{
		if(popupToolTip != null)
		{
			popupToolTip.Hide(displayAnimation);
		}
	}
}
