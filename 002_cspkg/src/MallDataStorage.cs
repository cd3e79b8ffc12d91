/*
 * Keeps the latest mall commodity list together with the next refresh time and today's refresh
 * count from the server. It returns commodities by index.
 */
using msg;
using System.Collections.Generic;

public class MallDataStorage : IDataStore
{
    List<msg.Commodity> commondity_list = new List<Commodity>();
    int nextRefreshTime;
    public int NextRefreshTime
    {
        get
        {
            return nextRefreshTime;
        }
    }
    int refreshNumCurDay=0;
    public int RefreshNumCurDay
    {
        get
        {
            return refreshNumCurDay;
        }
    }
    public void UpdateMallInfo(List<msg.Commodity> _commodityList,int _refreshTime,int _refreshNumCurDay)
    {
        // Keeps a reference to the caller's list instead of a copy.
        commondity_list = _commodityList;
        nextRefreshTime = _refreshTime;
        refreshNumCurDay = _refreshNumCurDay;
    }
    public msg.Commodity GetCommodity(int commodityIndex)
    {
        // An index at or past the end returns null. The index must not be negative.
        if (commodityIndex<commondity_list.Count)
        {
            return commondity_list[commodityIndex];
        }
        return null;
    }

    public void Init()
    {
    }

    public void Reset()
    {
    }

    public void Shutdown()
    {
    }
}
