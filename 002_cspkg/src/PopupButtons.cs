/*
 * Turns a list of PopupButtonProperty entries into a popup of PopupButton children, using
 * PopupTooltip for layout and animation. DisplayPopupButtons copies the data, creates one button
 * per entry, queues a reposition and shows the popup. The button colliders stay disabled until
 * Update sees that reposition pass run. A click goes through OnButtonClick to HidePopupButtons,
 * which records the choice and starts the hide. The caller's callback then fires from
 * OnPopupButtonsHideFinish with the property, a cancel flag and the index.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupButtons : PopupTooltip
{
	public List<PopupButtonProperty> buttonProperties = null;
	public GameObject popupButtonPrefab = null;
	public GameObject popupButtonWithTipsPrefab = null;

	public delegate void PopupButtonsCallbackHandler(PopupButtonProperty sender, bool isCancel, int selectedIndex);
	
	private PopupButtonsCallbackHandler callback = null;
	private Vector3 currentLocation;
	
	private bool hideIsCancel = false;
	private int hideSelectedIndex = 0;

	private BoxCollider[] colliders = null;
	
	// Update is called once per frame
	protected override void Update () {
		// The flag is read before base.Update clears it, so colliders are re-enabled in the same
		// frame that the layout pass runs.
		bool needRepostion = NeedReposition;
		base.Update();
		if(needRepostion)
			EnableBoxColiders(true);
	}

	void OnDestroy()
	{
		buttonProperties = null;
	}
	
	public void DisplayPopupButtons(PopupButtonsCallbackHandler callback, List<PopupButtonProperty> data, Vector3 worldPosition)
	{
		currentLocation = worldPosition;
		this.callback = callback;
		gameObject.SetActive(true);
		gameObject.transform.localScale = Vector3.one;

		// Copies the list so later edits to the caller's list cannot shift the indices. The
		// entries themselves are shared, and DrawSubButtons overwrites their OnClickBack.
		buttonProperties = new List<PopupButtonProperty>(data.Count);
		foreach(PopupButtonProperty a in data)
		{
			buttonProperties.Add(a);
		}
		
		this.DrawSubButtons(true);
		EnableBoxColiders(false);
		Display(currentLocation);
	}
	
	public void HidePopupButtons(PopupButtonProperty senderProperty, bool isCancel, int selectedIndex = -1)
	{
		// With the default selectedIndex of -1, OnPopupButtonsHideFinish reports a cancel whatever
		// isCancel says. Colliders are disabled first so no further clicks arrive while the hide
		// animation plays.
		this.hideIsCancel = isCancel;
		this.hideSelectedIndex = selectedIndex;
		EnableBoxColiders(false);
		Hide();
	}

	public void OnButtonClick(PopupButton button)
	{
		int index = button.index;
		PopupButtonProperty property = null;
		if(index >=0 && buttonProperties.Count > index)
		{
			property = buttonProperties[index];
		}
		HidePopupButtons(property, false, index);
	}
	
	/// <summary>
	/// Runs when the hide tween finishes, or at once when Hide does not animate. The property is
	/// looked up again from the stored index. With 3 entries and index 5, the callback gets a null
	/// property, the recorded cancel flag and 5.
	/// </summary>
	protected override void OnPopupButtonsHideFinish()
	{
		if(hideSelectedIndex < 0)
			hideIsCancel = true;

		PopupButtonProperty property = null;
		if(hideSelectedIndex >=0 && buttonProperties.Count > hideSelectedIndex)
		{
			property = buttonProperties[hideSelectedIndex];
		}
		
		// Hide has already cleared isDisplaying, so this normally deactivates the arrow, container
		// and items.
		SetChildsActive(isDisplaying);
		if(callback != null)
		{
			callback(property, hideIsCancel, hideSelectedIndex);
		}
	}
	
	/// <summary>
	/// Rebuilds the buttons from buttonProperties. Old items are destroyed, and the collider cache
	/// is dropped so the next EnableBoxColiders looks them up again. The tips prefab is used when
	/// it is set and the entry has a non-empty tip; otherwise the plain prefab is used. With
	/// neither prefab available, no button is made for that entry.
	/// </summary>
	protected virtual void DrawSubButtons(bool reposition = true)
	{
		RemoveItems();
		colliders = null;

		Location = currentLocation;
		int itemIndex = 0;
		GameObject parent = this.gameObject;
		foreach (PopupButtonProperty p in buttonProperties)
		{
			p.OnClickBack = this.OnButtonClick;
			GameObject button = null;
			if(popupButtonWithTipsPrefab != null && !string.IsNullOrEmpty(p.tip))
			{
				button = NGUITools.AddChild(parent, popupButtonWithTipsPrefab);
			}else if(popupButtonPrefab != null)
			{
				button = NGUITools.AddChild(parent, popupButtonPrefab);
			}
			if(button != null)
			{
				Transform t = button.transform;
				if(button.layer != parent.layer)
				{
					GameObjectUtil.SetLayerRecursively(t, parent.layer);
				}
				PopupButton po = button.GetComponent<PopupButton>();
				// The property setter fills the button's widgets at once; index is the button's
				// position among the buttons created.
				po.property = p;
				po.index = itemIndex;
				itemIndex ++;
				
				this.AddItem(button, p.width, p.height);
			}
		}
		
		
		if(reposition)
			this.Reposition();
	}

	private void EnableBoxColiders(bool enable)
	{
		if(colliders == null)
			colliders = GetComponentsInChildren<BoxCollider>();

		foreach(Collider c in colliders)
		{
			if(c != null)
				c.enabled = enable;
		}
	}
}
