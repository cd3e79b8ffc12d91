using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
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

    // Every TID_ key that the code (002_cspkg/src) or a shipped table (Resources/Data) names whole has its
    // text in Localization/en.json; keys built from a prefix ("TID_DAY_" + day) are left to the tables' ids.
    [Fact]
    public void EveryTextKeyTheCodeAndTablesNameHasItsEnglishText()
    {
        string root = Path.Combine(Here(), "../../002_cspkg");
        var missing = Directory.GetFiles(root + "/src", "*.cs", SearchOption.AllDirectories).Concat(Directory.GetFiles(root + "/Resources/Data"))
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"(TID_\\w*[^_\\W])\"").Select(m => m.Groups[1].Value))
            .Distinct().Where(key => WILocalizationResources.Wording.GetText(key) == key).ToList();
        Assert.Empty(missing);
    }

    static string Here([CallerFilePath] string file = "") => Path.GetDirectoryName(file);
}
