// Game server stand-in (not the real server): the mini-world of troop training. Its islands are
// the training and elite levels of the region data (Data/Regions.json, the island types the
// client's MiniWorldDataStorage lists); each is open to the player, with its attacks of the day.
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
        }
    }
}
