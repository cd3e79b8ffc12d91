/// <summary>
/// Logical data holder for TownHallEXP.
/// Connects Logical Data Systems with Data Sources (C2S message with binary protocol or other data system). 
/// </summary>
public class LogicalTownHallExpData
{
    /// <summary>
    /// Key names used to look up these values in the source data; the setters themselves do not use
    /// them.
    /// </summary>
    public const string RequiredPlayerLevelKey = "level";
    public const string DiamondDiscount = "diamond_discount";

    private int requiredPlayerLevel;
    private double diamondDiscount;
    /// <summary>
    /// Both values stay at zero until their setters are called.
    /// </summary>
    public LogicalTownHallExpData()
    {}

    public void SetRequiredPlayerLevel(int value) 
    {
        requiredPlayerLevel = value;
    }

    public int GetRequiredPlayerLevel()
    {
        return requiredPlayerLevel;
    }

    public void SetDiamondDiscount(double value)
    {
        diamondDiscount = value;
    }

    public double GetDiamondDiscount()
    {
        return diamondDiscount;
    }
}
