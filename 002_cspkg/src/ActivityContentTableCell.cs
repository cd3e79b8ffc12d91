/*
 * One cell of a reward table, made of an optional icon with a background, a text label, a soul
 * marker and a press handler. Awake records the prefab's icon sizes, label position and widget
 * height. SetData rebuilds the layout from those values on every call, so a pooled cell can be
 * reused with or without an icon. Pressing the cell asks the activity controller to show the
 * detail for the stored entry and reward index, and releasing it hides the detail.
 */
using UnityEngine;

/// <summary>
/// 活动内容奖励物品cell
/// </summary>
public class ActivityContentTableCell : MonoBehaviour
{
	/// <summary>
	/// Height removed from the widget when the cell has no icon; GetHeight applies the same rule.
	/// </summary>
	private const int WIDGET_HEIGHT_TOGGLE = 20;
	
	public UISprite IconSprite;
	public UISprite IconBgSprite;
	public UILabel TextLabel;
	public UIButton button;
	public UISprite IconSoulMask;
	public GameObject DetailSocket;
	
	protected ButtonOnPressDispatcher buttonPressDispatcher;
	
	protected int iconWidth;
	protected int iconHeight;
	
	protected int iconBgWidth;
	protected int iconBgHeight;
	
	protected float textPositionLeft;
	protected float textPositionLeftNoIcon;
	
	protected UIWidget widget;
	protected int widgetHeight;
	
	protected ActivityInfoData rewardActivity;
	protected int rewardIndex;
	
	protected bool isSpriteVisibleNow = true;
	
	private void Awake()
	{
		this.buttonPressDispatcher = this.button.GetComponent<ButtonOnPressDispatcher>();
		
		this.iconWidth = this.IconSprite.width;
		this.iconHeight = this.IconSprite.height;
		
		this.iconBgWidth = this.IconBgSprite.width;
		this.iconBgHeight = this.IconBgSprite.height;
		
		this.textPositionLeft = this.TextLabel.transform.localPosition.x;
		// Label position used when there is no icon, moved left by the background width. For
		// example, x 50 and width 40 give 10.
		this.textPositionLeftNoIcon = this.textPositionLeft - this.iconBgWidth;
		
		this.widget = GetComponent<UIWidget>();
		this.widgetHeight = this.widget.height;
	}
	
	private void OnEnable()
	{
		if(this.buttonPressDispatcher != null)
		{
			// Set on enable and cleared on disable, so a hidden cell does not respond to presses.
			this.buttonPressDispatcher.OnPressCallback = OnPress;
		}
	}
	
	private void OnDisable()
	{
		if(this.buttonPressDispatcher != null)
		{
			this.buttonPressDispatcher.OnPressCallback = null;
		}
	}
	
	public void SetData(string spriteName, string textName, bool adjustByWidth = true, bool isSoul = false, ActivityInfoData activity = null, int rewardIndex = 0)
	{
		// The background's active state records the previous call, so the label is moved only when
		// icon visibility changes.
		bool isSpriteVisibleBefore = IconBgSprite.gameObject.activeSelf;
		isSpriteVisibleNow = !string.IsNullOrEmpty(spriteName);

		if(isSpriteVisibleBefore != isSpriteVisibleNow)
		{
			Vector3 pos = this.TextLabel.transform.localPosition;
			if(isSpriteVisibleNow)
			{
				pos.x = this.textPositionLeft;
			}
			else
			{
				pos.x = this.textPositionLeftNoIcon;
			}
			if(pos != this.TextLabel.transform.localPosition)
			{
				this.TextLabel.transform.localPosition = pos;
				this.IconBgSprite.transform.hasChanged = true;
			}

			this.IconBgSprite.gameObject.SetActive(isSpriteVisibleNow);
		}
		if(isSpriteVisibleNow)
		{
			// The cached size is restored before the sprite is assigned, so every assignment
			// starts from the prefab size.
			this.IconSprite.width = this.iconWidth;
			this.IconSprite.height = this.iconHeight;
			if(adjustByWidth)
			{
				this.IconSprite.spriteNameWidth = spriteName;
			}
			else
			{
				this.IconSprite.spriteNameHeight = spriteName;
			}
		}
		
	
		this.TextLabel.text = textName;
		this.widget.height = isSpriteVisibleNow ? widgetHeight : this.widgetHeight - WIDGET_HEIGHT_TOGGLE;
		this.transform.hasChanged = true;
		
		if(this.IconSoulMask.gameObject.activeSelf != isSoul)
		{
			this.IconSoulMask.gameObject.SetActive(isSoul);
		}
		
		// Stored for OnPress. Header and filler cells receive a null entry.
		this.rewardActivity = activity;
		this.rewardIndex = rewardIndex;
	}
	
	private void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			GUIManager.Instance.GUIActivityController.ShowActivityRewardDetail(DetailSocket.transform.position, this.rewardActivity, this.rewardIndex);
		}
		else
		{
			GUIManager.Instance.GUIActivityController.HideActivityRewardDetail();
		}
	}
	
	/// <summary>
	/// Reflects the last SetData call, not the live height of the widget.
	/// </summary>
	public int GetHeight()
	{
		return this.isSpriteVisibleNow ? widgetHeight : this.widgetHeight - WIDGET_HEIGHT_TOGGLE;
	}
}
