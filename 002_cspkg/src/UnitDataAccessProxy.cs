// 负责访问游戏界面单位数据
public class UnitDataAccessProxy
{
    /// <summary>
    /// Returns the level of the first valid transporter with this index. Returns 0 when none
    /// matches or when the game or its transporter list is missing.
    /// </summary>
    public static int GetTransporterLevel(int transporterIndex)
    {
        if (LogicalWorld.Instance.Game != null && LogicalWorld.Instance.Game.LogicalTransporters != null)
        {
            foreach (LogicalTransporter transporter in LogicalWorld.Instance.Game.LogicalTransporters)
            {
                if (transporter.IsValid())
                {
                    if (transporter.TransporterIndex == transporterIndex)
                    {
                        return transporter.lvl;
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the highest index among valid transporters, or -1 when there are none.
    /// </summary>
    public static int GetMaxTransporterIndex()
    {
        int maxIndex = -1;
        if (LogicalWorld.Instance.Game != null && LogicalWorld.Instance.Game.LogicalTransporters != null)
        {
            foreach (LogicalTransporter transporter in LogicalWorld.Instance.Game.LogicalTransporters)
            {
                if (transporter.IsValid())
                {
                    if (maxIndex < transporter.TransporterIndex)
                    {
                        maxIndex = transporter.TransporterIndex;
                    }
                }
            }
        }

        return maxIndex;
    }

    /// <summary>
    /// Matches the first transporter with this index without the IsValid filter used above, and
    /// answers by that transporter's runtime type.
    /// </summary>
    public static bool IsHeroTransporter(int transporterIndex)
    {
        if (LogicalWorld.Instance.Game != null && LogicalWorld.Instance.Game.LogicalTransporters != null)
        {
            foreach (LogicalTransporter transporter in LogicalWorld.Instance.Game.LogicalTransporters)
            {
                if (transporter.TransporterIndex == transporterIndex)
                {
                    return transporter is LogicalHeroTransporter;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True exactly when OperationUtil reports a building that is being created or upgraded.
    /// </summary>
    public static bool IsAnyBuildingCreatingOrUpgrading()
    {
        LogicalBuilding creatingOrUpgradingBuilding = OperationUtil.GetCurrentCreatingOrUpgradingBuilding();
        return creatingOrUpgradingBuilding == null ? false : true;
    }

}
