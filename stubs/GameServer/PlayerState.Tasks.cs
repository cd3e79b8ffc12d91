// Game server stand-in (not the real server): missions, achievements, activities, the daily
// sign-in, announcements and the survey. Missions and achievements count what the player does:
// the building and troop handlers registered before are wrapped, and a request they carry out
// moves the missions and achievements of the client's Tasks and Achievements tables whose name
// is that of the deed. Awards and sign-in rewards are those of the client's tables.
using System;
using System.Collections.Generic;

namespace GameServer
{
    using cspkg;
    using msg;

    public partial class PlayerState
    {
        /// <summary>What the wrapped requests count, by the task name of the Tasks table.</summary>
        public const string DeedUpgradeBuilding = "UPGRADE_BUILDING";
        public const string DeedTrainTroops = "TRAIN_TROOPS";

        public readonly Dictionary<int, MissionAttrib> Missions = new Dictionary<int, MissionAttrib>();
        public readonly Dictionary<int, int> AchievementProgress = new Dictionary<int, int>();
        public readonly Dictionary<int, int> AchievementAwards = new Dictionary<int, int>();
        /// <summary>
        /// The starting player's second account (open ID): played a while too, but not signed in
        /// today and its news not read, where the played account has done both.
        /// </summary>
        public const string NewDayAccount = "020020";
        /// <summary>The days each account has signed in on, the day it last did, and the accounts that read the news.</summary>
        public readonly Dictionary<string, int> RegistrationProgress = new Dictionary<string, int>();
        public readonly Dictionary<string, int> RegistrationDays = new Dictionary<string, int>();
        public readonly List<string> NewsRead = new List<string>();
        public readonly List<ActivityInfo> Activities = new List<ActivityInfo>();
        public readonly List<Announcement> Announcements = new List<Announcement>();
        public int SurveyId;
        public readonly List<string> SurveyAnswers = new List<string>();
        /// <summary>The day the day's counts (daily missions, revenges, friend helps and battles, stamina, mall, currency and world refresh buys, free speed-ups and draws, the free stamina) count for.</summary>
        public int CountsDay;

        private static int Today()
        {
            return (int)(Now() / 86400);
        }

        partial void RegisterTasks()
        {
            // The daily and primary tasks of the table (a mission id is its row less the offset).
            for (int i = 0; LogicalData.TaskDatabase != null && i < LogicalData.TaskDatabase.Count; i++)
            {
                LogicalTaskData task = LogicalData.TaskDatabase[i];
                if (task.taskType == ETaskType.ETTDaily || task.taskType == ETaskType.ETTPrimary)
                {
                    int id = i - GUIModulesController.TASK_ID_INDEX_OFFSET;
                    Missions[id] = new MissionAttrib { MissionId = id, MissionType = (int)task.taskType };
                }
            }
            CountsDay = Today();
            // A player of some days: signed in on three days with each of its two accounts, the
            // last one today on the played account, where the news were read. A new account is a
            // new player (its tutorial first, see PlayerState.Tutorial.cs), its sign-in and news
            // still to come; so are those of the second account, which is done with its tutorial.
            RegistrationProgress["0" + PlayedAccount] = 3;
            RegistrationProgress[NewDayAccount] = 3;
            RegistrationDays["0" + PlayedAccount] = Today();
            NewsRead.Add("0" + PlayedAccount);
            guideSteps[NewDayAccount] = new ulong[] { ulong.MaxValue, 0 };
            ulong now = Now();
            // The stamina is given out each day between the times of day of its start and end.
            ulong today = now - now % 86400;
            Activities.Add(new ActivityInfo { ActivityId = 201, ActivityGroupId = (int)EActivityGroupType.Stamina, Order = 1, StartTime = today + 1, EndTime = today + 86399,
                Level = 1, Nowlevel = 1, TargetValue = 1, StaminaNum = 20, RewardText = System.Text.Encoding.UTF8.GetBytes("Free stamina") });
            Activities.Add(new ActivityInfo { ActivityId = 101, ActivityGroupId = (int)EActivityGroupType.ActivityCopy, Order = 2, StartTime = now - 86400, EndTime = now + 7 * 86400,
                Level = 1, Nowlevel = 1, TargetValue = 1, GoldNum = 300, RewardText = System.Text.Encoding.UTF8.GetBytes("Log in during the event week") });
            Announcements.Add(new Announcement { type = (int)CSAnnouncementType.CS_ANNOUNCEMENT_NORMAL, title = "Spring event", content = "The spring event starts today: double rewards in the activities.", release_time = Now() - 600 });
            Announcements.Add(new Announcement { type = (int)CSAnnouncementType.CS_ANNOUNCEMENT_SERVER_MAINTAIN, title = "Maintenance", content = "The server is down for maintenance tomorrow 02:00-04:00 UTC.", release_time = Now() - 300, maintain_time = Now() + 86400 });
            SurveyId = LogicalData.GetSurveyInfoByID(1) != null ? 1 : 0;

            CountOn(EMessageCmd.CSMSG_CMD_UPGRADEBUILDING_REQ, DeedUpgradeBuilding);
            CountOn(EMessageCmd.CSMSG_CMD_PRODUCETROOP_REQ, DeedTrainTroops);

            On<CSMissionFinishMissionReq>(EMessageCmd.CSMSG_CMD_FINISH_MISSION_REQ, req =>
            {
                CSMissionFinishMissionRes res = new CSMissionFinishMissionRes { result = 0 };
                res.mission.AddRange(Missions.Values);
                return new Answer(EMessageCmd.CSMSG_CMD_FINISH_MISSION_RES, res);
            });
            On<CSMissionReceiveAwardReq>(EMessageCmd.CSMSG_CMD_RECEIVE_AWARD_REQ, req =>
            {
                // The diamonds of the task's row, once, for a finished mission.
                MissionAttrib mission;
                CSMissionReceiveAwardRes res = new CSMissionReceiveAwardRes { Id = req.Id };
                if (!Missions.TryGetValue(req.Id, out mission) || mission.Finish == 0 || mission.IsAward != 0)
                {
                    res.result = (int)MissionMessageErrCode.MISSION_HASNOT_FINISH_OR_HAS_RECEIVED_AWARD;
                    return new Answer(EMessageCmd.CSMSG_CMD_RECEIVE_AWARD_RES, res);
                }
                mission.IsAward = 1;
                CSTxResUpdate award = Change((int)EResourceType.Diamond, LogicalData.TaskDatabase[req.Id + GUIModulesController.TASK_ID_INDEX_OFFSET].diamondReward);
                Console.WriteLine("Mission {0} award: {1} diamonds, balance {2}", req.Id, award.res_delta, award.res_balance);
                return new Answer(EMessageCmd.CSMSG_CMD_RECEIVE_AWARD_RES, res);
            });
            On<CSAchievemnetInfoReq>(EMessageCmd.CSMSG_CMD_ACHIEVEMENT_INFO_REQ, req =>
            {
                CSAchievementInfoRes res = new CSAchievementInfoRes { result = 0 };
                foreach (LogicalAchievementData achievement in LogicalData.AchievementDatabase.Values)
                {
                    int awards;
                    AchievementAwards.TryGetValue(achievement.ID, out awards);
                    res.achievement.Add(new CSAchievementInfo { achievement_id = achievement.ID, level = AchievementLevel(achievement), award_times = awards });
                }
                return new Answer(EMessageCmd.CSMSG_CMD_ACHIEVEMENT_INFO_RES, res);
            });
            On<CSAchievementGetAwardReq>(EMessageCmd.CSMSG_CMD_ACHIEVEMENT_GET_AWARD_REQ, req =>
            {
                // The award of the next level, reached and not taken yet; the answer holds the
                // diamond balance.
                LogicalAchievementData achievement = LogicalData.GetAchievementDataByID(req.achievement_id);
                int awards;
                AchievementAwards.TryGetValue(req.achievement_id, out awards);
                CSAchievementGetAwardRes res = new CSAchievementGetAwardRes();
                if (achievement == null || req.award_times != awards + 1 || AchievementLevel(achievement) < req.award_times)
                {
                    res.result = (int)AchievementMessageErrCode.ACHIEVEMENT_THIS_LEVEL_HASNOT_FINISH_OR_HAS_GET_AWARD;
                    return new Answer(EMessageCmd.CSMSG_CMD_ACHIEVEMENT_GET_AWARD_RES, res);
                }
                AchievementAwards[req.achievement_id] = req.award_times;
                if (achievement.rewardType == AchievementRewardType.DIAMOND)
                {
                    Change((int)EResourceType.Diamond, achievement.GetDiamondRewardAmountOfLevel(req.award_times));
                    Console.WriteLine("Achievement {0} level {1} award: {2} diamonds", achievement.ID, req.award_times, achievement.GetDiamondRewardAmountOfLevel(req.award_times));
                }
                res.diamond_balance = (int)Resources[(int)EResourceType.Diamond];
                return new Answer(EMessageCmd.CSMSG_CMD_ACHIEVEMENT_GET_AWARD_RES, res);
            });

            On<RegistrationInfoReq>(EMessageCmd.CSMSG_CMD_DO_REGISTRATION_REQ, req =>
            {
                // One sign-in a day: the day's row of the client's Registration table is given;
                // a second one the same day is refused with the days signed so far.
                RegistrationInfoRes res = new RegistrationInfoRes();
                int lastDay, progress;
                RegistrationProgress.TryGetValue(Account, out progress);
                if (RegistrationDays.TryGetValue(Account, out lastDay) && lastDay == Today())
                {
                    res.result = (int)MissionMessageErrCode.MISSION_TODAY_HAS_REGIST_ALREADY_FAIL;
                    Console.WriteLine("Sign-in of {0} refused: signed in today already", Account);
                    res.registration_progress = progress;
                    return new Answer(EMessageCmd.CSMSG_CMD_DO_REGISTRATION_RES, res);
                }
                RegistrationDays[Account] = Today();
                RegistrationProgress[Account] = ++progress;
                List<RegistrationData> days = LogicalData.GetRegistrationList();
                if (days != null && progress <= days.Count)
                {
                    RegistrationData day = days[progress - 1];
                    EResourceType type = EResourceType.None;
                    int num = 0;
                    string propId = null;
                    day.GetReward(ref type, ref num, ref propId);
                    if (type != EResourceType.None && num > 0)
                    {
                        res.resource_update.Add(Change((int)type, num));
                        Console.WriteLine("Sign-in day {0} of {1}: {2} {3}, balance {4}", progress, Account, num, type, Resources[(int)type]);
                    }
                }
                res.registration_progress = progress;
                return new Answer(EMessageCmd.CSMSG_CMD_DO_REGISTRATION_RES, res);
            });
            On<ActivityInfoReq>(EMessageCmd.CSMSG_CMD_GET_ACTIVITY_INFO_REQ, req =>
            {
                // The days the account has signed in on.
                int progress;
                RegistrationProgress.TryGetValue(Account, out progress);
                ActivityInfoRes res = new ActivityInfoRes { result = 0, login_num = progress };
                res.activitys.AddRange(Activities);
                return new Answer(EMessageCmd.CSMSG_CMD_GET_ACTIVITY_INFO_RES, res);
            });
            On<GetAwardReq>(EMessageCmd.CSMSG_CMD_GET_AWARD_REQ, req =>
            {
                ActivityInfo activity = ClaimableActivity(req.ActivityId, req.Level);
                GetAwardRes res = new GetAwardRes { ActivityId = req.ActivityId };
                if (activity == null)
                {
                    res.result = (int)MissionMessageErrCode.MISSION_HASNOT_FINISH_OR_HAS_RECEIVED_AWARD;
                }
                else
                {
                    int[] amounts = { activity.GoldNum, activity.WoodNum, activity.StoneNum, activity.MetalNum, activity.DiamondNum };
                    EResourceType[] types = { EResourceType.Gold, EResourceType.Wood, EResourceType.Stone, EResourceType.Metal, EResourceType.Diamond };
                    for (int i = 0; i < amounts.Length; i++)
                    {
                        if (amounts[i] > 0)
                        {
                            res.resource_update.Add(Change((int)types[i], amounts[i]));
                            Console.WriteLine("Activity {0} award: {1} {2}, balance {3}", activity.ActivityId, amounts[i], types[i], Resources[(int)types[i]]);
                        }
                    }
                    activity.AwardNum = req.Level;
                }
                res.NowLevel = activity != null ? activity.Nowlevel : 0;
                res.AwardNum = activity != null ? activity.AwardNum : 0;
                return new Answer(EMessageCmd.CSMSG_CMD_GET_AWARD_RES, res);
            });
            On<GetStaminaAwardReq>(EMessageCmd.CSMSG_CMD_GET_STAMINA_AWARD_REQ, req =>
            {
                ActivityInfo activity = ClaimableActivity(req.ActivityId, req.Level);
                GetStaminaAwardRes res = new GetStaminaAwardRes { ActivityId = req.ActivityId };
                Answer answer = new Answer(EMessageCmd.CSMSG_CMD_GET_STAMINA_AWARD_RES, res);
                if (activity == null)
                {
                    res.result = (int)MissionMessageErrCode.MISSION_HASNOT_FINISH_OR_HAS_RECEIVED_AWARD;
                }
                else
                {
                    RefillStamina();
                    Stamina += activity.StaminaNum;
                    Console.WriteLine("Activity {0} award: {1} stamina, stamina {2}", activity.ActivityId, activity.StaminaNum, Stamina);
                    activity.AwardNum = req.Level;
                    // The new stamina is told to the client by its notice.
                    answer.notices.Add(new Answer(EMessageCmd.CSMSG_CMD_STAMINA_LEVEL_UP_NOTIFY_RES,
                        new StaminaLevelUpNotifyReq { stamina = Stamina, last_count_time = (int)StaminaCountTime, buy_times_cur_day = StaminaBuyTimes }));
                }
                res.NowLevel = activity != null ? activity.Nowlevel : 0;
                res.AwardNum = activity != null ? activity.AwardNum : 0;
                return answer;
            });

            On<CSGetAnnouncementReq>(EMessageCmd.CSMSG_CMD_GET_ANNOUNCEMENT_REQ, req =>
            {
                // The news an account has not read; the client shows them at each sign-in.
                CSGetAnnouncementRes res = new CSGetAnnouncementRes { result = 0 };
                if (!NewsRead.Contains(Account))
                {
                    res.announcements.AddRange(Announcements.FindAll(a => a.release_time > req.newest_time));
                }
                return new Answer(EMessageCmd.CSMSG_CMD_GET_ANNOUNCEMENT_RES, res);
            });
            On<CSFeedbackLoadReq>(EMessageCmd.CSMSG_CMD_FEEDBACK_LOAD_REQ, req =>
                new Answer(EMessageCmd.CSMSG_CMD_FEEDBACK_LOAD_RES, new CSFeedbackLoadRes { result = 0, next_question_id = SurveyId }));
            On<CSFeedbackSubmitReq>(EMessageCmd.CSMSG_CMD_FEEDBACK_SUBMIT_REQ, req =>
            {
                // The answers of the survey asked are kept, and it is not asked again.
                if (SurveyId == 0 || req.question_id != SurveyId)
                {
                    return new Answer(EMessageCmd.CSMSG_CMD_FEEDBACK_SUBMIT_RES, new CSFeedbackSubmitRes { result = (int)FeedbackErrCode.FEEDBACK_ERR_QUESTION_INVALID_FAIL });
                }
                SurveyAnswers.Add(req.select_answer + " " + System.Text.Encoding.UTF8.GetString(req.extend_answer ?? new byte[0]));
                Console.WriteLine("Survey {0} answered: {1}", req.question_id, SurveyAnswers[SurveyAnswers.Count - 1]);
                SurveyId = 0;
                // Its diamonds (the Surveys table) come by a system mail.
                LogicalSurveyInfo survey = LogicalData.GetSurveyInfoByID(req.question_id);
                int index = 1;
                foreach (CSMail mail in Mails)
                {
                    index = Math.Max(index, mail.index + 1);
                }
                CSMail thanks = new CSMail { index = index, recv_time = (int)Now(), content = new MailContent { title = "Survey", content = "Thank you for your answers." } };
                thanks.content.attachment_list.Add(new MailAttachment { award_resource_type = (int)EResourceType.Diamond, award_resource_count = survey.rewardNum });
                Mails.Add(thanks);
                return new Answer(EMessageCmd.CSMSG_CMD_FEEDBACK_SUBMIT_RES, new CSFeedbackSubmitRes { result = 0 });
            });
        }

        /// <summary>
        /// Wraps the handler registered for a command: a request it carries out (result 0)
        /// counts a deed for the missions and achievements.
        /// </summary>
        private void CountOn(EMessageCmd command, string deed)
        {
            KeyValuePair<Type, Handler> inner = handlers[command];
            handlers[command] = new KeyValuePair<Type, Handler>(inner.Key, request =>
            {
                Answer answer = inner.Value(request);
                if ((int)((dynamic)answer.message).result == 0)
                {
                    Count(deed, answer);
                }
                return answer;
            });
        }

        /// <summary>
        /// Moves the missions and achievements of a deed on by one; the ones it finishes are told
        /// to the client by notifications before the answer.
        /// </summary>
        private void Count(string deed, Answer answer)
        {
            CSMissionAccomplishNtf finished = new CSMissionAccomplishNtf();
            foreach (MissionAttrib mission in Missions.Values)
            {
                LogicalTaskData task = LogicalData.TaskDatabase[mission.MissionId + GUIModulesController.TASK_ID_INDEX_OFFSET];
                if (task.taskName == deed && mission.Finish == 0)
                {
                    mission.Progress++;
                    if (mission.Progress >= task.totalProgress)
                    {
                        mission.Finish = 1;
                        mission.CompletionTime = Now();
                        finished.Id.Add(mission.MissionId);
                    }
                }
            }
            if (finished.Id.Count > 0)
            {
                answer.notices.Add(new Answer(EMessageCmd.CSMSG_CMD_ACCOMPLISH_MISSION_NTF, finished));
            }
            CSAchievementAccomplish reached = new CSAchievementAccomplish();
            foreach (LogicalAchievementData achievement in LogicalData.AchievementDatabase.Values)
            {
                if (achievement.nameTID == "TID_ACHIEVEMENT_" + deed)
                {
                    int level = AchievementLevel(achievement);
                    int progress;
                    AchievementProgress.TryGetValue(achievement.ID, out progress);
                    AchievementProgress[achievement.ID] = progress + 1;
                    if (AchievementLevel(achievement) > level)
                    {
                        reached.achievement.Add(new CSAchievementInfo { achievement_id = achievement.ID, level = AchievementLevel(achievement) });
                    }
                }
            }
            if (reached.achievement.Count > 0)
            {
                answer.notices.Add(new Answer(EMessageCmd.CSMSG_CMD_ACHIEVEMENT_ACCOMPLISH, reached));
            }
        }

        /// <summary>
        /// On a new day the day's counts start over: the daily missions, none of them done or awarded,
        /// the day's revenges, every friend helps for free again, the friend battles and the elite
        /// levels' attacks and resets, stamina, mall refreshes, currency and world refreshes are bought
        /// at their first prices, the buildings', troops' and research's free speed-up time and the free currency
        /// draws are whole again, and the day's stamina is given out again between that day's times.
        /// </summary>
        private void StartDailyCounts()
        {
            if (CountsDay == Today())
            {
                return;
            }
            CountsDay = Today();
            foreach (MissionAttrib mission in Missions.Values)
            {
                if (mission.MissionType == (int)ETaskType.ETTDaily)
                {
                    mission.Progress = 0;
                    mission.Finish = 0;
                    mission.IsAward = 0;
                    mission.CompletionTime = 0;
                }
            }
            RevengeCountToday = 0;
            RevengeMaxCount = RevengeMaxCountPerDay;
            FriendHelpsToday.Clear();
            FriendBattleTimes = FriendBattleTimesPerDay;
            StaminaBuyTimes = MallRefreshTimes = BuyCurrencyTimes = 0;
            TroopSpeedUpUsed = ResearchSpeedUpUsed = LotteryCount = 0;
            buildingSpeedup.used_speedup_seconds_today = 0;
            foreach (WorldOccupiedTimer timer in OccupiedTimers.Values)
            {
                timer.buy_refresh_count_today = 0;
            }
            Islands.FindAll(i => i.elite_attrib != null).ForEach(i => { i.elite_attrib.remain_attack_times = EliteAttacksPerDay; i.elite_attrib.reset_times_today = 0; });
            ActivityInfo stamina = Activities.Find(a => a.ActivityGroupId == (int)EActivityGroupType.Stamina);
            stamina.StartTime = (ulong)CountsDay * 86400 + 1;
            stamina.EndTime = (ulong)CountsDay * 86400 + 86399;
            stamina.AwardNum = 0;
        }

        /// <summary>The highest level of an achievement whose target the player's count reaches.</summary>
        private int AchievementLevel(LogicalAchievementData achievement)
        {
            int progress;
            AchievementProgress.TryGetValue(achievement.ID, out progress);
            int level = 0;
            while (level < LogicalAchievementData.MAX_LEVEL && achievement.GetTargetValueOfLevel(level + 1) > 0 && progress >= achievement.GetTargetValueOfLevel(level + 1))
            {
                level++;
            }
            return level;
        }

        /// <summary>The activity of a claim when the level asked is reached and not taken yet.</summary>
        private ActivityInfo ClaimableActivity(int activityId, int level)
        {
            ulong now = Now();
            return Activities.Find(a => a.ActivityId == activityId && a.Level == level && level <= a.Nowlevel && level > a.AwardNum && a.StartTime <= now && now < a.EndTime);
        }
    }
}
