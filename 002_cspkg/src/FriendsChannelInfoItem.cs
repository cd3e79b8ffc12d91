/*
 * Drives one reusable row of the friends channel list. The row shows one of three layouts, picked
 * by the runtime type of the data it is given: a friend request or response, a PK battle log, or a
 * chat message. SetListBetterData or SetItemData stores the data, fills the matching panel through
 * its setters, then turns that panel on and the other two off. Button handlers are added in Start
 * and removed in OnDestroy. They read the stored data to answer friend requests through
 * OnlineClient, start a scout match, or open the PK detail tip on the friends window.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;

/// <summary>
/// 好友页面中，好友频道的消息记录条目
/// </summary>
public class FriendsChannelInfoItem : MonoBehaviour, IListBetterView
{
	/// <summary>
	/// Row background; GetCacheTransform hands its cached transform to the list, so the row has no
	/// transform to give if this is unassigned.
	/// </summary>
	public UISprite friendsChannelBackgroundSprite;
	
	/// <summary>
	/// Root of the friend add panel, which owns the fields below it; at any time only one of the
	/// three panel roots is meant to be active.
	/// </summary>
	public GameObject friendsAddGameObject;
	public UINetworkTexture friendsAddAvatarTexture;
	public UISprite friendsAddQQFriendTagSprite;
	public UISprite friendsAddWXFriendTagSprite;
	public UILabel friendsAddLevelLabel;
	public UILabel friendsAddNicknameLabel;
	public UILabel friendsAddGuildNameLabel;
	public UILabel friendsAddTipLabel;
	public UIButton friendsAddAcceptButton;
	public UIButton friendsAddIgnoreButton;
	public UILabel friendsAddReceivedTimeLabel;
	
	public GameObject friendsPKLogGameObject;
	public UINetworkTexture friendsPKLogAvatarTexture;
	public UISprite friendsPKLogQQFriendTagSprite;
	public UISprite friendsPKLogWXFriendTagSprite;
	public UILabel friendsPKLogLevelLabel;
	public UILabel friendsPKlogNicknameLabel;
	public UILabel friendsPKLogGuildNameLabel;
	public UISprite friendsPKLogWinSprite;
	public UISprite friendsPKLogLostSprite;
	public UIButton friendsPKLogPKButton;
	public UIButton friendsPKLogCheckPKDetailButton;
	public UILabel friendsPKLogReceivedTimeLabel;
	
	public GameObject friendsMessageGameObject;
	public UINetworkTexture friendsMessageAvatarTexture;
	public UISprite friendsMessageQQFriendTagSprite;
	public UISprite friendsMessageWXFriendTagSprite;
	public UILabel friendsMessageLevelLabel;
	public UILabel friendsMessageNicknameLabel;
	public UILabel friendsMessageContentLabel;
	public UILabel friendsMessageReceivedTimeLabel;
	public UISprite friendsMessageIsNewMessageSprite;
	
	/// <summary>
	/// Sent as the answer flag of OnlineRequest_Friend_AddAnswer: 1 when the player accepts, 0 when
	/// the player ignores.
	/// </summary>
	private const int ACCEPT_ADD_FRIEND_REQUEST = 1;
	private const int IGNORE_ADD_FRIEND_REQUEST = 0;
	
	/// <summary>
	/// Set by SetItemData, and its concrete subtype picks the layout. The click handlers read it
	/// later, so it always refers to the data the row was last given.
	/// </summary>
	private FriendsChannelData friendsChannelData;
	
	// Use this for initialization
	private void Start()
	{
		// Handlers are added here and removed in OnDestroy with the same method groups, so the two
		// lists must stay in step.
		RegisterDelegates();
	}
	
	private void OnDestroy()
	{
		UnRegisterDelegates();
	}
	
	private void OnDisable()
	{
		// Hides the PK detail tip whenever this row is disabled, because the tip is anchored to a
		// row's GameObject; the check skips this when the friends window is absent.
		if (GUIManager.Instance.GUIModulesController.windowMyFriends != null)
		{
			GUIManager.Instance.GUIModulesController.windowMyFriends.HideFriendsPKLogDetailTip();	
		}
	}
		
	/// <summary>
	/// Each button is optional; unassigned ones are skipped here and again in UnRegisterDelegates.
	/// </summary>
	private void RegisterDelegates()
	{
		if (friendsAddAcceptButton != null)
		{
			EventDelegate.Add(friendsAddAcceptButton.onClick, OnFriendsAddAcceptButtonClick);	
		}
		
		if (friendsAddIgnoreButton != null)
		{
			EventDelegate.Add(friendsAddIgnoreButton.onClick, OnFriendsAddIgnoreButtonClick);	
		}
		
		if (friendsPKLogPKButton != null)
		{
			EventDelegate.Add(friendsPKLogPKButton.onClick, OnFriendsPKLogPKButtonClick);	
		}
		
		if (friendsPKLogCheckPKDetailButton != null)
		{
			EventDelegate.Add(friendsPKLogCheckPKDetailButton.onClick, OnFriendsPKLogCheckPKDetailButtonClick);	
		}
	}
	
	private void UnRegisterDelegates()
	{
		if (friendsAddAcceptButton != null)
		{
			EventDelegate.Remove(friendsAddAcceptButton.onClick, OnFriendsAddAcceptButtonClick);	
		}
		
		if (friendsAddIgnoreButton != null)
		{
			EventDelegate.Remove(friendsAddIgnoreButton.onClick, OnFriendsAddIgnoreButtonClick);	
		}
		
		if (friendsPKLogPKButton != null)
		{
			EventDelegate.Remove(friendsPKLogPKButton.onClick, OnFriendsPKLogPKButtonClick);	
		}
		
		if (friendsPKLogCheckPKDetailButton != null)
		{
			EventDelegate.Remove(friendsPKLogCheckPKDetailButton.onClick, OnFriendsPKLogCheckPKDetailButtonClick);	
		}
	}
	
	private void ShowFriendsAddItem()
	{
		if(friendsAddGameObject != null) friendsAddGameObject.SetActive(true);
		if(friendsPKLogGameObject != null) friendsPKLogGameObject.SetActive(false);
		if(friendsMessageGameObject != null) friendsMessageGameObject.SetActive(false);
	}
	
	/// <summary>
	/// Called only after SetItemData has checked the type. Request messages show Accept and Ignore
	/// with text for the request source; response messages hide them and show the accept result.
	/// Any other message type leaves the tip empty.
	/// </summary>
	private void UpdateFriendsAddItemData()
	{
		if(friendsChannelData != null)
		{
			FriendsAddData friendsAddData = friendsChannelData as FriendsAddData;
			
			SetFriendsAddAvatarTexture(friendsAddData.avatarURL);
			SetFriendsAddLevel(friendsAddData.exp);
			SetFriendsAddNickname(friendsAddData.nickname);
			SetFriendsAddReceivedTime(friendsAddData.addTime);
			
			string tip = string.Empty;
			
			if(friendsAddData.messageType == AddFriendMessageType.REQUEST_MESSAGE)
			{
				ShowFriendsAddAcceptAndIgnoreButtons();
				tip = L10NUtil.GetFriendRequestSourceType(friendsAddData.sourceType);
			}
			else if(friendsAddData.messageType == AddFriendMessageType.RESPONSE_MESSAGE)
			{
				HideFriendsAddAcceptAndIgnoreButtons();
				tip = L10NUtil.GetFriendRequestResult(friendsAddData.acceptFlag);
			}
			
			SetFriendsAddTip(tip);
		}
	}
	
	private void SetFriendsAddAvatarTexture(string avatarUrl)
	{
		if(friendsAddAvatarTexture != null)
		{
			friendsAddAvatarTexture.SetTextureUrl(avatarUrl);
		}
	}
	
	private void SetFriendsAddLevel(int exp)
	{
		if(friendsAddLevelLabel != null)
		{
			// The label shows the level computed from total experience, not the raw exp value.
			friendsAddLevelLabel.text = OperationUtil.GetPlayerLevelByExperience(exp).ToString();
		}
	}
	
	private void SetFriendsAddNickname(string nickname)
	{
		// The label is written only when its text differs from the new nickname; equal text leaves
		// it untouched.
		if(friendsAddNicknameLabel != null && !string.Equals(friendsAddNicknameLabel.text, nickname))
		{
			friendsAddNicknameLabel.text = nickname;
		}
	}
	
	private void SetFriendsAddGuildName(string guildName)
	{
		if(friendsAddGuildNameLabel != null)
		{
			friendsAddGuildNameLabel.text = guildName;
		}
	}
	
	private void SetFriendsAddTip(string tip)
	{
		if(friendsAddTipLabel != null)
		{
			friendsAddTipLabel.text = tip;
		}
	}

	private void SetFriendsAddReceivedTime(uint receivedTime)
	{
		if(friendsAddReceivedTimeLabel != null)
		{
			// The uint timestamp is turned into display text by DateTimeUtil; the same call
			// formats the time on all three panels.
			friendsAddReceivedTimeLabel.text = DateTimeUtil.ConvertDateTimeFormat(receivedTime, true);
		}
	}
	
	private void ShowFriendsAddAcceptAndIgnoreButtons()
	{
		if(friendsAddAcceptButton != null)
		{
			friendsAddAcceptButton.gameObject.SetActive(true);
		}
		
		if(friendsAddIgnoreButton != null)
		{
			friendsAddIgnoreButton.gameObject.SetActive(true);
		}
	}
	
	private void HideFriendsAddAcceptAndIgnoreButtons()
	{
		if(friendsAddAcceptButton != null)
		{
			friendsAddAcceptButton.gameObject.SetActive(false);
		}
		
		if(friendsAddIgnoreButton != null)
		{
			friendsAddIgnoreButton.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Turns the prefixed open ID into UTF-8 bytes, sends an accept (1), then removes this entry
	/// from the friends channel list right after sending. Nothing happens when no data is set.
	/// </summary>
	private void OnFriendsAddAcceptButtonClick()
	{
		if(friendsChannelData != null)
		{
			string openIDWithPrefix = friendsChannelData.openIDWithPrefix;
			byte[] openID = WIStringUtility.StringToUtf8Bytes(openIDWithPrefix);
			
			OnlineClient.Instance.OnlineRequest_Friend_AddAnswer(openID, ACCEPT_ADD_FRIEND_REQUEST);
			
			if(GUIManager.Instance.GUIModulesController.windowMyFriends != null)
			{
				GUIManager.Instance.GUIModulesController.windowMyFriends.DeleteOneItemFromFriendsChannel(friendsChannelData);
			}
		}
	}
	
	/// <summary>
	/// Same as accepting, except it sends the ignore flag (0) before removing the entry from the
	/// list.
	/// </summary>
	private void OnFriendsAddIgnoreButtonClick()
	{
		if(friendsChannelData != null)
		{
			string openIDWithPrefix = friendsChannelData.openIDWithPrefix;
			byte[] openID = WIStringUtility.StringToUtf8Bytes(openIDWithPrefix);
			
			OnlineClient.Instance.OnlineRequest_Friend_AddAnswer(openID, IGNORE_ADD_FRIEND_REQUEST);
			
			if(GUIManager.Instance.GUIModulesController.windowMyFriends != null)
			{
				GUIManager.Instance.GUIModulesController.windowMyFriends.DeleteOneItemFromFriendsChannel(friendsChannelData);
			}
		}
	}
	
	private void ShowFriendsPKLogItem()
	{
		if(friendsAddGameObject != null) friendsAddGameObject.SetActive(false);
		if(friendsPKLogGameObject != null) friendsPKLogGameObject.SetActive(true);
		if(friendsMessageGameObject != null) friendsMessageGameObject.SetActive(false);
	}
	
	private void UpdateFriendsPKLogItemData()
	{
		if(friendsChannelData != null)
		{
			FriendsPKLogData friendsPKLogData = friendsChannelData as FriendsPKLogData;
			
			SetFriendsPKLogAvatarTexture(friendsPKLogData.avatarURL);
			SetFriendsPKLogLevel(friendsPKLogData.exp);
			SetFriendsPKLogNickname(friendsPKLogData.nickname);
			SetFriendsPKLogReceivedTime(friendsPKLogData.addTime);
			SetFriendsPKLogPKResultSprite(friendsPKLogData.PKResult);
		}
	}
	
	private void SetFriendsPKLogAvatarTexture(string avatarUrl)
	{
		if(friendsPKLogAvatarTexture != null)
		{
			friendsPKLogAvatarTexture.SetTextureUrl(avatarUrl);
		}
	}
	
	private void SetFriendsPKLogLevel(int exp)
	{
		if(friendsPKLogLevelLabel != null)
		{
			friendsPKLogLevelLabel.text = OperationUtil.GetPlayerLevelByExperience(exp).ToString();
		}
	}
	
	private void SetFriendsPKLogNickname(string nickname)
	{
		if(friendsPKlogNicknameLabel != null && !string.Equals(friendsPKlogNicknameLabel.text, nickname))
		{
			friendsPKlogNicknameLabel.text = nickname;
		}
	}
	
	private void SetFriendsPKLogGuildName(string guildName)
	{
		if(friendsPKLogGuildNameLabel != null)
		{
			friendsPKLogGuildNameLabel.text = guildName;
		}
	}
	
	/// <summary>
	/// Acts only when both sprites are assigned. A result that is neither win nor lost leaves both
	/// sprites as the previous data left them.
	/// </summary>
	private void SetFriendsPKLogPKResultSprite(EBattleResult PKResult)
	{
		if (friendsPKLogWinSprite != null && friendsPKLogLostSprite != null)
		{
			if (PKResult == EBattleResult.BattleResult_Win)
			{
				friendsPKLogWinSprite.gameObject.SetActive(true);
				friendsPKLogLostSprite.gameObject.SetActive(false);
			}
			else if (PKResult == EBattleResult.BattleResult_Lost) 
			{
				friendsPKLogLostSprite.gameObject.SetActive(true);
				friendsPKLogWinSprite.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Looks up stored battle info by the opponent's prefixed open ID. If found, it sets the replay
	/// identifier to "FB_" plus that ID and starts a Scout/Normal match against the player's own
	/// info. The last argument is true when the info type is not BattleInfoFriend, and the friends
	/// window then closes. If not found, a failure message is shown instead.
	/// </summary>
	private void OnFriendsPKLogPKButtonClick()
	{
		OperationUtil.PlayCommonButtonClickedSound();
		FriendBattleInfo friendBattleInfo = GUIWindow_MyFriends.GetFriendBattleInfo(friendsChannelData.openIDWithPrefix);
		
		if (friendBattleInfo != null)
		{
			LogicalWorld.Instance.Game.SyncManager.ReplayIdentifier = "FB_" + friendBattleInfo.OpenIdWithPrefix;
			GUIManager.Instance.MatchBattleController.GoToMatch(friendBattleInfo, GUIWindow_MyFriends.myFbi, EGameMode.Scout, EGameplayMode.Normal, GUIManager.Instance.GUICommonController.LoadingCloud, friendBattleInfo.BattleInfoType!=EBattleInfoType.BattleInfoFriend);
			if (GUIManager.Instance.GUIModulesController.windowMyFriends != null)
			{
				GUIManager.Instance.GUIModulesController.windowMyFriends.CloseWindow(EWindowCloseType.Close);
			}
		}
		else
		{
			GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_FRIEND_PK_FAILED"), true, 3);
		}
	}
	
	private void OnFriendsPKLogCheckPKDetailButtonClick()
	{
		OperationUtil.PlayCommonButtonClickedSound();
		// Passes this row's GameObject so the friends window can place the detail tip next to the
		// row that was clicked.
		GUIManager.Instance.GUIModulesController.windowMyFriends.ShowFriendsPKLogDetailTip(friendsChannelData, this.gameObject);
	}
	
	private void SetFriendsPKLogReceivedTime(uint receivedTime)
	{
		if(friendsPKLogReceivedTimeLabel != null)
		{
			friendsPKLogReceivedTimeLabel.text = DateTimeUtil.ConvertDateTimeFormat(receivedTime, true);
		}
	}
	
	private void ShowFriendsMessageItem()
	{
		if(friendsAddGameObject != null) friendsAddGameObject.SetActive(false);
		if(friendsPKLogGameObject != null) friendsPKLogGameObject.SetActive(false);
		if(friendsMessageGameObject != null) friendsMessageGameObject.SetActive(true);
	}
	
	private void UpdateFriendsMessageItemData()
	{
		if(friendsChannelData != null)
		{
			FriendsMessageData friendsMessageData = friendsChannelData as FriendsMessageData;
			
			SetFriendsMessageAvatarTexture(friendsMessageData.avatarURL);
			SetFriendsMessageLevel(friendsMessageData.exp);
			SetFriendsMessageNickname(friendsMessageData.nickname);
			SetFriendsMessageContent(friendsMessageData.content);
			SetFriendsMessageReceivedTime(friendsMessageData.addTime);
			// The new-message marker follows isNewMessage, so a reused row clears the marker left
			// by its previous data.
			SetFriendsMessageIsNewMessageSprite(friendsMessageData.isNewMessage);
		}
	}

	private void SetFriendsMessageAvatarTexture(string avatarUrl)
	{
		if(friendsMessageAvatarTexture != null)
		{
			friendsMessageAvatarTexture.SetTextureUrl(avatarUrl);
		}
	}
	
	private void SetFriendsMessageLevel(int exp)
	{
		if(friendsMessageLevelLabel != null)
		{
			friendsMessageLevelLabel.text = OperationUtil.GetPlayerLevelByExperience(exp).ToString();
		}
	}
	
	private void SetFriendsMessageNickname(string nickname)
	{
		if(friendsMessageNicknameLabel != null && !string.Equals(friendsMessageNicknameLabel.text, nickname))
		{
			friendsMessageNicknameLabel.text = nickname;
		}
	}
	
	private void SetFriendsMessageContent(string content)
	{
		if(friendsMessageContentLabel != null && !string.Equals(friendsMessageContentLabel.text, content))
		{
			friendsMessageContentLabel.text = content;
		}
	}
	
	private void SetFriendsMessageReceivedTime(uint receivedTime)
	{
		if(friendsMessageReceivedTimeLabel != null)
		{
			friendsMessageReceivedTimeLabel.text = DateTimeUtil.ConvertDateTimeFormat(receivedTime, true);
		}
	}
	
	private void SetFriendsMessageIsNewMessageSprite(bool isVisible)
	{
		if(friendsMessageIsNewMessageSprite != null)
		{
			friendsMessageIsNewMessageSprite.gameObject.SetActive(isVisible);
		}
	}
	
	/// <summary>
	/// Stores the data first, then picks the layout by subtype, filling the panel before activating
	/// it. Null or an unknown subtype is still stored, but the panels stay as they were.
	/// </summary>
	public void SetItemData(FriendsChannelData data)
	{
		friendsChannelData = data;
		
		if(friendsChannelData is FriendsAddData)
		{
			UpdateFriendsAddItemData();
			ShowFriendsAddItem();
		}
		else if(friendsChannelData is FriendsPKLogData)
		{
			UpdateFriendsPKLogItemData();
			ShowFriendsPKLogItem();
		}
		else if(friendsChannelData is FriendsMessageData)
		{
			UpdateFriendsMessageItemData();
			ShowFriendsMessageItem();
		}
	}

    public bool SetListBetterData(IListBetterData data, int index)
    {
        // The cast throws InvalidCastException if the list passes data that is not
        // FriendsChannelData; index is unused and the method always reports success.
        SetItemData((FriendsChannelData)data);

        return true;
    }

    public Transform GetCacheTransform()
    {
        if (friendsChannelBackgroundSprite != null)
        {
            return friendsChannelBackgroundSprite.cachedTransform;
        }

        // Null means the background sprite is unassigned.
        return null;
    }
}
