/*
 * Keeps the client's static copy of sign-in progress and the activity list, and links server
 * requests, their replies and the activity GUI. Check methods send requests through OnlineClient.
 * The On...Received and On...Callback methods store the replies, rebuild or patch the caches, and
 * then refresh the GUI and the activity button animation. A single pending-claim slot
 * (lastClaimActivityId) allows one claim to be outstanding at a time and is freed by the claim
 * callbacks. Shutdown clears this state and ActivityGroupData's name cache.
 */
using UnityEngine;
using System.Collections.Generic;
using msg;

public class LogicalActivityData
{
#region registration
    /// <summary>
    /// -1 means no sign-in data has arrived yet; CheckRegistrationInfo and
    /// CheckOpenRegistrationWindow send a request while it is below zero.
    /// </summary>
    public static int Registration_Progress = -1;
    public static List<CSTxResUpdate> Registration_ResourceUpdate = null;
#endregion

#region activity list
    /// <summary>
    /// CheckOpenActivityWindow sets this flag and CheckActivityInfo clears it; it is read when the
    /// list arrives to decide whether to open the list window.
    /// </summary>
    private static bool ActivityList_ShouldOpenWindow = false;
    public static int ActivityList_TodayLoginTimes = -1;
    /// <summary>
    /// One ActivityGroupData per group type, sorted by Order after each refresh.
    /// </summary>
    public static List<ActivityGroupData> ActivityList_ActivityGroups = new List<ActivityGroupData>();
    /// <summary>
    /// All levels of each group type in the order the server sent them; canClaimReward reads them
    /// through GetActivities.
    /// </summary>
    public static Dictionary<int/*groupType*/, List<ActivityInfoData>> ActivityList_ActivityInfos = new Dictionary<int, List<ActivityInfoData>>();
    /// <summary>
    /// Lets claim callbacks, which carry only an activity id, find the group to patch.
    /// </summary>
    public static Dictionary<int /*activityId*/, int /*groupType*/> ActivityIdGroupTypeDict = new Dictionary<int, int>();

    /// <summary>
    /// Set only when the list window opens after a refresh; until then the activity button keeps
    /// animating.
    /// </summary>
    private static bool IsActivityOpened = false;

    /// <summary>
    /// A non-zero id marks a claim waiting for its server reply; the id and level feed the tip
    /// shown when another claim is tried.
    /// </summary>
    private static int lastClaimActivityId = 0;
    private static int lastClaimActivityLevel = 0;
#endregion

    public static void Shutdown()
    {
        Registration_Progress = -1;
        Registration_ResourceUpdate = null;

        ActivityList_ShouldOpenWindow = false;

        ActivityList_TodayLoginTimes = 0;
        ActivityList_ActivityGroups.Clear();
        ActivityList_ActivityInfos.Clear();
        ActivityIdGroupTypeDict.Clear();

        lastClaimActivityId = 0;
        lastClaimActivityLevel = 0;

        IsActivityOpened = false;

        ActivityGroupData.Shutdown();
    }

    public static void CheckRegistrationInfo()
    {
        if (Registration_Progress < 0)
        {
            OnlineClient.Instance.OnlineRequest_Activity_DoRegistration();
        }
    }

    /// <summary>
    /// Without data this only sends the request, and the reply opens the window only when it
    /// reports a reward received.
    /// </summary>
    public static void CheckOpenRegistrationWindow()
    {
        if (Registration_Progress < 0)
        {
            OnlineClient.Instance.OnlineRequest_Activity_DoRegistration();
        }
        else
        {
            GUIManager.Instance.GUIActivityController.OpenWindowRegistration(false);
        }
    }

    /// <summary>
    /// Stores the sign-in result. When a reward was received, it opens the window and applies the
    /// resource changes; otherwise it tells the tutorial the sign-in task is finished. In either
    /// case it then refreshes the activity list without opening its window.
    /// </summary>
    public static void OnRegistrationDataReceived(int progress, List<CSTxResUpdate> resourceUpdate, bool isReceivedReward)
    {
        Registration_Progress = progress;
        Registration_ResourceUpdate = resourceUpdate;

        if (isReceivedReward)
        {
            GUIManager.Instance.GUIActivityController.OpenWindowRegistration(true);
            if (resourceUpdate != null)
            {
                DataManager.Instance.UpdateResource(resourceUpdate, false);
            }
        }
        else
        {
            MonoBehaviourSingleton<TutorialManager>.Instance.EventSignInTaskAlreadyFinished();
        }

        CheckActivityInfo();
    }

    public static void CheckActivityInfo()
    {
        ActivityList_ShouldOpenWindow = false;
        OnlineClient.Instance.OnlineRequest_Activity_GetActivityInfoList();
    }

    public static void CheckOpenActivityWindow()
    {
        ActivityList_ShouldOpenWindow = true;
        OnlineClient.Instance.OnlineRequest_Activity_GetActivityInfoList();
    }

    /// <summary>
    /// Rebuilds the three caches from scratch. The first record of each group type creates its
    /// ActivityGroupData, so that record supplies the group's levels, progress and Order; later
    /// records of the type are only added to its list. A repeated activity id keeps its first group
    /// mapping.
    /// </summary>
    public static void OnActivityInfoListDataReceived(int todayLoginTimes, List<ActivityInfo> activities)
    {
        ActivityList_ActivityGroups.Clear();
        ActivityList_ActivityInfos.Clear();
        ActivityIdGroupTypeDict.Clear();

        ActivityList_TodayLoginTimes = todayLoginTimes;

        int num = activities.Count;
        for (int p = 0; p < num; p++)
        {
            ActivityInfo activityInfo = activities[p];
            ActivityInfoData ad = new ActivityInfoData(activityInfo);

            List<ActivityInfoData> activityInfos = null;

            int groupType = ad.GroupType;
            if (!ActivityList_ActivityInfos.ContainsKey(groupType))
            {
                ActivityGroupData agd = new ActivityGroupData(activityInfo);
                ActivityList_ActivityGroups.Add(agd);
                activityInfos = new List<ActivityInfoData>();
                ActivityList_ActivityInfos.Add(groupType, activityInfos);
            }
            else
            {
                activityInfos = ActivityList_ActivityInfos[groupType];
            }
            activityInfos.Add(ad);

            if (!ActivityIdGroupTypeDict.ContainsKey(activityInfo.ActivityId))
            {
                ActivityIdGroupTypeDict.Add(activityInfo.ActivityId, activityInfo.ActivityGroupId);
            }
        }

        // Sorts through ActivityGroupData.CompareTo, which means ascending Order.
        ActivityList_ActivityGroups.Sort();

        if (ActivityList_ShouldOpenWindow)
        {
            GUIManager.Instance.GUIActivityController.OpenWindowActivityList();
            IsActivityOpened = true;
        }

        CheckDisplayActivityButtonAnimation();
    }

    /// <summary>
    /// CheckActivity has already stored the id, and the request goes out only when no other claim
    /// is pending.
    /// </summary>
    public static void ClaimRewardStamina(int activityId, int level)
    {
        if (!CheckActivity(activityId, level))
        {
            return;
        }

        lastClaimActivityId = activityId;
        OnlineClient.Instance.OnlineRequest_Activity_GetRewardStamina(activityId, level);
    }

    public static void ClaimRewardCommon(int activityId, int level)
    {
        if (!CheckActivity(activityId, level))
        {
            return;
        }

        OnlineClient.Instance.OnlineRequest_Activity_GetRewardCommon(activityId, level);
    }

    /// <summary>
    /// Takes the single pending-claim slot when it is free and records the level for the tip.
    /// Otherwise it shows a tip about the pending claim for 3 seconds, and the new claim is
    /// dropped, not queued.
    /// </summary>
    protected static bool CheckActivity(int activityId, int level)
    {
        bool isPassed = (lastClaimActivityId == 0);
        if (isPassed)
        {
            lastClaimActivityId = activityId;
            lastClaimActivityLevel = level;
        }
        else
        {
            string tips = L10NUtil.GetActivityClaimingTips(lastClaimActivityId, lastClaimActivityLevel);
            GUIManager.Instance.GUICommonController.DisplayMessage(tips, true, 3f);
        }

        return isPassed;
    }

    public static void OnClaimRewardStaminaCallback(bool isSuccess, int activityId, int userClaimedLevel, int userCanClaimLevel)
    {
        WICore.GeneralLog(string.Format("OnClaimRewardStaminaCallback, isSuccess:{0}, activityId:{1}, userClaimedLevel:{2}, userCanClaimLevel:{3}",
            isSuccess, activityId, userClaimedLevel, userCanClaimLevel));

        // A zero id in the reply falls back to the pending claim's id.
        if (activityId == 0)
        {
            activityId = lastClaimActivityId;
        }

        // Group levels are patched before the GUI callback so the window reads the new values;
        // this runs whether or not the claim succeeded.
        UpdateActivityGroup(activityId, userClaimedLevel, userCanClaimLevel);

        if(isSuccess)
            CheckDisplayActivityButtonAnimation();

        GUIManager.Instance.GUIActivityController.OnClaimRewardStaminaCallback(isSuccess, activityId, userClaimedLevel);
        
        // The slot is freed last, so the next claim can start only after the GUI has been told.
        lastClaimActivityId = 0;
    }

    public static void OnClaimRewardCommonCallback(bool isSuccess, int activityId, int userClaimedLevel, int userCanClaimLevel, List<CSTxResUpdate> resourceUpdate)
    {
        WICore.GeneralLog(string.Format("OnClaimRewardStaminaCallback, isSuccess:{0}, activityId:{1}, userClaimedLevel:{2}, userCanClaimLevel:{3}, resUpdateCount:{4}",
            isSuccess, activityId, userClaimedLevel, userCanClaimLevel, resourceUpdate == null ? 0 : resourceUpdate.Count));

        if (activityId == 0)
        {
            activityId = lastClaimActivityId;
        }

        UpdateActivityGroup(activityId, userClaimedLevel, userCanClaimLevel);

        // Resources and the button animation change only on success.
        if (isSuccess)
        {
            if (resourceUpdate != null)
            {
                DataManager.Instance.UpdateResource(resourceUpdate, false);
            }

            CheckDisplayActivityButtonAnimation();
        }

        GUIManager.Instance.GUIActivityController.OnClaimRewardCommonCallback(isSuccess, activityId, userClaimedLevel);

        lastClaimActivityId = 0;
    }

    private static void UpdateActivityGroup(int activityId, int userClaimedLevel, int userCanClaimLevel)
    {
        // Ids not seen in the last list refresh are ignored.
        if(!ActivityIdGroupTypeDict.ContainsKey(activityId))
        {
            return;
        }

        int groupType = ActivityIdGroupTypeDict[activityId];

        ActivityGroupData agd = GetActivityGroup(groupType);
        if (agd != null)
        {
            agd.UserCanClaimLevel = userCanClaimLevel;
            agd.UserClaimedLevel = userClaimedLevel;
        }
    }

    /// <summary>
    /// Linear search in sorted order; returns null when the type is not in the list.
    /// </summary>
    public static ActivityGroupData GetActivityGroup(int activityGroupType)
    {
        ActivityGroupData ret = null;

        int num = ActivityList_ActivityGroups.Count;
        for (int p = 0; p < num; p++)
        {
            ActivityGroupData agd = ActivityList_ActivityGroups[p];
            if (agd.GroupType == activityGroupType)
            {
                ret = agd;
                break;
            }
        }

        return ret;
    }

    public static List<ActivityInfoData> GetActivities(int activityGroupType)
    {
        List<ActivityInfoData> ret = null;
        // A missing type gives a new empty list so callers can loop without a null check. A
        // present type gives the cached list itself, so changes to it change the cache.
        if (!ActivityList_ActivityInfos.ContainsKey(activityGroupType))
        {
            ret = new List<ActivityInfoData>();
        }
        else
        {
            ret = ActivityList_ActivityInfos[activityGroupType];
        }

        return ret;
    }

    /// <summary>
    /// Stops at the first group whose canClaimReward is true.
    /// </summary>
    public static bool HasAnyActivityCanClaimReward()
    {
        bool ret = false;

        int num = ActivityList_ActivityGroups.Count;
        for (int i = 0; i < num; i++)
        {
            ActivityGroupData agd = ActivityList_ActivityGroups[i];
            if (agd.canClaimReward())
            {
                ret = true;
                break;
            }
        }

        return ret;
    }

    public static bool HasActivityListOpened()
    {
        return IsActivityOpened;
    }

    /// <summary>
    /// Animates the button while the list window has never been opened or while any reward is
    /// claimable; the second flag is set only in the claimable case.
    /// </summary>
    public static void CheckDisplayActivityButtonAnimation()
    {
        bool displayAnim = false;
        bool displayRedOrGreen = false;

        if (!HasActivityListOpened())
        {
            displayAnim = true;
        }

        if (HasAnyActivityCanClaimReward())
        {
            displayAnim = true;
            displayRedOrGreen = true;
        }

        GUIManager.Instance.GUIActivityController.DisplayActivityButtonAnimation(displayAnim, displayRedOrGreen);
    }
}
