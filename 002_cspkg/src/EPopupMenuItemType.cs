/// <summary>
/// popupMenu 显示的Item 的类型
/// </summary>
public enum EPopupMenuItemType
{
	EPMIT_None,

	EPMIT_Info,
	EPMIT_Upgrade,
	EPMIT_Check,
	EPMIT_Spade,
	EPMIT_Instant,
	EPMIT_Cancel,
	EPMIT_Troop,
	EPMIT_Confirm,

	/// <summary>
	/// The values continue without gaps: EPMIT_Gold is 9, EPMIT_Currency is 15 and EPMIT_Strengthen
	/// is 16.
	/// </summary>
	EPMIT_Gold,
    EPMIT_Wood,
    EPMIT_Stone,
    EPMIT_Metal,
    EPMIT_Recruit,
    EPMIT_FreeSpeedUpTime,
    EPMIT_Currency,

    EPMIT_Strengthen
}
