/*
 * Counts explored, attackable world-map objects updated after a stored timestamp, separately for
 * the PVP, PVE, PVI and PVC modes, and persists each count through WIKeyValuePersistance as a
 * StatusHistoryData. ComputeWorldMapStatus recomputes all the counts, the GetStatusValue methods
 * read them back, and the Reset methods zero a count and move its stamp to the current server time
 * so later computes count only newer updates. Each object that is counted is also flagged
 * isUpdateRecently.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatusHistoryData
{
    public string Key;
    public long HistoryStamp;
    public int HistoryValue;

    public StatusHistoryData()
    {
    }

    public StatusHistoryData(string key)
    {
        Key = key;
    }

    /// <summary>
    /// Equal when key, stamp and value all match; SetData uses this to skip writing an unchanged
    /// record.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is StatusHistoryData))
        {
            return false;
        }
        StatusHistoryData data = (StatusHistoryData)obj;
        return (string.Equals(data.Key, this.Key) && data.HistoryStamp == this.HistoryStamp && data.HistoryValue == this.HistoryValue);
    }

    public override int GetHashCode()
    {
        return ((this.Key == null ? 0 : this.Key.GetHashCode()) +
            this.HistoryStamp.GetHashCode() +
            this.HistoryValue.GetHashCode());
    }
}

public class StatusHistoryLogUtil
{
    /// <summary>
    /// When true, the timestamp test is skipped so every explored attackable object is counted.
    /// </summary>
    private static bool DEBUG = false;
    private const string KEY_WORLD_PVE = "statushistory_world_pve";
    private const string KEY_WORLD_PVC = "statushistory_world_pvc";
    private const string KEY_WORLD_PVI = "statushistory_world_pvi";
    private const string KEY_WORLD_PVP = "statushistory_world_pvp";
    /// <summary>
    /// One day in seconds, the look-back window used while a key's stamp is still 0.
    /// </summary>
    private const uint WORLD_DEFAULT_NEW_SECONDSSPAN = 86400u;

    public static void ComputeWorldMapStatus()
    {
        ComputeStatusPVP();
        ComputeStatusPVE();
        ComputeStatusPVI();
    }

    private static void ComputeStatusPVP()
    {
        List<WorldMapObject> list = LogicalWorld.Instance.TheWorldMap.PVPWorldMapObjectDataList;
        ComputeStatusWorldMapObjectList(list, KEY_WORLD_PVP);
    }

    private static void ComputeStatusPVE()
    {
        Dictionary<int, List<WorldMapObject>> dict = LogicalWorld.Instance.TheWorldMap.PVEWorldMapObjectDataList;
        if (dict == null)
        {
            return;
        }
        string currKey = KEY_WORLD_PVE;
        StatusHistoryData data = GetData(currKey);
        if (data == null)
        {
            data = new StatusHistoryData(currKey);
        }
        // The compute methods never write HistoryStamp, so until a reset it stays 0 and the window
        // slides: each run counts objects updated within the last 86400 seconds of server time.
        long historyStamp = data.HistoryStamp;
        if (historyStamp == 0)
        {
            historyStamp = OnlineClient.Instance.GetServerTime() - WORLD_DEFAULT_NEW_SECONDSSPAN;
        }

        int n = 0;
        foreach(List<WorldMapObject> list in dict.Values)
        {
            // A null list in the dictionary counts as empty.
            int cnt = (list == null) ? 0 : list.Count;
            for (int i = 0; i < cnt; ++i)
            {
                WorldMapObject obj = list[i];
                if (obj.hasBeenExplored)
                {
                    if (obj.updateTimestamp > historyStamp || DEBUG)
                    {
                        // Unlike the PVI/PVC path, endless-level bases get no extra enabled check
                        // here.
                        if (obj.IsAttackable())
                        {
                            n++;
                            obj.isUpdateRecently = true;
                        }
                    }
                }
            }
        }
        data.HistoryValue = n;
        SetData(currKey, data);
    }

    private static void ComputeStatusPVI()
    {
        // NPC-occupied objects feed the PVI count and endless-mode objects the PVC count, each
        // under its own key.
        List<WorldMapObject> list = LogicalWorld.Instance.TheWorldMap.GetPVIWorldMapObjects(WorldMapObject.WorldTypePVIMode.NpcOccupied);
        ComputeStatusWorldMapObjectList(list, KEY_WORLD_PVI);

        list = LogicalWorld.Instance.TheWorldMap.GetPVIWorldMapObjects(WorldMapObject.WorldTypePVIMode.Endless);
        ComputeStatusWorldMapObjectList(list, KEY_WORLD_PVC);
    }

    private static void ComputeStatusWorldMapObjectList(List<WorldMapObject> list, string key)
    {
        int cnt = (list == null) ? 0 : list.Count;
        StatusHistoryData data = GetData(key);
        if (data == null)
        {
            data = new StatusHistoryData(key);
        }
        long historyStamp = data.HistoryStamp;
        if (historyStamp == 0)
        {
            historyStamp = OnlineClient.Instance.GetServerTime() - WORLD_DEFAULT_NEW_SECONDSSPAN;
        }

        int n = 0;
        for (int i = 0; i < cnt; ++i )
        {
            WorldMapObject obj = list[i];
            if (obj.hasBeenExplored)
            {
                if (obj.updateTimestamp > historyStamp || DEBUG)
                {
                    if (obj.IsAttackable())
                    {
                        // An endless-level base counts only when its endless level is enabled; any
                        // other attackable object counts.
                        if (!obj.IsEndlessLevelBase() || (obj.IsEndlessLevelBase() && obj.IsEndlessLevelEnable()))
                        {
                            n++;
                            obj.isUpdateRecently = true;
                        }
                    }
                }
            }
        }
        data.HistoryValue = n;
        SetData(key, data);
    }

    public static int GetStatusValuePVE()
    {
        return GetStatusValue(KEY_WORLD_PVE);
    }

    public static int GetStatusValuePVC()
    {
        return GetStatusValue(KEY_WORLD_PVC);
    }

    public static int GetStatusValuePVI()
    {
        return GetStatusValue(KEY_WORLD_PVI);
    }

    public static int GetStatusValuePVP()
    {
        return GetStatusValue(KEY_WORLD_PVP);
    }

    /// <summary>
    /// Returns 0 when nothing is stored for the key.
    /// </summary>
    private static int GetStatusValue(string key)
    {
        int n = 0;
        StatusHistoryData data = GetData(key);
        n = (data == null) ? 0 : data.HistoryValue;
        return n;
    }

    public static void ResetStatusValuePVE()
    {
        ResetStatusValue(KEY_WORLD_PVE);
    }

    public static void ResetStatusValuePVC()
    {
        ResetStatusValue(KEY_WORLD_PVC);
    }

    public static void ResetStatusValuePVI()
    {
        ResetStatusValue(KEY_WORLD_PVI);
    }

    public static void ResetStatusValuePVP()
    {
        ResetStatusValue(KEY_WORLD_PVP);
    }

    /// <summary>
    /// Does nothing when no record exists yet; otherwise it zeroes the count and sets the stamp to
    /// now, so a reset at server time 1000 leaves out objects stamped 1000 or earlier in later
    /// computes.
    /// </summary>
    private static void ResetStatusValue(string key)
    {
        StatusHistoryData data = GetData(key);
        if (data == null)
        {
            return;
        }

        data.HistoryValue = 0;
        data.HistoryStamp = OnlineClient.Instance.GetServerTime();
        SetData(key, data);

        // Refreshes the level button tips so the navigation UI shows the cleared count.
        GUIManager.Instance.GUINavigationController.RefreshLevelButtonTips();
    }

    private static StatusHistoryData GetData(string key)
    {
        // Null is passed as the fallback; callers treat a null result as no stored record.
        StatusHistoryData data = WIKeyValuePersistance.GetObject<StatusHistoryData>(key, null);
        return data;
    }

    private static void SetData(string key, StatusHistoryData data)
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        StatusHistoryData old = GetData(key);
        // Writes only when the record differs from the stored one by the Equals rule above; a null
        // record is never written.
        if (data != null && !data.Equals(old))
        {
            WIKeyValuePersistance.SetObject(key, data);
        }
    }
}
