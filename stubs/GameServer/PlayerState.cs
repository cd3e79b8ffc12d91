// Game server stand-in (not the real server): the one player's state kept in memory and the
// answer to each request the client sends. The home is built from the level data file
// Resources/LevelConfig/level/playerbase.json. Login, home, building, collecting, troop,
// research, mail, mall, friend and world requests change that state and send it back, with the
// costs, times and limits of the client's own rules (OperationUtil over LogicalData's files);
// the other requests are answered with success and their own fields echoed.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace GameServer
{
    using cspkg;
    using msg;

    public partial class PlayerState
    {
        public const string HomeFile = "Resources/LevelConfig/level/playerbase.json";

        /// <summary>A response message and the command id it is sent under.</summary>
        public class Answer
        {
            public EMessageCmd command;
            public object message;
            /// <summary>Notifications pushed before the answer (sequence id 0).</summary>
            public readonly List<Answer> notices = new List<Answer>();

            public Answer(EMessageCmd inCommand, object inMessage)
            {
                command = inCommand;
                message = inMessage;
            }
        }

        private delegate Answer Handler(object request);

        private readonly Dictionary<EMessageCmd, KeyValuePair<Type, Handler>> handlers = new Dictionary<EMessageCmd, KeyValuePair<Type, Handler>>();

        public string Nickname = "Commander";
        public int Exp;
        public ulong RequiredStep;
        public ulong TriggeredStep;
        public readonly Dictionary<int, long> Resources = new Dictionary<int, long>();
        public HomeMapInfo Home;
        public int NextBuildIndex;
        public readonly List<Troop> Troops = new List<Troop>();
        public readonly List<Research> Researchs = new List<Research>();
        public readonly List<CSMail> Mails = new List<CSMail>();
        public readonly List<Commodity> Commodities = new List<Commodity>();
        public readonly List<byte[]> Friends = new List<byte[]>();
        public readonly List<CSAddFriendMessage> FriendRequests = new List<CSAddFriendMessage>();
        public readonly Dictionary<string, string> FriendNicknames = new Dictionary<string, string>();
        public int MallRefreshTimes;
        // Held here as more than one part of the game changes them (the parts' files set them up).
        public int Stamina;
        public readonly List<BagItem> Bag = new List<BagItem>();
        public readonly List<HeroGrowthInfo> Heroes = new List<HeroGrowthInfo>();

        public static uint Now()
        {
            return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public PlayerState()
        {
            Resources[(int)EResourceType.Gold] = 5000;
            Resources[(int)EResourceType.Wood] = 1000;
            Resources[(int)EResourceType.Stone] = 2000;
            Resources[(int)EResourceType.Metal] = 1000;
            Resources[(int)EResourceType.Diamond] = 500;
            Resources[(int)EResourceType.Currency] = 100;
            Home = LoadHome();
            foreach (Building building in Home.buildings)
            {
                NextBuildIndex = Math.Max(NextBuildIndex, building.build_index + 1);
            }
            for (int i = 0; i < 6; i++)
            {
                // The four basic resources for diamonds, then two for bag currency.
                Commodity commodity = new Commodity { index = i, id = i % 4, num = 100 * (i + 1) };
                if (i < 4)
                {
                    commodity.diamond_price = 10 * (i + 1);
                }
                else
                {
                    commodity.bag_currency_price = 10 * (i + 1);
                }
                Commodities.Add(commodity);
            }
            // Every soldier of the data is known to the player at its first level.
            for (int id = (int)EUnitTypeID.Rifleman; LogicalData.GetSoldierData(id) != null; id++)
            {
                Researchs.Add(new Research { data = id, lvl = 1 });
            }
            CSMail welcome = new CSMail { index = 1, recv_time = (int)Now(), content = new MailContent { title = "Welcome", content = "Welcome, commander." } };
            welcome.content.attachment_list.Add(new MailAttachment { award_resource_type = (int)EResourceType.Gold, award_resource_count = 100 });
            Mails.Add(welcome);
            // Another player has asked to be the player's friend.
            FriendRequests.Add(new CSAddFriendMessage { type = (int)msg.AddFriendMessageType.ADD_FRIEND_MESSAGE_TYPE_REQUEST, openid = System.Text.Encoding.UTF8.GetBytes("friend-1"),
                source = (int)AddFriendMessageSource.ADD_FRIEND_SOURCE_FRIEND_RECOMMEND, add_time = Now(),
                friend_profile = new SimpleProfile { nickname = System.Text.Encoding.UTF8.GetBytes("Ally"), exp = 100 } });
            Register();
        }

        private static HomeMapInfo LoadHome()
        {
            string path = Path.Combine(AppContext.BaseDirectory, HomeFile);
            if (!File.Exists(path))
            {
                Console.WriteLine("Home data file {0} not found: the home is empty", path);
                return new HomeMapInfo();
            }
            return JsonConvert.DeserializeObject<HomeMapInfo>(File.ReadAllText(path));
        }

        private void On<T>(EMessageCmd command, Func<T, Answer> handler)
        {
            handlers[command] = new KeyValuePair<Type, Handler>(typeof(T), request => handler((T)request));
        }

        /// <summary>Reads the request body of a command and returns its answer, or null when it has none.</summary>
        public Answer Handle(EMessageCmd command, byte[] body, int length, CSProtoSerializer serializer)
        {
            KeyValuePair<Type, Handler> entry;
            if (!handlers.TryGetValue(command, out entry))
            {
                return null;
            }
            Settle();
            StartDailyCounts();
            object request;
            using (MemoryStream stream = new MemoryStream(body, 0, length))
            {
                request = serializer.Deserialize(stream, null, entry.Key);
            }
            return entry.Value(request);
        }

        /// <summary>Ends the building, research and training timers that have run out.</summary>
        private void Settle()
        {
            uint now = Now();
            foreach (Building building in Home.buildings)
            {
                if (building.build_end_time != 0 && building.build_end_time <= now)
                {
                    building.lvl = 1;
                    building.mine_collect_time = building.mine_display_time = building.build_end_time;
                    building.build_start_time = building.build_end_time = building.build_time_len = 0;
                }
                if (building.upgrade_end_time != 0 && building.upgrade_end_time <= now)
                {
                    building.lvl++;
                    building.mine_collect_time = building.mine_display_time = building.upgrade_end_time;
                    building.upgrade_start_time = building.upgrade_end_time = building.upgrade_time_len = 0;
                }
            }
            foreach (Research research in Researchs)
            {
                if (research.upgrade_end_time != 0 && research.upgrade_end_time <= now)
                {
                    research.lvl++;
                    research.upgrade_start_time = research.upgrade_end_time = research.upgrade_time_len = 0;
                }
            }
            foreach (Troop troop in Troops)
            {
                if (troop.prod_end_time != 0)
                {
                    // The soldiers are trained one after another up to the end time: those whose time has run out are aboard.
                    int each = TrainTime(troop.data, 1), left = troop.prod_end_time <= now ? 0 : each > 0 ? Math.Min(troop.prod_num, (int)((troop.prod_end_time - now + each - 1) / each)) : troop.prod_num;
                    troop.num += troop.prod_num - left;
                    troop.prod_num = left;
                    if (left == 0)
                    {
                        troop.prod_start_time = troop.prod_end_time = troop.prod_time_len = 0;
                    }
                }
            }
        }

        private Building FindBuilding(int buildIndex)
        {
            return Home.buildings.Find(b => b.build_index == buildIndex);
        }

        private List<Resource> ResourceList()
        {
            List<Resource> list = new List<Resource>();
            foreach (KeyValuePair<int, long> pair in Resources)
            {
                list.Add(new Resource { res_type = pair.Key, res_num = pair.Value, storage_capacity = Capacity(pair.Key), num_from_home = pair.Value });
            }
            return list;
        }

        /// <summary>What the home's buildings store of a resource, by the client's own data.</summary>
        private int Capacity(int resType)
        {
            int capacity = 0;
            foreach (Building building in Home.buildings)
            {
                int storage = 0;
                OperationUtil.GetBuildingMaxResouceStorage(building.data, building.lvl, resType, ref storage);
                capacity += storage;
            }
            return capacity;
        }

        /// <summary>Applies the client's resource deltas and returns the balances after them.</summary>
        private List<CSTxResUpdate> Apply(List<CSTxResDelta> deltas)
        {
            List<CSTxResUpdate> updates = new List<CSTxResUpdate>();
            foreach (CSTxResDelta delta in deltas)
            {
                updates.Add(Change(delta.res_type, delta.res_delta));
            }
            return updates;
        }

        private CSTxResUpdate Change(int type, int delta)
        {
            long balance;
            Resources.TryGetValue(type, out balance);
            balance += delta;
            Resources[type] = balance;
            return new CSTxResUpdate { res_type = type, res_delta = delta, res_balance = (int)balance };
        }

        /// <summary>
        /// Takes a cost (as the client's rules give it) from the resources and adds the balances
        /// to updates. A shortage is paid in diamonds by the client's rule when the request buys
        /// the missing resources; otherwise, or without the diamonds, nothing is taken and the
        /// request is refused.
        /// </summary>
        private int Pay(List<CSTxResDelta> cost, bool buyMissingRes, List<CSTxResUpdate> updates)
        {
            Dictionary<int, int> totals = new Dictionary<int, int>();
            foreach (CSTxResDelta delta in cost)
            {
                int total;
                totals.TryGetValue(delta.res_type, out total);
                totals[delta.res_type] = total + delta.res_delta;
            }
            List<ShortageOfResource> shortages = new List<ShortageOfResource>();
            foreach (KeyValuePair<int, int> total in totals)
            {
                long balance;
                Resources.TryGetValue(total.Key, out balance);
                if (balance + total.Value < 0 && total.Key != (int)EResourceType.Diamond)
                {
                    shortages.Add(new ShortageOfResource((EResourceType)total.Key, -total.Value, (int)(-total.Value - balance)));
                }
            }
            if (shortages.Count > 0)
            {
                if (!buyMissingRes)
                {
                    return (int)ECSErrCodes.kCSErr_InsufficientResource;
                }
                foreach (ShortageOfResource shortage in shortages)
                {
                    totals[(int)shortage.ResourceType] += shortage.ShortageCount;
                }
                int diamonds;
                totals.TryGetValue((int)EResourceType.Diamond, out diamonds);
                totals[(int)EResourceType.Diamond] = diamonds - OperationUtil.GetDiamondNumForShortageOfResource(shortages);
            }
            long diamondBalance;
            Resources.TryGetValue((int)EResourceType.Diamond, out diamondBalance);
            int diamondCost;
            if (totals.TryGetValue((int)EResourceType.Diamond, out diamondCost) && diamondBalance + diamondCost < 0)
            {
                return (int)ECSErrCodes.kCSErr_InsufficientResource;
            }
            foreach (KeyValuePair<int, int> total in totals)
            {
                updates.Add(Change(total.Key, total.Value));
            }
            return 0;
        }

        /// <summary>
        /// Ends a building timer: finishing now pays the time left in diamonds (the client's
        /// rule), a stop gives back the share of the cost that the cancel window tells, and an
        /// end without a method needs the time to have run out.
        /// </summary>
        private int EndTimer(int endMethod, uint endTime, uint length, List<CSTxResDelta> cost, List<CSTxResUpdate> updates)
        {
            uint now = Now();
            if (endMethod == (int)ECSEndSchedMethod.kCSEndSchedMethod_FinishNow)
            {
                int diamonds = endTime > now ? OperationUtil.GetDiamondNumForTime(endTime - now, length) : 0;
                List<CSTxResDelta> price = new List<CSTxResDelta>();
                price.Add(new CSTxResDelta { res_type = (int)EResourceType.Diamond, res_delta = -diamonds });
                return Pay(price, false, updates);
            }
            if (endMethod == (int)ECSEndSchedMethod.kCSEndSchedMethod_Stop)
            {
                foreach (CSTxResDelta delta in cost)
                {
                    updates.Add(Change(delta.res_type, -delta.res_delta * StopCreatingUpdatingWindow.ReturnResPercent / 100));
                }
                return 0;
            }
            return endTime <= now ? 0 : (int)ECSErrCodes.kCSErr_WorkerBusy;
        }

        private Troop FindTroop(int boatIndex)
        {
            Troop troop = Troops.Find(t => t.boat_index == boatIndex);
            if (troop == null)
            {
                troop = new Troop { boat_index = boatIndex };
                Troops.Add(troop);
            }
            return troop;
        }

        private void Register()
        {
            On<CSAccountLoginReq>(EMessageCmd.CSMSG_CMD_ACCOUNTLOGIN_REQ, req =>
            {
                // Any account is accepted; the answer hands out the session key (key B).
                CSAccountLoginRes res = new CSAccountLoginRes();
                res.result = 0;
                res.exp = Exp;
                res.crypt_key = Guid.NewGuid().ToString("N").Substring(0, 16);
                res.get_guide_succ = 1;
                res.required_step = RequiredStep;
                res.triggered_step = TriggeredStep;
                return new Answer(EMessageCmd.CSMSG_CMD_ACCOUNTLOGIN_RES, res);
            });
            On<CSAccountGetGuideStepReq>(EMessageCmd.CSMSG_CMD_ACCOUNTGETGUIDESTEP_REQ, req =>
                new Answer(EMessageCmd.CSMSG_CMD_ACCOUNTGETGUIDESTEP_RES, new CSAccountGetGuideStepRes { result = 0, required_step = RequiredStep, triggered_step = TriggeredStep }));
            On<CSAccountSetGuideStepReq>(EMessageCmd.CSMSG_CMD_ACCOUNTSETGUIDESTEP_REQ, req =>
            {
                RequiredStep = req.required_step;
                TriggeredStep = req.triggered_step;
                return new Answer(EMessageCmd.CSMSG_CMD_ACCOUNTSETGUIDESTEP_RES, new CSAccountSetGuideStepRes { result = 0 });
            });
            On<CSHeartbeat>(EMessageCmd.CSMSG_CMD_HEARTBEAT, req => new Answer(EMessageCmd.CSMSG_CMD_HEARTBEAT, new CSHeartbeat()));
            On<CSLoadHomeReq>(EMessageCmd.CSMSG_CMD_LOADHOME_REQ, req =>
            {
                CSLoadHomeRes res = new CSLoadHomeRes();
                res.result = 0;
                res.load_flags = req.load_flags;
                res.reason = req.reason;
                res.nickname = Nickname;
                res.exp = Exp;
                res.ress.AddRange(ResourceList());
                res.home_map_info = Home;
                res.building_speedup = BuildingSpeedup;
                res.troops.AddRange(Troops);
                res.researchs.AddRange(Researchs);
                AddSpeedUps(res);
                res.next_build_index = NextBuildIndex;
                // The next midnight, when the day's counts start over (StartDailyCounts).
                res.daily_count_next_reset_time = (uint)(Today() + 1) * 86400;
                return new Answer(EMessageCmd.CSMSG_CMD_LOADHOME_RES, res);
            });
            On<CSCreateBuildingReq>(EMessageCmd.CSMSG_CMD_CREATEBUILDING_REQ, req =>
            {
                // The cost and the time of level 1 by the client's own rules; an instant build
                // pays its time in diamonds and is done at once.
                uint now = Now();
                CSCreateBuildingRes res = new CSCreateBuildingRes { data = req.data, x = req.x, y = req.y, instant_finish = req.instant_finish, buy_missing_res = req.buy_missing_res };
                res.result = Pay(OperationUtil.GetResDeltaForBuildingOperation(req.data, 1, req.instant_finish), req.buy_missing_res, res.res_updates);
                if (res.result != 0)
                {
                    return new Answer(EMessageCmd.CSMSG_CMD_CREATEBUILDING_RES, res);
                }
                uint length = req.instant_finish ? 0 : (uint)OperationUtil.GetBuildTimeInSeconds(req.data, 1);
                Building building = new Building { data = req.data, x = req.x, y = req.y, lvl = length == 0 ? 1 : 0, build_index = NextBuildIndex++ };
                if (length > 0)
                {
                    building.build_start_time = now;
                    building.build_end_time = now + length;
                    building.build_time_len = length;
                }
                Home.buildings.Add(building);
                res.lvl = building.lvl;
                res.build_index = building.build_index;
                res.build_start_time = building.build_start_time;
                res.build_end_time = building.build_end_time;
                res.build_time_len = length;
                return new Answer(EMessageCmd.CSMSG_CMD_CREATEBUILDING_RES, res);
            });
            On<CSEndCreateBuildingReq>(EMessageCmd.CSMSG_CMD_ENDCREATEBUILDING_REQ, req =>
            {
                Building building = FindBuilding(req.build_index);
                if (building == null || building.build_end_time == 0)
                {
                    return new Answer(EMessageCmd.CSMSG_CMD_ENDCREATEBUILDING_RES, new CSEndCreateBuildingRes { result = (int)ECSErrCodes.kCSErr_IllegalCoord, data = req.data, build_index = req.build_index });
                }
                CSEndCreateBuildingRes res = new CSEndCreateBuildingRes { data = building.data, build_index = building.build_index, end_method = req.end_method, mine_collect_time = building.mine_collect_time = Now() };
                res.result = EndTimer(req.end_method, building.build_end_time, building.build_time_len, OperationUtil.GetResDeltaForBuildingOperation(building.data, 1, false), res.res_updates);
                if (res.result == 0)
                {
                    if (req.end_method == (int)ECSEndSchedMethod.kCSEndSchedMethod_Stop)
                    {
                        Home.buildings.Remove(building);
                    }
                    building.lvl = 1;
                    building.build_start_time = 0;
                    building.build_end_time = 0;
                    building.build_time_len = 0;
                }
                res.lvl = building.lvl;
                return new Answer(EMessageCmd.CSMSG_CMD_ENDCREATEBUILDING_RES, res);
            });
            On<CSUpgradeBuildingReq>(EMessageCmd.CSMSG_CMD_UPGRADEBUILDING_REQ, req =>
            {
                // The cost and the time of the next level by the client's own rules.
                uint now = Now();
                Building building = FindBuilding(req.build_index);
                CSUpgradeBuildingRes res = new CSUpgradeBuildingRes { data = req.data, lvl = req.lvl, build_index = req.build_index, instant_finish = req.instant_finish, buy_missing_res = req.buy_missing_res };
                if (building == null)
                {
                    res.result = (int)ECSErrCodes.kCSErr_IllegalCoord;
                    return new Answer(EMessageCmd.CSMSG_CMD_UPGRADEBUILDING_RES, res);
                }
                res.result = Pay(OperationUtil.GetResDeltaForBuildingOperation(building.data, building.lvl + 1, req.instant_finish), req.buy_missing_res, res.res_updates);
                if (res.result != 0)
                {
                    return new Answer(EMessageCmd.CSMSG_CMD_UPGRADEBUILDING_RES, res);
                }
                uint length = req.instant_finish ? 0 : (uint)OperationUtil.GetBuildTimeInSeconds(building.data, building.lvl + 1);
                if (length == 0)
                {
                    building.lvl++;
                }
                else
                {
                    building.upgrade_start_time = now;
                    building.upgrade_end_time = now + length;
                    building.upgrade_time_len = length;
                }
                res.lvl = building.lvl;
                res.upgrade_start_time = building.upgrade_start_time;
                res.upgrade_end_time = building.upgrade_end_time;
                res.upgrade_time_len = length;
                res.mine_collect_time = building.mine_collect_time = building.mine_display_time = length == 0 ? now : building.upgrade_end_time;
                return new Answer(EMessageCmd.CSMSG_CMD_UPGRADEBUILDING_RES, res);
            });
            On<CSEndUpgradeBuildingReq>(EMessageCmd.CSMSG_CMD_ENDUPGRADEBUILDING_REQ, req =>
            {
                Building building = FindBuilding(req.build_index);
                if (building == null || building.upgrade_end_time == 0)
                {
                    return new Answer(EMessageCmd.CSMSG_CMD_ENDUPGRADEBUILDING_RES, new CSEndUpgradeBuildingRes { result = (int)ECSErrCodes.kCSErr_IllegalCoord, data = req.data, build_index = req.build_index });
                }
                CSEndUpgradeBuildingRes res = new CSEndUpgradeBuildingRes { data = building.data, build_index = building.build_index, end_method = req.end_method, mine_collect_time = building.mine_collect_time = Now() };
                res.result = EndTimer(req.end_method, building.upgrade_end_time, building.upgrade_time_len, OperationUtil.GetResDeltaForBuildingOperation(building.data, building.lvl + 1, false), res.res_updates);
                if (res.result == 0)
                {
                    if (req.end_method != (int)ECSEndSchedMethod.kCSEndSchedMethod_Stop)
                    {
                        building.lvl++;
                    }
                    building.upgrade_start_time = 0;
                    building.upgrade_end_time = 0;
                    building.upgrade_time_len = 0;
                }
                res.lvl = (uint)building.lvl;
                return new Answer(EMessageCmd.CSMSG_CMD_ENDUPGRADEBUILDING_RES, res);
            });
            On<CSArrangeHomeReq>(EMessageCmd.CSMSG_CMD_ARRANGEHOME_REQ, req =>
            {
                CSArrangeHomeRes res = new CSArrangeHomeRes { result = 0 };
                foreach (CSHomeUnit unit in req.move_units)
                {
                    Building building = FindBuilding(unit.build_index);
                    if (building != null)
                    {
                        building.x = unit.x;
                        building.y = unit.y;
                        Console.WriteLine("Arranged building {0} ({1}) at {2},{3}", building.build_index, building.data, unit.x, unit.y);
                    }
                    res.move_units.Add(unit);
                }
                return new Answer(EMessageCmd.CSMSG_CMD_ARRANGEHOME_RES, res);
            });
            On<CSCollectMineReq>(EMessageCmd.CSMSG_CMD_COLLECTMINE_REQ, req =>
            {
                // The mines give what they made since their last collect by the client's own
                // rule up to the time the client counted to, no more than it counted and the
                // storage holds.
                uint now = req.mine_collect_time;
                CSCollectMineRes res = new CSCollectMineRes { result = 0, mine_collect_time = now, mine_display_time = now };
                int made = 0;
                foreach (CSCollectMineItem item in req.collect_mines)
                {
                    Building building = FindBuilding(item.build_index);
                    if (building != null)
                    {
                        int resType = 0, perHour = 0, max = 0;
                        OperationUtil.GetBuildingResourceProductionInfo(building.data, building.lvl, ref resType, ref perHour, ref max);
                        made += OperationUtil.CalcCollectResourceCountFromHome(now > building.mine_collect_time ? now - building.mine_collect_time : 0, (int)building.mine_uncollect_num, perHour, max, resType);
                        building.mine_collect_time = now;
                        building.mine_uncollect_num = 0;
                    }
                    res.collect_mines.Add(item);
                }
                foreach (CSTxResDelta delta in req.res_deltas)
                {
                    long balance;
                    Resources.TryGetValue(delta.res_type, out balance);
                    int room = Math.Max(Capacity(delta.res_type) - (int)balance, 0);
                    res.res_updates.Add(Change(delta.res_type, Math.Min(Math.Min(delta.res_delta, made), room)));
                }
                return new Answer(EMessageCmd.CSMSG_CMD_COLLECTMINE_RES, res);
            });
            On<CSProduceTroopReq>(EMessageCmd.CSMSG_CMD_PRODUCETROOP_REQ, req =>
            {
                // Gold and training time by the client's own rules: a change of troop type pays
                // only what the new troop is worth above the soldiers aboard, who leave.
                uint now = Now();
                CSProduceTroopRes res = new CSProduceTroopRes();
                int gold = 0;
                foreach (CSProduceTroopReqItem item in req.prods)
                {
                    Troop old = Troops.Find(t => t.boat_index == item.boat_index);
                    int cost = item.is_hero ? 0 : TrainGold(item.data, item.prod_num);
                    if (item.change && old != null)
                    {
                        cost -= TrainGold(old.data, old.num);
                    }
                    gold += Math.Max(cost, 0);
                }
                List<CSTxResDelta> price = new List<CSTxResDelta>();
                price.Add(new CSTxResDelta { res_type = (int)EResourceType.Gold, res_delta = -gold });
                res.result = Pay(price, req.buy_missing_res, res.res_updates);
                if (res.result != 0)
                {
                    return new Answer(EMessageCmd.CSMSG_CMD_PRODUCETROOP_RES, res);
                }
                foreach (CSProduceTroopReqItem item in req.prods)
                {
                    Troop troop = FindTroop(item.boat_index);
                    if (item.change)
                    {
                        troop.num = 0;
                        troop.prod_num = 0;
                    }
                    troop.data = item.data;
                    troop.is_hero = item.is_hero;
                    troop.prod_num += item.prod_num;
                    if (troop.prod_start_time == 0)
                    {
                        troop.prod_start_time = now;
                    }
                    troop.prod_time_len = (uint)TrainTime(troop.data, troop.prod_num);
                    troop.prod_end_time = troop.prod_start_time + troop.prod_time_len;
                    res.troops.Add(troop);
                }
                return new Answer(EMessageCmd.CSMSG_CMD_PRODUCETROOP_RES, res);
            });
            On<CSEndProduceTroopReq>(EMessageCmd.CSMSG_CMD_ENDPRODUCETROOP_REQ, req =>
            {
                // Finishing at once pays the training time left in diamonds (the client's rule);
                // a cancel keeps the soldiers aboard and drops the ones in training.
                uint now = Now();
                CSEndProduceTroopRes res = new CSEndProduceTroopRes();
                if (req.end_method == (int)ECSTroopProductionEndMethod.CS_TROOP_END_INSTANT)
                {
                    int diamonds = 0;
                    foreach (int boatIndex in req.boat_indexs)
                    {
                        Troop training = FindTroop(boatIndex);
                        if (training.prod_end_time > now)
                        {
                            diamonds += OperationUtil.GetDiamondNumForTime(training.prod_end_time - now, training.prod_time_len);
                        }
                    }
                    List<CSTxResDelta> price = new List<CSTxResDelta>();
                    price.Add(new CSTxResDelta { res_type = (int)EResourceType.Diamond, res_delta = -diamonds });
                    res.result = Pay(price, false, res.res_updates);
                    if (res.result != 0)
                    {
                        return new Answer(EMessageCmd.CSMSG_CMD_ENDPRODUCETROOP_RES, res);
                    }
                }
                foreach (int boatIndex in req.boat_indexs)
                {
                    Troop troop = FindTroop(boatIndex);
                    if (req.end_method == (int)ECSTroopProductionEndMethod.CS_TROOP_END_INSTANT || troop.prod_end_time <= now)
                    {
                        troop.num += troop.prod_num;
                    }
                    troop.prod_num = 0;
                    troop.prod_start_time = 0;
                    troop.prod_end_time = 0;
                    troop.prod_time_len = 0;
                    res.troops.Add(troop);
                }
                return new Answer(EMessageCmd.CSMSG_CMD_ENDPRODUCETROOP_RES, res);
            });
            On<CSResearchReq>(EMessageCmd.CSMSG_CMD_RESEARCH_REQ, req =>
            {
                // The gold and the time of the next level by the client's own rules; an instant
                // research pays both in diamonds and is done at once.
                uint now = Now();
                Research research = Researchs.Find(r => r.data == req.data);
                if (research == null)
                {
                    research = new Research { data = req.data, lvl = req.lvl };
                    Researchs.Add(research);
                }
                ResearchUpgradeInfo info = LogicalData.GetSkillData(req.data) != null ? new SkillUpgradeInfo((EUnitTypeID)req.data, LogicalData.GetSkillData(req.data), new ResearchInfo(req.data, research.lvl, 0, 0, 0)) : new SoldierUpgradeInfo((EUnitTypeID)req.data, LogicalData.GetSoldierData(req.data), new ResearchInfo(req.data, research.lvl, 0, 0, 0));
                List<CSTxResDelta> price = new List<CSTxResDelta>();
                if (req.instant_finish)
                {
                    price.Add(new CSTxResDelta { res_type = (int)EResourceType.Diamond, res_delta = -OperationUtil.GetDiamondForInstantUpgrade(info) });
                }
                else
                {
                    price.Add(new CSTxResDelta { res_type = (int)EResourceType.Gold, res_delta = -info.GetUpgradeGoldCost(research.lvl) });
                }
                CSResearchRes res = new CSResearchRes { data = req.data, instant_finish = req.instant_finish, buy_missing_res = req.buy_missing_res };
                res.result = Pay(price, req.buy_missing_res, res.res_updates);
                if (res.result == 0)
                {
                    if (req.instant_finish)
                    {
                        research.lvl++;
                    }
                    else
                    {
                        research.upgrade_start_time = now;
                        research.upgrade_time_len = (uint)info.GetUpgradeTimeCost(research.lvl);
                        research.upgrade_end_time = now + research.upgrade_time_len;
                    }
                }
                res.lvl = research.lvl;
                res.upgrade_start_time = research.upgrade_start_time;
                res.upgrade_end_time = research.upgrade_end_time;
                res.upgrade_time_len = research.upgrade_time_len;
                return new Answer(EMessageCmd.CSMSG_CMD_RESEARCH_RES, res);
            });
            On<CSEndResearchReq>(EMessageCmd.CSMSG_CMD_ENDRESEARCH_REQ, req =>
            {
                Research research = Researchs.Find(r => r.data == req.data);
                if (research == null || research.upgrade_end_time == 0)
                {
                    return new Answer(EMessageCmd.CSMSG_CMD_ENDRESEARCH_RES, new CSEndResearchRes { result = (int)ECSErrCodes.kCSErr_IllegalCoord, data = req.data });
                }
                CSEndResearchRes res = new CSEndResearchRes { data = research.data, end_method = req.end_method };
                uint now = Now();
                if (req.end_method == (int)ECSTroopProductionEndMethod.CS_TROOP_END_INSTANT)
                {
                    List<CSTxResDelta> price = new List<CSTxResDelta>();
                    price.Add(new CSTxResDelta { res_type = (int)EResourceType.Diamond, res_delta = research.upgrade_end_time > now ? -OperationUtil.GetDiamondNumForTime(research.upgrade_end_time - now, research.upgrade_time_len) : 0 });
                    res.result = Pay(price, false, res.res_updates);
                }
                if (res.result == 0)
                {
                    if (req.end_method != (int)ECSTroopProductionEndMethod.CS_TROOP_END_CANCEL)
                    {
                        research.lvl++;
                    }
                    research.upgrade_start_time = 0;
                    research.upgrade_end_time = 0;
                    research.upgrade_time_len = 0;
                }
                res.lvl = research.lvl;
                return new Answer(EMessageCmd.CSMSG_CMD_ENDRESEARCH_RES, res);
            });
            On<CSLoadVictoryPointReq>(EMessageCmd.CSMSG_CMD_LOAD_VICTORY_POINT_REQ, req => new Answer(EMessageCmd.CSMSG_CMD_LOAD_VICTORY_POINT_RES, new CSLoadVictoryPointRes { result = 0, victory_point = Cup }));
            On<CSGetMailListReq>(EMessageCmd.CSMSG_CMD_MAIL_GET_MAIL_LIST_REQ, req =>
            {
                CSGetMailListRes res = new CSGetMailListRes { result = 0 };
                foreach (int mailType in req.mail_types)
                {
                    CSMailList list = new CSMailList { mail_type = mailType };
                    if (mailType == (int)MailType.CS_MAIL_TYPE_SYSTEM)
                    {
                        list.mail_list.AddRange(Mails);
                    }
                    res.mail_lists.Add(list);
                }
                return new Answer(EMessageCmd.CSMSG_CMD_MAIL_GET_MAIL_LIST_RES, res);
            });
            On<CSReadMailsReq>(EMessageCmd.CSMSG_CMD_MAIL_READ_REQ, req =>
            {
                // Reading a system mail hands out its attachments and takes it away, as the
                // client does (DataManager.ReadAndDeleteSystemMail); other mails are marked read.
                foreach (int index in req.indexs)
                {
                    CSMail mail = Mails.Find(m => m.index == index);
                    if (mail != null)
                    {
                        mail.read_flag = 1;
                        if (req.mail_type == (int)MailType.CS_MAIL_TYPE_SYSTEM)
                        {
                            foreach (MailAttachment attachment in mail.content.attachment_list)
                            {
                                Change(attachment.award_resource_type, attachment.award_resource_count);
                            }
                        }
                        if (req.del_flg != 0 || req.mail_type == (int)MailType.CS_MAIL_TYPE_SYSTEM)
                        {
                            Mails.Remove(mail);
                        }
                    }
                }
                return new Answer(EMessageCmd.CSMSG_CMD_MAIL_READ_RES, new CSReadMailsRes { result = 0 });
            });
            On<SendMailsReq>(EMessageCmd.CSMSG_CMD_MAIL_SEND_REQ, req => new Answer(EMessageCmd.CSMSG_CMD_MAIL_SEND_RES, new SendMailsRes { result = 0 }));
            On<CSMallGetReq>(EMessageCmd.CSMSG_CMD_MALL_GET_REQ, req => new Answer(EMessageCmd.CSMSG_CMD_MALL_GET_RES, MallAnswer<CSMallGetRes>()));
            On<CSMallBuyReq>(EMessageCmd.CSMSG_CMD_MALL_BUY_REQ, req =>
            {
                Commodity commodity = Commodities.Find(c => c.index == req.commodity_index);
                if (commodity == null || commodity.has_sold_out)
                {
                    CSMallBuyRes failed = MallAnswer<CSMallBuyRes>();
                    failed.result = (int)(commodity == null ? MallErrCode.MALL_ERR_COMMODITY_NOT_EXIST_FAIL : MallErrCode.MALL_ERR_COMMODITY_SOLDOUT_FAIL);
                    return new Answer(EMessageCmd.CSMSG_CMD_MALL_BUY_RES, failed);
                }
                // Paid in bag currency when it has that price, else in diamonds (CommodityItem).
                List<CSTxResDelta> trade = new List<CSTxResDelta>();
                if (commodity.bag_currency_price > 0)
                {
                    trade.Add(new CSTxResDelta { res_type = (int)EResourceType.Currency, res_delta = -commodity.bag_currency_price });
                }
                else
                {
                    trade.Add(new CSTxResDelta { res_type = (int)EResourceType.Diamond, res_delta = -commodity.diamond_price });
                }
                trade.Add(new CSTxResDelta { res_type = commodity.id, res_delta = commodity.num });
                CSMallBuyRes res = MallAnswer<CSMallBuyRes>();
                res.result = Pay(trade, false, res.res_update_list);
                commodity.has_sold_out = res.result == 0;
                Answer answer = new Answer(EMessageCmd.CSMSG_CMD_MALL_BUY_RES, res);
                if (commodity.has_sold_out && commodity.bag_currency_price > 0)
                {
                    // The bag's currency changes by the bag's own notification.
                    CSBagUpdate change = new CSBagUpdate { currency_delta = -commodity.bag_currency_price, currency = (int)Resources[(int)EResourceType.Currency] };
                    answer.notices.Add(new Answer(EMessageCmd.CSMSG_CMD_BAG_UPDATE_NTF, new CSUpdateBagNtf { bagchange = change }));
                }
                return answer;
            });
            On<GameFriendGetFriendsReq>(EMessageCmd.CSMSG_CMD_FRIEND_GET_FRIENDS_REQ, req =>
            {
                GameFriendGetFriendsRes res = new GameFriendGetFriendsRes { result = 0 };
                foreach (byte[] openid in Friends)
                {
                    res.friend_list.Add(new CSGameFriend { openid = openid });
                }
                return new Answer(EMessageCmd.CSMSG_CMD_FRIEND_GET_FRIENDS_RES, res);
            });
            On<GameFriendDelReq>(EMessageCmd.CSMSG_CMD_FRIEND_DEL_REQ, req =>
            {
                Friends.RemoveAll(f => System.Linq.Enumerable.SequenceEqual(f, req.openid));
                return new Answer(EMessageCmd.CSMSG_CMD_FRIEND_DEL_RES, new GameFriendDelRes { result = 0 });
            });
            On<IsFriendReq>(EMessageCmd.CSMSG_CMD_FRIEND_IS_FRIEND_REQ, req =>
                new Answer(EMessageCmd.CSMSG_CMD_FRIEND_IS_FRIEND_RES, new IsFriendRes { result = 0, is_friend = Friends.Exists(f => System.Linq.Enumerable.SequenceEqual(f, req.openid)) }));
            On<GameFriendGetNewMessageNumReq>(EMessageCmd.CSMSG_CMD_FRIEND_GET_MESSAGE_NUM_REQ, req => new Answer(EMessageCmd.CSMSG_CMD_FRIEND_GET_MESSAGE_NUM_RES, new GameFriendGetNewMessageNumRes { result = 0 }));
            On<GameFriendGetMessageReq>(EMessageCmd.CSMSG_CMD_FRIEND_GET_MESSAGE_REQ, req =>
            {
                GameFriendGetMessageRes res = new GameFriendGetMessageRes { result = 0 };
                res.message_list.AddRange(FriendRequests);
                return new Answer(EMessageCmd.CSMSG_CMD_FRIEND_GET_MESSAGE_RES, res);
            });

            // The other requests the client sends are answered with success and their own fields
            // echoed, so the client applies the change it asked for.
            Echo<CSCollectBoatResourReq, CSCollectBoatResourRes>(EMessageCmd.CSMSG_CMD_COLLECT_BOAT_RESOURCE_REQ, EMessageCmd.CSMSG_CMD_COLLECT_BOAT_RESOURCE_RES);
            Echo<CSChangePlayerReq, CSChangePlayerRes>(EMessageCmd.CSMSG_CMD_CHANGE_PLAYER_REQ, EMessageCmd.CSMSG_CMD_CHANGE_PLAYER_RES);
            Echo<CSEnhanceStatueReq, CSEnhanceStatueRes>(EMessageCmd.CSMSG_CMD_ENHANCESTATUE_REQ, EMessageCmd.CSMSG_CMD_ENHANCESTATUE_RES);
            Echo<CSReclaimStatueReq, CSReclaimStatueRes>(EMessageCmd.CSMSG_CMD_RECLAIMSTATUE_REQ, EMessageCmd.CSMSG_CMD_RECLAIMSTATUE_RES);
            Echo<CSResBaseArrangeReq, CSResBaseArrangeRes>(EMessageCmd.CSMSG_CMD_RESBASE_ARRANGE_REQ, EMessageCmd.CSMSG_CMD_RESBASE_ARRANGE_RES);
            Echo<CSResBaseRemoveObstacleReq, CSResBaseRemoveObstacleRes>(EMessageCmd.CSMSG_CMD_RESBASE_REMOVEOBSTACLE_REQ, EMessageCmd.CSMSG_CMD_RESBASE_REMOVEOBSTACLE_RES);
            Echo<CSDiamondRechargeReportReq, CSDiamondRechargeReportRes>(EMessageCmd.CSMSG_CMD_DIAMOND_RECHARGE_REPORT_REQ, EMessageCmd.CSMSG_CMD_DIAMOND_RECHARGE_REPORT_RES);
            Echo<CSFriendBattleGetFriendsReq, CSFriendBattleGetFriendsRes>(EMessageCmd.CSMSG_CMD_FRIEND_BATTLE_GET_FRIENDS_REQ, EMessageCmd.CSMSG_CMD_FRIEND_BATTLE_GET_FRIENDS_RES);
            Echo<CSGetFRankListReq, CSGetFRankListRes>(EMessageCmd.CSMSG_CMD_FRIEND_RANK_REQ, EMessageCmd.CSMSG_CMD_FRIEND_RANK_RES);
            Echo<CSWorldLoadIslandReq, CSWorldLoadIslandRes>(EMessageCmd.CSMSG_CMD_WORLD_LOAD_ISLAND_REQ, EMessageCmd.CSMSG_CMD_WORLD_LOAD_ISLAND_RES);
            Echo<CSBuyRefreshWorldReq, CSBuyRefreshWorldRes>(EMessageCmd.CSMSG_CMD_BUY_REFRESH_WORLD_REQ, EMessageCmd.CSMSG_CMD_BUY_REFRESH_WORLD_RES);
            On<GameFriendAddAnswerReq>(EMessageCmd.CSMSG_CMD_FRIEND_ADD_ANSWER_REQ, req =>
            {
                // An accepted request (flag 1) makes the asker a friend; either answer ends the request.
                CSAddFriendMessage request = FriendRequests.Find(r => System.Linq.Enumerable.SequenceEqual(r.openid, req.openid));
                FriendRequests.Remove(request);
                if (request != null && req.accept_flag == 1 && !Friends.Exists(f => System.Linq.Enumerable.SequenceEqual(f, req.openid)))
                {
                    Friends.Add(req.openid);
                    FriendNicknames[System.Text.Encoding.UTF8.GetString(req.openid)] = System.Text.Encoding.UTF8.GetString(request.friend_profile.nickname);
                }
                return new Answer(EMessageCmd.CSMSG_CMD_FRIEND_ADD_ANSWER_RES, EchoOf<GameFriendAddAnswerRes>(req));
            });
            Echo<CSAwakeFriendNtf, CSAwakeFriendRes>(EMessageCmd.CSMSG_CMD_AWAKE_FRIEND_NTF, EMessageCmd.CSMSG_CMD_AWAKE_FRIEND_RES);
            Echo<CSQuitFriendHelpNtf, CSQuitFriendHelpRes>(EMessageCmd.CSMSG_CMD_QUIT_FRIEND_HELP_NTF, EMessageCmd.CSMSG_CMD_QUIT_FRIEND_HELP_RES);

            // Each part of the game answers its own requests (and sets up its part of the
            // starting player) in a file of its own, PlayerState.<Part>.cs; a handler registered
            // there takes the place of the echo above.
            RegisterBuilding();
            RegisterTroops();
            RegisterMiniWorld();
            RegisterHeroes();
            RegisterWorld();
            RegisterBattleLog();
            RegisterFriends();
            RegisterShop();
            RegisterTasks();
            RegisterTutorial();
        }

        partial void RegisterBuilding();
        partial void RegisterTroops();
        partial void RegisterMiniWorld();
        partial void RegisterHeroes();
        partial void RegisterWorld();
        partial void RegisterBattleLog();
        partial void RegisterFriends();
        partial void RegisterShop();
        partial void RegisterTasks();
        partial void RegisterTutorial();

        private void Echo<TReq, TRes>(EMessageCmd command, EMessageCmd responseCommand) where TRes : new()
        {
            On<TReq>(command, req => new Answer(responseCommand, EchoOf<TRes>(req)));
        }

        /// <summary>
        /// A response with result 0, the request's fields of the same name and type copied into it
        /// and every required message field filled, so that it always reads back.
        /// </summary>
        private static T EchoOf<T>(object request) where T : new()
        {
            T res = new T();
            foreach (System.Reflection.PropertyInfo property in typeof(T).GetProperties())
            {
                System.Reflection.PropertyInfo source = request.GetType().GetProperty(property.Name);
                if (property.CanWrite && source != null && source.PropertyType == property.PropertyType)
                {
                    property.SetValue(res, source.GetValue(request));
                }
                ProtoBuf.ProtoMemberAttribute member = (ProtoBuf.ProtoMemberAttribute)Attribute.GetCustomAttribute(property, typeof(ProtoBuf.ProtoMemberAttribute));
                if (member != null && member.IsRequired && property.CanWrite && property.GetValue(res) == null)
                {
                    property.SetValue(res, property.PropertyType == typeof(string) ? string.Empty
                        : property.PropertyType == typeof(byte[]) ? new byte[0] : Activator.CreateInstance(property.PropertyType));
                }
            }
            return res;
        }

        private T MallAnswer<T>() where T : new()
        {
            T res = new T();
            dynamic mall = res;
            mall.result = 0;
            mall.next_auto_refresh_time = (int)AutoRefreshMall();
            mall.refresh_times_cur_day = MallRefreshTimes;
            foreach (Commodity commodity in Commodities)
            {
                mall.commodity_list.Add(commodity);
            }
            return res;
        }
    }
}
