// Game server stand-in (not the real server): friends, the friend and world rankings, the league
// and the mails of the one player. The other players it holds (for recommend, rank, league, visit
// and friend battles) are kept here; each has a base of its own, built from the same level data
// file as the player's home, with a guard tower by its landing ground.
using System;
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
    using cspkg;
    using msg;

    public partial class PlayerState
    {
        /// <summary>Another player the stand-in holds.</summary>
        public class OtherPlayer
        {
            public string OpenId;
            public string Nickname;
            public int Exp;
            public int Cup;
            /// <summary>The cups at the end of last season.</summary>
            public int LastSeasonCup;
            /// <summary>Takes a friend request at once (the others leave it waiting).</summary>
            public bool AcceptsRequests;
            public int AttackWins;
            public int DefendWins;
        }

        /// <summary>The friend battles a day allows (remain_friend_battle_times_today; the scout view shows them out of 10).</summary>
        public const int FriendBattleTimesPerDay = 10;
        /// <summary>The diamonds one more friend battle costs when the day's are used up.</summary>
        public const int FriendBattlePrice = 20;
        /// <summary>The rows of the top rank list (the rank window shows 100).</summary>
        public const int TopRankCount = 100;
        /// <summary>Seconds after midnight (UTC) when the league's daily award is given.</summary>
        public const int LeagueAwardTime = 21 * 3600;

        /// <summary>The diamonds of a friend's help beyond the day's free one, before FriendsHelpCostCoefficient.</summary>
        public const int FriendHelpCost = 10;

        public int Cup = 450;
        public int LastSeasonCup = 540;
        /// <summary>The player's friend battles won this season as the attacker and as the defender.</summary>
        public int AttackWins;
        public int DefendWins;
        /// <summary>The friends who helped a PVE attack today, with how often (the first time free).</summary>
        public readonly Dictionary<string, int> FriendHelpsToday = new Dictionary<string, int>();
        public int FriendBattleTimes = FriendBattleTimesPerDay;
        public readonly List<OtherPlayer> OtherPlayers = new List<OtherPlayer>();
        public readonly List<CSFriendMessage> FriendMessages = new List<CSFriendMessage>();
        public readonly List<SendFriendMessageReq> SentFriendMessages = new List<SendFriendMessageReq>();
        public readonly List<string> SentFriendRequests = new List<string>();

        private static byte[] Utf8(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        private OtherPlayer FindPlayer(byte[] openid)
        {
            string id = openid == null ? string.Empty : Encoding.UTF8.GetString(openid);
            return OtherPlayers.Find(p => p.OpenId == id);
        }

        private bool IsFriend(string openid)
        {
            return Friends.Exists(f => Encoding.UTF8.GetString(f) == openid);
        }

        private void MakeFriend(OtherPlayer player)
        {
            if (!IsFriend(player.OpenId))
            {
                Friends.Add(Utf8(player.OpenId));
            }
            FriendNicknames[player.OpenId] = player.Nickname;
        }

        /// <summary>The league group (its rank in the LeagueGroups table) that a number of cups falls in; 0 for none.</summary>
        private static int LeagueGroupOf(int cup)
        {
            foreach (LogicalLeagueGroup group in LogicalData.GlobalLeagueGroupDatabase.Values)
            {
                if (cup >= group.CupLowerBound && cup <= group.CupUpperBound)
                {
                    return group.Rank;
                }
            }
            return 0;
        }

        /// <summary>Every player with the player's own row, most cups first.</summary>
        private List<OtherPlayer> Ranking()
        {
            List<OtherPlayer> ranking = new List<OtherPlayer>(OtherPlayers);
            ranking.Add(new OtherPlayer { OpenId = Account, Nickname = Nickname, Exp = Exp, Cup = Cup, LastSeasonCup = LastSeasonCup, AttackWins = AttackWins, DefendWins = DefendWins });
            ranking.Sort((a, b) => b.Cup.CompareTo(a.Cup));
            return ranking;
        }

        /// <summary>What a scout or visit of another player's base shows: the base, its troops and the attacker's own.</summary>
        private ScoutInfo ScoutOf(OtherPlayer player)
        {
            ScoutInfo info = new ScoutInfo();
            info.defender_detail = new BattlePlayerInfo { player_openid = Utf8(player.OpenId), nickname = player.Nickname, exp = player.Exp, victory_point = player.Cup };
            info.defender_map_info = LoadHome();
            // Beside the home's buildings, a guard tower by the landing ground.
            info.defender_map_info.buildings.Add(new Building { data = (int)EUnitTypeID.GuardTower, x = 24, y = 17, lvl = 1, build_index = info.defender_map_info.buildings.Count + 1 });
            Console.WriteLine("The base of {0} ({1}) is shown: {2} buildings", player.Nickname, player.OpenId, info.defender_map_info.buildings.Count);
            info.defender_researches.AddRange(Researchs);
            info.attacker_researches.AddRange(Researchs);
            info.attacker_troops.AddRange(Troops);
            return info;
        }

        /// <summary>
        /// The friend's help that a PVE attack asks for (help_friend_openid): free the first time
        /// today, after that only bought (buy_friend_help_time) for FriendHelpCost times the
        /// FriendsHelpCostCoefficient of the day's next purchase, as the client prices it. 0 when
        /// the help is given or none is asked.
        /// </summary>
        private int UseFriendHelp(CSPVEAttackReq req, CSPVEAttackRes res)
        {
            OtherPlayer friend = FindPlayer(req.help_friend_openid);
            if (friend == null || !IsFriend(friend.OpenId))
            {
                return 0;
            }
            int helps;
            FriendHelpsToday.TryGetValue(friend.OpenId, out helps);
            if (helps > 0)
            {
                List<CSTxResUpdate> paid = new List<CSTxResUpdate>();
                List<CSTxResDelta> price = new List<CSTxResDelta> { new CSTxResDelta { res_type = (int)EResourceType.Diamond, res_delta = -FriendHelpCost * LogicalData.GetFriendsHelpCostCoefficient(helps) } };
                int result = req.buy_friend_help_time ? Pay(price, false, paid) : (int)ECSErrCodes.kCSErr_InsufficientResource;
                if (result != 0)
                {
                    return result;
                }
                res.use_diamond_flag = true;
                res.diamond_balance = paid[0].res_balance;
            }
            FriendHelpsToday[friend.OpenId] = helps + 1;
            Console.WriteLine("{0} helps the attack on {1}, the {2}. time today", friend.Nickname, req.target_island_id, helps + 1);
            return 0;
        }

        /// <summary>
        /// At the end of a battle (EndBattle) on a friend's home: a victory counts to the player's
        /// attack wins of the season, a defeat to the friend's defence wins.
        /// </summary>
        private void EndFriendBattle(int result)
        {
            OtherPlayer friend = BattleIsland.type == WorldMapObject.TYPE_HOME ? FindPlayer(BattleIsland.player_openid) : null;
            if (friend == null)
            {
                return;
            }
            bool won = result == (int)msg.EBattleResult.BATTLE_RESULT_VICTORY;
            if (won)
            {
                AttackWins++;
            }
            else
            {
                friend.DefendWins++;
            }
            Console.WriteLine("The friend battle on {0} ({1}) ends: {2}", friend.Nickname, friend.OpenId, won ? "won" : "lost");
        }

        partial void RegisterFriends()
        {
            OtherPlayers.Add(new OtherPlayer { OpenId = "friend-1", Nickname = "Ally", Exp = 100, Cup = 300, LastSeasonCup = 480 });
            OtherPlayers.Add(new OtherPlayer { OpenId = "player-2", Nickname = "Bravo", Exp = 400, Cup = 520, LastSeasonCup = 500, AttackWins = 2, DefendWins = 1 });
            OtherPlayers.Add(new OtherPlayer { OpenId = "player-3", Nickname = "Charlie", Exp = 250, Cup = 610, LastSeasonCup = 590 });
            OtherPlayers.Add(new OtherPlayer { OpenId = "player-4", Nickname = "Delta", Exp = 600, Cup = 700, LastSeasonCup = 650, AcceptsRequests = true });
            OtherPlayers.Add(new OtherPlayer { OpenId = "player-5", Nickname = "Echo", Exp = 50, Cup = 150, LastSeasonCup = 170, AcceptsRequests = true });
            // Bravo has been a friend for a while and has left a message; Charlie asks too.
            MakeFriend(OtherPlayers[1]);
            FriendMessages.Add(new CSFriendMessage { openid = Utf8("player-2"), content = Utf8("Good luck in the league!"), time = Now() - 600,
                friend_profile = new SimpleProfile { nickname = Utf8("Bravo"), exp = 400 } });
            FriendRequests.Add(new CSAddFriendMessage { type = (int)AddFriendMessageType.ADD_FRIEND_MESSAGE_TYPE_REQUEST, openid = Utf8("player-3"),
                source = (int)AddFriendMessageSource.ADD_FRIEND_SOURCE_FRIEND_RECOMMEND, add_time = Now() - 60,
                friend_profile = new SimpleProfile { nickname = Utf8("Charlie"), exp = 250 } });
            // A second system mail with an attachment: the daily award of the player's league group (LeagueGroups).
            CSMail award = new CSMail { index = 2, recv_time = (int)Now(), content = new MailContent { title = "League award", content = "Your league group's daily award." } };
            LogicalLeagueGroup group;
            if (LogicalData.GlobalLeagueGroupDatabase != null && LogicalData.GlobalLeagueGroupDatabase.TryGetValue(LeagueGroupOf(Cup), out group))
            {
                award.content.attachment_list.Add(new MailAttachment { award_resource_type = (int)EResourceType.Diamond, award_resource_count = group.DailyAwardDiamond });
            }
            Mails.Add(award);

            On<CSFriendRecommendGetReq>(EMessageCmd.CSMSG_CMD_FRIEND_RECOMMEND_GET_REQ, req =>
            {
                // Players who are not friends yet, those of the last list after the others (the
                // change button asks again with the last list).
                CSFriendRecommendGetRes res = new CSFriendRecommendGetRes { result = 0 };
                List<OtherPlayer> players = OtherPlayers.FindAll(p => !IsFriend(p.OpenId));
                players.Sort((a, b) => req.last_recommend_list.Exists(r => r.openid == a.OpenId).CompareTo(req.last_recommend_list.Exists(r => r.openid == b.OpenId)));
                for (int i = 0; i < players.Count && i < 3; i++)
                {
                    res.recommend_list.Add(new RecommendFriend { openid = players[i].OpenId, nickname = Utf8(players[i].Nickname), level = OperationUtil.GetPlayerLevelByExperience(players[i].Exp) });
                }
                return new Answer(EMessageCmd.CSMSG_CMD_FRIEND_RECOMMEND_GET_RES, res);
            });
            On<GameFriendAddReq>(EMessageCmd.CSMSG_CMD_FRIEND_ADD_REQ, req =>
            {
                // A request to a friend or one already waiting is refused; a player who takes
                // requests at once becomes a friend and the player hears of it.
                OtherPlayer player = FindPlayer(req.openid);
                GameFriendAddRes res = new GameFriendAddRes { result = 0 };
                if (player == null)
                {
                    res.result = (int)GameFriendErrCode.GAME_FRIEND_ERR_OTHER_FAIL;
                }
                else if (IsFriend(player.OpenId))
                {
                    res.result = (int)GameFriendErrCode.GAME_FRIEND_ERR_ALREADY_FRIEND_FAIL;
                }
                else if (SentFriendRequests.Contains(player.OpenId))
                {
                    res.result = (int)GameFriendErrCode.GAME_FRIEND_ERR_ALREADY_SEND_REQ_FAIL;
                }
                Answer answer = new Answer(EMessageCmd.CSMSG_CMD_FRIEND_ADD_RES, res);
                if (res.result != 0)
                {
                    return answer;
                }
                SentFriendRequests.Add(player.OpenId);
                if (player.AcceptsRequests)
                {
                    SentFriendRequests.Remove(player.OpenId);
                    MakeFriend(player);
                    answer.notices.Add(new Answer(EMessageCmd.CSMSG_CMD_FRIEND_ADD_MESSAGE_NTF, new GameFriendAddMessageNotify { message = new CSAddFriendMessage {
                        type = (int)AddFriendMessageType.ADD_FRIEND_MESSAGE_TYPE_RESPONSE, openid = Utf8(player.OpenId), source = req.source, add_time = Now(),
                        accept_flag = (int)EGameFriendAddAction.EGFAA_AGREE_ADD, friend_profile = new SimpleProfile { nickname = Utf8(player.Nickname), exp = player.Exp } } }));
                }
                return answer;
            });
            On<GetFriendMessageReq>(EMessageCmd.CSMSG_CMD_FRIEND_GET_FRIEND_MESSAGE_REQ, req =>
            {
                GetFriendMessageRes res = new GetFriendMessageRes { result = 0 };
                res.message_list.AddRange(FriendMessages);
                return new Answer(EMessageCmd.CSMSG_CMD_FRIEND_GET_FRIEND_MESSAGE_RES, res);
            });
            On<GetNewFriendMessageNumReq>(EMessageCmd.CSMSG_CMD_FRIEND_GET_NEW_MESSAGE_NUM_REQ, req =>
                new Answer(EMessageCmd.CSMSG_CMD_FRIEND_GET_NEW_MESSAGE_NUM_RES, new GetNewFriendMessageNumRes { result = 0, new_message_num = FriendMessages.Count }));
            On<SendFriendMessageReq>(EMessageCmd.CSMSG_CMD_FRIEND_SEND_FRIEND_MESSAGE_REQ, req =>
            {
                // Only a friend gets a message, and only one with some text.
                bool sent = req.openid != null && IsFriend(Encoding.UTF8.GetString(req.openid)) && req.content != null && req.content.Length > 0;
                if (sent)
                {
                    SentFriendMessages.Add(req);
                }
                return new Answer(EMessageCmd.CSMSG_CMD_FRIEND_SEND_FRIEND_MESSAGE_RES,
                    new SendFriendMessageRes { result = sent ? 0 : (int)GameFriendErrCode.GAME_FRIEND_ERR_OTHER_FAIL });
            });
            On<CSGetFriendRankReq>(EMessageCmd.CSMSG_CMD_GET_FRIEND_RANK_REQ, req =>
            {
                // One page: the friends and the player's own row, most cups first; last season's
                // places by the cups of last season.
                CSGetFriendRankRes res = EchoOf<CSGetFriendRankRes>(req);
                res.total_page = 1;
                res.remain_friend_battle_times_today = FriendBattleTimes;
                List<OtherPlayer> ranking = Ranking().FindAll(p => p.OpenId == Account || IsFriend(p.OpenId));
                List<OtherPlayer> lastSeason = new List<OtherPlayer>(ranking);
                lastSeason.Sort((a, b) => b.LastSeasonCup.CompareTo(a.LastSeasonCup));
                for (int i = 0; i < ranking.Count; i++)
                {
                    OtherPlayer p = ranking[i];
                    res.friend_info.Add(new FriendRankInfo { openid = Utf8(p.OpenId), nickname = p.Nickname, exp = p.Exp, locate = i + 1, last_time_locate = (uint)(i + 1), last_season_locate = (uint)(lastSeason.IndexOf(p) + 1), is_login_last_season = 1,
                        victory_point = (uint)p.Cup, attack_wins_this_season = (uint)p.AttackWins, defend_wins_this_season = (uint)p.DefendWins, is_login_this_season = 1 });
                }
                return new Answer(EMessageCmd.CSMSG_CMD_GET_FRIEND_RANK_RES, res);
            });
            On<CSGetLeagueRankReq>(EMessageCmd.CSMSG_CMD_FRIEND_LEAGUE_RANK_REQ, req =>
            {
                CSGetLeagueRankRes res = new CSGetLeagueRankRes { result = 0, page_index = 0, page_friend_count = req.page_friend_count, total_page = 1 };
                foreach (OtherPlayer p in Ranking().FindAll(p => p.OpenId == Account || IsFriend(p.OpenId)))
                {
                    int group = LeagueGroupOf(p.Cup);
                    res.friend_info.Add(new FriendLeagueRankInfo { openid = Utf8(p.OpenId), nickname = p.Nickname, exp = p.Exp, victory_point = p.Cup, last_time_victory_point = (uint)p.LastSeasonCup, league_rank = group,
                        is_league_rank_vaild = group > 0 ? 1u : 0u, attack_wins_this_season = p.AttackWins, defend_wins_this_season = p.DefendWins });
                }
                return new Answer(EMessageCmd.CSMSG_CMD_FRIEND_LEAGUE_RANK_RES, res);
            });
            On<CSGetTopRankReq>(EMessageCmd.CSMSG_CMD_GET_TOP_RANK_REQ, req =>
            {
                // One page of the top players; below them, the rows beside the player's own.
                CSGetTopRankRes res = new CSGetTopRankRes { result = 0, page_count = 1, page_no = 0 };
                List<OtherPlayer> ranking = Ranking();
                int own = ranking.FindIndex(p => p.OpenId == Account);
                res.req_player_rank = own;
                for (int i = 0; i < ranking.Count; i++)
                {
                    rank_info row = new rank_info { openid = Utf8(ranking[i].OpenId), cup_num = ranking[i].Cup, nickname = ranking[i].Nickname, exp = ranking[i].Exp };
                    if (i < TopRankCount)
                    {
                        res.top_players.Add(row);
                    }
                    else if (own >= TopRankCount && Math.Abs(i - own) <= 1)
                    {
                        res.neighbour_players.Add(row);
                    }
                }
                return new Answer(EMessageCmd.CSMSG_CMD_GET_TOP_RANK_RES, res);
            });
            On<CSGetRewardNoteReq>(EMessageCmd.CSMSG_CMD_GET_REWARD_NOTE_REQ, req =>
            {
                // The diamonds of each rank by the FriendsRankRewards table, ranks of one award as one row.
                CSGetRewardNoteRes res = new CSGetRewardNoteRes();
                List<int> ranks = new List<int>(LogicalData.FriendsRankRewardDatabase.Keys);
                ranks.Sort();
                foreach (int rank in ranks)
                {
                    int diamond = LogicalData.FriendsRankRewardDatabase[rank].diamond;
                    reward_info last = res.infos.Count > 0 ? res.infos[res.infos.Count - 1] : null;
                    if (last != null && last.end_rank_no == rank - 1 && last.reward_value == diamond)
                    {
                        last.end_rank_no = rank;
                    }
                    else
                    {
                        res.infos.Add(new reward_info { begin_rank_no = rank, end_rank_no = rank, reward_value = diamond });
                    }
                }
                return new Answer(EMessageCmd.CSMSG_CMD_GET_REWARD_NOTE_RES, res);
            });
            On<CSLeagueGetGroupInfoReq>(EMessageCmd.CSMSG_CMD_GET_LEAGUE_GROUP_INFO_REQ, req =>
            {
                // The members of the player's group (by cups), ranked by their cups.
                int group = LeagueGroupOf(Cup);
                CSLeagueGetGroupInfoRes res = new CSLeagueGetGroupInfoRes { result = 0, rank = group, cup = Cup };
                List<OtherPlayer> members = Ranking().FindAll(p => LeagueGroupOf(p.Cup) == group);
                for (int i = 0; i < members.Count; i++)
                {
                    res.members.Add(new CSGroupMember { openid = members[i].OpenId, nickname = members[i].Nickname, exp = members[i].Exp, cup = members[i].Cup, rank = i + 1, yesterday_rank = i + 1 });
                }
                return new Answer(EMessageCmd.CSMSG_CMD_GET_LEAGUE_GROUP_INFO_RES, res);
            });
            On<CSLeagueGetAwardInfoReq>(EMessageCmd.CSMSG_CMD_GET_LEAGUE_AWARD_INFO_REQ, req =>
            {
                // The daily award of the player's group, as the LeagueGroups table gives it; the
                // season ends at the next Monday.
                int group = LeagueGroupOf(Cup);
                CSLeagueGetAwardInfoRes res = new CSLeagueGetAwardInfoRes { result = 0, rank = group, award_time = LeagueAwardTime };
                LogicalLeagueGroup data;
                if (LogicalData.GlobalLeagueGroupDatabase.TryGetValue(group, out data))
                {
                    res.award_list.Add(new LeagueAwardInfo { award_resource_type = (int)EResourceType.Diamond, award_resource_count = data.DailyAwardDiamond });
                }
                DateTime today = DateTime.UtcNow.Date;
                res.season_end_time = (uint)new DateTimeOffset(today.AddDays(7 - ((int)today.DayOfWeek + 6) % 7)).ToUnixTimeSeconds();
                return new Answer(EMessageCmd.CSMSG_CMD_GET_LEAGUE_AWARD_INFO_RES, res);
            });
            On<CSLeagueVisitReq>(EMessageCmd.CSMSG_CMD_LEAGUE_VISIT_REQ, req =>
            {
                OtherPlayer player = FindPlayer(req.openid);
                return new Answer(EMessageCmd.CSMSG_CMD_LEAGUE_VISIT_RES, player == null
                    ? new CSLeagueVisitRes { result = (int)EFriendBattleRetCode.FRIEND_BATTLE_RET_RECORD_NOT_EXIST }
                    : new CSLeagueVisitRes { result = 0, scout_info = ScoutOf(player) });
            });
            On<CSGetFriendHelpListReq>(EMessageCmd.CSMSG_CMD_GET_FRIEND_HELP_LIST_REQ, req =>
            {
                // Every friend can help, once a day for free and then for diamonds (the help bought
                // today counted); a friend's help adds ten percent and its level to the attack and defence.
                CSGetFriendHelpListRes res = new CSGetFriendHelpListRes { result = 0, page_index = 0, page_friend_count = req.page_friend_count, total_page = 1 };
                foreach (OtherPlayer p in OtherPlayers.FindAll(p => IsFriend(p.OpenId)))
                {
                    int level = OperationUtil.GetPlayerLevelByExperience(p.Exp);
                    int helps;
                    FriendHelpsToday.TryGetValue(p.OpenId, out helps);
                    res.friend_info.Add(new FriendHelpInfo { openid = Utf8(p.OpenId), nickname = p.Nickname, exp = p.Exp, attack_addition = 10 + level, defense_addition = 10 + level,
                        base_help_cost = FriendHelpCost, is_help_able = 1, is_help_free = helps == 0 ? 1 : 0, today_buy_help_times = Math.Max(helps - 1, 0) });
                }
                return new Answer(EMessageCmd.CSMSG_CMD_GET_FRIEND_HELP_LIST_RES, res);
            });
            On<CSFriendBattleScoutReq>(EMessageCmd.CSMSG_CMD_FRIEND_BATTLE_SCOUT_REQ, req =>
            {
                OtherPlayer player = FindPlayer(req.friend_openid);
                return new Answer(EMessageCmd.CSMSG_CMD_FRIEND_BATTLE_SCOUT_RES, player == null || !IsFriend(player.OpenId)
                    ? new CSFriendBattleScoutRes { result = (int)EFriendBattleRetCode.FRIEND_BATTLE_RET_RECORD_NOT_EXIST }
                    : new CSFriendBattleScoutRes { result = 0, scout_info = ScoutOf(player) });
            });
            On<CSFriendBattleAttackReq>(EMessageCmd.CSMSG_CMD_FRIEND_BATTLE_ATTACK_REQ, req =>
            {
                // A friend battle uses one of the day's battles; with none left it is refused with
                // the price of one more, which the player may pay in diamonds.
                OtherPlayer player = FindPlayer(req.friend_openid);
                CSFriendBattleAttackRes res = new CSFriendBattleAttackRes();
                if (player == null || !IsFriend(player.OpenId))
                {
                    res.result = (int)EFriendBattleRetCode.FRIEND_BATTLE_RET_FAIL;
                }
                else if (FriendBattleTimes <= 0 && !req.buy_battle_times)
                {
                    res.result = (int)EBattleRetCode.BATTLE_RET_USE_UP_BATTLETIMES;
                    res.consume_diamonds = FriendBattlePrice;
                }
                else if (FriendBattleTimes <= 0 && Resources[(int)EResourceType.Diamond] < FriendBattlePrice)
                {
                    res.result = (int)EBattleRetCode.BATTLE_RET_MISSING_DIAMONDS;
                }
                if (res.result != 0)
                {
                    return new Answer(EMessageCmd.CSMSG_CMD_FRIEND_BATTLE_ATTACK_RES, res);
                }
                if (FriendBattleTimes > 0)
                {
                    FriendBattleTimes--;
                }
                else
                {
                    Change((int)EResourceType.Diamond, -FriendBattlePrice);
                    res.consume_diamonds = FriendBattlePrice;
                }
                // Fought and settled as the world's battles are (EndFriendBattle), on the friend's home, with no loot.
                ScoutInfo scout = ScoutOf(player);
                res.attack_info = StartBattle(new IslandsAttrib { type = WorldMapObject.TYPE_HOME, player_openid = Utf8(player.OpenId), player_name = player.Nickname, player_exp = player.Exp });
                res.attack_info.defender_detail = scout.defender_detail;
                res.attack_info.defender_map_info = scout.defender_map_info;
                res.attack_info.defender_researches.AddRange(scout.defender_researches);
                return new Answer(EMessageCmd.CSMSG_CMD_FRIEND_BATTLE_ATTACK_RES, res);
            });
        }
    }
}
