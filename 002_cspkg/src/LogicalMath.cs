/*
 * Trigonometry by lookup table: the static constructor fills fixed tables once, and each public
 * method turns its argument into a table index by rounding. Results therefore step in 0.1 degree
 * for sin, cos and tan and in 0.001 of ratio for the inverse functions. Any angle wraps into one
 * turn, and ratios are clamped.
 */
using UnityEngine;

public partial class LogicalMath
{
    public static readonly double PI_DOUBLE;

    public static readonly double PI_DOUBLE_OVER_TWO;

    public static readonly double PI_DOUBLE_OVER_FOUR;

    public static readonly int TriFuncTableLength;

    public static readonly int InvTriFuncTableLength;

    protected static readonly double[] acosDegreeDouble;

    protected static readonly double[] acosRadiusDouble;

    protected static readonly double[] asinDegreeDouble;

    protected static readonly double[] asinRadiusDouble;

    protected static readonly double[] atanDegreeDouble;

    protected static readonly double[] atanRadianDouble;

    protected static readonly double[] cosDouble;

    protected static readonly double[] sinDouble;

    protected static readonly double[] tanDouble;

    public LogicalMath()
    {
    }

    // Tables in tenths of a degree (sin, cos, tan over 0..360) and in thousandths (acos, asin, atan
    // over -1..1), so that every peer reads the same values.
    static LogicalMath()
    {
        PI_DOUBLE = System.Math.PI; PI_DOUBLE_OVER_TWO = PI_DOUBLE / 2; PI_DOUBLE_OVER_FOUR = PI_DOUBLE / 4;
        // 3600 entries give one per tenth of a degree; 2001 entries cover -1 to 1 in steps of
        // 0.001, including both ends.
        TriFuncTableLength = 3600; InvTriFuncTableLength = 2001;
        sinDouble = new double[TriFuncTableLength]; cosDouble = new double[TriFuncTableLength]; tanDouble = new double[TriFuncTableLength];
        for (int i = 0; i < TriFuncTableLength; ++i)
        {
            // Index i is i tenths of a degree, so i = 900 gives PI/2.
            double rad = i * PI_DOUBLE / 1800;
            sinDouble[i] = System.Math.Sin(rad); cosDouble[i] = System.Math.Cos(rad); tanDouble[i] = System.Math.Tan(rad);
        }
        acosRadiusDouble = new double[InvTriFuncTableLength]; asinRadiusDouble = new double[InvTriFuncTableLength]; atanRadianDouble = new double[InvTriFuncTableLength];
        acosDegreeDouble = new double[InvTriFuncTableLength]; asinDegreeDouble = new double[InvTriFuncTableLength]; atanDegreeDouble = new double[InvTriFuncTableLength];
        for (int i = 0; i < InvTriFuncTableLength; ++i)
        {
            // Maps index 0..2000 onto -1..1, so i = 1500 gives 0.5.
            double v = (i - 1000) / 1000.0;
            acosRadiusDouble[i] = System.Math.Acos(v); asinRadiusDouble[i] = System.Math.Asin(v); atanRadianDouble[i] = System.Math.Atan(v);
            acosDegreeDouble[i] = acosRadiusDouble[i] * 180 / PI_DOUBLE; asinDegreeDouble[i] = asinRadiusDouble[i] * 180 / PI_DOUBLE; atanDegreeDouble[i] = atanRadianDouble[i] * 180 / PI_DOUBLE;
        }
    }

    private static int DegreeIndex(double degree)
    {
        // Math.Round rounds ties to even. For example -45 degrees gives -450 % 3600 = -450, and
        // 359.96 gives 3600 % 3600 = 0.
        int index = (int)System.Math.Round(degree * 10) % TriFuncTableLength;
        // C# % keeps the sign of the dividend, so negatives are shifted up one turn: -450 becomes
        // 3150.
        return index < 0 ? index + TriFuncTableLength : index;
    }

    private static int RatioIndex(double ratio)
    {
        // The ratio is clamped first, so 1.2 reads index 2000 and 0.5 reads (0.5 + 1) * 1000 =
        // 1500.
        return (int)System.Math.Round((System.Math.Max(-1.0, System.Math.Min(1.0, ratio)) + 1) * 1000);
    }

    public static double SinDegInDouble(double degree) { return sinDouble[DegreeIndex(degree)]; }
    public static double CosDegInDouble(double degree) { return cosDouble[DegreeIndex(degree)]; }
    /// <summary>
    /// At 90 and 270 degrees the entry is a very large finite number, because PI/2 is not exact in
    /// double.
    /// </summary>
    public static double TanDegInDouble(double degree) { return tanDouble[DegreeIndex(degree)]; }
    public static double CosRadInDouble(double radian) { return CosDegInDouble(radian * 180 / PI_DOUBLE); }
    /// <summary>Angle in degrees, 0 to 180; the ratio is clamped to -1..1.</summary>
    public static double AcosDegInDouble(double ratio) { return acosDegreeDouble[RatioIndex(ratio)]; }
    /// <summary>Angle in degrees, -90 to 90; beyond -1..1 it uses atan(x) = ±90 - atan(1/x).</summary>
    public static double AtanDegInDouble(double ratio)
    {
        // For ratio 2, atan(0.5) reads index 1500, about 26.57, so the result is about 63.43.
        if (ratio > 1) return 90 - atanDegreeDouble[RatioIndex(1 / ratio)];
        if (ratio < -1) return -90 - atanDegreeDouble[RatioIndex(1 / ratio)];
        return atanDegreeDouble[RatioIndex(ratio)];
    }
}
