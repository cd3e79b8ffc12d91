/*
 * Shows an exclusive post-match window comparing the player with one friend. Show fills rank, name
 * and avatar widgets from two FriendBattleInfo records, stores the friend's open id and the result
 * controller, then opens the window. The share button passes that id to the confirm window, and
 * the return button hands control back to the result controller. Handlers are added in
 * RegisterDelegates and removed with the same methods in UnRegisterDelegates, so every add has a
 * matching remove.
 */
using UnityEngine;

public class GUIWindow_FriendsRank : GUIWindow
{
    public UILabel MyCurrentRank;
    public UILabel MyUpRank;
    public UILabel MyName;
    public UINetworkTexture MyAvatar;

    public UILabel FriendCurrentRank;
    public UILabel FriendDownRank;
    public UILabel FriendName;
    public UINetworkTexture FriendAvatar;

    public UIButton ShareButton;
    public UIButton ReturnButton;

    public GUIWindow_FriendsRankConfirm ConfirmWnd;

    private string FriendOpenId;
    private MatchResultController ResultController;

    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();

        if (null != ShareButton)
        {
            EventDelegate.Add(ShareButton.onClick, OnShareButtonClick);
        }

        if (null != ReturnButton)
        {
            EventDelegate.Add(ReturnButton.onClick, OnReturnButtonClick);
        }
    }

    protected override void UnRegisterDelegates()
    {
        base.UnRegisterDelegates();

        if (null != ShareButton)
        {
            EventDelegate.Remove(ShareButton.onClick, OnShareButtonClick);
        }

        if (null != ReturnButton)
        {
            EventDelegate.Remove(ReturnButton.onClick, OnReturnButtonClick);
        }
    }

    protected void OnShareButtonClick()
    {
        // Before a Show with both infos non-null, FriendOpenId is null and the click does nothing.
        if (null != ConfirmWnd && null != FriendOpenId)
        {
            ConfirmWnd.Show(FriendOpenId);
        }
    }
    
	protected override void OnReturnButtonClick()
    {
        // With no controller stored, the return click does nothing.
        if (null != ResultController)
        {
            ResultController.ReturnTo();
        }
    }

    public void Show(FriendBattleInfo friendFbi, FriendBattleInfo myFbi, MatchResultController controller)
    {
        // If either info is null, no widget or open id changes, but the controller is still stored
        // and the window still opens.
        if (null != friendFbi && null != myFbi)
        {
            // The My-prefixed rank labels take their values from friendFbi and the Friend-prefixed
            // ones from myFbi, while names and avatars follow their own prefixes.
            if (null != MyCurrentRank)
            {
                // Both ordinal labels hang on whether the friend logged in this season and are
                // shown or hidden accordingly.
                if (friendFbi.IsLoginThisSeason)
                {
                    MyCurrentRank.gameObject.SetActive(true);
                    MyCurrentRank.text = friendFbi.Ordinal.ToString();
                }
                else
                {
                    MyCurrentRank.gameObject.SetActive(false);
                }
            }

            if (null != MyUpRank)
            {
                MyUpRank.text = friendFbi.Rank.ToString();
            }

            if (null != MyName)
            {
                MyName.text = myFbi.Nickname;
            }

            if (null != MyAvatar)
            {
                MyAvatar.SetTextureUrl(myFbi.Avatar);
            }

            if (null != FriendCurrentRank)
            {
                if (friendFbi.IsLoginThisSeason)
                {
                    FriendCurrentRank.gameObject.SetActive(true);
                    FriendCurrentRank.text = myFbi.Ordinal.ToString();
                }
                else
                {
                    FriendCurrentRank.gameObject.SetActive(false);
                }
            }

            if (null != FriendDownRank)
            {
                FriendDownRank.text = myFbi.Rank.ToString();
            }

            if (null != FriendName)
            {
                FriendName.text = friendFbi.Nickname;
            }

            if (null != FriendAvatar)
            {
                FriendAvatar.SetTextureUrl(friendFbi.Avatar);
            }

            // Drops the first character of the prefixed id. OpenIdWithPrefix must be non-null and
            // hold at least one character, or Substring throws.
            FriendOpenId = friendFbi.OpenIdWithPrefix.Substring(1);
        }

        ResultController = controller;

        // Opens through the base GUIWindow Show in exclusive mode, after all fields are set.
        Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
    }
}
