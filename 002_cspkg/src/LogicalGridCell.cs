using System;
using System.Collections.Generic;

/// <summary>
/// Spatial index of the units on the island: the island is cut into square cells of CellSize
/// hundredfold units and each cell lists the units on it. A soldier sits in the cell of its
/// location and moves between cells as it walks; a building or obstacle is listed in every cell its
/// footprint touches. The radius queries look only at the cells the circle touches and give the
/// units in a fixed order (cell by cell, then in the order they entered the cell), so every peer
/// sees the same candidates.
/// </summary>
public class LogicalGridCell
{
    /// <summary>Cell side in hundredfold units (four base cells).</summary>
    public const int CellSize = 400;
    /// <summary>A soldier counts as a disc of this radius (half a navigation cell).</summary>
    public const int SoldierRadius = LogicalCore.DoubledGridScale;

    private static LogicalGridCell instance;

    public static LogicalGridCell Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LogicalGridCell();
            }
            return instance;
        }
    }

    private readonly int cellCountR;
    private readonly int cellCountS;
    private readonly List<LogicalUnit>[] cells;
    // Cells each unit is listed in, as first and last cell on both axes.
    private readonly Dictionary<LogicalUnit, int[]> unitCells = new Dictionary<LogicalUnit, int[]>();
    private int queryStamp;
    private readonly Dictionary<LogicalUnit, int> seenStamp = new Dictionary<LogicalUnit, int>();

    public LogicalGridCell()
    {
        cellCountR = LogicalCore.HundredfoldIntegerCoordinatesRMax / CellSize + 1;
        cellCountS = LogicalCore.HundredfoldIntegerCoordinatesSMax / CellSize + 1;
        cells = new List<LogicalUnit>[cellCountR * cellCountS];
    }

    public void Reset()
    {
        for (int i = 0; i < cells.Length; ++i)
        {
            if (cells[i] != null)
            {
                cells[i].Clear();
            }
        }
        unitCells.Clear();
        seenStamp.Clear();
    }

    private int CellR(int r)
    {
        return Math.Max(0, Math.Min(cellCountR - 1, r / CellSize));
    }

    private int CellS(int s)
    {
        return Math.Max(0, Math.Min(cellCountS - 1, s / CellSize));
    }

    /// <summary>
    /// Moves the unit to the cells it now covers: a movable unit (soldier) by its location, any
    /// other by its footprint.
    /// </summary>
    public void UpdateCellInfo(LogicalUnit unit, bool isMovable = true)
    {
        if (unit == null)
        {
            return;
        }
        int firstR, lastR, firstS, lastS;
        if (isMovable)
        {
            firstR = lastR = CellR(unit.Location.R);
            firstS = lastS = CellS(unit.Location.S);
        }
        else
        {
            int left = unit.x * LogicalCore.BaseGridScale;
            int top = unit.y * LogicalCore.BaseGridScale;
            firstR = CellR(left);
            lastR = CellR(left + Math.Max(unit.width, 1) * LogicalCore.BaseGridScale - 1);
            firstS = CellS(top);
            lastS = CellS(top + Math.Max(unit.height, 1) * LogicalCore.BaseGridScale - 1);
        }

        int[] range;
        if (unitCells.TryGetValue(unit, out range))
        {
            if (range[0] == firstR && range[1] == lastR && range[2] == firstS && range[3] == lastS)
            {
                return;
            }
            RemoveFromCells(unit, range);
        }
        range = new int[] { firstR, lastR, firstS, lastS };
        unitCells[unit] = range;
        for (int r = range[0]; r <= range[1]; ++r)
        {
            for (int s = range[2]; s <= range[3]; ++s)
            {
                int index = r * cellCountS + s;
                if (cells[index] == null)
                {
                    cells[index] = new List<LogicalUnit>();
                }
                cells[index].Add(unit);
            }
        }
    }

    public void RemoveUnit(LogicalUnit unit)
    {
        int[] old;
        if (unit != null && unitCells.TryGetValue(unit, out old))
        {
            RemoveFromCells(unit, old);
            unitCells.Remove(unit);
            seenStamp.Remove(unit);
        }
    }

    private void RemoveFromCells(LogicalUnit unit, int[] range)
    {
        for (int r = range[0]; r <= range[1]; ++r)
        {
            for (int s = range[2]; s <= range[3]; ++s)
            {
                List<LogicalUnit> list = cells[r * cellCountS + s];
                if (list != null)
                {
                    list.Remove(unit);
                }
            }
        }
    }

    /// <summary>
    /// Soldiers whose body comes within radius of center (location within radius + SoldierRadius).
    /// </summary>
    public void GetSoldierInRadius(HundredfoldIntPosition center, int radius, ref List<LogicalUnit> result)
    {
        Query(center, radius, ref result, true, false, false);
    }

    /// <summary>
    /// Buildings (traps and ships included) whose footprint comes within radius of center.
    /// </summary>
    public void GetBuildingInRadius(HundredfoldIntPosition center, int radius, ref List<LogicalUnit> result)
    {
        Query(center, radius, ref result, false, true, false);
    }

    /// <summary>
    /// Obstacles (trees included) whose footprint comes within radius of center.
    /// </summary>
    public void GetObstacleInRadius(HundredfoldIntPosition center, int radius, ref List<LogicalUnit> result)
    {
        Query(center, radius, ref result, false, false, true);
    }

    /// <summary>
    /// Soldiers and buildings within radius of center.
    /// </summary>
    public void GetUnitInRadius(HundredfoldIntPosition center, int radius, ref List<LogicalUnit> result)
    {
        Query(center, radius, ref result, true, true, false);
    }

    private void Query(HundredfoldIntPosition center, int radius, ref List<LogicalUnit> result, bool soldiers, bool buildings, bool obstacles)
    {
        if (result == null)
        {
            result = new List<LogicalUnit>();
        }
        ++queryStamp;
        int reach = radius + SoldierRadius;
        int firstR = CellR(center.R - reach), lastR = CellR(center.R + reach);
        int firstS = CellS(center.S - reach), lastS = CellS(center.S + reach);
        long radiusSquare = (long)radius * radius;
        long soldierReachSquare = (long)reach * reach;
        for (int r = firstR; r <= lastR; ++r)
        {
            for (int s = firstS; s <= lastS; ++s)
            {
                List<LogicalUnit> list = cells[r * cellCountS + s];
                if (list == null)
                {
                    continue;
                }
                for (int i = 0; i < list.Count; ++i)
                {
                    LogicalUnit unit = list[i];
                    int seen;
                    if (seenStamp.TryGetValue(unit, out seen) && seen == queryStamp)
                    {
                        continue;
                    }
                    seenStamp[unit] = queryStamp;
                    if (unit.IsDestroyed())
                    {
                        continue;
                    }
                    if (unit is LogicalSoldier)
                    {
                        if (!soldiers)
                        {
                            continue;
                        }
                        long dR = unit.Location.R - center.R, dS = unit.Location.S - center.S;
                        if (dR * dR + dS * dS <= soldierReachSquare)
                        {
                            result.Add(unit);
                        }
                    }
                    else if ((unit is LogicalObstacle) ? obstacles : buildings)
                    {
                        if (DistanceSquareToFootprint(unit, center) <= radiusSquare)
                        {
                            result.Add(unit);
                        }
                    }
                }
            }
        }
    }

    private static long DistanceSquareToFootprint(LogicalUnit unit, HundredfoldIntPosition point)
    {
        long left = unit.x * LogicalCore.BaseGridScale, right = left + unit.width * LogicalCore.BaseGridScale;
        long top = unit.y * LogicalCore.BaseGridScale, bottom = top + unit.height * LogicalCore.BaseGridScale;
        long dR = point.R < left ? left - point.R : (point.R > right ? point.R - right : 0);
        long dS = point.S < top ? top - point.S : (point.S > bottom ? point.S - bottom : 0);
        return dR * dR + dS * dS;
    }
}
