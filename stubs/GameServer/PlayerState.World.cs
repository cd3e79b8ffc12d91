// Game server stand-in, the world part: the islands of the world map (other players' bases and
// NPC islands of the region data) with their refresh timers, scouting and attacking them (a revenge
// on a raider's base), the PVE levels with their star quests and their sweep, the battle's sync
// events and its statistics at its end, and the loot boxes a won battle drops.
// Costs come from the client's own rules: gold by OperationUtil.GetAttakLevelCost for an island,
// stamina by the region's physicalCost for a PVE level, the troops that the battle destroyed.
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
        public readonly List<IslandsAttrib> Islands = new List<IslandsAttrib>();
        // The battle in progress, or the last one: its id, island, what a victory loots, and the
        // sync events the client sent for it (its commands and verifiers, enough to replay it).
        public int BattleId;
        // The log that the battle in progress avenges (its index), or 0.
        public int BattleRevengeLog;
        public IslandsAttrib BattleIsland;
        public readonly List<Resource> BattleLoot = new List<Resource>();
        public readonly List<LogicalSyncEvent> BattleEvents = new List<LogicalSyncEvent>();
        public LogicalStartBattleVerifier BattleStart;
        public readonly List<DropLotteryBox> LotteryBoxes = new List<DropLotteryBox>();
        private readonly List<DropLotteryBox> BattleBoxes = new List<DropLotteryBox>();
        private readonly Random worldRandom = new Random(16);
        // Each raider's stores by island, a new player's at first (PlayerState's); a won raid loots a tenth of them.
        public readonly Dictionary<int, Dictionary<int, long>> RaiderStores = new Dictionary<int, Dictionary<int, long>>();
        // The island whose raider's stores each loot box was filled from, by box id.
        private readonly Dictionary<int, int> boxIslands = new Dictionary<int, int>();
        // The refresh timers of the world's NPC islands and players' bases, by island type.
        public readonly Dictionary<int, WorldOccupiedTimer> OccupiedTimers = new Dictionary<int, WorldOccupiedTimer>();
        // The gunboat's first skill (Skills.json), a research like the soldiers.
        private const int ArtilleryId = 3000000;

        partial void RegisterWorld()
        {
            // A player who has played a while: the town hall level 3 that opens PVP (TutorialManager), the gunboat's
            // artillery and stamina to spend.
            Building hq = Home.buildings.Find(b => b.data == (int)EUnitTypeID.HQ);
            if (hq != null && hq.lvl < 3)
            {
                hq.lvl = 3;
            }
            if (!Researchs.Exists(r => r.data == ArtilleryId))
            {
                Researchs.Add(new Research { data = ArtilleryId, lvl = 1 });
            }
            if (Stamina == 0)
            {
                Stamina = 60;
            }
            if (LogicalData.RegionDatabase != null)
            {
                foreach (RegionData region in LogicalData.RegionDatabase.Values)
                {
                    IslandsAttrib island = new IslandsAttrib { id = region.Id, type = region.IslandType, state = WorldMapObject.STATE_OCCUPY, explored = true, update_time = Now() };
                    if (region.IslandType == WorldMapObject.TYPE_PLAYER_BASE)
                    {
                        island.player_openid = System.Text.Encoding.UTF8.GetBytes("raider-" + region.Id);
                        island.player_name = "Raider " + region.Id;
                        island.player_exp = 30;
                        RaiderStores[region.Id] = new Dictionary<int, long> { { (int)EResourceType.Gold, 5000 }, { (int)EResourceType.Wood, 1000 },
                            { (int)EResourceType.Stone, 2000 }, { (int)EResourceType.Metal, 1000 } };
                    }
                    // An elite level brings its attacks of the day (the three of GUIWindow_TrainingLevelInfo),
                    // which the client reads from every elite base (LogicalWorldMap).
                    if (WorldMapObject.IsEliteBaseDataID(region.IslandType))
                    {
                        island.elite_attrib = new PVEEliteAttrib { remain_attack_times = 3, last_reset_time = Now() };
                    }
                    Islands.Add(island);
                }
            }

            On<CSLoadWorldReq>(EMessageCmd.CSMSG_CMD_WORLD_LOAD_REQ, req =>
            {
                CSLoadWorldRes res = new CSLoadWorldRes { result = 0, Islands = new IslandsInfo() };
                res.Islands.island_array.AddRange(Islands);
                res.npc_occupied_timer = OccupiedTimer(WorldMapObject.TYPE_NPC_BASE);
                res.player_occupied_timer = OccupiedTimer(WorldMapObject.TYPE_PLAYER_BASE);
                return new Answer(EMessageCmd.CSMSG_CMD_WORLD_LOAD_RES, res);
            });
            On<CSBuyRefreshWorldReq>(EMessageCmd.CSMSG_CMD_BUY_REFRESH_WORLD_REQ, req =>
            {
                // A refresh now, for the diamonds of the time left by the client's rule
                // (LogicalWorldMap.GetBuyRefreshWorldFinishCost); none while the pool is full.
                CSBuyRefreshWorldRes res = new CSBuyRefreshWorldRes { island_type = req.island_type };
                WorldOccupiedTimer timer = req.island_type == WorldMapObject.TYPE_NPC_BASE || req.island_type == WorldMapObject.TYPE_PLAYER_BASE ? OccupiedTimer(req.island_type) : null;
                res.result = timer == null || timer.paused ? (int)ECSErrCodes.kCSErr_IllegalCoord : 0;
                if (res.result == 0)
                {
                    int ratio;
                    if (!LogicalData.GlobalDiamondBuyRefreshWorldMapData.TryGetValue(timer.buy_refresh_count_today + 1, out ratio)) ratio = 100;
                    double cost = LogicalData.GetDiamondForResource((int)timer.refresh_interval, 128) * (double)(timer.last_refresh_time + timer.countdown_sec_to_next_refresh - Now()) / timer.refresh_interval * ratio / 100d;
                    List<CSTxResDelta> price = new List<CSTxResDelta> { new CSTxResDelta { res_type = (int)EResourceType.Diamond, res_delta = -(int)Math.Ceiling(cost) } };
                    res.result = Pay(price, false, res.res_updates);
                }
                if (res.result == 0)
                {
                    timer.buy_refresh_count_today++;
                    timer.last_buy_refresh_count_time = Now();
                    timer.last_refresh_time = Now() - timer.refresh_interval;
                    IslandsAttrib island = RefreshIslands(req.island_type, timer);
                    res.island = island == null ? null : new CSRefreshIsland { id = island.id };
                }
                return new Answer(EMessageCmd.CSMSG_CMD_BUY_REFRESH_WORLD_RES, res);
            });
            On<CSWorldScoutIslandReq>(EMessageCmd.CSMSG_CMD_WORLD_SCOUT_ISLAND_REQ, req =>
            {
                // A revenge's scout is answered as a scout of the raider's island (its id, not flagged a revenge, which the
                // client shows on the enemy base 5001 with no island name), as a normal one; the attack is the revenge.
                CSWorldScoutIslandRes res = new CSWorldScoutIslandRes { target_island_id = req.target_island_id, resbase_key = new byte[0],
                    revenge_player_openid = req.revenge_player_openid, revenge_log_index = req.revenge_log_index };
                IslandsAttrib island = Target(req.target_island_id, req.is_revenge, req.revenge_player_openid);
                if (island == null)
                {
                    res.result = (int)ECSErrCodes.kCSErr_IllegalCoord;
                    return new Answer(EMessageCmd.CSMSG_CMD_WORLD_SCOUT_ISLAND_RES, res);
                }
                res.target_island_id = island.id;
                res.scout_info = new ScoutInfo { defender_map_info = IslandBase(island), island_level = 1, defender_detail = Defender(island) };
                res.scout_info.reward_resources.AddRange(Loot(island));
                res.scout_info.star_rating_desc_infos.AddRange(StarConditions(island));
                res.scout_info.attacker_troops.AddRange(Troops);
                res.scout_info.attacker_researches.AddRange(Researchs);
                return new Answer(EMessageCmd.CSMSG_CMD_WORLD_SCOUT_ISLAND_RES, res);
            });
            On<CSWorldAttackIslandReq>(EMessageCmd.CSMSG_CMD_WORLD_ATTACK_ISLAND_REQ, req =>
            {
                // The gold of the attack by the client's rule (a shortage bought with diamonds
                // when the client asks); no troops aboard, no attack.
                CSWorldAttackIslandRes res = new CSWorldAttackIslandRes { target_island_id = req.target_island_id, resbase_key = new byte[0], is_revenge = req.is_revenge };
                IslandsAttrib island = Target(req.target_island_id, req.is_revenge, req.revenge_player_openid);
                res.result = island == null ? (int)ECSErrCodes.kCSErr_IllegalCoord : TroopsAboard() == 0 ? (int)ECSErrCodes.kCSErr_InsufficientResource : 0;
                if (res.result == 0)
                {
                    List<CSTxResDelta> cost = new List<CSTxResDelta>();
                    cost.Add(new CSTxResDelta { res_type = (int)EResourceType.Gold, res_delta = -AttackCost(island.id) });
                    res.result = Pay(cost, req.buy_missing_res, res.res_updates);
                }
                if (res.result == 0)
                {
                    res.attack_info = StartBattle(island);
                    BattleRevengeLog = req.is_revenge ? req.revenge_log_index : 0;
                    CountEliteAttack(island);
                }
                return new Answer(EMessageCmd.CSMSG_CMD_WORLD_ATTACK_ISLAND_RES, res);
            });
            On<CSPVEAttackReq>(EMessageCmd.CSMSG_CMD_PVE_ATTACK_REQ, req =>
            {
                // A PVE level costs the stamina of its region (the client's rule).
                CSPVEAttackRes res = new CSPVEAttackRes { island_id = req.target_island_id };
                IslandsAttrib island = Islands.Find(i => i.id == req.target_island_id);
                RegionData region = LogicalData.GetRegionDataByIslandID(req.target_island_id);
                res.result = island == null || region == null ? (int)ECSErrCodes.kCSErr_IllegalCoord
                    : Stamina < region.physicalCost || TroopsAboard() == 0 ? (int)ECSErrCodes.kCSErr_InsufficientResource : UseFriendHelp(req, res);
                if (res.result == 0)
                {
                    Stamina -= region.physicalCost;
                    res.stamina_update = new CSStaminaUpdate { stamina = Stamina };
                    res.attack_info = StartBattle(island);
                    res.attack_info.pve_drop = new PVEDrop { drop_currency = worldRandom.Next(region.dropCurrencyMin, region.dropCurrencyMax + 1) };
                    BattleLoot.Add(new Resource { res_type = (int)EResourceType.Currency, res_num = res.attack_info.pve_drop.drop_currency });
                    CountEliteAttack(island);
                }
                return new Answer(EMessageCmd.CSMSG_CMD_PVE_ATTACK_RES, res);
            });
            On<CSPVEMopUpReq>(EMessageCmd.CSMSG_CMD_PVE_SWEEP_REQ, req =>
            {
                // A level won with all its stars sweeps for its stamina and drops its currency.
                CSPVEMopUpRes res = new CSPVEMopUpRes { island_id = req.target_island_id, use_diamond_flag = req.use_diamond_flag };
                Answer answer = new Answer(EMessageCmd.CSMSG_CMD_PVE_SWEEP_RES, res);
                IslandsAttrib island = Islands.Find(i => i.id == req.target_island_id);
                RegionData region = LogicalData.GetRegionDataByIslandID(req.target_island_id);
                res.result = island == null || region == null || island.star_rating < WorldMapObject.allowSweepStarRating ? (int)ECSErrCodes.kCSErr_IllegalCoord
                    : Stamina < region.physicalCost ? (int)ECSErrCodes.kCSErr_InsufficientResource : 0;
                // A sweep takes a sweeping ticket from the bag, or the diamonds of one (DataManager.GetSweepTicketPrice).
                BagItem ticket = Bag.Find(b => b.data == (int)EPropID.SweepingTicket && b.num > 0);
                List<CSTxResUpdate> paid = new List<CSTxResUpdate>();
                List<CSTxResDelta> price = new List<CSTxResDelta> { new CSTxResDelta { res_type = (int)EResourceType.Diamond, res_delta = -DataManager.Instance.GetSweepTicketPrice() } };
                if (res.result == 0)
                {
                    res.result = req.use_diamond_flag ? Pay(price, false, paid) : ticket == null ? (int)ECSErrCodes.kCSErr_InsufficientResource : 0;
                }
                if (res.result == 0)
                {
                    // The bag's currency and the ticket's count change by the bag's own notification.
                    CSBagUpdate change = new CSBagUpdate();
                    if (req.use_diamond_flag) res.diamond_balance = paid[0].res_balance; else change.item_deltas.Add(ChangeProp(ticket.data, -1));
                    Stamina -= region.physicalCost;
                    CountEliteAttack(island);
                    res.stamina_update = new CSStaminaUpdate { stamina = Stamina };
                    res.pve_drop = new PVEDrop { drop_currency = worldRandom.Next(region.dropCurrencyMin, region.dropCurrencyMax + 1) };
                    change.currency_delta = res.pve_drop.drop_currency;
                    change.currency = Change((int)EResourceType.Currency, res.pve_drop.drop_currency).res_balance;
                    answer.notices.Add(new Answer(EMessageCmd.CSMSG_CMD_BAG_UPDATE_NTF, new CSUpdateBagNtf { bagchange = change }));
                }
                return answer;
            });
            On<DropLotteryBoxUseReq>(EMessageCmd.CSMSG_CMD_DROP_LOTTERY_BOX_USE_REQ, req =>
            {
                // One draw from a won box, among the resources the player kept; each one taken
                // away costs diamonds by the client's table (TreasureBoxRemove).
                DropLotteryBoxUseRes res = new DropLotteryBoxUseRes { box_id = req.box_id };
                DropLotteryBox box = LotteryBoxes.Find(b => b.box_id == req.box_id);
                List<DropLotteryResource> kept = box == null ? new List<DropLotteryResource>() : box.resource_list.FindAll(r => !req.remove_res_ids.Contains(r.id));
                TreasureBoxRemoveData prices = LogicalData.GetTreasureBoxRemovePrizeDataByTownHallLevel(req.townhall_level);
                int removed = box == null ? 0 : box.resource_list.Count - kept.Count;
                int price = prices == null || removed == 0 ? 0 : removed == 1 ? prices.RemoveOneBoxPrice : removed == 2 ? prices.RemoveTwoBoxesPrice : removed == 3 ? prices.RemoveThreeBoxesPrice : prices.RemoveFourBoxesPrice;
                List<CSTxResDelta> cost = new List<CSTxResDelta>();
                cost.Add(new CSTxResDelta { res_type = (int)EResourceType.Diamond, res_delta = -price });
                res.result = kept.Count == 0 ? (int)ECSErrCodes.kCSErr_IllegalCoord : Pay(cost, false, res.res_update_list);
                if (res.result == 0)
                {
                    DropLotteryResource drawn = kept[worldRandom.Next(kept.Count)];
                    res.res_id = drawn.id;
                    res.res_update_list.Add(TakeFromBox(box, drawn.resource));
                    box.resource_list.Remove(drawn);
                }
                return new Answer(EMessageCmd.CSMSG_CMD_DROP_LOTTERY_BOX_USE_RES, res);
            });
            On<DropLotteryBoxBuyAllReq>(EMessageCmd.CSMSG_CMD_DROP_LOTTERY_BOX_BUY_ALL_REQ, req =>
            {
                // Every resource left in a won box for the diamonds of the client's table (TreasureBoxBuyAll).
                DropLotteryBoxBuyAllRes res = new DropLotteryBoxBuyAllRes { box_id = req.box_id };
                DropLotteryBox box = LotteryBoxes.Find(b => b.box_id == req.box_id);
                TreasureBoxBuyAllData price = LogicalData.GetTreasureBoxBuyAllPrizeDataByTownHallLevel(req.townhall_level);
                List<CSTxResDelta> cost = new List<CSTxResDelta>();
                cost.Add(new CSTxResDelta { res_type = (int)EResourceType.Diamond, res_delta = -(price == null ? 0 : price.BuyAllPrize) });
                res.result = box == null ? (int)ECSErrCodes.kCSErr_IllegalCoord : Pay(cost, false, res.res_update_list);
                if (res.result == 0)
                {
                    foreach (DropLotteryResource drawn in box.resource_list)
                    {
                        res.res_update_list.Add(TakeFromBox(box, drawn.resource));
                    }
                    LotteryBoxes.Remove(box);
                }
                return new Answer(EMessageCmd.CSMSG_CMD_DROP_LOTTERY_BOX_BUY_ALL_RES, res);
            });
            On<CSBattleLogicalEventSyncReq>(EMessageCmd.CSMSG_CMD_BATTLE_LOGICAL_EVENT_SYNC_REQ, req =>
            {
                // The events are kept; the end of the battle is settled and its statistics pushed.
                Answer answer = new Answer(EMessageCmd.CSMSG_CMD_BATTLE_LOGICAL_EVENT_SYNC_RES,
                    new CSBattleLogicalEventSyncRes { result = 0, latest_sync_event_index = req.latest_sync_event_index });
                if (req.battle_id != BattleId || BattleIsland == null)
                {
                    return answer;
                }
                BattleEvents.AddRange(req.sync_events);
                foreach (LogicalSyncEvent e in req.sync_events)
                {
                    if (e.logical_verifier != null && e.logical_verifier.start_battle_verifier != null)
                    {
                        BattleStart = e.logical_verifier.start_battle_verifier;
                    }
                    if (e.logical_verifier != null && e.logical_verifier.end_battle_verifier != null)
                    {
                        answer.notices.Add(new Answer(EMessageCmd.CSMSG_CMD_BATTLE_STATISTICS_NTF, EndBattle(e.logical_verifier.end_battle_verifier, e.logical_verifier.frame_index)));
                    }
                }
                return answer;
            });
        }

        /// <summary>
        /// The refresh timer of an island type by the client's table (IslandMatch at the map room's level): each
        /// refresh time an island of the type that lies free is occupied again, up to the table's number; the timer
        /// pauses while that many are occupied.
        /// </summary>
        private WorldOccupiedTimer OccupiedTimer(int islandType)
        {
            WorldOccupiedTimer timer;
            if (!OccupiedTimers.TryGetValue(islandType, out timer))
            {
                timer = new WorldOccupiedTimer { last_refresh_time = Now() };
                OccupiedTimers[islandType] = timer;
            }
            LogicalIslandMatchData match = LogicalData.GetIslandMatchData(islandType == WorldMapObject.TYPE_NPC_BASE ? LogicalIslandMatchData.NAME_NPC_BASE : LogicalIslandMatchData.NAME_PLAYER_BASE);
            Building mapRoom = Home.buildings.Find(b => b.data == (int)EUnitTypeID.MapRoom);
            int level = mapRoom == null ? 1 : Math.Max(mapRoom.lvl, 1);
            timer.max_occupied_num = match == null ? 0 : match.GetMatchIslandNum(level);
            timer.refresh_interval = (uint)Math.Max(match == null ? 0 : match.GetRefreshTime(level), 1);
            RefreshIslands(islandType, timer);
            timer.paused = timer.occupied_num >= timer.max_occupied_num;
            if (timer.paused)
            {
                timer.last_refresh_time = Now();
            }
            timer.countdown_sec_to_next_refresh = timer.paused ? 0 : timer.refresh_interval;
            timer.countdown_sec_to_maxt_refresh = (uint)Math.Max(timer.max_occupied_num - timer.occupied_num, 0) * timer.refresh_interval;
            return timer;
        }

        /// <summary>Occupies a free island of the type again for each refresh time passed; returns the last one.</summary>
        private IslandsAttrib RefreshIslands(int islandType, WorldOccupiedTimer timer)
        {
            IslandsAttrib refreshed = null;
            // The PVE levels are not the world's to refresh.
            List<IslandsAttrib> ofType = Islands.FindAll(i => i.type == islandType && !LogicalData.IsPVEIsland(i.id));
            timer.occupied_num = Math.Min(ofType.FindAll(i => i.state == WorldMapObject.STATE_OCCUPY).Count, timer.max_occupied_num);
            while (timer.last_refresh_time + timer.refresh_interval <= Now())
            {
                timer.last_refresh_time += timer.refresh_interval;
                IslandsAttrib free = ofType.Find(i => i.state != WorldMapObject.STATE_OCCUPY);
                if (free != null && timer.occupied_num < timer.max_occupied_num)
                {
                    free.state = WorldMapObject.STATE_OCCUPY;
                    free.update_time = Now();
                    timer.occupied_num++;
                    refreshed = free;
                }
            }
            return refreshed;
        }

        /// <summary>The island of a scout or attack: a revenge's is the raider's base, found by its player, while revenges are left today.</summary>
        private IslandsAttrib Target(int islandId, bool revenge, byte[] raider)
        {
            if (!revenge)
            {
                return Islands.Find(i => i.id == islandId);
            }
            return RevengeCountToday >= RevengeMaxCount || raider == null ? null : Islands.Find(i => i.player_openid != null && System.Linq.Enumerable.SequenceEqual(i.player_openid, raider));
        }

        /// <summary>The gold of an attack as OperationUtil.GetAttakLevelCost gives it, at this player's level.</summary>
        private int AttackCost(int islandId)
        {
            return OperationUtil.GetAttakLevelCost(islandId, OperationUtil.GetPlayerLevelByExperience(Exp));
        }

        private int TroopsAboard()
        {
            int aboard = 0;
            foreach (Troop troop in Troops)
            {
                aboard += troop.num;
            }
            return aboard;
        }

        /// <summary>The base on an island: a PVE level's from its level file, another player's like a home.</summary>
        private static HomeMapInfo IslandBase(IslandsAttrib island)
        {
            RegionData region = LogicalData.GetRegionDataByIslandID(island.id);
            string path = Path.Combine(AppContext.BaseDirectory, "Resources/LevelConfig", region != null && island.type != WorldMapObject.TYPE_PLAYER_BASE ? region.LevelFile : "level/playerbase.json");
            return File.Exists(path) ? JsonConvert.DeserializeObject<HomeMapInfo>(File.ReadAllText(path)) : new HomeMapInfo();
        }

        private static BattlePlayerInfo Defender(IslandsAttrib island)
        {
            return new BattlePlayerInfo { player_openid = island.player_openid ?? new byte[0], nickname = island.player_name ?? "", exp = island.player_exp };
        }

        /// <summary>What a victory on the island loots: a share of another player's stores (a tenth, or
        /// a twentieth for its loot box); a PVE level's currency comes with its attack.</summary>
        private List<Resource> Loot(IslandsAttrib island, int share = 10)
        {
            List<Resource> loot = new List<Resource>();
            Dictionary<int, long> stores;
            if (RaiderStores.TryGetValue(island.id, out stores))
            {
                foreach (KeyValuePair<int, long> store in stores)
                {
                    loot.Add(new Resource { res_type = store.Key, res_num = store.Value / share });
                }
            }
            return loot;
        }

        private class StarCondition
        {
            public int StarQuestID;
            public Dictionary<int, int> CompareValues;
        }

        private static List<StarCondition> starConditions;

        /// <summary>The star quests of a PVE level: the conditions of the client's table (StarConditions.json) that give the level a value.</summary>
        private static List<StarRatingDesc> StarConditions(IslandsAttrib island)
        {
            if (starConditions == null)
            {
                string path = Path.Combine(AppContext.BaseDirectory, "Resources/Data/StarConditions.json");
                starConditions = File.Exists(path) ? JsonConvert.DeserializeObject<List<StarCondition>>(File.ReadAllText(path)) : new List<StarCondition>();
            }
            List<StarRatingDesc> quests = new List<StarRatingDesc>();
            foreach (StarCondition condition in starConditions)
            {
                int value;
                if (condition.CompareValues != null && condition.CompareValues.TryGetValue(island.id, out value))
                {
                    StarRatingDesc quest = new StarRatingDesc { star_rating_id = condition.StarQuestID };
                    quest.compare_values.Add(value);
                    quests.Add(quest);
                }
            }
            return quests;
        }

        /// <summary>
        /// Whether a won battle reached a star quest, by the end verifier: 1 the base destroyed, 2 no more
        /// troops lost than its value, 3 won within its value in seconds (the verifier's logical frame).
        /// </summary>
        private static bool Reached(StarRatingDesc quest, LogicalEndBattleVerifier end, int frame)
        {
            int value = quest.compare_values.Count > 0 ? quest.compare_values[0] : 0;
            int lost = 0;
            foreach (Troop troop in end.attacker_destroyed_troops)
            {
                lost += troop.num;
            }
            switch (quest.star_rating_id)
            {
                case 2: return lost <= value;
                case 3: return frame <= value * LogicalCore.LogicalFrameRate;
                default: return true;
            }
        }

        /// <summary>Gives the player a resource of a loot box, taken from the raider's stores the box was filled from.</summary>
        private CSTxResUpdate TakeFromBox(DropLotteryBox box, Resource resource)
        {
            Dictionary<int, long> stores;
            if (RaiderStores.TryGetValue(boxIslands[box.box_id], out stores) && stores.ContainsKey(resource.res_type))
            {
                stores[resource.res_type] -= resource.res_num;
            }
            return Change(resource.res_type, (int)resource.res_num);
        }

        private AttackInfo StartBattle(IslandsAttrib island)
        {
            BattleId++;
            BattleIsland = island;
            BattleRevengeLog = 0;
            BattleStart = null;
            BattleEvents.Clear();
            BattleLoot.Clear();
            BattleLoot.AddRange(Loot(island));
            BattleBoxes.Clear();
            AttackInfo info = new AttackInfo { battle_id = BattleId, rand_seed = worldRandom.Next(1, int.MaxValue), island_level = 1, defender_map_info = IslandBase(island), defender_detail = Defender(island) };
            info.reward_resources.AddRange(BattleLoot);
            info.star_rating_desc_infos.AddRange(StarConditions(island));
            info.attacker_troops.AddRange(Troops);
            info.attacker_researches.AddRange(Researchs);
            info.attacker_hq = Home.buildings.Find(b => b.data == (int)EUnitTypeID.HQ);
            // The player's gunboat, which carries the skills, at its first level.
            info.attacker_gunboat = new Building { data = (int)EUnitTypeID.Gunboat, lvl = 1 };
            if (island.type == WorldMapObject.TYPE_PLAYER_BASE)
            {
                // A won battle against a player drops a loot box, filled from that player's stores.
                DropLotteryBox box = new DropLotteryBox { box_id = BattleId };
                foreach (Resource resource in Loot(island, 20))
                {
                    box.resource_list.Add(new DropLotteryResource { id = box.resource_list.Count + 1, resource = resource });
                }
                info.drop_lottery_boxs.Add(box);
                BattleBoxes.Add(box);
                boxIslands[box.box_id] = island.id;
            }
            return info;
        }

        /// <summary>
        /// Ends the battle by the client's end verifier at its frame: the troops it destroyed are lost, and
        /// a victory takes the loot from the raider's stores and gets a star less for each quest it missed
        /// (as MatchResultController counts them; on a PVE level it marks the level won).
        /// </summary>
        private CSBattleStatisticsNtf EndBattle(LogicalEndBattleVerifier end, int frame)
        {
            BattleStatistics stats = new BattleStatistics { result = end.battle_result, battle_id = BattleId, island_info = BattleIsland, frame_count = 0, start_time = Now() };
            foreach (Troop destroyed in end.attacker_destroyed_troops)
            {
                Troop troop = Troops.Find(t => t.boat_index == destroyed.boat_index && t.data == destroyed.data);
                if (troop != null)
                {
                    troop.num = Math.Max(troop.num - destroyed.num, 0);
                }
            }
            stats.attacker_destroyed_troops.AddRange(end.attacker_destroyed_troops);
            stats.attacker_deployed_troops.AddRange(end.attacker_deployed_troops);
            if (end.battle_result == (int)msg.EBattleResult.BATTLE_RESULT_VICTORY)
            {
                Dictionary<int, long> stores;
                RaiderStores.TryGetValue(BattleIsland.id, out stores);
                foreach (Resource loot in BattleLoot)
                {
                    Change(loot.res_type, (int)loot.res_num);
                    if (stores != null && stores.ContainsKey(loot.res_type))
                    {
                        stores[loot.res_type] -= loot.res_num;
                    }
                }
                stats.attacker_reward_resources.AddRange(BattleLoot);
                foreach (Resource balance in ResourceList())
                {
                    stats.attacker_current_resources.Add(balance);
                }
                LotteryBoxes.AddRange(BattleBoxes);
                BattleIsland.win_count++;
                // A won island lies free (a world island until its pool's refresh, which counts from
                // now), a raider's base avenged not.
                if (BattleRevengeLog == 0)
                {
                    if (BattleIsland.type == WorldMapObject.TYPE_NPC_BASE || BattleIsland.type == WorldMapObject.TYPE_PLAYER_BASE)
                    {
                        OccupiedTimer(BattleIsland.type);
                    }
                    BattleIsland.state = WorldMapObject.STATE_ISLAND_FREE;
                }
                foreach (StarRatingDesc quest in StarConditions(BattleIsland))
                {
                    stats.attacker_all_star_rating_ids.Add(quest.star_rating_id);
                    if (Reached(quest, end, frame))
                    {
                        stats.attacker_reach_star_rating_ids.Add(quest.star_rating_id);
                    }
                }
                stats.attacker_star_rating = 3 - (stats.attacker_all_star_rating_ids.Count - stats.attacker_reach_star_rating_ids.Count);
                BattleIsland.star_rating = Math.Max(BattleIsland.star_rating, stats.attacker_star_rating);
            }
            EndFriendBattle(end.battle_result);
            BattleIsland = null;
            return new CSBattleStatisticsNtf { battle_id = BattleId, statistics = stats };
        }
    }
}
