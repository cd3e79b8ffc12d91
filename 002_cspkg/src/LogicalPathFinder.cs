using System;
using System.Collections.Generic;

/// <summary>
/// A* search over the navigation grid (doubled cells). Units move in 8 directions; a diagonal step
/// costs 14 against 10 for a straight one and may not cut the corner of a blocked cell. The start
/// cell may itself be blocked (a unit standing at a wall), the goal may not. Ties are broken by
/// insertion order, so every peer finds the same path. The result runs from the start cell to the
/// goal cell and keeps only the cells where the direction changes.
/// </summary>
public class LogicalPathFinder
{
    private const int StraightCost = 10;
    private const int DiagonalCost = 14;

    private static readonly int[] stepP = { 1, -1, 0, 0, 1, 1, -1, -1 };
    private static readonly int[] stepQ = { 0, 0, 1, -1, 1, -1, 1, -1 };

    private readonly List<LogicalCore.DoubledGridPosition> pathFindingResult = new List<LogicalCore.DoubledGridPosition>();

    // Per-cell search state, reset lazily by a search stamp.
    private int[,] costSoFar;
    private int[,] parent;
    private int[,] visitStamp;
    private bool[,] closed;
    private int stamp;

    // Open list as a binary heap of (f, order, cell index).
    private readonly List<long> openF = new List<long>();
    private readonly List<int> openCell = new List<int>();
    private long order;

    public List<LogicalCore.DoubledGridPosition> PathFindingResult
    {
        get { return pathFindingResult; }
    }

    /// <summary>
    /// Searches a path from start to end. On success PathFindingResult holds at least the start and
    /// the goal cell.
    /// </summary>
    public bool FindPathByGrid(LogicalCore.DoubledGridPosition start, LogicalCore.DoubledGridPosition end)
    {
        pathFindingResult.Clear();
        LogicalNaviGrid grid = LogicalNaviGrid.Instance;
        if (!grid.IsInsideIsland(start.P, start.Q) || grid.IsBlockedAt(end.P, end.Q))
        {
            return false;
        }

        int width = LogicalCore.DoubledGridWidth;
        int height = LogicalCore.DoubledGridHeight;
        if (costSoFar == null)
        {
            costSoFar = new int[width, height];
            parent = new int[width, height];
            visitStamp = new int[width, height];
            closed = new bool[width, height];
        }
        ++stamp;
        openF.Clear();
        openCell.Clear();
        order = 0;

        Visit(start.P, start.Q, 0, -1);
        Push(Heuristic(start.P, start.Q, end), start.P * height + start.Q);

        while (openCell.Count > 0)
        {
            int cell = Pop();
            int p = cell / height;
            int q = cell % height;
            if (closed[p, q])
            {
                continue;
            }
            closed[p, q] = true;

            if (p == end.P && q == end.Q)
            {
                BuildResult(cell, height);
                return true;
            }

            for (int i = 0; i < 8; ++i)
            {
                int np = p + stepP[i];
                int nq = q + stepQ[i];
                if (grid.IsBlockedAt(np, nq))
                {
                    continue;
                }
                bool diagonal = stepP[i] != 0 && stepQ[i] != 0;
                if (diagonal && (grid.IsBlockedAt(p + stepP[i], q) || grid.IsBlockedAt(p, q + stepQ[i])))
                {
                    continue;
                }
                int newCost = costSoFar[p, q] + (diagonal ? DiagonalCost : StraightCost);
                if (visitStamp[np, nq] == stamp && (closed[np, nq] || costSoFar[np, nq] <= newCost))
                {
                    continue;
                }
                Visit(np, nq, newCost, cell);
                Push(newCost + Heuristic(np, nq, end), np * height + nq);
            }
        }
        return false;
    }

    private void Visit(int p, int q, int cost, int parentCell)
    {
        visitStamp[p, q] = stamp;
        closed[p, q] = false;
        costSoFar[p, q] = cost;
        parent[p, q] = parentCell;
    }

    private static int Heuristic(int p, int q, LogicalCore.DoubledGridPosition end)
    {
        int dp = Math.Abs(p - end.P);
        int dq = Math.Abs(q - end.Q);
        return StraightCost * Math.Max(dp, dq) + (DiagonalCost - StraightCost) * Math.Min(dp, dq);
    }

    private void BuildResult(int goalCell, int height)
    {
        List<LogicalCore.DoubledGridPosition> cells = new List<LogicalCore.DoubledGridPosition>();
        for (int cell = goalCell; cell >= 0; cell = parent[cell / height, cell % height])
        {
            cells.Add(new LogicalCore.DoubledGridPosition(cell / height, cell % height));
        }
        cells.Reverse();
        if (cells.Count == 1)
        {
            cells.Add(cells[0]);
        }

        // Keep the turning points only.
        pathFindingResult.Add(cells[0]);
        for (int i = 1; i < cells.Count - 1; ++i)
        {
            int dp1 = cells[i].P - cells[i - 1].P, dq1 = cells[i].Q - cells[i - 1].Q;
            int dp2 = cells[i + 1].P - cells[i].P, dq2 = cells[i + 1].Q - cells[i].Q;
            if (dp1 != dp2 || dq1 != dq2)
            {
                pathFindingResult.Add(cells[i]);
            }
        }
        pathFindingResult.Add(cells[cells.Count - 1]);
    }

    private void Push(int f, int cell)
    {
        long key = ((long)f << 32) | (order++ & 0xffffffffL);
        openF.Add(key);
        openCell.Add(cell);
        int i = openF.Count - 1;
        while (i > 0)
        {
            int up = (i - 1) / 2;
            if (openF[up] <= openF[i])
            {
                break;
            }
            Swap(i, up);
            i = up;
        }
    }

    private int Pop()
    {
        int result = openCell[0];
        int last = openF.Count - 1;
        Swap(0, last);
        openF.RemoveAt(last);
        openCell.RemoveAt(last);
        int i = 0;
        while (true)
        {
            int left = i * 2 + 1;
            if (left >= openF.Count)
            {
                break;
            }
            int smallest = left;
            if (left + 1 < openF.Count && openF[left + 1] < openF[left])
            {
                smallest = left + 1;
            }
            if (openF[i] <= openF[smallest])
            {
                break;
            }
            Swap(i, smallest);
            i = smallest;
        }
        return result;
    }

    private void Swap(int a, int b)
    {
        long f = openF[a];
        openF[a] = openF[b];
        openF[b] = f;
        int c = openCell[a];
        openCell[a] = openCell[b];
        openCell[b] = c;
    }
}
