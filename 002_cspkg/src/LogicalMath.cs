using UnityEngine;

public partial class LogicalMath
{
    /// <summary>
    /// Static readonly fields with no initializers shown here, so their values and the table
    /// contents are set elsewhere in this partial class, such as a static constructor.
    /// </summary>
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

    /// <summary>
    /// The class holds only static state, so instances carry no data.
    /// </summary>
    public LogicalMath()
    {
    }
}
