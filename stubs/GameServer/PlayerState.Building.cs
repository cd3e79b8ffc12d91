// Game server stand-in (not the real server): the base building part. The starting home gets a
// few obstacles; the free speed-up of a building's creating or upgrading spends the player's
// daily free time (FreeSpeedUpTime by the headquarters' level), and removing an obstacle pays its
// clear cost and gives its loot, as the client's own data sets them.
using System;
using System.Collections.Generic;

namespace GameServer
{
    using cspkg;
    using msg;

    public partial class PlayerState
    {
        private readonly FreeSpeedUp buildingSpeedup = new FreeSpeedUp();

        /// <summary>The building free speed-up time of today, its most by the headquarters' level.</summary>
        public FreeSpeedUp BuildingSpeedup
        {
            get
            {
                Building hq = Home.buildings.Find(b => b.data == (int)EUnitTypeID.HQ);
                FreeSpeedUpTime free;
                if (hq != null && LogicalData.FreeSpeedUpTimeDatabase.TryGetValue(hq.lvl, out free))
                {
                    buildingSpeedup.max_speedup_seconds_today = free.buildingFreeSpeedUpTime;
                }
                return buildingSpeedup;
            }
        }

        partial void RegisterBuilding()
        {
            Home.obstacles.Add(new Obstacle { data = (int)EUnitTypeID.Trees1, x = 38, y = 26 });
            Home.obstacles.Add(new Obstacle { data = (int)EUnitTypeID.Stones1, x = 38, y = 32 });
            // The starting home's mines start counting now, as the client starts a mine never
            // collected (Building.InitializeResourceInfo).
            foreach (Building building in Home.buildings)
            {
                building.mine_collect_time = building.mine_display_time = Now();
            }

            On<CSSpeedUpCreateBuildingReq>(EMessageCmd.CSMSG_CMD_SPEEDUP_CREATEBUILDING_REQ, req =>
            {
                Building building = FindBuilding(req.build_index);
                CSSpeedUpCreateBuildingRes res = new CSSpeedUpCreateBuildingRes { data = req.data, build_index = req.build_index, building = building ?? new Building() };
                if (building == null || building.build_end_time == 0)
                {
                    res.result = (int)ECSErrCodes.kCSErr_IllegalCoord;
                    return new Answer(EMessageCmd.CSMSG_CMD_SPEEDUP_CREATEBUILDING_RES, res);
                }
                building.build_end_time -= SpendFreeSpeedUp(building.build_end_time);
                if (building.build_end_time <= Now())
                {
                    building.lvl = 1;
                    building.mine_collect_time = building.mine_display_time = Now();
                    building.build_start_time = building.build_end_time = building.build_time_len = 0;
                }
                res.building_speedup = BuildingSpeedup;
                return new Answer(EMessageCmd.CSMSG_CMD_SPEEDUP_CREATEBUILDING_RES, res);
            });
            On<CSSpeedUpUpgradeBuildingReq>(EMessageCmd.CSMSG_CMD_SPEEDUP_UPGRADEBUILDING_REQ, req =>
            {
                Building building = FindBuilding(req.build_index);
                CSSpeedUpUpgradeBuildingRes res = new CSSpeedUpUpgradeBuildingRes { data = req.data, build_index = req.build_index, building = building ?? new Building() };
                if (building == null || building.upgrade_end_time == 0)
                {
                    res.result = (int)ECSErrCodes.kCSErr_IllegalCoord;
                    return new Answer(EMessageCmd.CSMSG_CMD_SPEEDUP_UPGRADEBUILDING_RES, res);
                }
                building.upgrade_end_time -= SpendFreeSpeedUp(building.upgrade_end_time);
                if (building.upgrade_end_time <= Now())
                {
                    building.lvl++;
                    building.mine_collect_time = building.mine_display_time = Now();
                    building.upgrade_start_time = building.upgrade_end_time = building.upgrade_time_len = 0;
                }
                res.building_speedup = BuildingSpeedup;
                return new Answer(EMessageCmd.CSMSG_CMD_SPEEDUP_UPGRADEBUILDING_RES, res);
            });
            On<CSRemoveObstacleReq>(EMessageCmd.CSMSG_CMD_REMOVEOBSTACLE_REQ, req =>
            {
                // The clear cost and the obstacle's loot by the client's rule (a shortage bought
                // with diamonds when asked).
                CSRemoveObstacleRes res = new CSRemoveObstacleRes { data = req.data, x = req.x, y = req.y, buy_missing_res = req.buy_missing_res };
                Obstacle obstacle = Home.obstacles.Find(o => o.data == req.data && o.x == req.x && o.y == req.y);
                LogicalObstaclesData data = LogicalData.GetObstacleData(req.data);
                if (obstacle == null || data == null)
                {
                    res.result = (int)ECSErrCodes.kCSErr_IllegalCoord;
                    return new Answer(EMessageCmd.CSMSG_CMD_REMOVEOBSTACLE_RES, res);
                }
                res.result = Pay(OperationUtil.GetResDeltaForRemoveObstacle(req.data), req.buy_missing_res, res.res_updates);
                if (res.result == 0)
                {
                    Home.obstacles.Remove(obstacle);
                }
                return new Answer(EMessageCmd.CSMSG_CMD_REMOVEOBSTACLE_RES, res);
            });
        }

        /// <summary>
        /// Takes the building free speed-up time for a timer ending at endTime: no more than the
        /// time left on it and the player's free time left today; returns the seconds spent.
        /// </summary>
        private uint SpendFreeSpeedUp(uint endTime)
        {
            uint now = Now();
            FreeSpeedUp speedup = BuildingSpeedup;
            int left = Math.Max(speedup.max_speedup_seconds_today - speedup.used_speedup_seconds_today, 0);
            int spent = Math.Min(left, endTime > now ? (int)(endTime - now) : 0);
            speedup.used_speedup_seconds_today += spent;
            speedup.last_use_speedup_time = now;
            return (uint)spent;
        }
    }
}
