using System;

/// <summary>
/// The navigation grid of the current island: the doubled grid (cells of 50 hundredfold units,
/// two per base cell each way) with a flag per cell telling whether units can stand on and walk
/// through it. Terrain blocks whole base cells; units block their blocking area. Each cell counts
/// the blockers on it, so freeing one area never frees a cell another blocker still holds. Cells
/// outside the current island count as blocked.
/// </summary>
public class LogicalNaviGrid
{
    /// <summary>
    /// Size in base cells of the home island, whose map data does not carry its own size.
    /// </summary>
    public const int GridStepFixedTo60 = 60;

    private static LogicalNaviGrid instance;

    public static LogicalNaviGrid Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LogicalNaviGrid();
            }
            return instance;
        }
    }

    /// <summary>
    /// True where the cell at [P, Q] is blocked.
    /// </summary>
    public static bool[,] NaviGrid
    {
        get { return Instance.naviGrid; }
    }

    private readonly bool[,] naviGrid;
    private readonly int[,] blockerCount;

    public int BaseGridWidthForCurrentIsland = LogicalCore.BaseGridWidth;
    public int BaseGridHeightForCurrentIsland = LogicalCore.BaseGridHeight;

    /// <summary>Island size counted in base cells; the doubled grid is twice as many cells.</summary>
    public int NaviGridWidthForCurrentIsland
    {
        get { return BaseGridWidthForCurrentIsland; }
    }

    public int NaviGridHeightForCurrentIsland
    {
        get { return BaseGridHeightForCurrentIsland; }
    }

    public LogicalNaviGrid()
    {
        naviGrid = new bool[LogicalCore.DoubledGridWidth, LogicalCore.DoubledGridHeight];
        blockerCount = new int[LogicalCore.DoubledGridWidth, LogicalCore.DoubledGridHeight];
    }

    public void Clear()
    {
        Array.Clear(naviGrid, 0, naviGrid.Length);
        Array.Clear(blockerCount, 0, blockerCount.Length);
    }

    public bool IsInsideIsland(int p, int q)
    {
        return p >= 0 && q >= 0 && p < NaviGridWidthForCurrentIsland * 2 && q < NaviGridHeightForCurrentIsland * 2 &&
               p < LogicalCore.DoubledGridWidth && q < LogicalCore.DoubledGridHeight;
    }

    public bool IsBlockedAt(int p, int q)
    {
        if (!IsInsideIsland(p, q))
        {
            return true;
        }
        return naviGrid[p, q];
    }

    public bool IsBlockedAt(LogicalCore.DoubledGridPosition pos)
    {
        return IsBlockedAt(pos.P, pos.Q);
    }

    /// <summary>
    /// Adds (or removes) one blocker on the width x height doubled cells from (startP, startQ).
    /// </summary>
    public void SetBlockedAt(int startP, int startQ, int width, int height, bool blocked)
    {
        int endP = Math.Min(startP + width, LogicalCore.DoubledGridWidth);
        int endQ = Math.Min(startQ + height, LogicalCore.DoubledGridHeight);
        for (int p = Math.Max(startP, 0); p < endP; ++p)
        {
            for (int q = Math.Max(startQ, 0); q < endQ; ++q)
            {
                int count = blockerCount[p, q] + (blocked ? 1 : -1);
                blockerCount[p, q] = Math.Max(count, 0);
                naviGrid[p, q] = blockerCount[p, q] > 0;
            }
        }
    }

    /// <summary>
    /// Blocks (or frees) an area given in engine units by its centre and size, the way the terrain
    /// grid is laid out: engine x runs along S (Q) and engine z along R (P). The terrain blocks its
    /// cell (column j, row i) as (j + 0.5, i + 0.5, 1, 1), which is 2 x 2 doubled cells.
    /// </summary>
    public void SetBlockedAtArea(float centerUnityX, float centerUnityZ, int width, int height, bool blocked)
    {
        int startQ = (int)Math.Round((centerUnityX - width * 0.5f) * 2);
        int startP = (int)Math.Round((centerUnityZ - height * 0.5f) * 2);
        SetBlockedAt(startP, startQ, height * 2, width * 2, blocked);
    }
}
