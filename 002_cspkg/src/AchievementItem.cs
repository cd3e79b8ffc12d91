/*
 * Drives one row in the achievement list of GUIWindow_TaskPanel. SetAchievementInfo derives the
 * displayed level from how many rewards were already reclaimed, then fills the stars, reward icon
 * and amount, progress text and bar, and picks one of three layouts: reward waiting, in progress,
 * or all levels reclaimed. The receive button sends the reward request for the next level, credits
 * the reward locally through DataManager, bumps the reclaimed count, redraws the row through
 * SetAchievementInfo, flies the newly earned star and has the panel recount its claimable
 * achievements.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour
{
#region serialized monocache data
	//成就等级
	public UISprite[] starSprites;
	//显示成就名称
	public UILabel nameLabel;
	//奖励类型的图片
	public UISprite rewardTypeSprite;
	//奖励数量的Label
	public UILabel rewardAmountLabel;
	//“已完成”的label
	public UILabel completedLabel;
	//完成进度的比率文字
	public UILabel completeRatioLabel;
	//进度条的sprite，以fillamount方式
	public UISprite progressBarSprite;
	//达成描述
	public UILabel descriptionLabel;
	//达成描述，使用另外一个Label是为了当描述文字太多时换行，换行后的效果在策划的表里精心调整的，为了兼容，才如此设计
	public UILabel anotherDescriptionLabel;
	//领取按钮
	public UIButton receiveRewardButton;
#endregion
	//成就的ID，用于传入AchievementItem时找到某一条具体的成就数据
	[HideInInspector]
	public int achievementID;

#region private data
	//当前UIWidget对应的成就数据
	private LogicalAchievementData currentaAchievementData;

	/// <summary>
	/// Owning panel, stored by SetAchievementInfo and told to recount claimable achievements after
	/// each claim.
	/// </summary>
	private GUIWindow_TaskPanel taskPanel;
#endregion

#region MonoBehaviour
	/// <summary>
	/// The handler is added on Start and removed on OnDestroy, so it stays attached for the row
	/// object's whole life, even while disabled.
	/// </summary>
	void Start()
	{
		if (receiveRewardButton != null)
		{
			EventDelegate.Add(receiveRewardButton.onClick, OnReceiveRewardButton);
		}
	}

	void OnDestroy()
	{
		if (receiveRewardButton != null)
		{
			EventDelegate.Remove(receiveRewardButton.onClick, OnReceiveRewardButton);
		}
	}
#endregion
#region delegates
	//点击领取成就按钮的回调
	void OnReceiveRewardButton()
	{
		//防止玩家点的太快
		if (currentaAchievementData.reclaimedRewardTimes == LogicalAchievementData.MAX_LEVEL)
		{
			return;
		}

		// The requested level is reclaimedRewardTimes + 1, the level whose reward is being
		// claimed: with one reward already reclaimed this asks for level 2. Claims stop above once
		// reclaimedRewardTimes reaches MAX_LEVEL.
		OnlineClient.Instance.OnlineRequest_GetAchievementReward(currentaAchievementData.ID, currentaAchievementData.reclaimedRewardTimes + 1);

		//把成就奖励加载到玩家的资源里，返回得到资源的具体数量
		int incrementAmount = DataManager.Instance.ReclaimAchievementReward(currentaAchievementData);
		//金币或者钻石+n的表现
		if (incrementAmount > 0 && rewardTypeSprite != null)
		{
			// The increment animation starts and ends at the reward icon's position and plays only
			// when DataManager reports a positive amount.
			OperationUtil.PlayResourceIncrementAnimation(
				rewardTypeSprite.transform.position, 
				rewardTypeSprite.transform.position, 
				4, 
				incrementAmount, 
				false, 
				true, 
				true
			);

		}

		//领取奖励的次数
		int reclaimRewardTimes = currentaAchievementData.reclaimedRewardTimes;
		//现在已经领取成就的次数增加1，但是achievementData，是按成就表的状态保存，需要自己计算下显示数据
		currentaAchievementData.reclaimedRewardTimes++;
		// The count read just before the increment is kept as the index of the star just earned;
		// after the increment SetAchievementInfo activates stars up to the new count, which
		// includes that index. Example: reclaimed 1 becomes 2, and star index 1 is animated with
		// PlayStar2.
		SetAchievementInfo(currentaAchievementData, taskPanel);

		//星级的飞动
		if (starSprites != null && starSprites[reclaimRewardTimes] != null)
		{
			string strPlayStarParameter = "PlayStar" + (reclaimRewardTimes + 1).ToString();
			
			starSprites[reclaimRewardTimes].transform.parent.gameObject.GetComponent<Animator>().SetBool(strPlayStarParameter, true);
			if (GameClient.Instance.ClientMusicManager != null)
			{
				GameClient.Instance.ClientMusicManager.PlayStarFlyingSound();
			}
		}

		//领取奖励后重新统计可领取的成就数量
		if (taskPanel != null)
		{
			taskPanel.CountReclaimableAchievementNum();
		}
	}
#endregion

#region public methods
	public void SetAchievementInfo(LogicalAchievementData achievementData, GUIWindow_TaskPanel taskPanel)
	{
		//保存当前成就数据的指针
		this.taskPanel = taskPanel;
		currentaAchievementData = achievementData;

        // The level shown is the next one to claim, capped at MAX_LEVEL: reclaimed 0 gives level
        // 1, reclaimed 2 gives level 3, and once every reward is reclaimed the last level stays
        // displayed. The reward amount, target and description below are all looked up for this
        // level.
        int achievedLevel = (achievementData.reclaimedRewardTimes >= LogicalAchievementData.MAX_LEVEL) ? LogicalAchievementData.MAX_LEVEL : (achievementData.reclaimedRewardTimes + 1);
		//设置成就达成等级星级
		if (starSprites != null)
		{
			int length = starSprites.Length;
			for (int i = 0; i < length; i++)
			{
                // Stars count reclaimed rewards rather than currentLevel, so a level that is
                // completed but not yet claimed adds no star until its reward is taken.
                if (i < achievementData.reclaimedRewardTimes)
				{
					starSprites[i].gameObject.SetActive(true);
				}
				else
				{
					starSprites[i].gameObject.SetActive(false);
				}
			}
		}
		//设置成就名称
		if (nameLabel != null)
		{
			nameLabel.text = L10NUtil.GetText(achievementData.nameTID);
		}
		//设置奖励类型图片
		if (rewardTypeSprite != null)
		{
			// Diamond rewards get the diamond icon and amount; every other reward type uses the
			// gold icon and the prop reward amount.
			if (achievementData.rewardType == AchievementRewardType.DIAMOND)
			{
				rewardTypeSprite.spriteNameWidth = "icon_res_diamond";
			}
			else
			{
				rewardTypeSprite.spriteNameWidth = "icon_res_gold";
			}
		}
		//设置奖励数量文字
		if (rewardAmountLabel != null)
		{
			int rewardAmount = 0;
            if (achievementData.rewardType == AchievementRewardType.DIAMOND)
			{
				rewardAmount = achievementData.GetDiamondRewardAmountOfLevel(achievedLevel);
			}
			else
			{
				rewardAmount = achievementData.GetPropRewrdAmountOfLevel(achievedLevel);
			}
			rewardAmountLabel.text = rewardAmount.ToString();
		}
		//设置进度数量文字
		int targetValue = achievementData.GetTargetValueOfLevel(achievedLevel);
        // When currentLevel exceeds reclaimedRewardTimes a reward is waiting, so progress is shown
        // as complete (target/target); otherwise the live progress is used. Example: target 50 and
        // progress 20 give 20/50 and a fill of 0.4, and the clamp into 0..1 keeps any overshoot at
        // a full bar.
        int completeProgressValue = achievementData.currentLevel > achievementData.reclaimedRewardTimes ? targetValue : achievementData.completeProgressValue;
		if (completeRatioLabel != null && progressBarSprite != null)
		{
            string completeString = string.Format("{0}/{1}", completeProgressValue, targetValue);
			completeRatioLabel.text = completeString;

            float fillValue = ((float)completeProgressValue) / ((float)targetValue);
            fillValue = Mathf.Clamp(fillValue, 0.0f, 1.0f);
            progressBarSprite.fillAmount = fillValue;
		}
		//设置成就描述
        string description = L10NUtil.GetText(achievementData.GetDescriptionTIDOfLevel(achievedLevel));
		if (descriptionLabel != null || anotherDescriptionLabel != null || receiveRewardButton != null)
		{
            // Three layouts: with a reward waiting, the claim button is shown and the text goes
            // into anotherDescriptionLabel; while levels are still in progress, the button is
            // hidden and descriptionLabel is used; after all MAX_LEVEL rewards are reclaimed, the
            // completed label appears and the reward icon's parent group is hidden.
            if (achievementData.currentLevel > achievementData.reclaimedRewardTimes)
			{
				receiveRewardButton.gameObject.SetActive(true);
				descriptionLabel.gameObject.SetActive(false);    
				anotherDescriptionLabel.text = description;
                anotherDescriptionLabel.gameObject.SetActive(true);
			}
            else if (achievementData.reclaimedRewardTimes < LogicalAchievementData.MAX_LEVEL)
            {
				receiveRewardButton.gameObject.SetActive(false);
                descriptionLabel.text = description;
                descriptionLabel.gameObject.SetActive(true);
				anotherDescriptionLabel.gameObject.SetActive(false);
            }
            else
            {
				receiveRewardButton.gameObject.SetActive(false);
                if (completedLabel != null)
                {
				    completedLabel.gameObject.SetActive(true);
                }
                if (rewardTypeSprite != null)
                {
                    rewardTypeSprite.gameObject.transform.parent.gameObject.SetActive(false);
                }
                descriptionLabel.text = description;
                descriptionLabel.gameObject.SetActive(true);
				anotherDescriptionLabel.gameObject.SetActive(false);
            }
		}
	}
#endregion
}
