using Xunit;

// LogicalData is static: every test class that loads it shares this collection, so none runs at the same time.
[Collection("LogicalData")]
public class DataTests
{
    [Fact]
    public void LoadAllDataReadsTheShippedBuildingAndTownHallTables()
    {
        LogicalData.LoadAllData();

        // Data/Buildings.json: the machine gun's type columns and its three levels.
        LogicalBuildingData machineGun = LogicalData.GetBuildingData((int)EUnitTypeID.MachineGunNest);
        Assert.Equal(3, machineGun.GetLevelCount());
        Assert.Equal(900, machineGun.GetAttackRange());
        Assert.Equal(1100, machineGun.GetHitPoints(2));
        Assert.Equal(38, machineGun.GetDamage(2));
        Assert.Equal("1500,300,0,0", machineGun.GetBuildCost(2));
        Assert.Equal(0, machineGun.GetHitPoints(4));

        // Data/TownHallLevels.json: level 2 allows two machine guns and two farmers.
        int maxCount = 0, farmers = 0;
        Assert.True(LogicalData.GetTownHallLevelsData(2).GetUnitMaxCount((int)EUnitTypeID.MachineGunNest, ref maxCount));
        LogicalData.GetTownHallLevelsData(2).GetIntValue(LogicalTownHallLevelsData.FarmerUnlockedNumKey, ref farmers);
        Assert.Equal(2, maxCount);
        Assert.Equal(2, farmers);
    }
}
