/*
 * Keeps a building's gold cost per level as a list filled in call order by AddLevelGoldConsume.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogicalBuildingGoldConsumeData
{
    #region variable

    private int buildingID;

    public List<int> goldConsume = new List<int>();
    #endregion variable

    public int BuildingID
    {
        get { return buildingID; }
        set { buildingID = value; }
    }

    public void AddLevelGoldConsume (int gold)
    {
        goldConsume.Add(gold);

    }

    public int GetSpecialLevelGoldConsume (int level)
    {
        // level is used directly as a 0-based list index, so the first added cost is level 0; an
        // index at or past the count logs and returns 0.
        if (level < goldConsume.Count)
        {
            return goldConsume[level];

        }
        else
        {
            WICore.InternalLog("bad levelIndex in your buildingGoldConsumeData");
            return 0;
        }
    }
}
