/// <summary>
/// The buttons of the popup over an attacker's name in a battle log tip; the value is the popup
/// button's index that BattleLogTip_Player's callback switches on.
/// </summary>
public enum BATTLE_LOG_FRIEND_BUTTON
{
    ADD_FRIEND = 0,
}
