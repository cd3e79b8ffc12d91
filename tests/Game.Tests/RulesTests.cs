/*
 * Checks OperationUtil's pricing and level rules against the shipped data tables. The rules
 * covered are diamonds for remaining time and for missing resources, the cost of an instant
 * building operation, the player's level from experience, and building counts and headquarters
 * requirements by level. The constructor loads all data, so every case sees the tables LogicalData
 * reads.
 */
using System.Collections.Generic;
using msg;
using Xunit;

/// <summary>
/// OperationUtil's rules over the shipped data (002_cspkg/Resources/Data): one diamond buys 60
/// seconds and 100 of each basic resource; ExperienceLevels' ExpPoints 30, 80, 160, 300, 500;
/// TownHallLevels' counts per headquarters level.
/// </summary>
public class RulesTests
{
    public RulesTests()
    {
        // xUnit creates a new instance for each test, so the tables are loaded again before every
        // case runs.
        LogicalData.LoadAllData();
    }

    [Fact]
    public void DiamondsForTimeAreTheSecondsLeftRoundedUpAndBoundedByTheJob()
    {
        // At 60 seconds per diamond, 3600 s left costs 60 and 61 s rounds up to 2. 7200 s left of
        // a 3600 s job is capped at the job's 60. Zero or negative time costs nothing, and so does
        // a null job.
        Assert.Equal(60, OperationUtil.GetDiamondNumForTime(3600f, 3600f));
        Assert.Equal(2, OperationUtil.GetDiamondNumForTime(61f, 600f));
        Assert.Equal(60, OperationUtil.GetDiamondNumForTime(7200f, 3600f));
        Assert.Equal(0, OperationUtil.GetDiamondNumForTime(0f, 600f));
        Assert.Equal(0, OperationUtil.GetDiamondNumForTime(-5f, 600f));
        Assert.Equal(0, OperationUtil.GetDiamondNumForTime(null, true));
    }

    [Fact]
    public void DiamondsForAShortagePriceEachMissingResource()
    {
        List<ShortageOfResource> shortage = new List<ShortageOfResource>
        {
            new ShortageOfResource(EResourceType.Wood, 1250, 250),
            new ShortageOfResource(EResourceType.Stone, 100, 100),
            new ShortageOfResource(EResourceType.Metal, 500, 0),
        };
        // At 100 per diamond, wood's 250 rounds up to 3, stone's 100 is exactly 1, and metal's 0
        // adds nothing. Empty and null lists both cost 0.
        Assert.Equal(3 + 1, OperationUtil.GetDiamondNumForShortageOfResource(shortage));
        Assert.Equal(0, OperationUtil.GetDiamondNumForShortageOfResource(new List<ShortageOfResource>()));
        Assert.Equal(0, OperationUtil.GetDiamondNumForShortageOfResource(null));
    }

    [Fact]
    public void InstantBuildingOperationPaysTheCostAndTheTimeInDiamonds()
    {
        // Housing level 2: "300,0,0,0" (wood first) and 10 minutes.
        // An instant finish takes no wood: the 300 wood and the 10 minutes (10 diamonds) in diamonds.
        List<CSTxResDelta> deltas = OperationUtil.GetResDeltaForBuildingOperation((int)EUnitTypeID.Housing, 2, true);
        // The wood price comes from the same method instead of being written out, so the expected
        // delta follows the table's rate.
        int woodInDiamonds = OperationUtil.GetDiamondNumForShortageOfResource(new List<ShortageOfResource> { new ShortageOfResource(EResourceType.Wood, 300, 300) });
        Assert.True(woodInDiamonds > 0);
        CSTxResDelta delta = Assert.Single(deltas);
        Assert.Equal((int)EResourceType.Diamond, delta.res_type);
        // res_delta is negative because diamonds are spent: 10 for the 600 seconds plus the wood's
        // price.
        Assert.Equal(-10 - woodInDiamonds, delta.res_delta);

        Assert.Single(OperationUtil.GetResDeltaForBuildingOperation((int)EUnitTypeID.Housing, 2, false));
        Assert.Equal(600, OperationUtil.GetBuildTimeInSeconds((int)EUnitTypeID.Housing, 2));
    }

    [Theory]
    [InlineData(29, 1, 29, 30)]
    [InlineData(569, 4, 299, 300)]
    [InlineData(10000, 5, 9430, 0)]
    public void PlayerLevelClimbsTheExperienceTableUpToItsLastLevel(int experience, int level, int expDelta, int expPoints)
    {
        // Worked rows: 29 is below the first threshold of 30, so it stays at level 1 with 29
        // gained and 30 needed. 569 passes 30 + 80 + 160 = 270 and sits at level 4 with 299 of its
        // 300. 10000 passes 570 and reaches the last level, level 5, keeping 9430 with 0 points
        // because no level follows.
        int gotLevel = 0, gotDelta = 0, gotPoints = 0;
        OperationUtil.GetPlayerLevelByExperience(experience, ref gotLevel, ref gotDelta, ref gotPoints);
        Assert.Equal(level, gotLevel);
        Assert.Equal(expDelta, gotDelta);
        Assert.Equal(expPoints, gotPoints);
        // The single-argument overload must agree with the ref version on the level.
        Assert.Equal(level, OperationUtil.GetPlayerLevelByExperience(experience));
    }

    [Fact]
    public void BuildingCountLimitsFollowTheHeadquartersLevel()
    {
        Assert.Equal(1, OperationUtil.GetPlayerBuildingMaxCount((int)EUnitTypeID.Housing, 1));
        Assert.Equal(2, OperationUtil.GetPlayerBuildingMaxCount((int)EUnitTypeID.Housing, 2));
        Assert.Equal(3, OperationUtil.GetPlayerBuildingMaxCount((int)EUnitTypeID.Housing, 3));
        // Laboratory has no allowance at headquarters level 1, so its count there is 0.
        Assert.Equal(0, OperationUtil.GetPlayerBuildingMaxCount((int)EUnitTypeID.Laboratory, 1));
        Assert.Equal(1, OperationUtil.GetPlayerBuildingMaxCount((int)EUnitTypeID.Laboratory, 2));
        // A level past the table's last (5) allows what the last level does.
        Assert.Equal(4, OperationUtil.GetPlayerBuildingMaxCount((int)EUnitTypeID.Housing, 99));

        // The headquarters level a building's level asks for.
        Assert.Equal(2, OperationUtil.GetBuildingHQLevelRequirement((int)EUnitTypeID.Laboratory, 1));
        Assert.Equal(2, OperationUtil.GetBuildingHQLevelRequirement((int)EUnitTypeID.Housing, 3));
        Assert.Equal(0, OperationUtil.GetBuildingHQLevelRequirement((int)EUnitTypeID.Housing, 4));
    }
}
