/*
 * Describes one registration reward entry with per-resource amounts. GetReward picks a single
 * reward from it by fixed priority: gold, wood, stone, metal, diamond, then prop.
 */
using System.Security.Cryptography;
using UnityEngine;

public class RegistrationData
{
    public int DateInt = 0;
    public int RegistrationId = 0;
    public int RewardGoldNum = 0;
    public int RewardWoodNum = 0;
    public int RewardStoneNum = 0;
    public int RewardMetalNum = 0;
    public int RewardDiamondNum = 0;
    public string RewardPropId = null;
    public int RewardPropNum = 0;

    public RegistrationData()
    {
    }

    public void GetReward(ref EResourceType rewardType, ref int rewardNum, ref string rewardPropId)
    {
        // rewardPropId is always cleared, but rewardType and rewardNum are left unchanged when
        // every amount is zero or below, so callers should preset them. Example: gold 0, wood 50
        // and diamond 10 yields Wood with 50.
        rewardPropId = null;
        if (RewardGoldNum > 0)
        {
            rewardType = EResourceType.Gold;
            rewardNum = RewardGoldNum;
        }
        else if (RewardWoodNum > 0)
        {
            rewardType = EResourceType.Wood;
            rewardNum = RewardWoodNum;
        }
        else if (RewardStoneNum > 0)
        {
            rewardType = EResourceType.Stone;
            rewardNum = RewardStoneNum;
        }
        else if (RewardMetalNum > 0)
        {
            rewardType = EResourceType.Metal;
            rewardNum = RewardMetalNum;
        }
        else if (RewardDiamondNum > 0)
        {
            rewardType = EResourceType.Diamond;
            rewardNum = RewardDiamondNum;
        }
        else if (RewardPropNum > 0)
        {
            // A prop reward uses EResourceType.None as its type and passes the prop id out
            // separately.
            rewardType = EResourceType.None;
            rewardNum = RewardPropNum;
            rewardPropId = RewardPropId;
        }
    }
}
