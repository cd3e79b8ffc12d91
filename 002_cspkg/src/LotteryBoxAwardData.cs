/*
 * Holds one lottery-box reward as a resource type and a quantity, both passed to the constructor
 * and readable and writable afterwards through properties.
 */
using UnityEngine;

public class LotteryBoxAwardData
{
    private EResourceType lotteryBoxAwardType;

    public EResourceType LotteryBoxAwardType
    {
        get { return lotteryBoxAwardType; }
        set { lotteryBoxAwardType = value; }
    }

    private long lotteryBoxAwardQuantity;

    public long LotteryBoxAwardQuantity
    {
        get { return lotteryBoxAwardQuantity; }
        set { lotteryBoxAwardQuantity = value; }
    }

    public LotteryBoxAwardData(EResourceType inLotteryBoxAwardType, long inLotteryBoxAwardQuantity)
    {
        lotteryBoxAwardType = inLotteryBoxAwardType;
        lotteryBoxAwardQuantity = inLotteryBoxAwardQuantity;
    }
}
