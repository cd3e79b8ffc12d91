using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 2x2 grid info.
/// </summary>
public class FormationGridInfo
{
    // Store the unit list in 2x2 grid
    public LinkedList<LogicalSoldier> UnitList = null;
}
