/*
 * Extends the shared popup buttons with an optional rewards panel for a world map object.
 * DisplayPopupButtons stores the object and the show flag, then uses the base display path. That
 * path calls DrawSubButtons, which adds the reward item after the normal buttons and then lays all
 * of them out once.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMapPopupButtons : PopupButtons
{
	public GameObject RewardPrefab;

	private WorldMapObject worldMapObject;
	private bool showReward;


	public void DisplayPopupButtons(PopupButtonsCallbackHandler callback, List<PopupButtonProperty> data, Vector3 worldPosition, WorldMapObject worldMapObject, bool showReward, float popupSpace)
	{
		this.worldMapObject = worldMapObject;
        this.showReward = showReward;
        PopUpSpace = popupSpace;

		// The fields must be set before this call, because it ends up in DrawSubButtons, which
		// reads them.
		DisplayPopupButtons(callback, data, worldPosition);
	}
	protected override void DrawSubButtons(bool reposition = true)
	{
		// Base layout is turned off here so the reward item can be added first and one Reposition
		// places all items.
		base.DrawSubButtons(false);
		if (showReward && worldMapObject != null && RewardPrefab != null)
		{	
			GameObject rewardObject = NGUITools.AddChild(gameObject, RewardPrefab);
			if (rewardObject != null)
			{	
				//get world map rewards width and height, set its width and height as true value, call additem.
				WorldMapRewards worldMapRewards = rewardObject.GetComponent<WorldMapRewards>();
				worldMapRewards.SetWorldMapObject(worldMapObject);
				// The rewards panel's own width and height are used as the item size so it lays
				// out correctly with the buttons.
				AddItem(rewardObject, worldMapRewards.GetWidth(), worldMapRewards.GetHeight(), false);
			}
		}
		// Always reposition in your override.
		Reposition ();
	}



}
