/*
 * Integer 3D position with fields R, S and T, stored as a serializable value type. It supports
 * adding and subtracting component by component, exact equality on all three fields, and rounded
 * 2D (R, S) and 3D lengths. Equals goes through the == operator, and GetHashCode folds the three
 * fields together using two size constants from LogicalCore.
 */
using System;
using UnityEngine;

[Serializable]
public struct HundredfoldIntPosition
{
    public HundredfoldIntPosition(int r, int s, int t)
    {
        R = r;
        S = s;
        T = t;
    }
    /// <summary>
    /// The two-argument form leaves T at 0, so it compares equal to the three-argument form with t
    /// = 0.
    /// </summary>
    public HundredfoldIntPosition(int r, int s)
    {
        R = r;
        S = s;
        T = 0;
    }

    /// <summary>
    /// A boxed HundredfoldIntPosition compares field by field. Any other type makes the cast throw
    /// InvalidCastException, and null makes unboxing throw NullReferenceException; both are caught
    /// and give false.
    /// </summary>
    public override bool Equals(object o) 
    {
        try
        {
            return (this == (HundredfoldIntPosition)o);
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Folds as T, then times SMax plus S, then times RMax plus R. Arithmetic is unchecked by
    /// default, so large values wrap instead of throwing.
    /// </summary>
    public override int GetHashCode()
    {
        int result = T;
        result = result * LogicalCore.HundredfoldIntegerCoordinatesSMax + S;
        result = result * LogicalCore.HundredfoldIntegerCoordinatesRMax + R;
        return result;
    }

    /// <summary>
    /// Adding 0.5 before truncating rounds these non-negative lengths to the nearest integer. (3,
    /// 4) gives 5, and (1, 1) gives sqrt 2 ≈ 1.414, which becomes 1.
    /// </summary>
    public int Get2dLengthInInt32()
    {
        double len = (R * R + S * S);
        double len2 = System.Math.Sqrt(len);

        return (int)(len2 + 0.5);
    }

    /// <summary>
    /// Use this instead of Get2dLengthInInt32 when only comparing distances, since it skips the
    /// square root and the rounding.
    /// </summary>
    public int Get2dLengthSquared()
    {
        return (R * R + S * S);
    }
    public int Get3dLengthInInt32()
    {
        float len = (float)(R * R + S * S + T * T);
        float len2 = (float)(System.Math.Sqrt(len));

        return (int)(len2 + 0.5f);
    }

    public int R;
    public int S;
    public int T;

    public override string ToString()
    {
        return string.Format("[HundredfoldIntPosition: R={0}, S={1}, T={2}]", R, S, T);
    }

    public static HundredfoldIntPosition operator +(
                            HundredfoldIntPosition pos1,
                            HundredfoldIntPosition pos2)
    {
        return new HundredfoldIntPosition(
                    pos1.R + pos2.R,
                    pos1.S + pos2.S,
                    pos1.T + pos2.T);
    }

    public static HundredfoldIntPosition operator -(
                            HundredfoldIntPosition pos1,
                            HundredfoldIntPosition pos2)
    {
        return new HundredfoldIntPosition(
                    pos1.R - pos2.R,
                    pos1.S - pos2.S,
                    pos1.T - pos2.T);
    }

    public static bool operator ==(
                            HundredfoldIntPosition pos1,
                            HundredfoldIntPosition pos2)
    {
        return (pos1.R == pos2.R) && (pos1.S == pos2.S) && (pos1.T == pos2.T);
    }

    public static bool operator !=(
                            HundredfoldIntPosition pos1,
                            HundredfoldIntPosition pos2)
    {
        return (pos1.R != pos2.R) || (pos1.S != pos2.S) || !(pos1.T == pos2.T);
    }
}
