/*
 * Shows the friend-help bonus in battle. Show stores the help data. When help is available, it
 * fills the avatar and attack-bonus label, turns this GameObject on one second later, and sends a
 * reward message with the player's profile to the helping friend.
 */
using UnityEngine;

public class FriendsHelpEffectPanelController : MonoBehaviour {

    public UINetworkTexture avatarTexture;
    public UISprite defaultFriendAvatar;
    public UILabel attackAdditionInfoLabel;

    private FriendsHelpData currentFriendsHelpData;

    /// <summary>
    /// Switches between the network avatar and the built-in sprite. For a default friend the
    /// texture is hidden, its URL is cleared, and the sprite shows with avatarUrl as its sprite
    /// name. Otherwise the texture loads avatarUrl.
    /// </summary>
    private void SetAvatarTexture( string avatarUrl, bool isDefaultFriend ) {
        if( avatarTexture != null ) {
            avatarTexture.gameObject.SetActive( !isDefaultFriend );
            avatarTexture.SetTextureUrl( (isDefaultFriend) ? string.Empty : avatarUrl );
        }
        if( defaultFriendAvatar != null )
        {
            defaultFriendAvatar.gameObject.SetActive( isDefaultFriend );
            defaultFriendAvatar.spriteName = avatarUrl;
        }
    }

    private void SetAttackAdditionAmountLabel( int attackAddition ){
        string attackAdditionInfo = L10NUtil.GetText( "TID_FRIENDS_HELP_ATTACK_ADDITION" );
        if( attackAdditionInfoLabel != null ) {
            // Appends the percentage to the localized text, so an attackAddition of 15 gives that
            // text followed by " : 15%".
            attackAdditionInfoLabel.text = attackAdditionInfo + string.Format( " : {0}%", attackAddition );
        }
    }

    public void Show( FriendsHelpData friendsHelpData ){
        // Stored even when the data is null or not help-able, so ShowFriendsHelpHintLabel later
        // acts on whatever was last passed here.
        currentFriendsHelpData = friendsHelpData;
        if( friendsHelpData != null && friendsHelpData.is_help_able == 1 ) {
			byte[] _bufOpenid = friendsHelpData.openid;
			SetAvatarTexture( friendsHelpData.portait_url, LogicalData.IsDefaultFriend( WIStringUtility.Utf8BytesToString( ref _bufOpenid ) ) );
            SetAttackAdditionAmountLabel( friendsHelpData.attack_addition );
            // The method is looked up by this name string, so it must match
            // DelayAndShowFriendsHelpEffect exactly.
            Invoke( "DelayAndShowFriendsHelpEffect", 1f );
            string friendsRewardMesssage = L10NUtil.GetText( "TID_FRIENDS_HELP_REWARD_MESSAGE" );
            OnlineClient.Instance.OnlineRequest_Friend_SendFriendMessage( friendsHelpData.openid, WIStringUtility.StringToUtf8Bytes( friendsRewardMesssage ), WIStringUtility.StringToUtf8Bytes( DataManager.Instance.playerProfile.Nickname ), DataManager.Instance.playerProfile.PortraitURL, DataManager.Instance.playerProfile.CurrentExp );
        }            
    }

    private void DelayAndShowFriendsHelpEffect() {
        gameObject.SetActive( true );
    }

    public void ShowFriendsHelpHintLabel(){
        if( currentFriendsHelpData != null && GUIManager.Instance.GUIBattleController != null && 
			GUIManager.Instance.GUIBattleController.friendsHelpHintInfo != null )
		GUIManager.Instance.GUIBattleController.friendsHelpHintInfo.Show(currentFriendsHelpData);
    }

    private void OnDisable() {
        // Drops the delayed activation queued by Show if it has not yet run.
        CancelInvoke();
    }
}
