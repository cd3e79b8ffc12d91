/*
 * Tab button for one activity group. SetData stores an ActivityGroupData, and PrepareViews fills
 * in three things from it: the localized name, an optional mark badge, and a tip for a claimable
 * reward. Refresh runs the same fill again on the stored data. SetSelected swaps the background
 * sprite, and clicks reach OnClickCallback only while the button is not selected. The click
 * handler is attached in OnEnable and detached in OnDisable, so it is registered once per enabled
 * period.
 */
using UnityEngine;

/// <summary>
/// 活动tab按钮
/// </summary>
public class ActivityButton : MonoBehaviour
{
	public delegate void ActivityButtonOnClickHandler (ActivityButton button);

	private const string BACKGROUND_SPRITENAME_NORMAL = "bg_a_background_214";
	private const string BACKGROUND_SPRITENAME_SELECTED = "bg_a_background_215";

	public UIButton ThisButton;
	public UILabel NameLabel;
	public UILabel MarkLabel;
	public UISprite BackgroundSprite;
	public UISprite MarkBackgroundSprite;
	public GameObject TipsObject;

	public Color MarkSpriteColorHot = Color.red;
	public Color MarkSpriteColorForecast = Color.red;
	public Color MarkSpriteColorTimeLimited = Color.red;
	public Color MarkSpriteColorDaily = Color.red;

	protected GameObject MarkNode;

	[HideInInspector]
	public ActivityGroupData Data;
	public ActivityButtonOnClickHandler OnClickCallback;

	private bool isSelected;

	void Awake ()
	{
		// The mark label's parent is cached so the whole badge can be shown or hidden as one
		// object. MarkLabel must be assigned before Awake runs.
		MarkNode = MarkLabel.transform.parent.gameObject;
	}

	void OnEnable ()
	{
		EventDelegate.Add (ThisButton.onClick, OnButtonClick);
	}

	void OnDisable ()
	{
		EventDelegate.Remove (ThisButton.onClick, OnButtonClick);
	}

	public void SetData (ActivityGroupData data)
	{
		Data = data;
		PrepareViews ();
	}

	public void Refresh ()
	{
		PrepareViews ();
	}

	public void SetSelected (bool isSelected)
	{
		// The sprite is written only when the selection state actually changes.
		if (this.isSelected != isSelected)
		{
			this.isSelected = isSelected;
			BackgroundSprite.spriteName = isSelected ? BACKGROUND_SPRITENAME_SELECTED : BACKGROUND_SPRITENAME_NORMAL;
		}
	}

	protected void PrepareViews ()
	{
		// The key is built from the group type, e.g. GroupType 9 gives
		// "TID_ACTIVITY_ITEM_9_BUTTON".
		string nameTIDFormat = string.Format ("TID_ACTIVITY_ITEM_{0}_BUTTON", Data.GroupType);
		NameLabel.text = L10NUtil.GetText (nameTIDFormat);
	
		string markTID = string.Empty;
		Color markColor = Color.clear;
		// MarkType values 1 to 4 each pick a text key and a colour. Any other value leaves markTID
		// empty, which hides the badge below.
		switch (Data.MarkType)
		{
		case 1:
			markTID = "TID_ACTIVITY_MARK_HOT";
			markColor = MarkSpriteColorHot;
			break;
		case 2:
			markTID = "TID_ACTIVITY_MARK_TIMELIMITED";
			markColor = MarkSpriteColorTimeLimited;
			break;
		case 3:
			markTID = "TID_ACTIVITY_MARK_FORECAST";
			markColor = MarkSpriteColorForecast;
			break;
		case 4:
			markTID = "TID_ACTIVITY_MARK_DAILY";
			markColor = MarkSpriteColorDaily;
			break;
		default:
			break;
		}
		if (!string.IsNullOrEmpty (markTID))
		{
			MarkLabel.text = L10NUtil.GetText (markTID);
			if (!MarkNode.activeSelf)
			{
				MarkNode.SetActive (true);
			}
			MarkBackgroundSprite.color = markColor;
		}
		else
		{
			if (MarkNode.activeSelf)
			{
				MarkNode.SetActive (false);
			}
		}

		bool canClaimPrizeFlag = Data.canClaimReward ();
		// TipsObject is optional. It is toggled only when its active state differs from whether a
		// reward can be claimed.
		if (TipsObject != null && TipsObject.activeSelf != canClaimPrizeFlag)
		{
			TipsObject.SetActive (canClaimPrizeFlag);
		}
	}

	private void OnButtonClick ()
	{
		// Clicks on the tab that is already selected are ignored, so the callback fires only when
		// the selection should change.
		if (OnClickCallback != null && !isSelected)
		{
			OnClickCallback (this);
		}
	}
}
