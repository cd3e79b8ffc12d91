/// <summary>
/// Holds one casualty entry: a type code, a count, a level that defaults to 1 and a soldier flag
/// that defaults to true, all set by the constructor.
/// </summary>
public class Casualty
{
    private int     _casualtyType  = 0;
    private int     _count         = 0; // 伤亡数量
    private int     _level         = 1; // 当前等级
    private bool    _isSoldier     = true; // true:小兵 false:英雄

	public Casualty(int type, int count, int level = 1, bool isSoldier = true)
    {
        _casualtyType = type;
        _count        = count;
        _level        = level;
        _isSoldier    = isSoldier;
    }

    public int CasualtyType
    {
        get
        {
            return _casualtyType;
        }

        set
        {
            _casualtyType = value;
        }
    }

    public int Count
    {
        get
        {
            return _count;
        }

        set
        {
            _count = value;
        }
    }

    public int Level
    {
        get
        {
            return _level;
        }

        set
        {
            _level = value;
        }
    }

    public bool IsSoldier()
    {
        return _isSoldier;
    }

    /// <summary>
    /// Decided from the type code through LogicalTypes, not from the flag that IsSoldier returns,
    /// so the two answers are computed independently.
    /// </summary>
    public bool IsHero()
    {
        return LogicalTypes.IsHero(_casualtyType);
    }
}
