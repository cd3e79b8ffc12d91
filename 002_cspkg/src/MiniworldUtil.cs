
/// <summary>
/// Reads the stamina ceiling for the player's current level from the "Physical" field of that
/// level's experience-levels data. If no data exists for the level, it logs a warning and returns
/// 0.
/// </summary>
public static class MiniworldUtil
{
    /** Get limitation of physical stamina depending on the player's level*/
    public static int GetPlayerStaminaPointSuperiorLimit()
    {
        int limit = 0;
        int level = DataManager.Instance.GetPlayerLevel();
        LogicalExperienceLevelsData data = LogicalData.GetExperienceLevelsData(level);
        if (null == data)
        {
            WICore.InternalWarning(string.Format("no LogicalExperienceLevelsData found for player level {0}", level));
        }
        else
        {
            data.GetIntValue("Physical", ref limit);
        }
        return limit;
    }
}
