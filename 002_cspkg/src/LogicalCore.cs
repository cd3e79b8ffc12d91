/*
 * Static simulation helpers for a fixed 30-frame logic tick and three coordinate spaces: a 100×100
 * base grid, a 200×200 doubled grid of half-size cells, and hundredfold integer coordinates in
 * which one base cell spans 100 units. Conversions clamp cells into grid bounds and return cell
 * centres, while the distance, attack-range and geometry functions work mainly on the R and S
 * components. Blocking state and island size come from LogicalNaviGrid.Instance, and every random
 * pick draws from LogicalWorld.LogicalRandomNumberGenerator. Both must be ready before those
 * calls, and the order of random calls decides which values are drawn.
 */
using System;

public class LogicalCore {
    /// <summary>
    /// Used as the length tolerance passed to vector.Normalize by the direction-based helpers
    /// below.
    /// </summary>
    public const float SMALL_NUMBER = 0.00000001f;

    public const int LogicalFrameRate = 30;
    public const float LogicalFrameRateInFloat = 30;
    public const float LogicalFrameInterval = 1f / LogicalFrameRate;
    /// <summary>
    /// Integer division gives 33, so 30 frames of LogicalFrameIntervalMS total 990 ms, while
    /// LogicalFrameInterval keeps the exact float fraction.
    /// </summary>
    public const int LogicalFrameIntervalMS = 1000 / LogicalFrameRate;

    public readonly static float Sqrt2Over2 = (float)(Math.Sqrt(2) / 2);
    public readonly static float MinusSqrt2Over2 = (float)(Math.Sqrt(2) / -2);

    /// <summary>
    /// One base grid cell spans 100 hundredfold units and one doubled grid cell spans 50, so each
    /// base cell holds 2×2 doubled cells. The converters below use these scales both to divide
    /// coordinates into cells and to find cell centres (+50 and +25).
    /// </summary>
    public const int BaseGridScale = 100;
    public const int DoubledGridScale = 50;

    public const int Sqrt2Dividend = 1414214;
    public const int BaseGridSqrt2Divisor = 10000;
    public const int DoubledGridSqrt2Divisor = 20000;

    /// <summary>
    /// Both dimensions start at 100 cells, giving a 100×100 base grid, a 200×200 doubled grid, and
    /// hundredfold R and S limits of 0..10000.
    /// </summary>
    private static int baseGridWidth = BaseGridScale, baseGridHeight = BaseGridScale;

    public static int BaseGridWidth {
        get {
            return baseGridWidth;
        }
    }

    public static int BaseGridHeight {
        get {
            return baseGridHeight;
        }
    }

    /// <summary>
    /// Cell index limits are inclusive, and the maxima are the dimension minus one (99 for the base
    /// grid, 199 for the doubled grid); the converters clamp into these ranges.
    /// </summary>
    static int BaseGridPMin {
        get {
            return 0;
        }
    }

    static int BaseGridQMin {
        get {
            return 0;
        }
    }

    static int BaseGridPMax {
        get {
            return BaseGridWidth - 1;
        }
    }

    static int BaseGridQMax {
        get {
            return BaseGridHeight - 1;
        }
    }

    public static int DoubledGridWidth {
        get {
            return BaseGridWidth * 2;
        }
    }

    public static int DoubledGridHeight {
        get {
            return BaseGridHeight * 2;
        }
    }

    public static int DoubledGridPMin {
        get {
            return 0;
        }
    }

    public static int DoubledGridQMin {
        get {
            return 0;
        }
    }

    public static int DoubledGridPMax {
        get {
            return DoubledGridWidth - 1;
        }
    }

    public static int DoubledGridQMax {
        get {
            return DoubledGridHeight - 1;
        }
    }

    public static int HundredfoldIntegerCoordinatesRMin {
        get {
            return 0;
        }
    }

    /// <summary>
    /// The R and S maxima equal the full extent, 100 × 100 = 10000, and serve as inclusive clamp
    /// limits in GetRandomPositionWithinRadiusLogically.
    /// </summary>
    public static int HundredfoldIntegerCoordinatesRMax {
        get {
            return BaseGridScale * BaseGridWidth;
        }
    }

    public static int HundredfoldIntegerCoordinatesSMin {
        get {
            return 0;
        }
    }

    public static int HundredfoldIntegerCoordinatesSMax {
        get {
            return BaseGridScale * BaseGridHeight;
        }
    }

    /// <summary>
    /// T has no map bounds; its limits are the whole int range.
    /// </summary>
    public static int HundredfoldIntegerCoordinatesTMin {
        get {
            return int.MinValue;
        }
    }

    public static int HundredfoldIntegerCoordinatesTMax {
        get {
            return int.MaxValue;
        }
    }

    /// <summary>
    /// Differences are taken in long so that far-apart coordinates of opposite sign cannot overflow
    /// int, and the result is clamped back to int.MaxValue. Example: differences 300 on R and 120
    /// on S give 300.
    /// </summary>
    public static int Get2dChebyshevDistanceInHundredfoldIntegerCoordinates(HundredfoldIntPosition pos1, HundredfoldIntPosition pos2) {
        long distR = Math.Abs((long) pos1.R - (long) pos2.R);
        long distS = Math.Abs((long) pos1.S - (long) pos2.S);

        long distLong = Math.Max(distR, distS);
        return (int) Math.Min(distLong, int.MaxValue);
    }

    /// <summary>
    /// Length of a path that moves diagonally while both axes differ and then straight: (max − min)
    /// + √2·min, rounded by adding 0.5 and truncating. Example: differences 300 and 100 give 200 +
    /// 141.42 = 341.42, returned as 341.
    /// </summary>
    public static int Get2dEuclideanDistanceInChebishevRouteInHundredfoldIntegerCoordinates(HundredfoldIntPosition pos1, HundredfoldIntPosition pos2) {
        long distR_Long = Math.Abs((long) pos1.R - (long) pos2.R);
        long distS_Long = Math.Abs((long) pos1.S - (long) pos2.S);
        long distMin_Long = Math.Min(distR_Long, distS_Long);
        long distMax_Long = Math.Max(distR_Long, distS_Long);

        float dist_Float = (float) (distMax_Long - distMin_Long) + (float) Math.Sqrt(2) * (float) distMin_Long;
        return (int) (dist_Float + 0.5f);
    }

    /// <summary>
    /// Straight-line distance. Squares are summed in long before conversion to float, then rounded
    /// by adding 0.5 and truncating. Example: differences 300 and 400 give 500.
    /// </summary>
    public static int Get2dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(HundredfoldIntPosition pos1, HundredfoldIntPosition pos2) {
        long distR_Long = Math.Abs((long) pos1.R - (long) pos2.R);
        long distS_Long = Math.Abs((long) pos1.S - (long) pos2.S);

        float squareDist_Float = (float) (distR_Long * distR_Long + distS_Long * distS_Long);
        float dist_Float = (float) Math.Sqrt(squareDist_Float);
        return (int) (dist_Float + 0.5f);
    }

    /// <summary>
    /// Same as the 2d Euclidean distance, with the T difference added to the sum of squares.
    /// </summary>
    public static int Get3dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(HundredfoldIntPosition pos1, HundredfoldIntPosition pos2) {
        long distR_Long = Math.Abs((long) pos1.R - (long) pos2.R);
        long distS_Long = Math.Abs((long) pos1.S - (long) pos2.S);
        long distT_Long = Math.Abs((long) pos1.T - (long) pos2.T);

        float squareDist_Float = (float) (distR_Long * distR_Long + distS_Long * distS_Long + distT_Long * distT_Long);
        float dist_Float = (float) Math.Sqrt(squareDist_Float);
        return (int) (dist_Float + 0.5f);
    }

    /// <summary>
    /// Sum of the two axis differences, clamped to int.MaxValue. Example: differences 300 and 120
    /// give 420.
    /// </summary>
    public static int Get2dManhattanDistanceInHundredfoldIntegerCoordinates(HundredfoldIntPosition pos1, HundredfoldIntPosition pos2) {
        long distR = Math.Abs((long) pos1.R - (long) pos2.R);
        long distS = Math.Abs((long) pos1.S - (long) pos2.S);

        long distLong = distR + distS;
        return (int) Math.Min(distLong, int.MaxValue);
    }

    /// <summary>
    /// Out-of-range cells are clamped into 0..99 before conversion, and the result is the cell
    /// centre. Example: (3, −2) becomes (3, 0) and returns R = 350, S = 50.
    /// </summary>
    public static HundredfoldIntPosition ConvertBaseGridToHundredfoldIntegerCoordinates(int p, int q) {
        p = Math.Max(p, BaseGridPMin);
        p = Math.Min(p, BaseGridPMax);
        q = Math.Max(q, BaseGridQMin);
        q = Math.Min(q, BaseGridQMax);

        return new HundredfoldIntPosition(BaseGridScale * p + DoubledGridScale, BaseGridScale * q + DoubledGridScale);
    }

    public static HundredfoldIntPosition ConvertBaseGridToHundredfoldIntegerCoordinates(BaseGridPosition pos) {
        return ConvertBaseGridToHundredfoldIntegerCoordinates(pos.P, pos.Q);
    }

    /// <summary>
    /// Besides the 0..199 clamp, P and Q are also capped at twice the current island's navi grid
    /// width or height minus one, so every call reads LogicalNaviGrid.Instance. The result is the
    /// cell centre, 50·p + 25. Example: P = 5 gives R = 275.
    /// </summary>
    public static HundredfoldIntPosition ConvertDoubledGridToHundredfoldIntegerCoordinates(int p, int q) {
        p = Math.Max(p, DoubledGridPMin);
        p = Math.Min(Math.Min(p, DoubledGridPMax), LogicalNaviGrid.Instance.NaviGridWidthForCurrentIsland * 2 - 1);
        q = Math.Max(q, DoubledGridQMin);
        q = Math.Min(Math.Min(q, DoubledGridQMax), LogicalNaviGrid.Instance.NaviGridHeightForCurrentIsland * 2 - 1);

        return new HundredfoldIntPosition(DoubledGridScale * p + DoubledGridScale / 2, DoubledGridScale * q + DoubledGridScale / 2);
    }

    public static HundredfoldIntPosition ConvertDoubledGridToHundredfoldIntegerCoordinates(DoubledGridPosition pos) {
        return ConvertDoubledGridToHundredfoldIntegerCoordinates(pos.P, pos.Q);
    }

    /// <summary>
    /// Integer division by 100 picks the base cell, and t is accepted but unused. Results are
    /// clamped to 0..99, so coordinates off the map resolve to edge cells. Example: R = 10050 gives
    /// 100, which is clamped to 99.
    /// </summary>
    public static BaseGridPosition ConvertHundredfoldIntegerCoordinatesToBaseGrid(int r, int s, int t) {
        int p = r / BaseGridScale;
        int q = s / BaseGridScale;
        p = Math.Max(p, BaseGridPMin);
        p = Math.Min(p, BaseGridPMax);
        q = Math.Max(q, BaseGridQMin);
        q = Math.Min(q, BaseGridQMax);
        return new BaseGridPosition(p, q);
    }

    public static BaseGridPosition ConvertHundredfoldIntegerCoordinatesToBaseGrid(int r, int s) {
        return ConvertHundredfoldIntegerCoordinatesToBaseGrid(r, s, 0);
    }

    public static BaseGridPosition ConvertHundredfoldIntegerCoordinatesToBaseGrid(HundredfoldIntPosition pos) {
        return ConvertHundredfoldIntegerCoordinatesToBaseGrid(pos.R, pos.S, pos.T);
    }

    /// <summary>
    /// Dividing by 50 gives the doubled cell, clamped only to 0..199. The island limit used by
    /// ConvertDoubledGridToHundredfoldIntegerCoordinates is not applied here, so a round trip
    /// through both can move a cell that lies beyond that limit.
    /// </summary>
    public static DoubledGridPosition ConvertHundredfoldIntegerCoordinatesToDoubledGrid(int r, int s, int t) {
        int p = r / DoubledGridScale;
        int q = s / DoubledGridScale;
        p = Math.Max(p, DoubledGridPMin);
        p = Math.Min(p, DoubledGridPMax);
        q = Math.Max(q, DoubledGridQMin);
        q = Math.Min(q, DoubledGridQMax);

        return new DoubledGridPosition(p, q);
    }

    public static DoubledGridPosition ConvertHundredfoldIntegerCoordinatesToDoubledGrid(int r, int s) {
        return ConvertHundredfoldIntegerCoordinatesToDoubledGrid(r, s, 0);
    }

    public static DoubledGridPosition ConvertHundredfoldIntegerCoordinatesToDoubledGrid(HundredfoldIntPosition pos) {
        return ConvertHundredfoldIntegerCoordinatesToDoubledGrid(pos.R, pos.S, pos.T);
    }

    /// <summary>
    /// Interpolates each axis in integers. The difference is multiplied by currentFrame before
    /// dividing by totalFrames, so the fraction is not lost early, but the division still truncates
    /// toward zero. A totalFrames of 0 throws DivideByZeroException. Example: 0 to 300 at frame 1
    /// of 4 gives 75, and 0 to 10 at frame 1 of 3 gives 3.
    /// </summary>
    public static HundredfoldIntPosition Lerp(HundredfoldIntPosition startValue, HundredfoldIntPosition endValue, int currentFrame, int totalFrames) {
        HundredfoldIntPosition res;
        res.R = startValue.R + (endValue.R - startValue.R) * currentFrame / totalFrames;
        res.S = startValue.S + (endValue.S - startValue.S) * currentFrame / totalFrames;
        res.T = startValue.T + (endValue.T - startValue.T) * currentFrame / totalFrames;
        return res;
    }

    /// <summary>
    /// Finds a doubled-grid cell outside the building's blocking rectangle, on the soldier's side
    /// of it, by stepping away from the nearest corner in the soldier's direction. The rectangle
    /// covers P from blockingStartP up to, but not including, start + blocking width, and the same
    /// for Q.
    /// </summary>
    public static DoubledGridPosition GetNearestNonBlockingGrid(LogicalUnit building, DoubledGridPosition soldier) {
        int blockingStartP, blockingStartQ;
        building.GetNaviGridBlockingStart(out blockingStartP, out blockingStartQ);
        int blockingEndPExclusive = blockingStartP + building.GetBlockingWidth();
        int blockingEndQExclusive = blockingStartQ + building.GetBlockingHeight();

        int crossTypeP;
        int crossTypeQ;
        int pDist;
        int qDist;
        // A soldier at or past the exclusive end is on the high side, and pDist counts the free
        // cells between it and the rectangle. Any P below the end is treated as the low side, with
        // pDist counting the cells up to blockingStartP. Example: with start 10 and width 4, P =
        // 16 is the high side with pDist 2, and P = 7 is the low side with pDist 2.
        if (soldier.P >= blockingEndPExclusive) {
            crossTypeP = 1;
            pDist = soldier.P - blockingEndPExclusive;
        } else {
            crossTypeP = -1;
            pDist = blockingStartP - soldier.P - 1;
        }

        if (soldier.Q >= blockingEndQExclusive) {
            crossTypeQ = 1;
            qDist = soldier.Q - blockingEndQExclusive;
        } else {
            crossTypeQ = -1;
            qDist = blockingStartQ - soldier.Q - 1;
        }

        // pOffset and qOffset are how far the result lies beyond the rectangle's edge on each
        // axis. A zero gap on one axis pushes the whole building size along the other axis, and
        // equal gaps take a diagonal of the smaller side.
        int pOffset = 0;
        int qOffset = 0;
        if (pDist == 0) {
            qOffset = building.GetBlockingHeight();
        } else {
            if (qDist == 0) {
                pOffset = building.GetBlockingWidth();
            } else {
                if (pDist == qDist) {
                    pOffset = Math.Min(building.GetBlockingWidth(), building.GetBlockingHeight());
                    qOffset = pOffset;
                } else {
                    // Otherwise the axis with the larger gap advances one cell at a time, and the
                    // other offset follows the gap ratio with rounding, until either offset
                    // reaches the building's width or height. Example: pDist 4, qDist 2 and a 3×3
                    // building step pOffset 1→q 1, 2→q 1, 3→q 2, then stop at (3, 2).
                    if (pDist > qDist) {
                        while (pOffset < building.GetBlockingWidth() && qOffset < building.GetBlockingHeight()) {
                            ++pOffset;
                            qOffset = (pOffset * qDist + pDist / 2) / pDist;
                        }
                    } else {
                        while (pOffset < building.GetBlockingWidth() && qOffset < building.GetBlockingHeight()) {
                            ++qOffset;
                            pOffset = (qOffset * pDist + qDist / 2) / qDist;
                        }
                    }
                }
            }
        }

        // Offsets are applied away from the rectangle. On the high side the first free cell is the
        // exclusive end, and on the low side it is blockingStartP − 1. Example: high side on both
        // axes with ends 14 and 20 and offsets (3, 2) gives (17, 22).
        DoubledGridPosition res;
        if (crossTypeP == 1) {
            res.P = blockingEndPExclusive + pOffset;
        } else {
            res.P = blockingStartP - pOffset - 1;
        }

        if (crossTypeQ == 1) {
            res.Q = blockingEndQExclusive + qOffset;
        } else {
            res.Q = blockingStartQ - qOffset - 1;
        }

        return res;
    }

    /// <summary>
    /// If the start's doubled cell is free, startPos is returned unchanged. Otherwise the code
    /// probes along the straight line toward endPos every 25 units, half a doubled cell, and
    /// returns the centre of the first free cell it finds. If no probe is free, endPos itself is
    /// returned.
    /// </summary>
    public static HundredfoldIntPosition GetFarthestNonBlockingGrid(HundredfoldIntPosition startPos, HundredfoldIntPosition endPos) {
        DoubledGridPosition doubledGridPos = ConvertHundredfoldIntegerCoordinatesToDoubledGrid(startPos);
        if (!LogicalNaviGrid.Instance.IsBlockedAt(doubledGridPos.P, doubledGridPos.Q)) {
            return startPos;
        }

        // The probe limit is the start-to-end length. When it is under 25, the loop does not run
        // and endPos is returned.
        int maxDist = (startPos - endPos).Get2dLengthInInt32();

        DoubledGridPosition doubledGridPos_i = new DoubledGridPosition();
        HundredfoldIntPosition hundredfoldIntPos_i = new HundredfoldIntPosition();
        vector vector_i = new vector();
        vector startPos_F = new vector(startPos);
        vector endPos_F = new vector(endPos);
        vector dir = endPos_F - startPos_F;
        dir.Normalize(LogicalCore.SMALL_NUMBER);
        int step = 25;
        int i = step;
        while (i <= maxDist) {
            vector_i.X = startPos_F.X + dir.X * i;
            vector_i.Y = startPos_F.Y + dir.Y * i;
            vector_i.Z = startPos_F.Z + dir.Z * i;

            // Probes use only R and S, with T forced to 0, when choosing which cell to test.
            hundredfoldIntPos_i.R = (int) vector_i.X;
            hundredfoldIntPos_i.S = (int) vector_i.Y;
            hundredfoldIntPos_i.T = 0;
            doubledGridPos_i = ConvertHundredfoldIntegerCoordinatesToDoubledGrid(hundredfoldIntPos_i);

            if (doubledGridPos_i.Q < 0 || doubledGridPos_i.Q >= DoubledGridHeight || doubledGridPos_i.P < 0 || doubledGridPos_i.P >= DoubledGridWidth) {
                break;
            }

            if (!LogicalNaviGrid.Instance.IsBlockedAt(doubledGridPos_i.P, doubledGridPos_i.Q)) {
                return ConvertDoubledGridToHundredfoldIntegerCoordinates(doubledGridPos_i);
            }

            i += step;
            // When a step overshoots the end, the final probe is pulled back to exactly maxDist so
            // the end point's cell is still tested once. Example: maxDist 60 probes 25, 50 and
            // then 60, and the loop exits at 85.
            if (i > maxDist && i < maxDist + step) {
                i = maxDist;
            }
        }
        return endPos;
    }

    /// <summary>
    /// Samples up to 1000 random cells. If none is free, the last sample is returned even though it
    /// is blocked, so the result cannot be assumed walkable.
    /// </summary>
    public static DoubledGridPosition GetRandomNonBlockingGridWithInRadiusLogically(DoubledGridPosition center, int radius) {
        DoubledGridPosition result = center;
        int iter = 1000;
        while (iter > 0) {
            --iter;
            result = GetRandomGridWithInRadiusLogically(center, radius);
            if (!LogicalNaviGrid.Instance.IsBlockedAt(result.P, result.Q)) {
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Mirror of the previous search, looking for a blocked cell. After 1000 misses the last,
    /// unblocked sample is returned.
    /// </summary>
    public static DoubledGridPosition GetRandomBlockingGridWithInRadiusLogically(DoubledGridPosition center, int radius) {
        DoubledGridPosition result = center;
        int iter = 1000;
        while (iter > 0) {
            --iter;
            result = GetRandomGridWithInRadiusLogically(center, radius);
            if (LogicalNaviGrid.Instance.IsBlockedAt(result.P, result.Q)) {
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Each axis gets an offset of NextUInt32(2·radius + 1) − radius; for example, radius 2 uses a
    /// bound of 5 shifted down by 2. Results off the map are clamped to the edge, so edge cells are
    /// picked more often near borders. Each call consumes two draws from the shared generator, so
    /// adding or removing calls shifts every later random value.
    /// </summary>
    public static DoubledGridPosition GetRandomGridWithInRadiusLogically(DoubledGridPosition center, int radius) {
        DoubledGridPosition result = center;
        result.P += (int) LogicalWorld.LogicalRandomNumberGenerator.NextUInt32((uint) (radius * 2 + 1)) - radius;
        result.Q += (int) LogicalWorld.LogicalRandomNumberGenerator.NextUInt32((uint) (radius * 2 + 1)) - radius;

        if (result.P < DoubledGridPMin) {
            result.P = DoubledGridPMin;
        }
        if (result.P > DoubledGridPMax) {
            result.P = DoubledGridPMax;
        }
        if (result.Q < DoubledGridQMin) {
            result.Q = DoubledGridQMin;
        }
        if (result.Q > DoubledGridQMax) {
            result.Q = DoubledGridQMax;
        }

        return result;
    }

    /// <summary>
    /// Chains the helpers. The actor's position gives a doubled cell, GetNearestNonBlockingGrid
    /// picks a cell beside targetUnit's blocking area on the actor's side, that cell's centre is
    /// taken, and the centre is then jittered by up to 25 units on R and S.
    /// </summary>
    public static HundredfoldIntPosition GetRandomPositionWithinRadiusLogically(HundredfoldIntPosition actorPos, LogicalUnit targetUnit) {
        HundredfoldIntPosition target_pos = new HundredfoldIntPosition();
        DoubledGridPosition inDoubled = ConvertHundredfoldIntegerCoordinatesToDoubledGrid(actorPos);
        DoubledGridPosition doubled = GetNearestNonBlockingGrid(targetUnit, inDoubled);
        target_pos = ConvertDoubledGridToHundredfoldIntegerCoordinates(doubled);
        target_pos = GetRandomPositionWithinRadiusLogically(target_pos, 25);
        return target_pos;
    }

    /// <summary>
    /// Same jitter scheme as the cell version, but in hundredfold units and clamped to 0..10000 on
    /// R and S; T is left as it was.
    /// </summary>
    public static HundredfoldIntPosition GetRandomPositionWithinRadiusLogically(HundredfoldIntPosition center, int radius) {
        HundredfoldIntPosition result = center;
        result.R += (int) LogicalWorld.LogicalRandomNumberGenerator.NextUInt32((uint) (radius * 2 + 1)) - radius;
        result.S += (int) LogicalWorld.LogicalRandomNumberGenerator.NextUInt32((uint) (radius * 2 + 1)) - radius;

        if (result.R < HundredfoldIntegerCoordinatesRMin) {
            result.R = HundredfoldIntegerCoordinatesRMin;
        }
        if (result.R > HundredfoldIntegerCoordinatesRMax) {
            result.R = HundredfoldIntegerCoordinatesRMax;
        }
        if (result.S < HundredfoldIntegerCoordinatesSMin) {
            result.S = HundredfoldIntegerCoordinatesSMin;
        }
        if (result.S > HundredfoldIntegerCoordinatesSMax) {
            result.S = HundredfoldIntegerCoordinatesSMax;
        }

        return result;
    }

    /// <summary>
    /// Treats (UnityX, UnityY) as a corner of the footprint, with the centre at that corner plus
    /// half the width and height. The axes are crossed: the x range is built around the Y centre
    /// using half the width, and the z range around the X centre using half the height. Example:
    /// corner (10, 20) with size 4×2 gives x 19..23 and z 11..13. The first assignments are
    /// overwritten before return.
    /// </summary>
    public static void GetCreateBuildingArea(int UnityX, int UnityY, int floorSpaceWidth, int floorSpaceHeight, out float xMin, out float xMax, out float zMin, out float zMax) {
        xMax = zMax = 0.0f;
        xMin = zMin = 1.0f;
        float posX = UnityX + floorSpaceWidth * 0.5f;
        float posY = UnityY + floorSpaceHeight * 0.5f;
        float disX = floorSpaceWidth * 0.5f;
        float disY = floorSpaceHeight * 0.5f;
        xMin = posY - disX;
        xMax = posY + disX;
        zMax = posX + disY;
        zMin = posX - disY;
    }

    /// <summary>
    /// Same crossed mapping as GetCreateBuildingArea, but (UnityX, UnityY) is already the centre.
    /// Example: (10, 20) with size 4×2 gives x 18..22 and z 9..11.
    /// </summary>
    public static void GetObstacleArea(int UnityX, int UnityY, int floorSpaceWidth, int floorSpaceHeight, out float xMin, out float xMax, out float zMin, out float zMax) {
        xMax = zMax = 0.0f;
        xMin = zMin = 1.0f;
        float posX = UnityX;
        float posY = UnityY;
        float disX = floorSpaceWidth * 0.5f;
        float disY = floorSpaceHeight * 0.5f;
        xMin = posY - disX;
        xMax = posY + disX;
        zMax = posX + disY;
        zMin = posX - disY;
    }

    /// <summary>
    /// Moves from the cell centre, 50·p + 25, to its low corner at 50·p, then adds a draw bounded
    /// by 49 on each axis, so the point stays within the cell's 50-unit span. Because the centre
    /// comes from ConvertDoubledGridToHundredfoldIntegerCoordinates, the cell is first clamped to
    /// the grid and island limits.
    /// </summary>
    public static HundredfoldIntPosition GetRandomPositionWithinDoubledGridLogically(DoubledGridPosition grid) {
        HundredfoldIntPosition result = ConvertDoubledGridToHundredfoldIntegerCoordinates(grid);
        result.R -= 25;
        result.S -= 25;
        result.R += (int) LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(49);
        result.S += (int) LogicalWorld.LogicalRandomNumberGenerator.NextUInt32(49);
        return result;
    }

    /// <summary>
    /// factor is not clamped, so values outside 0..1 extrapolate, and the result truncates toward
    /// zero. Example: 10 to 20 at 0.25 gives 12.5, returned as 12.
    /// </summary>
    public static int Lerp(int zeroValue, int oneValue, float factor) {
        return (int) (zeroValue + (oneValue - zeroValue) * factor);
    }

    public struct BaseGridPosition {
        public int P;
        public int Q;

        public BaseGridPosition(int p, int q) {
            P = p;
            Q = q;
        }

        public override string ToString() {
            return string.Format("[BaseGridPosition: P={0}, Q={1}]", P, Q);
        }
    }

    /// <summary>
    /// Cell index on the doubled grid, with value equality and a hash defined over P and Q.
    /// </summary>
    public struct DoubledGridPosition {
        public int P;
        public int Q;

        public DoubledGridPosition(int p, int q) {
            P = p;
            Q = q;
        }

        public override string ToString() {
            return string.Format("[DoubledGridPosition: P={0}, Q={1}]", P, Q);
        }

        /// <summary>
        /// Unboxing a null or a different type throws, and the catch turns that into false.
        /// </summary>
        public override bool Equals(object o) {
            try {
                return this == (DoubledGridPosition) o;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// The hash is Q·199 + P, using DoubledGridPMax as the multiplier, and equal positions
        /// always hash equally. Example: (3, 2) hashes to 2·199 + 3 = 401.
        /// </summary>
        public override int GetHashCode() {
            int hashCode = Q;
            hashCode = hashCode * LogicalCore.DoubledGridPMax + P;
            return hashCode;
        }

        public static bool operator ==(DoubledGridPosition pos1, DoubledGridPosition pos2) {
            return pos1.P == pos2.P && pos1.Q == pos2.Q;
        }

        public static bool operator !=(DoubledGridPosition pos1, DoubledGridPosition pos2) {
            return pos1.P != pos2.P || pos1.Q != pos2.Q;
        }
    }

    /// <summary>
    /// WithinMaxAttackRange is returned only when maxAttackRange is positive and the normal range
    /// test has failed.
    /// </summary>
    public enum AttackRangeTestResult {
        NotWithinAttackRange,
        WithinAttackRange,
        WithinMaxAttackRange,
    }

    /// <summary>
    /// Tests the source point against the target rectangle grown by the range, with rounded
    /// corners. Distances are measured from the rectangle centre on each axis. Inside the straight
    /// parts of the grown box the test passes, and in the corner zones the distance to the
    /// rectangle corner must be within the range. Half sizes use integer division, so odd widths
    /// lose half a unit.
    /// </summary>
    public static AttackRangeTestResult TestIfCanAttackUnit(int rectLeft, int rectTop, int rectWidth, int rectHeight, int sourcePosR, int sourcePosS, int attackRange, int maxAttackRange) {
        HundredfoldIntPosition distPos = default(HundredfoldIntPosition);
        distPos.R = Math.Abs(sourcePosR - rectLeft - rectWidth / 2);
        distPos.S = Math.Abs(sourcePosS - rectTop - rectHeight / 2);

        int halfRectWidth = rectWidth / 2;
        int attackRangeX = halfRectWidth + attackRange;
        int maxAttackRangeX = halfRectWidth + maxAttackRange;
        int halfRectHeight = rectHeight / 2;
        int attackRangeY = halfRectHeight + attackRange;
        int maxAttackRangeY = halfRectHeight + maxAttackRange;

        // A maxAttackRange of zero or less disables the extended range, so only WithinAttackRange
        // or NotWithinAttackRange can result.
        bool hasMaxAttackRange = maxAttackRange > 0;

        // When the extended range is enabled, this box check runs first, so the box grown by
        // maxAttackRange bounds both results even when attackRange is larger.
        if (hasMaxAttackRange) {
            if (distPos.R > maxAttackRangeX || distPos.S > maxAttackRangeY) {
                return AttackRangeTestResult.NotWithinAttackRange;
            }
        }

        // Worked example: a 200×100 rectangle at (0, 0) and source (250, 120) give axis distances
        // 150 and 70 against half sizes 100 and 50. With range 60 the box limits are 160 and 110,
        // the corner offsets are 50 and 20, and 2500 + 400 ≤ 3600, so the result is
        // WithinAttackRange.
        if (distPos.R <= attackRangeX && distPos.S <= attackRangeY) {
            // Being within the half size on either axis means the point faces a side of the
            // rectangle, where the box test alone decides.
            if (distPos.R <= halfRectWidth || distPos.S <= halfRectHeight) {
                return AttackRangeTestResult.WithinAttackRange;
            }

            int distRX = distPos.R - halfRectWidth;
            int distSY = distPos.S - halfRectHeight;
            int distSquare = distRX * distRX + distSY * distSY;
            int rangeSquare = attackRange * attackRange;
            if (distSquare <= rangeSquare) {
                return AttackRangeTestResult.WithinAttackRange;
            }
        }

        // Repeats the side-or-corner test with maxAttackRange. The box check for this range
        // already passed at the top, so a point facing a side qualifies directly.
        if (hasMaxAttackRange) {
            if (distPos.R <= halfRectWidth || distPos.S <= halfRectHeight) {
                return AttackRangeTestResult.WithinMaxAttackRange;
            }
            int maxDistRX = distPos.R - halfRectWidth;
            int maxDistSY = distPos.S - halfRectHeight;
            int maxDistSquare = maxDistRX * maxDistRX + maxDistSY * maxDistSY;
            int maxRangeSquare = maxAttackRange * maxAttackRange;
            if (maxDistSquare <= maxRangeSquare) {
                return AttackRangeTestResult.WithinMaxAttackRange;
            }
            return AttackRangeTestResult.NotWithinAttackRange;
        }

        return AttackRangeTestResult.NotWithinAttackRange;
    }

    /// <summary>
    /// Circle test on squared distances, inclusive at the boundary, with the target radius added to
    /// each range. Example: offsets 3 and 4 give 25, and range 3 with radius 2 also gives 25, so
    /// the result is WithinAttackRange.
    /// </summary>
    public static AttackRangeTestResult TestIfCanAttackUnitInRadius(int targetPosR, int targetPosS, int targetRadius, int sourcePosR, int sourcePosS, int attackRange, int maxAttackRange) {
        int dist = (sourcePosR - targetPosR) * (sourcePosR - targetPosR) + (sourcePosS - targetPosS) * (sourcePosS - targetPosS);
        if (dist <= (attackRange + targetRadius) * (attackRange + targetRadius)) {
            return AttackRangeTestResult.WithinAttackRange;
        }
        if (maxAttackRange > 0 && dist <= (maxAttackRange + targetRadius) * (maxAttackRange + targetRadius)) {
            return AttackRangeTestResult.WithinMaxAttackRange;
        }
        return AttackRangeTestResult.NotWithinAttackRange;
    }

    /// <summary>
    /// If min exceeds max the result is max, because the upper bound is applied last.
    /// </summary>
    public static float Clamp(float value, float min, float max) {
        value = Math.Max(value, min);
        value = Math.Min(value, max);
        return value;
    }

    /// <summary>
    /// Places two points at the start-to-target distance from startPos. leftTargetPos is the unit
    /// direction rotated by scanAngle through the LogicalMath cosine and sine. rightTargetPos is
    /// that point mirrored across the start-to-target line: mid_p is the left point's projection
    /// onto the line (distance · cos along the direction), and the mirror is 2·mid − left. T of
    /// both outputs is copied from targetPos.
    /// </summary>
    public static void ComputeStandGridByAngleW(int scanAngle, HundredfoldIntPosition startPos, HundredfoldIntPosition targetPos, out HundredfoldIntPosition rightTargetPos, out HundredfoldIntPosition leftTargetPos) {
        float dis = (startPos - targetPos).Get2dLengthInInt32();

        rightTargetPos = targetPos;
        leftTargetPos = targetPos;

        vector v3metrix_st = new vector(startPos);
        vector v3metrix_end = new vector(targetPos);
        vector v3metrix_dir = v3metrix_end - v3metrix_st;
        // v3metrix_normalize and v3metrix_dir are built and normalized identically, so both hold
        // the same unit direction.
        vector v3metrix_normalize = v3metrix_end - v3metrix_st;

        v3metrix_normalize.Normalize(LogicalCore.SMALL_NUMBER);
        v3metrix_dir.Normalize(LogicalCore.SMALL_NUMBER);
        float left_x = v3metrix_st.X + v3metrix_normalize.X * dis * (float) LogicalMath.CosDegInDouble(scanAngle) - v3metrix_normalize.Y * dis * (float) LogicalMath.SinDegInDouble(scanAngle);
        float left_y = v3metrix_st.Y + v3metrix_normalize.Y * dis * (float) LogicalMath.CosDegInDouble(scanAngle) + v3metrix_normalize.X * dis * (float) LogicalMath.SinDegInDouble(scanAngle);
        leftTargetPos.R = (int) left_x;
        leftTargetPos.S = (int) left_y;

        float cos_angle_a2 = (float) (dis * LogicalMath.CosDegInDouble(scanAngle));
        vector mid_p = v3metrix_st;
        mid_p.X += v3metrix_dir.X * cos_angle_a2;
        mid_p.Y += v3metrix_dir.Y * cos_angle_a2;
        // mid_p is truncated to int before doubling, so the mirrored point can differ by up to two
        // units from an exact reflection.
        rightTargetPos.R = 2 * (int) mid_p.X - leftTargetPos.R;
        rightTargetPos.S = 2 * (int) mid_p.Y - leftTargetPos.S;
    }

    /// <summary>
    /// Works on a vector relative to the origin. leftTargetPos is dir rotated by scanAngle, and
    /// rightTargetPos is the point reflection of left through dir's tip, 2·dir − left. Both outputs
    /// start from new positions, so their T stays zero. Example: an angle of 0 gives left and right
    /// both equal to dir, up to truncation.
    /// </summary>
    public static void ComputeStandGridByAngleW(int scanAngle, HundredfoldIntPosition dir, out HundredfoldIntPosition rightTargetPos, out HundredfoldIntPosition leftTargetPos) {
        leftTargetPos = new HundredfoldIntPosition();
        rightTargetPos = new HundredfoldIntPosition();

        float dis = dir.Get2dLengthInInt32();
        vector v3metrix_end = new vector(dir);
        v3metrix_end.Normalize(LogicalCore.SMALL_NUMBER);
        float left_x = v3metrix_end.X * dis * (float) LogicalMath.CosDegInDouble(scanAngle) - v3metrix_end.Y * dis * (float) LogicalMath.SinDegInDouble(scanAngle);
        float left_y = v3metrix_end.Y * dis * (float) LogicalMath.CosDegInDouble(scanAngle) + v3metrix_end.X * dis * (float) LogicalMath.SinDegInDouble(scanAngle);
        leftTargetPos.R = (int) left_x;
        leftTargetPos.S = (int) left_y;

        rightTargetPos.R = 2 * dir.R - leftTargetPos.R;
        rightTargetPos.S = 2 * dir.S - leftTargetPos.S;        
    }    

    /// <summary>
    /// Returns the angle in radians between two vectors, using acos of their normalized dot
    /// product. The cosine is clamped to −1..1 so float rounding cannot push acos out of its
    /// domain, and a zero-length vector returns −1.
    /// </summary>
    public static float Angle(HundredfoldIntPosition from, HundredfoldIntPosition to) {
        float fNumerator = from.S;
        float fDenominator = from.R;
        float tNumerator = to.S;
        float tDenominator = to.R;
        float denominator = (float) Math.Sqrt(fNumerator * fNumerator + fDenominator * fDenominator) * (float) Math.Sqrt(tNumerator * tNumerator + tDenominator * tDenominator);
        if (denominator == 0f) {
            return -1f;
        }
        float result = (float) Math.Acos(Clamp((fNumerator * tNumerator + fDenominator * tDenominator) / denominator, -1f, 1f));
        return result;
    }

    /// <summary>
    /// Same computation on the vectors from cen to first and from cen to second, giving the angle
    /// at cen.
    /// </summary>
    public static float Angle(HundredfoldIntPosition cen, HundredfoldIntPosition first, HundredfoldIntPosition second) {
        float fNumerator = first.R - cen.R;
        float fDenominator = first.S - cen.S;
        float tNumerator = second.R - cen.R;
        float tDenominator = second.S - cen.S;
        float denominator = (float) Math.Sqrt(fNumerator * fNumerator + fDenominator * fDenominator) * (float) Math.Sqrt(tNumerator * tNumerator + tDenominator * tDenominator);
        if (denominator == 0f) {
            return -1f;
        }
        float result = (float) Math.Acos(Clamp((fNumerator * tNumerator + fDenominator * tDenominator) / denominator, -1f, 1f));
        return result;
    }

    /// <summary>
    /// Builds an isosceles triangle with its apex at startPos. right is where a line from startPos,
    /// turned by angle away from the start-to-target direction, meets the line through targetPos
    /// perpendicular to that direction, and left is right mirrored through targetPos. Horizontal
    /// and vertical directions get their own branches because the slope would be zero or undefined.
    /// </summary>
    public static void ComputeTrianglePos(HundredfoldIntPosition startPos, HundredfoldIntPosition targetPos, int angle, out HundredfoldIntPosition left, out HundredfoldIntPosition right) {
        float k1, k2;
        float ang = 0f;
        HundredfoldIntPosition pos1 = new HundredfoldIntPosition(0, 0);
        HundredfoldIntPosition pos2 = new HundredfoldIntPosition(0, 0);
        // Example: start (0, 0), target (100, 0) and a tangent of 1 give right (100, −100) and
        // left (100, 100).
        if (targetPos.S == startPos.S) {
            ang = -(float) LogicalMath.TanDegInDouble(angle);
            pos2.R = targetPos.R;
            pos2.S = startPos.S + (int) (ang * (targetPos.R - startPos.R));
        } else if (targetPos.R == startPos.R) {
            ang = 1f / (float) LogicalMath.TanDegInDouble(angle);
            pos2.S = targetPos.S;
            pos2.R = startPos.R + (int) ((targetPos.S - startPos.S) / ang);
        } else {
            // k1 is the direction's slope and k2 the perpendicular slope through targetPos. ang =
            // (k1 − tan)/(1 + k1·tan) is the slope of the turned direction, and the R formula
            // solves the two line equations for their intersection.
            k1 = (float) (targetPos.S - startPos.S) / (float) (targetPos.R - startPos.R);
            k2 = -1 / k1;
            float tanvlu = (float) LogicalMath.TanDegInDouble(angle);
            ang = (k1 - tanvlu) / (1f + k1 * tanvlu);
            pos2.R = (int) ((targetPos.S - startPos.S + ang * startPos.R - k2 * targetPos.R) / (ang - k2));
            pos2.S = targetPos.S + (int) (k2 * (pos2.R - targetPos.R));
        }
        pos1.R = 2 * targetPos.R - pos2.R;
        pos1.S = 2 * targetPos.S - pos2.S;
        left = pos1;
        right = pos2;
    }

    /// <summary>
    /// Measures direct = right − left against the +R axis and reports 90 minus that angle in whole
    /// degrees: 90 when direct points along +R, 0 when it is perpendicular. Values strictly between
    /// 75 and 90 snap hRightPos onto left's S row at the same length and return 90. Values strictly
    /// between 0 and 15 snap it to the same length toward −S and return 0. Coincident points make
    /// Angle return −1, giving 90 − (−57) = 147, which is left unchanged.
    /// </summary>
    public static int AdjustAngle(ref HundredfoldIntPosition hLeftPos, ref HundredfoldIntPosition hRightPos) {
        HundredfoldIntPosition direct = hRightPos - hLeftPos;
        HundredfoldIntPosition CPos = new HundredfoldIntPosition(1, 0, 0);
        float vu = Angle(direct, CPos);
        // Example: direct (100, 20) is about 11.3 degrees from +R, so ang becomes 79 and the right
        // point moves to left + (length, 0).
        int ang = 90 - (int) ((vu / Math.PI) * 180);
        if (ang < 90 && ang > 75) {
            int dis = (hRightPos - hLeftPos).Get2dLengthInInt32();
            hRightPos.S = hLeftPos.S;
            hRightPos.R = hLeftPos.R + dis;
            ang = 90;
        } else if (ang > 0 && ang < 15) {
            int dis = (hRightPos - hLeftPos).Get2dLengthInInt32();
            hRightPos.R = hLeftPos.R;
            hRightPos.S = hLeftPos.S - dis;
            ang = 0;
        }
        return ang;
    }

    /// <summary>
    /// Tells which side of the line through inFrom and inTo the point lies on: 1 for smaller S than
    /// the line (smaller R for a vertical line), −1 for larger, and 0 when exactly on it. The
    /// general case compares against S = k·R + b in float, so only an exact float zero counts as on
    /// the line. Example: line (0, 0)–(100, 100) and point (100, 0) give −100, so the result is 1.
    /// </summary>
    public static int CalcPointBaseLinearEquation(HundredfoldIntPosition inPoint, HundredfoldIntPosition inFrom, HundredfoldIntPosition inTo) {
        if (inFrom.S == inTo.S) {
            if (inPoint.S < inFrom.S) {
                return 1;
            } else if (inPoint.S == inFrom.S) {
                return 0;
            } else {
                return -1;
            }
        }
        if (inFrom.R == inTo.R) {
            if (inPoint.R < inFrom.R) {
                return 1;
            } else if (inPoint.R == inFrom.R) {
                return 0;
            } else {
                return -1;
            }
        }
        float k = (float) (inFrom.S - inTo.S) / (float) (inFrom.R - inTo.R);
        float b = inFrom.S - k * inFrom.R;
        float result = inPoint.S - k * inPoint.R - b;
        if (result > 0) {
            return -1;
        } else if (result < 0) {
            return 1;
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Perpendicular distance to the infinite line through inFrom and inTo, truncated to int.
    /// Horizontal and vertical lines use the plain axis difference, which also covers inFrom equal
    /// to inTo. Example: line (0, 0)–(100, 100) and point (100, 0) give 100/√2 ≈ 70.7, returned as
    /// 70.
    /// </summary>
    public static int CalcPoint2LineDist(HundredfoldIntPosition inPoint, HundredfoldIntPosition inFrom, HundredfoldIntPosition inTo) {
        if (inFrom.S == inTo.S) {
            return Math.Abs(inPoint.S - inFrom.S);
        }
        if (inFrom.R == inTo.R) {
            return Math.Abs(inPoint.R - inFrom.R);
        }
        float k = (float) (inFrom.S - inTo.S) / (float) (inFrom.R - inTo.R);
        float b = inFrom.S - k * inFrom.R;
        int result = (int) Math.Abs((-k * inPoint.R + inPoint.S - b) / Math.Sqrt(k * k + 1));
        return result;
    }

    /// <summary>
    /// Returns the text before the first '(', or the whole name when there is none. Example:
    /// "Tower(2)" gives "Tower". A null unitName throws on Split.
    /// </summary>
    public static string GetOrgName(string unitName) {
        string[] strs = unitName.Split(new char[]{'('});
        if (strs.Length > 0) {
            return strs[0];
        } else {
            return string.Empty;
        }
    }
}
