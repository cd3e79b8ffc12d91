// Game server stand-in (not the real server): troops and research. The starting player has
// played a while: the headquarters at level 2 (room for a second boat and the soldiers of level
// 2), two boats and a Laboratory. Training is charged at the player's research level of the
// soldier (the client's OperationUtil rule, which reads the research level from the client's
// own store); the free speed-up time of the day comes from the headquarters' level
// (Data/FreeSpeedUpTime) and is spent as the client's DataManager spends it.
using System;
using System.Collections.Generic;

namespace GameServer
{
    using cspkg;
    using msg;

    public partial class PlayerState
    {
        public int TroopSpeedUpUsed;
        public int ResearchSpeedUpUsed;

        partial void RegisterTroops()
        {
            Home.buildings.Find(b => b.data == (int)EUnitTypeID.HQ).lvl = 2;
            Home.buildings.Add(new Building { data = (int)EUnitTypeID.Boat, lvl = 1, build_index = NextBuildIndex++, boat_index = 1 });
            // The home's gunboat places the soldiers aboard the boats (LogicalMapLoader hands it
            // to LogicalSkillManager on the home island).
            if (!Home.buildings.Exists(b => b.data == (int)EUnitTypeID.Gunboat))
            {
                Home.buildings.Add(new Building { data = (int)EUnitTypeID.Gunboat, lvl = 1, build_index = NextBuildIndex++ });
            }
            Home.buildings.Add(new Building { data = (int)EUnitTypeID.Laboratory, x = 28, y = 34, lvl = 1, build_index = NextBuildIndex++ });

            On<CSSpeedUpProduceTroopReq>(EMessageCmd.CSMSG_CMD_SPEEDUP_PRODUCETROOP_REQ, req =>
            {
                CSSpeedUpProduceTroopRes res = new CSSpeedUpProduceTroopRes();
                foreach (int boatIndex in req.boat_indexs)
                {
                    Troop troop = Troops.Find(t => t.boat_index == boatIndex);
                    if (troop == null)
                    {
                        continue;
                    }
                    uint endTime = troop.prod_end_time;
                    TroopSpeedUpUsed += SpeedUp(ref endTime, TroopSpeedUpUsed, FreeSpeedUpMax().troopFreeSpeedUpTime);
                    troop.prod_end_time = endTime;
                    if (endTime == 0)
                    {
                        troop.num += troop.prod_num;
                        troop.prod_num = 0;
                        troop.prod_start_time = troop.prod_time_len = 0;
                    }
                    res.troops.Add(troop);
                }
                res.troop_speedup = new FreeSpeedUp { max_speedup_seconds_today = FreeSpeedUpMax().troopFreeSpeedUpTime, used_speedup_seconds_today = TroopSpeedUpUsed };
                return new Answer(EMessageCmd.CSMSG_CMD_SPEEDUP_PRODUCETROOP_RES, res);
            });
            On<CSSpeedUpResearchReq>(EMessageCmd.CSMSG_CMD_SPEEDUP_RESEARCH_REQ, req =>
            {
                Research research = Researchs.Find(r => r.data == req.data);
                if (research == null || research.upgrade_end_time == 0)
                {
                    return new Answer(EMessageCmd.CSMSG_CMD_SPEEDUP_RESEARCH_RES, new CSSpeedUpResearchRes { result = (int)ECSErrCodes.kCSErr_IllegalCoord, data = req.data });
                }
                uint endTime = research.upgrade_end_time;
                ResearchSpeedUpUsed += SpeedUp(ref endTime, ResearchSpeedUpUsed, FreeSpeedUpMax().researchFreeSpeedUpTime);
                research.upgrade_end_time = endTime;
                if (endTime == 0)
                {
                    research.lvl++;
                    research.upgrade_start_time = research.upgrade_time_len = 0;
                }
                CSSpeedUpResearchRes res = new CSSpeedUpResearchRes { data = research.data, research = research };
                res.research_speedup = new FreeSpeedUp { max_speedup_seconds_today = FreeSpeedUpMax().researchFreeSpeedUpTime, used_speedup_seconds_today = ResearchSpeedUpUsed };
                return new Answer(EMessageCmd.CSMSG_CMD_SPEEDUP_RESEARCH_RES, res);
            });
        }

        /// <summary>
        /// Spends free speed-up time on a timer: the whole time left when the free time covers it
        /// (the end time becomes 0), else all the free time left (the end time comes that much
        /// earlier). Returns the seconds spent.
        /// </summary>
        private static int SpeedUp(ref uint endTime, int used, int max)
        {
            uint now = Now();
            int timeLeft = endTime > now ? (int)(endTime - now) : 0;
            int free = Math.Max(max - used, 0);
            if (endTime == 0 || free == 0)
            {
                return 0;
            }
            if (free >= timeLeft)
            {
                endTime = 0;
                return timeLeft;
            }
            endTime -= (uint)free;
            return free;
        }

        /// <summary>The free speed-up time of a day at the headquarters' level.</summary>
        private FreeSpeedUpTime FreeSpeedUpMax()
        {
            Building hq = Home.buildings.Find(b => b.data == (int)EUnitTypeID.HQ);
            FreeSpeedUpTime free;
            return hq != null && LogicalData.FreeSpeedUpTimeDatabase.TryGetValue(hq.lvl, out free) ? free : new FreeSpeedUpTime();
        }

        /// <summary>The free speed-up time of the day and what is used of it, as the home is loaded.</summary>
        private void AddSpeedUps(CSLoadHomeRes res)
        {
            FreeSpeedUpTime max = FreeSpeedUpMax();
            // Without its own entry the client would read the building's time as none left.
            res.building_speedup = res.building_speedup ?? new FreeSpeedUp { max_speedup_seconds_today = max.buildingFreeSpeedUpTime };
            res.research_speedup = new FreeSpeedUp { max_speedup_seconds_today = max.researchFreeSpeedUpTime, used_speedup_seconds_today = ResearchSpeedUpUsed };
            res.troop_speedup = new FreeSpeedUp { max_speedup_seconds_today = max.troopFreeSpeedUpTime, used_speedup_seconds_today = TroopSpeedUpUsed };
        }

        /// <summary>
        /// The gold of training soldiers at the player's research level of the soldier (the
        /// client's OperationUtil.GetTrainGoldForSoldier, which finds the level in the client's store).
        /// </summary>
        private int TrainGold(int soldier, int num)
        {
            LogicalSoldierData data = LogicalData.GetSoldierData(soldier);
            return data != null && num > 0 ? data.GetTrainingCost(SoldierLevel(soldier)) * num : 0;
        }

        /// <summary>The seconds of training soldiers, one after the other, at the player's research level.</summary>
        private int TrainTime(int soldier, int num)
        {
            LogicalSoldierData data = LogicalData.GetSoldierData(soldier);
            return data != null && num > 0 ? data.GetTrainingTime(SoldierLevel(soldier)) * num : 0;
        }

        private int SoldierLevel(int soldier)
        {
            Research research = Researchs.Find(r => r.data == soldier);
            return Math.Max(research != null ? research.lvl : 1, 1);
        }
    }
}
