/*
 * Keeps client-side copies of the server's activity records. ActivityGroupData holds one group's
 * claim levels, progress and display order, and ActivityInfoData holds one level's target value
 * and rewards. Both are filled from msg.ActivityInfo and both sort by Order through CompareTo. A
 * group decides whether a reward can be claimed now by combining its server levels with the clock
 * from OnlineClient and the level list that LogicalActivityData keeps for its group type. An info
 * exposes its rewards as a compact index sequence, so GetRewardTypeCount and GetReward must test
 * the same conditions; localized target names and value formats are cached in static dictionaries
 * filled on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 活动（如冲关奖励开宝箱）
/// </summary>
public class ActivityGroupData : IComparable
{
    #region 和服务器保持一致的群组类型

    /// <summary>
    /// 没有活动类型的ID
    /// </summary>
    public const int GROUPTYPE_NONE = 0;

    /// <summary>
    /// 登录活动类型的ID
    /// </summary>
    public const int GROUPTYPE_LOGIN = 1;

    /// <summary>
    /// 胜点活动类型的ID
    /// </summary>
    public const int GROUPTYPE_VICTORYPOINT = 2;

    /// <summary>
    /// 购买足够物资掠夺对方
    /// </summary>
    public const int GROUPTYPE_BUY = 3;

    /// <summary>
    /// 合成64经验宝石活动类型的ID
    /// </summary>
    public const int GROUPTYPE_EXP_UPGRADE = 4;

    /// <summary>
    /// 领取体力的活动类型的ID
    /// </summary>
    public const int GROUPTYPE_STAMINA_CLAIM = 5;

    /// <summary>
    /// 镶嵌所有宝石到武将身上活动类型的ID
    /// </summary>
    public const int GROUPTYPE_MILITARY_OFFICER_UPGRADE = 6;

    /// <summary>
    /// 镶嵌所有宝石到臣子身上活动类型的ID
    /// </summary>
    public const int GROUPTYPE_CIVIL_OFFICER_UPGRADE = 7;

    /// <summary>
    /// 添加好友活动类型的ID
    /// </summary>
    public const int GROUPTYPE_ADDFRIENDS = 8;

    /// <summary>
    /// 在线时长活动类型的ID
    /// </summary>
    public const int GROUPTYPE_ONLINE_TIME_CLAIM = 9;

    /// <summary>
    /// 累计赢取回合活动类型的ID
    /// </summary>
    public const int GROUPTYPE_WINCOUNT = 10;

    /// <summary>
    /// 累计赢取PK活动类型的ID
    /// </summary>
    public const int GROUPTYPE_PKCOUNT = 11;

    /// <summary>
    /// 无尽挑战取PK活动类型的ID
    /// </summary>
    public const int GROUPTYPE_ENDLESS_WINCOUNT = 12;

    /// <summary>
    /// 每日活动类型的ID
    /// </summary>
    public const int GROUPTYPE_WEEKDAY = 13;

    /// <summary>
    /// 新手礼包活动类型的ID
    /// </summary>
    public const int GROUPTYPE_NEWBIE_GIFTS = 14;

    /// <summary>
    /// 对应的是swf中的frame值
    /// </summary>
    public const int GROUPTYPE_MAX = 14;
    #endregion

    #region 服务器给的类型标识

    /// <summary>
    /// 没有活动标识
    /// </summary>
    public const int MARKTYPE_NONE = 0;

    /// <summary>
    /// 有HOT标识的活动
    /// </summary>
    public const int MARKTYPE_HOT = 1;

    /// <summary>
    /// 有限时标识的活动.  
    /// 例如限时一周
    /// </summary>
    public const int MARKTYPE_TIMELIMITED = 2;

    /// <summary>
    /// 有提前预报标识的活动. 
    /// 例如会在“7月16日开始”，那么在7月16日这一天以前，它都是有预告标识的活动
    /// </summary>
    public const int MARKTYPE_FORECAST = 3;

    /// <summary>
    /// 有每日标识的活动. 
    /// 例如该活动每日可进行
    /// </summary>
    public const int MARKTYPE_DAILY = 4;
    #endregion

    /// <summary>
    /// 第一个字发ID
    /// </summary>
    public int GroupType;

    /// <summary>
    /// 开始时间
    /// </summary>
    public ulong StartTimestamp;

    /// <summary>
    /// 结束时间
    /// </summary>
    public ulong EndTimestamp;

    /// <summary>
    /// 当前领取到的等级
    /// </summary>
    public int UserClaimedLevel;

    /// <summary>
    /// 可领取的等级
    /// </summary>
    public int UserCanClaimLevel;

    /// <summary>
    /// 完成进度。在服务器开启宝箱后，客户端应该修改这个属性
    /// </summary>
    public int UserProgress;

    /// <summary>
    /// 进度更新的时间。事实上是活动初始化的时间
    /// </summary>
    public uint UserProgressReceivedTime;

    /// <summary>
    /// 排序
    /// </summary>
    public int Order;

    /// <summary>
    /// 类型标识的类别
    /// </summary>
    public int MarkType;

    /// <summary>
    /// 目标值文本格式
    /// </summary>
    private static Dictionary<int, string> TargetValues;

    /// <summary>
    /// Leaves every field at its default, so GroupType is GROUPTYPE_NONE and GetTargetName finds no
    /// entry for it until fields are set.
    /// </summary>
    public ActivityGroupData()
    {}

    /// <summary>
    /// Copies the group-level fields from one server record; LogicalActivityData passes the first
    /// record it sees for each group type. The server time stamped at the end is the base that
    /// canClaimReward adds elapsed time to for online-time groups, so rebuilding a group restarts
    /// that count from the server's progress value.
    /// </summary>
    public ActivityGroupData(msg.ActivityInfo activityInfo)
    {
        this.GroupType = activityInfo.ActivityGroupId;
        this.StartTimestamp = activityInfo.StartTime;
        this.EndTimestamp = activityInfo.EndTime;
        this.UserClaimedLevel = activityInfo.AwardNum;
        this.UserCanClaimLevel = activityInfo.Nowlevel;
        this.Order = activityInfo.Order;
        this.MarkType = activityInfo.Type;
        this.UserProgress = activityInfo.Progress;

        this.UserProgressReceivedTime = OnlineClient.Instance.GetServerTime();
    }

    #region 目标描述的内容

    /// <summary>
    /// 文本名称
    /// </summary>
    private static Dictionary<int, string> TargetNames = null;

    /// <summary>
    /// 比较方法
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public int CompareTo(object obj)
    {
        // Orders ascending by Order, as List.Sort uses it for ActivityList_ActivityGroups; the
        // argument must be an ActivityGroupData.
        ActivityGroupData act = obj as ActivityGroupData;
        return this.Order.CompareTo(act.Order);
    }

    /// <summary>
    /// The table is static and shared by all groups: the first call fills it with one localized
    /// text per type id from 1 up to but not including GROUPTYPE_MAX, and later calls only read it.
    /// A type with no entry, such as GROUPTYPE_NONE, yields null. Shutdown clears the table so the
    /// next call rebuilds it.
    /// </summary>
    public string GetTargetName()
    {
        string result = null;
        if (TargetNames == null)
        {
            TargetNames = new Dictionary<int, string>();
            for (int i = 1; i < GROUPTYPE_MAX; i++)
            {
                TargetNames.Add(i, L10NUtil.GetText(string.Format("TID_ACTIVITY_ITEM_{0}_TARGETNAME", i)));
            }
        }

        if (TargetNames != null && TargetNames.ContainsKey(this.GroupType))
        {
            result = TargetNames[this.GroupType];
        }
        return result;
    }

    /// <summary>
    /// Builds the display text for a target value. The number is converted first: online-time
    /// groups divide by 60 and round up, so 90 becomes "2" and 121 becomes "3". If the type's
    /// localized format is non-empty, its "&lt;number&gt;" placeholder is replaced by that text
    /// through StringUtil.ReplaceString; otherwise the bare number is returned.
    /// </summary>
    public string GetFormattedTargetValue(int targetValue)
    {
        string result = targetValue.ToString();
        switch (this.GroupType)
        {
            case GROUPTYPE_ONLINE_TIME_CLAIM:
                result = Mathf.CeilToInt(targetValue / 60f).ToString();
                break;
        }

        // This format table covers type ids 1 through GROUPTYPE_MAX inclusive and is filled only
        // once.
        if (TargetValues == null)
        {
            TargetValues = new Dictionary<int, string>();
            for (int i = 1; i <= GROUPTYPE_MAX; i++)
            {
                TargetValues.Add(i, L10NUtil.GetText(string.Format("TID_ACTIVITY_ITEM_{0}_TARGETVALUE", i)));
            }
        }

        if (TargetValues != null && TargetValues.ContainsKey(this.GroupType))
        {
            string targetValueFormat = TargetValues[this.GroupType];
            if (!string.IsNullOrEmpty(targetValueFormat))
            {
                result = StringUtil.ReplaceString(targetValueFormat, "<number>", result);
            }
        }

        return result;
    }

    /// <summary>
    /// 判断是否还可以领取该分组中的奖励内容
    /// </summary>
    /// <returns></returns>
    public bool canClaimReward()
    {
        // Only newbie-gift, online-time and stamina groups can report true; any other group type
        // has no case in the switch and returns false. Each of the three first checks the server's
        // levels: a reward is pending when UserCanClaimLevel is above UserClaimedLevel.
        bool canClaimReward = false;
        uint currentTime = OnlineClient.Instance.GetServerTime();

        int curProgressValue = this.UserProgress;
        List<ActivityInfoData> arr = null;
        ActivityInfoData activity = null;

        switch (this.GroupType)
        {
            //新手礼包
            case GROUPTYPE_NEWBIE_GIFTS:
                canClaimReward = this.UserCanClaimLevel > this.UserClaimedLevel;
                break;
            //在线奖励
            case GROUPTYPE_ONLINE_TIME_CLAIM:
                canClaimReward = (this.UserCanClaimLevel > this.UserClaimedLevel);
                if (!canClaimReward)
                {
                    // Progress grows locally by the server time elapsed since the group was built.
                    // Example: UserProgress 300 received at time 1000 and now 1250 gives 550. The
                    // first listed level above UserClaimedLevel whose TargetValue is strictly
                    // below 550 makes the reward claimable.
                    curProgressValue += (int)(currentTime - this.UserProgressReceivedTime);
                    arr = LogicalActivityData.GetActivities(this.GroupType);
                    for (int i = 0; i < arr.Count; i++)
                    {
                        ActivityInfoData item = arr[i];
                        if (item.Level > this.UserClaimedLevel
                            && curProgressValue > item.TargetValue)
                        {
                            activity = item;
                            canClaimReward = true;
                            break;
                        }
                    }
                }
                break;
            //体力赠送
            case GROUPTYPE_STAMINA_CLAIM:
                canClaimReward = (this.UserCanClaimLevel > this.UserClaimedLevel);
                if (!canClaimReward)
                {
                    arr = LogicalActivityData.GetActivities(this.GroupType);
                    // Stamina levels are matched by position within a repeating cycle. The current
                    // time and each level's start and end are taken modulo 86400, and the current
                    // remainder must lie strictly between the level's two remainders. Example: now
                    // 100000 gives 13600, and a level from 90000 to 136000 gives 3600 and 49600,
                    // so it is open.
                    uint todaySecond = currentTime % 86400;
                    for (int i = 0; i < arr.Count; i++)
                    {
                        ActivityInfoData item = arr[i];
                        if (item.Level > this.UserClaimedLevel)
                        {
                            ulong itemStartHour = item.StartTimestamp % 86400;
                            ulong itemEndHour = item.EndTimestamp % 86400;
                            if (itemStartHour < todaySecond && todaySecond < itemEndHour)
                            {
                                activity = item;
                                canClaimReward = true;
                                break;
                            }
                        }
                    }
                }
                break;
        }

        // activity is still null here for newbie gifts and whenever the server levels alone
        // decided the result, so the log then shows no activity.
        if (canClaimReward)
        {
            WICore.GeneralLog(string.Format("The Activity canClaimReward Activity: {0}, Group: {1}", activity, this));
        }

        return canClaimReward;
    }
    #endregion

    /// <summary>
    /// Called from LogicalActivityData.Shutdown; only the name table is dropped.
    /// </summary>
    public static void Shutdown()
    {
        TargetNames = null;
    }

    /// <summary>
    /// Used by the claim log in canClaimReward; base.ToString() contributes the type name.
    /// </summary>
    public override string ToString()
    {
        string info = string.Format("base:{0}, GroupType:{1}, UserClaimedLevel:{2}, UserCanClaimLevel:{3}, UserProgress:{4}",
            base.ToString(),
            GroupType,
            UserClaimedLevel, UserCanClaimLevel, UserProgress);
        return info;
    }
}

/// <summary>
/// 单个活动
/// </summary>
public class ActivityInfoData : IComparable
{
    /// <summary>
    /// Server id of this level entry; LogicalActivityData maps it back to the group type when a
    /// claim reply arrives.
    /// </summary>
    public int ActivityID;

    /// <summary>
    /// 第一个字发ID
    /// </summary>
    public int GroupType;

    /// <summary>
    /// 开始时间
    /// </summary>
    public ulong StartTimestamp;

    /// <summary>
    /// 结束时间
    /// </summary>
    public ulong EndTimestamp;

    /// <summary>
    /// 等级
    /// </summary>
    public int Level;

    /// <summary>
    /// 排序
    /// </summary>
    public int Order;

    /// <summary>
    /// 目标值
    /// </summary>
    public int TargetValue;
    
    /// <summary>
    /// 奖励的金币数量
    /// </summary>
    public int RewardGoldNum;

    /// <summary>
    /// 奖励的木材数量
    /// </summary>
    public int RewardWoodNum;

    /// <summary>
    /// 奖励的石材数量
    /// </summary>
    public int RewardStoneNum;

    /// <summary>
    /// 奖励的铁块数量
    /// </summary>
    public int RewardMetalNum;

    /// <summary>
    /// 奖励的裂晶数目
    /// </summary>
    public int RewardDiamondNum;

    /// <summary>
    /// 奖励的点券奖励
    /// </summary>
    public int RewardCurrencyNum;

    ///<summary>
    //奖励的体力数目
    ///</summary>
    public int RewardStaminaNum;

    /// <summary>
    /// 奖励物品id
    /// </summary>
    public int RewardPropId;

    /// <summary>
    /// 奖励物品数量
    /// </summary>
    public int RewardPropNum;

    /// <summary>
    /// 奖励物品id2
    /// </summary>
    public int RewardPropId2;

    /// <summary>
    /// 奖励物品数量2
    /// </summary>
    public int RewardPropNum2;

    /// <summary>
    /// 奖励物品id3
    /// </summary>
    public int RewardPropId3;

    /// <summary>
    /// 奖励物品数量3
    /// </summary>
    public int RewardPropNum3;

    /// <summary>
    /// 奖励物品id4
    /// </summary>
    public int RewardPropId4;

    /// <summary>
    /// 奖励物品数量4
    /// </summary>
    public int RewardPropNum4;

    /// <summary>
    /// 奖励文本
    /// </summary>
    public string RewardText;

    public ActivityInfoData()
    { }

    /// <summary>
    /// Same as calling SetData on a default instance.
    /// </summary>
    public ActivityInfoData(msg.ActivityInfo activityInfo)
    {
        this.SetData(activityInfo);
    }

    /// <summary>
    /// Overwrites every field from the server record, so an instance can be refilled in place. A
    /// null reward text becomes an empty string. Decoded text is trimmed, so whitespace-only text
    /// also ends up empty and is not counted as a reward.
    /// </summary>
    public void SetData(msg.ActivityInfo activityInfo)
    {
        this.ActivityID = activityInfo.ActivityId;
        this.GroupType = activityInfo.ActivityGroupId;
        this.StartTimestamp = activityInfo.StartTime;
        this.EndTimestamp = activityInfo.EndTime;
        this.Level = activityInfo.Level;
        this.Order = activityInfo.Order;
        this.TargetValue = activityInfo.TargetValue;

        this.RewardGoldNum = activityInfo.GoldNum;
        this.RewardWoodNum = activityInfo.WoodNum;
        this.RewardStoneNum = activityInfo.StoneNum;
        this.RewardMetalNum = activityInfo.MetalNum;
        this.RewardDiamondNum = activityInfo.DiamondNum;
        this.RewardCurrencyNum = activityInfo.CurrencyNum;
        this.RewardStaminaNum = activityInfo.StaminaNum;
        this.RewardPropId = activityInfo.PropId;
        this.RewardPropNum = activityInfo.PropNum;
        this.RewardPropId2 = activityInfo.PropId2;
        this.RewardPropNum2 = activityInfo.PropNum2;
        this.RewardPropId3 = activityInfo.PropId3;
        this.RewardPropNum3 = activityInfo.PropNum3;
        this.RewardPropId4 = activityInfo.PropId4;
        this.RewardPropNum4 = activityInfo.PropNum4;
        byte[] rewardBuffer = activityInfo.RewardText;
        this.RewardText = (rewardBuffer == null ? string.Empty : WIStringUtility.Utf8BytesToString(ref rewardBuffer).Trim());
    }

    /// <summary>
    /// 比较方法
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public int CompareTo(object obj)
    {
        // Orders ascending by the server's Order; the argument must be an ActivityInfoData.
        ActivityInfoData act = obj as ActivityInfoData;
        //服务器给的order复用成了开启宝箱之前的任务，开启宝箱之后的任务，现在要客户端去做排序了
        return this.Order.CompareTo(act.Order);
    }

    /// <summary>
    ///  获取当前活动奖励的类型数量
    /// </summary>
    public int GetRewardTypeCount()
    {
        // Counts the slots GetReward can return: each positive resource amount, each positive prop
        // amount unless IfDisplayPropReward hides props for this group, and a non-empty reward
        // text. The checks run in a different order from GetReward but test the same conditions,
        // so the count equals the number of valid indices; change both together. Example: 100
        // gold, 5 stone and one prop gives 3.
        int rewardCount = 0;

        if (RewardCurrencyNum > 0)
            rewardCount++;

        if (RewardDiamondNum > 0)
            rewardCount++;

        if (RewardGoldNum > 0)
            rewardCount++;

        if (RewardMetalNum > 0)
            rewardCount++;

        if (RewardStoneNum > 0)
            rewardCount++;

        if (RewardWoodNum > 0)
            rewardCount++;

        if (RewardStaminaNum > 0)
            rewardCount++;

        if (RewardPropNum > 0 && IfDisplayPropReward())
            rewardCount++;

        if (RewardPropNum2 > 0 && IfDisplayPropReward())
            rewardCount++;

        if (RewardPropNum3 > 0 && IfDisplayPropReward())
            rewardCount++;

        if (RewardPropNum4 > 0 && IfDisplayPropReward())
            rewardCount++;

        if (!string.IsNullOrEmpty(RewardText))
            rewardCount++;

        return rewardCount;
    }

    /// <summary>
    /// 获取活动的奖励类型和奖励数量
    /// </summary>
    /// <param name="index"></param>
    /// <param name="rewardType"></param>
    /// <param name="rewardNum"></param>
    public void GetReward(int index, ref EResourceType rewardType, ref int rewardNum, ref int rewardPropId)
    {
        // Overload for callers that do not need the reward text; a text slot still resolves here
        // but shows only as rewardType None with rewardNum 0.
        string rewardText = null;
        this.GetReward(index, ref rewardType, ref rewardNum, ref rewardPropId, ref rewardText);
    }

    /// <summary>
    ///  获取活动的奖励类型和奖励数量
    /// </summary>
    /// <param name="index"></param>
    /// <param name="rewardType"></param>
    /// <param name="rewardNum"></param>
    public void GetReward(int index, ref EResourceType rewardType, ref int rewardNum, ref int rewardPropId, ref string rewardText)
    {
        // All outputs are reset first, so an index past the last slot returns None, 0, prop id 0
        // and null text. Slots follow a fixed order: gold, wood, stone, metal, diamond, currency,
        // stamina, the four props, then text, skipping any that are zero or hidden. idx counts the
        // slots passed. Example: with 100 gold, 5 stone and a prop, index 0 is gold, 1 is stone
        // and 2 is the prop.
        rewardPropId = 0;
        rewardText = null;
        rewardType = EResourceType.None;
        rewardNum = 0;
        int idx = 0;
        if (RewardGoldNum > 0)
        {
            if (idx == index)
            {
                rewardNum = RewardGoldNum;
                rewardType = EResourceType.Gold;
                return;
            }
            idx++;
        }

        if (RewardWoodNum > 0)
        {
            if (idx == index)
            {
                rewardNum = RewardWoodNum;
                rewardType = EResourceType.Wood;
                return;
            }
            idx++;
        }

        if (RewardStoneNum > 0)
        {
            if (idx == index)
            {
                rewardNum = RewardStoneNum;
                rewardType = EResourceType.Stone;
                return;
            }
            idx++;
        }

        if (RewardMetalNum > 0)
        {
            if (idx == index)
            {
                rewardNum = RewardMetalNum;
                rewardType = EResourceType.Metal;
                return;
            }
            idx++;
        }

        if (RewardDiamondNum > 0)
        {
            if (idx == index)
            {
                rewardNum = RewardDiamondNum;
                rewardType = EResourceType.Diamond;
                return;
            }
            idx++;
        }

        if (RewardCurrencyNum > 0)
        {
            if (idx == index)
            {
                rewardNum = RewardCurrencyNum;
                rewardType = EResourceType.Currency;
                return;
            }
            idx++;
        }

        if (RewardStaminaNum > 0)
        {
            if (idx == index)
            {
                rewardNum = RewardStaminaNum;
                rewardType = EResourceType.Stamina;
                return;
            }
            idx++;
        }

        // Prop slots report rewardType None; callers tell them apart from an empty result by
        // rewardNum being above zero.
        if (RewardPropNum > 0 && IfDisplayPropReward())
        {
            if (idx == index)
            {
                rewardNum = RewardPropNum;
                rewardType = EResourceType.None;
                rewardPropId = RewardPropId;
                return;
            }
            idx++;
        }

        if (RewardPropNum2 > 0 && IfDisplayPropReward())
        {
            if (idx == index)
            {
                rewardNum = RewardPropNum2;
                rewardType = EResourceType.None;
                rewardPropId = RewardPropId2;
                return;
            }
            idx++;
        }

        if (RewardPropNum3 > 0 && IfDisplayPropReward())
        {
            if (idx == index)
            {
                rewardNum = RewardPropNum3;
                rewardType = EResourceType.None;
                rewardPropId = RewardPropId3;
                return;
            }
            idx++;
        }

        if (RewardPropNum4 > 0 && IfDisplayPropReward())
        {
            if (idx == index)
            {
                rewardNum = RewardPropNum4;
                rewardType = EResourceType.None;
                rewardPropId = RewardPropId4;
                return;
            }
            idx++;
        }
        
        // The text slot leaves rewardType None and rewardNum 0 and sets only rewardText.
        if (!string.IsNullOrEmpty(RewardText))
        {
            if(idx == index)
            {
                rewardText = RewardText;
                return;
            }
            idx++;
        }
    }

    /// <summary>
    /// 是否显示道具类奖励
    /// </summary>
    /// <returns></returns>
    private bool IfDisplayPropReward()
    {
        // Props are hidden for the military and civil officer upgrade groups, which leaves their
        // prop amounts out of both GetRewardTypeCount and GetReward.
        bool result = true;
        if (this.GroupType == ActivityGroupData.GROUPTYPE_MILITARY_OFFICER_UPGRADE
            || this.GroupType == ActivityGroupData.GROUPTYPE_CIVIL_OFFICER_UPGRADE)
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Printed as the activity in the claim log line written by ActivityGroupData.canClaimReward.
    /// </summary>
    public override string ToString()
    {
        string info = string.Format("base:{0}, GroupType:{1}, ActivityID:{2}, Level:{3}, TargetValue:{4}",
            base.ToString(),
            GroupType,
            ActivityID,
            this.Level,
            this.TargetValue);
        return info;
    }
}
