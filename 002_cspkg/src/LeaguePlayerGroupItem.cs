/*
 * Shows the player's current league group. The icon, name and cup range are looked up by the
 * player's rank in LogicalData.GlobalLeagueGroupDatabase, followed by the daily reward time and
 * diamond amount and a countdown to the league end. SetGroupInfo draws the fixed parts once and
 * caches the end timestamp, and Update then refreshes the countdown every frame.
 */
using UnityEngine;


public class LeaguePlayerGroupItem : MonoBehaviour
{   
    public UISprite GroupIconSprite;
    public UILabel GroupNameLabel;
    public UILabel GroupRankScopeLabel;
    public UILabel GroupEndTimeLabel;
    public UILabel GroupDailyRewardTimeLabel;
    public UILabel GroupDailyRewardsLabel;

    private LeagueUserGroupInfo _groupInfo;

    /// <summary>
    /// Cached by UpdateViews. It stays 0 until SetGroupInfo runs, so UpdateEndTime returns early
    /// before then because 0 is below the current time.
    /// </summary>
    private int groupEndTimeStamp;

    private void Awake()
    {
    }

    private void Update()
    {
        UpdateEndTime();
    }

    public void SetGroupInfo(LeagueUserGroupInfo groupInfo)
    {
        _groupInfo = groupInfo;

        UpdateViews();
    }

    protected void UpdateViews()
    {
        if (_groupInfo == null)
        {
            return;
        }

        // If the rank has no entry, a warning is logged, the name and range are blanked and the
        // icon is left as it was; the daily reward is still drawn from _groupInfo.
        LogicalLeagueGroup logicalLeagueGroup = null;
        int playerRank = _groupInfo.Rank;
        if (LogicalData.GlobalLeagueGroupDatabase.ContainsKey(playerRank))
        {
            logicalLeagueGroup = LogicalData.GlobalLeagueGroupDatabase[playerRank];
        }

        if (logicalLeagueGroup == null)
        {
            WICore.GeneralWarning(string.Format("no LogicalLeagueGroup found with rank {0}", _groupInfo.Rank));
        }

        if (GroupIconSprite != null && logicalLeagueGroup != null)
        {
            GroupIconSprite.spriteNameWidth = GUISpriteUtil.GetLeagueGroupIconName(logicalLeagueGroup.Rank);
        }

        if (GroupNameLabel != null)
        {
            GroupNameLabel.text = (logicalLeagueGroup == null) ? string.Empty : logicalLeagueGroup.GetName();
        }

        if (GroupRankScopeLabel != null)
        {
            GroupRankScopeLabel.text = (logicalLeagueGroup == null) ? string.Empty : string.Format("{0}-{1}", logicalLeagueGroup.CupLowerBound, logicalLeagueGroup.CupUpperBound);
        }
        
        groupEndTimeStamp = _groupInfo.LeagueEndTimeStamp;

        // DailyAwardTimeStamp is split into hours and minutes, so 45000 gives 45000/3600 = 12 and
        // 45000%3600/60 = 30, shown as "12:30". Only the first award's ItemCount is shown as the
        // diamond amount. When the condition fails, both labels keep their previous text.
        if (_groupInfo.DailyAwardTimeStamp > 0 && _groupInfo.LeagueAwards.Count > 0)
        {
            string dailyAwardTime = string.Format("{0:D2}:{1:D2}", 
               _groupInfo.DailyAwardTimeStamp / 3600, _groupInfo.DailyAwardTimeStamp % 3600 / 60);
            int dailyAwardDiamond = _groupInfo.LeagueAwards[0].ItemCount;
            if (GroupDailyRewardTimeLabel != null)
            {
                GroupDailyRewardTimeLabel.text = L10NUtil.GetLeagueRankDailyRewardTime(dailyAwardTime);
            }

            if (GroupDailyRewardsLabel != null)
            {
                GroupDailyRewardsLabel.text = L10NUtil.GetLeagueRankDailyRewardDiamond(dailyAwardDiamond);
            }
        }
    }

    protected void UpdateEndTime()
    {
        uint currentTimeStamp = DateTimeUtil.GetCurrentTimeStamp();

        // Once the end time has passed, the method returns before touching the label, which keeps
        // its last text.
        if (groupEndTimeStamp < currentTimeStamp)
        {
            return;
        }

        if (GroupEndTimeLabel != null)
        {
            string endTime = DateTimeUtil.ConvertDateTimeFormat((uint)groupEndTimeStamp, currentTimeStamp, false, true);

            GroupEndTimeLabel.text = L10NUtil.GetLeagueEndtime(endTime);
        }
    }

}
