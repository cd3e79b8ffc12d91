/*
 * One reward cell. SetData restores the icon to the size it had at Awake, assigns the sprite by
 * width or by height, sets the text, and remembers the activity and reward index. OnPress passes
 * that activity and index to the reward detail popup, which is shown while the cell is pressed and
 * hidden on release.
 */
using UnityEngine;

/// <summary>
/// 活动奖励项
/// </summary>
public class ActivityContentGridCell : MonoBehaviour
{
	public UISprite IconSprite;
	public UILabel TextLabel;
	public UIButton button;

	protected int iconWidth;
	protected int iconHeight;

	protected ActivityInfoData rewardActivity;
	protected int rewardIndex;

	private void Awake()
	{
		iconWidth = IconSprite.width;
		iconHeight = IconSprite.height;
	}

	public void SetData(string spriteName, string textName, bool adjustByWidth = true, ActivityInfoData activity = null, int rewardIndex = 0)
	{
		IconSprite.width = iconWidth;
		IconSprite.height = iconHeight;
		if (adjustByWidth)
		{
			IconSprite.spriteNameWidth = spriteName;
		}
		else
		{
			IconSprite.spriteNameHeight = spriteName;
		}
		TextLabel.text = textName;

		rewardActivity = activity;
		this.rewardIndex = rewardIndex;
	}

	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			GUIManager.Instance.GUIActivityController.ShowActivityRewardDetail(transform.position, rewardActivity, rewardIndex);
		}
		else
		{
			GUIManager.Instance.GUIActivityController.HideActivityRewardDetail();
		}
	}
}
