/*
 * Popup that asks whether to send a friend request to a player identified by an open-ID byte
 * array. Show chooses the display mode from friendSource and stores the ID, source and callback.
 * The send button runs the callback, asks OnlineClient to send the request and closes the window.
 * For source 4 the recommend-friends window is hidden while this one shows and is brought back
 * when it closes.
 */
#region Namespace
using System;

using UnityEngine;
#endregion

/*
 * 邀请好友窗口
 */
public class GUIWindow_FriendRequest : GUIWindow {
    #region Delegate
    public delegate void SendFriendRequestCallback();
    public event SendFriendRequestCallback EventSendFriendRequestCallback;
    #endregion


    #region Fields
    public UILabel InfoLabel;
    public UILabel ContentLabel;
    public UIButton SendRequestButton;

    /// <summary>
    /// Kept from the last Show and sent unchanged when the send button is clicked.
    /// </summary>
    private byte[] FriendOpenId;
    private int FriendSource;
    #endregion


    #region Public
    protected override void RegisterDelegates() {
        base.RegisterDelegates();
        if (this.SendRequestButton != null) {
            EventDelegate.Add(this.SendRequestButton.onClick, OnSendRequestBtnClick);
        }
    }

    protected override void UnRegisterDelegates() {
        base.UnRegisterDelegates();
        if (this.SendRequestButton != null) {
            EventDelegate.Remove(this.SendRequestButton.onClick, OnSendRequestBtnClick);
        }
    }

    protected override void OnWindowClosed(EWindowCloseType closeType) {
        base.OnWindowClosed(closeType);
        // Source 4 came from the recommend list, which was hidden on show and is shown again on
        // close.
        if (this.FriendSource == 4) {
            GUIManager.Instance.GUIPlayerBaseController.HideRecommendFriendsWindow(false);
        }
    }

    // friendSource: 3:openId搜索; 4:推荐好友
    public void Show(
        byte[] openId,
        int friendSource,
        string nickname,
        SendFriendRequestCallback callback = null) {

        // When openId or nickname is null the call does nothing, not even showing the window.
        if (openId != null && nickname != null) {
            // Sources 3 and 4 open in Float mode; any other source uses the base default,
            // Exclusive.
            if (friendSource == 3) {
                base.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Float);
            }
            else if (friendSource == 4) {
                GUIManager.Instance.GUIPlayerBaseController.HideRecommendFriendsWindow(true);
                base.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Float);
            }
            else {
                base.Show(null);
            }


            // Source 4 shows the return button and hides close; every other source does the
            // reverse.
            if (this.btnReturn != null) {
                // 出现返回按钮
                this.btnReturn.gameObject.SetActive(4 == friendSource);
            }

            if (this.btnClose != null) {
                // 隐藏关闭按钮
                this.btnClose.gameObject.SetActive(!(4 == friendSource));
            }

            FriendOpenId = openId;
            FriendSource = friendSource;

            if (this.InfoLabel != null) {
                this.InfoLabel.text = L10NUtil.GetFriendRequestInfo(nickname);
            }
            if (this.ContentLabel != null) {
                this.ContentLabel.text = L10NUtil.GetFriendRequestContent();
            }

            this.EventSendFriendRequestCallback = callback;
        }
    }
    #endregion


    #region Private
    /// <summary>
    /// The callback runs before the network request, and closing afterwards goes through
    /// OnWindowClosed, which restores the recommend window for source 4.
    /// </summary>
    private void OnSendRequestBtnClick() {
        if (EventSendFriendRequestCallback != null) {
            EventSendFriendRequestCallback();
        }

        OnlineClient.Instance.OnlineRequest_Friend_AddRequest(
            this.FriendOpenId,
            this.FriendSource
        );

        CloseWindow();
    }
    #endregion
}
