/// <summary>
/// Holds one reward entry of a given resource type, split into normal, lottery and additional
/// amounts, with ItemCount kept as the total of the three.
/// </summary>
public class AwardItem
{
    private EResourceType _AwardItemType;       //奖励道具类型
    private int _ItemCount;                     //奖励道具数量
    private int _normalAwardCount;              //正常奖励数量
    private long _lotteryAwardCount;            //彩票奖励数量
    private int _additionAwardCount;            //额外的彩票奖励数量

    public EResourceType AwardItemType
    {
        get { return _AwardItemType; }
        set { _AwardItemType = value; }
    }

    public int ItemCount
    {
        get { return _ItemCount; }
        set { _ItemCount = value; }
    }

    public int NormalAwardCount
    {
        get { return _normalAwardCount; }
        set { _normalAwardCount = value; }
    }

    public long LotteryAwardCount
    {
        get { return _lotteryAwardCount; }
        set { _lotteryAwardCount = value; }
    }

    public int AdditionAwardCount
    {
        get { return _additionAwardCount; }
        set { _additionAwardCount = value; }
    }

    public AwardItem(EResourceType type, int normalAwardCount, long lotteryAwardCount = 0, int additionAwardCount = 0)
    {
        _AwardItemType = type;
        _normalAwardCount = normalAwardCount;
        _lotteryAwardCount = lotteryAwardCount;
        _additionAwardCount = additionAwardCount;
        // The total is computed only here, so later writes to the part properties do not change
        // ItemCount. Example: normal 10, lottery 5 and additional 2 give ItemCount 17.
        _ItemCount = _normalAwardCount + (int)_lotteryAwardCount + _additionAwardCount;
    }
}
