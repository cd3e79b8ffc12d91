/*
 * Drives one row of the friends-help list. Each row shows avatar, nickname, level and attack
 * bonus, plus one of three help states: free help, paid help with a diamond cost, or an awaken
 * indicator with grayscale. SetListBetterData fills the row through SetItemData, which first
 * checks whether the open ID belongs to a default friend, since such a friend shows a sprite
 * avatar in place of a network texture. UpdateFriendsHelpData then picks the state from
 * is_help_able, is_help_free, friend_type and is_awake_able. The row also registers itself with
 * GUIPlayerBaseController as the selected row when it matches that controller's rules.
 */
using UnityEngine;

/// <summary>
/// 好友信息条目
/// <remarks>用于好友信息面板中的初始化</remarks>
/// </summary>
public class FriendsHelpInfoItem : MonoBehaviour, IListBetterView
{
	public UISprite backgroundSprite;
	public UISprite avatarFrame;	//注：当玩家为觉醒好友时变灰
	public UISprite avatarMask;		//注：当玩家为觉醒好友时变灰
	public UINetworkTexture avatarTexture;
	public UISprite defaultFriendAvatar;	//示范好友的头像
	public UILabel nicknameLabel;
	public UISprite levelBg;	//注：当玩家为觉醒好友时变灰
	public UILabel levelLabel;
	public UILabel attackAdditionInfoLabel;
	
	public UISprite getFreeHelpSprite;
	public UISprite awakeFriendHelpSprite;
	
	public GameObject waitForFreeHelpGameObject;
	public UILabel diamondCostAmountLabel;
	
	private FriendsHelpData friendsHelpData;
	/// <summary>
	/// Recomputed for each data; it decides whether the avatar is a network texture or a sprite,
	/// and which of the two SetAwakeFriendGray grays.
	/// </summary>
	private bool isDefaultFriend;
	
	public string selectedBackgroundSpriteName = "bg_a_background_113";
	public string unselectedBackgroundSpriteName = "bg_a_background_112";
	
	public void SetBackgroundSprite(bool isSelected)
	{
		if (backgroundSprite != null) 
		{
			if (!isSelected) 
			{
				backgroundSprite.spriteName = unselectedBackgroundSpriteName;
			} 
			else 
			{
				backgroundSprite.spriteName = selectedBackgroundSpriteName;
			}
		}
	}

	private void SetAvatarTexture(string avatarUrl)
	{
		if(avatarTexture != null)
		{
			// For a default friend, avatarUrl holds a sprite name, so the network texture is
			// hidden and given an empty URL.
			avatarTexture.gameObject.SetActive(!isDefaultFriend);
			avatarTexture.SetTextureUrl(isDefaultFriend ? string.Empty : avatarUrl);
		}
		
		if(defaultFriendAvatar != null)
		{
			defaultFriendAvatar.gameObject.SetActive(isDefaultFriend);
			if(isDefaultFriend)
			{
				defaultFriendAvatar.spriteName = avatarUrl;
			}
		}
	}
	
	private void SetNicknameLabel(string nickname)
	{
		if(nicknameLabel != null)
		{
			nicknameLabel.text = nickname;
		}
	}
	
	private void SetLevelLabel(int level)
	{
		if(levelLabel != null)
		{
			levelLabel.text = string.Format("Lv.{0}", level);
		}
	}
	
	private void SetAttackAdditionAmountLabel(int attackAddition)
	{
		string attackAdditionL10N = L10NUtil.GetText("TID_FRIENDS_HELP_ATTACK_ADDITION");
		if(attackAdditionInfoLabel != null)
		{
			// For example, attackAddition 15 produces the localized text followed by " : 15%".
			attackAdditionInfoLabel.text = attackAdditionL10N + string.Format(" : {0}{1}", attackAddition, "%");
		}
	}
	
	private void ShowGetFreeHelpSprite()
	{
		if(getFreeHelpSprite != null)
		{
			getFreeHelpSprite.gameObject.SetActive(true);
		}
		
		if(awakeFriendHelpSprite != null)
		{
			awakeFriendHelpSprite.gameObject.SetActive(false);
		}
		
		if(waitForFreeHelpGameObject != null)
		{
			waitForFreeHelpGameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// When show is false the awake sprite is hidden, but the other two indicators are still turned
	/// off. canAwake picks the sprite, at width 96 or 72; the second branch sets
	/// spriteNameOriginalSize.
	/// </summary>
	private void ShowAwakeFriendHelpSprite(bool show, bool canAwake)
	{
		if(awakeFriendHelpSprite != null)
		{
			awakeFriendHelpSprite.gameObject.SetActive(show);
			if(show)
			{
				if(canAwake)
				{
					awakeFriendHelpSprite.width = 96;
					awakeFriendHelpSprite.spriteName = "text_green_huhuanhaoyou";
				}
				else
				{
					awakeFriendHelpSprite.width = 72;
					awakeFriendHelpSprite.spriteNameOriginalSize = "bt_2_common_yihuhuan";
				}
			}
		}
		
		if(getFreeHelpSprite != null)
		{
			getFreeHelpSprite.gameObject.SetActive(false);
		}
		
		if(waitForFreeHelpGameObject != null)
		{
			waitForFreeHelpGameObject.SetActive(false);
		}
	}
	
	private void SetDiamondCostAmountLabel(int amount)
	{
		if(diamondCostAmountLabel != null)
		{
			diamondCostAmountLabel.text = amount.ToString();
		}
	}
	
	private void ShowWaitForFreeHelpGameObject()
	{
		if(waitForFreeHelpGameObject != null)
		{
			waitForFreeHelpGameObject.SetActive(true);
		}
		
		if(awakeFriendHelpSprite != null)
		{
			awakeFriendHelpSprite.gameObject.SetActive(false);
		}
		
		if(getFreeHelpSprite != null)
		{
			getFreeHelpSprite.gameObject.SetActive(false);
		}
	}
	
	private void UpdateFriendsHelpData()
	{
		// Each fill resets the row to unselected; SetListBetterData may select it again
		// afterwards.
		SetBackgroundSprite(false);
		
		SetAvatarTexture(friendsHelpData.portait_url);
		SetNicknameLabel(friendsHelpData.nickname);
		
		int playerLevel = OperationUtil.GetPlayerLevelByExperience(friendsHelpData.exp);
		SetLevelLabel(playerLevel);
		
		SetAttackAdditionAmountLabel(friendsHelpData.attack_addition);
		
		//is_help_able : 判断玩家是否可以帮助
		if(friendsHelpData.is_help_able == 1)
		{
			//is_help_free : 判断玩家是否具有免费帮助的条件
			if(friendsHelpData.is_help_free == 1)
			{
				ShowGetFreeHelpSprite();
			}
			else
			{
				ShowWaitForFreeHelpGameObject();
				// The cost uses the next purchase count. For example, two purchases today give
				// helpBuyTimes 3; if that coefficient were 2 and base_help_cost 10, the label
				// would show 20.
				int helpBuyTimes = friendsHelpData.today_buy_help_times + 1;
				int costCoefficient = LogicalData.GetFriendsHelpCostCoefficient(helpBuyTimes);
				int amount = friendsHelpData.base_help_cost * costCoefficient;
				SetDiamondCostAmountLabel(amount);
			}
		}
		else
		{
			//如果is_help_able为0,则需要判断friend_type类型是否为2,
			//如果为2,则是觉醒好友,如果为1,则是正常好友
			if(friendsHelpData.friend_type == 2)
			{
				// A friend_type of 2 hides all three indicators and grays the row.
				ShowAwakeFriendHelpSprite(false, false);
				SetAwakeFriendGray(true);
			}
			else
			{
				//friendHelpData.is_awake_able : 等于0表示玩家是等级未达到觉醒条件
				ShowAwakeFriendHelpSprite(true, friendsHelpData.is_awake_able != 0);
				// Grays the row only when is_awake_able is 0 and clears the gray otherwise, so a
				// reused row does not keep an earlier gray state.
				SetAwakeFriendGray(0 == friendsHelpData.is_awake_able);
			}
		}
	}
	
	/// <summary>
	/// Grays the frame, mask, level background and awake sprite. The nickname turns white when gray
	/// and takes a fixed color otherwise. The avatar is grayed through the sprite for a default
	/// friend, or through the network texture's shader for others.
	/// </summary>
	private void SetAwakeFriendGray(bool isGray)
	{
		if(avatarFrame != null)
		{
			avatarFrame.SetGrayScale(isGray);
		}
		
		if(avatarMask != null)
		{
			avatarMask.SetGrayScale(isGray);
		}
		
		if(isDefaultFriend)
		{
			if(defaultFriendAvatar != null)
			{
				defaultFriendAvatar.SetGrayScale(isGray);
			}
		}
		else
		{
			// The shader can be swapped only once the network texture has a target, so gray state
			// set before that does not reach the avatar.
			if(avatarTexture != null && avatarTexture.targetTexture != null)
			{
				if(isGray)
				{
					avatarTexture.targetTexture.shader = Shader.Find("Unlit/Transparent GrayScale SeperateAlpha");
				}
				else
				{
					avatarTexture.targetTexture.shader = Shader.Find("Unlit/Transparent Colored");
				}
			}
		}
		
		if(nicknameLabel != null)
		{
			if(isGray)
			{
				nicknameLabel.color = Color.white;
			}
			else
			{
				nicknameLabel.color = new Color(1.0f, 0.886f, 0.58f);
			}
		}
		
		if(levelBg != null)
		{
			levelBg.SetGrayScale(isGray);
		}
		
		if(awakeFriendHelpSprite != null)
		{
			awakeFriendHelpSprite.SetGrayScale(isGray);
		}
	}

	private void SetItemData(FriendsHelpData data)
	{
		// Null data is ignored, and the row keeps its previous contents.
		if (data != null)
		{
			friendsHelpData = data;
			
			byte[] openid = friendsHelpData.openid;
			// The open ID bytes are decoded to a string before LogicalData decides whether this is
			// a default friend.
			isDefaultFriend = LogicalData.IsDefaultFriend(WIStringUtility.Utf8BytesToString(ref openid));
			UpdateFriendsHelpData();
		}
	}

    public bool SetListBetterData(IListBetterData data, int index)
    {
        SetItemData((FriendsHelpData)data);

        if (GUIManager.Instance.GUIPlayerBaseController != null)
        {
            // The row is a selection candidate if it is index 0 while the controller has no last
            // item set up, or if its data equals the controller's current data. It is highlighted
            // and registered only when it also offers free help.
            if ((index == 0 && !GUIManager.Instance.GUIPlayerBaseController.IsLastFriendsHelpItemInitialized()) || GUIManager.Instance.GUIPlayerBaseController.IsEqualToCurrentFriendsHelpData((FriendsHelpData)data))
            {
                FriendsHelpData _data = data as FriendsHelpData;
                if (_data != null && _data.is_help_able == 1 && _data.is_help_free == 1)
                {
                    SetBackgroundSprite(true);
                    GUIManager.Instance.GUIPlayerBaseController.SetCurrentSelectedFriendsHelpInfo(this, _data);
                }
            }
        }

        return true;
    }

    public Transform GetCacheTransform()
    {
        if (backgroundSprite != null)
        {
            return backgroundSprite.cachedTransform;
        }

        return null;
    }
}
