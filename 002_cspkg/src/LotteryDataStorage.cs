/*
 * Holds the lottery counters and the items from the latest draw, copied from server responses.
 * GetLotteryHistoryInfo refreshes only the count and the two end times. GetLotteryResult refreshes
 * those as well, then rebuilds the prop, hero and present lists and records each drawn hero in the
 * officer data.
 */
using msg;
using System.Collections.Generic;

public class LotteryPropItem
{
    public int propID;
    public int propNum;
    public bool isTransformed;
}

public class LotteryHeroItem
{
    public int heroID;
    public int heroNum;
}

public class LotteryDataStorage: IDataStore
{
    /// <summary>
    /// Static but not readonly, so its value can be reassigned at runtime and is shared by all
    /// instances.
    /// </summary>
    public static int MAX_CURRENCY_FREE_LOTTERY_TIMES = 5;

    public const int PRESENT_PROP_ID = 21000000;

    /// <summary>
    /// Int codes named for free or paid, one or ten draws, and currency or diamond. The three int
    /// fields below are named for the same choices.
    /// </summary>
    public static readonly int IS_FREE = 1;
    public static readonly int NOT_FREE = 0;

    public static readonly int TRY_ONCE = 1;
    public static readonly int TRY_TEN_TIMES = 2;

    public static readonly int CURRENCY_LOTTERY = 1;
    public static readonly int DIAMOND_LOTTERY = 2;

    public static readonly int CURRENCY_TRY_ONCE_COST = 10000;
    public static readonly int CURRENCY_TRY_TEN_TIMES_COST = 90000;

    public static readonly int DIAMOND_TRY_ONCE_COST = 288;
    public static readonly int DIAMOND_TRY_TEN_TIMES_COST = 2590;

    /// <summary>
    /// Copied straight from the server's LotteryCount, CurrencyEndTime and DiamondEndTime in both
    /// handlers.
    /// </summary>
    public int currencyLotteryTimes;
    public ulong currencyLotteryEndTime;
    public ulong diamondLotteryEndTime;

    public List<LotteryPropItem> props;
    public List<LotteryHeroItem> heroes;
    public List<LotteryPropItem> presentProps;

    public int isFree;
    public int oneOrTen;
    public int currencyOrDiamond;

    public LotteryDataStorage()
    {
        currencyLotteryTimes = 0;
        currencyLotteryEndTime = 0;
        diamondLotteryEndTime = 0;

        props = new List<LotteryPropItem>();
        heroes = new List<LotteryHeroItem>();
        presentProps = new List<LotteryPropItem>();
    }

    /// <summary>
    /// Updates only the count and end times. It leaves the item lists from the last draw in place.
    /// </summary>
    public void GetLotteryHistoryInfo(msg.CSLotteryInfoRes data)
    {
        currencyLotteryTimes = data.LotteryCount;
        currencyLotteryEndTime = data.CurrencyEndTime;
        diamondLotteryEndTime = data.DiamondEndTime;
    }

    public void GetLotteryResult(msg.CSLotteryRes data)
    {
        currencyLotteryTimes = data.LotteryCount;
        currencyLotteryEndTime = data.CurrencyEndTime;
        diamondLotteryEndTime = data.DiamondEndTime;

        // All three lists are cleared first, so a response with null or empty lists leaves them
        // empty rather than holding the previous draw.
        props.Clear();
        heroes.Clear();
        presentProps.Clear();

        if (data.props != null && data.props.Count > 0)
        {
            for (int i = 0, iCount = data.props.Count; i < iCount; i++)
            {
                msg.PropItem propItem = data.props[i];

                LotteryPropItem lotteryProp = new LotteryPropItem();
                lotteryProp.propID = propItem.PropId;
                lotteryProp.propNum = propItem.PropNum;
                // Any nonzero isTransform counts as transformed.
                lotteryProp.isTransformed = propItem.isTransform == 0 ? false : true;
                props.Add(lotteryProp);
            }
        }

        // Get Hero
        if (data.heros != null && data.heros.Count > 0)
        {
            for (int i = 0, iCount = data.heros.Count; i < iCount; i++)
            {
                HeroItem heroItem = data.heros[i];

                LotteryHeroItem lotteryHero = new LotteryHeroItem();
                lotteryHero.heroID = heroItem.HeroId;
                // Each hero entry counts as one, so the same hero drawn twice appears as two
                // separate rows.
                lotteryHero.heroNum = 1;
                heroes.Add(lotteryHero);

                // Update Local Cnt
                if (DataManager.Instance.officerData != null)
                {
                    // Runs once per hero entry, so duplicates update the recruit data once each.
                    DataManager.Instance.officerData.UpdateOneRecruitOfficerData(lotteryHero.heroID);
                }
            }
        }

        // Get Present
        if (data.presents != null && data.presents.Count > 0)
        {
            for (int i = 0, iCount = data.presents.Count; i < iCount; i++)
            {
                msg.PropItem propItem = data.presents[i];

                LotteryPropItem lotteryProp = new LotteryPropItem();
                lotteryProp.propID = propItem.PropId;
                lotteryProp.propNum = propItem.PropNum;
                lotteryProp.isTransformed = propItem.isTransform == 0 ? false : true; ;
                presentProps.Add(lotteryProp);
            }
        }
    }
    public void Init()
    {
    }

    public void Reset()
    {
    }

    public void Shutdown()
    {
    }
}
