/*
 * Stores the league and world-ranking data sent by the server and pushes it to the GUI modules
 * controller. SaveWorldTopRank collects world-ranking pages one at a time and calls
 * ParseRankDataAndSend once every page has arrived. The award, group-info and league-change
 * handlers update one shared LeagueUserGroupInfo. Two flags record a pending demotion or
 * promotion. CheckLeagueRemote keeps the promotion flag set until the GUI reports that it has
 * shown the promotion, so it can be called again later to retry.
 */
using System;
using System.Collections.Generic;
using msg;

public class LeagueData : IDataStore
{
    /// <summary>
    /// Filled by ParseRankDataAndSend in page order, with ordinals running 1..N across all pages.
    /// </summary>
    private List<FriendBattleInfo> _worldTopPlayers = new List<FriendBattleInfo>();
    /// <summary>
    /// Holds the rows around the logged-in player, taken only from page 0 of a batch.
    /// </summary>
    private List<FriendBattleInfo> _neibourPlayers = new List<FriendBattleInfo>();

    /// <summary>
    /// Set here only by SaveLeagueAward and cleared only by NotifyLeagueChanged(false, ...), so it
    /// stays true until a non-demote change arrives.
    /// </summary>
    private bool _isLeagueGroupDemote = false;
    /// <summary>
    /// Means a promotion is still waiting to be shown; CheckLeagueRemote clears it once the GUI
    /// accepts the promotion.
    /// </summary>
    private bool _isLeagueGroupRemote = false;
    /// <summary>
    /// One instance for the object's whole lifetime, updated in place and handed to the GUI by
    /// reference.
    /// </summary>
    private LeagueUserGroupInfo _leagueUserGroupInfo = new LeagueUserGroupInfo();

    private List<FriendBattleInfo> _leaguePlayers = new List<FriendBattleInfo>();

    private List<RankingAwardInfo> _worldRankingAwardInfos = new List<RankingAwardInfo>();

    public bool IsLeagueGroupDemote
    {
        get
        {
            return _isLeagueGroupDemote;
        }
        set
        {
            _isLeagueGroupDemote = value;
        }
    }

    public bool IsLeagueGroupRemote
    {
        get
        {
            return _isLeagueGroupRemote;
        }
        set
        {
            _isLeagueGroupRemote = value;
        }
    }

    public LeagueUserGroupInfo LeagueUserGroupInfo
    {
        get
        {
            return _leagueUserGroupInfo;
        }
    }


    public void Init()
    {
    }

    public void Reset()
    {
    }

    public void Shutdown()
    {
    }

    /// <summary>
    /// Holds one slot per page for the batch being received; a null slot marks a page that has not
    /// arrived yet.
    /// </summary>
    private List<rank_info>[] rankListPage = null;

    /// <summary>
    /// True between the first page of a batch and the moment all of its pages have been assembled.
    /// </summary>
    private bool isRankListPageDataReceiving = false;

    /// <summary>
    /// Receives one page of the world ranking. The first call of a batch sizes the page array from
    /// its pageCount and clears both player lists. Later calls fill their slot in that same array
    /// until no slot is null. Then the flattened list is built and sent, and the next call starts a
    /// new batch.
    /// </summary>
    public void SaveWorldTopRank(List<rank_info> topPlayers,
                                List<rank_info> neighbourPlayers,
                                int pageCount, int pageIndex, int playerRankIndex)
    {
        if (!isRankListPageDataReceiving)
        {
            rankListPage = new List<rank_info>[pageCount];

            isRankListPageDataReceiving = true;
            _worldTopPlayers.Clear();
            _neibourPlayers.Clear();
        }

        // A page index outside 0..pageCount-1 is logged and dropped, so nothing is stored and the
        // completeness check is skipped.
        if (pageIndex < 0 || pageIndex >= pageCount)
        {
            WICore.GeneralWarning(string.Format("SaveLeagueWorldTopRank pageindex error {0}/{1}", pageIndex, pageCount));
            return;
        }

        //保存分页数据到rankListPage
        rankListPage[pageIndex] = topPlayers;

        //保存NeibourPlayers（第一页）
        if (pageIndex == 0 && neighbourPlayers != null)
        {
            // Walks back from playerRankIndex by one for each neighbour listed before the
            // logged-in player. This gives the rank just above the first neighbour. For example,
            // with playerRankIndex 10 and neighbours [A, B, Me, C], the value ends at 8 and the
            // rows get ordinals 9, 10, 11 and 12. If the player is not in the list, it drops by
            // the full list length instead.
            string loginPlayerOpenId = DataManager.Instance.playerProfile.OpenIdWithPrefix;
            int firstNeigbourIndex = playerRankIndex;

            foreach (rank_info one in neighbourPlayers)
            {
                byte[] openIdBytes = one.openid;
                string openId = WIStringUtility.Utf8BytesToString(ref openIdBytes);
                WICore.GeneralLog(string.Format("openId: {0}, {1}", loginPlayerOpenId, openId));
                if (openId.Equals(loginPlayerOpenId))
                {
                    break;
                }

                firstNeigbourIndex--;
            }

            foreach (rank_info one in neighbourPlayers)
            {
                // Adding one turns the zero-based index into an ordinal, so the logged-in player
                // gets playerRankIndex + 1.
                _neibourPlayers.Add(new FriendBattleInfo((uint)(firstNeigbourIndex + 1), one));
                firstNeigbourIndex++;
            }
        }

        //是否全部数据已经接收完毕
        bool isAllDataReceive = true;
        // The batch is complete only when every slot from 0 to pageCount-1 holds a page.
        for (int i = 0; i < pageCount; i++)
        {
            if (rankListPage[i] == null)
            {
                isAllDataReceive = false;
                break;
            }
        }

        if (isAllDataReceive)
        {
            ParseRankDataAndSend();
            // Cleared after the data is sent, so the next page received starts a fresh batch with
            // a new array.
            isRankListPageDataReceiving = false;
        }
    }

    /// <summary>
    /// Flattens the stored pages into _worldTopPlayers, numbering rows with one counter that runs
    /// across pages. Two pages of 50 rows give ordinals 1..100. It is called only after every slot
    /// is filled, so no page is null here.
    /// </summary>
    protected void ParseRankDataAndSend()
    {
        uint ordinal = 0;

        for (int k = 0; k < rankListPage.Length; k++)
        {
            List<rank_info> pageInfos = rankListPage[k];
            foreach (rank_info one in pageInfos)
            {
                ++ordinal;
                _worldTopPlayers.Add(new FriendBattleInfo(ordinal, one));
            }
        }

        // The GUI is updated only if a modules controller exists. The data is stored either way.
        if (GUIManager.Instance.GUIModulesController != null)
        {
            GUIManager.Instance.GUIModulesController.UpdateWorldBattles(_worldTopPlayers,
                                                                        _neibourPlayers);
        }
    }

    /// <summary>
    /// A null list leaves the existing awards unchanged. Any other list, even an empty one,
    /// replaces them.
    /// </summary>
    public void SaveWorldRankAwards(List<reward_info> awardInfos)
    {
        if (awardInfos == null)
        {
            return;
        }

        _worldRankingAwardInfos.Clear();
        foreach (var one in awardInfos)
        {
            _worldRankingAwardInfos.Add(new RankingAwardInfo(one));
        }
        WICore.InternalLog(string.Format("receive {0} RankingAwardInfo for worldRanking",_worldRankingAwardInfos.Count));

        if (GUIManager.Instance.GUIModulesController != null)
        {
            GUIManager.Instance.GUIModulesController.UpdateWorldBattlesReward(_worldRankingAwardInfos);
        }
    }

    /// <summary>
    /// Writes every award field into the shared group info. A demotion is also recorded in the
    /// demote flag, which this method only ever sets and never clears.
    /// </summary>
    public void SaveLeagueAward(List<LeagueAwardInfo> awards, int dailyAwardTimeStamp, 
                                int rank, int leagueEndTime, bool isDemote)
    {
        _leagueUserGroupInfo.DailyAwardTimeStamp = dailyAwardTimeStamp;
        _leagueUserGroupInfo.SetAwards(awards);
        _leagueUserGroupInfo.Rank = rank;
        _leagueUserGroupInfo.LeagueEndTimeStamp = leagueEndTime;
        _leagueUserGroupInfo.IsDemote = isDemote;

        if (isDemote)
        {
            WICore.GeneralWarning(string.Format("Receive League Demote Message, Rank:{0}, isDemote:{1}", rank, isDemote));
            _isLeagueGroupDemote = true;
        }

        if (GUIManager.Instance.GUIModulesController != null)
        {
            GUIManager.Instance.GUIModulesController.UpdateLeagueBattlesLeagueReward(_leagueUserGroupInfo);
        }

        // The profile controller is notified only when the base-scene GUI loader exists.
        if (null != GUIManager.Instance.PlayerBaseSceneGUILoader)
        {
            GUIManager.Instance.GUIProfileController.OnLeagueGroupRankUpdate();
        }
    }

    /// <summary>
    /// Replaces the league member list. A null member list leaves it empty, while rank and cup are
    /// always updated.
    /// </summary>
    public void SaveLeagueGroupInfo(List<CSGroupMember> members, int rank, int cup)
    {
        _leagueUserGroupInfo.Rank = rank;
        _leagueUserGroupInfo.Cup = cup;

        _leaguePlayers.Clear();
        if (members != null)
        {
            foreach (var one in members)
            {
                _leaguePlayers.Add(new FriendBattleInfo(one));
            }
        }

        if (GUIManager.Instance.GUIModulesController != null)
        {
            GUIManager.Instance.GUIModulesController.UpdateLeagueBattlesLeagueReward(_leagueUserGroupInfo);
            GUIManager.Instance.GUIModulesController.UpdateLeagueBattles(_leaguePlayers);
        }
    }

    /// <summary>
    /// The rank is always stored. Only a non-demote change clears the demote flag and marks a
    /// promotion, which is then offered to the GUI at once.
    /// </summary>
    public void NotifyLeagueChanged(bool isDemote, int rank)
    {
        _leagueUserGroupInfo.Rank = rank;

        if (!isDemote)
        {
            _isLeagueGroupDemote = false;
            _isLeagueGroupRemote = true;

            CheckLeagueRemote();
        }
    }

    /// <summary>
    /// Does nothing unless a promotion is pending and the modules controller exists. If
    /// OnLeagueGroupUpgraded returns false, the flag stays set so a later call can show the
    /// promotion.
    /// </summary>
    public void CheckLeagueRemote()
    {
        if (_isLeagueGroupRemote && GUIManager.Instance.GUIModulesController != null)
        {
            if(!GUIManager.Instance.GUIModulesController.OnLeagueGroupUpgraded(_leagueUserGroupInfo.Rank))
            {
                WICore.GeneralLog("The League rank is Remote, will check and display LeagueGroupUpgradedView next scene.");
                _isLeagueGroupRemote = true;
            }
            else
            {
                _isLeagueGroupRemote = false;
            }
        }
    }
}


/// <summary>
/// One row of a world-ranking reward table: ranks from beginRankOrder to endRankOrder earn
/// awardNumber.
/// </summary>
public class RankingAwardInfo
{
    public int beginRankOrder;
    public int endRankOrder;
    public int awardNumber;

    public RankingAwardInfo()
    {
    }

    /// <summary>
    /// A null reward leaves all three fields at 0.
    /// </summary>
    public RankingAwardInfo(reward_info rewardInfo)
    {
        if (rewardInfo != null)
        {
            beginRankOrder = rewardInfo.begin_rank_no;
            endRankOrder = rewardInfo.end_rank_no;
            awardNumber = rewardInfo.reward_value;
        }
    }
}

/// <summary>
/// League state shared between LeagueData and the GUI. LeagueAwards is filled only through
/// SetAwards.
/// </summary>
public class LeagueUserGroupInfo
{
    public int DailyAwardTimeStamp;
    public List<AwardItem> LeagueAwards = new List<AwardItem>();

    public int Rank;
    public int Cup;
    public int LeagueEndTimeStamp;

    public bool IsDemote;
    public int ChangeFlag;

    public LeagueUserGroupInfo()
    {
    }

    /// <summary>
    /// Rebuilds the list with one Diamond AwardItem per award, using award_resource_count. A null
    /// list leaves it empty.
    /// </summary>
    public void SetAwards(List<LeagueAwardInfo> awards)
    {
        LeagueAwards.Clear();

        if (awards != null)
        {
            foreach (var one in awards)
            {
                LeagueAwards.Add(new AwardItem(EResourceType.Diamond, one.award_resource_count, 0, 0));
            }
        }
    }
}
