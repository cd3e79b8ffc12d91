// Game server stand-in, the world part: the islands of the world map (other players' bases and
// NPC islands of the region data), scouting and attacking them, the PVE levels and their sweep,
// the battle's sync events and its statistics at its end, and the loot boxes a won battle drops.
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
        public IslandsAttrib BattleIsland;
        public readonly List<Resource> BattleLoot = new List<Resource>();
        public readonly List<LogicalSyncEvent> BattleEvents = new List<LogicalSyncEvent>();
        public LogicalStartBattleVerifier BattleStart;
        public readonly List<DropLotteryBox> LotteryBoxes = new List<DropLotteryBox>();
        private readonly List<DropLotteryBox> BattleBoxes = new List<DropLotteryBox>();
        private readonly Random worldRandom = new Random(16);
        // The gunboat's first skill (Skills.json), a research like the soldiers.
        private const int ArtilleryId = 3000000;

        partial void RegisterWorld()
        {
            // A player who has played a while: the town hall level 3 that opens PVP (TutorialManager), the gunboat's
            // artillery and stamina to spend; the troops aboard are trained (issue 14's boats).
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
                    }
                    Islands.Add(island);
                }
            }

            On<CSLoadWorldReq>(EMessageCmd.CSMSG_CMD_WORLD_LOAD_REQ, req =>
            {
                CSLoadWorldRes res = new CSLoadWorldRes { result = 0, Islands = new IslandsInfo() };
                res.Islands.island_array.AddRange(Islands);
                return new Answer(EMessageCmd.CSMSG_CMD_WORLD_LOAD_RES, res);
            });
            On<CSWorldScoutIslandReq>(EMessageCmd.CSMSG_CMD_WORLD_SCOUT_ISLAND_REQ, req =>
            {
                CSWorldScoutIslandRes res = new CSWorldScoutIslandRes { target_island_id = req.target_island_id, resbase_key = new byte[0] };
                IslandsAttrib island = Islands.Find(i => i.id == req.target_island_id);
                if (island == null)
                {
                    res.result = (int)ECSErrCodes.kCSErr_IllegalCoord;
                    return new Answer(EMessageCmd.CSMSG_CMD_WORLD_SCOUT_ISLAND_RES, res);
                }
                res.scout_info = new ScoutInfo { defender_map_info = IslandBase(island), island_level = 1, defender_detail = Defender(island) };
                res.scout_info.reward_resources.AddRange(Loot(island));
                res.scout_info.attacker_troops.AddRange(Troops);
                res.scout_info.attacker_researches.AddRange(Researchs);
                return new Answer(EMessageCmd.CSMSG_CMD_WORLD_SCOUT_ISLAND_RES, res);
            });
            On<CSWorldAttackIslandReq>(EMessageCmd.CSMSG_CMD_WORLD_ATTACK_ISLAND_REQ, req =>
            {
                // The gold of the attack by the client's rule (a shortage bought with diamonds
                // when the client asks); no troops aboard, no attack.
                CSWorldAttackIslandRes res = new CSWorldAttackIslandRes { target_island_id = req.target_island_id, resbase_key = new byte[0], is_revenge = req.is_revenge };
                IslandsAttrib island = Islands.Find(i => i.id == req.target_island_id);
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
                }
                return new Answer(EMessageCmd.CSMSG_CMD_PVE_ATTACK_RES, res);
            });
            On<CSPVEMopUpReq>(EMessageCmd.CSMSG_CMD_PVE_SWEEP_REQ, req =>
            {
                // A level won with all its stars sweeps for its stamina and drops its currency.
                CSPVEMopUpRes res = new CSPVEMopUpRes { island_id = req.target_island_id, use_diamond_flag = req.use_diamond_flag };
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
                    if (req.use_diamond_flag) res.diamond_balance = paid[0].res_balance; else ticket.num--;
                    Stamina -= region.physicalCost;
                    res.stamina_update = new CSStaminaUpdate { stamina = Stamina };
                    res.pve_drop = new PVEDrop { drop_currency = worldRandom.Next(region.dropCurrencyMin, region.dropCurrencyMax + 1) };
                    Change((int)EResourceType.Currency, res.pve_drop.drop_currency);
                }
                return new Answer(EMessageCmd.CSMSG_CMD_PVE_SWEEP_RES, res);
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
                    res.res_update_list.Add(Change(drawn.resource.res_type, (int)drawn.resource.res_num));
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
                        res.res_update_list.Add(Change(drawn.resource.res_type, (int)drawn.resource.res_num));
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
                        answer.notices.Add(new Answer(EMessageCmd.CSMSG_CMD_BATTLE_STATISTICS_NTF, EndBattle(e.logical_verifier.end_battle_verifier)));
                    }
                }
                return answer;
            });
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

        /// <summary>What a victory on the island loots: a tenth of another player's stores, the region's currency on a PVE level.</summary>
        private List<Resource> Loot(IslandsAttrib island)
        {
            List<Resource> loot = new List<Resource>();
            if (island.type == WorldMapObject.TYPE_PLAYER_BASE)
            {
                loot.Add(new Resource { res_type = (int)EResourceType.Gold, res_num = 500 });
                loot.Add(new Resource { res_type = (int)EResourceType.Wood, res_num = 100 });
            }
            return loot;
        }

        private AttackInfo StartBattle(IslandsAttrib island)
        {
            BattleId++;
            BattleIsland = island;
            BattleStart = null;
            BattleEvents.Clear();
            BattleLoot.Clear();
            BattleLoot.AddRange(Loot(island));
            BattleBoxes.Clear();
            AttackInfo info = new AttackInfo { battle_id = BattleId, rand_seed = worldRandom.Next(1, int.MaxValue), island_level = 1, defender_map_info = IslandBase(island), defender_detail = Defender(island) };
            info.reward_resources.AddRange(BattleLoot);
            info.attacker_troops.AddRange(Troops);
            info.attacker_researches.AddRange(Researchs);
            info.attacker_hq = Home.buildings.Find(b => b.data == (int)EUnitTypeID.HQ);
            // The player's gunboat, which carries the skills, at its first level.
            info.attacker_gunboat = new Building { data = (int)EUnitTypeID.Gunboat, lvl = 1 };
            if (island.type == WorldMapObject.TYPE_PLAYER_BASE)
            {
                // A won battle against a player drops a loot box.
                DropLotteryBox box = new DropLotteryBox { box_id = BattleId };
                for (int i = 0; i < 3; i++)
                {
                    box.resource_list.Add(new DropLotteryResource { id = i + 1, resource = new Resource { res_type = i, res_num = 100 * (i + 1) } });
                }
                info.drop_lottery_boxs.Add(box);
                BattleBoxes.Add(box);
            }
            return info;
        }

        /// <summary>
        /// Ends the battle by the client's end verifier: the troops it destroyed are lost, and a
        /// victory takes the loot (and on a PVE level marks it won with its stars).
        /// </summary>
        private CSBattleStatisticsNtf EndBattle(LogicalEndBattleVerifier end)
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
                foreach (Resource loot in BattleLoot)
                {
                    Change(loot.res_type, (int)loot.res_num);
                }
                stats.attacker_reward_resources.AddRange(BattleLoot);
                foreach (Resource balance in ResourceList())
                {
                    stats.attacker_current_resources.Add(balance);
                }
                LotteryBoxes.AddRange(BattleBoxes);
                BattleIsland.win_count++;
                if (LogicalData.IsPVEIsland(BattleIsland.id))
                {
                    BattleIsland.state = WorldMapObject.STATE_ISLAND_FREE;
                }
                BattleIsland.star_rating = 3;
                stats.attacker_star_rating = 3;
            }
            EndFriendBattle(end.battle_result);
            BattleIsland = null;
            return new CSBattleStatisticsNtf { battle_id = BattleId, statistics = stats };
        }
    }
}
