// Game server stand-in (not the real server): the heroes and officers, their souls, star pieces and
// books. The starting home has the training ground and the hero and officer boats; the bag holds
// the souls to recruit a general and an officer, star pieces and book shards. Recruiting, level
// and star upgrades, assembling and learning books take their costs by the client's own data
// (HeroStars, HeroLevels, Books) and are refused without them.
using System.Collections.Generic;

namespace GameServer
{
    using cspkg;
    using msg;

    public partial class PlayerState
    {
        partial void RegisterHeroes()
        {
            Home.buildings.Add(new Building { data = (int)EUnitTypeID.ArtifactWorkshop, x = 22, y = 22, lvl = 1, build_index = NextBuildIndex++ });
            Home.buildings.Add(new Building { data = (int)EUnitTypeID.HeroBoat, x = 16, y = 22, lvl = 1, build_index = NextBuildIndex, boat_index = NextBuildIndex++ });
            Home.buildings.Add(new Building { data = (int)EUnitTypeID.OfficialBoat, x = 16, y = 34, lvl = 1, build_index = NextBuildIndex, boat_index = NextBuildIndex++ });
            Bag.Add(new BagItem { data = (int)EPropID.GuanYuSoul, num = 25 });
            Bag.Add(new BagItem { data = (int)EPropID.LuSuSoul, num = 25 });
            Bag.Add(new BagItem { data = (int)EPropID.StarEquip1, num = 2 });
            Bag.Add(new BagItem { data = (int)EPropID.Book1_lvl1_shard, num = 2 });
            Bag.Add(new BagItem { data = (int)EPropID.Book2_lvl1_shard, num = 2 });

            On<CSHeroInfoReq>(EMessageCmd.CSMSG_CMD_GET_ALL_OFFICERS_INFO_REQ, req =>
            {
                CSHeroInfoRes res = new CSHeroInfoRes { result = 0 };
                res.heros.AddRange(Heroes);
                return new Answer(EMessageCmd.CSMSG_CMD_GET_ALL_OFFICERS_INFO_RES, res);
            });
            On<CSRecruitHeroReq>(EMessageCmd.CSMSG_CMD_GET_ONE_OFFICER_INFO_REQ, req =>
            {
                // A hero not yet recruited joins at level 1 and its first star for the souls its
                // star data asks.
                LogicalHeroStarData stars = LogicalData.GetHeroStarDataByHeroID(req.hero_data);
                CSRecruitHeroRes res = new CSRecruitHeroRes { data = req.hero_data, bag = new CSBagUpdate() };
                if (stars == null || FindHero(req.hero_data) != null)
                {
                    res.result = (int)ECSErrCodes.kCSErr_IllegalCoord;
                    return new Answer(EMessageCmd.CSMSG_CMD_GET_ONE_OFFICER_INFO_RES, res);
                }
                res.result = TakeProps(res.bag, stars.GetRecruitCostSoulName(), stars.GetRecruitCostSoulNum());
                if (res.result == 0)
                {
                    HeroGrowthInfo hero = new HeroGrowthInfo { data = req.hero_data, lvl = 1, star = stars.GetInitialStarLevel() };
                    Heroes.Add(hero);
                    res.lvl = hero.lvl;
                    res.star = hero.star;
                }
                return new Answer(EMessageCmd.CSMSG_CMD_GET_ONE_OFFICER_INFO_RES, res);
            });
            On<CSHeroUpgradeLvlReq>(EMessageCmd.CSMSG_CMD_HERO_UPGRADE_LVL_REQ, req =>
            {
                // The level's currency cost, below the last level and with the headquarters at the
                // level it asks for (HeroLevels).
                HeroGrowthInfo hero = FindHero(req.data);
                LogicalHeroLevelBoostData levels = LogicalData.GetHeroLevelDataByHeroID(req.data);
                CSHeroUpgradeLvlRes res = new CSHeroUpgradeLvlRes { data = req.data, bag_update = new CSBagUpdate() };
                if (hero == null || levels == null || hero.lvl >= levels.GetLevelCount() || TownHallLevel() < levels.GetTownHallLevelLimit(hero.lvl))
                {
                    res.result = (int)ECSErrCodes.kCSErr_IllegalCoord;
                }
                else
                {
                    res.result = TakeCurrency(res.bag_update, levels.GetUpgradeCurrencyCost(hero.lvl));
                }
                if (res.result == 0)
                {
                    hero.lvl++;
                }
                res.lvl = (hero != null ? hero.lvl : req.lvl);
                return new Answer(EMessageCmd.CSMSG_CMD_HERO_UPGRADE_LVL_RES, res);
            });
            On<CSHeroUpgradeStarReq>(EMessageCmd.CSMSG_CMD_HERO_UPGRADE_STAR_REQ, req =>
            {
                // The souls and star pieces the hero's present star asks for, below its last star.
                HeroGrowthInfo hero = FindHero(req.data);
                LogicalHeroStarData stars = LogicalData.GetHeroStarDataByHeroID(req.data);
                CSHeroUpgradeStarRes res = new CSHeroUpgradeStarRes { data = req.data, bag_update = new CSBagUpdate() };
                if (hero == null || stars == null || hero.star >= stars.GetMaxStarLevel())
                {
                    res.result = (int)ECSErrCodes.kCSErr_IllegalCoord;
                }
                else if (PropCount(stars.GetUpgradeCostSoulName()) < stars.GetUpgradeCostSoulNum(hero.star)
                    || PropCount(stars.GetUpgradeCostStarEquipName(hero.star)) < stars.GetUpgradeCostStarEquipNum(hero.star))
                {
                    res.result = (int)ECSErrCodes.kCSErr_InsufficientResource;
                }
                else
                {
                    TakeProps(res.bag_update, stars.GetUpgradeCostSoulName(), stars.GetUpgradeCostSoulNum(hero.star));
                    TakeProps(res.bag_update, stars.GetUpgradeCostStarEquipName(hero.star), stars.GetUpgradeCostStarEquipNum(hero.star));
                    hero.star++;
                }
                res.star = hero != null ? hero.star : req.star;
                return new Answer(EMessageCmd.CSMSG_CMD_HERO_UPGRADE_STAR_RES, res);
            });
            On<CSBookAssembleReq>(EMessageCmd.CSMSG_CMD_BOOK_ASSEMBLE_REQ, req =>
            {
                // A book is assembled from its sources for its currency cost (Books).
                LogicalBookData book = LogicalData.GetBookDataByID(req.book_data);
                CSBookAssembleRes res = new CSBookAssembleRes { book_data = req.book_data, bag_update = new CSBagUpdate() };
                if (book == null || book.BookTypeID <= 0)
                {
                    res.result = (int)ECSErrCodes.kCSErr_IllegalCoord;
                    return new Answer(EMessageCmd.CSMSG_CMD_BOOK_ASSEMBLE_RES, res);
                }
                List<CombineSource> sources = book.CombineSourceList ?? new List<CombineSource>();
                bool enough = Currency() >= book.CombineCost;
                foreach (CombineSource source in sources)
                {
                    enough &= PropCount(source.name) >= source.count;
                }
                if (!enough)
                {
                    res.result = (int)ECSErrCodes.kCSErr_InsufficientResource;
                    return new Answer(EMessageCmd.CSMSG_CMD_BOOK_ASSEMBLE_RES, res);
                }
                TakeCurrency(res.bag_update, book.CombineCost);
                foreach (CombineSource source in sources)
                {
                    TakeProps(res.bag_update, source.name, source.count);
                }
                res.bag_update.item_deltas.Add(ChangeProp(book.ID, 1));
                return new Answer(EMessageCmd.CSMSG_CMD_BOOK_ASSEMBLE_RES, res);
            });
            On<CSBookLearnReq>(EMessageCmd.CSMSG_CMD_BOOK_LEARN_REQ, req =>
            {
                // A recruited hero learns the next level of a book type its level allows
                // (HeroLevels), giving up one copy of that book.
                HeroGrowthInfo hero = FindHero(req.hero_data);
                LogicalHeroLevelBoostData levels = LogicalData.GetHeroLevelDataByHeroID(req.hero_data);
                LogicalBookData book = LogicalData.GetBookDataByTypeAndLevel(req.book_type, req.book_level);
                CSBookLearnRes res = new CSBookLearnRes { hero_data = req.hero_data, book_type = req.book_type, book_level = req.book_level, book_pos = req.book_pos, bag_update = new CSBagUpdate() };
                HeroBookGrowthInfo learnt = hero != null ? hero.books.Find(b => b.book_pos == req.book_pos) : null;
                bool allowed = false;
                if (hero != null && levels != null && book != null && (learnt != null ? learnt.book_lvl : 0) == req.book_level - 1)
                {
                    foreach (HeroBookInfo slot in levels.GetHeroBookInfoList(hero.lvl) ?? new List<HeroBookInfo>())
                    {
                        allowed |= slot.bookTypeID == req.book_type && req.book_level <= slot.bookMaxLevel;
                    }
                }
                if (!allowed)
                {
                    res.result = (int)ECSErrCodes.kCSErr_IllegalCoord;
                    return new Answer(EMessageCmd.CSMSG_CMD_BOOK_LEARN_RES, res);
                }
                res.result = TakeProps(res.bag_update, book.Name, 1);
                if (res.result == 0)
                {
                    if (learnt == null)
                    {
                        learnt = new HeroBookGrowthInfo { book_pos = req.book_pos, book_type = req.book_type };
                        hero.books.Add(learnt);
                    }
                    learnt.book_lvl = req.book_level;
                    res.growth_info = learnt;
                }
                return new Answer(EMessageCmd.CSMSG_CMD_BOOK_LEARN_RES, res);
            });

            // An officer seated on the officer boat makes coins from the time he is aboard, as the
            // client counts it (UnitManager.UpdateTransportMineTime with the training's end).
            KeyValuePair<System.Type, Handler> produce = handlers[EMessageCmd.CSMSG_CMD_PRODUCETROOP_REQ];
            handlers[EMessageCmd.CSMSG_CMD_PRODUCETROOP_REQ] = new KeyValuePair<System.Type, Handler>(produce.Key, request =>
            {
                Answer answer = produce.Value(request);
                foreach (Troop troop in ((CSProduceTroopRes)answer.message).troops)
                {
                    Building boat = Home.buildings.Find(b => b.data == LogicalUnit.labelTreasure.data && b.boat_index == troop.boat_index);
                    if (troop.is_hero && boat != null)
                    {
                        boat.mine_collect_time = troop.prod_end_time;
                        boat.mine_uncollect_num = 0;
                    }
                }
                return answer;
            });
            // The officer boat's coins are collected by the officer's rate (HeroNumericalUtils, the
            // rate his window shows) over the time since the last collect; the other mines as before.
            KeyValuePair<System.Type, Handler> collect = handlers[EMessageCmd.CSMSG_CMD_COLLECTMINE_REQ];
            handlers[EMessageCmd.CSMSG_CMD_COLLECTMINE_REQ] = new KeyValuePair<System.Type, Handler>(collect.Key, request =>
            {
                CSCollectMineReq req = (CSCollectMineReq)request;
                Building boat = req.collect_mines.Count == 1 ? FindBuilding(req.collect_mines[0].build_index) : null;
                if (boat == null || boat.data != LogicalUnit.labelTreasure.data)
                {
                    return collect.Value(request);
                }
                uint now = Now();
                Troop troop = Troops.Find(t => t.boat_index == boat.boat_index);
                HeroGrowthInfo hero = troop != null && troop.is_hero && troop.num > 0 && troop.prod_end_time == 0 ? FindHero(troop.data) : null;
                int perHour = hero != null ? HeroNumericalUtils.GetHeroCurrencyCount(new global::HeroInfo(hero.data, hero.lvl, hero.star, true)) : 0;
                int resType = 0, boatPerHour = 0, max = 0;
                OperationUtil.GetBuildingResourceProductionInfo(boat.data, boat.lvl, ref resType, ref boatPerHour, ref max);
                int made = OperationUtil.CalcCollectResourceCountFromHome(now > boat.mine_collect_time ? now - boat.mine_collect_time : 0, (int)boat.mine_uncollect_num, perHour, max, (int)EResourceType.Currency);
                boat.mine_collect_time = now;
                boat.mine_uncollect_num = 0;
                CSCollectMineRes res = new CSCollectMineRes { result = 0, mine_collect_time = now, mine_display_time = now };
                res.collect_mines.AddRange(req.collect_mines);
                foreach (CSTxResDelta delta in req.res_deltas)
                {
                    res.res_updates.Add(Change(delta.res_type, System.Math.Min(delta.res_delta, made)));
                }
                return new Answer(EMessageCmd.CSMSG_CMD_COLLECTMINE_RES, res);
            });
        }

        private HeroGrowthInfo FindHero(int heroID)
        {
            return Heroes.Find(h => h.data == heroID);
        }

        private int TownHallLevel()
        {
            Building hq = Home.buildings.Find(b => b.data == (int)EUnitTypeID.HQ);
            return hq != null ? hq.lvl : 0;
        }

        private int Currency()
        {
            long currency;
            Resources.TryGetValue((int)EResourceType.Currency, out currency);
            return (int)currency;
        }

        private int PropCount(string propName)
        {
            BagItem item = Bag.Find(i => i.data == (int)LogicalTypes.PropNameToPropID(propName));
            return item != null ? item.num : 0;
        }

        /// <summary>Changes a prop's count in the bag; the delta carries the new count, as the client reads it.</summary>
        private BagItemDelta ChangeProp(int propID, int delta)
        {
            BagItem item = Bag.Find(i => i.data == propID);
            if (item == null)
            {
                item = new BagItem { data = propID };
                Bag.Add(item);
            }
            item.num += delta;
            if (item.num == 0)
            {
                Bag.Remove(item);
            }
            return new BagItemDelta { data = propID, num = item.num, delta = delta };
        }

        /// <summary>Takes count of a prop into the bag update, or refuses when the bag holds fewer.</summary>
        private int TakeProps(CSBagUpdate update, string propName, int count)
        {
            if (PropCount(propName) < count)
            {
                return (int)ECSErrCodes.kCSErr_InsufficientResource;
            }
            if (count > 0)
            {
                update.item_deltas.Add(ChangeProp((int)LogicalTypes.PropNameToPropID(propName), -count));
            }
            return 0;
        }

        /// <summary>Takes bag currency into the bag update, or refuses when there is too little.</summary>
        private int TakeCurrency(CSBagUpdate update, int cost)
        {
            if (Currency() < cost)
            {
                return (int)ECSErrCodes.kCSErr_InsufficientResource;
            }
            Change((int)EResourceType.Currency, -cost);
            update.currency_delta = -cost;
            update.currency = Currency();
            return 0;
        }
    }
}
