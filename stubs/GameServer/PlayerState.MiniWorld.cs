// Game server stand-in (not the real server): the mini-world of troop training. Its islands are
// the training and elite levels of the region data (Data/Regions.json, the island types the
// client's MiniWorldDataStorage lists); each is open to the player, with its attacks of the day.
// An elite level of the world map keeps its attacks left and resets of the day: an attack or a sweep
// counts one down, a reset for diamonds gives them back.
// The client asks for no mini-world of its own: the full home load brings it along, as a
// notification before the home's answer.
using System;
using System.Collections.Generic;

namespace GameServer
{
    using cspkg;
    using msg;

    public partial class PlayerState
    {
        public readonly List<MiniIsland> MiniIslands = new List<MiniIsland>();

        partial void RegisterMiniWorld()
        {
            if (LogicalData.RegionDatabase != null)
            {
                foreach (RegionData region in LogicalData.RegionDatabase.Values)
                {
                    if (WorldMapObject.IsMainPassLevelDataID(region.IslandType) || WorldMapObject.IsEliteBaseDataID(region.IslandType))
                    {
                        MiniIslands.Add(new MiniIsland { island_id = region.Id });
                    }
                }
            }
            KeyValuePair<Type, Handler> home = handlers[EMessageCmd.CSMSG_CMD_LOADHOME_REQ];
            handlers[EMessageCmd.CSMSG_CMD_LOADHOME_REQ] = new KeyValuePair<Type, Handler>(home.Key, request =>
            {
                Answer answer = home.Value(request);
                if (((CSLoadHomeReq)request).load_flags == (int)CSLoadHomeFlags.kCSLoadHomeFlag_all)
                {
                    CSMiniWorldLoadRes miniWorld = new CSMiniWorldLoadRes { result = 0 };
                    miniWorld.islands.AddRange(MiniIslands);
                    answer.notices.Add(new Answer((EMessageCmd)CSMiniWorldCmd.CS_MINIWORLD_LOAD_RES, miniWorld));
                }
                return answer;
            });
            On<CSPVEEliteResetReq>(EMessageCmd.CSMSG_CMD_PVE_ELITERESET_REQ, req =>
            {
                // An elite level's attacks of the day given back, for the diamonds of the day's next reset (the client's
                // table, LogicalData.GetDiamondPriceResetElite).
                CSPVEEliteResetRes res = new CSPVEEliteResetRes { island_id = req.target_island_id };
                IslandsAttrib island = Islands.Find(i => i.id == req.target_island_id && i.elite_attrib != null);
                PVEEliteAttrib elite = island == null ? null : island.elite_attrib;
                List<CSTxResUpdate> paid = new List<CSTxResUpdate>();
                res.result = elite == null ? (int)ECSErrCodes.kCSErr_IllegalCoord
                    : Pay(new List<CSTxResDelta> { new CSTxResDelta { res_type = (int)EResourceType.Diamond, res_delta = -LogicalData.GetDiamondPriceResetElite(elite.reset_times_today) } }, false, paid);
                if (res.result == 0)
                {
                    elite.remain_attack_times = EliteAttacksPerDay;
                    elite.reset_times_today++;
                    elite.last_buy_time = Now();
                    res.diamond_balance = paid[0].res_balance;
                }
                res.remain_attack_times = elite == null ? 0 : elite.remain_attack_times;
                res.reset_times_today = elite == null ? 0 : elite.reset_times_today;
                return new Answer(EMessageCmd.CSMSG_CMD_PVE_ELITERESET_RES, res);
            });
        }

        /// <summary>An elite level's attacks of the day (GUIWindow_TrainingLevelInfo's three).</summary>
        public const int EliteAttacksPerDay = 3;

        /// <summary>An attack or a sweep on an elite level counts one of its attacks of the day down (the client refuses one more at none).</summary>
        private void CountEliteAttack(IslandsAttrib island)
        {
            if (island.elite_attrib != null)
            {
                island.elite_attrib.remain_attack_times--;
            }
        }
    }
}
