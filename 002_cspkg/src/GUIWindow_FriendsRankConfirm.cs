/*
 * Confirms sharing to a friend. Show keeps the friend's open id, sets the localized title and
 * summary, hides both masks and opens the window floating. Ok sends the share through WGPlatform
 * on the QQ-game or WX-game channel and closes; Cancel only closes. Every close runs
 * OnWindowClosed, which turns the masks back on.
 */
using UnityEngine;

public class GUIWindow_FriendsRankConfirm : GUIWindow
{
    public UILabel ShareTitle;
    public UILabel ShareSummary;
    public UIButton CancelBtn;
    public UIButton OkBtn;
    public GameObject MyMask;
    public GameObject FriendMask;

    private string FriendOpenId;

    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();

        if (null != CancelBtn)
        {
            EventDelegate.Add(CancelBtn.onClick, OnCancelBtnClick);
        }

        if (null != OkBtn)
        {
            EventDelegate.Add(OkBtn.onClick, OnOkBtnClick);
        }
    }

    protected override void UnRegisterDelegates()
    {
        base.UnRegisterDelegates();

        if (null != CancelBtn)
        {
            EventDelegate.Remove(CancelBtn.onClick, OnCancelBtnClick);
        }

        if (null != OkBtn)
        {
            EventDelegate.Remove(OkBtn.onClick, OnOkBtnClick);
        }
    }

    public void Show(string friendOpenId)
    {
        // A null id keeps the window closed and leaves the previous id in place.
        if (null != friendOpenId)
        {
            FriendOpenId = friendOpenId;
            if (null != ShareTitle)
            {
                ShareTitle.text = L10NUtil.GetText("TID_SEND_TO_QQGAME_FRIEND_TITLE");
            }

            if (null != ShareSummary)
            {
                ShareSummary.text = L10NUtil.GetText("TID_SEND_TO_QQGAME_FRIEND_SUMMARY");
            }

            if (null != MyMask)
            {
                MyMask.SetActive(false);
            }

            if (null != FriendMask)
            {
                FriendMask.SetActive(false);
            }
            
            Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Float);
        }
    }

    private void OnCancelBtnClick()
    {
        CloseWindow(EWindowCloseType.Close);
    }

    private void OnOkBtnClick()
    {
        string shareTitle = L10NUtil.GetText("TID_SEND_TO_QQGAME_FRIEND_TITLE");
        string shareSummary = L10NUtil.GetText("TID_SEND_TO_QQGAME_FRIEND_SUMMARY");
        string shareTargetUrl = L10NUtil.GetText("TID_SEND_TO_QQGAME_FRIEND_TARGET_URL");
        string shareImageUrl = L10NUtil.GetText("TID_SEND_TO_QQGAME_FRIEND_IMAGE_URL");
        // The channel depends on the session id text: exactly "openid" selects the QQ-game call,
        // and any other value selects the WX-game call.
        if (string.Equals(DataManager.Instance.playerProfile.SessionID, "openid"))
        {
            WGPlatform.Instance.WGSendToQQGameFriend(1, FriendOpenId, shareTitle, shareSummary, shareTargetUrl, shareImageUrl, string.Empty, "MSG_FRIEND_EXCEED", null);
        }
        else
        {
            // This call takes the image URL before the target URL, the reverse of the QQ-game
            // call, so the argument order differs per channel.
            WGPlatform.Instance.WGSendToWXGameFriend(FriendOpenId, shareTitle, shareSummary, shareImageUrl, shareTargetUrl, "launch", "MSG_FRIEND_EXCEED", string.Empty, null);
        }

        CloseWindow(EWindowCloseType.Close);
    }

    protected override void OnWindowClosed(EWindowCloseType closeType)
    {
        // Restores the masks after any close, undoing the hiding done in Show.
        base.OnWindowClosed(closeType);

        if (null != MyMask)
        {
            MyMask.SetActive(true);
        }

        if (null != FriendMask)
        {
            FriendMask.SetActive(true);
        }
    }
}
