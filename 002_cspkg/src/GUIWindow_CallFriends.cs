/*
 * Dialog for asking one friend for help, opened from a GUIWindow_FriendsHelp, which it hides while
 * open and shows again when it closes. The custom Show stores the friend's ID, nickname and
 * caller, shows the call view and fills the reward labels. Clicking call switches to the reward
 * view, notifies the caller, and sends the online awake request and a platform message. Clicking
 * the reward button closes the window.
 */
using UnityEngine;

public class GUIWindow_CallFriends : GUIWindow
{
	public UIButton callFriendsBtn;
	public UIButton getRewardBtn;
	public UILabel rewardInfoLabel;
	public UILabel rewardNumberLabel;
	public GameObject callFriendsGo;
	public GameObject getRewardGo;
	public GameObject backgroundGo;

	private byte[] friendOpenId;
    private string friendNickname;
	private GUIWindow_FriendsHelp friendsHelpWnd;

	public void Show(byte[] openId, string nickname, int level, int awakeTotalTimes, int awakeTimes, GUIWindow_FriendsHelp window)
	{
		// A null caller window makes this Show do nothing, so the window is never opened without a
		// window to restore.
		if (window != null)
		{
			friendOpenId = openId;
            friendNickname = nickname;
			friendsHelpWnd = window;
			
			friendsHelpWnd.gameObject.SetActive(false);
			Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Float);

            if (callFriendsGo != null)
            {
                callFriendsGo.SetActive(true);
            }

            if (getRewardGo != null)
            {
                getRewardGo.SetActive(false);
            }

            if (backgroundGo != null)
            {
                backgroundGo.SetActive(true);
            }

			if (rewardInfoLabel != null)
			{
				rewardInfoLabel.text = L10NUtil.GetCallFriendsRewardInfo(awakeTotalTimes, awakeTimes);
			}

			if (rewardNumberLabel != null)
			{
				int battle_score_to_light = 0;
				// Levels missing from the reward table show 0.
				if (LogicalData.CallFriendsRewardDatabase.ContainsKey(level))
				{
					battle_score_to_light = LogicalData.CallFriendsRewardDatabase[level];
				}
				
				rewardNumberLabel.text = battle_score_to_light.ToString();
			}
		}
	}

	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();

		if (callFriendsBtn != null)
		{
			EventDelegate.Add(callFriendsBtn.onClick, OnCallFriendsBtnClick);
		}
		
		if (getRewardBtn != null)
		{
			EventDelegate.Add(getRewardBtn.onClick, OnGetRewardBtnClick);
		}
	}

	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();
		
		if (callFriendsBtn != null)
		{
			EventDelegate.Remove(callFriendsBtn.onClick, OnCallFriendsBtnClick);
		}
		
		if (getRewardBtn != null)
		{
			EventDelegate.Remove(getRewardBtn.onClick, OnGetRewardBtnClick);
		}
	}

	protected override void OnWindowClosed(EWindowCloseType closeType)
	{
		base.OnWindowClosed(closeType);

		if (friendsHelpWnd != null)
		{
			friendsHelpWnd.gameObject.SetActive(true);
			// Clearing the reference makes any later close skip restoring the caller and
			// re-showing the mask.
			friendsHelpWnd = null;
			
			SetMaskPanelVisible(true);
		}
	}

	private void OnCallFriendsBtnClick()
	{
        if (callFriendsGo != null)
        {
            callFriendsGo.SetActive(false);
        }

        if (getRewardGo != null)
        {
            getRewardGo.SetActive(true);
        }

        if (backgroundGo != null)
        {
            backgroundGo.SetActive(false);
        }

		if (friendsHelpWnd != null)
		{
			friendsHelpWnd.OnCallFriendsFinish(friendOpenId);
		}

		OnlineClient.Instance.OnlineRequest_Friend_Awake(friendOpenId);

		string title = L10NUtil.GetText("TID_SEND_TO_QQGAME_FRIEND_TITLE");
        string description = L10NUtil.GetText("TID_AWAKE_FRIEND_SUMMARY");
        // The <name> placeholder in the summary text is replaced by the stored nickname.
        description = description.Replace("<name>", friendNickname);
		string targetUrl = L10NUtil.GetText("TID_SEND_TO_QQGAME_FRIEND_TARGET_URL");
		string imageUrl = L10NUtil.GetText("TID_SEND_TO_QQGAME_FRIEND_IMAGE_URL");

		// Comparing the session ID with a fixed literal picks which of the two platform
		// friend-message calls is used. Both calls send the friend's ID, decoded from UTF-8 bytes
		// without its first character, with the same title, summary and URLs, though in a
		// different parameter order.
		if (string.Equals(DataManager.Instance.playerProfile.SessionID, "openid"))
		{
			WGPlatform.Instance.WGSendToQQGameFriend(1, WIStringUtility.Utf8BytesToString(ref friendOpenId).Substring(1), title, description, targetUrl, imageUrl, string.Empty, "MSG_FRIEND_HELP", null);	
		}
		else
		{
			WGPlatform.Instance.WGSendToWXGameFriend(WIStringUtility.Utf8BytesToString(ref friendOpenId).Substring(1), title, description, imageUrl, targetUrl, "launch", "MSG_FRIEND_HELP", string.Empty, null);
		}


	}

	private void OnGetRewardBtnClick()
	{
		CloseWindow(EWindowCloseType.Close);
	}
}
