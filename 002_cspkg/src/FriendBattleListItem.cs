/*
 * Fills one row of a friend battle ranking list from a FriendBattleInfo and handles the row's
 * visit and attack buttons. Data arrives through SetListBetterData or SetItemData, which store the
 * record, work out isDefaultFriend, pick the background and refresh the row at once. UpdateData
 * only sets needReload, so the refresh runs on the next Update frame instead. UpdateDataOperation
 * pushes each field into its widget, mostly writing a label or toggling an object only when its
 * state differs, and skips widgets that are unassigned. Button handlers are attached in Start and
 * detached in OnDestroy, and both clicks set a replay identifier before starting a scout match
 * against the row's player.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendBattleListItem : MonoBehaviour, IListBetterView
{
	/// <summary>
	/// Background sprite names: the Self name marks the logged-in user's own row, and the Default
	/// name is used for every other row.
	/// </summary>
	public string SpriteNameSelf = "bg_a_background_113"; 
	public string SpriteNameDefault = "bg_a_background_112"; 
	
	public UISprite BackgroundSprite;
	
	public UILabel Ordinal;
	
	public UISprite Avatar;
	public UINetworkTexture AvatarTexture;
	public UISprite DefaultFriendAvatar;
	
	public UISprite QQFriendTagSprite;
	public UISprite WXFriendTagSprite;
	
	public UILabel Level;
	public UILabel Nickname;
	
	public UISprite BattleResult;
	
	public GameObject VictoryPointIcon;
	public UILabel VictoryPoint;
	
	public GameObject TrendUp;
	public GameObject TrendDown;
	public GameObject TrendEqual;
	public UILabel TrendUpLabel;
	public UILabel TrendDownLabel;
	
	public GameObject RankBg;
	public UILabel RankLabel;
	
	public GameObject AttackWinsBg;
	public UILabel AttackWinsLabel;
	
	public GameObject DefendWinsBg;
	public UILabel DefendWinsLabel;
	
	public UIButton VisitBtn;
	public UIButton AttackBtn;
	
	public GameObject NoRankGo;
	public GameObject ToViewGo;
	
	public FriendBattleInfo fbi = null;
	/// <summary>
	/// Set by UpdateData and cleared by Update after one refresh, so several UpdateData calls
	/// within one frame cost a single UpdateDataOperation.
	/// </summary>
	protected bool needReload = false;
	/// <summary>
	/// Computed in SetItemData from the open id. When true, the avatar texture, victory point, rank
	/// and win counters are hidden, and DefaultFriendAvatar shows a sprite instead.
	/// </summary>
	protected bool isDefaultFriend = false;
	
	/// <summary>
	/// Unix epoch in UTC. SetBattleResult treats a last battle time equal to it as no battle
	/// recorded.
	/// </summary>
	protected static readonly System.DateTime zeroTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
	
	void Start()
	{
		RegisterDelegates();
	}
	
	void Update()
	{
		if(needReload)
		{
			UpdateDataOperation();
			needReload = false;
		}
	}
	
	void OnDestroy()
	{
		UnRegisterDelegates();
	}
	
	void RegisterDelegates()
	{
		if(VisitBtn != null)
		{
			EventDelegate.Add(VisitBtn.onClick, OnVisitBtnClick);
		}
		
		if(AttackBtn != null)
		{
			EventDelegate.Add(AttackBtn.onClick, OnAttackBtnClick);
		}
	}
	
	void UnRegisterDelegates()
	{
		if(VisitBtn != null)
		{
			EventDelegate.Remove(VisitBtn.onClick, OnVisitBtnClick);
		}
		
		if(AttackBtn != null)
		{
			EventDelegate.Remove(AttackBtn.onClick, OnAttackBtnClick);
		}
	}
	
	/// <summary>
	/// Needs a non-null fbi, because IsDefaultFriend reads it straight away. The background is set
	/// only here and not in UpdateDataOperation, so a later UpdateData leaves it unchanged.
	/// </summary>
	public void SetItemData(FriendBattleInfo fbi)
	{
		this.fbi = fbi;
		isDefaultFriend = LogicalData.IsDefaultFriend(fbi.OpenIdWithPrefix);
		SetBackground();
		UpdateDataOperation();
	}
	
	/// <summary>
	/// Reuses the stored fbi, so SetItemData must have run before the deferred refresh happens.
	/// </summary>
	public void UpdateData()
	{
		needReload = true;
	}
	
	/// <summary>
	/// Reads every value from the stored fbi, and each setter guards its own widgets against null.
	/// </summary>
	void UpdateDataOperation()
	{
		//设置item数据
		SetOrdinal(fbi.Ordinal);
		SetAvatar(fbi.Avatar);
		SetQQOrWXFriendTagSprite(fbi.FriendType);
		SetNickname(fbi.Nickname);
		SetLevel(fbi.Exp);
		SetVictoryPoint(fbi.VictoryPoint);
		SetOrdinalYesterday(fbi.OrdinalYesterday, fbi.Ordinal);
		SetRank(fbi.Rank);
		
		SetFriendData();//要在设置完fbi.Ordinal以后执行
	}
	
	void SetBackground()
	{
		if(BackgroundSprite != null && fbi != null)
		{
			if(fbi.IsCurrentLoginedUser())
			{
				BackgroundSprite.spriteName = SpriteNameSelf;
			}
			else
			{
				BackgroundSprite.spriteName = SpriteNameDefault;
			}
		}
	}
	
	/// <summary>
	/// For friend-list rows, zero means unranked: the number is hidden and NoRankGo is shown. Any
	/// other value shows the number and hides NoRankGo, and the text is rewritten only when it
	/// differs. For other list types only the text is rewritten and visibility is left alone, so a
	/// zero appears as "0".
	/// </summary>
	void SetOrdinal(uint ordinal)
	{
		if(Ordinal != null)
		{
			if(fbi.BattleInfoType == EBattleInfoType.BattleInfoFriend)//由好友列表窗口赋值
			{
				if(ordinal == 0)//好友列表中未设置ordinal则隐藏ordinal数值，显示“暂无排名”
				{
					if(Ordinal.gameObject.activeSelf)
					{
						Ordinal.gameObject.SetActive(false);
					}
					
					if(NoRankGo != null && !NoRankGo.activeSelf)
					{
						NoRankGo.SetActive(true);
					}
				}
				else if(!string.Equals(Ordinal.text, ordinal.ToString()))
				{
					if(!Ordinal.gameObject.activeSelf)
					{
						Ordinal.gameObject.SetActive(true);
					}

					Ordinal.text = ordinal.ToString();
					
					if(NoRankGo != null && NoRankGo.activeSelf)
					{
						NoRankGo.SetActive(false);
					}
				}
				else
				{
					if(!Ordinal.gameObject.activeSelf)
					{
						Ordinal.gameObject.SetActive(true);
					}
					
					if(NoRankGo != null && NoRankGo.activeSelf)
					{
						NoRankGo.SetActive(false);
					}
				}
			}
			else if(!string.Equals(Ordinal.text, ordinal.ToString()))
			{//世界级排名前五玩家列表中无要显示ordinal
				Ordinal.text = ordinal.ToString();
			}
		}
	}
	
	/// <summary>
	/// For a default friend the network texture is hidden and given an empty URL, and the avatar
	/// value is used as a sprite name on DefaultFriendAvatar. Otherwise the value is loaded as a
	/// texture URL.
	/// </summary>
	void SetAvatar(string avatarUrl)
	{
		if(AvatarTexture != null)
		{
			AvatarTexture.gameObject.SetActive(!isDefaultFriend);
			AvatarTexture.SetTextureUrl(isDefaultFriend ? string.Empty : avatarUrl);
		}

		if(DefaultFriendAvatar != null)
		{
			DefaultFriendAvatar.gameObject.SetActive(isDefaultFriend);
			
			if(isDefaultFriend)
			{
				DefaultFriendAvatar.spriteName = avatarUrl;
			}
		}
	}
	
	/// <summary>
	/// Tags are shown only when friendType is 1, and which one depends on the session id: "openid"
	/// shows QQFriendTagSprite and "wechatid" shows WXFriendTagSprite. With friendType 1 and any
	/// other session id, both tags keep their previous state. Any other friendType hides both.
	/// </summary>
	void SetQQOrWXFriendTagSprite(int friendType)
	{
		if(QQFriendTagSprite != null && WXFriendTagSprite != null)
		{
			if(friendType == 1)
			{
				if(string.Equals(DataManager.Instance.playerProfile.SessionID, "openid"))
				{
					if(!QQFriendTagSprite.cachedGameObject.activeSelf)
					{
						QQFriendTagSprite.cachedGameObject.SetActive(true);
					}
					
					if(WXFriendTagSprite.cachedGameObject.activeSelf)
					{
						WXFriendTagSprite.cachedGameObject.SetActive(false);
					}
				}
				else if(string.Equals(DataManager.Instance.playerProfile.SessionID, "wechatid"))
				{
					if(QQFriendTagSprite.cachedGameObject.activeSelf)
					{
						QQFriendTagSprite.cachedGameObject.SetActive(false);
					}
					
					if(!WXFriendTagSprite.cachedGameObject.activeSelf)
					{
						WXFriendTagSprite.cachedGameObject.SetActive(true);
					}
				}
			}
			else
			{
				if(QQFriendTagSprite.cachedGameObject.activeSelf)
				{
					QQFriendTagSprite.cachedGameObject.SetActive(false);
				}
				
				if(WXFriendTagSprite.cachedGameObject.activeSelf)
				{
					WXFriendTagSprite.cachedGameObject.SetActive(false);
				}
			}
		}
	}
	
	void SetNickname(string nickname)
	{
		if(Nickname != null && !string.Equals(Nickname.text, nickname))
		{
			Nickname.text = nickname;
		}
	}
	
	/// <summary>
	/// The level is derived from experience through OperationUtil.GetPlayerLevelByExperience rather
	/// than read from the record.
	/// </summary>
	void SetLevel(int exp)
	{
		int level = OperationUtil.GetPlayerLevelByExperience(exp);
		
		if(Level != null && !string.Equals(Level.text, level.ToString()))
		{
			Level.text = level.ToString();
		}
	}
	
	/// <summary>
	/// A victory or defeat icon appears only when lastTime differs from the epoch. Any other
	/// result, or no recorded time, falls back to the waiting icon.
	/// </summary>
	void SetBattleResult(System.DateTime lastTime, EMatchResult matchResult, bool asDefender)
	{
		if(BattleResult != null)
		{
			bool show = false;
			if(lastTime != zeroTime)
			{
				if(matchResult == EMatchResult.MR_Victory)
				{
					BattleResult.spriteName = "icon_friendspanel_victory";
					show = true;
				}
				else if(matchResult == EMatchResult.MR_Defeat)
				{
					BattleResult.spriteName = "icon_friendspanel_failure";
					show = true;
				}
			}
			
			if(!show)
			{
				BattleResult.spriteName = "icon_friendspanel_waiting";
			}
		}
	}
	
	void SetVictoryPoint(int vicotryPoint)
	{
		if(VictoryPointIcon != null)
		{
			VictoryPointIcon.SetActive(!isDefaultFriend);
		}

		if(VictoryPoint != null)
		{
			VictoryPoint.gameObject.SetActive(!isDefaultFriend);

			if(!string.Equals(VictoryPoint.text, vicotryPoint.ToString()))
			{
				VictoryPoint.text = vicotryPoint.ToString();
			}
		}
	}
	
	/// <summary>
	/// A smaller ordinal today means the player rose. Example: yesterday 5 and today 3 give an
	/// unsigned difference that casts to int as -2, so TrendUp shows 2. Yesterday 3 and today 5
	/// give 2, so TrendDown shows 2. A zero on either day counts as no change.
	/// </summary>
	void SetOrdinalYesterday(uint ordinalYesterday, uint ordinalToday)
	{
		if(TrendEqual == null)
		{
			return;
		}
		
		int diff = (int)(ordinalToday - ordinalYesterday);
		GameObject o = null;
		if(diff == 0 || ordinalYesterday == 0 || ordinalToday == 0)
		{
			o = TrendEqual;
		}
		else if(diff > 0)
		{
			o = TrendDown;
			TrendDownLabel.text = diff.ToString();
		}
		else
		{
			o = TrendUp;
			TrendUpLabel.text = ((diff)*(-1)).ToString();
		}
		// Exactly one of the three trend objects ends up active, and the others are switched off
		// only if they are currently on.
		if(!o.activeSelf)
		{
			o.SetActive(true);
		}
		if(o != TrendUp && TrendUp.activeSelf)
		{
			TrendUp.SetActive(false);
		}
		if(o != TrendDown && TrendDown.activeSelf)
		{
			TrendDown.SetActive(false);
		}
		if(o != TrendEqual && TrendEqual.activeSelf)
		{
			TrendEqual.SetActive(false);
		}
	}
	
	/// <summary>
	/// Hidden for default friends, but the text is still kept in step with rank.
	/// </summary>
	void SetRank(uint rank)
	{
		if(RankBg != null)
		{
			RankBg.SetActive(!isDefaultFriend);
		}

		if(RankLabel != null)
		{
			RankLabel.gameObject.SetActive(!isDefaultFriend);

			if(!string.Equals(RankLabel.text, rank.ToString()))
			{
				RankLabel.text = rank.ToString();
			}
		}
	}
	
	/// <summary>
	/// True only for rows built from the friend list, and false while fbi is unset.
	/// </summary>
	bool IsFriendRankingListItem()
	{
		bool b = false;
		
		if(fbi != null && fbi.BattleInfoType == EBattleInfoType.BattleInfoFriend)
		{
			b = true;
		}
		
		return b;
	}
	
	/// <summary>
	/// On the current user's own row, visit, attack and ToViewGo are hidden. Each button is toggled
	/// only when its active state equals isMyItem, which means it is currently wrong. The win
	/// counters are hidden for default friends, but their text is still written.
	/// </summary>
	void SetFriendData()
	{
		bool isMyItem = fbi.IsCurrentLoginedUser();
		
		if(VisitBtn != null && VisitBtn.gameObject.activeSelf == isMyItem)//不要参考friend的竞技场列表
		{
			VisitBtn.gameObject.SetActive(!isMyItem);
		}
		
		if(AttackBtn != null && AttackBtn.gameObject.activeSelf == isMyItem)//不要参考friend的竞技场列表
		{
			AttackBtn.gameObject.SetActive(!isMyItem);
		}

		if(AttackWinsBg != null)
		{
			AttackWinsBg.SetActive(!isDefaultFriend);
		}

		if(AttackWinsLabel != null)
		{
			AttackWinsLabel.gameObject.SetActive(!isDefaultFriend);
			AttackWinsLabel.text = fbi.AttackWins.ToString();
		}

		if(DefendWinsBg != null)
		{
			DefendWinsBg.SetActive(!isDefaultFriend);
		}

		if(DefendWinsLabel != null)
		{
			DefendWinsLabel.gameObject.SetActive(!isDefaultFriend);
			DefendWinsLabel.text = fbi.DefendWins.ToString();
		}
		
		if(ToViewGo != null)
		{
			ToViewGo.SetActive(!isMyItem);
		}
	}
	
	/// <summary>
	/// The last argument to GoToMatch is true only when the row does not come from the friend list.
	/// </summary>
	void OnVisitBtnClick()
	{
		OperationUtil.PlayCommonButtonClickedSound();
		
		//记录挑战的replayid，挑战结束回放时会使用到.
		LogicalWorld.Instance.Game.SyncManager.ReplayIdentifier = "FB_" + fbi.OpenIdWithPrefix;
		
		GUIManager.Instance.MatchBattleController.GoToMatch(fbi, GUIWindow_MyFriends.myFbi, EGameMode.Scout, EGameplayMode.Normal, 
		                                                    GUIManager.Instance.GUICommonController.LoadingCloud, 
		                                                    !(fbi.BattleInfoType == EBattleInfoType.BattleInfoFriend));
	}
	
	/// <summary>
	/// Starts the same match as a visit, but first closes the friends window when it is open.
	/// </summary>
	void OnAttackBtnClick()
	{
		OperationUtil.PlayCommonButtonClickedSound();
		
		if(GUIManager.Instance.GUIModulesController.windowMyFriends != null)
		{
			GUIManager.Instance.GUIModulesController.windowMyFriends.CloseWindow(EWindowCloseType.Close);
		}
		
		//记录挑战的replayid，挑战结束回放时会使用到.
		LogicalWorld.Instance.Game.SyncManager.ReplayIdentifier = "FB_" + fbi.OpenIdWithPrefix;

		GUIManager.Instance.MatchBattleController.GoToMatch(fbi, GUIWindow_MyFriends.myFbi, EGameMode.Scout, EGameplayMode.Normal, 
                                                            GUIManager.Instance.GUICommonController.LoadingCloud, 
		                                                    !(fbi.BattleInfoType == EBattleInfoType.BattleInfoFriend));
	}
	
	#region IListBetterView
	/// <summary>
	/// Always returns true, and the index is not used.
	/// </summary>
	public bool SetListBetterData(IListBetterData data, int index)
	{
		SetItemData(data as FriendBattleInfo);
		return true;
	}
	
	/// <summary>
	/// Returns the background sprite's cached transform as the row's transform, so BackgroundSprite
	/// must be assigned before this is called.
	/// </summary>
	public Transform GetCacheTransform()
	{
		return BackgroundSprite.cachedTransform;
	}
	#endregion
}
