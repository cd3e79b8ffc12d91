// Game server stand-in, the battle log part: the battles the player fought and the attacks on the
// player's home, kept as the log list with its unread count, the diamond award of a defence and
// the revenge tickets; and the replay of each logged battle, built from the client's own sync
// events (the seed and the version of its start verifier, its commands at their frames) and served
// over HTTP on this machine only, at the replay_host and replay_port of the settings (WIConfig).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    using cspkg;
    using msg;

    public partial class PlayerState
    {
        public const int RevengeMaxCountPerDay = 2;

        public readonly List<CSBattleLog> Logs = new List<CSBattleLog>();
        // The replay of each log (msg.BattleReplay as bytes), by log index.
        public readonly Dictionary<int, byte[]> Replays = new Dictionary<int, byte[]>();
        public int RevengeCountToday;
        public int RevengeMaxCount = RevengeMaxCountPerDay;

        private static TcpListener replayListener;
        private static PlayerState replayPlayer;

        partial void RegisterBattleLog()
        {
            // A player who has played a while: a raider attacked the home (and was beaten off,
            // leaving a diamond award for the defence), an older attack whose replay was
            // recorded by an earlier version of the game, and three raids that the player lost,
            // not avenged yet (the day's two revenges leave the third to a bought one).
            byte[] raider = Encoding.UTF8.GetBytes("raider-102");
            AddLog(HomeAttack(raider, Now() - 86400, false), HomeAttackReplay(raider, "0", "0.9.0"));
            AddLog(HomeAttack(raider, Now() - 3 * 3600, true), null);
            AddLog(HomeAttack(Encoding.UTF8.GetBytes("raider-101"), Now() - 2 * 3600, true), null);
            AddLog(HomeAttack(raider, Now() - 3600, false), HomeAttackReplay(raider, WIConfig.GetAppBuildID(), WIConfig.GetAppVersion()));
            Logs[0].log_content.diamond_award_count = 10;
            AddLog(HomeAttack(Encoding.UTF8.GetBytes("raider-101"), Now() - 5 * 3600, true), null);
            replayPlayer = this;

            On<CSGetLogListReq>(EMessageCmd.CSMSG_CMD_GET_LOG_LIST_REQ, req =>
            {
                // The battle logs, newest first, unread until this list has been sent.
                CSGetLogListRes res = new CSGetLogListRes { result = 0, log_type = req.log_type };
                if (req.log_type == (int)EBattleLogCategory.Battle)
                {
                    foreach (CSBattleLog log in Logs)
                    {
                        log.log_content.battle_replay_url = Replays.ContainsKey(log.index) ? ReplayUrl(log.index) : string.Empty;
                        res.battle_log_list.Add(Copy(log));
                        log.read_flag = 1;
                    }
                }
                return new Answer(EMessageCmd.CSMSG_CMD_GET_LOG_LIST_NTF, res);
            });
            On<CSGetNewLogNumReq>(EMessageCmd.CSMSG_CMD_GET_NEW_LOG_NUM_REQ, req =>
                new Answer(EMessageCmd.CSMSG_CMD_GET_NEW_LOG_NUM_RES, new CSGetNewLogNumRes { result = 0,
                    new_log_num = req.log_type == (int)EBattleLogCategory.Battle ? Logs.FindAll(l => l.read_flag == 0).Count : 0 }));
            On<CSGetLogAwardReq>(EMessageCmd.CSMSG_CMD_GET_LOG_AWARD_REQ, req =>
            {
                // A log's diamonds are given once.
                CSGetLogAwardRes res = new CSGetLogAwardRes { index = req.index };
                CSBattleLog log = Logs.Find(l => l.index == req.index);
                if (log == null || log.log_content.diamond_award_count <= 0 || log.log_content.has_awarded)
                {
                    res.result = (int)ECSErrCodes.kCSErr_IllegalCoord;
                    return new Answer(EMessageCmd.CSMSG_CMD_GET_LOG_AWARD_RES, res);
                }
                log.log_content.has_awarded = true;
                Change((int)EResourceType.Diamond, log.log_content.diamond_award_count);
                return new Answer(EMessageCmd.CSMSG_CMD_GET_LOG_AWARD_RES, res);
            });
            On<CSBuyRevengeTicketReq>(EMessageCmd.CSMSG_CMD_BUY_REVENGE_TICKET_REQ, req =>
            {
                // More revenges today, for the diamonds of the client's rule.
                CSBuyRevengeTicketRes res = new CSBuyRevengeTicketRes();
                List<CSTxResDelta> cost = new List<CSTxResDelta>();
                cost.Add(new CSTxResDelta { res_type = (int)EResourceType.Diamond, res_delta = -OperationUtil.GetDiamondNumForRevengeCount(req.buy_revenge_count) });
                res.result = req.buy_revenge_count > 0 ? Pay(cost, false, res.res_updates) : (int)ECSErrCodes.kCSErr_IllegalCoord;
                if (res.result == 0)
                {
                    RevengeMaxCount += req.buy_revenge_count;
                }
                res.revenge_count_today = RevengeCountToday;
                res.revenge_max_count_per_day = RevengeMaxCount;
                return new Answer(EMessageCmd.CSMSG_CMD_BUY_REVENGE_TICKET_RES, res);
            });

            // The world's answer tells the revenges of the day.
            KeyValuePair<Type, Handler> world = handlers[EMessageCmd.CSMSG_CMD_WORLD_LOAD_REQ];
            handlers[EMessageCmd.CSMSG_CMD_WORLD_LOAD_REQ] = new KeyValuePair<Type, Handler>(world.Key, request =>
            {
                Answer answer = world.Value(request);
                CSLoadWorldRes res = (CSLoadWorldRes)answer.message;
                res.revenge_count_today = RevengeCountToday;
                res.revenge_max_count_per_day = RevengeMaxCount;
                return answer;
            });

            // Each battle the player fights is logged when its end verifier arrives, with its replay;
            // a revenge marks the log it avenges and counts as one of the day's revenges.
            KeyValuePair<Type, Handler> sync = handlers[EMessageCmd.CSMSG_CMD_BATTLE_LOGICAL_EVENT_SYNC_REQ];
            handlers[EMessageCmd.CSMSG_CMD_BATTLE_LOGICAL_EVENT_SYNC_REQ] = new KeyValuePair<Type, Handler>(sync.Key, request =>
            {
                IslandsAttrib island = BattleIsland;
                int avenged = BattleRevengeLog;
                List<Troop> troops = Troops.ConvertAll(t => new Troop { boat_index = t.boat_index, data = t.data, num = t.num, is_hero = t.is_hero });
                Answer answer = sync.Value(request);
                foreach (Answer notice in answer.notices)
                {
                    CSBattleStatisticsNtf end = notice.message as CSBattleStatisticsNtf;
                    if (end != null && island != null)
                    {
                        LogBattle(island, end.statistics, troops);
                        CSBattleLog log = Logs.Find(l => l.index == avenged);
                        if (log != null)
                        {
                            log.log_content.has_revenged = true;
                            RevengeCountToday++;
                            Console.WriteLine("The revenge on {0} (log {1}) ends: {2}; revenges today {3}/{4}", log.log_content.attacker_info.nickname, avenged,
                                end.statistics.result == (int)msg.EBattleResult.BATTLE_RESULT_VICTORY ? "won" : "lost", RevengeCountToday, RevengeMaxCount);
                        }
                    }
                }
                return answer;
            });
        }

        private void AddLog(BattleLog content, BattleReplay replay)
        {
            int index = Logs.Count == 0 ? 1 : Logs[0].index + 1;
            Logs.Insert(0, new CSBattleLog { index = index, read_flag = 0, log_content = content });
            if (replay != null)
            {
                lock (this)
                {
                    MemoryStream data = new MemoryStream();
                    ProtoBuf.Serializer.Serialize(data, replay);
                    Replays[index] = data.ToArray();
                }
            }
        }

        /// <summary>A battle the player fought: its island, troops and loot, and its replay from the sync events kept.</summary>
        private void LogBattle(IslandsAttrib island, BattleStatistics stats, List<Troop> troops)
        {
            BattleLog log = new BattleLog { battle_target = new BattleTarget { island_id = island.id, island_type = island.type }, start_time = Now(),
                defend_result = stats.result == (int)msg.EBattleResult.BATTLE_RESULT_VICTORY ? (int)global::EBattleResult.BattleResult_Lost : (int)global::EBattleResult.BattleResult_Win,
                attacker_info = new BattlePlayerInfo { player_openid = Encoding.UTF8.GetBytes("player"), nickname = Nickname, exp = Exp }, defender_info = Defender(island) };
            log.attacker_reseaches.AddRange(Researchs);
            log.attacker_deployed_troops.AddRange(stats.attacker_deployed_troops);
            log.attacker_destroyed_troops.AddRange(stats.attacker_destroyed_troops);
            log.defender_lost_resources.AddRange(stats.attacker_reward_resources);
            BattleReplay replay = null;
            if (BattleStart != null)
            {
                replay = new BattleReplay { battle_id = BattleId, random_seed = BattleStart.random_seed, battle_result = stats.result, defender_map_info = IslandBase(island),
                    defender_terrain_type = TerrainOf(island), battle_target = log.battle_target };
                replay.attacker_researches.AddRange(Researchs);
                replay.attacker_troops.AddRange(troops);
                replay.logical_verifier.Add(new LogicalVerifier { verifier_type = 2, start_battle_verifier = BattleStart });
                foreach (LogicalSyncEvent e in BattleEvents)
                {
                    if (e.logical_command != null)
                    {
                        replay.commands.Add(e.logical_command);
                    }
                    if (e.logical_verifier != null)
                    {
                        replay.replay_frame_count = Math.Max(replay.replay_frame_count, e.logical_verifier.frame_index);
                    }
                }
            }
            AddLog(log, replay);
        }

        private static string TerrainOf(IslandsAttrib island)
        {
            RegionData region = LogicalData.GetRegionDataByIslandID(island.id);
            return region != null ? region.RequiredBaseLevelFile : WorldMapStore.TERRAINNAME_PLAYERBASE;
        }

        /// <summary>A raider's attack on the home: three riflemen landed and were lost, or, when the player
        /// lost, three landed, one was lost and the raider took a tenth of the gold.</summary>
        private BattleLog HomeAttack(byte[] raider, uint time, bool lost)
        {
            string name = Encoding.UTF8.GetString(raider);
            BattleLog log = new BattleLog { battle_target = new BattleTarget { island_id = WorldMapSpecialMapID.MAPID_HOME, island_type = WorldMapObject.TYPE_HOME },
                start_time = time, defend_result = (int)(lost ? global::EBattleResult.BattleResult_Lost : global::EBattleResult.BattleResult_Win),
                attacker_info = new BattlePlayerInfo { player_openid = raider, nickname = "Raider " + name.Substring(name.IndexOf('-') + 1), exp = 30 } };
            log.attacker_reseaches.Add(new Research { data = (int)EUnitTypeID.Rifleman, lvl = 1 });
            log.attacker_deployed_troops.Add(new Troop { boat_index = 0, data = (int)EUnitTypeID.Rifleman, num = 3 });
            log.attacker_destroyed_troops.Add(new Troop { boat_index = 0, data = (int)EUnitTypeID.Rifleman, num = lost ? 1 : 3 });
            if (lost)
            {
                log.defender_lost_resources.Add(new Resource { res_type = (int)EResourceType.Gold, res_num = Resources[(int)EResourceType.Gold] / 10 });
            }
            return log;
        }

        /// <summary>Its replay: the home as the raider found it, the boat's landing at frame 30, the retreat at frame 300.</summary>
        private BattleReplay HomeAttackReplay(byte[] raider, string buildId, string version)
        {
            BattleReplay replay = new BattleReplay { random_seed = 1021, replay_frame_count = 300, defender_map_info = Home, defender_terrain_type = WorldMapStore.TERRAINNAME_PLAYERBASE,
                battle_target = new BattleTarget { island_id = WorldMapSpecialMapID.MAPID_HOME, island_type = WorldMapObject.TYPE_HOME }, attacker_openid = raider };
            replay.attacker_researches.Add(new Research { data = (int)EUnitTypeID.Rifleman, lvl = 1 });
            replay.attacker_troops.Add(new Troop { boat_index = 0, data = (int)EUnitTypeID.Rifleman, num = 3 });
            int build;
            int.TryParse(buildId, out build);
            replay.logical_verifier.Add(new LogicalVerifier { verifier_type = 2, start_battle_verifier = new LogicalStartBattleVerifier { random_seed = 1021, current_version = build, current_version_str = version } });
            replay.commands.Add(new LogicalCommand { frame_index = 30, command_type = 1, target_position = new HundredfoldIntPosition { r = 3000, s = 300 },
                deployment_command = new LogicalDeploymentCommand { groupid_to_be_deployed = 0, boat_index_to_be_deployed = 0 } });
            replay.commands.Add(new LogicalCommand { frame_index = 300, command_type = 3 });
            return replay;
        }

        private static CSBattleLog Copy(CSBattleLog log)
        {
            MemoryStream data = new MemoryStream();
            ProtoBuf.Serializer.Serialize(data, log);
            data.Position = 0;
            return ProtoBuf.Serializer.Deserialize<CSBattleLog>(data);
        }

        /// <summary>Where the client downloads a log's replay: the stand-in's own listener on this machine.</summary>
        private static string ReplayUrl(int index)
        {
            lock (typeof(PlayerState))
            {
                if (replayListener == null)
                {
                    IPAddress address = IPAddress.Parse(WIConfig.GetConfig().GetProperty("replay_host") ?? "127.0.0.1");
                    replayListener = new TcpListener(address, WIConfig.GetConfig().GetPropertyInt("replay_port", 0));
                    try
                    {
                        replayListener.Start();
                    }
                    catch (SocketException)
                    {
                        // The port is taken (another stand-in of this machine): any free one serves.
                        replayListener = new TcpListener(address, 0);
                        replayListener.Start();
                    }
                    Thread thread = new Thread(ServeReplays);
                    thread.IsBackground = true;
                    thread.Start();
                }
                IPEndPoint end = (IPEndPoint)replayListener.LocalEndpoint;
                return string.Format("http://{0}:{1}/replay/{2}.rp", end.Address, end.Port, index);
            }
        }

        /// <summary>Answers each GET /replay/N.rp with that log's replay, or 404 when there is none.</summary>
        private static void ServeReplays()
        {
            while (true)
            {
                using (TcpClient client = replayListener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    byte[] replay = null;
                    int index;
                    string name = request.Length > 1 ? Path.GetFileNameWithoutExtension(request[1]) : string.Empty;
                    PlayerState player = replayPlayer;
                    lock (player)
                    {
                        if (request[0] == "GET" && int.TryParse(name, out index))
                        {
                            player.Replays.TryGetValue(index, out replay);
                        }
                    }
                    byte[] head = Encoding.ASCII.GetBytes(replay != null
                        ? string.Format("HTTP/1.0 200 OK\r\nContent-Type: application/octet-stream\r\nContent-Length: {0}\r\n\r\n", replay.Length)
                        : "HTTP/1.0 404 Not Found\r\nContent-Length: 0\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    if (replay != null)
                    {
                        stream.Write(replay, 0, replay.Length);
                    }
                }
            }
        }
    }
}
