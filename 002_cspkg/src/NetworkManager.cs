/*
 * Carries requests and replies over one socket. Each Request_ method hands its message to
 * PackAndSend. PackAndSend serializes the message into a pooled CSPKG with the openid and the next
 * sequence id. It then sends the packet, or queues it until login is done and the socket buffer
 * has room. Update pumps the socket, cuts the receive buffer into packets that each start with
 * their length, and lets HandleTdrPackage decrypt the accepted ones and call their command's
 * registered handler. Packets needing an ack wait in unAckPkgList for a matching sequence id,
 * while heartbeat checks mark timeouts and drive timed reconnects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using msg;
using UnityEngine;
using cspkg;
using tsf4g_tdr_csharp;
using ProtoBuf;

/// <summary>
/// One instance holds the connection state, but the socket cs, recvBuffer and recvTdrReadBuffer are
/// static. The packets recvPkg and sendPkg and the buffers encryptedBuf, decryptedData and writeBuf
/// are reused for every packet. So send and receive calls must not overlap, and a response handler
/// must finish reading its buffer before it returns.
/// </summary>
public sealed class NetworkManager : WISubsystem
{
    #region private methods


    /// <summary>
    /// 注册消息回调
    /// </summary>
    void RegisterNetworkResponseHandlers()
    {
        // The TSS push is also listed in notificationCMDList. HandleTdrPackage dispatches a packet
        // whose command is not in that list only when its sequence id is 0 or still awaited.
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_TSS_PUSH_ANTI_REQ, Response_TSS_PushAnti);

        #region 游戏逻辑
        //账号相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_ACCOUNTLOGIN_RES, Response_Account_Login);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_ACCOUNTSETGUIDESTEP_RES, Response_Account_Set_TutorialStep);
        // Kick notices are in notificationCMDList, so they reach Response_Account_Kick even when
        // they carry a sequence id this client never sent.
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_KICK_PLAYER_NTF, Response_Account_Kick);
        //家园相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_LOADHOME_RES, Response_Home_LoadHome);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_CREATEBUILDING_RES, Response_Home_CreateBuilding);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_ENDCREATEBUILDING_RES, Response_Home_EndCreateBuilding);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_UPGRADEBUILDING_RES, Response_Home_UpgradeBuilding);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_ENDUPGRADEBUILDING_RES, Response_Home_EndUpgradeBuilding);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_ARRANGEHOME_RES, Response_Home_ArrangeHome);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_COLLECTMINE_RES, Response_Home_CollectMine);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_REMOVEOBSTACLE_RES, Response_Home_RemoveObstacle);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_PRODUCETROOP_RES, Response_Home_ProduceTroop);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_ENDPRODUCETROOP_RES, Response_Home_EndProduceTroop);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_RESEARCH_RES, Response_Home_Research);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_ENDRESEARCH_RES, Response_Home_EndResearch);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_ENHANCESTATUE_RES, Response_Home_EnhanceStatue);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_RECLAIMSTATUE_RES, Response_Home_ReclaimStatue);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_LOAD_VICTORY_POINT_RES, Response_Home_LoadVictoryPoint);

        //前线基地相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_RESBASE_ARRANGE_RES, Response_Outpost_Arrange);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_RESBASE_REMOVEOBSTACLE_RES, Response_Outpost_RemoveObstacle);
        // The outpost upgrade notice is listed in notificationCMDList, so it is dispatched without
        // matching any request of this client.
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_RESBASE_UPGRADE_NTF, Response_Outpost_Upgrade_Ntf);

        //战斗相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_BATTLE_LOGICAL_EVENT_SYNC_RES, Response_Battle_LogicalEventSync);
        // Battle statistics notices are in notificationCMDList as well, so their sequence id is
        // not checked against awaited ids.
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_BATTLE_STATISTICS_NTF, Response_Battle_Statistics_Ntf);

        //好友切磋相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_BATTLE_GET_FRIENDS_RES, Response_FriendBattle_GetFriends);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_BATTLE_SCOUT_RES, Response_FriendBattle_Scout);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_BATTLE_ATTACK_RES, Response_FriendBattle_Attack);

        //好友进军相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_RANK_RES, Response_Rank_FRankList);

        //切磋记录
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_LOG_LIST_NTF, Response_Blog_BattleLog);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_LOG_AWARD_RES, Response_BattleLog_GetReward);

        //世界地图
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_WORLD_LOAD_RES, Response_World_LoadWorld);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_COLLECT_BOAT_RESOURCE_RES, Response_World_CollectBoatResource);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_CHANGE_PLAYER_RES, Response_World_ChangePlayer);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_WORLD_SCOUT_ISLAND_RES, Response_World_ScoutIsland);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_WORLD_ATTACK_ISLAND_RES, Response_World_AttackIsland);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_WORLD_LOAD_ISLAND_RES, Response_World_LoadIsland);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_BUY_REFRESH_WORLD_RES, Response_World_BuyRefreshWorld);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_BUY_REVENGE_TICKET_RES, Response_World_BuyRevengeTicket);

        //邮件消息相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_MAIL_GET_MAIL_LIST_RES, Response_Mail_GetMailList);
        // New-mail pushes are not in notificationCMDList. HandleTdrPackage dispatches them only
        // when their sequence id is 0 or matches a request still awaited, and logs any other as
        // ignored.
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_MAIL_NEW_MAILS_NTF, Response_Mail_NewMailsNtf);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_MAIL_SEND_RES, Response_Mail_SendMail);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_MAIL_READ_RES, Response_Mail_ReadMail);

        //任务相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FINISH_MISSION_RES, Response_Task_LoadTaskInformation);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_RECEIVE_AWARD_RES, Response_Task_GetTaskReward);
        // Mission-accomplished notices are in notificationCMDList, so they are dispatched whatever
        // sequence id they carry.
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_ACCOMPLISH_MISSION_NTF, Response_Task_CompleteTask);

        //成就相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_ACHIEVEMENT_INFO_RES, Response_GetAchievementInfo);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_ACHIEVEMENT_GET_AWARD_RES, Response_GetAchievementReward);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_ACHIEVEMENT_ACCOMPLISH, Response_AchievementAccomplish);

        //心跳
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_HEARTBEAT, Response_Heartbeat);

        //联赛
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_LEAGUE_AWARD_INFO_RES, Response_League_GetAwardInfo);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_LEAGUE_VISIT_RES, Response_League_VisitIsland);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_LEAGUE_GROUP_INFO_RES, Response_League_GetGroupInfo);
        // The league rank-change push is in notificationCMDList, although its command name ends in
        // REQ.
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_LEAGUE_NOTIFY_RANK_CHANGED_REQ, Response_League_NotifyRankChanged);

        //战神榜
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_TOP_RANK_RES, Response_TopRank_GetTopRank);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_REWARD_NOTE_RES, Response_TopRank_GetRewardNote);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_FRIEND_RANK_RES, Response_FriendRank_GetFriendRank);

        //背包
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_BAG_INFO_RES, Response_Bag_GetBagInfo);
        // Bag update pushes are in notificationCMDList and reach their handler without a matching
        // request.
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_BAG_UPDATE_NTF, Response_Bag_UpdateBag_Ntf);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_SALE_PROP_RES, Response_Bag_SaleProp);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_BUY_CURRENCY_RES, Response_Bag_BuyCurrency);

        //体力
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_STAMINA_RES, Response_GetStamina);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_BUY_STAMINA_RES, Response_BuyStamina);
        // Stamina level-up messages are in notificationCMDList despite the RES suffix, so they are
        // dispatched for any sequence id.
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_STAMINA_LEVEL_UP_NOTIFY_RES, Response_StaminaLevelUpNotify);

        //小世界(训练)
        SetResponseHandler((int)CSMiniWorldCmd.CS_MINIWORLD_LOAD_RES, Response_MiniWorld_Load);
        SetResponseHandler((int)CSMiniWorldCmd.CS_MINIWORLD_ATTACK_RES, Response_MiniWorld_Attack);

        //招募将领
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_ALL_OFFICERS_INFO_RES, Response_Recruit_GetAllOfficersInfo);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_ONE_OFFICER_INFO_RES, Response_Recruit_GetOneOfficerInfo);

        //将领升级
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_HERO_UPGRADE_LVL_RES, Response_Hero_UpgradeLv);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_HERO_UPGRADE_STAR_RES, Response_Hero_UpgradeStar);

        //知识宝典
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_BOOK_ASSEMBLE_RES, Response_Home_AssembleBook);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_BOOK_LEARN_RES, Response_Home_LearnBook);

        //跑马灯
        SetResponseHandler((int)cspkg.EMessageCmd.CSMSG_CMD_GET_ANNOUNCEMENT_RES, Response_Home_GetAnnouncement);
        // Announcement pushes are in notificationCMDList. The GET_ANNOUNCEMENT reply above is not,
        // so that reply needs an awaited sequence id.
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_ANNOUNCEMENT_NTF, Response_Home_AnnouncementNtf);

        //抽奖相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_LOTTERY_INFO_RES, Response_LotteryHistroyInfo);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_LOTTERY_RES, Response_GetLotteryResult);

        //商城
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_MALL_BUY_RES, Response_Home_MallBuy);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_MALL_GET_RES, Response_Home_MallGet);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_MALL_REFRESH_RES, Response_Home_MallRefresh);

        //道具和修建加速
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_USE_PROP_RES, Response_UseProp);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_SPEEDUP_CREATEBUILDING_RES, Response_SpeedUpCreateBuilding);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_SPEEDUP_UPGRADEBUILDING_RES, Response_SpeedUpUpgradeBuilding);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_SPEEDUP_RESEARCH_RES, Response_SpeedUpResearch);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_SPEEDUP_PRODUCETROOP_RES, Response_SpeedUpProduceTroop);

        //免费抽奖
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_DROP_LOTTERY_BOX_USE_RES, Response_UseDropLotteryBox);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_DROP_LOTTERY_BOX_BUY_ALL_RES, Response_BuyAllDropLotteryBox);

        //好友相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_IS_FRIEND_RES, Response_Friend_IsFriendAlready);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_ADD_RES, Response_Friend_AddRequest);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_DEL_RES, Response_Friend_DeleteRequest);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_ADD_ANSWER_RES, Response_Friend_AddAnswer);

        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_GET_MESSAGE_RES, Response_Friend_GetMessages);
        // Friend add-message pushes are not in notificationCMDList, so they are dispatched only
        // with sequence id 0 or an id this client is still waiting for.
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_ADD_MESSAGE_NTF, Response_Friend_AddMessageNotify);

        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_SEND_FRIEND_MESSAGE_RES, Response_Friend_SendFriendMessage);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_GET_FRIEND_MESSAGE_RES, Response_Friend_GetFriendMessage);
        // Friend chat-message pushes follow the same rule: not in notificationCMDList, so they are
        // ignored unless their sequence id is 0 or awaited.
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_FRIEND_MESSAGE_NTF, Response_Friend_FriendMessageNotify);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_LEAGUE_RANK_RES, Response_Friend_GetFriendsLeagueRanking);

        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_GET_FRIENDS_RES, Response_Friend_GetFriendsOpenId);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_GET_MESSAGE_NUM_RES, Response_Friend_GetNewAddFriendMessageCount);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_GET_NEW_MESSAGE_NUM_RES, Response_Friend_GetNewFriendMessageCount);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_NEW_LOG_NUM_RES, Response_Friend_GetNewFriendPkLogCount);


        //好友结盟相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_FRIEND_HELP_LIST_RES, Response_Friend_GetFriendHelpList);
        // Replies are registered under AWAKE_FRIEND_RES and QUIT_FRIEND_HELP_RES, while
        // Request_Friend_Awake and Request_Friend_QuitHelp send under the matching NTF commands.
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_AWAKE_FRIEND_RES, Response_Friend_Awake);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_QUIT_FRIEND_HELP_RES, Response_Friend_QuitHelp);

        //好友推荐
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FRIEND_RECOMMEND_GET_RES, Response_Friend_GetRecommendFriends);
        //扫荡相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_PVE_ATTACK_RES, Response_PVESweep_Attack);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_PVE_SWEEP_RES, Response_PVESweep_Mopup);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_PVE_ELITERESET_RES, Response_PVESweep_EliteReset);

        //活动送体力相关
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_DO_REGISTRATION_RES, Response_Activity_DoRegistration);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_ACTIVITY_INFO_RES, Response_Activity_GetActivityInfoList);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_STAMINA_AWARD_RES, Response_Activity_GetRewardStamina);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_GET_AWARD_RES, Response_Activity_GetRewardCommon);

        //日志上报
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_CRASH_REPORT_RES, Response_CrashReport);

        //玩家问卷调查
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FEEDBACK_LOAD_RES, Response_Home_SurveyLoad);
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_FEEDBACK_SUBMIT_RES, Response_Home_SurveySubmit);

        //充值上报
        SetResponseHandler((int)EMessageCmd.CSMSG_CMD_DIAMOND_RECHARGE_REPORT_RES, Response_Home_ReportRecharge);
        #endregion
    }
    #endregion

    #region public methods
    /// <summary>
    /// Lets the caller choose the ack. With bNeedAck false, SendTdrPackage recycles the packet to
    /// the pool right after sending, and the packet is never resent.
    /// </summary>
    public void Request_TSS_ReportAnti(CSTSSReportAntiReq data, bool bNeedAck = true)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_TSS_REPORT_ANTI_REQ, bNeedAck);
    }

    /// <summary>
    /// The login request is the only command PackAndSend lets through before login or during a
    /// reconnect login. It is still queued when IsSendBufferAvailableForPkg reports too little
    /// room.
    /// </summary>
    public void Request_Account_Login(CSAccountLoginReq data,bool bNeedAck)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_ACCOUNTLOGIN_REQ , bNeedAck);
    }

    public void Request_Account_Tutorial(CSAccountGetGuideStepReq data)
    {
        // bNeedAck keeps its default of true here and in the methods below. The packet stays in
        // unAckPkgList until any packet carrying its sequence id arrives.
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_ACCOUNTGETGUIDESTEP_REQ);
    }

    /// <summary>
    /// 设置更新教程进度
    /// </summary>
    /// <param name="data"></param>
    public void Request_Account_Set_TutorialStep(CSAccountSetGuideStepReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_ACCOUNTSETGUIDESTEP_REQ);
    }

    public void Request_World_LoadWorld(CSLoadWorldReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_WORLD_LOAD_REQ);
    }

    public void Request_World_CollectBoatResource(CSCollectBoatResourReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_COLLECT_BOAT_RESOURCE_REQ);
    }

    public void Request_World_ChangePlayer(CSChangePlayerReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_CHANGE_PLAYER_REQ);
    }

    /// <summary>
    /// 获取家园情况
    /// </summary>
    public void Request_Home_LoadHome(CSLoadHomeReq data)
    {
        // Called before OnlineClient.accountLoggedIn is set, this request waits in
        // pendingSendPkgList. Update sends it after login, releasing one queued packet per frame.
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_LOADHOME_REQ);
    }

    /// <summary>
    /// 家园创建建筑
    /// </summary>
    public void Request_Home_CreateBuilding(CSCreateBuildingReq data)
    {
        // The sequence id is fixed when PackAndSend builds the packet. A request queued during
        // login keeps its id, even if later requests have already gone out.
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_CREATEBUILDING_REQ);
    }

    /// <summary>
    /// 家园结束创建建筑
    /// </summary>
    public void Request_Home_EndCreateBuilding(CSEndCreateBuildingReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_ENDCREATEBUILDING_REQ);
    }

    /// <summary>
    /// 家园升级建筑
    /// </summary>
    public void Request_Home_UpgradeBuilding(CSUpgradeBuildingReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_UPGRADEBUILDING_REQ);
    }

    /// <summary>
    /// 家园结束升级建筑
    /// </summary>
    public void Request_Home_EndUpgradeBuilding(CSEndUpgradeBuildingReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_ENDUPGRADEBUILDING_REQ);
    }

    /// <summary>
    /// 家园整理
    /// </summary>
    public void Request_Home_ArrangeHome(CSArrangeHomeReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_ARRANGEHOME_REQ);
    }

    /// <summary>
    /// 收集资源
    /// </summary>
    public void Request_Home_CollectMine(CSCollectMineReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_COLLECTMINE_REQ);
    }

    /// <summary>
    /// 消除障碍物
    /// </summary>
    public void Request_Home_RemoveObstacle(CSRemoveObstacleReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_REMOVEOBSTACLE_REQ);
    }

    /// <summary>
    /// 制造士兵
    /// </summary>
    public void Request_Home_ProduceTroop(CSProduceTroopReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_PRODUCETROOP_REQ);
    }

    /// <summary>
    /// 结束制造士兵
    /// </summary>
    public void Request_Home_EndProduceTroop(CSEndProduceTroopReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_ENDPRODUCETROOP_REQ);
    }

    /// <summary>
    /// 研究
    /// </summary>
    public void Request_Home_Research(CSResearchReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_RESEARCH_REQ);
    }

    /// <summary>
    /// 结束研究
    /// </summary>
    public void Request_Home_EndResearch(CSEndResearchReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_ENDRESEARCH_REQ);
    }

    /// <summary>
    /// 战神像升级
    /// </summary>
    public void Request_Home_EnhanceStatue(CSEnhanceStatueReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_ENHANCESTATUE_REQ);
    }

    /// <summary>
    /// 回收战神像
    /// </summary>
    public void Request_Home_ReclaimStatue(CSReclaimStatueReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_RECLAIMSTATUE_REQ);
    }

    /// <summary>
    /// 请求战神值
    /// </summary>
    public void Request_Home_LoadVictoryPoint(CSLoadVictoryPointReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_LOAD_VICTORY_POINT_REQ);
    }

    /// <summary>
    /// 前线基地整理
    /// </summary>
    public void Request_Outpost_Arrange(CSResBaseArrangeReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_RESBASE_ARRANGE_REQ);
    }

    /// <summary>
    /// 消除障碍物
    /// </summary>
    public void Request_Outpost_RemoveObstacle(CSResBaseRemoveObstacleReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_RESBASE_REMOVEOBSTACLE_REQ);
    }

    /// <summary>
    /// 请求问卷调查
    /// </summary>
    public void Request_Home_SurveyLoad(CSFeedbackLoadReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FEEDBACK_LOAD_REQ);
    }

    /// <summary>
    /// 提交问卷调查
    /// </summary>
    public void Request_Home_SurveySubmit(CSFeedbackSubmitReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FEEDBACK_SUBMIT_REQ);
    }

    /// <summary>
    /// 充值上报
    /// </summary>
    public void Request_Home_ReportRecharge(CSDiamondRechargeReportReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_DIAMOND_RECHARGE_REPORT_REQ);
    }
    #region 战斗相关
    /// <summary>
    /// 战斗逻辑事件同步
    /// </summary>
    public void Request_Battle_LogicalEventSync(CSBattleLogicalEventSyncReq data)
    {
        // Battle event syncs use the default ack. During a timeout-recovery window, Update resends
        // a sync that has not been answered within 2 s.
        PackAndSend(data, (int)cspkg.EMessageCmd.CSMSG_CMD_BATTLE_LOGICAL_EVENT_SYNC_REQ);
    }
    #endregion

    #region 好友切磋
    /// <summary>
    /// 请求切磋好友列表
    /// </summary>
    public void Request_FriendBattle_GetFriends(CSFriendBattleGetFriendsReq data)
    {
        // Each call builds a new packet. Calling twice before the reply produces two sequence ids
        // and two awaited entries, each matched separately.
        PackAndSend(data, (int)cspkg.EMessageCmd.CSMSG_CMD_FRIEND_BATTLE_GET_FRIENDS_REQ);
    }

    /// <summary>
    /// 侦查好友
    /// </summary>
    public void Request_FriendBattle_Scout(CSFriendBattleScoutReq data)
    {
        PackAndSend(data, (int)cspkg.EMessageCmd.CSMSG_CMD_FRIEND_BATTLE_SCOUT_REQ);
    }

    /// <summary>
    /// 进攻好友
    /// </summary>
    public void Request_FriendBattle_Attack(CSFriendBattleAttackReq data)
    {
        PackAndSend(data, (int)cspkg.EMessageCmd.CSMSG_CMD_FRIEND_BATTLE_ATTACK_REQ);
    }
    #endregion

    /// <summary>
    /// 好友进军请求!
    /// </summary>
    public void Request_Rank_FRankList(CSGetFRankListReq data)
    {
        // The reply arrives under FRIEND_RANK_RES and is handled by Response_Rank_FRankList.
        PackAndSend(data, (int)cspkg.EMessageCmd.CSMSG_CMD_FRIEND_RANK_REQ);
    }
    /// <summary>
    /// 竞技场排行榜请求
    /// </summary>
    /// <param name="data"></param>
    public void Request_Rank_RankList(CSGetRankListReq data)
    {
    }

    /// <summary>
    /// 请求战斗记录
    /// </summary>
    /// <param name="data"></param>
    public void Request_Blog_BattleLog(CSGetLogListReq data)
    {
        // The reply command GET_LOG_LIST_NTF is not in notificationCMDList. It reaches its handler
        // only while this request's sequence id is awaited, or with id 0.
        PackAndSend(data, (int)cspkg.EMessageCmd.CSMSG_CMD_GET_LOG_LIST_REQ);
    }

    /// <summary>
    /// 领取战斗奖励
    /// </summary>
    public void Request_BattleLog_GetReward(CSGetLogAwardReq data)
    {
        PackAndSend(data, (int)cspkg.EMessageCmd.CSMSG_CMD_GET_LOG_AWARD_REQ);
    }

    /// <summary>
    /// 侦查世界岛屿
    /// </summary>
    /// <param name="data"></param>
    public void Request_World_ScoutIsland(CSWorldScoutIslandReq data)
    {
        PackAndSend(data, (int)cspkg.EMessageCmd.CSMSG_CMD_WORLD_SCOUT_ISLAND_REQ);
    }

    /// <summary>
    /// 进攻世界岛屿
    /// </summary>
    /// <param name="data"></param>
    public void Request_World_AttackIsland(CSWorldAttackIslandReq data)
    {
        PackAndSend(data, (int)cspkg.EMessageCmd.CSMSG_CMD_WORLD_ATTACK_ISLAND_REQ);
    }

    /// <summary>
    /// 读取岛屿
    /// </summary>
    /// <param name="data"></param>
    public void Request_World_LoadIsland(CSWorldLoadIslandReq data)
    {
        PackAndSend(data, (int)cspkg.EMessageCmd.CSMSG_CMD_WORLD_LOAD_ISLAND_REQ);
    }

    /// <summary>
    /// 购买刷新次数
    /// </summary>
    /// <param name="data"></param>
    public void Request_World_BuyRefreshWorld(CSBuyRefreshWorldReq data)
    {
        PackAndSend(data, (int)cspkg.EMessageCmd.CSMSG_CMD_BUY_REFRESH_WORLD_REQ);
    }

    /// <summary>
    /// 复仇令购买
    /// </summary>
    /// <param name="data"></param>
    public void Request_World_BuyRevengeTicket(CSBuyRevengeTicketReq data)
    {
        PackAndSend(data, (int)cspkg.EMessageCmd.CSMSG_CMD_BUY_REVENGE_TICKET_REQ);
    }

    /// <summary>
    /// 加载任务信息
    /// </summary>
    public void Request_Task_LoadTaskInformation(CSMissionFinishMissionReq data)
    {
        // The reply is decoded as CSMissionFinishMissionRes by Response_Task_LoadTaskInformation.
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FINISH_MISSION_REQ);
    }

    /// <summary>
    /// 获取奖励
    /// </summary>
    public void Request_Task_GetTaskReward(CSMissionReceiveAwardReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_RECEIVE_AWARD_REQ);
    }

    /// <summary>
    /// 请求成就信息
    /// </summary>
    public void Request_GetAchievementInfo(CSAchievemnetInfoReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_ACHIEVEMENT_INFO_REQ);
    }

    /// <summary>
    /// 领取成就奖励
    /// </summary>
    public void Request_GetAchievementReward(CSAchievementGetAwardReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_ACHIEVEMENT_GET_AWARD_REQ);
    }

    /// <summary>
    /// The reply is handled by Response_Mail_GetMailList and forwarded to
    /// OnlineClient.OnlineResponse_Home_GetMailList.
    /// </summary>
    public void Request_Home_GetMailList(CSGetMailListReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_MAIL_GET_MAIL_LIST_REQ);
    }

    public void Request_Home_SendMail(SendMailsReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_MAIL_SEND_REQ);
    }

    public void Request_Home_ReadMail(CSReadMailsReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_MAIL_READ_REQ);
    }

    public void Request_League_GetAwardInfo(CSLeagueGetAwardInfoReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_LEAGUE_AWARD_INFO_REQ);
    }

    public void Request_League_VisitIsland(CSLeagueVisitReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_LEAGUE_VISIT_REQ);
    }

    public void Request_League_GetGroupInfo(CSLeagueGetGroupInfoReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_LEAGUE_GROUP_INFO_REQ);
    }

    public void Request_TopRank_GetTopRank(CSGetTopRankReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_TOP_RANK_REQ);
    }

    public void Request_TopRank_GetRewardNote(CSGetRewardNoteReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_REWARD_NOTE_REQ);
    }


    /// <summary>
    /// 获取物品信息
    /// </summary>
    /// <param name="data"></param>
    public void Requset_Home_BagInfo(CSBagInfoReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_BAG_INFO_REQ);
    }

    /// <summary>
    /// 请求购买货币
    /// </summary>
    /// <param name="data"></param>
    public void Requset_Home_BuyCurrency(CSBagCurrencyBuyReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_BUY_CURRENCY_REQ);
    }
    /// <summary>
    /// 请求出售物品
    /// </summary>
    /// <param name="data"></param>
    public void Requset_Home_SellProp(CSSalePropReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_SALE_PROP_REQ);
    }

    /// <summary>
    /// 好友进军
    /// </summary>
    /// <param name="data"></param>
    public void Request_FriendRank_GetFriendRank(CSGetFriendRankReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_FRIEND_RANK_REQ);
    }

    /// <summary>
    /// 刷新体力
    /// </summary>
    /// <param name="data"></param>
    public void Request_Home_GetStamina(GetStaminaReq data)
    {
        // The reply is handled by Response_GetStamina and forwarded to
        // OnlineResponse_Home_GetStamina.
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_STAMINA_REQ);
    }

    /// <summary>
    /// 补充体力
    /// </summary>
    /// <param name="data"></param>
    public void Request_Home_BuyStamina(BuyStaminaReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_BUY_STAMINA_REQ);
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="data"></param>
    public void Request_UseProp(CSDeductPropReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_USE_PROP_REQ);
    }

    /// <summary>
    /// 是否已是好友
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_IsFriendAlready(IsFriendReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FRIEND_IS_FRIEND_REQ);
    }

    /// <summary>
    /// 添加好友请求
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_AddRequest(GameFriendAddReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FRIEND_ADD_REQ);
    }

    /// <summary>
    /// 删除好友请求
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_DeleteRequest(GameFriendDelReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FRIEND_DEL_REQ);
    }

    /// <summary>
    /// 确认好友表请求
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_AddAnswer(GameFriendAddAnswerReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FRIEND_ADD_ANSWER_REQ);
    }

    /// <summary>
    /// 获取好友消息
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_GetMessages(GameFriendGetMessageReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FRIEND_GET_MESSAGE_REQ);
    }

    /// <summary>
    /// 聊天请求
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_SendFriendMessage(SendFriendMessageReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FRIEND_SEND_FRIEND_MESSAGE_REQ);
    }

    /// <summary>
    /// 获取聊天消息
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_GetFriendMessage(GetFriendMessageReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FRIEND_GET_FRIEND_MESSAGE_REQ);
    }

    /// <summary>
    /// 获取好友联赛积分
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_GetFriendsLeagueRanking(CSGetLeagueRankReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FRIEND_LEAGUE_RANK_REQ);
    }

    /// <summary>
    /// 获取好友列表，仅仅返回好友的openid
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_GetFriendsOpenId(GameFriendGetFriendsReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FRIEND_GET_FRIENDS_REQ);
    }

    /// <summary>
    /// 获取好友新信息数量
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_GetNewAddFriendMessageCount(GameFriendGetNewMessageNumReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FRIEND_GET_MESSAGE_NUM_REQ);
    }

    /// <summary>
    /// 获取好友聊天新消息数量
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_GetNewFriendMessageCount(GetNewFriendMessageNumReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FRIEND_GET_NEW_MESSAGE_NUM_REQ);
    }

    /// <summary>
    /// 获取好友新的pk记录数量
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_GetNewFriendPkLogCount(CSGetNewLogNumReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_NEW_LOG_NUM_REQ);
    }

    /// <summary>
    /// 获取好友助战列表
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_GetFriendHelpList(CSGetFriendHelpListReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_FRIEND_HELP_LIST_REQ);
    }

    /// <summary>
    /// 唤醒好友
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_Awake(CSAwakeFriendNtf data)
    {
        // Sends CSAwakeFriendNtf under AWAKE_FRIEND_NTF with the default ack. It sits in
        // unAckPkgList until a packet with its sequence id arrives. Decoded replies come through
        // the handler registered for AWAKE_FRIEND_RES.
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_AWAKE_FRIEND_NTF);
    }

    /// <summary>
    /// 退出好友助战
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_QuitHelp(CSQuitFriendHelpNtf data)
    {
        // Like Request_Friend_Awake, this sends an NTF command with ack tracking. The reply
        // handler is keyed to QUIT_FRIEND_HELP_RES.
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_QUIT_FRIEND_HELP_NTF);
    }

    /// <summary>
    /// 获取推荐好友列表
    /// </summary>
    /// <param name="data"></param>
    public void Request_Friend_GetRecommendFriends(CSFriendRecommendGetReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_FRIEND_RECOMMEND_GET_REQ);
    }
    /// <summary>
    /// 扫荡进度请求
    /// </summary>
    /// <param name="data"></param>
    public void Request_PVESweep_Attack(CSPVEAttackReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_PVE_ATTACK_REQ);
    }
    /// <summary>
    /// 活动送体力相关
    /// </summary>
    /// <param name="data"></param>
    public void Request_Activity_DoRegistration(RegistrationInfoReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_DO_REGISTRATION_REQ);
    }

    /// <summary>
    /// 自动扫荡请求
    /// </summary>
    /// <param name="data"></param>
    public void Request_PVESweep_Mopup(CSPVEMopUpReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_PVE_SWEEP_REQ);
    }
    /// <summary>
    /// 精英重置请求
    /// </summary>
    /// <param name="data"></param>
    public void Request_PVESweep_EliteReset(CSPVEEliteResetReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_PVE_ELITERESET_REQ);
    }

    /// <summary>
    /// 崩溃日志上报
    /// </summary>
    /// <param name="data"></param>
    public void Request_CrashReport(CSCrashReportReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_CRASH_REPORT_REQ);
    }
    /// <summary>
    /// 活动送体力相关
    /// </summary>
    /// <param name="data"></param>
    public void Request_Activity_GetActivityInfoList(ActivityInfoReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_ACTIVITY_INFO_REQ);
    }

    /// <summary>
    /// 领取体力的请求
    /// </summary>
    /// <param name="data"></param>
    public void Request_Activity_GetRewardStamina(GetStaminaAwardReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_STAMINA_AWARD_REQ);
    }

    /// <summary>
    /// 领取非体力物品的请求
    /// </summary>
    /// <param name="data"></param>
    public void Request_Activity_GetRewardCommon(GetAwardReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_AWARD_REQ);
    }

    /// <summary>
    /// 使用免费抽奖箱
    /// </summary>
    /// <param name="data"></param>
    public void Request_UseDropLotteryBox(DropLotteryBoxUseReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_DROP_LOTTERY_BOX_USE_REQ);
    }

    /// <summary>
    /// 节约时间道具
    /// </summary>
    /// <param name="data"></param>
    public void Request_Home_SpeedUpCreateBuilding(CSSpeedUpCreateBuildingReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_SPEEDUP_CREATEBUILDING_REQ);
    }

    /// <summary>
    /// 节约时间道具
    /// </summary>
    /// <param name="data"></param>
    public void Request_Home_SpeedUpUpgradeBuilding(CSSpeedUpUpgradeBuildingReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_SPEEDUP_UPGRADEBUILDING_REQ);
    }

    /// <summary>
    /// 节约时间道具
    /// </summary>
    /// <param name="data"></param>
    public void Request_Home_SpeedUpResearch(CSSpeedUpResearchReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_SPEEDUP_RESEARCH_REQ);
    }

    /// <summary>
    /// 节约时间道具
    /// </summary>
    /// <param name="data"></param>
    public void Request_Home_SpeedUpProduceTroop(CSSpeedUpProduceTroopReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_SPEEDUP_PRODUCETROOP_REQ);
    }

    /// <summary>
    /// 领取用于商店购买时使用的临时金币数量
    /// </summary>
    /// <param name="data"></param>
    public void Request_Home_MallGet(CSMallGetReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_MALL_GET_REQ);
    }

    /// <summary>
    /// 刷新用于商店购买时使用的临时金币数量
    /// </summary>
    /// <param name="data"></param>
    public void Request_Home_MallRefresh(CSMallRefreshReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_MALL_REFRESH_REQ);
    }

    /// <summary>
    /// 购买商店中的物品，该请求消耗的资源为用于购买时使用的临时金币
    /// </summary>
    /// <param name="data"></param>
    public void Request_Home_MallBuy(CSMallBuyReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_MALL_BUY_REQ);
    }

    /// <summary>
    /// 获取将领信息
    /// </summary>
    /// <param name="data"></param>
    public void Request_RecruitOfficersInfo(CSHeroInfoReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_ALL_OFFICERS_INFO_REQ);
    }
    /// <summary>
    /// Takes a CSRecruitHeroReq but sends it under GET_ONE_OFFICER_INFO_REQ. The reply is decoded
    /// as CSRecruitHeroRes in Response_Recruit_GetOneOfficerInfo.
    /// </summary>
    public void Request_OneOfficerInfo(CSRecruitHeroReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_ONE_OFFICER_INFO_REQ);
    }

    /// <summary>
    /// 请求升级英雄等级
    /// </summary>
    /// <param name="data"></param>
    public void Requset_Home_HeroUpgradeLv(CSHeroUpgradeLvlReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_HERO_UPGRADE_LVL_REQ);
    }

    /// <summary>
    /// 升级将领星星
    /// </summary>
    /// <param name="data"></param>
    public void Request_Home_HeroUpgradeStar(CSHeroUpgradeStarReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_HERO_UPGRADE_STAR_REQ);
    }

    /// <summary>
    /// 装备秘籍上阵
    /// </summary>
    /// <param name="data"></param>
    public void Request_Home_AssembleBook(CSBookAssembleReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_BOOK_ASSEMBLE_REQ);
    }
    /// <summary>
    /// 学习秘籍
    /// </summary>
    /// <param name="data"></param>
    public void Request_Home_LearnBook(CSBookLearnReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_BOOK_LEARN_REQ);
    }

    /// <summary>
    /// 跑马灯
    /// </summary>
    /// <param name="data"></param>
    public void Request_Home_GetAnnouncement(CSGetAnnouncementReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_GET_ANNOUNCEMENT_REQ);
    }

    /// <summary>
    /// 抽奖相关
    /// </summary>
    /// <param name="data"></param>
    public void Request_LotteryHistoryInfo(CSLotteryInfoReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_LOTTERY_INFO_REQ);
    }
    /// <summary>
    /// 开始抽奖请求
    /// </summary>
    /// <param name="data"></param>
    public void Request_GetLotteryResult(CSLotteryReq data)
    {
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_LOTTERY_REQ);
    }

    /// <summary>
    /// 购买全部抽奖箱
    /// </summary>
    /// <param name="data"></param>
    public void Request_BuyAllLotteryBoxes(DropLotteryBoxBuyAllReq data)
    {
        // The reply is registered under DROP_LOTTERY_BOX_BUY_ALL_RES and forwarded to
        // OnlineResponse_Battle_BuyAllDropLotteryBox.
        PackAndSend(data, (int)EMessageCmd.CSMSG_CMD_DROP_LOTTERY_BOX_BUY_ALL_REQ);
    }
    #endregion

    #region Responses

    /// <summary>
    /// Wraps the first length bytes of the buffer in a MemoryStream without copying and asks the
    /// serializer for type T. The as cast gives null when the serializer yields another type, which
    /// is why handlers test for null. Deserialization errors are not caught here. They propagate
    /// through HandleTdrPackage into ProcessPackages, except in the two activity-reward handlers
    /// that catch them.
    /// </summary>
    private T DeserializeResponse<T>(byte[] protoBuffer, int length) where T : class
    {
        using (MemoryStream stream = new MemoryStream(protoBuffer, 0, length))
        {
            return serializer.Deserialize(stream, null, typeof(T)) as T;
        }
    }

    /// <summary>
    /// Renders bytes for error logs as lowercase hex without padding, joined by " ,". For the bytes
    /// 10 and 255 with length 2, it yields "0xa ,0xff". Length 0 returns null, because hex is only
    /// set inside the loop.
    /// </summary>
    private static string BytesToHexString(byte[] buffer, int length)
    {
        string hex = null;
        for (int i = 0; i < length; i++)
        {
            if (hex == null)
            {
                hex = "0x" + Convert.ToString(buffer[i], 16);
            }
            else
            {
                hex = hex + " ,0x" + Convert.ToString(buffer[i], 16);
            }
        }
        return hex;
    }

    /// <summary>
    /// Like most handlers below, it forwards the decoded message only when decoding produced a
    /// non-null object of the expected type. A null result is dropped without any log.
    /// </summary>
    private void Response_TSS_PushAnti(byte[] protoBuffer, int length)
    {
        CSTSSPushAntiReq res = DeserializeResponse<CSTSSPushAntiReq>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_TSS_PushAnti(res);
        }
    }

    /// <summary>
    /// OnlineClient receives the decoded login reply. Liveness and ack bookkeeping for it are
    /// already done in HandleTdrPackage.
    /// </summary>
    private void Response_Account_Login(byte[] protoBuffer, int length)
    {
        CSAccountLoginRes res = DeserializeResponse<CSAccountLoginRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Account_AccountLogin(res);
        }
    }

    private void Response_Account_Set_TutorialStep(byte[] protoBuffer, int length)
    {
        CSAccountSetGuideStepRes res = DeserializeResponse<CSAccountSetGuideStepRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Account_Set_TutorialStep(res);
        }
    }

    /// <summary>
    /// Kick notices are decoded as CSAccountKick. Because the command is in notificationCMDList,
    /// this runs even for a sequence id the client never sent.
    /// </summary>
    private void Response_Account_Kick(byte[] protoBuffer, int length)
    {
        CSAccountKick res = DeserializeResponse<CSAccountKick>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Account_Kick(res);
        }
    }

    private void Response_World_LoadWorld(byte[] protoBuffer, int length)
    {
        CSLoadWorldRes res = DeserializeResponse<CSLoadWorldRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_World_LoadWorld(res);
        }
    }

    private void Response_World_CollectBoatResource(byte[] protoBuffer, int length)
    {
        CSCollectBoatResourRes res = DeserializeResponse<CSCollectBoatResourRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_World_CollectBoatResource(res);
        }
    }

    private void Response_World_ChangePlayer(byte[] protoBuffer, int length)
    {
        CSChangePlayerRes res = DeserializeResponse<CSChangePlayerRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_World_ChangePlayer(res);
        }
    }

    /// <summary>
    /// The same message type carries three kinds of update, selected by res.reason.
    /// </summary>
    private void Response_Home_LoadHome(byte[] protoBuffer, int length)
    {
        CSLoadHomeRes res = DeserializeResponse<CSLoadHomeRes>(protoBuffer, length);
        if (res != null)
        {
            // Worked case: a CSLoadHomeRes with reason 1 goes to
            // OnlineResponse_Home_PartialUpdate. A reason other than 0, 1 or 2 is decoded and then
            // dropped without a log.
            if (res.reason == 0)
            {
                OnlineClient.Instance.OnlineResponse_Home_LoadHome(res);
            }
            else if (res.reason == 1)
            {
                OnlineClient.Instance.OnlineResponse_Home_PartialUpdate(res);
            }
            else if (res.reason == 2)
            {
                OnlineClient.Instance.OnlineResponse_Home_SyncResourceCollectInfo(res);
            }
        }
    }

    private void Response_Home_CreateBuilding(byte[] protoBuffer, int length)
    {
        CSCreateBuildingRes res = DeserializeResponse<CSCreateBuildingRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_CreateBuilding(res);
        }
    }

    private void Response_Home_EndCreateBuilding(byte[] protoBuffer, int length)
    {
        CSEndCreateBuildingRes res = DeserializeResponse<CSEndCreateBuildingRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_EndCreateBuilding(res);
        }
    }

    private void Response_Home_UpgradeBuilding(byte[] protoBuffer, int length)
    {
        CSUpgradeBuildingRes res = DeserializeResponse<CSUpgradeBuildingRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_UpgradeBuilding(res);
        }
    }

    private void Response_Home_EndUpgradeBuilding(byte[] protoBuffer, int length)
    {
        CSEndUpgradeBuildingRes res = DeserializeResponse<CSEndUpgradeBuildingRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_EndUpgradeBuilding(res);
        }
    }

    private void Response_Home_ArrangeHome(byte[] protoBuffer, int length)
    {
        CSArrangeHomeRes res = DeserializeResponse<CSArrangeHomeRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_ArrangeHome(res);
        }
    }

    private void Response_Home_CollectMine(byte[] protoBuffer, int length)
    {
        CSCollectMineRes res = DeserializeResponse<CSCollectMineRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_CollectMine(res);
        }
    }

    private void Response_Home_RemoveObstacle(byte[] protoBuffer, int length)
    {
        CSRemoveObstacleRes res = DeserializeResponse<CSRemoveObstacleRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_RemoveObstacle(res);
        }
    }

    private void Response_Home_ProduceTroop(byte[] protoBuffer, int length)
    {
        CSProduceTroopRes res = DeserializeResponse<CSProduceTroopRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_ProduceTroop(res);
        }
    }

    private void Response_Home_EndProduceTroop(byte[] protoBuffer, int length)
    {
        CSEndProduceTroopRes res = DeserializeResponse<CSEndProduceTroopRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_EndProduceTroop(res);
        }
    }

    private void Response_Home_Research(byte[] protoBuffer, int length)
    {
        CSResearchRes res = DeserializeResponse<CSResearchRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_Research(res);
        }
    }

    private void Response_Home_EndResearch(byte[] protoBuffer, int length)
    {
        CSEndResearchRes res = DeserializeResponse<CSEndResearchRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_EndResearch(res);
        }
    }

    private void Response_Home_EnhanceStatue(byte[] protoBuffer, int length)
    {
        CSEnhanceStatueRes res = DeserializeResponse<CSEnhanceStatueRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_EnhanceStatue(res);
        }
    }

    private void Response_Home_ReclaimStatue(byte[] protoBuffer, int length)
    {
        CSReclaimStatueRes res = DeserializeResponse<CSReclaimStatueRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_ReclaimStatue(res);
        }
    }

    public void Response_Home_LoadVictoryPoint(byte[] protoBuffer, int length)
    {
        CSLoadVictoryPointRes res = DeserializeResponse<CSLoadVictoryPointRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_LoadVictoryPoint(res);
        }
    }

    private void Response_Outpost_Arrange(byte[] protoBuffer, int length)
    {
        CSResBaseArrangeRes res = DeserializeResponse<CSResBaseArrangeRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Outpost_Arrange(res);
        }
    }

    private void Response_Outpost_RemoveObstacle(byte[] protoBuffer, int length)
    {
        CSResBaseRemoveObstacleRes res = DeserializeResponse<CSResBaseRemoveObstacleRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Outpost_RemoveObstacle(res);
        }
    }

    private void Response_Outpost_Upgrade_Ntf(byte[] protoBuffer, int length)
    {
        CSResBaseUpgradeNtf res = DeserializeResponse<CSResBaseUpgradeNtf>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Outpost_Upgrade_Ntf(res);
        }
    }

    /// <summary>
    /// Battle sync replies reach OnlineClient only if decryption succeeded and the packet passed
    /// the dispatch rule in HandleTdrPackage.
    /// </summary>
    private void Response_Battle_LogicalEventSync(byte[] protoBuffer, int length)
    {
        CSBattleLogicalEventSyncRes res = DeserializeResponse<CSBattleLogicalEventSyncRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Battle_LogicalEventSync(res);
        }
    }

    private void Response_Battle_Statistics_Ntf(byte[] protoBuffer, int length)
    {
        CSBattleStatisticsNtf res = DeserializeResponse<CSBattleStatisticsNtf>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Battle_Statistics_Ntf(res);
        }
    }

    private void Response_FriendBattle_GetFriends(byte[] protoBuffer, int length)
    {
        CSFriendBattleGetFriendsRes res = DeserializeResponse<CSFriendBattleGetFriendsRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_FriendBattle_GetFriends(res);
        }
    }

    private void Response_FriendBattle_Scout(byte[] protoBuffer, int length)
    {
        CSFriendBattleScoutRes res = DeserializeResponse<CSFriendBattleScoutRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_FriendBattle_Scout(res);
        }
    }

    private void Response_FriendBattle_Attack(byte[] protoBuffer, int length)
    {
        CSFriendBattleAttackRes res = DeserializeResponse<CSFriendBattleAttackRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_FriendBattle_Attack(res);
        }
    }

    private void Response_Rank_FRankList(byte[] protoBuffer, int length)
    {
        CSGetFRankListRes res = DeserializeResponse<CSGetFRankListRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Rank_FRankList(res);
        }
    }

    private void Response_Rank_RankList(byte[] protoBuffer, int length)
    {
        CSGetRankListRes res = DeserializeResponse<CSGetRankListRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Rank_RankList(res);
        }
    }

    private void Response_Blog_BattleLog(byte[] protoBuffer, int length)
    {
        CSGetLogListRes res = DeserializeResponse<CSGetLogListRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Blog_BattleLog(res);
        }
    }

    private void Response_BattleLog_GetReward(byte[] protoBuffer, int length)
    {
        CSGetLogAwardRes res = DeserializeResponse<CSGetLogAwardRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_BattleLog_GetReward(res);
        }
    }

    private void Response_World_ScoutIsland(byte[] protoBuffer, int length)
    {
        CSWorldScoutIslandRes res = DeserializeResponse<CSWorldScoutIslandRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_World_ScoutIsland(res);
        }
    }

    private void Response_World_AttackIsland(byte[] protoBuffer, int length)
    {
        CSWorldAttackIslandRes res = DeserializeResponse<CSWorldAttackIslandRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_World_AttackIsland(res);
        }
    }

    private void Response_World_LoadIsland(byte[] protoBuffer, int length)
    {
        CSWorldLoadIslandRes res = DeserializeResponse<CSWorldLoadIslandRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_World_LoadIsland(res);
        }
    }

    private void Response_World_BuyRefreshWorld(byte[] protoBuffer, int length)
    {
        CSBuyRefreshWorldRes res = DeserializeResponse<CSBuyRefreshWorldRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_World_BuyRefreshWorld(res);
        }
    }

    private void Response_World_BuyRevengeTicket(byte[] protoBuffer, int length)
    {
        CSBuyRevengeTicketRes res = DeserializeResponse<CSBuyRevengeTicketRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_World_BuyRevengeTicket(res);
        }
    }

    private void Response_Mail_GetMailList(byte[] protoBuffer, int length)
    {
        CSGetMailListRes res = DeserializeResponse<CSGetMailListRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_GetMailList(res);
        }
    }

    /// <summary>
    /// The push body is decoded as CSMailPushNewMailReq. If the serializer yields another type,
    /// DeserializeResponse returns null and the notice is dropped.
    /// </summary>
    private void Response_Mail_NewMailsNtf(byte[] protoBuffer, int length)
    {
        CSMailPushNewMailReq res = DeserializeResponse<CSMailPushNewMailReq>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_NewMailsNtf(res);
        }
    }

    private void Response_Mail_SendMail(byte[] protoBuffer, int length)
    {
        SendMailsRes res = DeserializeResponse<SendMailsRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_SendMail(res);
        }
    }

    private void Response_Mail_ReadMail(byte[] protoBuffer, int length)
    {
        CSReadMailsRes res = DeserializeResponse<CSReadMailsRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_ReadMail(res);
        }
    }

    private void Response_Task_LoadTaskInformation(byte[] protoBuffer, int length)
    {
        CSMissionFinishMissionRes res = DeserializeResponse<CSMissionFinishMissionRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Task_LoadTaskInformation(res);
        }
    }

    private void Response_Task_GetTaskReward(byte[] protoBuffer, int length)
    {
        CSMissionReceiveAwardRes res = DeserializeResponse<CSMissionReceiveAwardRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Task_GetTaskReward(res);
        }
    }

    private void Response_Task_CompleteTask(byte[] protoBuffer, int length)
    {
        CSMissionAccomplishNtf res = DeserializeResponse<CSMissionAccomplishNtf>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Task_CompleteTask(res);
        }
    }

    private void Response_GetAchievementInfo(byte[] protoBuffer, int length)
    {
        CSAchievementInfoRes res = DeserializeResponse<CSAchievementInfoRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_GetAchievementInfo(res);
        }
    }

    private void Response_GetAchievementReward(byte[] protoBuffer, int length)
    {
        CSAchievementGetAwardRes res = DeserializeResponse<CSAchievementGetAwardRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_GetAchievementReward(res);
        }
    }

    private void Response_AchievementAccomplish(byte[] protoBuffer, int length)
    {
        CSAchievementAccomplish res = DeserializeResponse<CSAchievementAccomplish>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_AchievementAccomplish(res);
        }
    }

    /// <summary>
    /// Heartbeat replies only produce a log line. Refreshing lastRecvPackageTime and clearing a
    /// heartbeat timeout already happened in HandleTdrPackage.
    /// </summary>
    private void Response_Heartbeat(byte[] protoBuffer, int length)
    {
        CSHeartbeat res = DeserializeResponse<CSHeartbeat>(protoBuffer, length);
        if (res != null)
        {
            WICore.GeneralLog(string.Format("Response_Heartbeat at {0}", UnityEngine.Time.realtimeSinceStartup));
        }
    }

    private void Response_League_GetAwardInfo(byte[] protoBuffer, int length)
    {
        CSLeagueGetAwardInfoRes res = DeserializeResponse<CSLeagueGetAwardInfoRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_League_GetAwardInfo(res);
        }
    }

    private void Response_League_VisitIsland(byte[] protoBuffer, int length)
    {
        CSLeagueVisitRes res = DeserializeResponse<CSLeagueVisitRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_League_VisitIsland(res);
        }
    }

    private void Response_League_GetGroupInfo(byte[] protoBuffer, int length)
    {
        CSLeagueGetGroupInfoRes res = DeserializeResponse<CSLeagueGetGroupInfoRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_League_GetGroupInfo(res);
        }
    }

    /// <summary>
    /// The rank-change push is decoded as a Req type and forwarded to
    /// OnlineResponse_League_NotifyRankChange.
    /// </summary>
    private void Response_League_NotifyRankChanged(byte[] protoBuffer, int length)
    {
        CSLeagueNotifyRankChangedReq res = DeserializeResponse<CSLeagueNotifyRankChangedReq>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_League_NotifyRankChange(res);
        }
    }

    private void Response_TopRank_GetTopRank(byte[] protoBuffer, int length)
    {
        CSGetTopRankRes res = DeserializeResponse<CSGetTopRankRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_TopRank_GetTopRank(res);
        }
    }

    private void Response_TopRank_GetRewardNote(byte[] protoBuffer, int length)
    {
        CSGetRewardNoteRes res = DeserializeResponse<CSGetRewardNoteRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_TopRank_GeRewardNotes(res);
        }
    }

    private void Response_Bag_GetBagInfo(byte[] protoBuffer, int length)
    {
        CSBagInfoRes res = DeserializeResponse<CSBagInfoRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Bag_GetBagInfo(res);
        }
    }

    private void Response_Bag_BuyCurrency(byte[] protoBuffer, int length)
    {
        CSBagCurrencyBuyRes res = DeserializeResponse<CSBagCurrencyBuyRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Bag_BuyCurrency(res);
        }
    }

    /// <summary>
    /// Bag update pushes pass the dispatch rule through notificationCMDList and are forwarded here
    /// as CSUpdateBagNtf.
    /// </summary>
    private void Response_Bag_UpdateBag_Ntf(byte[] protoBuffer, int length)
    {
        CSUpdateBagNtf res = DeserializeResponse<CSUpdateBagNtf>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Bag_UpdateBagInfo(res);
        }
    }

    private void Response_Bag_SaleProp(byte[] protoBuffer, int length)
    {
        CSSalePropRes res = DeserializeResponse<CSSalePropRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Bag_SaleProp(res);
        }
    }

    private void Response_FriendRank_GetFriendRank(byte[] protoBuffer, int length)
    {
        CSGetFriendRankRes res = DeserializeResponse<CSGetFriendRankRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_FriendRank_GetFriendRank(res);
        }
    }

    private void Response_GetStamina(byte[] protoBuffer, int length)
    {
        GetStaminaRes res = DeserializeResponse<GetStaminaRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_GetStamina(res);
        }
    }

    private void Response_BuyStamina(byte[] protoBuffer, int length)
    {
        BuyStaminaRes res = DeserializeResponse<BuyStaminaRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_BuyStamina(res);
        }
    }

    /// <summary>
    /// The stamina level-up message is decoded as StaminaLevelUpNotifyReq even though it is
    /// registered under a RES command.
    /// </summary>
    private void Response_StaminaLevelUpNotify(byte[] protoBuffer, int length)
    {
        StaminaLevelUpNotifyReq res = DeserializeResponse<StaminaLevelUpNotifyReq>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_StaminaLevelUpNotify(res);
        }
    }

    /// <summary>
    /// The mini-world replies use CSMiniWorldCmd keys registered in the same dictionary as
    /// EMessageCmd keys.
    /// </summary>
    private void Response_MiniWorld_Load(byte[] protoBuffer, int length)
    {
        CSMiniWorldLoadRes res = DeserializeResponse<CSMiniWorldLoadRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_MiniWorldLoadInfo(res);
        }
    }

    private void Response_MiniWorld_Attack(byte[] protoBuffer, int length)
    {
        CSMiniWorldAttackRes res = DeserializeResponse<CSMiniWorldAttackRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_MiniWorldAttack(res);
        }
    }

    private void Response_Recruit_GetAllOfficersInfo(byte[] protoBuffer, int length)
    {
        CSHeroInfoRes res = DeserializeResponse<CSHeroInfoRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_GetAllOfficersInfo(res);
        }
    }

    private void Response_Recruit_GetOneOfficerInfo(byte[] protoBuffer, int length)
    {
        CSRecruitHeroRes res = DeserializeResponse<CSRecruitHeroRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_GetOneOfficerInfo(res);
        }
    }

    private void Response_Hero_UpgradeLv(byte[] protoBuffer, int length)
    {
        CSHeroUpgradeLvlRes res = DeserializeResponse<CSHeroUpgradeLvlRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_HeroUpgradeLv(res);
        }
    }

    private void Response_Hero_UpgradeStar(byte[] protoBuffer, int length)
    {
        CSHeroUpgradeStarRes res = DeserializeResponse<CSHeroUpgradeStarRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_HeroUpgradeStar(res);
        }
    }

    private void Response_Home_AssembleBook(byte[] protoBuffer, int length)
    {
        CSBookAssembleRes res = DeserializeResponse<CSBookAssembleRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_AssembleBook(res);
        }
    }

    private void Response_Home_LearnBook(byte[] protoBuffer, int length)
    {
        CSBookLearnRes res = DeserializeResponse<CSBookLearnRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_LearnBook(res);
        }
    }

    private void Response_Home_GetAnnouncement(byte[] protoBuffer, int length)
    {
        CSGetAnnouncementRes res = DeserializeResponse<CSGetAnnouncementRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_GetAnnouncement(res);
        }
    }

    private void Response_Home_AnnouncementNtf(byte[] protoBuffer, int length)
    {
        CSNotifyAnnouncementReq res = DeserializeResponse<CSNotifyAnnouncementReq>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_AnnouncementNtf(res);
        }
    }

    public void Response_Home_MallGet(byte[] protoBuffer, int length)
    {
        CSMallGetRes res = DeserializeResponse<CSMallGetRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_GetMall(res);
        }
    }

    public void Response_Home_MallRefresh(byte[] protoBuffer, int length)
    {
        CSMallRefreshRes res = DeserializeResponse<CSMallRefreshRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_RefreshMall(res);
        }
    }

    public void Response_Home_MallBuy(byte[] protoBuffer, int length)
    {
        CSMallBuyRes res = DeserializeResponse<CSMallBuyRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_BuyCommodity(res);
        }
    }

    /// <summary>
    /// The reply to Request_UseProp is forwarded to OnlineResponse_Battle_UseProp.
    /// </summary>
    public void Response_UseProp(byte[] protoBuffer, int length)
    {
        CSDeductPropRes res = DeserializeResponse<CSDeductPropRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Battle_UseProp(res);
        }
    }

    private void Response_LotteryHistroyInfo(byte[] protoBuffer, int length)
    {
        CSLotteryInfoRes res = DeserializeResponse<CSLotteryInfoRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_LotteryHistroyInfo(res);
        }
    }

    private void Response_GetLotteryResult(byte[] protoBuffer, int length)
    {
        CSLotteryRes res = DeserializeResponse<CSLotteryRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_GetLotteryResult(res);
        }
    }

    private void Response_SpeedUpCreateBuilding(byte[] protoBuffer, int length)
    {
        CSSpeedUpCreateBuildingRes res = DeserializeResponse<CSSpeedUpCreateBuildingRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_SpeedUpCreateBuilding(res);
        }
    }

    private void Response_SpeedUpUpgradeBuilding(byte[] protoBuffer, int length)
    {
        CSSpeedUpUpgradeBuildingRes res = DeserializeResponse<CSSpeedUpUpgradeBuildingRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_SpeedUpUpgradeBuilding(res);
        }
    }

    private void Response_SpeedUpResearch(byte[] protoBuffer, int length)
    {
        CSSpeedUpResearchRes res = DeserializeResponse<CSSpeedUpResearchRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_SpeedUpResearch(res);
        }
    }

    private void Response_SpeedUpProduceTroop(byte[] protoBuffer, int length)
    {
        CSSpeedUpProduceTroopRes res = DeserializeResponse<CSSpeedUpProduceTroopRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_SpeedUpProduceTroop(res);
        }
    }

    private void Response_UseDropLotteryBox(byte[] protoBuffer, int length)
    {
        DropLotteryBoxUseRes res = DeserializeResponse<DropLotteryBoxUseRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Battle_UseDropLotteryBox(res);
        }
    }

    private void Response_BuyAllDropLotteryBox(byte[] protoBuffer, int length)
    {
        DropLotteryBoxBuyAllRes res = DeserializeResponse<DropLotteryBoxBuyAllRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Battle_BuyAllDropLotteryBox(res);
        }
    }

    private void Response_Friend_IsFriendAlready(byte[] protoBuffer, int length)
    {
        IsFriendRes res = DeserializeResponse<IsFriendRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_IsFriendAlready(res);
        }
    }

    private void Response_Friend_AddRequest(byte[] protoBuffer, int length)
    {
        GameFriendAddRes res = DeserializeResponse<GameFriendAddRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_AddRequest(res);
        }
    }

    private void Response_Friend_DeleteRequest(byte[] protoBuffer, int length)
    {
        GameFriendDelRes res = DeserializeResponse<GameFriendDelRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_DeleteRequest(res);
        }
    }

    private void Response_Friend_AddAnswer(byte[] protoBuffer, int length)
    {
        GameFriendAddAnswerRes res = DeserializeResponse<GameFriendAddAnswerRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_AddAnswer(res);
        }
    }

    private void Response_Friend_GetMessages(byte[] protoBuffer, int length)
    {
        GameFriendGetMessageRes res = DeserializeResponse<GameFriendGetMessageRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_GetMessages(res);
        }
    }

    private void Response_Friend_AddMessageNotify(byte[] protoBuffer, int length)
    {
        GameFriendAddMessageNotify res = DeserializeResponse<GameFriendAddMessageNotify>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_AddMessageNotify(res);
        }
    }

    private void Response_Friend_SendFriendMessage(byte[] protoBuffer, int length)
    {
        SendFriendMessageRes res = DeserializeResponse<SendFriendMessageRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_SendFriendMessage(res);
        }
    }

    private void Response_Friend_GetFriendMessage(byte[] protoBuffer, int length)
    {
        GetFriendMessageRes res = DeserializeResponse<GetFriendMessageRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_GetFriendMessage(res);
        }
    }

    private void Response_Friend_FriendMessageNotify(byte[] protoBuffer, int length)
    {
        FriendMessageNotify res = DeserializeResponse<FriendMessageNotify>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_FriendMessageNotify(res);
        }
    }

    private void Response_Friend_GetFriendsLeagueRanking(byte[] protoBuffer, int length)
    {
        CSGetLeagueRankRes res = DeserializeResponse<CSGetLeagueRankRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_GetFriendsLeagueRanking(res);
        }
    }

    private void Response_Friend_GetFriendsOpenId(byte[] protoBuffer, int length)
    {
        GameFriendGetFriendsRes res = DeserializeResponse<GameFriendGetFriendsRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_GetFriendsOpenId(res);
        }
    }

    private void Response_Friend_GetNewAddFriendMessageCount(byte[] protoBuffer, int length)
    {
        GameFriendGetNewMessageNumRes res = DeserializeResponse<GameFriendGetNewMessageNumRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_GetNewAddFriendMessageCount(res);
        }
    }

    private void Response_Friend_GetNewFriendMessageCount(byte[] protoBuffer, int length)
    {
        GetNewFriendMessageNumRes res = DeserializeResponse<GetNewFriendMessageNumRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_GetNewFriendMessageCount(res);
        }
    }

    private void Response_Friend_GetNewFriendPkLogCount(byte[] protoBuffer, int length)
    {
        CSGetNewLogNumRes res = DeserializeResponse<CSGetNewLogNumRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_GetNewFriendPkLogCount(res);
        }
    }

    private void Response_Friend_GetFriendHelpList(byte[] protoBuffer, int length)
    {
        CSGetFriendHelpListRes res = DeserializeResponse<CSGetFriendHelpListRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_GetFriendHelpList(res);
        }
    }

    private void Response_Friend_Awake(byte[] protoBuffer, int length)
    {
        CSAwakeFriendRes res = DeserializeResponse<CSAwakeFriendRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_Awake(res);
        }
    }

    private void Response_Friend_QuitHelp(byte[] protoBuffer, int length)
    {
        CSQuitFriendHelpRes res = DeserializeResponse<CSQuitFriendHelpRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_QuitHelp(res);
        }
    }

    private void Response_Friend_GetRecommendFriends(byte[] protoBuffer, int length)
    {
        CSFriendRecommendGetRes res = DeserializeResponse<CSFriendRecommendGetRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Friend_GetRecommendFriends(res);
        }
    }

    /// <summary>
    /// Decoding errors here are not caught. They reach ProcessPackages, which latches
    /// exceptionThrown and stops all further dispatch.
    /// </summary>
    public void Response_Activity_DoRegistration(byte[] protoBuffer, int length)
    {
        RegistrationInfoRes res = DeserializeResponse<RegistrationInfoRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Activity_DoRegistration(res);
        }
    }

    private void Response_PVESweep_Attack(byte[] protoBuffer, int length)
    {
        CSPVEAttackRes res = DeserializeResponse<CSPVEAttackRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_PVESweep_Attack(res);
        }
    }

    public void Response_Activity_GetActivityInfoList(byte[] protoBuffer, int length)
    {
        ActivityInfoRes res = DeserializeResponse<ActivityInfoRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Activity_GetActivityInfoList(res);
        }
    }

    /// <summary>
    /// Unlike most handlers, this one catches decoding errors and logs the exception plus a hex
    /// dump of the body from BytesToHexString. It still calls OnlineClient with res, which is null
    /// on failure or on a type mismatch, so the OnlineClient method must accept null. Catching here
    /// also keeps ProcessPackages from setting exceptionThrown for this command.
    /// </summary>
    public void Response_Activity_GetRewardStamina(byte[] protoBuffer, int length)
    {
        GetStaminaAwardRes res = null;
        try
        {
            res = DeserializeResponse<GetStaminaAwardRes>(protoBuffer, length);
        }
        catch (Exception e)
        {
            WICore.GeneralError(e.ToString());
            WICore.GeneralError(BytesToHexString(protoBuffer, length));
        }
        OnlineClient.Instance.OnlineResponse_Activity_GetRewardStamina(res);
    }

    /// <summary>
    /// Same error handling as Response_Activity_GetRewardStamina. A failed decode reaches
    /// OnlineResponse_Activity_GetRewardCommon as null instead of stopping packet processing.
    /// </summary>
    public void Response_Activity_GetRewardCommon(byte[] protoBuffer, int length)
    {
        GetAwardRes res = null;
        try
        {
            res = DeserializeResponse<GetAwardRes>(protoBuffer, length);
        }
        catch (Exception e)
        {
            WICore.GeneralError(e.ToString());
            WICore.GeneralError(BytesToHexString(protoBuffer, length));
        }
        OnlineClient.Instance.OnlineResponse_Activity_GetRewardCommon(res);
    }

    private void Response_PVESweep_Mopup(byte[] protoBuffer, int length)
    {
        CSPVEMopUpRes res = DeserializeResponse<CSPVEMopUpRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_PVESweep_Mopup(res);
        }
    }

    private void Response_PVESweep_EliteReset(byte[] protoBuffer, int length)
    {
        CSPVEEliteResetRes res = DeserializeResponse<CSPVEEliteResetRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_PVESweep_EliteReset(res);
        }
    }

    private void Response_CrashReport(byte[] protoBuffer, int length)
    {
        CSCrashReportRes res = DeserializeResponse<CSCrashReportRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_CrashReport(res);
        }
    }

    public void Response_Home_SurveyLoad(byte[] protoBuffer, int length)
    {
        CSFeedbackLoadRes res = DeserializeResponse<CSFeedbackLoadRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_SurveyLoad(res);
        }
    }

    public void Response_Home_SurveySubmit(byte[] protoBuffer, int length)
    {
        CSFeedbackSubmitRes res = DeserializeResponse<CSFeedbackSubmitRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_SurveySubmit(res);
        }
    }

    public void Response_Home_ReportRecharge(byte[] protoBuffer, int length)
    {
        CSDiamondRechargeReportRes res = DeserializeResponse<CSDiamondRechargeReportRes>(protoBuffer, length);
        if (res != null)
        {
            OnlineClient.Instance.OnlineResponse_Home_ReportRecharge(res);
        }
    }
    #endregion

    /// <summary>
    /// Returns the last sequence id handed out by PackAndSend, heartbeats included. That packet may
    /// still be queued, not sent. The value is 0 after Shutdown until the next PackAndSend.
    /// </summary>
    public uint LastSendPkgSequenceID
    {
        get { return pkgSequenceID; }
    }
    /// <summary>
    /// Updated in HandleTdrPackage only for dispatched packets with a nonzero sequence id. Ignored
    /// packets and id-0 pushes leave it unchanged.
    /// </summary>
    public uint LastReceivedPkgSequenceID
    {
        get { return lastReceivedPkgSequenceID; }
    }

    /// <summary>
    /// Filled alongside the byte openid by GetOpenIdWithPrefix, on the first send attempt after the
    /// profile openid becomes valid. ResetOpenID and Shutdown clear only the byte form, so this
    /// string keeps its last value.
    /// </summary>
    public string OpenIdStringWithPrefix
    {
        get
        {
            return !ReferenceEquals(openIdStringWithPrefix, null) ? openIdStringWithPrefix : string.Empty;
        }
    }

    /// <summary>
    /// Set when reconnect attempts run out in Update, or when more than 300 packets are queued. It
    /// is cleared on Shutdown, and when a packet unpacks while a heartbeat timeout is set. Without
    /// a timeout, the queue case stays set until Shutdown.
    /// </summary>
    public bool IsReallyDisconnected
    {
        get { return isReallyDisconnected; }
    }

    /// <summary>
    /// Counts reconnect attempts since the last ResetDisConnectState. Update stops trying once the
    /// count passes nTryReconnectMaxCount.
    /// </summary>
    public int TryReconnectCount
    {
        get { return nTryReconnectCount; }
    }

    /// <summary>
    /// Lists the commands HandleTdrPackage dispatches regardless of sequence id. Called from Init,
    /// it clears the list first so repeated Init calls add no duplicates. A push whose command is
    /// not listed must carry sequence id 0, or it is logged as ignored.
    /// </summary>
    private void InitializeNtfCMDList()
    {
        if (!ReferenceEquals(notificationCMDList, null))
        {
            notificationCMDList.Clear();
            notificationCMDList.Add((int)EMessageCmd.CSMSG_CMD_TSS_PUSH_ANTI_REQ);
            //比较特殊的推送消息
            notificationCMDList.Add((int)EMessageCmd.CSMSG_CMD_KICK_PLAYER_NTF);
            //前线基地拍平
            notificationCMDList.Add((int)EMessageCmd.CSMSG_CMD_RESBASE_UPGRADE_NTF);
            notificationCMDList.Add((int)EMessageCmd.CSMSG_CMD_BATTLE_STATISTICS_NTF);
            notificationCMDList.Add((int)EMessageCmd.CSMSG_CMD_ACCOMPLISH_MISSION_NTF);
            //通用检查
            notificationCMDList.Add((int)EMessageCmd.CSMSG_CMD_HEARTBEAT);
            notificationCMDList.Add((int)EMessageCmd.CSMSG_CMD_LEAGUE_NOTIFY_RANK_CHANGED_REQ);
            notificationCMDList.Add((int)EMessageCmd.CSMSG_CMD_BAG_UPDATE_NTF);
            notificationCMDList.Add((int)EMessageCmd.CSMSG_CMD_STAMINA_LEVEL_UP_NOTIFY_RES);
            notificationCMDList.Add((int)EMessageCmd.CSMSG_CMD_ANNOUNCEMENT_NTF);
            notificationCMDList.Add((int)EMessageCmd.CSMSG_CMD_GET_TOP_RANK_RES);
        }
    }

    #region Init, Update, Shutdown

    /// <summary>
    /// Allocates the static receive buffer and the TdrReadBuf over it before registering handlers.
    /// Each construction replaces both static fields.
    /// </summary>
    public NetworkManager()
    {
        recvBuffer = new byte[BUFFER_LEN];
        recvTdrReadBuffer = new TdrReadBuf(ref recvBuffer, BUFFER_LEN);
        RegisterNetworkResponseHandlers();
    }

    /// <summary>
    /// Wires the socket's connect and close events to OnlineClient, resets the receive length and
    /// the exception latch, rebuilds the notification list and clears hasShutdown, then starts a
    /// connection. The result of Connect is not examined here.
    /// </summary>
    public override void Init()
    {
        cs.OnSocketConnected += this.OnSocketConnected;
        cs.OnSocketClosed += this.OnSocketClosed;
        recivedLength = 0;
        exceptionThrown = false;
        InitializeNtfCMDList();
        hasShutdown = false;
        WICore.InternalLog(string.Format("Entering NetworkManager.Init()..."));
        Connect();
    }
    /// <summary>
    /// Passed to GetPropertyInt in Connect together with the server_port key. Being static, it is
    /// shared by all instances.
    /// </summary>
    static int port = 65010;
    /// <summary>
    /// Runs each frame in a fixed order. It pumps the socket and dispatches complete packets, then
    /// releases at most one queued packet and resends overdue unacked packets inside the resend
    /// window. After that it warns on a large backlog, checks the heartbeat and tries a reconnect
    /// if a timeout is set. Dispatch comes first, so acks received this frame remove packets before
    /// they could be resent.
    /// </summary>
    public override void Update()
    {
        cs.Update();
        ProcessPackages();
        //确保在断线重连以后发送数据
        if (OnlineClient.accountLoggedIn && !OnlineClient.isDuringLoginForReconnect &&
            pendingSendPkgList.Count > 0 &&
            IsSendBufferAvailableForPkg(pendingSendPkgList.First.Value.pkg))
        {
            // Worked case: LoadHome is queued as id 1 before login, and the login request goes
            // straight out as id 2. Once accountLoggedIn is true and no reconnect login is
            // running, id 1 leaves here with its original id and ack flag, oldest first.
            SendTdrPackage(pendingSendPkgList.First.Value.pkg, pendingSendPkgList.First.Value.bNeedAck, false);
            // Removed only after sending. SendTdrPackage has already put the packet in
            // unAckPkgList or recycled it.
            pendingSendPkgList.RemoveFirst();
        }

        //发送等待确认的包
        if (!isHeartbeatTimeout && unAckPkgList.Count > 0 && !OnlineClient.isDuringLoginForReconnect &&
            GameClient.Instance.CurrentTime < resendAckPkgEndTime)
        {
            // This block runs only while CurrentTime is before resendAckPkgEndTime.
            // HandleTdrPackage sets that time 12 s ahead when a packet arrives during a heartbeat
            // timeout. Shutdown sets it to 0, so outside such a recovery no packet is resent here.
            int resendPkgNumber = 0;
            for (int i = 0; i < unAckPkgList.Count; i++)
            {
                // PendingAckPkg is a class, so the tryCount and lastSendTime changes below persist
                // in the list entry.
                PendingAckPkg ack = unAckPkgList[i];

                //不能发送，则剩下的包不要尝试发送了，this time，信息缓冲已经填满
                if (!IsSendBufferAvailableForPkg(ack.pkg))
                {
                    // Packets later in the list also wait for the next frame, which keeps resends
                    // in list order.
                    break;
                }

                //两秒没收到回复消息，则可能发生了丢包行为，重发给服务器
                if ((GameClient.Instance.CurrentTime - ack.lastSendTime) > 2.0f)
                {
                    // Worked timing, assuming the window stays open: a packet sent at t=0 is
                    // resent after t>2, then more than 2 s after each resend, for tryCount 1 to 4.
                    // The fifth expiry, after roughly 10 s, reaches the else branch.
                    ack.tryCount++;
                    //两秒重发一次，连续四次
                    if (ack.tryCount <= 4)
                    {
                        resendPkgNumber++;
                        // Resent with isNeedAck false and isRetransmission true, so no second
                        // PendingAckPkg is created and the packet is not recycled while it stays
                        // in the list. SendTdrPackage encrypts a fresh clone on each resend.
                        SendTdrPackage(ack.pkg, false, true);
                        ack.lastSendTime = GameClient.Instance.CurrentTime;
                    }
                    else
                    {
                        if (!promptConfirmMsgTip)
                        {
                            // Giving up marks a heartbeat timeout. That stops this loop on later
                            // frames and starts the reconnect path at the end of Update. tryCount
                            // is zeroed so the packet gets four fresh resends in a later window.
                            isHeartbeatTimeout = true;
                            ack.tryCount = 0;
                            // promptConfirmMsgTip is cleared only by Shutdown, so this dialog and
                            // the backlog dialog below appear at most once between shutdowns.
                            promptConfirmMsgTip = true;
                            GUIManager.Instance.GUICommonController.ShowMessageBox(L10NUtil.GetText("TID_ERROR_POP_UP_CONNECTION_LOST"), MaxReSendTipsCallback, string.Format("Package timeout, cmd is {0}!", ack.pkg.stHead.dwCmd), MessageBoxButtonsType.OK, true, true, EGUIWindowShowMode.Exclusive, false, false);
                            break;
                        }
                    }
                }
            }
            if (resendPkgNumber > 0)
            {
                // Logs only the frames that actually resent something, so quiet frames inside the
                // window leave no log line.
                WICore.GeneralLog(string.Format("Network reconnect, resend pkg number is [{0}]", resendPkgNumber));
            }
        }

        // A backlog of 100 or more unacked packets (Count > 99) shows a single dialog. Its
        // callback, PrintUnAckPkg, logs each pending command.
        if (!isHeartbeatTimeout && unAckPkgList.Count > 99 && !promptConfirmMsgTip)
        {
            promptConfirmMsgTip = true;
            GUIManager.Instance.GUICommonController.ShowMessageBox(L10NUtil.GetText("TID_ERROR_POP_UP_CONNECTION_LOST"), PrintUnAckPkg, "Please contact developer!", MessageBoxButtonsType.OK, true, true, EGUIWindowShowMode.Exclusive, false, false);
        }
        // Runs after dispatch, so a packet unpacked this frame has already refreshed
        // lastRecvPackageTime before the timeout test.
        CheckHeartBeat();
        //心跳超时以后，开始自动尝试重连
        if (isHeartbeatTimeout && OnlineClient.accountLoggedIn)
        {
            // nTryReconnectCount runs from 0 through 15 against nTryReconnectMaxCount 15, giving
            // 16 attempts at least 3 s apart. So isReallyDisconnected is set only after more than
            // 45 s of failed reconnects. A packet unpacked in between calls ResetDisConnectState
            // and ends the sequence.
            if (nTryReconnectCount <= nTryReconnectMaxCount)
            {
                //测试结果，至少需要两秒间隔后重连才可能正确重连
                if ((GameClient.Instance.CurrentTime - lastTryReconnectTime) > try2ReconenctInterval)
                {
                    // The first attempt after ResetDisConnectState comes as soon as CurrentTime
                    // exceeds 3, because lastTryReconnectTime was reset to 0.
                    lastTryReconnectTime = GameClient.Instance.CurrentTime;
                    WICore.GeneralLog(string.Format("Try to ReConnect at num {0} at time {1}", nTryReconnectCount, UnityEngine.Time.realtimeSinceStartup));
                    // ReConnect(true) returns true only when Connect reported Success. The login
                    // goes out here only when OnlineClient.shouldAutoLoginAfterConnect is false.
                    // Setting isDuringLoginForReconnect makes PackAndSend queue every other
                    // request and pauses the queue drain and resend loop until OnlineClient clears
                    // the flag.
                    if (ReConnect(true) && !OnlineClient.shouldAutoLoginAfterConnect)
                    {
                        //重新登录发送
                        OnlineClient.Instance.OnlineRequest_Account_AccountLogin(false);
                        OnlineClient.isDuringLoginForReconnect = true;
                    }
                    // Counted whether or not the attempt succeeded.
                    nTryReconnectCount++;
                }
            }
            else
            {
                // Once the attempts run out, Update stops reconnecting. Only a packet arriving
                // through ResetDisConnectState, or a Shutdown, clears this state.
                isReallyDisconnected = true;
            }
        }
    }



   

    /// <summary>
    /// Static and taken from CSocket.Instance once, so every NetworkManager instance drives the
    /// same socket.
    /// </summary>
    static CSocket cs = CSocket.Instance;
    /// <summary>
    /// Static initializers read the configuration once, when the class is first used. Later
    /// configuration changes do not affect ServerNet.
    /// </summary>
    private static string serverInternalNet = WIConfig.GetConfig().GetProperty("server_host");
    private static string serverExternalNet = WIConfig.GetConfig().GetProperty("server_host");

    public static string ServerNet
    {
        // Mobile devices use the external server address, and other platforms use the internal
        // one; both are read from the server_host setting (WIConfig).
        get
        {
            // HACK : for release
            if (LogicalWorld.Instance.IsMobileDevice())
                return serverExternalNet;
            else
                return serverInternalNet;
        }
    }

    /// <summary>
    /// Reports the shared socket's state directly. IsSocketConnected and IsInConnectState are built
    /// on the same call.
    /// </summary>
    public SocketState SocketState
    {
        get { return cs.GetState(); }
    }

    /// <summary>
    /// 接受缓冲
    /// </summary>
    const int BUFFER_LEN = 65536;
    /// <summary>
    /// Latched by ProcessPackages when unpacking or a handler throws. While it is set, buffered
    /// packets are not dispatched, and only Init and Shutdown clear it.
    /// </summary>
    bool exceptionThrown;
    /// <summary>
    /// 接收数据缓冲区，长度单位：byte
    /// </summary>
    static private byte[] recvBuffer;
    /// <summary>
    /// 接收数据的TDR缓冲
    /// </summary>
    static private TdrReadBuf recvTdrReadBuffer;
    /// <summary>
    /// 已收到的数据长度
    /// </summary>
    int recivedLength;

    /// <summary>
    /// Forgets all awaited sequence ids. Replies to earlier requests are then ignored unless their
    /// command is in notificationCMDList. They still clear their unAckPkgList entries, because that
    /// check in HandleTdrPackage does not depend on dispatch.
    /// </summary>
    public override void Reset()
    {
        WICore.InternalLog(string.Format("Entering NetworkManager.Reset()..."));
        waitingForResponsePkgIDList.Clear();
    }

    /// <summary>
    /// Guarded by hasShutdown, so a second call only logs until Init or ReConnect clears the flag.
    /// It clears the queues, the unacked list and the awaited ids, resets pkgSequenceID so the next
    /// request gets id 1, and drops the cached openid bytes. Then it closes the socket and resets
    /// the resend window and the dialog flag.
    /// </summary>
    public override void Shutdown()
    {
        WICore.InternalLog(string.Format("Entering NetworkManager.Shutdown()..."));
        if (hasShutdown)
        {
            WICore.InternalLog(string.Format("Entering NetworkManager.Shutdown(), but network has shutdown..."));
            return;
        }
        openIdWithPrefix = null;
        pkgSequenceID = 0;
        // Clears any heartbeat timeout and the reconnect counters, so a later session starts with
        // a full set of 16 reconnect attempts.
        ResetDisConnectState();
        pendingSendPkgList.Clear();
        unAckPkgList.Clear();
        // ShutdownSocket returns without acting when the socket never connected, so Shutdown
        // before any connection only logs a warning there.
        ShutdownSocket();
        recivedLength = 0;
        exceptionThrown = false;
        promptConfirmMsgTip = false;
        resendAckPkgEndTime = 0;
        hasShutdown = true;
        lastCheckRecvPackageTime = 0;
        waitingForResponsePkgIDList.Clear();
        WICore.GeneralLog(string.Format("NetworkManager Shutdown..."));
    }

    /// <summary>
    /// Ends an outage. It clears the timeout flag, isReallyDisconnected and both reconnect
    /// counters. It is called from HandleTdrPackage when a packet arrives during a timeout, and
    /// from Shutdown.
    /// </summary>
    private void ResetDisConnectState()
    {
        WICore.GeneralLog(string.Format("ResetDisConnectState at time {0}",
            UnityEngine.Time.realtimeSinceStartup));
        isHeartbeatTimeout = false;
        isReallyDisconnected = false;
        nTryReconnectCount = 0;
        lastTryReconnectTime = 0;
    }

    #endregion


    #region 心跳

    /// <summary>
    /// Seconds of Time.realtimeSinceStartup without any unpacked packet before CheckHeartBeat
    /// declares a timeout on non-editor platforms.
    /// </summary>
    private float hearbeatTimeoutSpan = 15.0f;
    /// <summary>
    /// Minimum gap in seconds both since the last heartbeat sent and since the last packet received
    /// before SendHeartbeat sends another.
    /// </summary>
    private float heartbeatSpan = 5.0f;
    /// <summary>
    /// Set by CheckHeartBeat or by the resend loop giving up. It pauses resends, raises no further
    /// timeouts and drives reconnect in Update.
    /// </summary>
    private bool isHeartbeatTimeout;
    private bool isReallyDisconnected;
    //最后一次监测是否收到过服务器包时间。
    private float lastCheckRecvPackageTime;
    /// <summary>
    /// Compared with nTryReconnectMaxCount using &lt;=, so one more attempt than the maximum is
    /// made.
    /// </summary>
    private int nTryReconnectCount;
    private int nTryReconnectMaxCount = 15;
    /// <summary>
    /// Seconds between reconnect attempts, measured on GameClient.Instance.CurrentTime.
    /// </summary>
    private float try2ReconenctInterval = 3.0f;
    private float lastTryReconnectTime;
    /// <summary>
    /// Set when either connection-lost dialog is shown. While it is set, neither dialog is shown
    /// again.
    /// </summary>
    private bool promptConfirmMsgTip;
    //重连时，需要重传的信息超时时，出现确认重试逻辑
    private float resendAckPkgEndTime;
    /// <summary>
    /// Length in seconds of the resend window opened when traffic resumes after a heartbeat
    /// timeout.
    /// </summary>
    private float resendAckPkgContinueTime = 12.0f;

    /// <summary>
    /// 检查HeartBeat逻辑超时，是否需要强制关闭
    /// 同时根据是否需要发送心跳
    /// </summary>
    public void CheckHeartBeat()
    {
        // Skipped before login, during a reconnect login and once a timeout is already set, so the
        // timeout flag is raised once per outage.
        if (!OnlineClient.accountLoggedIn || isHeartbeatTimeout || OnlineClient.isDuringLoginForReconnect)
            return;

        // In the editor, a timeout depends only on CSocket reporting the socket unavailable, not
        // on elapsed time. Long pauses without traffic do not start a reconnect there.
        if (LogicalWorld.Instance.CurPlatformType ==
            LogicalWorld.EPlatformType.EP_Editor)
        {
            if (!CSocket.Instance.IsSocketAvailable())
            {
                isHeartbeatTimeout = true;
                return;
            }
        }
        else
        {
            // Worked timing: the last packet unpacked at t=100 s. Heartbeats may go out after
            // t=105 and t=110. If nothing arrives by t>115, the timeout is set and no heartbeat is
            // sent on this call.
            if ((Time.realtimeSinceStartup - lastRecvPackageTime > hearbeatTimeoutSpan))
            {
                isHeartbeatTimeout = true;
                return;
            }
        }
        // Reached only while the link is still considered alive. SendHeartbeat applies its own
        // spacing rule.
        SendHeartbeat();
    }

    /// <summary>
    /// 发送心跳
    /// </summary>
    /// <param name="bResetHeartbeatCheck"></param>
    public void SendHeartbeat(bool bResetHeartbeatCheck = false)
    {
        // Checked again because SendHeartbeat is public and can be called without CheckHeartBeat's
        // guards.
        if (!OnlineClient.accountLoggedIn)
            return;

        // Both times must be older than heartbeatSpan. Recent incoming traffic suppresses the
        // heartbeat, and after one is sent, the next waits at least 5 s.
        if (((Time.realtimeSinceStartup - lastSendHeartbeatTime > heartbeatSpan) &&
             (Time.realtimeSinceStartup - lastRecvPackageTime > heartbeatSpan)))
        {
            // Sent without ack, so a lost heartbeat is not resent and SendTdrPackage recycles it
            // at once. It still takes the next sequence id from PackAndSend.
            PackAndSend(heartbeatData, (int)EMessageCmd.CSMSG_CMD_HEARTBEAT, false);
            lastSendHeartbeatTime = UnityEngine.Time.realtimeSinceStartup;
            // Passing true also counts the send as a receipt. That gives a fresh
            // hearbeatTimeoutSpan before CheckHeartBeat can declare a timeout.
            if (bResetHeartbeatCheck)
            {
                lastRecvPackageTime = UnityEngine.Time.realtimeSinceStartup;
            }
            WICore.GeneralLog(string.Format("Send Heartbeat at {0}", lastSendHeartbeatTime));
        }
    }

    #endregion

    /// <summary>
    /// 尝试重连：bForce，已登录时也强制重连
    /// </summary>
    /// <returns></returns>
    public bool ReConnect(bool bForce = false)
    {
        // Without bForce, it refuses while logged in. Update passes true, because it reconnects
        // after a heartbeat timeout while the account is still marked logged in.
        if (OnlineClient.accountLoggedIn && !bForce)
        {
            WICore.GeneralWarning(string.Format("ReConnect error, accountLoggedIn is true, {0}, at time {1}",
                                    cs.GetState(), LogicalWorld.Instance.RealTimeSinceStartupForDebug));
            return false;
        }

        // Key B is set to null before the new connection. EncryptPkg and DecrypPkg choose key B
        // only when IsTeaEncryptionKeyBValid holds, and use key A otherwise.
        DataManager.Instance.SetTeaEncryptionKeyB(null);
        WICore.GeneralLog(string.Format("Try to reconnect at time {0}", UnityEngine.Time.realtimeSinceStartup));
        // Closes only a socket that is connecting or connected. A socket in another state goes
        // straight to ResetState.
        if (IsInConnectState())
        {
            ShutdownSocket();
        }
        // Discards bytes left from the old connection, so the first length CanSplitPackage reads
        // belongs to the new stream.
        recivedLength = 0;
        // Resets the socket state before Connect, which refuses to connect while the socket is in
        // an error state. This makes a retry possible after a failed connection.
        cs.ResetState();
        hasShutdown = false;
        // Success means ConnectSocket left no error state. OnSocketConnected, wired in Init,
        // reports to OnlineClient separately.
        if(Connect() == SocketError.Success)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike IsInConnectState, this treats StateConnecting as not connected.
    /// </summary>
    public bool IsSocketConnected()
    {
        return cs != null && cs.GetState() == SocketState.StateConnected;
    }

    /// <summary>
    /// Returns true for both connecting and connected, which is why ReConnect closes a socket still
    /// in the middle of connecting.
    /// </summary>
    public bool IsInConnectState()
    {
        if (cs.GetState() == SocketState.StateConnecting || cs.GetState() == SocketState.StateConnected)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns IsConnected without touching a socket that is connecting or connected. Returns the
    /// stored error code without connecting when the socket is already in an error state. Otherwise
    /// it connects and reports any error ConnectSocket left behind.
    /// </summary>
    private SocketError Connect()
    {
        if (cs.GetState() == SocketState.StateConnecting || cs.GetState() == SocketState.StateConnected)
        {
            WICore.GeneralWarning(string.Format("In NetworkManager.Connect(), socket is connecting or has been connected."));
            return SocketError.IsConnected;
        }

        // The error state is not cleared here. ReConnect calls cs.ResetState before Connect, but
        // Init does not.
        if (cs.IsErrorState())
        {
            SocketError errorCode = cs.SocketErrorCode;
            WICore.GeneralError(string.Format("In NetworkManager.Connect(), socket has already have error code {0}. No connection is ever made.", errorCode));
            return errorCode;
        }

        WICore.GeneralLog(string.Format("Connecting to server {0}", ServerNet));

        // ServerNet picks the host by platform on each access, so the choice follows
        // LogicalWorld.Instance.IsMobileDevice at connect time.
        cs.ConnectSocket(NetworkManager.ServerNet, WIConfig.GetConfig().GetPropertyInt("server_port", port));
        if (cs.IsErrorState())
        {
            SocketError errorCode = cs.SocketErrorCode;
            WICore.GeneralError(string.Format("In NetworkManager.Connect(), connection failed with error code {0}.", errorCode));
            return errorCode;
        }

        return SocketError.Success;
    }

    /// <summary>
    /// Returns Shutdown without acting when the socket never connected or is already shut down. An
    /// earlier error state only logs a warning, and the outcome is judged by the error state after
    /// cs.Shutdown.
    /// </summary>
    private SocketError ShutdownSocket()
    {
        if (cs.GetState() == SocketState.StateNone || cs.GetState() == SocketState.StateShutDown)
        {
            WICore.GeneralWarning(string.Format("In NetworkManager.Shutdown(), socket is already shut down or has never connected."));
            return SocketError.Shutdown;
        }

        if (cs.IsErrorState())
        {
            SocketError errorCode = cs.SocketErrorCode;
            WICore.GeneralWarning(string.Format("In NetworkManager.Shutdown(), socket has already have error code {0}. Still trying to shutdown.", errorCode));
        }

        cs.Shutdown();
        if (cs.IsErrorState())
        {
            SocketError errorCode = cs.SocketErrorCode;
            WICore.GeneralError(string.Format("In NetworkManager.Shutdown(), connection failed with error code {0}.", errorCode));
            return errorCode;
        }

        WICore.GeneralLog(string.Format("In NetworkManager.Shutdown(), shutdown succeeded."));
        return SocketError.Success;
    }

    /// <summary>
    /// Raised by CSocket through the subscription made in Init and passed on to
    /// OnlineClient.OnNetworkConnected.
    /// </summary>
    private void OnSocketConnected()
    {
        WICore.GeneralLog(string.Format("In NetworkManager.OnSocketConnected(), socket connected, time is {0}.", LogicalWorld.Instance.RealTimeSinceStartupForDebug));
        OnlineClient.Instance.OnNetworkConnected();
    }

    /// <summary>
    /// Raised by CSocket when the socket closes and passed on to OnlineClient.OnNetworkClosed.
    /// Reconnection itself is driven by heartbeat timeouts in Update.
    /// </summary>
    private void OnSocketClosed()
    {
        WICore.GeneralLog(string.Format("In NetworkManager.OnSocketClosed(), socket closed."));
        OnlineClient.Instance.OnNetworkClosed();
    }

    #region Handle Network Responses

    /// <summary>
    /// 消息回调函数
    /// </summary>
    public delegate void NetworkResponseHandler(byte[] protoBuffer, int length);

    /// <summary>
    /// Maps command id to handler, with at most one handler per command. HandleTdrPackage ignores a
    /// packet whose command is absent.
    /// </summary>
    private Dictionary<uint, NetworkResponseHandler> EventNetworkResponseHandlers = new Dictionary<uint, NetworkResponseHandler>();

    public void SetResponseHandler(uint commandId, NetworkResponseHandler handler)
    {
        // A null handler unregisters the command. Otherwise the handler is added or replaces the
        // existing one, so the last registration wins.
        if (ReferenceEquals(handler, null))
        {
            if (EventNetworkResponseHandlers.ContainsKey(commandId))
            {
                EventNetworkResponseHandlers.Remove(commandId);
            }
            return;
        }

        if (!EventNetworkResponseHandlers.ContainsKey(commandId))
        {
            EventNetworkResponseHandlers.Add(commandId, handler);
        }
        else
        {
            EventNetworkResponseHandlers[commandId] = handler;
        }
    }
    #endregion

    #region Send and Receive Networkk Packages

    /// <summary>
    /// 发送缓存中的数据
    /// </summary>
    /// <param name="buf"> 需要经过TEA加密的数据 </param>
    /// <param name="iOffset"> 偏移量 </param>
    /// <param name="size"> 数据长度，单位：byte </param>
    private SocketError SendBuffer(byte[] buf, int iOffset, int size)
    {
        // Returns NotConnected without sending unless the socket reports StateConnected. An
        // existing error state only adds a warning, and the result depends on the error state
        // after cs.Send.
        if (cs.GetState() != SocketState.StateConnected)
        {
            WICore.GeneralError(string.Format("In NetworkManager.Send(), socket is not connected."));
            return SocketError.NotConnected;
        }

        if (cs.IsErrorState())
        {
            SocketError errorCode = cs.SocketErrorCode;
            WICore.GeneralWarning(string.Format("In NetworkManager.Send(), socket has already have error code {0}. Still trying to send.", errorCode));
        }

        cs.Send(buf, iOffset, size);

        if (cs.IsErrorState())
        {
            SocketError errorCode = cs.SocketErrorCode;
            WICore.GeneralError(string.Format("In NetworkManager.Send(), sending caused error code {0}.", errorCode));
            return errorCode;
        }

        WICore.GeneralLog(string.Format("In NetworkManager.Shutdown(), shutdown succeeded."));
        return SocketError.Success;
    }

    /// <summary>
    /// 处理数据包
    /// </summary>
    private void ProcessPackages()
    {
        int lenReceived = 0;
        int lenExpect = 0;
        // Appends whatever the socket has to the free tail of recvBuffer, after the recivedLength
        // bytes left from earlier frames. At most BUFFER_LEN minus that count is requested.
        lenReceived = cs.Recv(recvBuffer, recivedLength, BUFFER_LEN - recivedLength);
        recivedLength += lenReceived;
        try
        {
            //因为进入OnClose后会关闭socket，和DataArrived的回调无法保证顺序。
            while ((!exceptionThrown && recivedLength > 0 && this.CanSplitPackage(recvTdrReadBuffer, recivedLength, ref lenExpect)))
            {
                // Worked case: 300 bytes are buffered and the first length reads 120. This handles
                // bytes 0 to 119, recivedLength drops to 180, and bytes 120 to 299 move to the
                // front. If the next length reads 200, the loop stops until more bytes arrive.
                this.HandleTdrPackage(recvBuffer, lenExpect);
                // The packet's bytes are consumed even when HandleTdrPackage rejected it, so a bad
                // packet does not block the ones after it.
                recivedLength -= lenExpect;
                if (recivedLength > 0)
                {
                    // Compacting keeps each packet starting at offset 0, where CanSplitPackage
                    // reads the length through recvTdrReadBuffer.
                    Buffer.BlockCopy(recvBuffer, lenExpect, recvBuffer, 0, recivedLength);
                }
            }
        }
        catch (Exception e)
        {
            // The latch stops dispatch on later frames as well. A bad packet or a throwing handler
            // halts all further processing until Init or Shutdown. The exception is rethrown to
            // the caller of Update.
            exceptionThrown = true;
            WICore.InternalError("[jdoe] NetworkManager::ProcessPackages exception happens, stop processing packages: " + e.ToString());
            throw e;
        }

        // Before login, this logs the buffered byte count at most once per second while no packet
        // has been unpacked for more than a second.
        if (!OnlineClient.accountLoggedIn &&  
            (LogicalWorld.Instance.RealTimeSinceStartupForDebug - lastRecvPackageTime > 1.0f) &&
            LogicalWorld.Instance.RealTimeSinceStartupForDebug - lastCheckRecvPackageTime > 1.0f)
        {
            lastCheckRecvPackageTime = LogicalWorld.Instance.RealTimeSinceStartupForDebug;
            WICore.InternalLog(string.Format("[Network] In NetworkManager.ProcessPackages(), unreceive login info status, total received {0} byte(s), time is {1}.", recivedLength, LogicalWorld.Instance.RealTimeSinceStartupForDebug));
            
        }
    }

    /// <summary>
    /// 判断缓存中的数据是否足以构成一个包
    /// </summary>
    /// 
    bool CanSplitPackage(TdrReadBuf tdrReadBuf, int recvLength, ref int packetLength)
    {
        // A zero or negative count means nothing is buffered, so there is nothing to split.
        if (recvLength <= 0)
        {
            return false;
        }

        int bodyLength = 0;
        // Reads the first int32 of the buffer as the length of the whole packet, header included.
        // ProcessPackages hands exactly that many bytes to HandleTdrPackage and then removes them.
        tdrReadBuf.readInt32(ref bodyLength, 0);

        // A partial packet (recvLength smaller than the length) waits for more bytes on a later
        // frame. A length of 0 or less never splits.
        if (recvLength >= bodyLength && bodyLength > 0)
        {
            packetLength = bodyLength;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Scratch output for EncryptWithKey, shared by every send. Its contents are copied back into
    /// the packet body straight away.
    /// </summary>
    private byte[] encryptedBuf = new byte[CSPKGBODY_DATA_MAX_SIZE];

    /// <summary>
    /// Encrypts pkg.stBody in place. The output goes to encryptedBuf and is copied back, with
    /// dwDataLen updated, only when its length matches the one predicted by
    /// oi_symmetry_encrypt2_len. A null key, a predicted length above 64000 bytes, an exception or
    /// a length mismatch leaves the body unchanged and returns false after a log.
    /// </summary>
    private bool EncryptWithKey(CSPKG pkg, byte[] key)
    {
        int dataLenToEncrypt = (int)pkg.stBody.dwDataLen;
        int dataLenEncrypted = TConndUtil.oi_symmetry_encrypt2_len(dataLenToEncrypt);
        int checkLenEncrypted = 0;
        bool success = false;
        if (null != key && dataLenEncrypted <= CSPKGBODY_DATA_MAX_SIZE)
        {
            try
            {
                TConndUtil.oi_symmetry_encrypt2(pkg.stBody.szData, dataLenToEncrypt, key, encryptedBuf, ref checkLenEncrypted);
                if (dataLenEncrypted == checkLenEncrypted)
                {
                    success = true;
                    Buffer.BlockCopy(encryptedBuf, 0, pkg.stBody.szData, 0, checkLenEncrypted);
                    pkg.stBody.dwDataLen = (uint)checkLenEncrypted;
                }
            }
            catch (Exception e)
            {
                success = false;
                WICore.GeneralError(string.Format("jsmith: In NetworkManager.Encrypt(), encryption exception: {0}.", e.ToString()));
            }
        }

        if (!success)
        {
            WICore.GeneralError(string.Format("jsmith: In NetworkManager.Encrypt(), encryption size failed."));
        }
        return success;
    }

    /// <summary>
    /// Key B wins whenever DataManager reports it valid, otherwise key A is used. DecrypPkg makes
    /// the same choice, so both directions switch keys together.
    /// </summary>
    private bool EncryptPkg(CSPKG pkg)
    {
        if (DataManager.Instance.IsTeaEncryptionKeyBValid())
        {
            return EncryptWithKeyB(pkg);
        }
        else
        {
            return EncryptWithKeyA(pkg);
        }
    }

    private bool EncryptWithKeyA(CSPKG pkg)
    {
        return EncryptWithKey(pkg, DataManager.Instance.GetTeaEncryptionKeyA());
    }

    private bool EncryptWithKeyB(CSPKG pkg)
    {
        return EncryptWithKey(pkg, DataManager.Instance.GetTeaEncryptionKeyB());
    }

    /// <summary>
    /// clone，发送出去以后兼容RPC的方式可以回收
    /// </summary>
    private bool ClonePkg(CSPKG dstPkg, CSPKG srcPkg)
    {
        // Copies into the shared sendPkg, so encryption changes only the clone. The pooled
        // original keeps its plain body and can be encrypted again, with whatever key is current,
        // when Update resends it. Returns false only for a null argument.
        if (null == dstPkg || null == srcPkg)
        {
            return false;
        }
        dstPkg.construct();

        dstPkg.stHead.dwCmd = srcPkg.stHead.dwCmd;
        dstPkg.stHead.dwSequenceId = srcPkg.stHead.dwSequenceId;
        // The openid array is assigned by reference, not copied, so the clone and the original
        // share it.
        dstPkg.stHead.szOpenid = srcPkg.stHead.szOpenid;

        // Only dwDataLen bytes of the body are copied. Bytes beyond that in dstPkg are whatever
        // construct() left there.
        Buffer.BlockCopy(srcPkg.stBody.szData, 0, dstPkg.stBody.szData, 0, (int)srcPkg.stBody.dwDataLen);
        dstPkg.stBody.dwDataLen = srcPkg.stBody.dwDataLen;
        return true;
    }

    /// <summary>
    /// 发送协议包
    /// </summary>
    private void SendTdrPackage(CSPKG pkg, bool isNeedAck = true, bool isRetransmission = false)
    {
        // A null packet is ignored without a log.
        if (null == pkg)
        {
            return;
        }

        if(!ClonePkg(sendPkg, pkg))
        {
            return;
        }
        EncryptPkg(sendPkg);

        //send package in tdr format
        writeBuf.resetPosition();
        // resetPosition discards the previous packet, so pack writes the encrypted clone from the
        // start of writeBuf, and getUsedSize gives exactly its size.
        sendPkg.pack(ref writeBuf, 0);

        cs.Send(writeBuf.getBeginPtr(), 0, (int)writeBuf.getUsedSize());

        // With an ack, the original pkg is tracked, not the clone. Update can then resend it, and
        // HandleTdrPackage recycles it when its sequence id returns.
        if (isNeedAck)
        {
            PendingAckPkg ack = new PendingAckPkg(pkg, GameClient.Instance.CurrentTime);
            unAckPkgList.Add(ack);
        }
        else
        {
            // A resent packet arrives with isNeedAck false but is still in unAckPkgList, so it
            // must not go back to the pool here.
            if (!isRetransmission)
            {
                //资源回收
                RecycleSendPKG(pkg);
            }
        }

        // Each sent sequence id, acked or not, is recorded as awaited, which lets HandleTdrPackage
        // dispatch a reply carrying it. The Contains check keeps a resent id from being added
        // twice.
        if (!waitingForResponsePkgIDList.Contains(sendPkg.stHead.dwSequenceId))
        {
            waitingForResponsePkgIDList.Add(sendPkg.stHead.dwSequenceId);
        }

        WICore.InternalLog(string.Format("[Network] NetworkManager.SendTdrPackage(CSPKG) cmd {0}, dwSequenceId is {1}, isNeedAck is {2}, time is {3}.",
                                       pkg.stHead.dwCmd, pkg.stHead.dwSequenceId, isNeedAck, LogicalWorld.Instance.RealTimeSinceStartupForDebug));
    }

    /// <summary>
    /// Decrypted bytes and their count, overwritten by each DecryptWithKey call and handed straight
    /// to the response handler. A handler's data is valid only until the next packet is decrypted.
    /// </summary>
    int decryptedDataLen = CSPKGBODY_DATA_MAX_SIZE;
    byte[] decryptedData = new byte[CSPKGBODY_DATA_MAX_SIZE];

    /// <summary>
    /// Unlike encryption, this writes its result to decryptedData and leaves the packet body as
    /// received. decryptedDataLen is reset to the buffer size before each call because
    /// oi_symmetry_decrypt2 takes it by ref. Its value afterwards is the length the handler
    /// receives.
    /// </summary>
    private bool DecryptWithKey(CSPKG pkg, byte[] key)
    {
        int dataLenToDecrypt = (int)pkg.stBody.dwDataLen;
        decryptedDataLen = CSPKGBODY_DATA_MAX_SIZE;
        bool success = true;
        // A null key fails without calling the routine, because && short-circuits.
        success = success && null != key;
        try
        {
            success = success &&
                TConndUtil.oi_symmetry_decrypt2(pkg.stBody.szData, dataLenToDecrypt, key, decryptedData, ref decryptedDataLen);
        }
        catch (Exception e)
        {
            success = false;
            WICore.GeneralError(string.Format("jsmith: In NetworkManager.Decrypt(dwCmd={1}), decryption exception: {0}.", e.ToString(), pkg.stHead.dwCmd));
        }
        
        if (!success)
        {
            WICore.GeneralError(string.Format("jsmith: In NetworkManager.Decrypt(dwCmd={0}), decryption failed.", pkg.stHead.dwCmd));
        }
        return success;
    }

    /// <summary>
    /// Uses the same key choice as EncryptPkg. After ReConnect clears key B, replies are decrypted
    /// with key A until key B is valid again.
    /// </summary>
    private bool DecrypPkg(CSPKG pkg)
    {
        if (DataManager.Instance.IsTeaEncryptionKeyBValid())
        {
            return DecryptWithKeyB(pkg);
        }
        else
        {
            return DecryptWithKeyA(pkg);
        }
    }

    private bool DecryptWithKeyA(CSPKG pkg)
    {
        return DecryptWithKey(pkg, DataManager.Instance.GetTeaEncryptionKeyA());
    }

    private bool DecryptWithKeyB(CSPKG pkg)
    {
        return DecryptWithKey(pkg, DataManager.Instance.GetTeaEncryptionKeyB());
    }

    /// <summary>
    /// Reused for every incoming packet. HandleTdrPackage calls construct() on it before each
    /// unpack.
    /// </summary>
    private CSPKG recvPkg = new CSPKG();
    /// <summary>
    /// Clone target for SendTdrPackage only. The local named sendPkg in PackAndSend is a separate
    /// pooled packet.
    /// </summary>
    private CSPKG sendPkg = new CSPKG();

    /// <summary>
    /// 处理协议包
    /// </summary>
    private void HandleTdrPackage(byte[] tdrBuffer, int length)
    {
        recvPkg.construct();
        int offset = 0;
        // offset starts at 0 because ProcessPackages always passes a buffer whose packet begins at
        // index 0. An unpack error drops the packet, and the caller still removes its bytes.
        TdrError.ErrorType result = recvPkg.unpack(ref tdrBuffer, length, ref offset, 0);
        if (TdrError.ErrorType.TDR_NO_ERROR != result)
        {
            WICore.InternalLog(string.Format("NetworkManager.HandleTdrPackage unpack CSPKG error {0}", result));
            return;
        }

        if (isHeartbeatTimeout)
        {
            // A packet that unpacks during a heartbeat timeout ends the outage. It opens a 12 s
            // window in which Update resends overdue packets, and it clears the timeout and the
            // reconnect counters.
            resendAckPkgEndTime = GameClient.Instance.CurrentTime + resendAckPkgContinueTime;
            ResetDisConnectState();
        }
        // Refreshed before the command lookup, so even unregistered or ignored packets count as
        // signs of life for CheckHeartBeat and SendHeartbeat.
        lastRecvPackageTime = UnityEngine.Time.realtimeSinceStartup;
        WICore.InternalLog(string.Format("[Network] In NetworkManager.HandleTdrPackage(), received {0} byte(s) of TDR package. cmd {1}, sequenceID is {2}, time is {3}.",
                length, recvPkg.stHead.dwCmd, recvPkg.stHead.dwSequenceId, LogicalWorld.Instance.RealTimeSinceStartupForDebug));

        //event
        if (this.EventNetworkResponseHandlers.ContainsKey(recvPkg.stHead.dwCmd))
        {
            // Server time is taken only from packets with a registered command, whether or not
            // they pass the dispatch rule.
            OnlineClient.Instance.UpdateServerClientDeltaTime(recvPkg.stHead.dwServerTime);
            bool isWaitForResponse = waitingForResponsePkgIDList.Contains(recvPkg.stHead.dwSequenceId);
            // Dispatch rule: the command is a listed notification, or the sequence id is 0, or the
            // id is still in waitingForResponsePkgIDList. Worked case: a reply with id 7 arrives
            // after Reset cleared the list, and its command is not listed. It is logged as
            // ignored, yet the loop below still acks id 7.
            if (notificationCMDList.Contains(recvPkg.stHead.dwCmd) || recvPkg.stHead.dwSequenceId == 0 || isWaitForResponse)
            {
                if (recvPkg.stHead.dwSequenceId != 0)
                {
                    lastReceivedPkgSequenceID = recvPkg.stHead.dwSequenceId;
                }
                NetworkManager.NetworkResponseHandler handler = this.EventNetworkResponseHandlers[recvPkg.stHead.dwCmd];
                bool isDecrypted = false;
                // Decryption is tried only for packets that pass the rule. A failed decryption
                // skips the handler but still removes the awaited id below.
                isDecrypted = DecrypPkg(recvPkg);
                if (isDecrypted)
                {
                    // The handler gets the shared decryption buffer and the length of this
                    // packet's decrypted data, not the packet itself.
                    handler(decryptedData, decryptedDataLen);
                }
                
                // Removed so that a later packet with the same id is ignored, unless its sequence
                // id is 0 or its command is a listed notification.
                if (isWaitForResponse)
                {
                    waitingForResponsePkgIDList.Remove(recvPkg.stHead.dwSequenceId);
                }
            }
            else
            {
                WICore.InternalWarning(String.Format("[Cat] Pkg from Server is Ignored!! CMD:{0}, SequenceID:{1}, Time:{2}",
                        recvPkg.stHead.dwCmd, recvPkg.stHead.dwSequenceId, GameClient.Instance.CurrentTime));
            }
        }

        // Ack matching runs for each unpacked packet with a nonzero id, registered or not. It
        // removes the first entry with that id, recycles its packet and stops.
        if (recvPkg.stHead.dwSequenceId > 0 && unAckPkgList != null && unAckPkgList.Count > 0)
        {
            for (int j = 0; j < unAckPkgList.Count; j++)
            {
                PendingAckPkg temp = unAckPkgList[j];
                if (recvPkg.stHead.dwSequenceId == temp.pkg.stHead.dwSequenceId)
                {
                    unAckPkgList.Remove(temp);
                    RecycleSendPKG(temp.pkg);
                    break;
                }
            }
        }
    }

    #endregion

    #region CSPKG Object Pool

    /// <summary>
    /// construct() is called on each spawned packet, as HandleTdrPackage and ClonePkg do before
    /// reusing theirs.
    /// </summary>
    private CSPKG CreateSendPKG()
    {
        CSPKG cspkg = CommonObjectPool.SpawnObject<CSPKG>();
        cspkg.construct();
        return cspkg;
    }

    /// <summary>
    /// Called once a packet is no longer needed: right after a send without ack, or when its ack
    /// arrives.
    /// </summary>
    private void RecycleSendPKG(CSPKG inPKG)
    {
        CommonObjectPool.RecycleObject(inPKG);
    }

    #endregion

    #region Pkg Send

    private void PackAndSend(object data, int cmd, bool bNeedAck = true)
    {
        // Without a cached openid, the request is dropped after an error log. Nothing is built and
        // nothing is queued.
        byte[] openid = GetOpenIdWithPrefix();
        if (openid == null || openid.Length == 0)
        {
            WICore.InternalError(string.Format("[Cat] Try to send package with empty openid! CMD {0}", cmd));
            return;
        }

        //Create pkg
		CSPKG sendPkg = CreateSendPKG();
        sendPkg.stHead.dwCmd = (uint)cmd;
        sendPkg.stHead.szOpenid = openid;
        // Pre-increment: after Shutdown sets pkgSequenceID to 0, the first request gets id 1. So
        // id 0 never labels a client request, and HandleTdrPackage accepts id 0 as not tied to
        // one.
        sendPkg.stHead.dwSequenceId = ++pkgSequenceID;

        //Pack data
        var m = new MemoryStream();
        // The message is serialized into a fresh MemoryStream and then copied into the pooled body
        // buffer.
        serializer.Serialize(m, data);
        m.Position = 0;
        // Only bodies of at most CSPKGBODY_DATA_MAX_SIZE (64000 bytes) are copied in. Otherwise an
        // error is logged and the body is left as construct() set it.
        if (m.Length <= CSPKGBODY_DATA_MAX_SIZE)
        {
            sendPkg.stBody.dwDataLen = (uint)m.Length;
            m.Read(sendPkg.stBody.szData, 0, (int)m.Length);
        }
        else
        {
            WICore.InternalError("NetworkManager::PackAndSend error, m.Length > cspkg.cspkgMacros.CSPKGBODY_DATA_MAX_SIZE");
        }
        m.Dispose();

        //Send
        if (((!OnlineClient.accountLoggedIn || OnlineClient.isDuringLoginForReconnect) && cmd != (int)EMessageCmd.CSMSG_CMD_ACCOUNTLOGIN_REQ) ||
            !IsSendBufferAvailableForPkg(sendPkg))
        {
            // Queued when not logged in or during a reconnect login, unless this is the login
            // request itself. Also queued whenever IsSendBufferAvailableForPkg reports too little
            // room, even for the login request.
            AddToPendingSendPkg(sendPkg, bNeedAck);
        }
        else
        {
            // Sent right away. The packet is then tracked for ack or recycled inside
            // SendTdrPackage.
            SendTdrPackage(sendPkg, bNeedAck);
        }
    }


    /// <summary>
    /// Appends to the tail, so Update, which releases from the head, keeps requests in the order
    /// they were made.
    /// </summary>
    void AddToPendingSendPkg(CSPKG pkg, bool bNeedAck)
    {
        if (null != pendingSendPkgList)
        {
            pendingSendPkgList.AddLast(new PendingSendPkg(pkg, bNeedAck));
            // More than 300 queued packets marks the connection as really disconnected. The packet
            // is still queued.
            if (pendingSendPkgList.Count > 300)
            {
                this.isReallyDisconnected = true;
            }
        }
    }

    #endregion

    #region Auxiliary Functions
    /// <summary>
    /// Cached openid bytes. They are filled on first use by GetOpenIdWithPrefix and shared by
    /// reference with every packet built afterwards.
    /// </summary>
    byte[] openIdWithPrefix;
    string openIdStringWithPrefix;
    /// <summary>
    /// Last sequence id assigned, increased by PackAndSend before each packet and reset to 0 by
    /// Shutdown.
    /// </summary>
    uint pkgSequenceID;
    uint lastReceivedPkgSequenceID;
    /// <summary>
    /// Time.realtimeSinceStartup at the last unpacked packet. The heartbeat checks use it, and
    /// ProcessPackages compares it with LogicalWorld's debug clock.
    /// </summary>
    float lastRecvPackageTime;
    float lastSendHeartbeatTime;
    /// <summary>
    /// Lets Shutdown run its teardown once. Init and ReConnect clear it.
    /// </summary>
    bool hasShutdown;
    /// <summary>
    /// all pending pacakges prior to account login will be added to this list
    /// </summary>
    LinkedList<PendingSendPkg> pendingSendPkgList = new LinkedList<PendingSendPkg>();
    /// <summary>
    /// Kept in send order. Update scans it front to back, and HandleTdrPackage removes the entries
    /// matched by arriving sequence ids.
    /// </summary>
    List<PendingAckPkg> unAckPkgList = new List<PendingAckPkg>();
    /// <summary>
    /// Sequence ids sent and not yet answered. It allows dispatch of replies carrying them, and is
    /// cleared by Reset and Shutdown.
    /// </summary>
    List<uint> waitingForResponsePkgIDList = new List<uint>();
    /// <summary>
    /// Capacity of the body scratch buffers and the upper limit for serialized and encrypted body
    /// sizes.
    /// </summary>
    const int CSPKGBODY_DATA_MAX_SIZE = 64000;
    /// <summary>
    /// Commands dispatched whatever their sequence id, filled by InitializeNtfCMDList.
    /// </summary>
    List<uint> notificationCMDList = new List<uint>();
    msg.CSProtoSerializer serializer = new CSProtoSerializer();
    /// <summary>
    /// A single message instance reused for every heartbeat.
    /// </summary>
    msg.CSHeartbeat heartbeatData = new msg.CSHeartbeat();
    /// <summary>
    /// Receives each packed outgoing packet. It is reset by SendTdrPackage before every pack.
    /// </summary>
    TdrWriteBuf writeBuf = new TdrWriteBuf(BUFFER_LEN);

    /// <summary>
    /// Holds a packet awaiting ack, the CurrentTime of its latest send and its resend count. Update
    /// changes the last two in place.
    /// </summary>
    class PendingAckPkg
    {
        public CSPKG pkg;
        public float lastSendTime;
        public int tryCount;

        public PendingAckPkg(CSPKG inPkg, float inLastSendTime)
        {
            pkg = inPkg;
            lastSendTime = inLastSendTime;
            tryCount = 0;
        }
    }

    /// <summary>
    /// //for 异常捕获
    /// </summary>
    /// <returns></returns>
    private byte[] GetOpenIdWithPrefix()
    {
        // Caches the openid only once DataManager reports the profile openid valid. Until then,
        // each call asks again.
        if (ReferenceEquals(openIdWithPrefix, null))
        {
            if (DataManager.Instance.IsPlayerProfileOpenIdValid())
            {
                openIdWithPrefix = DataManager.Instance.GetOpenIdWithPrefixInByteArray();
                openIdStringWithPrefix = WIStringUtility.Utf8BytesToString(ref openIdWithPrefix);
            }
        }

        // Without a valid openid, it logs a warning and returns a converted placeholder.
        // PackAndSend refuses to build a packet when the result is null or has no bytes.
        if (ReferenceEquals(openIdWithPrefix, null))
        {
            WICore.InternalWarning("GetOpenID Error! OpenID is null!");
            return WIStringUtility.StringToUtf8Bytes(string.Format(string.Empty));
        }
        else
        {
            return openIdWithPrefix;
        }
    }


    /// <summary>
    /// Joins the host name and the domain name unless the host name already contains the domain.
    /// Host "box" with domain "lan" gives "box.lan". Host "box.lan" with domain "lan" stays
    /// "box.lan".
    /// </summary>
    public static string GetFQDN()
    {
        IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
        string domainName = properties.DomainName;
        string hostName = Dns.GetHostName();
        string strFQDN = string.Empty;
        if (!hostName.Contains(domainName))
        {
            strFQDN = hostName + "." + domainName;
        }
        else
        {
            strFQDN = hostName;
        }
        return strFQDN;
    }

    /// <summary>
    /// Callback of the backlog dialog. It logs the command of each packet still waiting for an ack
    /// when the dialog closes.
    /// </summary>
    private void PrintUnAckPkg(MessageBoxResult result)
    {
        for (int i = 0; i < unAckPkgList.Count; i++)
        {
            PendingAckPkg ack = unAckPkgList[i];
            WICore.InternalLog(string.Format("UnAckPkg id is [{0}]", ack.pkg.stHead.dwCmd));
        }
    }

    /// <summary>
    /// Closing the resend-timeout dialog changes no state, so the heartbeat timeout stays set and
    /// Update goes on reconnecting.
    /// </summary>
    private void MaxReSendTipsCallback(MessageBoxResult result)
    {
    }


    /// <summary>
    /// Clears only the byte cache. The next PackAndSend rebuilds both forms from DataManager if the
    /// profile openid is valid, and drops requests otherwise.
    /// </summary>
    public void ResetOpenID()
    {
        openIdWithPrefix = null;
    }

    private bool IsSendBufferAvailableForPkg(CSPKG pkg)
    {
        if(null == pkg)
        {
            return false;
        }
        // Estimates the packed size as header length plus body length plus 256 bytes of margin.
        // With a header length of 40 and a body of 1000 bytes, the estimate is 1296. The packet
        // counts as sendable only if the socket reports more than 1296 bytes free.
        int sizeEstimate = (int)pkg.stHead.dwLen + (int)pkg.stBody.dwDataLen + 256;
        return sizeEstimate < cs.GetAvailableBufferSize();
    }

    #endregion
}
