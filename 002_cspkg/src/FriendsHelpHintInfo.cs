/*
 * Fills the hint label from friend-help data and turns the hint on; a null argument leaves it
 * untouched.
 */
using UnityEngine;

public class FriendsHelpHintInfo : MonoBehaviour {

	public UILabel helpInfoLabel;
	
	private void SetHelpInfoLabel( string helpInfo ) {
		if( helpInfoLabel != null ) {
			helpInfoLabel.text = helpInfo;
		}
	}
	
	public void Show( FriendsHelpData data ) {
        if( data != null ) {
			string originalHelpInfo = L10NUtil.GetText( "TID_FRIENDS_HELP_HINT_INFO" );
            // Tokens must match the localized text exactly, including the spelling
            // "<attackAddtion>"; an addition of 10 puts "10" in its place.
            originalHelpInfo = originalHelpInfo.Replace( "<nickname>", data.nickname );
            originalHelpInfo = originalHelpInfo.Replace( "<attackAddtion>", data.attack_addition.ToString() );
            SetHelpInfoLabel( originalHelpInfo );
			gameObject.SetActive( true );
        }
	}
}
