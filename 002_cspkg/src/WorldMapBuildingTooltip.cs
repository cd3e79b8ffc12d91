/*
 * Shows a popup bubble for a world-map building: a body created from the tips prefab plus one
 * button per property. DisplayPopupButtons builds the items, disables their box colliders, and
 * starts the display. Update turns the colliders back on once a pending reposition has been
 * processed. A click, either on a sub-button or through the tips body's handler, records the
 * selected index and starts hiding. When the hide finishes, OnPopupButtonsHideFinish calls the
 * stored callback with the chosen property, a cancel flag and the index.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMapBuildingTooltip : PopupTooltip
{
	public GameObject TipsPrefab;
	private WorldMapObject worldMapObject;
	private List<PopupButtonProperty> propertiesList;
	private Vector3 worldPosition;
	private PopupButtons.PopupButtonsCallbackHandler callback;
	private WorldMapBuildingTips tips;

	public List<PopupButtonProperty> buttonProperties;
	public GameObject popupButtonPrefab;
	public GameObject popupButtonWithTipsPrefab;        
	private bool hideIsCancel;
	private int hideSelectedIndex;

	public delegate void WorldMapBuildingButtonClickHandler(int buttonIndex);
	private BoxCollider[] colliders;

    /// <summary>
    /// NeedReposition is read before base.Update; when a reposition was pending at the start of
    /// this frame, the colliders are re-enabled after base.Update runs.
    /// </summary>
    protected override void Update()
    {
        bool beforeWantReposition = NeedReposition;
        base.Update();
        if (beforeWantReposition)
        {
            EnableBoxColiders(true);
        }
    }
		
	void OnDestroy()
	{
		buttonProperties = null;
	}

	public void DisplayPopupButtons(PopupButtons.PopupButtonsCallbackHandler callback, List<PopupButtonProperty> data, Vector3 worldPosition, WorldMapObject worldMapObject)
	{
        // A repeated request for the same object at the same position while displaying is ignored,
        // so the bubble does not rebuild itself.
        if (isDisplaying && this.worldMapObject == worldMapObject && this.worldPosition == worldPosition)
        {
            return;
        }
		this.callback = callback;
		this.worldPosition = worldPosition;
		this.worldMapObject = worldMapObject;
		this.propertiesList = data;

        // enbale bubble
		gameObject.SetActive(true);

        // reset size
        gameObject.transform.localScale = Vector3.one;

        // remove all buttons in case another building is showing popup.
        buttonProperties = new List<PopupButtonProperty>(data == null ? 0 : data.Count);

		if (data != null)
		{
			foreach (PopupButtonProperty property in data)
			{
				buttonProperties.Add(property);
			}
		}

		if (TipsPrefab != null)
        {
            GameObject obj = NGUITools.AddChild(gameObject, TipsPrefab);
            if (obj != null) 
            {
				if (obj.layer != gameObject.layer)
				{
					GameObjectUtil.SetLayerRecursively(obj.transform, gameObject.layer);
				}
                tips = obj.GetComponent<WorldMapBuildingTips>();
                tips.SetTipsData(worldMapObject, propertiesList);
                tips.SetWorldMapBuildingButtonClickHandler(OnWorldMapBuildingButtonClickHandler);
                
                RemoveItems();
                // Earlier items are removed before the tips body is added, so the body is the
                // first item and is sized by GetWidth and GetHeight.
                AddItem(obj, tips.GetWidth(), tips.GetHeight());
            }
        }

		DrawSubButtons();
		Reposition();
		// The collider cache is cleared because new children were just added; EnableBoxColiders
		// collects them again and keeps them disabled until the reposition.
		colliders = null;
		EnableBoxColiders(false);

		Display(worldPosition);
       
        MonoBehaviourSingleton<TutorialManager>.Instance.EventDisplayWorldPopupTooltip(true, this);
	} 

	public void OnButtonClick(PopupButton button)
	{
		int selectedIndex = button.index;
		// Sub-button clicks pass isCancel false; the world controller is also told to hide its
		// popup buttons.
		HidePopupButtons(button.property, false, selectedIndex);
		GUIManager.Instance.GUIWorldController.HideWorldPopupButtons(false);

		MonoBehaviourSingleton<TutorialManager>.Instance.EventWorldMapBuildingButtonClicked(button.transform);
	} 

	protected virtual void DrawSubButtons()
	{
		if (propertiesList == null)
		{
			return;
		}

		int newIndex = 0;
		foreach (PopupButtonProperty property in propertiesList)
		{
			// Each property's click is routed back to OnButtonClick; index is its position among
			// the buttons actually created, so properties without any usable prefab do not use up
			// an index.
			property.OnClickBack = OnButtonClick;

			GameObject obj = null;
			// The prefab with tips is used only when that prefab exists and the property has tip
			// text.
			if (popupButtonWithTipsPrefab != null && !string.IsNullOrEmpty(property.tip))
			{
				obj = NGUITools.AddChild(gameObject, popupButtonWithTipsPrefab);
			}
			else if (popupButtonPrefab != null)
			{
				obj = NGUITools.AddChild(gameObject, popupButtonPrefab);
			}

			if (obj != null)
			{
				PopupButton popupButton = obj.GetComponent<PopupButton>();
				popupButton.property = property;
	            popupButton.index = newIndex;
	            newIndex++;
	            AddItem(obj, property.width, property.height, true);
			}
		}
	} 

	public void HidePopupButtons(PopupButtonProperty senderProperty, bool isCancel, int selectedIndex)
	{
        if (isShown)
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.EventDisplayWorldPopupTooltip(false, this);
        }

		// Stored for OnPopupButtonsHideFinish, which runs after the hide animation.
		this.hideIsCancel = isCancel;
		this.hideSelectedIndex = selectedIndex;

		EnableBoxColiders(false);
		RemoveItems();
		Hide(true);
	}

	protected override void OnPopupButtonsDisplayFinish()
	{
		base.OnPopupButtonsDisplayFinish();

		if (tips != null)
		{
			tips.ResetUserAvatar();
		}
	}

	protected override void OnPopupButtonsHideFinish()
	{
		// A negative index always counts as a cancel, whatever isCancel was passed.
		if (hideSelectedIndex < 0)
		{
			hideIsCancel = true;
		}

		SetChildsActive(this.isDisplaying);

		PopupButtonProperty property = null;

		// Out-of-range indexes give a null property, but the callback still runs with that index.
		if (hideSelectedIndex >= 0 && hideSelectedIndex < propertiesList.Count)
		{
			property = propertiesList[hideSelectedIndex]; 
		}

		if (callback != null)
		{
			callback(property, hideIsCancel, hideSelectedIndex);
		}
	}

	protected void OnWorldMapBuildingButtonClickHandler(int buttonIndex)
	{
		PopupButtonProperty property = null;

		// Same bounds check as the hide path; the chosen property is then passed to
		// HidePopupButtons, which records the index.
		if (buttonIndex >= 0 && buttonIndex < propertiesList.Count)
		{
			property = propertiesList[buttonIndex]; 
		}
		HidePopupButtons(property, false, buttonIndex);
	}

	private void EnableBoxColiders(bool enable)
	{
		if (colliders == null)
		{
			// Children are collected once per cache reset, so colliders added later are missed
			// until colliders is set back to null.
			colliders = GetComponentsInChildren<BoxCollider>();
		}

		foreach (Collider col in colliders)
		{
			if (col != null)
			{
				col.enabled = enable;
			}
		}
	}
}
