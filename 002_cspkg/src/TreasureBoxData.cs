/// <summary>
/// Two plain data rows keyed by town hall level. TreasureBoxRemoveData holds the prices for
/// removing the first, second, third and fourth box, and TreasureBoxBuyAllData holds a single
/// buy-all price. The RemoveNBoxes getters return running totals of the per-box prices, so with
/// prices 10, 20, 30 and 40, removing three boxes costs 60 and removing all four costs 100.
/// </summary>
public class TreasureBoxRemoveData
{
    int townHallLevel;
    int firstRemovePrize;
    int secondRemovePrize;
    int thirdRemovePrize;
    int forthRemovePrize;

    public TreasureBoxRemoveData(){ }

    public int TownHallLevel
    {
        get { return townHallLevel; }
        set { townHallLevel = value; }
    }

    public int FirstRemovePrize
    {
        get { return firstRemovePrize; }
        set { firstRemovePrize = value; }
    }

    public int SecondRemovePrize
    {
        get { return secondRemovePrize; }
        set { secondRemovePrize = value; }
    }

    public int ThirdRemovePrize
    {
        get { return thirdRemovePrize; }
        set { thirdRemovePrize = value; }
    }

    public int ForthRemovePrize
    {
        get { return forthRemovePrize; }
        set { forthRemovePrize = value; }
    }

    /// <summary>
    /// Returns only the first price; the getters below add the prices of later boxes.
    /// </summary>
    public int RemoveOneBoxPrice
    {
        get
        {
            return firstRemovePrize;
        }
    }

    public int RemoveTwoBoxesPrice
    {
        get
        {
            return firstRemovePrize + secondRemovePrize;
        }
    }

    public int RemoveThreeBoxesPrice
    {
        get
        {
            return firstRemovePrize + secondRemovePrize + thirdRemovePrize;
        }
    }

    public int RemoveFourBoxesPrice
    {
        get
        {
            return firstRemovePrize + secondRemovePrize + thirdRemovePrize + forthRemovePrize;
        }
    }
}

public class TreasureBoxBuyAllData
{
    int townHallLevel;
    int buyAllPrize;

    public TreasureBoxBuyAllData() { }

    public int TownHallLevel
    {
        get { return townHallLevel; }
        set { townHallLevel = value; }
    }

    public int BuyAllPrize
    {
        get { return buyAllPrize; }
        set { buyAllPrize = value; }
    }
}
