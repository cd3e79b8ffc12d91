/*
 * Draws one league group row: the rank icon (or a blank sprite), the group name, a fixed
 * finished-status text and the group's daily diamond reward. SetGroupInfo and SetIfHideGroupIcon
 * each store their value and redraw through UpdateViews, so they can be called in either order.
 */
using UnityEngine;


public class LeagueGroupListItem : MonoBehaviour
{   
    public UISprite GroupIconSprite;
    public UILabel GroupNameLabel;
    public UILabel GroupStatus;
    public UILabel GroupRewardDiamord;

    private LogicalLeagueGroup _groupInfo;

    /// <summary>
    /// When true, UpdateViews sets the icon to the sprite named "blank" instead of the rank icon.
    /// </summary>
    protected bool ifHideGroupIcon = false;


    private void Awake()
    {
    }

    private void Update()
    {

    }

    public void SetGroupInfo(LogicalLeagueGroup groupInfo)
    {
        _groupInfo = groupInfo;

        UpdateViews();
    }

    public void SetIfHideGroupIcon(bool ifHide)
    {
        ifHideGroupIcon = ifHide;

        UpdateViews();
    }

    protected void UpdateViews()
    {
        // With no group set, nothing is drawn; a hide flag set earlier is kept and applied once
        // SetGroupInfo arrives.
        if (_groupInfo == null)
        {
            return;
        }

        var logicalLeagueGroup = _groupInfo;
        if (GroupIconSprite != null)
        {
            if(!ifHideGroupIcon)
            {
                GroupIconSprite.spriteNameWidth = GUISpriteUtil.GetLeagueGroupIconName(logicalLeagueGroup.Rank);
            }
            else
            {
                GroupIconSprite.spriteNameWidth = "blank";

            }
        }

        if (GroupNameLabel != null)
        {
            GroupNameLabel.text = (logicalLeagueGroup == null) ? string.Empty : logicalLeagueGroup.GetName();
        }

        if (GroupStatus != null)
        {
            GroupStatus.text = L10NUtil.GetText("TID_LEAGUE_GROUPSTATUS_FINISH");
        }

        if (GroupRewardDiamord != null)
        {
            GroupRewardDiamord.text = StringUtil.FormatNumber(logicalLeagueGroup.DailyAwardDiamond);
        }
    }

}
