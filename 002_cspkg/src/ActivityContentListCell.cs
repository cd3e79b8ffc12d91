/*
 * Shows one activity entry as a row in a list. SetData stores the entry, rebuilds its reward icons
 * under RewardGrid from prefab copies, and sets how the claim button looks. Each reward is
 * resolved by prop ID first, then by resource type, then by a free-text description. A reward with
 * neither an icon nor a description is logged and skipped. Claim clicks are passed to whoever set
 * OnClaimRewardButtonClickCallback, with this row as the argument, and the button is hooked up
 * only while the component is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityContentListCell : MonoBehaviour
{
	/// <summary>
	/// Receives the row that was clicked, so one handler can serve every row in the list.
	/// </summary>
	public delegate void OnClaimRewardButtonClickHandler(ActivityContentListCell cell);
	
	public GameObject RewardCellPrefab;
	public UIGrid RewardGrid;
	public UILabel TextLabel;
	public UIButton ClaimRewardButton;
	public UISprite ClaimRewardTextSprite;
	public UISprite ClaimRewardBgSprite;
	
	/// <summary>
	/// Set by the owner of the row; while it is null, claim clicks do nothing.
	/// </summary>
	public OnClaimRewardButtonClickHandler OnClaimRewardButtonClickCallback;
	
	private ActivityInfoData activityInfo;
	
	private void OnEnable()
	{
		RegisterDelegates();
	}
	
	private void OnDisable()
	{
		UnRegisterDelegates();
	}
	
	/// <summary>
	/// Paired with UnRegisterDelegates through OnEnable and OnDisable, so the click handler is
	/// attached only while the row is enabled.
	/// </summary>
	protected virtual void RegisterDelegates()
	{
		if(this.ClaimRewardButton != null)
		{
			EventDelegate.Add(this.ClaimRewardButton.onClick, OnClaimRewardButtonClick);
		}
	}
	
	protected virtual void UnRegisterDelegates()
	{
		if(this.ClaimRewardButton != null)
		{
			EventDelegate.Remove(this.ClaimRewardButton.onClick, OnClaimRewardButtonClick);
		}
	}
	
	protected virtual void OnClaimRewardButtonClick()
	{
		if(this.OnClaimRewardButtonClickCallback != null)
		{
			this.OnClaimRewardButtonClickCallback(this);
		}
	}
	
	public void SetData(ActivityInfoData activityInfo, bool isRewardable, bool isRewarded)
	{
		// The entry must be stored before PrepareView runs, because PrepareView reads it.
		this.activityInfo = activityInfo;
		this.PrepareView();
		this.UpdateClaimButtonStatus(isRewardable, isRewarded);
	}
	
	protected void PrepareView()
	{
		// Without an entry, or without a known group, the label and grid keep whatever they showed
		// before.
		if(this.activityInfo == null)
		{
			return;
		}
		
		int activityType = this.activityInfo.GroupType;
		ActivityGroupData activityGroup = LogicalActivityData.GetActivityGroup(activityType);
		if(activityGroup == null)
		{
			return;
		}
		
		// The label is filled before the info-list check below, so the text updates even when the
		// rewards are not rebuilt.
		this.TextLabel.text = activityGroup.GetFormattedTargetValue(this.activityInfo.TargetValue);
		
		if(!LogicalActivityData.ActivityList_ActivityInfos.ContainsKey(activityType))
		{
			return;
		}

		// Old reward cells are destroyed, so a reused row does not keep the rewards of a previous
		// entry.
		GameObjectUtil.DestroyChildren(this.RewardGrid.gameObject);
		
		int rewardTypeCount = this.activityInfo.GetRewardTypeCount();
		string rewardIconSpriteName = null;
		bool rewardIconIsResource = false;
		string rewardCountString = null;
		bool rewardIconIsSoul = false;
		for (int i = 0; i < rewardTypeCount; i++)
		{
			// Reset on each pass, so values from the previous reward do not carry into this one.
			rewardIconSpriteName = null;
			rewardIconIsResource = false;
			rewardCountString = null;
			rewardIconIsSoul = false;
			
			EResourceType resourceType = EResourceType.None;
			int resourceNum = 0;
			int resourcePropId = 0;
			string rewardDescription = null;
			this.activityInfo.GetReward(i, ref resourceType, ref resourceNum, ref resourcePropId, ref rewardDescription);

			// A prop ID takes priority over a resource type. A prop with no base data keeps a null
			// sprite name, and without a description it is skipped below.
			if (resourcePropId > 0)
			{
				LogicalPropBaseData prop = LogicalData.GetPropBaseDataByID(resourcePropId);
				if (prop != null)
				{
					rewardIconSpriteName = prop.PicStr;
				}
				
				rewardIconIsResource = false;
				rewardCountString = String.Format("x{0}", resourceNum);
				
				EPropType type = LogicalTypes.GetPropTypeByID(resourcePropId);
				rewardIconIsSoul = (type == EPropType.EP_Soul);
			}
			else if (resourceType != EResourceType.None)
			{
				rewardIconSpriteName = GUISpriteUtil.GetResourceIconByType((int)resourceType);
				rewardIconIsResource = true;
				rewardCountString = String.Format("x{0}", resourceNum);
			}
			else if(!String.IsNullOrEmpty(rewardDescription))
			{
				rewardCountString = rewardDescription;
			}
			
			if(String.IsNullOrEmpty(rewardIconSpriteName) && String.IsNullOrEmpty(rewardDescription))
			{
				WICore.GeneralWarning(String.Format("Parse Activity {0} Reward at index {1} Fail, resourceType:{2}, resourceNum:{3}, resourcePropId:{4}", this.activityInfo, i, resourceType, resourceNum,resourcePropId));
				continue;
			}
			
			GameObject rewardCell = NGUITools.AddChild(this.RewardGrid.gameObject, this.RewardCellPrefab);
			ActivityContentTableCell cell = rewardCell.GetComponent<ActivityContentTableCell>();
			// The resource flag becomes the cell's adjustByWidth argument, so resource icons are
			// sized by width and prop icons by height.
			cell.SetData(rewardIconSpriteName, rewardCountString, rewardIconIsResource, rewardIconIsSoul, this.activityInfo, i);
			cell.name = string.Format("cell_a{0}_r{1}", activityInfo.ActivityID, i);
		}
		
		// The callback clears itself after its first run, so the 0.1 unit nudge in
		// OnRepositionRewardFinish happens once per rebuild.
		this.RewardGrid.onReposition = this.OnRepositionRewardFinish;
		this.RewardGrid.repositionNow = true;
	}
	
	private void OnPress(bool isPressed)
	{
		// Pressing the row closes all open tooltips and the registration reward detail; releasing
		// it closes only the detail.
		if(isPressed)
		{
			GUIManager.Instance.GUICommonController.HideAllPopupTooltips(null, true, true);
			GUIManager.Instance.GUIActivityController.HideRegistrationRewardDetail();
		}
		else
		{
			GUIManager.Instance.GUIActivityController.HideRegistrationRewardDetail();
		}
	}
	
	protected void OnRepositionRewardFinish()
	{
		Vector3 pos = this.RewardGrid.transform.localPosition;
		pos.x += 0.1f;
		this.RewardGrid.transform.localPosition = pos;
		this.RewardGrid.onReposition = null;
	}
	
	/// <summary>
	/// There are three states. Rewardable shows the first sprite, enabled. Not rewardable and not
	/// yet claimed shows the same sprite, grayed. Already claimed shows the second sprite, grayed.
	/// When isRewardable is true, isRewarded is ignored.
	/// </summary>
	protected void UpdateClaimButtonStatus(bool isRewardable, bool isRewarded)
	{
		string textSpriteName = null;
		bool isEnabled = false;
		if(isRewardable)
		{
			textSpriteName = "text_yellow_ling";
			isEnabled = true;
		}
		else
		{
			if(!isRewarded)
			{
				textSpriteName = "text_yellow_ling";
			}
			else
			{
				textSpriteName = "text_green_yilingqu";
			}
			isEnabled = false;
		}
		
		this.ClaimRewardTextSprite.spriteNameHeight = textSpriteName;
		this.ClaimRewardTextSprite.SetGrayScale(!isEnabled);
		this.ClaimRewardBgSprite.SetGrayScale(!isEnabled);
		// Only the UIButton component is disabled, so the grayed button stays on screen but
		// ignores clicks.
		this.ClaimRewardButton.enabled = isEnabled;
	}
}
