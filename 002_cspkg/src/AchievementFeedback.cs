/*
 * Shows a popup for one newly accomplished achievement: Show fills the stars, name, player avatar,
 * nickname and level description from the given data, then opens the window exclusively. When the
 * window becomes enabled, a coroutine waits half a second and animates the star for the reached
 * level. Confirming closes the popup, removes the shown entry from DataManager's list of unshown
 * accomplished achievements and asks the modules controller to show the next one, so several
 * achievements can be shown one after another.
 */
using UnityEngine;
using System;
using System.Collections;
public class AchievementFeedback : GUIWindow 
{
#region serialized monocache data
	//成就的等级星级图片
	public UISprite[] starSprites;
	//成就反馈界面载入的成就数据里包含的成就名称
	public UILabel achievementNameLabel;
	//成就的玩家头像，网络图片
	public UINetworkTexture playerAvatarTexture;
	//玩家的昵称
	public UILabel playerNicknameLabel;
	//成就描述
	public UILabel descriptionLabel;
	//确定按钮
	public UIButton confirmButton;
	//分享按钮
	public UIButton shareButton;
#endregion

#region private data
	//当前正在显示的成就数据
	LogicalAchievementData currentAchievementData;
#endregion
#region MonoBehaviour
	/// <summary>
	/// Handlers are added here and removed in UnRegisterDelegates behind the same null checks, so
	/// each button handler that is added has a matching removal.
	/// </summary>
	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();

		if (confirmButton != null)
		{
			EventDelegate.Add(confirmButton.onClick, OnConfirmButtonClick);
		}

		if (shareButton != null)
		{
			EventDelegate.Add(shareButton.onClick, OnShareButtonClick);
		}
	}

	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();

		if (confirmButton != null)
		{
			EventDelegate.Remove(confirmButton.onClick, OnConfirmButtonClick);
		}

		if (shareButton != null)
		{
			EventDelegate.Remove(shareButton.onClick, OnShareButtonClick);
		}
	}
#endregion
#region delegates
	//确定按钮的回调，当成就解锁界面关闭前，检查本地内存中，还有没有，本次开启游戏为止新得到的其它成就，并继续展示之
	void OnConfirmButtonClick()
	{
		CloseWindow(EWindowCloseType.Close);

		// Order matters here: the confirmed entry is removed from the unshown list before
		// ShowAccomplishedAchievement runs, so that call, which checks the same list, does not
		// pick up the achievement just confirmed.
		System.Collections.Generic.List<LogicalAchievementData> newAccomplishedAchievementDataList = DataManager.Instance.UnshownAccomplishedAchievementDataList;
		
		if (currentAchievementData != null && newAccomplishedAchievementDataList.Contains(currentAchievementData))
		{
			newAccomplishedAchievementDataList.Remove(currentAchievementData);
		}
		
		if (GUIManager.Instance.GUIModulesController != null)
		{
			//在确定过某一条成就解锁信息之后，检查UnshownAccomplishedAchievementDataList还有没有新成就数据，有就继续弹一个界面
			GUIManager.Instance.GUIModulesController.ShowAccomplishedAchievement();
		}
	}

	void OnShareButtonClick()
	{

	}
#endregion
#region public methods
	//按照参数中的数据，初始化成就解锁界面的内容
	public void Show(LogicalAchievementData achievementData)
	{
		// The data is stored before the base Show call because OnEnable reads
		// currentAchievementData to start the star animation; with null data the labels keep their
		// previous contents and no animation is started.
		currentAchievementData = achievementData;

		if (currentAchievementData != null)
		{
			//显示成就达成的星星等级
			SetStarSprites(currentAchievementData.currentLevel);
			//显示成就的名称
			SetAchievementNameLabel(L10NUtil.GetText(currentAchievementData.nameTID));
			//显示玩家的头像
			SetPlayerAvatarTexture(DataManager.Instance.playerProfile.PortraitURL);
			//显示玩家的昵称
			SetPlayerNickname(DataManager.Instance.playerProfile.Nickname);
			//显示成就的描述
			int achievedLevel = currentAchievementData.currentLevel;
			SetAchievementDescriptionLabel(L10NUtil.GetText(currentAchievementData.GetDescriptionTIDOfLevel(achievedLevel)));
		}

		Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		if (currentAchievementData != null)
		{
			//播放达到的星星动效
			StartCoroutine(PlayStarsFlyingAnimation(currentAchievementData.currentLevel));
		}
	}

    IEnumerator PlayStarsFlyingAnimation(int currentLevel)
    {
        // The half-second wait comes before the reached-level star flies in; SetStarSprites leaves
        // that star hidden, so it only appears together with its animation.
        yield return new WaitForSeconds(0.5f);

        // currentLevel is 1-based and must lie between 1 and starSprites.Length; for level 3 this
        // sets the bool PlayStar3 on the Animator of the parent of starSprites[2] and then
        // activates that star.
        if (starSprites != null && starSprites[currentLevel - 1] != null)
        {
            string strPlayStarParameter = "PlayStar" + currentLevel.ToString();

            starSprites[currentLevel - 1].transform.parent.gameObject.GetComponent<Animator>().SetBool(strPlayStarParameter, true);
            starSprites[currentLevel - 1].gameObject.SetActive(true);

            if (GameClient.Instance.ClientMusicManager != null)
            {
                GameClient.Instance.ClientMusicManager.PlayStarFlyingSound();
            }
        }
    }
#endregion

#region private methods
	//等级对应的数量是从一开始数的，比如achievedLevel=1，那么就显示第一颗星星，而不是0，得转换一下
	void SetStarSprites(int achievedLevel)
	{
		if (starSprites != null)
		{
			int length = starSprites.Length;
			for (int i = 0; i < length; i++)
			{
				// Only the stars below the reached level are shown right away: with achievedLevel
				// 3, indices 0 and 1 are activated and index 2 onward is hidden, and
				// PlayStarsFlyingAnimation later activates index 2.
				if (i < achievedLevel - 1)
				{
					starSprites[i].gameObject.SetActive(true);
				}
				else
				{
					starSprites[i].gameObject.SetActive(false);
				}
			}
		}
	}

	//设置解锁的成就名称
	void SetAchievementNameLabel(string name)
	{
		if (achievementNameLabel != null)
		{
			achievementNameLabel.text = name;
		}
	}
	
	//设置玩家的头像显示
	void SetPlayerAvatarTexture(string avatarUrl)
	{
		if (playerAvatarTexture != null)
		{
			playerAvatarTexture.SetTextureUrl(avatarUrl);
		}
	}

	//设置玩家的昵称
	void SetPlayerNickname(string nickname)
	{
		if (playerNicknameLabel != null)
		{
			playerNicknameLabel.text = nickname;
		}
	}
	
	//设置解锁的成就描述
	void SetAchievementDescriptionLabel(string description)
	{
		if (descriptionLabel != null)
		{
			descriptionLabel.text = description;
		}
	}
#endregion
}
