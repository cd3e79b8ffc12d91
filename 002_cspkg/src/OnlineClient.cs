/*
 * Acts as the client's single gateway between game logic and the game server. OnlineRequest_*
 * methods build request messages and hand them to a NetworkManager. OnlineResponse_* methods take
 * the matching replies and push their contents into DataManager, LogicalWorld, BattleData and the
 * GUI controllers. Many operations change local state right after sending, through
 * OnlineClient_LocalResponse_* methods, so the UI moves before the server answers.
 * ClientUpdateResource records the sequence ID of the last sent package, and
 * CheckResourceConsistency later uses it to decide whether a reply's balances replace the
 * predicted ones; failed replies mostly raise EventServerOperationFail and ask for a partial home
 * reload to resync.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using msg;


public class OnlineClient : WISubsystem
{
	/// <summary>
	/// Success value for CSAccountLoginRes.result in the login reply. The other replies in this
	/// class compare against CSHomeErrCode.CS_HOME_ERR_OK instead.
	/// </summary>
	public const int RESULT_OK = 0;
	/// <summary>
	/// Public friend-request source codes. None of them is read anywhere in this class.
	/// </summary>
	public const int FRIEND_REQUEST_SOURCE_FROM_MATCHING = 1;
	public const int FRIEND_REQUEST_SOURCE_FROM_LOG = 2;
	public const int FRIEND_REQUEST_SOURCE_FROM_BATTLE = 3;
	public const int FRIEND_REQUEST_SOURCE_FROM_RECOMMEND = 4;
	/// <summary>
	/// Written into CSGetFriendRankReq.rank_type and matched again on the reply's rank_type. RANK
	/// pages go to the modules controller, and SEASON_RANK pages go to the season rank window.
	/// </summary>
	private const int FRIEND_RANK_TYPE_RANK = 1;
	private const int FRIEND_RANK_TYPE_SEASON_RANK = 2;

	/// <summary>
	/// Private, so the only instance is the static Instance below.
	/// </summary>
	private OnlineClient() { }

	public static readonly OnlineClient Instance = new OnlineClient();
	#region Delegation
	/// <summary>
	/// Assigned by callers and invoked from OnlineResponse_Account_AccountLogin. The success
	/// handler gets the result code and an empty string; the fail handler gets the result code and
	/// the new client download URL. These are plain delegate fields, not events, so assigning one
	/// replaces any handler set before.
	/// </summary>
	public delegate void AccountLoginResponse(int retCode, string additionalInfo);
	public AccountLoginResponse loginSuccessHandler, loginFailHandler;
	#endregion

	#region events
	/// <summary>
	/// Raised with a readable message when a server reply reports failure. CheckResourceConsistency
	/// also raises it, with one line per mismatched resource. Shutdown and Reset drop every
	/// subscriber.
	/// </summary>
	public delegate void ServerOperationFailHandler(string failTips);
	public event ServerOperationFailHandler EventServerOperationFail;

	// This event is dispatched when we receive the result of our query for whether a player is our friend already.
	public delegate void IsFriendAlreadyHandler(bool isFriendAlready);
	public event IsFriendAlreadyHandler EventIsFriendAlready;

	// This event is dispatched when we receive the result of query friend rank players data
	public delegate void FriendRankDataReceivedHandler(int rankType, bool hasSeasonFriendRankData);
	public event FriendRankDataReceivedHandler EventFriendRankDataReceived;

	/// <summary>
	/// Starts the mainline tutorial as a side effect and reports whether the tutorial's target step
	/// is Replay_Start. OnlineResponse_Home_LoadHome returns at once when this is true, so a home
	/// load that arrives during that step applies no map and no player data.
	/// </summary>
	private bool OnlineResponse_Home_LoadHome_CheckTutorial()
	{
		//Logic of local tutorial data
		TutorialManager.Instance.StartMainlineTutorial();
		ETutorialOp targetOp = TutorialManager.Instance.GetTargetOp();
		if (targetOp == ETutorialOp.Replay_Start)
			return true;

		return false;
	}
	#endregion

	/// <summary>
	/// Created by the first Init and kept afterwards; later Init calls only reconnect it. Shutdown
	/// stops it but does not clear the reference.
	/// </summary>
	private NetworkManager networkManager;
	public NetworkManager TheNetworkManager { get { return networkManager; } }

	/// <summary>
	/// Offset in whole seconds between server time and Time.realtimeSinceStartup.
	/// UpdateServerClientDeltaTime sets it, and GetServerTime adds it back; it stays 0 until the
	/// first update.
	/// </summary>
	private uint serverClientDeltaTime;

	/// <summary>
	/// Stored as received from the load-home reply and only handed back by
	/// GetServerDailyCountNextResetTime.
	/// </summary>
	private uint serverDailyCountNextResetTime;

	/// <summary>
	/// Cleared at the start of each locally handled end of construction or upgrade. It is set again
	/// when that end started a queued concurrent operation, and while it is true the server replies
	/// to those end requests skip resource reconciliation. By then the queued operation has already
	/// applied its own predicted cost locally.
	/// </summary>
	private bool isConcurrentOperation;
	/// <summary>
	/// Sequence ID of the last sent package at the moment of the last local resource prediction.
	/// ClientUpdateResource writes it, and CheckResourceConsistency compares it with the last
	/// received sequence ID.
	/// </summary>
	private uint lastUpdateResourceSequenceID;
	/// <summary>
	/// Island ID of the single change-player request in flight, or 0 when none is pending.
	/// OnlineRequest_World_ChangePlayer refuses a new request while this is positive, and the reply
	/// resets it.
	/// </summary>
	protected int changePlayerOperatingIslandId;
	/// <summary>
	/// Only read to fill the outpost arrange failure message.
	/// </summary>
	private CSHomeUnit lastArrangeOutPostBuilding = new CSHomeUnit();

	#region Shared Data

	/// <summary>
	/// Set by a successful login reply and cleared by Shutdown. While it is true, a new login
	/// request carries is_reconnect_resume = 1, and CheckNetwork can report a lost connection.
	/// </summary>
	public static bool accountLoggedIn = false;
	/// <summary>
	/// When true, OnNetworkConnected sends a login request automatically. Shutdown sets it back to
	/// true.
	/// </summary>
	public static bool shouldAutoLoginAfterConnect = true;
	/// <summary>
	/// Cleared on login success and on Shutdown; no code in this class sets it to true.
	/// </summary>
	public static bool isDuringLoginForReconnect = false;

	#endregion

	#region WISubsystem inheritance
	/// <summary>
	/// The first call creates and initialises the network manager. Any later call keeps that same
	/// manager and only asks it to reconnect when it is not connected, so Init can be run again
	/// after a disconnect without building a second manager.
	/// </summary>
	public override void Init()
	{
		if (networkManager == null)
		{
			WICore.GeneralLog("Creating NetworkManager instance ...");
			networkManager = new NetworkManager();
			networkManager.Init();
		}
		else
		{
			if (!networkManager.IsInConnectState())
			{
				networkManager.ReConnect(false);
			}
		}
	}
	/// <summary>
	/// Shuts the network down and puts the three static login flags back to their start values, so
	/// the next connection logs in fresh with is_reconnect_resume left at 0. Only
	/// EventServerOperationFail and EventFriendRankDataReceived are cleared; EventIsFriendAlready
	/// subscribers stay. The networkManager reference is kept, so a later Init reconnects it
	/// instead of creating a new one.
	/// </summary>
	public override void Shutdown()
	{
		WICore.GeneralLog(string.Format("Entering OnlineClient.Shutdown()..."));
		if (networkManager != null)
		{
			networkManager.Shutdown();
		}
		shouldAutoLoginAfterConnect = true;
		accountLoggedIn = false;
		isDuringLoginForReconnect = false;
		EventServerOperationFail = null;
		EventFriendRankDataReceived = null;
		WICore.GeneralLog(string.Format("OnlineClient Shutdown..."));
    }

    /// <summary>
    /// Stops only the network. Unlike Shutdown, it leaves the login flags and the event subscribers
    /// as they are.
    /// </summary>
    public void ShutdownNetwork()
    {
        if (networkManager != null)
        {
            networkManager.Shutdown();
        }
    }
	/// <summary>
	/// Resets the base subsystem and the network manager and drops the subscribers of the fail and
	/// friend-rank events. The static login flags are not touched here.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		EventServerOperationFail = null;
		EventFriendRankDataReceived = null;
		if (networkManager != null)
		{
			networkManager.Reset();
		}
	}
	/// <summary>
	/// Drives the network manager once per frame inside a profiler sample. Nothing happens before
	/// Init has created it.
	/// </summary>
	public override void Update()
	{
		if (networkManager != null)
		{
			WIProfiler.BeginSample("networkManager.Update");
			networkManager.Update();
			WIProfiler.EndSample();
		}
	}
	#endregion

	#region NetWorkInterface

	/// <summary>
	/// Returns true when the player has given no input for more than 300 seconds of game time.
	/// Example: last input at 100 s and Time.time at 401 s gives 301 &gt; 300, so true; at 400 s
	/// exactly it is still false.
	/// </summary>
	public bool CheckInputMute()
	{
		if ((UnityEngine.Time.time - InputManager.Instance.LastInputTime) > 300f)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true only when a logged-in account has lost its connection. It is always false
	/// before any login has succeeded. With checkAlive false it asks the socket directly; with
	/// checkAlive true it relies on the network manager's IsReallyDisconnected flag instead.
	/// </summary>
	public bool CheckNetwork(bool checkAlive = false)
	{
		if (!OnlineClient.accountLoggedIn)
		{
			return false;
		}

		if (!checkAlive)
		{
			if (!CSocket.Instance.IsSocketAvailable())
			{
				return true;
			}
		}
		else
		{
			if (networkManager.IsReallyDisconnected)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Sends a heartbeat with its flag set to true when a manager exists. No result is returned;
	/// any outcome shows only through the network manager's own state.
	/// </summary>
	public void CheckAlive()
	{
		if (networkManager != null)
		{
			networkManager.SendHeartbeat(true);
		}
	}
	/// <summary>
	/// Called once a connection is up. It starts the login with the default ack flag unless
	/// shouldAutoLoginAfterConnect has been switched off.
	/// </summary>
	public void OnNetworkConnected()
	{
		if (OnlineClient.shouldAutoLoginAfterConnect)
		{
			// send account login request
			OnlineClient.Instance.OnlineRequest_Account_AccountLogin();
		}
	}
	
	public void OnNetworkClosed()
	{
	}

	/// <summary>
	/// Stores serverTime minus the whole seconds since startup. A server time below the local
	/// seconds would make the uint subtraction wrap to a huge offset, so that case is logged and
	/// the previous offset is kept. Example: realtimeSinceStartup 120.7 truncates to 120, and
	/// serverTime 1000 gives an offset of 880.
	/// </summary>
	public void UpdateServerClientDeltaTime(uint serverTime)
	{
		if ((uint)UnityEngine.Time.realtimeSinceStartup > serverTime)
		{
			WICore.GeneralError(string.Format("[Kit] UpdateServerClientDeltaTime Error! With serverTime: {0}", serverTime));
			return;
		}
		else
		{
			serverClientDeltaTime = serverTime - (uint)UnityEngine.Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Estimates current server time from the stored offset. Continuing the example, at 130.2 s
	/// since startup this returns 130 + 880 = 1010. Before any update the offset is 0, so the
	/// result is plain seconds since startup.
	/// </summary>
	public uint GetServerTime()
	{
		return (uint)UnityEngine.Time.realtimeSinceStartup + serverClientDeltaTime;
	}

	public void UpdateServerDailyCountNextResetTime(uint nextResetTime)
	{
		serverDailyCountNextResetTime = nextResetTime;
	}

	public uint GetServerDailyCountNextResetTime()
	{
		return serverDailyCountNextResetTime;
	}
    
	/// <summary>
	/// Takes one pending report buffer from the TSS SDK, copies it into a managed byte array and
	/// sends it. The SDK returns the buffer address as an int, where 0 means nothing is pending.
	/// The structure at that address gives the payload length and address, and Marshal.Copy takes
	/// exactly anti_data_len bytes. tss_del_report_data releases the SDK buffer only after the copy
	/// and the send, because the request carries the managed copy.
	/// </summary>
	public void OnlineRequest_TSS_ReportAnti()
	{
        int pData = TssSdk.tss_get_report_data();

        if (pData != 0)
        {
            IntPtr ptr = new IntPtr(pData);
            TssSdk.TmpAntiDataInfo tmpAntiData = (TssSdk.TmpAntiDataInfo)Marshal.PtrToStructure(ptr, typeof(TssSdk.TmpAntiDataInfo));
            TssSdk.AntiDataInfo antiData = new TssSdk.AntiDataInfo();
            antiData.anti_data_len = tmpAntiData.anti_data_len;
            antiData.anti_data = new IntPtr(tmpAntiData.anti_data);

            byte[] antiDataArray = new byte[antiData.anti_data_len];
            /*如果需要对拷贝到字节数组中的数据进行解读，除了anti_data的内存拷贝外，其他都不需要拷贝*/
            Marshal.Copy(antiData.anti_data, antiDataArray, 0, (int)(antiData.anti_data_len));

            CSTSSReportAntiReq antiDataMsg = new CSTSSReportAntiReq();
            antiDataMsg.anti_data = antiDataArray;

            networkManager.Request_TSS_ReportAnti(antiDataMsg, false);

            TssSdk.tss_del_report_data(pData);
        }
    }

	/// <summary>
	/// Builds the login request from the tokens and session data held by DataManager. plat_id is 1
	/// on Android and -1 on every other platform. client_version joins the app version and the
	/// build ID with an underscore. When accountLoggedIn is already true, is_reconnect_resume is
	/// set to 1 to mark the request as a reconnect resume. The warning log records only whether a
	/// pay token exists, never its value.
	/// </summary>
	public void OnlineRequest_Account_AccountLogin(bool bNeedAck = true)
	{
		CSAccountLoginReq data = new CSAccountLoginReq();
		data.access_token = DataManager.Instance.GetAccessToken();
		data.client_info = new CSLoginClientInfo();
		data.pay_token = DataManager.Instance.GetPayToken();
		data.pf = DataManager.Instance.GetPayPf();
		data.session_id = DataManager.Instance.GetSessionID();
		data.session_type = DataManager.Instance.GetSessionType();
		if (LogicalWorld.Instance.CurPlatformType == LogicalWorld.EPlatformType.EP_Android)
		{
			data.client_info.plat_id = 1;
		}
		else
		{
			data.client_info.plat_id = -1;
		}
		data.client_info.client_version = string.Format("{0}_{1}", GameClient.Instance.AppVersion, GameClient.Instance.AppBuildId);

		if (OnlineClient.accountLoggedIn)
		{
			data.is_reconnect_resume = 1;
		}
		WICore.GeneralLog( string.Format("OnlineRequest_Account_AccountLogin is_reconnect_resume is {0}", data.is_reconnect_resume));
		WICore.GeneralWarning(string.Format("Login data has pay token: {0}", !string.IsNullOrEmpty(data.pay_token)));
		networkManager.Request_Account_Login(data,bNeedAck);
	}

    /// <summary>
    /// Sends both tutorial progress values together. The reply only logs a warning when the result
    /// is not 0.
    /// </summary>
    public void OnlineRequest_Account_Set_TutorialStep(ulong mainlineStepData, ulong branchStepData)
    {
        CSAccountSetGuideStepReq data = new CSAccountSetGuideStepReq();
        data.required_step = mainlineStepData;
        data.triggered_step = branchStepData;
        networkManager.Request_Account_Set_TutorialStep(data);
    }
	public void OnlineRequest_Rank_FRankList()
	{
		CSGetFRankListReq data = new CSGetFRankListReq();
		networkManager.Request_Rank_FRankList(data);
	}

	public void OnlineRequest_Rank_RankList()
	{
		CSGetRankListReq data = new CSGetRankListReq();
		networkManager.Request_Rank_RankList(data);
	}

	/// <summary>
	/// The category decides how the reply is routed: Battle logs go to BattleLog and Friend logs go
	/// to the friends PK list.
	/// </summary>
	public void OnlineRequest_Blog_BattleLog(EBattleLogCategory logCategory)
	{
		CSGetLogListReq data = new CSGetLogListReq();
		data.log_type = (int)logCategory;
		networkManager.Request_Blog_BattleLog(data);
	}

	/// <summary>
	/// Always claims from the Battle category. It refreshes that log item's UI right away, before
	/// the reply arrives; the reply then updates the item's data on success only.
	/// </summary>
	public void OnlineRequest_BattleLog_GetReward(int logIndex)
	{
		CSGetLogAwardReq awardReq = new CSGetLogAwardReq();
		awardReq.log_type = (int)(EBattleLogCategory.Battle);
		awardReq.index = logIndex;
		networkManager.Request_BattleLog_GetReward(awardReq);
		BattleLog.UpdateBattleLogItemUI(logIndex);
    }

    /// <summary>
    /// Passes pushed TSS data to the SDK. The length is cast to ushort, so the payload must stay
    /// below 65536 bytes for the SDK to see all of it.
    /// </summary>
    public void OnlineResponse_TSS_PushAnti(CSTSSPushAntiReq data)
    {
        TssSdk.TssSdkRcvAntiData(data.anti_data, (ushort)data.anti_data.Length);
    }

	/// <summary>
	/// On success: stores the server's crypt key as ASCII bytes when one is sent, marks the account
	/// logged in, and registers the user with the TSS SDK. It loads tutorial steps only when
	/// get_guide_succ is 1, sets today's online time with -1 as the attack remain time, and calls
	/// loginSuccessHandler. On failure it sets the online time with the server's
	/// attack_remain_time, passes the new client download URL to loginFailHandler, and leaves
	/// accountLoggedIn as it was.
	/// </summary>
	public void OnlineResponse_Account_AccountLogin(CSAccountLoginRes data)
	{
		WICore.InternalLog(string.Format("OnlineResponse_Account_AccountLogin result is {0}", data.result));
		if (data.result == RESULT_OK)
		{
            if (!string.IsNullOrEmpty(data.crypt_key))
            {
                DataManager.Instance.SetTeaEncryptionKeyB(Encoding.ASCII.GetBytes(data.crypt_key));
            }

			accountLoggedIn = true;
			isDuringLoginForReconnect = false;

            TssSdk.TssSdkSetUserInfo(TssSdk.EENTRYID.ENTRY_ID_QZONE, DataManager.Instance.playerProfile.OpenId, "YOUR_TSS_APP_ID");
			if (data.get_guide_succ == 1)
			{
				DataManager.Instance.InitTutorialData(data.required_step, data.triggered_step);
			}
			else
			{
				WICore.GeneralWarning("[tomlee] AccountLogin failed to get tutorial data");
			}
			
			DataManager.Instance.IntializePlayerTime(data.online_time_cur_day, -1);
			if (loginSuccessHandler != null)
			{
				loginSuccessHandler((int)data.result, string.Empty);
			}
		}
        else 
        {
            DataManager.Instance.IntializePlayerTime(data.online_time_cur_day, (int)data.attack_remain_time);
			if (loginFailHandler != null)
			{
                WICore.GeneralLog(string.Format("new game version exist, version: {0}, url: {1}", data.new_client_version, data.new_client_download_url));
				loginFailHandler((int)data.result, data.new_client_download_url);
			}
		}
	}

	public void OnlineResponse_Account_Set_TutorialStep(CSAccountSetGuideStepRes data)
	{
		if (data.result != 0)
		{
			WICore.InternalWarning("[tomlee] Set tutorial step failed, result " + data.result);
		}
	}

	/// <summary>
	/// Shows the kick reason to the player, then runs Shutdown. Shutdown stops the network and
	/// resets the login flags, so any later connection logs in afresh instead of resuming.
	/// </summary>
	public void OnlineResponse_Account_Kick(CSAccountKick data)
	{		
		CSKickReason reason = (CSKickReason)(data.kick_reason);
		WICore.GeneralLog( string.Format("receive server kick account command, reason: {0}", reason));
		GUIManager.Instance.GUICommonController.OnAccountKick( reason );
		Shutdown();
	}

	/// <summary>
	/// On success, logs each friend as a "rank. nickname" line and stores the list as friends-rank
	/// data. A null reply or any error result is ignored without a message.
	/// </summary>
	public void OnlineResponse_Rank_FRankList(CSGetFRankListRes data)
	{
		if(null != data )
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
			{
				List<frank_player_info> list = data.players;
				string msg = string.Empty;
				foreach (frank_player_info info in list)
				{
					msg += string.Format("{0}. {1}\r\n", info.the_rank, info.nickname);
				}
				WICore.GeneralLog("FRankList:\r\n" + msg);
				LogicalRankData.SaveRankPlayerInfos(list, ELogicalRankPlayerInfoType.FriendsRank);
			}
		}
	}

	public void OnlineResponse_Rank_RankList(CSGetRankListRes data)
	{
		if (null != data)
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
			{
			}
		}
	}

	/// <summary>
	/// Only the Battle and Friend categories are handled. Other log types and failed replies are
	/// dropped.
	/// </summary>
	public void OnlineResponse_Blog_BattleLog(CSGetLogListRes data)
	{
		if (null != data)
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
			{                
				if (data.log_type == (int)EBattleLogCategory.Battle)
				{
					BattleLog.UpdateBattleData(data.battle_log_list);
				}
				else if (data.log_type == (int)EBattleLogCategory.Friend)
				{
					GUIManager.Instance.GUIModulesController.AppendFriendsPKLogs(data.battle_log_list);
				}
			}
		}
	}

	public void OnlineResponse_BattleLog_GetReward(CSGetLogAwardRes data)
	{
		if(null != data )
		{
			if( data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK )
			{
				BattleLog.UpdateBattleLogItemData(data.index);
			}
		}
	}

	/// <summary>
	/// Encodes the build number into the crash code as build * 1000 + crashType, but only when
	/// AppBuildId parses as an integer; otherwise the raw crashType is sent. Example: build ID 57
	/// and type 3 give 57003. The crash time is the estimate from GetServerTime.
	/// </summary>
	public void OnlineRequest_CrashReport(int crashType)
	{
		if (!string.IsNullOrEmpty(GameClient.Instance.AppBuildId))
		{
			try
			{
				int build = 0;
				if (int.TryParse(GameClient.Instance.AppBuildId, out build))
				{
					// crashType = build * 1000 + type;
					crashType = build * 1000 + crashType;
				}

			}
			catch (Exception e)
			{
				WICore.GeneralWarning(string.Format("OnlineRequest_CrashReport. Parse AppBuildId Failed! Desc: {0}", e.Message));
			}

		}

		CSCrashReportReq req = new CSCrashReportReq();
		req.crash_type = (int)crashType;
		req.crash_time = GetServerTime();
		WICore.GeneralLog(string.Format("[Kit] OnlineRequest_CrashReport! Type: {0}, Time: {1}", crashType, req.crash_time));
		networkManager.Request_CrashReport(req);
	}

	public void OnlineResponse_CrashReport(CSCrashReportRes data)
	{
		WICore.GeneralLog(string.Format("[Kit] OnlineResponse_CrashReport result :{0}", data.result));
	}

	/// <summary>
	/// Needs Init to have created the network manager already. Unlike Init, it does not check for a
	/// null manager.
	/// </summary>
	public void CheckAndReconnectNetwork()
	{
		if (!networkManager.IsInConnectState())
		{
			networkManager.ReConnect(false);
		}
	}
	
	public void ResetOpenID()
	{
		if (networkManager != null)
		{
			networkManager.ResetOpenID();
		}
	}

	public void OnlineRequest_Activity_DoRegistration()
	{
		RegistrationInfoReq data = new RegistrationInfoReq();
		networkManager.Request_Activity_DoRegistration(data);
	}

	/// <summary>
	/// Logs the reply and forwards progress and rewards to LogicalActivityData. The success flag is
	/// true only when the result is OK and progress is above 0, so an OK reply with progress 0 is
	/// reported as not successful. A null reply is logged and nothing is forwarded.
	/// </summary>
	public void OnlineResponse_Activity_DoRegistration(RegistrationInfoRes data)
	{
		if (null != data)
		{
			int progress = data.registration_progress;
			List<CSTxResUpdate> rewards = data.resource_update;
			WICore.GeneralLog(string.Format("DoRegistration, result: {0}, progress: {1}, ressUpdateCount: {2}",
				data.result, data.registration_progress, (null == rewards ? 0 : rewards.Count)));

			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK && data.registration_progress > 0)
			{
				LogicalActivityData.OnRegistrationDataReceived(progress, rewards, true);
			}
			else
			{				
				LogicalActivityData.OnRegistrationDataReceived(progress, rewards, false);
			}
		}
		else
		{
			WICore.GeneralLog(string.Format("DoRegistration No Reward, data: null"));
		}
	}

	public void OnlineRequest_Activity_GetActivityInfoList()
	{
		ActivityInfoReq data = new ActivityInfoReq();
		networkManager.Request_Activity_GetActivityInfoList(data);
	}

	/// <summary>
	/// Forwards the login count and activity list only when the reply is OK and carries a list.
	/// Every other case only logs.
	/// </summary>
	public void OnlineResponse_Activity_GetActivityInfoList(ActivityInfoRes data)
	{
		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK && null != data.activitys)
		{
			List<ActivityInfo> activityInfoList = data.activitys;
			int loginNum = data.login_num;
			LogicalActivityData.OnActivityInfoListDataReceived(loginNum, activityInfoList);
		}
		else
		{
			WICore.GeneralLog(string.Format("GetActivityInfoList data: null"));
		}
	}

	public void OnlineRequest_Activity_GetRewardStamina(int activityId, int level)
	{
		WICore.GeneralLog(string.Format("GetRewardStamina: activityId:{0}, level:{1}", activityId, level));
		GetStaminaAwardReq data = new GetStaminaAwardReq();
		data.ActivityId = activityId;
		data.Level = level;
		networkManager.Request_Activity_GetRewardStamina(data);
	}

	/// <summary>
	/// Always calls the activity callback, even for a null reply; in that case it reports failure
	/// with activity ID and both levels set to 0. NowLevel is passed as the level the user can
	/// claim, and AwardNum as the level already claimed.
	/// </summary>
	public void OnlineResponse_Activity_GetRewardStamina(GetStaminaAwardRes data)
	{
		bool isSuccess = false;
		int activityId = 0;
		int userCanClaimLevel = 0;
		int userClaimedLevel = 0;

		if (null != data)
		{
			isSuccess = data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK;
			activityId = (int)data.ActivityId;
			userCanClaimLevel = (int)data.NowLevel;
			userClaimedLevel = (int)data.AwardNum;
		}

		WICore.GeneralLog(string.Format("GetRewardStamina Receive data, isSuccess:{0}, activityId:{1}, userClaimedLevel:{2}, userCanClaimeLevel:{3}",
			new object[] { isSuccess, activityId, userClaimedLevel, userCanClaimLevel }));

		LogicalActivityData.OnClaimRewardStaminaCallback(isSuccess, activityId, userClaimedLevel, userCanClaimLevel);
	}

	public void OnlineRequest_Activity_GetRewardCommon(int activityId, int level)
	{
		WICore.GeneralLog(string.Format("GetRewardCommon: activityId:{0}, level:{1}", activityId, level));
		GetAwardReq data = new GetAwardReq();
		data.ActivityId = activityId;
		data.Level = level;
		networkManager.Request_Activity_GetRewardCommon(data);
	}

	/// <summary>
	/// Same flow as the stamina reward reply, with the reward list also passed to the callback. On
	/// failure it additionally requests a partial home reload of resources only, so local balances
	/// are re-read from the server.
	/// </summary>
	public void OnlineResponse_Activity_GetRewardCommon(GetAwardRes data)
	{
		bool isSuccess = false;
		int activityId = 0;
		int userCanClaimLevel = 0;
		int userClaimedLevel = 0;
		List<CSTxResUpdate> rewards = data.resource_update;
		if (null != data)
		{
			isSuccess = data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK;
			activityId = (int)data.ActivityId;
			userCanClaimLevel = (int)data.NowLevel;
			userClaimedLevel = (int)data.AwardNum;
		}

		WICore.GeneralLog(string.Format("GetRewardCommon Receive data, isSuccess:{0}, activityId:{1}, userClaimedLevel:{2}, userCanClaimeLevel:{3}",
			new object[] { isSuccess, activityId, userClaimedLevel, userCanClaimLevel }));

		LogicalActivityData.OnClaimRewardCommonCallback(isSuccess, activityId, userClaimedLevel, userCanClaimLevel, rewards);

		if (!isSuccess)
		{
			OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_ress);
		}
    }
 
	/// <summary>
	/// The sync manager of the current game serialises the events. The index sent is the last
	/// confirmed index plus the number of events in this batch. Example: confirmed index 41 and 5
	/// new events give latest_sync_event_index 46.
	/// </summary>
	public void OnlineRequest_Battle_LogicalEventSync(List<LogicalSyncEvent> syncEvents, int latestIndexOfConfirmedSyncEvents)
	{
		CSBattleLogicalEventSyncReq data = LogicalWorld.Instance.Game.SyncManager.SerializeSyncEventsAsProtoBuf(syncEvents);
		data.latest_sync_event_index = latestIndexOfConfirmedSyncEvents + syncEvents.Count;

		networkManager.Request_Battle_LogicalEventSync(data);
	}

	/// <summary>
	/// Defaults ask for the first page of 10 friends, unread or not.
	/// </summary>
	public void OnlineRequest_FriendBattle_GetFriends(int pageIndex = 0, int pageSize = 10, bool unreadOnly = false)
	{
		CSFriendBattleGetFriendsReq data = new CSFriendBattleGetFriendsReq();
		data.page_index = pageIndex;
		data.page_size = pageSize;
		data.unread_only = unreadOnly;

		networkManager.Request_FriendBattle_GetFriends(data);
	}

	public void OnlineRequest_FriendBattle_Scout(byte[] openId)
	{
		CSFriendBattleScoutReq data = new CSFriendBattleScoutReq();
		data.friend_openid = openId;

		networkManager.Request_FriendBattle_Scout(data);
	}

	public void OnlineRequest_FriendBattle_Attack(byte[] openId, bool buyMissingRes)
	{
		CSFriendBattleAttackReq data = new CSFriendBattleAttackReq();
		data.friend_openid = openId;
		data.buy_battle_times = buyMissingRes;
		networkManager.Request_FriendBattle_Attack(data);
	}

    /// <summary>
    /// Hands the result and the server's confirmed index to the sync manager, which moves the
    /// confirmed events from its outbox to the sent list.
    /// </summary>
    public void OnlineResponse_Battle_LogicalEventSync(CSBattleLogicalEventSyncRes data)
	{
		WICore.InternalLog(string.Format("OnlineResponse_Battle_LogicalEventSync, received result {0}, with latest confirmed sync event of index {1}.",
			data.result, data.latest_sync_event_index));

		LogicalWorld.Instance.Game.SyncManager.ConfirmSyncEventsFromOutboxToSent(data.result, data.latest_sync_event_index);
	}
	
	/// <summary>
	/// Applies the server's end-of-battle statistics in three steps: troop losses are subtracted
	/// from transporters, and a victory updates resources and star ratings. A non-zero sync result
	/// can then trigger an upload of serialised actor data.
	/// </summary>
	public void OnlineResponse_Battle_Statistics_Ntf(CSBattleStatisticsNtf data)
	{
		LogicalSyncManager testSyncManager = LogicalWorld.Instance.Game.SyncManager;
		WICore.InternalLog(string.Format("JohnDoe: lsm = {0}", testSyncManager == null ? "null" : testSyncManager.ToString()));

		WICore.InternalLog(string.Format("OnlineResponse_Battle_Statistics_Ntf, received battle_id {0}.",
			data.battle_id));

		// For each destroyed troop, scans the transporters for the matching boat index. Only an
		// entry whose soldier type also matches loses soldiers, and the scan stops there. A
		// boat-index match with a different soldier type only logs a warning, and the scan goes
		// on.
		foreach(var destroyedTroop in data.statistics.attacker_destroyed_troops)
		{
			foreach(var iterTransporter in DataManager.Instance.GetTransporterInfoList())
			{
				if(destroyedTroop.boat_index != iterTransporter.TransporterIndex)
				{
					continue;
				}

				EUnitTypeID soldierTypeID = iterTransporter.TroopData.SoldierType;
				if(destroyedTroop.data == (int)soldierTypeID)
				{
					// Losses are clamped at 0. Example: 8 soldiers with 10 destroyed leaves 0 and
					// logs a warning.
					iterTransporter.TroopData.SoldierNum = iterTransporter.TroopData.SoldierNum - destroyedTroop.num;
					if(iterTransporter.TroopData.SoldierNum < 0)
					{
						iterTransporter.TroopData.SoldierNum = 0;
						WICore.GeneralWarning(string.Format("OnlineResponse_Battle_Statistics_Ntf, transporterInfo.TroopData.SoldierNum  < 0 with SoldierType {0} in battle {0}.",
							iterTransporter.TroopData.SoldierType, data.battle_id));
					}
					break;
				}
				else
				{
					WICore.GeneralWarning(string.Format("OnlineResponse_Battle_Statistics_Ntf, iterTroop.data != soldierResearchInfoID with SoldierType {0} in transpoter {1} in battle {2}.",
						iterTransporter.TroopData.SoldierType, iterTransporter.TransporterIndex, data.battle_id));
				}
			}
		
		}

		if (data.statistics.result == (int)msg.EBattleResult.BATTLE_RESULT_VICTORY)
		{
			// Update Resource!
			List<CSTxResUpdate> resList = new List<CSTxResUpdate>();
			// Server amounts are absolute balances, so they go in as res_balance rather than
			// deltas. The update is applied without animation and only when the list is not empty.
			foreach (msg.Resource res in data.statistics.attacker_current_resources)
			{
				//Build a bundle info
				CSTxResUpdate tempRes = new CSTxResUpdate();
				tempRes.res_type = res.res_type;
				tempRes.res_balance = (int)(res.res_num);
				resList.Add(tempRes);
			}
			if (resList.Count > 0)
			{
				DataManager.Instance.UpdateResource(resList, false);
			}

			//Find match status data
			List<int> statusData = data.statistics.attacker_all_star_rating_ids;
			// Removes each reached rating ID from the full list, leaving the ratings that were not
			// reached; this edits the list inside the reply itself. Example: all {1, 2, 3} with
			// reached {2} leaves {1, 3}.
			for (int i = 0; i < data.statistics.attacker_reach_star_rating_ids.Count; ++i)
			{
				statusData.Remove(data.statistics.attacker_reach_star_rating_ids[i]);
			}
			DataManager.Instance.UpdateMatchResultData(statusData);

			//Send victory event
			DataManager.Instance.VictoryOnServerNTF();
		}

		// sync_result is a bit set. Everything below runs only when the server reports at least
		// one sync difference.
		if(data.statistics.sync_result != (int)LogicalSyncManager.ESyncResult.SSR_NoErrorDetected)
		{
			string syncResultErrors = string.Empty;
			if((data.statistics.sync_result & (int)LogicalSyncManager.ESyncResult.SSR_OtherErrors) != 0)
			{
				syncResultErrors += string.Format("{0} - 其它错误（中）, ", (int)LogicalSyncManager.ESyncResult.SSR_OtherErrors);
			}
			if((data.statistics.sync_result & (int)LogicalSyncManager.ESyncResult.SSR_UnitLossDifference) != 0)
			{
				syncResultErrors += string.Format("{0} - 兵力损耗不同（高）, ", (int)LogicalSyncManager.ESyncResult.SSR_UnitLossDifference);
			}
			if((data.statistics.sync_result & (int)LogicalSyncManager.ESyncResult.SSR_BattleEndState) != 0)
			{
				syncResultErrors += string.Format("{0} - 战斗结果不同（高）, ", (int)LogicalSyncManager.ESyncResult.SSR_BattleEndState);
			}
			if((data.statistics.sync_result & (int)LogicalSyncManager.ESyncResult.SSR_BattleDuration) != 0)
			{
				syncResultErrors += string.Format("{0} - 战斗时长不同（高）, ", (int)LogicalSyncManager.ESyncResult.SSR_BattleDuration);
			}
			if((data.statistics.sync_result & (int)LogicalSyncManager.ESyncResult.SSR_EndCommandMissing) != 0)
			{
				syncResultErrors += string.Format("{0} - 未收到结束指令（低）, ", (int)LogicalSyncManager.ESyncResult.SSR_EndCommandMissing);
			}
			if((data.statistics.sync_result & (int)LogicalSyncManager.ESyncResult.SSR_AttackResult) != 0)
			{
				syncResultErrors += string.Format("{0} - 核心校验未通过（高）, ", (int)LogicalSyncManager.ESyncResult.SSR_AttackResult);
			}
			if((data.statistics.sync_result & (int)LogicalSyncManager.ESyncResult.SSR_BeginCommandMissing) != 0)
			{
				syncResultErrors += string.Format("{0} - 未收到开始指令（中）, ", (int)LogicalSyncManager.ESyncResult.SSR_BeginCommandMissing);
			}
			if((data.statistics.sync_result & (int)LogicalSyncManager.ESyncResult.SSR_RemainTroops) != 0)
			{
				syncResultErrors += string.Format("{0} - 兵力储备不同（中）, ", (int)LogicalSyncManager.ESyncResult.SSR_RemainTroops);
			}
			syncResultErrors = syncResultErrors.TrimEnd(", ".ToCharArray());

			// Actor data is uploaded only when all four conditions hold: a replay identifier
			// exists, the game is in Attack mode, current battle info exists with the same battle
			// ID as this notification, and the sync manager's output mode equals 2. The uploaded
			// file name joins the replay identifier and the battle ID.
			bool shouldUploadActorDataToQnA = !string.IsNullOrEmpty(LogicalWorld.Instance.Game.SyncManager.ReplayIdentifier);
			if(shouldUploadActorDataToQnA)
			{
				shouldUploadActorDataToQnA =(LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack);
			}
			if(shouldUploadActorDataToQnA)
			{
				LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();
				if(battleInfo != null)
				{
					shouldUploadActorDataToQnA = (battleInfo.BattleId == data.battle_id);
				}
				else
				{
					shouldUploadActorDataToQnA = false;
				}
			}
			if(shouldUploadActorDataToQnA && (testSyncManager.SerializedActorDataOutputMode == 2))
			{
					testSyncManager.UploadSerializedActorData(
						string.Format("SavedActorData_{0}_B{1}.pbdata.bzip2", LogicalWorld.Instance.Game.SyncManager.ReplayIdentifier, data.battle_id));
			}
		}
	}
    #endregion

    public void OnlineResponse_FriendBattle_GetFriends(CSFriendBattleGetFriendsRes data)
	{
		WICore.InternalWarning("OnlineResponse_FriendBattle_GetFrife is abandoned");
	}

	/// <summary>
	/// Parses the scout data for the fixed friend-battle enemy-base map ID, with no resource-island
	/// key. The result code is passed along unchanged, so failed replies are parsed too.
	/// </summary>
	public void OnlineResponse_FriendBattle_Scout(CSFriendBattleScoutRes data)
	{
		if (null != data)
		{
			WICore.InternalLog(string.Format("OnlineResponse_FriendBattle_Scout, received result {0} ({1}) and scout info {2}.",
				data.result, (msg.EFriendBattleRetCode)(data.result), data.scout_info));

			BattleData.ParseScoutIslandData(data.scout_info, WorldMapStore.MAPID_FRIENDBATTLE_ENEMYBASE, null, data.result, false, true);
		}
	}

	public void OnlineResponse_FriendBattle_Attack(CSFriendBattleAttackRes data)
	{
		if (null != data)
		{
			WICore.InternalLog(string.Format("OnlineResponse_FriendBattle_Attack, received result {0} ({1}) and attack info {2}.",
				data.result, (msg.EFriendBattleRetCode)(data.result), data.attack_info));


			BattleData.ParseFriendBattleAttackIslandData(data);
		}
	}

	/// <summary>
	/// Copies the removed resource IDs one by one into the request's list.
	/// </summary>
	public void OnlineRequest_Battle_UseDropLotteryBox(int islandID, int islandType, int lotteryID, int townHallLevel, List<int> removeResList)
	{
		DropLotteryBoxUseReq data = new DropLotteryBoxUseReq();
		data.island_id = islandID;
		data.island_type = islandType;
		data.box_id = lotteryID;
		data.townhall_level = townHallLevel;
		for (int i = 0; i < removeResList.Count; ++i)
		{
			data.remove_res_ids.Add(removeResList[i]);
		}

		networkManager.Request_UseDropLotteryBox(data);
	}

	public void OnlineRequest_Battle_BuyAllDropLotteryBox(int islandID, int islandType,int townHallLevel, int lotteryID)
	{
		DropLotteryBoxBuyAllReq data = new DropLotteryBoxBuyAllReq();
		data.island_id = islandID;
		data.island_type = islandType;
		data.box_id = lotteryID;
		data.townhall_level = townHallLevel;
		networkManager.Request_BuyAllLotteryBoxes(data);
	}

	/// <summary>
	/// On failure: raises the fail event, shows a localised message for 5 seconds and shows the win
	/// title again. On success: records the drawn resource for the box in the current battle info
	/// and applies the new balances without animation.
	/// </summary>
	public void OnlineResponse_Battle_UseDropLotteryBox(DropLotteryBoxUseRes data)
	{
		if (data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("UseDropLotteryBox Failed! Result:{0}", data.result));
			}
			WICore.GeneralLog(string.Format("Error Happened! In UseDropLotteryBox, result is {0}", data.result));
			GUIManager.Instance.GUICommonController.DisplayMessage( L10NUtil.GetText("TID_USE_DROP_LOTTERY_FAILED"),true, 5f);
			GUIManager.Instance.GUIBattleController.matchReultController.ShowWinTitle();
			return;
		}

		BattleData.GetCurrentBattleInfo().SetCurrentLotteryBoxResult(data.box_id, data.res_id);
		DataManager.Instance.UpdateResource(data.res_update_list, false);
	}

	/// <summary>
	/// On failure, raises the fail event and logs; no message is shown to the player. On success,
	/// marks all boxes as bought in the current battle info and applies the balances without
	/// animation.
	/// </summary>
	public void OnlineResponse_Battle_BuyAllDropLotteryBox(DropLotteryBoxBuyAllRes data)
	{
		if (data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("BuyAllDropLotteryBox Failed! Result:{0}", data.result));
			}
			WICore.GeneralLog(string.Format("Error Happened! In BuyAllDropLotteryBox, result is {0}", data.result));
			return;
		}

		BattleData.GetCurrentBattleInfo().SetBuyAllLotteryBoxResult(data.box_id);
		DataManager.Instance.UpdateResource(data.res_update_list, false);
	}

	public void OnlineRequest_Battle_UseProp(int propID, int propNum)
	{
		CSDeductPropReq data = new CSDeductPropReq();
		data.propid = propID;
		data.num = propNum;
		networkManager.Request_UseProp(data);
	}

	public void OnlineResponse_Battle_UseProp(CSDeductPropRes data)
	{
		if (data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
		}
	}

	#region Client-Side Request and Response Methods
	public void OnlineRequest_Friend_IsFriendAlready(byte[] openId)
	{
		IsFriendReq data = new IsFriendReq();
		data.openid = openId;
		networkManager.Request_Friend_IsFriendAlready(data);
	}

	public void OnlineRequest_Friend_AddRequest(byte[] openId, int source)
	{
		GameFriendAddReq data = new GameFriendAddReq();
		data.openid = openId;
		data.source = source;
		networkManager.Request_Friend_AddRequest(data);
	}

	public void OnlineRequest_Friend_DeleteRequest(byte[] openId)
	{
		GameFriendDelReq data = new GameFriendDelReq();
		data.openid = openId;
		networkManager.Request_Friend_DeleteRequest(data);
	}
    
	public void OnlineRequest_Friend_AddAnswer(byte[] openId, int acceptFlag)
	{
		GameFriendAddAnswerReq data = new GameFriendAddAnswerReq();
		data.openid = openId;
		data.accept_flag = acceptFlag;
		networkManager.Request_Friend_AddAnswer(data);
	}

	public void OnlineRequest_Friend_GetMessages()
	{
		GameFriendGetMessageReq data = new GameFriendGetMessageReq();
		networkManager.Request_Friend_GetMessages(data);
	}
    
	/// <summary>
	/// Converts the open ID to a string only to compare it with the preset default friends. A
	/// message to one of those friends is dropped without sending any request. Nickname, portrait
	/// URL and experience travel in a SimpleProfile.
	/// </summary>
	public void OnlineRequest_Friend_SendFriendMessage(byte[] openId, byte[] content, byte[] nickname, string portait_url, int exp)
	{
        string friendOpenIdString = WIStringUtility.Utf8BytesToString(ref openId);
        // 如果是预设好友不发消息
        if (LogicalData.IsDefaultFriend(friendOpenIdString))
        {
            return;
        }
		SendFriendMessageReq data = new SendFriendMessageReq();
		data.openid = openId;
		data.content = content;
		SimpleProfile profile = new SimpleProfile();
		profile.nickname = nickname;
		profile.portait_url = portait_url;
		profile.exp = exp;
		data.profile = profile;
		networkManager.Request_Friend_SendFriendMessage(data);
	}
    
	public void OnlineRequest_Friend_GetFriendMessage()
	{
		GetFriendMessageReq data = new GetFriendMessageReq();
		networkManager.Request_Friend_GetFriendMessage(data);
	}
    
	public void OnlineRequest_Friend_GetFriendsLeagueRanking(int pageIndex, int pageCount)
	{
		CSGetLeagueRankReq data = new CSGetLeagueRankReq();
		data.page_index = pageIndex;
		data.page_friend_count = pageCount;
		networkManager.Request_Friend_GetFriendsLeagueRanking(data);
	}

	public void OnlineRequest_Friend_GetFriendsOpenId()
	{
		GameFriendGetFriendsReq data = new GameFriendGetFriendsReq();
		networkManager.Request_Friend_GetFriendsOpenId(data);
	}

	public void OnlineRequest_Friend_GetNewAddFriendMessageCount()
	{
		GameFriendGetNewMessageNumReq data = new GameFriendGetNewMessageNumReq();
		networkManager.Request_Friend_GetNewAddFriendMessageCount(data);
	}

	public void OnlineRequest_Friend_GetNewFriendMessageCount()
	{
		GetNewFriendMessageNumReq data = new GetNewFriendMessageNumReq();
		networkManager.Request_Friend_GetNewFriendMessageCount(data);
	}

    public void OnlineRequest_Friend_GetNewFriendPkLogCount()
    {
        CSGetNewLogNumReq data = new CSGetNewLogNumReq();
        data.log_type = (int)EBattleLogCategory.Friend;
        networkManager.Request_Friend_GetNewFriendPkLogCount(data);
    }

	public void OnlineRequest_Friend_GetFriendHelpList(int pageIndex, int pageCount)
	{
		CSGetFriendHelpListReq data = new CSGetFriendHelpListReq();
		data.page_index = pageIndex;
		data.page_friend_count = pageCount;
		networkManager.Request_Friend_GetFriendHelpList(data);
	}

	public void OnlineRequest_Friend_Awake(byte[] openId)
	{
		CSAwakeFriendNtf data = new CSAwakeFriendNtf();
		data.friend_openid = openId;
		networkManager.Request_Friend_Awake(data);
	}

	public void OnlineRequest_Friend_QuitHelp()
	{
		CSQuitFriendHelpNtf data = new CSQuitFriendHelpNtf();
		networkManager.Request_Friend_QuitHelp(data);
	}

	/// <summary>
	/// Sends the previous recommendation list back to the server inside the request.
	/// </summary>
	public void OnlineRequest_Friend_GetRecommendFriends(List<RecommendFriend> recommendList)
	{
		CSFriendRecommendGetReq data = new CSFriendRecommendGetReq();
		data.last_recommend_list.AddRange(recommendList);
		networkManager.Request_Friend_GetRecommendFriends(data);
	}

	/// <summary>
	/// Reports true whenever the reply is not OK, so a failed lookup behaves like "already a
	/// friend".
	/// </summary>
	public void OnlineResponse_Friend_IsFriendAlready(IsFriendRes data)
	{
		bool isFriendAlready = true;
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			isFriendAlready = data.is_friend;
		}

		if (EventIsFriendAlready != null)
		{
			EventIsFriendAlready(isFriendAlready);
		}
	}
    
	/// <summary>
	/// Only two error codes get a 3-second message. Success and any other failure show nothing.
	/// </summary>
	public void OnlineResponse_Friend_AddRequest(GameFriendAddRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			// now do nothing
		}
		else
		{
			if (data.result == (uint)GameFriendErrCode.GAME_FRIEND_ERR_ALREADY_SEND_REQ_FAIL)
			{
				GUIManager.Instance.GUICommonController.DisplayMessage(  L10NUtil.GetText("TID_FRIEND_REQUEST_ALREADY_SEND"), true, 3f);
			}
			else if (data.result == (uint)GameFriendErrCode.GAME_FRIEND_ERR_SEND_TOO_MANY_REQ_TODAY_FAIL)
			{
				GUIManager.Instance.GUICommonController.DisplayMessage( L10NUtil.GetText("TID_FRIEND_REQUEST_SEND_TOO_MANY"), true, 3f);
			}
		}
	}

	public void OnlineResponse_Friend_DeleteRequest(GameFriendDelRes data)
	{
		if(data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			// now do nothing
		}
	}
    
	public void OnlineResponse_Friend_AddAnswer(GameFriendAddAnswerRes data)
	{
		if(data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			// now do nothing
		}
	}
    
	public void OnlineResponse_Friend_GetMessages(GameFriendGetMessageRes data)
	{
		if(data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			GUIManager.Instance.GUIModulesController.AppendFriendsAddInfo(data);
		}
	}
    
	/// <summary>
	/// Any add-friend message lights the friends notification. An accepted request also appends the
	/// sender's open ID to the shared friend list, with no duplicate check.
	/// </summary>
	public void OnlineResponse_Friend_AddMessageNotify(GameFriendAddMessageNotify data)
	{
		if (null != data && null != data.message)
		{
			GUIManager.Instance.GUIModulesController.UpdateFriendsNotification(true);
			if (data.message.accept_flag == (int)EGameFriendAddAction.EGFAA_AGREE_ADD)
			{
				// add to friend list
				GUIWindow_MyFriends.FriendsOpenIdList.Add(data.message.openid);
			}
		}
	}
    
	public void OnlineResponse_Friend_SendFriendMessage(SendFriendMessageRes data)
	{
		if(data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			// now do nothing
		}
		else
		{
			GUIManager.Instance.GUICommonController.DisplayMessage(  L10NUtil.GetText("TID_SEND_FRIEND_MESSAGE_FAILED"), true, 3f);
		}
	}
    
	public void OnlineResponse_Friend_GetFriendMessage(GetFriendMessageRes data)
	{
		if(data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			GUIManager.Instance.GUIModulesController.AppendFriendMessages(data);
		}
	}
    
	public void OnlineResponse_Friend_FriendMessageNotify(FriendMessageNotify data)
	{
		if (null != data)
		{
			GUIManager.Instance.GUIModulesController.UpdateFriendsNotification(true);
		}
	}

	/// <summary>
	/// Fetches every page in sequence. Each OK page is appended, and the next page is requested
	/// with the same page size until page_index + 1 reaches total_page. Example: with total_page 3,
	/// pages 0 and 1 are appended as "more to come" and page 2 as the last. Nothing is appended or
	/// requested when the modules controller is null.
	/// </summary>
	public void OnlineResponse_Friend_GetFriendsLeagueRanking(CSGetLeagueRankRes data)
	{
		if (null != data)
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
			{
				if (null != GUIManager.Instance.GUIModulesController)
				{
					bool needContinue = data.page_index + 1 < data.total_page;
					GUIManager.Instance.GUIModulesController.AppendFriendsLeagueRankingData(data, !needContinue);
					// get friend data in order
					if (needContinue)
					{
						OnlineRequest_Friend_GetFriendsLeagueRanking(data.page_index + 1, data.page_friend_count);
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces the shared friend open-ID list with the server's list. A failed reply or a null
	/// friend_list leaves the old list untouched; an empty list clears it.
	/// </summary>
	public void OnlineResponse_Friend_GetFriendsOpenId(GameFriendGetFriendsRes data)
	{
		if (null != data)
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK && null != data.friend_list)
			{
				GUIWindow_MyFriends.FriendsOpenIdList.Clear();
				for (int i = 0; i < data.friend_list.Count; ++i)
				{
					GUIWindow_MyFriends.FriendsOpenIdList.Add(data.friend_list[i].openid);
				}
			}
		}
	}

	/// <summary>
	/// First link of a chain. New add-friend messages light the notification. Otherwise the
	/// friend-message count is requested, and if that is also zero the friend PK log count is asked
	/// next. The chain stops at the first non-zero count.
	/// </summary>
	public void OnlineResponse_Friend_GetNewAddFriendMessageCount(GameFriendGetNewMessageNumRes data)
	{
		if (null != data)
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
			{
				if (data.new_message_num > 0)
				{
					GUIManager.Instance.GUIModulesController.UpdateFriendsNotification(true);
				}
				else
				{
					// query new friend message count
					OnlineRequest_Friend_GetNewFriendMessageCount();
				}
			}
		}
	}

	public void OnlineResponse_Friend_GetNewFriendMessageCount(GetNewFriendMessageNumRes data)
	{
		if (null != data)
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
			{
				if (data.new_message_num > 0)
				{
					GUIManager.Instance.GUIModulesController.UpdateFriendsNotification(true);
				}
				else
				{
					// query new friend pk log count , to push red point
					OnlineRequest_Friend_GetNewFriendPkLogCount();
				}
			}
		}
	}

    public void OnlineResponse_Friend_GetNewFriendPkLogCount(CSGetNewLogNumRes data)
    {
        if (null != data)
        {
            if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
            {
                if (data.new_log_num > 0)
                {
                    GUIManager.Instance.GUIModulesController.UpdateFriendsNotification(true);
                }
            }
        }
    }


	/// <summary>
	/// isLastPage is true when there are no pages or when this is page total_page - 1; otherwise
	/// the next page is requested. Example: total_page 2 appends page 0, requests page 1, and page
	/// 1 is the last.
	/// </summary>
	public void OnlineResponse_Friend_GetFriendHelpList(CSGetFriendHelpListRes data)
	{
		if (null != data)
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
			{
				bool isLastPage = data.total_page <= 0 ? true : (data.page_index == data.total_page - 1);
				GUIManager.Instance.GUIPlayerBaseController.AppendFriendsHelpList(data, isLastPage);
				if (!isLastPage)
				{
					OnlineRequest_Friend_GetFriendHelpList(data.page_index + 1, data.page_friend_count);
				}
			}
		}
	}

	public void OnlineResponse_Friend_Awake(CSAwakeFriendRes data)
	{
		if (null != data)
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
			{
				// do nothing
			}
		}
	}

	public void OnlineResponse_Friend_QuitHelp(CSQuitFriendHelpRes data)
	{
		// do nothing
	}

	public void OnlineResponse_Friend_GetRecommendFriends(CSFriendRecommendGetRes data)
	{
		if (null != data)
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
			{
				if (null != GUIManager.Instance.GUIPlayerBaseController)
				{
					GUIManager.Instance.GUIPlayerBaseController.AppendRecommendFriends(data.recommend_list);
				}
			}
		}
	}

	/// <summary>
	/// seasonRank picks rank type 2 instead of 1, and the reply uses that type to route the pages.
	/// </summary>
	public void OnlineRequest_FriendRank_GetFriendRank(int pageIndex, int pageCount, bool seasonRank = false)
	{
		CSGetFriendRankReq data = new CSGetFriendRankReq();
		data.page_index = pageIndex;
		data.page_friend_count = pageCount;
		if (seasonRank)
		{
			data.rank_type = FRIEND_RANK_TYPE_SEASON_RANK;
		}
		else
		{
			data.rank_type = FRIEND_RANK_TYPE_RANK;
		}
		networkManager.Request_FriendRank_GetFriendRank(data);
	}

	/// <summary>
	/// Routes pages by rank_type to the friends rank list or to the season rank window. Follow-up
	/// pages are fetched while page_index + 1 &lt; total_page, and the season follow-up keeps
	/// seasonRank true. The event fires for every non-null reply, with its second argument saying
	/// whether the result was OK. That includes failed pages and pages whose target window is null.
	/// </summary>
	public void OnlineResponse_FriendRank_GetFriendRank(CSGetFriendRankRes data)
	{
		if (null != data)
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
			{
				if (data.rank_type == FRIEND_RANK_TYPE_RANK)
				{
					if (null != GUIManager.Instance.GUIModulesController)
					{
						bool needContinue = data.page_index + 1 < data.total_page;
						GUIManager.Instance.GUIModulesController.AppendFriends(data, !needContinue);
						// get friend data in order

						if (needContinue)
						{
							OnlineRequest_FriendRank_GetFriendRank(data.page_index + 1, data.page_friend_count); 
						}
					}
				}
				else if (data.rank_type == FRIEND_RANK_TYPE_SEASON_RANK)
				{
					if (null != GUIManager.Instance.GUIPlayerBaseController.FriendsSeasonRankWindow)
					{
						bool needContinue = data.page_index + 1 < data.total_page;
						GUIManager.Instance.GUIPlayerBaseController.FriendsSeasonRankWindow.AppendFriends(data.friend_info, !needContinue);
						if (needContinue)
						{
							OnlineRequest_FriendRank_GetFriendRank(data.page_index + 1, data.page_friend_count, true);
						}
					}
				}
			}
		}

		if (null != data && EventFriendRankDataReceived != null)
		{
			EventFriendRankDataReceived(data.rank_type, data.result == (int)CSHomeErrCode.CS_HOME_ERR_OK);
		}
	}
	#endregion

	#region Operation Methods
	/// <summary>
	/// Full home load: reason Initialization with every load flag set.
	/// OnlineRequest_Home_PartialUpdate and OnlineRequest_Home_SyncResourceCollectInfo send the
	/// same message with other reasons and flags.
	/// </summary>
	public void OnlineRequest_Home_LoadHome()
	{
		CSLoadHomeReq loadHomeReq = new CSLoadHomeReq();
		loadHomeReq.reason = (int)ELoadHomeReason.Initialization;
		loadHomeReq.load_flags = (int)CSLoadHomeFlags.kCSLoadHomeFlag_all;
		networkManager.Request_Home_LoadHome(loadHomeReq);
	}

	/// <summary>
	/// Sends the request, applies the predicted result locally, then advances the next building
	/// index. The local prediction reads GetNextBuildingIndex for the new building's index, so the
	/// increment has to come after it.
	/// </summary>
	public void OnlineRequest_Home_CreateBuilding(int buidingId, int PosX, int PosY, bool bInstantFinish, bool buyMissingRes = false)
	{
		CSCreateBuildingReq createBuildingReq = new CSCreateBuildingReq();
		createBuildingReq.data = buidingId;
		createBuildingReq.instant_finish = bInstantFinish;
		createBuildingReq.x = PosX;
		createBuildingReq.y = PosY;
		createBuildingReq.buy_missing_res = buyMissingRes;

		networkManager.Request_Home_CreateBuilding(createBuildingReq);
		OnlineClient_LocalResponse_CreateBuilding(createBuildingReq);
		DataManager.Instance.IncreaseNextBuildingIndex();
	}

	/// <summary>
	/// Cancels the building's pending local notification before ending construction. The caller's
	/// deltas go into the request, while the local prediction works out its own deltas from the
	/// build index and end method.
	/// </summary>
	public void OnlineRequest_Home_EndCreateBuilding(int buildingId, int buildIndex, EndOperateBuildingType endType, List<CSTxResDelta> res_delta)
	{
		NotificationManager.Instance.CancelBuildingNotification(buildingId, buildIndex);

		// send request to server
		CSEndCreateBuildingReq endCreateBuildReq = new CSEndCreateBuildingReq();
		endCreateBuildReq.data = buildingId;
		endCreateBuildReq.build_index = buildIndex;
		endCreateBuildReq.end_method = (int)(endType);
		foreach (CSTxResDelta delta in res_delta)
		{
			endCreateBuildReq.res_deltas.Add(delta);
		}
		networkManager.Request_Home_EndCreateBuilding(endCreateBuildReq);
		OnlineClient_LocalResponse_EndCreateBuilding(endCreateBuildReq);
	}

	/// <summary>
	/// An instant upgrade also logs the current call stack.
	/// </summary>
	public void OnlineRequest_Home_UpgradeBuilding(int buildingdata, int building_index, bool instantUpgrade, int lvl, bool buyMissingRes = false)
	{
		if (instantUpgrade)
		{
			WICore.GeneralStackTraceLog();
		}
		// create CSUpdateBuildingReq
		CSUpgradeBuildingReq upgradeBuildingReq = new CSUpgradeBuildingReq();
		upgradeBuildingReq.data = buildingdata;
		upgradeBuildingReq.build_index = building_index;
		upgradeBuildingReq.instant_finish = instantUpgrade;
		upgradeBuildingReq.lvl = lvl;
		upgradeBuildingReq.buy_missing_res = buyMissingRes;

		networkManager.Request_Home_UpgradeBuilding(upgradeBuildingReq);
		OnlineClient_LocalResponse_UpgradeBuilding(upgradeBuildingReq);
	}

	/// <summary>
	/// The pending notification is cancelled before the request because the operation ends now.
	/// </summary>
	public void OnlineRequest_Home_EndUpgradeBuilding(int buildingData, int building_index, int endMethod)
	{
		// create CSFinishUpgradeBuildingReq
		NotificationManager.Instance.CancelBuildingNotification(buildingData, building_index);
		// send msg
		CSEndUpgradeBuildingReq end_Build = new CSEndUpgradeBuildingReq();
		end_Build.data = buildingData;
		end_Build.build_index = building_index;
		end_Build.end_method = endMethod;
		networkManager.Request_Home_EndUpgradeBuilding(end_Build);
		OnlineClient_LocalResponse_EndUpgradeBuilding(end_Build);
	}

	/// <summary>
	/// Each request moves exactly one home unit.
	/// </summary>
	public void OnlineRequest_Home_ArrangeHome(int unitData, int unituniqueIndex, int unitX, int unitY)
	{
		CSArrangeHomeReq data = new CSArrangeHomeReq();
		CSHomeUnit unit = new CSHomeUnit();
		unit.data = unitData;
		unit.build_index = unituniqueIndex;
		unit.x = unitX;
		unit.y = unitY;
		data.move_units.Add(unit);

		networkManager.Request_Home_ArrangeHome(data);
	}

	/// <summary>
	/// Sends one mine, its collected amount as a resource delta, and the collect time. The local
	/// response then marks the mine empty and adds the delta without animation.
	/// </summary>
	public void OnlineRequest_Home_CollectMine(int unitData, int unituniqueIndex, int type, int count, uint collectTime)
	{
		CSCollectMineReq data = new CSCollectMineReq();
		CSCollectMineItem mine = new CSCollectMineItem();
		mine.data = unitData;
		mine.build_index = unituniqueIndex;

		data.collect_mines.Add(mine);

		// 额外的资源计算
		CSTxResDelta res = new CSTxResDelta();
		res.res_type = type;
		res.res_delta = count;
		data.res_deltas.Add(res);
		data.mine_collect_time = collectTime;
       
		networkManager.Request_Home_CollectMine(data);
		OnlineClient_LocalResponse_CollectMine(data);
	}

	/// <summary>
	/// The obstacle is removed locally, and its cost applied, right after the request is sent.
	/// </summary>
	public void OnlineRequest_Home_RemoveObstacle(int unitData, int unitX, int unitY, bool buyMissingResource)
	{
		CSRemoveObstacleReq removeObstacleReq = new CSRemoveObstacleReq();
		removeObstacleReq.data = unitData;
		removeObstacleReq.x = unitX;
		removeObstacleReq.y = unitY;
		removeObstacleReq.buy_missing_res = buyMissingResource;

		networkManager.Request_Home_RemoveObstacle(removeObstacleReq);

		WICore.InternalLog(string.Format("Request Home RemoveObstacle data {0}", removeObstacleReq.data));

		OnlineClient_LocalResponse_RemoveObstacle(removeObstacleReq);
	}

	/// <summary>
	/// Never instant. The change flag tells whether the transporter switches soldier type; the
	/// local prediction uses it to decide whether the soldiers already on board are kept.
	/// </summary>
	public void OnlineRequest_Home_ProduceTroop(int transporterIndex, EUnitTypeID soldierID, int prodNum, bool isSoldierTypeChanged, bool isHero, bool buyMissingRes = false)
	{
		CSProduceTroopReq produceTroopReq = new CSProduceTroopReq();
		produceTroopReq.instant_finish = false;
		produceTroopReq.buy_missing_res = buyMissingRes;
		CSProduceTroopReqItem troopItem = new CSProduceTroopReqItem();
		troopItem.boat_index = transporterIndex;
		troopItem.change = isSoldierTypeChanged;
		troopItem.data = (int)(soldierID);
		troopItem.prod_num = prodNum;
		troopItem.is_hero = isHero;

		produceTroopReq.prods.Add(troopItem);
		networkManager.Request_Home_ProduceTroop(produceTroopReq);
		OnlineClient_LocalResponse_ProduceTroop(produceTroopReq);
	}
    
	/// <summary>
	/// Adds one item per transporter that is built, has troop data and a soldier type, and has
	/// MaxSoldierNum below its capacity. The amount requested is capacity minus MaxSoldierNum.
	/// Example: capacity 20 and MaxSoldierNum 12 request 8. Nothing is sent when no transporter
	/// qualifies.
	/// </summary>
	public void OnlineRequest_Home_ProduceAllTroops(bool bBuyMissingResources = false)
	{
		CSProduceTroopReq produceTroopReq = new CSProduceTroopReq();
		produceTroopReq.instant_finish = false;
		produceTroopReq.buy_missing_res = bBuyMissingResources;

		foreach (TransporterInfo transporterInfo in DataManager.Instance.GetTransporterInfoList())
		{
			// 船未建造时不产兵
			if (UnitManager.Instance.IsTransporterUnderConstruction(transporterInfo.TransporterIndex))
			{
				continue;
			}
            
			// 空船不产兵
			if (transporterInfo.TroopData == null)
			{
				continue;
			}

			// 兵种未指定不产兵
			if ((int)(transporterInfo.TroopData.SoldierType) == 0)
			{
				continue;
			}

			// 兵容量与船满截断
			int prodNum = OperationUtil.GetSoldierCapacityForTransporter(UnitDataAccessProxy.GetTransporterLevel(transporterInfo.TransporterIndex), transporterInfo.TroopData.SoldierType);
			if (transporterInfo.TroopData.MaxSoldierNum < prodNum)
			{
				CSProduceTroopReqItem troopItem = new CSProduceTroopReqItem();
				troopItem.boat_index = transporterInfo.TransporterIndex;
				troopItem.change = false;
				troopItem.data = (int)(transporterInfo.TroopData.SoldierType);
				troopItem.prod_num = prodNum - transporterInfo.TroopData.MaxSoldierNum;
				troopItem.is_hero = transporterInfo.TroopData.IsHero;

				produceTroopReq.prods.Add(troopItem);
			}
		}
        
		if (produceTroopReq.prods.Count > 0)
		{
			networkManager.Request_Home_ProduceTroop(produceTroopReq);
			OnlineClient_LocalResponse_ProduceTroop(produceTroopReq);
		}
	}

	/// <summary>
	/// Cancel and instant finish share this request; only the end method differs.
	/// </summary>
	public void OnlineRequest_Home_EndProduceTroop(int transporterIndex, bool isCancel)
	{
		CSEndProduceTroopReq end = new CSEndProduceTroopReq();
		end.boat_indexs.Add(transporterIndex);
		if (isCancel)
		{
			end.end_method = (int)(ECSTroopProductionEndMethod.CS_TROOP_END_CANCEL);
		}
		else
		{
			end.end_method = (int)(ECSTroopProductionEndMethod.CS_TROOP_END_INSTANT);
		}

		networkManager.Request_Home_EndProduceTroop(end);
		OnlineClient_LocalResponse_EndProduceTroop(end);
	}

	/// <summary>
	/// Puts every transporter that is training into one instant-finish request. Nothing is sent
	/// when none is training.
	/// </summary>
	public void OnlineRequest_Home_InstantFinishAllTroop()
	{
		CSEndProduceTroopReq end = new CSEndProduceTroopReq();
		end.end_method = (int)(ECSTroopProductionEndMethod.CS_TROOP_END_INSTANT);
		foreach (TransporterInfo transporterInfo in DataManager.Instance.GetTransporterInfoList())
		{
			if (transporterInfo.TroopData != null && transporterInfo.TroopData.IsTraining)
			{
				end.boat_indexs.Add(transporterInfo.TransporterIndex);
			}
		}

		if (end.boat_indexs.Count > 0)
		{
			networkManager.Request_Home_EndProduceTroop(end);
			OnlineClient_LocalResponse_EndProduceTroop(end);
		}
	}

	public void OnlineRequest_Home_Research(int researchItemID, int level, bool isInstant, bool bBuyResources = false)
	{
		CSResearchReq researchUpgradeReq = new CSResearchReq();
		researchUpgradeReq.data = researchItemID;
		researchUpgradeReq.lvl = level;
		researchUpgradeReq.instant_finish = isInstant;
		researchUpgradeReq.buy_missing_res = bBuyResources;
		networkManager.Request_Home_Research(researchUpgradeReq);
		OnlineClient_LocalResponse_Research(researchUpgradeReq);
	}

	/// <summary>
	/// Uses the troop production end-method values for both cancel and instant finish of research.
	/// </summary>
	public void OnlineRequest_Home_EndResearch(int researchItemID, bool isCancel)
	{
		CSEndResearchReq endResearchReq = new CSEndResearchReq();
		endResearchReq.data = researchItemID;
		if (isCancel)
		{
			endResearchReq.end_method = (int)(ECSTroopProductionEndMethod.CS_TROOP_END_CANCEL);
		}
		else
		{
			endResearchReq.end_method = (int)(ECSTroopProductionEndMethod.CS_TROOP_END_INSTANT);
		}
		networkManager.Request_Home_EndResearch(endResearchReq);
		OnlineClient_LocalResponse_EndResearch(endResearchReq);
	}

	public void OnlineRequest_Home_EnhanceStatue()
	{
		CSEnhanceStatueReq enhance = new CSEnhanceStatueReq();
		networkManager.Request_Home_EnhanceStatue(enhance);
	}

	public void OnlineRequest_Home_ReclaimStatue()
	{
		CSReclaimStatueReq reclaim = new CSReclaimStatueReq();
		networkManager.Request_Home_ReclaimStatue(reclaim);
	}

	public void OnlineRequest_Home_LoadVictoryPoint()
	{
		CSLoadVictoryPointReq load = new CSLoadVictoryPointReq();
		networkManager.Request_Home_LoadVictoryPoint(load);
	}
	/// <summary>
	/// The outpost key comes from the current battle info and may be null.
	/// </summary>
	public void OnlineRequest_Outpost_Arrange(int unitData, int unituniqueIndex, int unitX, int unitY, int islandsID)
	{
		CSResBaseArrangeReq arrangeReq = new CSResBaseArrangeReq();
		CSHomeUnit temp = new CSHomeUnit();
		temp.data = unitData;
		temp.build_index = unituniqueIndex;
		temp.x = unitX;
		temp.y = unitY;
		arrangeReq.move_units.Add(temp);
		arrangeReq.resbase_key = this.GetCurrentOutpostIslandKey();
		arrangeReq.island_id = islandsID;

		networkManager.Request_Outpost_Arrange(arrangeReq);
	}

	public void OnlineRequest_Outpost_RemoveObstacle(int unitData, int unitX, int unitY, bool buyMissingResource)
	{
		CSResBaseRemoveObstacleReq data = new CSResBaseRemoveObstacleReq();
		data.data = unitData;
		data.x = unitX;
		data.y = unitY;
		data.buy_missing_res = buyMissingResource;
		data.resbase_key = this.GetCurrentOutpostIslandKey();
		networkManager.Request_Outpost_RemoveObstacle(data);
		this.OnlineClient_LocalResponse_OutPostRemoveObstacle(data);
	}

	/// <summary>
	/// Default mail fetch asks for both system and security mail.
	/// </summary>
	public void OnlineRequest_Home_GetMailList()
	{
		List<int> mailTypes = new List<int>();
		mailTypes.Add((int)msg.MailType.CS_MAIL_TYPE_SYSTEM);
		mailTypes.Add((int)msg.MailType.CS_MAIL_TYPE_SECURITY);
		OnlineRequest_Home_GetMailList(mailTypes);
	}

	public void OnlineRequest_Home_GetSystemMailList()
	{
		List<int> mailTypes = new List<int>();
		mailTypes.Add((int)msg.MailType.CS_MAIL_TYPE_SYSTEM);
		OnlineRequest_Home_GetMailList(mailTypes);
	}

	public void OnlineRequest_Home_GetMailList(List<int> mailTypes)
	{
		CSGetMailListReq data = new CSGetMailListReq();
		data.mail_types.AddRange(mailTypes);	
		networkManager.Request_Home_GetMailList(data);
	}

	public void OnlineRequest_Home_SendMail()
	{
		SendMailsReq data = new SendMailsReq();
		networkManager.Request_Home_SendMail(data);
	}

	public void OnlineRequest_Home_ReadMail(List<int> mailIDs, int mailType)
	{
		CSReadMailsReq data = new CSReadMailsReq();
		data.del_flg = 0;
		data.indexs.AddRange(mailIDs);
		data.mail_type = mailType;
		networkManager.Request_Home_ReadMail(data);
	}

	public void OnlineRequest_Home_GetBagInfo()
	{
		CSBagInfoReq data = new CSBagInfoReq();
		networkManager.Requset_Home_BagInfo(data);
	}

	public void OnlineRequest_Home_BuyCurrency()
	{
		CSBagCurrencyBuyReq data = new CSBagCurrencyBuyReq();
		networkManager.Requset_Home_BuyCurrency(data);
	}
	/// <summary>
	/// Sends the sale and applies the predicted bag change at once.
	/// </summary>
	public void OnlineRequest_Home_SellProp(int propID, int propNum)
	{
		CSSalePropReq data = new CSSalePropReq();
		data.propid = propID;
		data.num = propNum;

		networkManager.Requset_Home_SellProp(data);
		LocalResponse_Bag_SaleProp(data);
	}

	public void OnlineRequest_Home_GetStamina()
	{
		GetStaminaReq data = new GetStaminaReq();
		networkManager.Request_Home_GetStamina(data);
	}

	public void OnlineRequest_Home_BuyStamina()
	{
		BuyStaminaReq data = new BuyStaminaReq();
		networkManager.Request_Home_BuyStamina(data);
		OnlineClient_LocalResponse_BuyStamina(data);
	}

	public void OnlineRequest_Home_AllOfficersInfo()
	{
		CSHeroInfoReq data = new CSHeroInfoReq();
		networkManager.Request_RecruitOfficersInfo(data);
	}

	public void OnlineRequest_Home_OneRecruitOfficerInfo(int officerIntID)
	{
		CSRecruitHeroReq data = new CSRecruitHeroReq();
		data.hero_data = officerIntID;
		networkManager.Request_OneOfficerInfo(data);
	}

	public void OnlineRequest_Home_UpgradeHeroLevel(HeroInfo internalHeroInfo)
	{
		CSHeroUpgradeLvlReq data = new CSHeroUpgradeLvlReq();
		data.data = internalHeroInfo.ID;
		data.lvl = internalHeroInfo.Level;
		networkManager.Requset_Home_HeroUpgradeLv(data);
	}

	/// <summary>
	/// Sends the current star level, then reuses the same request object to carry the predicted
	/// result to the local response. It sets star + 1 and adds a bag update holding the remaining
	/// counts, not the costs. Costs are looked up at the current star level. Example: 30 soul
	/// pieces with a cost of 20 gives num 10.
	/// </summary>
	public void OnlineRequest_Home_UpgradeHeroStar(HeroInfo internalHeroInfo)
	{
		CSHeroUpgradeStarReq data = new CSHeroUpgradeStarReq();
		data.data = internalHeroInfo.ID;
		data.star = internalHeroInfo.StarLevel;
		networkManager.Request_Home_HeroUpgradeStar(data);

		data.star++;
		data.bag_update = new CSBagUpdate();
		string costPieceKey = internalHeroInfo.HeroStarData.GetUpgradeCostSoulName();
		string costItemKey = internalHeroInfo.HeroStarData.GetUpgradeCostStarEquipName(internalHeroInfo.StarLevel);
		int costPieceNum = internalHeroInfo.HeroStarData.GetUpgradeCostSoulNum(internalHeroInfo.StarLevel);
		int costItemNum = internalHeroInfo.HeroStarData.GetUpgradeCostStarEquipNum(internalHeroInfo.StarLevel);
		int currentCostItemNum = DataManager.Instance.PlayerBagData.GetPropInfo((int)LogicalTypes.PropNameToPropID(costItemKey)).propCount;
		int currentCostPropNum = DataManager.Instance.PlayerBagData.GetPropInfo((int)LogicalTypes.PropNameToPropID(costPieceKey)).propCount;

		//Cost Officer Piece
		BagItemDelta costPiece = new BagItemDelta();
		costPiece.data = (int)LogicalTypes.PropNameToPropID(costPieceKey);
		costPiece.num = (currentCostPropNum - costPieceNum);

		//Cost Star Level Item
		BagItemDelta costItem = new BagItemDelta();
		costItem.data = (int)LogicalTypes.PropNameToPropID(costItemKey);
		costItem.num = (currentCostItemNum - costItemNum);

		data.bag_update.item_deltas.Add(costPiece);
		data.bag_update.item_deltas.Add(costItem);
		OnlineClient_LocalResponse_HeroUpgradeStar(data);
	}

	public void OnlineRequest_Home_HistroyLotteryInfo()
	{
		CSLotteryInfoReq data = new CSLotteryInfoReq();
		networkManager.Request_LotteryHistoryInfo(data);
	}

	/// <summary>
	/// After sending, the chosen draw options are kept in lotteryData.
	/// </summary>
	public void OnlineRequest_Home_GetLotteryResult(int isFree, int oneOrTen, int currencyOrDiamond)
	{
		CSLotteryReq data = new CSLotteryReq();
		data.IsFree = isFree;
		data.OneOrTen = oneOrTen;
		data.CurrencyOrDiamond = currencyOrDiamond;
		networkManager.Request_GetLotteryResult(data);
		DataManager.Instance.lotteryData.isFree = isFree;
		DataManager.Instance.lotteryData.oneOrTen = oneOrTen;
		DataManager.Instance.lotteryData.currencyOrDiamond = currencyOrDiamond;
	}

	/// <summary>
	/// Cancels the building's scheduled notification before the speed-up request.
	/// </summary>
	public void OnlineRequest_Home_SpeedUpCreateBuilding(int buildingId, int buildingIndex, int speedUpTime)
	{
		NotificationManager.Instance.CancelBuildingNotification(buildingId, buildingIndex);
		// create CSSpeedUpBuildReq
		CSSpeedUpCreateBuildingReq speedUpCreateBuildingReq = new CSSpeedUpCreateBuildingReq();
		speedUpCreateBuildingReq.data = buildingId;
		speedUpCreateBuildingReq.build_index = buildingIndex;
		speedUpCreateBuildingReq.use_speedup_seconds = speedUpTime;
		// send msg
		networkManager.Request_Home_SpeedUpCreateBuilding(speedUpCreateBuildingReq);
		OnlineClient_LocalResponse_SpeedUpCreateBuilding(speedUpCreateBuildingReq);
	}

	public void OnlineRequest_Home_SpeedUpUpgradeBuilding(int buildingId, int buildingIndex, int speedUpTime)
	{
		NotificationManager.Instance.CancelBuildingNotification(buildingId, buildingIndex);
		// create CSSpeedUpBuildReq
		CSSpeedUpUpgradeBuildingReq speedUpUpgradeBuildingReq = new CSSpeedUpUpgradeBuildingReq();
		speedUpUpgradeBuildingReq.data = buildingId;
		speedUpUpgradeBuildingReq.build_index = buildingIndex;
		speedUpUpgradeBuildingReq.use_speedup_seconds = speedUpTime;
		// send msg
		networkManager.Request_Home_SpeedUpUpgradeBuilding(speedUpUpgradeBuildingReq);
		OnlineClient_LocalResponse_SpeedUpUpgradeBuilding(speedUpUpgradeBuildingReq);
	}

	public void OnlineRequest_Home_SpeedUpResearch(int researchId, int speedUpTime)
	{
		CSSpeedUpResearchReq speedUpResearchReq = new CSSpeedUpResearchReq();
		speedUpResearchReq.data = researchId;
		speedUpResearchReq.use_speedup_seconds = speedUpTime;
		networkManager.Request_Home_SpeedUpResearch(speedUpResearchReq);
		OnlineClient_LocalResponse_SpeedUpResearch(speedUpResearchReq);
	}

	public void OnlineRequest_Home_SpeedUpProduceTroop(int transporterIndex)
	{
		CSSpeedUpProduceTroopReq speedUpProduceTroopReq = new CSSpeedUpProduceTroopReq();
		speedUpProduceTroopReq.boat_indexs.Add(transporterIndex);
		networkManager.Request_Home_SpeedUpProduceTroop(speedUpProduceTroopReq);
		OnlineClient_LocalResponse_SpeedUpProduceTroop(speedUpProduceTroopReq);
	}

	/// <summary>
	/// Spends the free troop speed-up budget boat by boat. A training boat is added when it still
	/// has time left and the budget is positive; its remaining seconds are then subtracted, and the
	/// loop stops once the budget is used up. Example: a budget of 600 with boats needing 400 and
	/// 300 adds both and ends at -100. The request is sent whenever the transporter list is not
	/// empty.
	/// </summary>
	public void OnlineRequest_Home_SpeedUpProduceAllTroop()
	{
		CSSpeedUpProduceTroopReq speedUpProduceTroopReq = new CSSpeedUpProduceTroopReq();
		int leftTime = DataManager.Instance.playerProfile.TroopFreeSpeedUpTimeLeft;

		List<TransporterInfo> transporterInfoList = DataManager.Instance.GetTransporterInfoList();
		if (null != transporterInfoList && transporterInfoList.Count > 0)
		{
			for (int i = 0; i < transporterInfoList.Count; ++i)
			{
				TransporterInfo transporterInfo = transporterInfoList[i];
				if (null != transporterInfo && null != transporterInfo.TroopData)
				{
					if (transporterInfo.TroopData.IsTraining)
					{
						uint serverTime = Instance.GetServerTime();
						uint endTime = transporterInfo.TroopData.TrainEndTime;
						// The subtraction runs in uint. A finish time slightly in the past wraps
						// to a large value, which casts back to a negative int and fails the
						// trainSeconds > 0 test.
						int trainSeconds = (int)(endTime - serverTime);
						if (trainSeconds > 0 && leftTime > 0)
						{
							speedUpProduceTroopReq.boat_indexs.Add(transporterInfo.TransporterIndex);
                        
							leftTime -= trainSeconds;
							if (leftTime <= 0)
							{
								break;
							}
						}
					}
				}
			}

			networkManager.Request_Home_SpeedUpProduceTroop(speedUpProduceTroopReq);
			OnlineClient_LocalResponse_SpeedUpProduceTroop(speedUpProduceTroopReq);
		}
	}

	// Arrange both in home island and  outpost island
	public void OnlineRequest_Arrange(int unitData, int unituniqueIndex, int unitX, int unitY)
	{
		// The home island is checked first. A map that is neither home nor an outpost sends
		// nothing.
		bool bIsOutpost = this.CurrentMapIsOutpost();
		bool bIsHomeIsland = (LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_HOME);
		if (bIsHomeIsland)
		{
			this.OnlineRequest_Home_ArrangeHome(unitData, unituniqueIndex, unitX, unitY);
		}
        else
        {
            if (bIsOutpost)
            {
                this.OnlineRequest_Outpost_Arrange(unitData, unituniqueIndex, unitX, unitY, LogicalWorld.Instance.CurrentMapID);
            }
        }
	}

	/// <summary>
	/// Uses the same home-then-outpost dispatch as OnlineRequest_Arrange.
	/// </summary>
	public void OnlineRequest_RemoveObstacle(int unitData, int unitX, int unitY, bool buyMissingResource)
	{
		bool bIsOutpost = this.CurrentMapIsOutpost();
		bool bIsHomeIsland = (LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_HOME);
		if (bIsHomeIsland)
		{
			this.OnlineRequest_Home_RemoveObstacle(unitData, unitX, unitY, buyMissingResource);
		}
		else
			if (bIsOutpost)
			{
				this.OnlineRequest_Outpost_RemoveObstacle(unitData, unitX, unitY, buyMissingResource);
			}
	}

	/// <summary>
	/// Returns null when there is no current battle info or no island info.
	/// </summary>
	public byte[] GetCurrentOutpostIslandKey()
	{
		LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();
		return (battleInfo != null && battleInfo.IslandInfo != null) ? battleInfo.ResourceIslandKey : null;
	}

	/// <summary>
	/// Both outpost checks return false when battle info or island info is missing.
	/// </summary>
	public bool CurrentMapIsMyOutpost()
	{
		LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();
		return (battleInfo != null && battleInfo.IslandInfo != null) ? battleInfo.IslandInfo.IsMyOutPost() : false;
	}

	public bool CurrentMapIsOutpost()
	{
		LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();
		return (battleInfo != null && battleInfo.IslandInfo != null) ? battleInfo.IslandInfo.IsOutPost() : false;
    }
	
    public void OnlineRequest_Home_AssembleBook(int newBookID)
	{
		CSBookAssembleReq data = new CSBookAssembleReq();
		data.book_data = newBookID;
		networkManager.Request_Home_AssembleBook(data);
		OnlineClient_LocalResponse_AssembleBook(data);
	}

	public void OnlineRequest_Home_LearnBook(int heroID, int pos, int bookType, int bookLvl)
	{
		CSBookLearnReq data = new CSBookLearnReq();
		data.hero_data = heroID;
		data.book_pos = pos;
		data.book_type = bookType;
		data.book_level = bookLvl;
		networkManager.Request_Home_LearnBook(data);
		OnlineClient_LocalResponse_LearnBook(data);
	}
	#endregion

	#region Response Callback

	/// <summary>
	/// On failure, asks for a resync of resources and buildings before raising the fail event. On
	/// success, updates each mine's collect info. Balances are overwritten only when
	/// CheckResourceConsistency returns false, that is when the reply matches the last prediction's
	/// sequence ID and its balances differ from the client's.
	/// </summary>
	public void OnlineResponse_Home_CollectMine(CSCollectMineRes data)
	{
		if (data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			OnlineRequest_Home_SyncResourceCollectInfo();
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("CollectMine Failed! Result:{0}", data.result));
			}
			return;
		}

		foreach (CSCollectMineItem item in data.collect_mines)
		{
			Building.UpdateResourceCollectInfo(item.data, item.build_index, item.uncollect_num, data.mine_collect_time, data.mine_display_time);
		}

		if (!CheckResourceConsistency(data.res_updates))
		{
			DataManager.Instance.UpdateResource(data.res_updates);
		}
	}

	/// <summary>
	/// Success reconciles resources; failure only raises the fail event. The log line is written in
	/// both cases.
	/// </summary>
	public void OnlineResponse_Home_RemoveObstacle(CSRemoveObstacleRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if (data.res_updates != null)
			{
				if (!CheckResourceConsistency(data.res_updates))
				{
					DataManager.Instance.UpdateResource(data.res_updates);
				}
			}
		}
		else
		{
			CheckNofityServerError(string.Format("RemoveObstacle Failed! Result:{0}", data.result));
		}

		WICore.InternalLog(string.Format("Response RemoveObstacle data {0}, result {1}", data.data, data.result));
	}

	public void OnlineResponse_Home_ArrangeHome(CSArrangeHomeRes data)
	{
		if (data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			// Do nothing
		}
	}

	/// <summary>
	/// Applies a full home load only when the tutorial is not at its replay step and the player is
	/// still on the home map. The map is translated from the reply, loaded with the island's
	/// terrain and started in Operate mode. Then research, heroes, troops, profile, free speed-ups,
	/// resources and payment stats are initialised. Last, follow-up requests go out in this order:
	/// bag (whose reply requests officers), stamina, league awards and survey.
	/// </summary>
	public void OnlineResponse_Home_LoadHome(CSLoadHomeRes data)
	{
		//Do nothing if tutorial
		if (OnlineResponse_Home_LoadHome_CheckTutorial())
			return;

		if (LogicalWorld.Instance.CurrentMapID != WorldMapStore.MAPID_HOME)
		{
			//No longer in home!
			return;
		}

		Instance.UpdateServerDailyCountNextResetTime(data.daily_count_next_reset_time);

		//Load WorldMapData
		LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(false);

		if (data.home_map_info != null)
		{
			LogicalNaviGrid.Instance.BaseGridWidthForCurrentIsland = LogicalNaviGrid.GridStepFixedTo60;
			LogicalNaviGrid.Instance.BaseGridHeightForCurrentIsland = LogicalNaviGrid.GridStepFixedTo60;
			LogicalWorld.Instance.PendingPreferredGameMode = EGameMode.Operate;
			LogicalWorld.Instance.PendingMapID = -1;
            LogicalMap logicalMapData = LogicalMapLoader.Instance.TranslateFromPBData(data.home_map_info);

            LogicalMapLoader.Instance.LoadMapFromJson(GamePathDefine_Map.CONST_STRING_JASONSTRINGMARK, 
                LogicalWorld.Instance.GetTerrainFile(LogicalWorld.Instance.CurrentMapID),logicalMapData);

            LogicalWorld.Instance.SavePlayerBuildingList(GamePathDefine_Map.CONST_STRING_JASONSTRINGMARK, logicalMapData);

			LogicalWorld.Instance.Game.StartMatch(EGameMode.Operate);
			LogicalMapLoader.Instance.SetupInGameEditor(string.Empty);
		}
		else
		{
			WICore.GeneralError("OnlineResponse_Home_LoadHome, data.home_map_info == null !");
		}

		DataManager.Instance.InitResearchInfoList(data.researchs);
		DataManager.Instance.InitHeroInfoList(data.heros);
		DataManager.Instance.InitTransporterInfoList(data.troops);
		DataManager.Instance.InitializePlayerProfile(data.nickname, data.portait_url, data.exp, data.victory_point, data.npc_matchmaking_score, data.resbase_matchmaking_score);
		DataManager.Instance.UpdateFreeSpeedUpTime(data.building_speedup, data.research_speedup, data.troop_speedup);
		// Diamond query errors are checked before resources are initialised. Recharge stats are
		// read only from the Diamond entry.
		if (data.ress != null && data.ress.Count > 0)
		{
			CheckQueryDiamondFailed(data);

			DataManager.Instance.IntializePlayerResource(data.ress);
			//Update Diamond Payment infomation
			for (int i = 0; i < data.ress.Count; ++i)
			{
				if ((int)EResourceType.Diamond == data.ress[i].res_type)
				{
					UpdatePaymentInfo(data.ress[i].recharge_stat);
				}
			}
		}
		DataManager.Instance.InitializeNextBuildingIndex(data.next_build_index);
		DataManager.Instance.NotifyLoadHomeFinished();

		//Next Step! Load CSBagInfoReq
		OnlineRequest_Home_GetBagInfo();

		//Next Step! Get Stamina
		OnlineRequest_Home_GetStamina();

		// get league award info
		OnlineRequest_League_GetAwardInfo();

		// request if has survey
		OnlineRequest_Home_SurveyLoad();
	}

	/// <summary>
	/// On success, schedules a construction notification for the build time and sets the mine
	/// collect times to the build end time. Construction details are stored only when the two times
	/// are not both 0 and differ, which means the building is still under construction. Failure
	/// reloads every home section and raises the fail event.
	/// </summary>
	public void OnlineResponse_Home_CreateBuilding(CSCreateBuildingRes data)
	{
		if (data != null && data.result == (int)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			// Example: start 1000 and end 1600 give a 600-second notification.
			int buildTime = (int)(data.build_end_time - data.build_start_time);
			NotificationManager.Instance.SendBuildingConstructionNotification(data.data, (int)data.build_index, buildTime);

			// apply and schedule mine change
			Building.UpdateResourceCollectInfo(data.data, data.build_index, 0, data.build_end_time, data.build_end_time);

			if (data.build_start_time != 0 || data.build_end_time != 0)
			{
				if (data.build_start_time != data.build_end_time)
				{
					BuildingOperationInfo temp = new BuildingOperationInfo();
					temp.data = data.data;
					temp.index = data.build_index;
					temp.lvl = (int)data.lvl;
					temp.x = data.x;
					temp.y = data.y;
					temp.start_Time = data.build_start_time;
					temp.end_Time = data.build_end_time;
					temp.TransporterIndex = data.boat_index;
					temp.total_Time = data.build_time_len;
					DataManager.Instance.UpdateCreateBuildingInfo(temp);
				}
			}

			if (!CheckResourceConsistency(data.res_updates))
			{
				DataManager.Instance.UpdateResource(data.res_updates);
			}
		}
		else
		{   
			//Unable to respond, reload home info.			
 			Instance.OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_all);
			//Notify for create building error
			CheckNofityServerError(string.Format("CreateBuilding Failed! Result:{0}", data.result));
		}
	}

	/// <summary>
	/// While isConcurrentOperation is set, resource reconciliation is skipped, because a queued
	/// operation has already applied its predicted cost locally.
	/// </summary>
	public void OnlineResponse_Home_EndCreateBuilding(CSEndCreateBuildingRes data)
	{
		if (data != null && data.result == (int)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			Building.UpdateResourceCollectInfo(data.data, data.build_index, data.mine_uncollect_num, data.mine_collect_time, data.mine_display_time);

			BuildingOperationInfo temp = new BuildingOperationInfo();
			temp.data = data.data;
			temp.index = data.build_index;
			temp.endType = (EndOperateBuildingType)(data.end_method);
			DataManager.Instance.UpdateCreateBuildingInfo(temp, true);

			if (!isConcurrentOperation)
			{
				if (!CheckResourceConsistency(data.res_updates))
				{
					DataManager.Instance.UpdateResource(data.res_updates);
				}
			}
		}
		else
		{
			//Unable to respond, reload home info.		
			Instance.OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_all);
			//Notify for finish create building error
			CheckNofityServerError(string.Format("EndCreateBuilding Failed! Result:{0}", data.result));
		}
	}

	/// <summary>
	/// The notification is for level lvl + 1. A non-zero upgrade_end_time is used for the mine
	/// timing; otherwise the mine's own collect times are used. Upgrade details are stored only
	/// when either time is non-zero.
	/// </summary>
	public void OnlineResponse_Home_UpgradeBuilding(CSUpgradeBuildingRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			// Example: start 2000 and end 2900 give a 900-second notification.
			int upgradeTime = (int)(data.upgrade_end_time - data.upgrade_start_time);
			// send notification to notify player building upgrade finished
			NotificationManager.Instance.SendBuildingUpgradeNotification(data.data, (int)data.build_index, (int)(data.lvl + 1), upgradeTime);
			// apply and schedule mine change
			if (data.upgrade_end_time != 0)
			{
				Building.UpdateResourceCollectInfo(data.data, data.build_index, data.mine_uncollect_num,	data.upgrade_end_time, data.upgrade_end_time);
			}
			else
			{
				Building.UpdateResourceCollectInfo(data.data, data.build_index, data.mine_uncollect_num, 
                    data.mine_collect_time, data.mine_display_time);
			}

			if (data.upgrade_start_time != 0 || data.upgrade_end_time != 0)
			{
				BuildingOperationInfo temp = new BuildingOperationInfo();
				temp.data = data.data;
				temp.index = data.build_index;
				temp.lvl = (int)data.lvl;
				temp.start_Time = data.upgrade_start_time;
				temp.end_Time = data.upgrade_end_time;
				temp.total_Time = data.upgrade_time_len;
				DataManager.Instance.UpdateUpgradeBuildingInfo(temp);
			}

			//Update resource
			if (!CheckResourceConsistency(data.res_updates))
			{
				DataManager.Instance.UpdateResource(data.res_updates);
			}
		}
		else
		{
			//Unable to respond, reload home info.			
 			Instance.OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_all);
			//Notify for create building error
			CheckNofityServerError(string.Format("UpgradeBuilding Failed! Result:{0}", data.result));

		}
	}

	/// <summary>
	/// Like the end-of-construction reply: reconciliation is skipped while isConcurrentOperation is
	/// set, and failure reloads all sections.
	/// </summary>
	public void OnlineResponse_Home_EndUpgradeBuilding(CSEndUpgradeBuildingRes data)
	{
		if (data != null && data.result == (int)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			Building.UpdateResourceCollectInfo(data.data, data.build_index, data.mine_uncollect_num, data.mine_collect_time, data.mine_display_time);

			BuildingOperationInfo temp = new BuildingOperationInfo();
			temp.data = data.data;
			temp.index = data.build_index;
			temp.lvl = (int)data.lvl;
			temp.endType = (EndOperateBuildingType)(data.end_method);
			DataManager.Instance.UpdateUpgradeBuildingInfo(temp, true);

			// update resource
			if (!isConcurrentOperation)
			{
				if (!CheckResourceConsistency(data.res_updates))
				{
					DataManager.Instance.UpdateResource(data.res_updates);
				}
			}
		}
		else
		{
			//Unable to respond, reload home info.			
 			Instance.OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_all);
			//Notify for finish upgrade building error
			CheckNofityServerError(string.Format("EndUpgradeBuilding Failed! Result:{0}", data.result));
		}
	}

	/// <summary>
	/// On success the server's troops go to the transporter list and resources are reconciled.
	/// Failure reloads all sections and raises the fail event.
	/// </summary>
	public void OnlineResponse_Home_ProduceTroop(CSProduceTroopRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			// update troop
			DataManager.Instance.UpdateTransporterInfoList(data.troops);

			// update resource
			if (!CheckResourceConsistency(data.res_updates))
			{
				DataManager.Instance.UpdateResource(data.res_updates);
			}
		}
		else
		{
			//Unable to respond, reload home info.			
 			OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_all);
			//Notify for produce troop error
			CheckNofityServerError(string.Format("ProduceTroop Failed! Result:{0}", data.result));

		}
	}

	public void OnlineResponse_Home_EndProduceTroop(CSEndProduceTroopRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			// update troop
			DataManager.Instance.UpdateTransporterInfoList(data.troops);

			// update resource
			if (!CheckResourceConsistency(data.res_updates))
			{
				DataManager.Instance.UpdateResource(data.res_updates);
			}
		}
		else
		{
			//Unable to respond, reload home info.			
 			OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_all);
			//Notify for finish produce troop error
			CheckNofityServerError(string.Format("EndProduceTroop Failed! Result:{0}", data.result));

		}
	}

	/// <summary>
	/// Failure handling runs only for a non-null reply.
	/// </summary>
	public void OnlineResponse_Home_Research(CSResearchRes data)
	{
		if (null != data)
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
			{
				// update research
				DataManager.Instance.UpdateResearchInfo(data.data, data.upgrade_start_time, data.upgrade_end_time, data.upgrade_time_len, data.lvl);

				// update resource
				if (!CheckResourceConsistency(data.res_updates))
				{
					DataManager.Instance.UpdateResource(data.res_updates);
				}
			}
			else
			{
				//Unable to respond, reload home info.			
 			OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_all);
				//Notify for research error
				CheckNofityServerError(string.Format("Research Failed! Result:{0}", data.result));
			}
		}
	}

	/// <summary>
	/// A finished research is stored at the reply's level, with all three times set to 0.
	/// </summary>
	public void OnlineResponse_Home_EndResearch(CSEndResearchRes data)
	{
		if (null != data)
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
			{
				// update research
				DataManager.Instance.UpdateResearchInfo(data.data, 0, 0, 0, data.lvl);

				// update resource
				if (!CheckResourceConsistency(data.res_updates))
				{
					DataManager.Instance.UpdateResource(data.res_updates);
				}
			}
			else
			{
				//Unable to respond, reload home info.			
 			OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_all);
				//Notify for end research error
				CheckNofityServerError(string.Format("EndResearch Failed! Result:{0}", data.result));
			}
		}
	}

	public void OnlineResponse_Home_EnhanceStatue(CSEnhanceStatueRes data)
	{
		// do nothing
	}

	public void OnlineResponse_Home_ReclaimStatue(CSReclaimStatueRes data)
	{
		// do nothing
	}

	public void OnlineResponse_Home_LoadVictoryPoint(CSLoadVictoryPointRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.InitializePlayerVictoryPoint(data.victory_point, data.npc_matchmaking_score, data.resbase_matchmaking_score);
			WICore.GeneralLog(string.Format("LoadVictoryPoint: victory {0}, npc match score {1}, outpost match score {2}",
				data.victory_point, data.npc_matchmaking_score, data.resbase_matchmaking_score));
		}
	}

	/// <summary>
	/// Only failure does anything here: it raises the fail event.
	/// </summary>
	public void OnlineResponse_Outpost_Arrange(CSResBaseArrangeRes data)
	{
		if (data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{ 
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("Outpost_Arrange Failed! Result:{0}, ID:{1};X:{2};Y:{3}",
					   data.result, lastArrangeOutPostBuilding.data, lastArrangeOutPostBuilding.x, lastArrangeOutPostBuilding.y));
			}
			return;
		} 
	}

	/// <summary>
	/// On success, removes the obstacle named in the reply and reconciles resources. Failure raises
	/// the fail event; the log line is written either way.
	/// </summary>
	public void OnlineResponse_Outpost_RemoveObstacle(CSResBaseRemoveObstacleRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{ 
            OperationUtil.RemoveObstacle(data.data, data.x, data.y);
            if (data.res_updates != null)
			{
				if (!CheckResourceConsistency(data.res_updates))
				{
					DataManager.Instance.UpdateResource(data.res_updates);
				}
			}
		}
		else
		{
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("Outpost_RemoveObstacle Failed! Result:{0}", data.result));
			}
		}

		WICore.InternalLog(string.Format("Response Outpost RemoveObstacle data {0}, result {1}", data.data, data.result));
	}

	/// <summary>
	/// On success, translates the upgraded outpost map and passes it with the new and upgraded
	/// units and the island level to the outpost controller.
	/// </summary>
	public void OnlineResponse_Outpost_Upgrade_Ntf(CSResBaseUpgradeNtf data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{ 
            LogicalMap outPostMap = LogicalMapLoader.Instance.TranslateFromPBData(data.map_info);
                 
            GUIOutpostController.NotifyUpgradedOutpostInfo(outPostMap,
				data.new_buildings, data.upgrade_buildings, data.upgrade_traps, data.island_level);
		}
		else
		{
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("Outpost_Upgrade_Ntf Failed! Result:{0}", data.result));
			}
		}

		WICore.InternalLog(string.Format("Response Outpost Upgrade Ntf result {0} map_info: {1}", data.result, data.map_info == null));
	}

	/// <summary>
	/// Routes each mail list by type to system or security storage, then notifies with false.
	/// NewMailsNtf notifies with true and handles system mail only.
	/// </summary>
	public void OnlineResponse_Home_GetMailList(CSGetMailListRes data)
	{
		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if (null != data.mail_lists)
			{
				for (int i = 0; i < data.mail_lists.Count; ++i)
				{
					if (data.mail_lists[i].mail_type == (int)msg.MailType.CS_MAIL_TYPE_SYSTEM)
					{
						DataManager.Instance.InitSystemMailList(data.mail_lists[i].mail_list);
					}
					if(data.mail_lists[i].mail_type == (int)msg.MailType.CS_MAIL_TYPE_SECURITY)
					{
						DataManager.Instance.InitSecurityMailList(data.mail_lists[i].mail_list);
					}
				}
			}
			DataManager.Instance.NotifyMailsReceived(false);

		}
		else
		{
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("GetMailList Failed! Result:{0}", data.result));
			}
		}
	}

	public void OnlineResponse_Home_SendMail(SendMailsRes data)
	{
		// do nothing
	}

	public void OnlineResponse_Home_ReadMail(CSReadMailsRes data)
	{
		if (data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			WICore.GeneralWarning("[Kit] OnlineResponse_Home_ReadMail. Server Failed Code: " + data.result);
			//Not necessary to notify error, client will auto sync
			OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_ress);
		}
	}
    
	public void OnlineResponse_Home_NewMailsNtf(CSMailPushNewMailReq data)
	{
		if (data.mail_list.mail_type == (int)msg.MailType.CS_MAIL_TYPE_SYSTEM)
		{
			DataManager.Instance.AppendSystemMailList(data.mail_list.mail_list);
			DataManager.Instance.NotifyMailsReceived(true);
		}
	}

	/// <summary>
	/// Storing the bag is followed by the officers request, which continues the chain started by
	/// the home load.
	/// </summary>
	public void OnlineResponse_Bag_GetBagInfo(CSBagInfoRes data)
	{
		if (null != data)
		{
			DataManager.Instance.InitPropInfoList(data);
			OnlineRequest_Home_AllOfficersInfo();
		}
	}

	/// <summary>
	/// The diamond balance is applied as an absolute value without animation and the bag currency
	/// is updated. Today's buy count is raised locally, and the multiple reaches the UI through an
	/// UpdateBuyCurrency event.
	/// </summary>
	public void OnlineResponse_Bag_BuyCurrency(CSBagCurrencyBuyRes data)
	{
		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			//Update Resource
			List <CSTxResUpdate> resList = new List<CSTxResUpdate>();
			CSTxResUpdate tempRes = new CSTxResUpdate();
			tempRes.res_type = (sbyte)EResourceType.Diamond;
			tempRes.res_balance = data.diamond_balance;
			resList.Add(tempRes);
			DataManager.Instance.UpdateResource(resList, false);
			//Update Currency
			DataManager.Instance.UpdateBagCurrency(data.currency);

			//Update today buy currency times in local
			DataManager.Instance.PlayerBagData.AddCurrencyBuyTimes();
			GUISystemEventObject systemEventObject = new GUISystemEventObject(GUISystemEventType.UpdateBuyCurrency);
			systemEventObject.SetAdditionalData((System.Object)data.multiple);
			DataManager.Instance.OnDispatchEvent(systemEventObject);

		}
	}

	public void OnlineResponse_Bag_UpdateBagInfo(CSUpdateBagNtf data)
	{
		if (null != data)
		{
			DataManager.Instance.UpdatePropInfoList(data.bagchange);
		}
	}

	public void OnlineResponse_Bag_SaleProp(CSSalePropRes data)
	{
		CSBagUpdate bagChange = new CSBagUpdate();
		bagChange.currency = data.currency;
		bagChange.currency_delta = data.currency_delta;
		BagItemDelta itemDelta = new BagItemDelta();
		itemDelta.data = data.propid;
		itemDelta.num = data.num;
		bagChange.item_deltas.Add(itemDelta);

		if (null != data)
		{
			DataManager.Instance.UpdatePropInfoList(bagChange);
		}
	}

	/// <summary>
	/// Failure raises the event and returns, so the later check only ever sees OK results. The same
	/// shape repeats in the stamina, officer and lottery replies below.
	/// </summary>
	public void OnlineResponse_Home_MiniWorldLoadInfo(CSMiniWorldLoadRes data)
	{
		if (data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("MiniWorldLoad Failed! Result:{0}", data.result));
			}
			return;
		}

		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.UpdateMiniWorldLoadInfo(data.islands);
		}
	}

	public void OnlineResponse_Home_MiniWorldAttack(CSMiniWorldAttackRes data)
	{
		if (data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("MiniWorldAttack Failed! Result:{0}", data.result));
			}
			return;
		}

		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.InitAttackDropItemList(data);
		}
	}

	/// <summary>
	/// The failure message adds a localised description of the stamina error code.
	/// </summary>
	public void OnlineResponse_Home_GetStamina(GetStaminaRes data)
	{
		if (data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("GetStamina Failed! Result:{0} ({1})", data.result, L10NUtil.GetStaminaErrorString(data.result)));
			}
			return;
		}

		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.UpdateStaminaData(data);
		}
	}

	public void OnlineResponse_Home_BuyStamina(BuyStaminaRes data)
	{
		if (data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("BuyStamina Failed! Result:{0}", data.result));
			}
			return;
		}

		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.UpdateStaminaData(data);
		}
	}

	public void OnlineResponse_Home_StaminaLevelUpNotify(StaminaLevelUpNotifyReq data)
	{
		if (null != data)
		{
			DataManager.Instance.UpdateStaminaData(data);
		}
	}

	public void OnlineResponse_Home_GetAllOfficersInfo(CSHeroInfoRes data)
	{
		if (null != data)
		{
			DataManager.Instance.InitAllOfficersInfo(data);
		}
	}

	public void OnlineResponse_Home_GetOneOfficerInfo(CSRecruitHeroRes data)
	{
		if (data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("GetOneOfficerInfo Failed! Result:{0}", data.result));
			}
			return;
		}

		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.UpdateOneRecruitOfficer(data);
		}
	}
	/// <summary>
	/// On success the bag takes the reply's update, replacing the counts predicted when the request
	/// was sent.
	/// </summary>
	public void OnlineResponse_Home_AssembleBook(CSBookAssembleRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.UpdatePropInfoList(data.bag_update);
		}
	}
    
	public void OnlineResponse_Home_LearnBook(CSBookLearnRes data)
	{
		WICore.GeneralLog(string.Format("OnlineResponse_Home_LearnBook. Result: {0}", data.result));
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.UpdateHeroTalentInfo(data.hero_data, data.book_pos, data.book_type, data.book_level);
			DataManager.Instance.UpdatePropInfoList(data.bag_update);
		}
	}

	/// <summary>
	/// On success the bag update and the officer rank from the reply are applied.
	/// </summary>
	public void OnlineResponse_Home_HeroUpgradeLv(CSHeroUpgradeLvlRes data)
	{		
		if (null != data &&data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.UpdatePropInfoList(data.bag_update);
			DataManager.Instance.officerData.UpdateOfficerRank(data.data, (int)data.lvl);
			WICore.InternalLog("Recieve UpgradeLv Response");
		}
	}

	public void OnlineResponse_Home_HeroUpgradeStar(CSHeroUpgradeStarRes data)
	{
		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.UpdatePropInfoList(data.bag_update);
			DataManager.Instance.officerData.UpdateOfficerStarLevel(data.data, data.star);
			WICore.InternalLog("Recieve UpgradeStar Response");
		}
	}
	
	public void OnlineResponse_Home_LotteryHistroyInfo(CSLotteryInfoRes data)
	{
		if (null != data)
		{
			DataManager.Instance.GetLotteryHistoryInfo(data);
		}
	}

	/// <summary>
	/// This reply names its field Result, with a capital R.
	/// </summary>
	public void OnlineResponse_Home_GetLotteryResult(CSLotteryRes data)
	{
		if (data.Result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("GetLotteryResult Failed! Result:{0}", data.Result));
			}
			return;
		}

		if (null != data && data.Result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.GetLotteryResult(data);
		}
	}

	/// <summary>
	/// A sped-up build that is still running (times not both 0 and different) is stored as an
	/// ongoing creation; otherwise it is stored as finished with endType InstantFinish. Mine times
	/// follow build_end_time when it is set. Only the building free speed-up is updated; the other
	/// two are passed as null. Example: start 1000 and end 1300 after the speed-up give a
	/// 300-second notification and an ongoing record.
	/// </summary>
	public void OnlineResponse_Home_SpeedUpCreateBuilding(CSSpeedUpCreateBuildingRes data)
	{
		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			int buildTime = (int)(data.building.build_end_time - data.building.build_start_time);
			if (buildTime > 0)
			{
				NotificationManager.Instance.SendBuildingConstructionNotification(data.data, (int)data.build_index, buildTime);
			}

			if ((data.building.build_start_time != 0 || data.building.build_end_time != 0)
				&& data.building.build_start_time != data.building.build_end_time)
			{
				BuildingOperationInfo temp = new BuildingOperationInfo();
				temp.operationType = BuildingOperateType.BOT_Create;
				temp.data = data.data;
				temp.x = data.building.x;
				temp.y = data.building.y;
				temp.index = data.build_index;
				temp.lvl = (int)data.building.lvl;
				temp.start_Time = data.building.build_start_time;
				temp.end_Time = data.building.build_end_time;
				temp.total_Time = data.building.build_time_len;
				temp.endType = EndOperateBuildingType.ECBT_None;
				temp.TransporterIndex = data.building.boat_index;
				DataManager.Instance.UpdateCreateBuildingInfo(temp);
			}
			else
			{
				BuildingOperationInfo temp = new BuildingOperationInfo();
				temp.operationType = BuildingOperateType.BOT_Create;
				temp.data = data.data;
				temp.x = data.building.x;
				temp.y = data.building.y;
				temp.index = data.build_index;
				temp.lvl = (int)data.building.lvl;
				temp.start_Time = data.building.build_start_time;
				temp.end_Time = data.building.build_end_time;
				temp.total_Time = data.building.build_time_len;
				temp.endType = EndOperateBuildingType.ECBT_InstantFinish;
				temp.TransporterIndex = data.building.boat_index;
				DataManager.Instance.UpdateCreateBuildingInfo(temp, true);
			}

			if(data.building.build_end_time == 0)
			{
				Building.UpdateResourceCollectInfo(data.data, data.build_index, data.building.mine_uncollect_num,	data.building.mine_collect_time, data.building.mine_display_time);				
			}
			else
			{
				Building.UpdateResourceCollectInfo(data.data, data.build_index, data.building.mine_uncollect_num,	data.building.build_end_time, data.building.build_end_time);
			}
			DataManager.Instance.UpdateFreeSpeedUpTime(data.building_speedup, null, null);
		}

		if (null != data && data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
 			Instance.OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_all);
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("OnlineResponse_Home_SpeedUpCreateBuilding Failed! Result:{0}", data.result));
			}
		}
	}

	/// <summary>
	/// Same flow as the sped-up creation, but for upgrades. The notification is for level lvl + 1,
	/// and the upgrade times are used throughout.
	/// </summary>
	public void OnlineResponse_Home_SpeedUpUpgradeBuilding(CSSpeedUpUpgradeBuildingRes data)
	{
		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			int buildTime = (int)(data.building.upgrade_end_time - data.building.upgrade_start_time);
			if (buildTime > 0)
			{
				NotificationManager.Instance.SendBuildingUpgradeNotification(data.data, (int)data.build_index, (int)(data.building.lvl + 1), buildTime);
			}

			if ((data.building.upgrade_start_time != 0 || data.building.upgrade_end_time != 0)
				&& data.building.upgrade_start_time != data.building.upgrade_end_time)
			{
				BuildingOperationInfo temp = new BuildingOperationInfo();
				temp.operationType = BuildingOperateType.BOT_Upgrade;
				temp.data = data.data;
				temp.x = data.building.x;
				temp.y = data.building.y;
				temp.index = data.build_index;
				temp.lvl = (int)data.building.lvl;
				temp.start_Time = data.building.upgrade_start_time;
				temp.end_Time = data.building.upgrade_end_time;
				temp.total_Time = data.building.upgrade_time_len;
				temp.endType = EndOperateBuildingType.ECBT_None;
				temp.TransporterIndex = data.building.boat_index;
				DataManager.Instance.UpdateUpgradeBuildingInfo(temp);
			}
			else
			{
				BuildingOperationInfo temp = new BuildingOperationInfo();
				temp.operationType = BuildingOperateType.BOT_Upgrade;
				temp.data = data.data;
				temp.x = data.building.x;
				temp.y = data.building.y;
				temp.index = data.build_index;
				temp.lvl = (int)data.building.lvl;
				temp.start_Time = data.building.upgrade_start_time;
				temp.end_Time = data.building.upgrade_end_time;
				temp.total_Time = data.building.upgrade_time_len;
				temp.endType = EndOperateBuildingType.ECBT_InstantFinish;
				temp.TransporterIndex = data.building.boat_index;
				DataManager.Instance.UpdateUpgradeBuildingInfo(temp, true);
			}

			if(data.building.upgrade_end_time == 0)
			{
				Building.UpdateResourceCollectInfo(data.data, data.build_index, data.building.mine_uncollect_num,
                    data.building.mine_collect_time, data.building.mine_display_time);				
			}
			else
			{
				Building.UpdateResourceCollectInfo(data.data, data.build_index, data.building.mine_uncollect_num, data.building.upgrade_end_time, data.building.upgrade_end_time);
			}
			DataManager.Instance.UpdateFreeSpeedUpTime(data.building_speedup, null, null);
		}

		if (null != data && data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
 			Instance.OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_all);
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("OnlineResponse_Home_SpeedUpUpgradeBuilding Failed! Result:{0}", data.result));
			}
		}
	}

	/// <summary>
	/// Success updates the research free speed-up and that research's timing. Failure reloads all
	/// sections and raises the fail event.
	/// </summary>
	public void OnlineResponse_Home_SpeedUpResearch(CSSpeedUpResearchRes data)
	{
		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.UpdateFreeSpeedUpTime(null, data.research_speedup, null);
			DataManager.Instance.UpdateResearchInfo(data.research.data, data.research.upgrade_start_time, data.research.upgrade_end_time, data.research.upgrade_time_len, data.research.lvl);
		}

		if (null != data && data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
 			Instance.OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_all);
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("OnlineResponse_Home_SpeedUpResearch Failed! Result:{0}", data.result));
			}
		}
	}

	/// <summary>
	/// Success updates the troop free speed-up and the transporters. Failure reloads all sections
	/// and raises the fail event.
	/// </summary>
	public void OnlineResponse_Home_SpeedUpProduceTroop(CSSpeedUpProduceTroopRes data)
	{
		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.UpdateFreeSpeedUpTime(null, null, data.troop_speedup);
			DataManager.Instance.UpdateTransporterInfoList(data.troops);
		}

		if (null != data && data.result != (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
 			Instance.OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_all);
			if (EventServerOperationFail != null)
			{
				EventServerOperationFail.Invoke(string.Format("OnlineResponse_Home_SpeedUpProduceTroop Failed! Result:{0}", data.result));
			}
		}
	}

	/// <summary>
	/// Starts the operation queued in ConcurrentOperatingInfo, always without instant finish and
	/// with the queued buy-missing-resources choice, then resets the queue so it runs only once.
	/// Any other operation type, or a null NewOperateBuilding, leaves the queue as it is.
	/// </summary>
	private void StartNewBuildingOperation()
	{
		ConcurrentOperatingInfo concurrentOpInfo = DataManager.Instance.GetConcurrentOpInfo();
		if (concurrentOpInfo != null)
		{
			switch (concurrentOpInfo.BuildingOpType)
			{
				case BuildingOperateType.BOT_Create:
					{
						if (concurrentOpInfo.NewOperateBuilding != null)
						{
							Instance.OnlineRequest_Home_CreateBuilding(concurrentOpInfo.NewOperateBuilding.data, concurrentOpInfo.NewOperateBuilding.x, concurrentOpInfo.NewOperateBuilding.y, false, concurrentOpInfo.BuyMissingResouce);
							concurrentOpInfo.Reset();
						}
					} break;
				case BuildingOperateType.BOT_Upgrade:
					{
						if (concurrentOpInfo.NewOperateBuilding != null)
						{
							Instance.OnlineRequest_Home_UpgradeBuilding(concurrentOpInfo.NewOperateBuilding.data, concurrentOpInfo.NewOperateBuilding.uniqueIndex, false, concurrentOpInfo.NewOperateBuilding.lvl, concurrentOpInfo.BuyMissingResouce);
							concurrentOpInfo.Reset();
						}
					}
					break;
			}
		}
	}

	/// <summary>
	/// True only when both an in-process and a queued building exist and the in-process building's
	/// unique index equals the given value. The callers pass a build index.
	/// </summary>
	private bool IsConcurrentOperation(int buildingId)
	{
		bool isConcurrentOp = false;
		ConcurrentOperatingInfo concurrentOpInfo = DataManager.Instance.GetConcurrentOpInfo();
		if (concurrentOpInfo != null && concurrentOpInfo.InProcessBuilding != null && concurrentOpInfo.NewOperateBuilding != null)
		{
			if (concurrentOpInfo.InProcessBuilding.uniqueIndex == buildingId)
			{
				isConcurrentOp = true;
			}
		}

		return isConcurrentOp;
	}

	public void OnlineRequest_Home_GetAnnouncement()
	{
		CSGetAnnouncementReq request = new CSGetAnnouncementReq();
		request.newest_time = 0;
		networkManager.Request_Home_GetAnnouncement(request);
	}

	public void OnlineResponse_Home_GetAnnouncement(CSGetAnnouncementRes data)
	{
		if (data.result == (int)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.AddSystemAnnouncements(data.announcements);
		}
	}

	public void OnlineResponse_Home_AnnouncementNtf(CSNotifyAnnouncementReq data)
	{
		if (null != data.announcement)
		{
			DataManager.Instance.AddSystemAnnouncementNtf(
				(int)data.announcement.type,
				data.announcement.title,
				data.announcement.content,
				data.announcement.release_time,
				data.announcement.maintain_time);
		}
	}

	/// <summary>
	/// The town hall level is sent with both the mall fetch and the mall refresh.
	/// </summary>
	public void OnlineRequest_Home_GetMall()
	{
		CSMallGetReq request = new CSMallGetReq();
		request.townhall_level = DataManager.Instance.GetTownHallLevel();
		networkManager.Request_Home_MallGet(request);
	}

	public void OnlineRequest_Home_RefreshMall()
	{
		CSMallRefreshReq request = new CSMallRefreshReq();
		request.townhall_level = DataManager.Instance.GetTownHallLevel();
		networkManager.Request_Home_MallRefresh(request);
	}

	public void OnlineRequest_Home_BuyCommodity(int commodityIndex)
	{
		CSMallBuyReq request = new CSMallBuyReq();
		request.commodity_index = commodityIndex;
		networkManager.Request_Home_MallBuy(request);
	}

	public void OnlineResponse_Home_GetMall(CSMallGetRes res)
	{
		if (res.result == (int)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.UpdateMallInfo(res.commodity_list, res.next_auto_refresh_time, res.refresh_times_cur_day);
		}
	}

	public void OnlineResponse_Home_RefreshMall(CSMallRefreshRes res)
	{
		if (res.result == (int)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.UpdateResource(res.res_update_list);
			DataManager.Instance.UpdateMallInfo(res.commodity_list, res.next_auto_refresh_time, res.refresh_times_cur_day);
		}
	}

	/// <summary>
	/// Success applies the new balances and replaces the mall list, the next refresh time and
	/// today's refresh count.
	/// </summary>
	public void OnlineResponse_Home_BuyCommodity(CSMallBuyRes res)
	{
		if (res.result == (int)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.UpdateResource(res.res_update_list);
			DataManager.Instance.UpdateMallInfo(res.commodity_list, res.next_auto_refresh_time, res.refresh_times_cur_day);
		}
	}

	public void OnlineRequest_Home_SurveyLoad()
	{
		CSFeedbackLoadReq request = new CSFeedbackLoadReq();
		networkManager.Request_Home_SurveyLoad(request);
	}

	/// <summary>
	/// Stores the next question ID only on CS_RESULT_OK.
	/// </summary>
	public void OnlineResponse_Home_SurveyLoad(CSFeedbackLoadRes data)
	{
		if (data.result == (int)CSSurveyErrCode.CS_RESULT_OK)
		{
			DataManager.Instance.SetCurSurveyID(data.next_question_id);
		}
	}

	/// <summary>
	/// The free-text answer is sent as UTF-8 bytes. A successful submit loads the next survey
	/// question.
	/// </summary>
	public void OnlineRequest_Home_SurveySubmit(int id, string selectionAnswer, string extendAnswer)
	{
		CSFeedbackSubmitReq request = new CSFeedbackSubmitReq();
		request.question_id = id;
		request.select_answer = selectionAnswer;

		byte[] utfExtendAnswer = System.Text.Encoding.UTF8.GetBytes(extendAnswer);
		request.extend_answer = utfExtendAnswer;
		networkManager.Request_Home_SurveySubmit(request);
	}

	public void OnlineResponse_Home_SurveySubmit(CSFeedbackSubmitRes data)
	{
		if (data.result == (int)CSSurveyErrCode.CS_RESULT_OK)
		{
			WICore.GeneralLog("[Kit] SurveySubmit Success");
			OnlineRequest_Home_SurveyLoad();
		}
	}

	public void OnlineRequest_Home_ReportRecharge(int diamondNum)
	{
		CSDiamondRechargeReportReq request = new CSDiamondRechargeReportReq();
		request.recharge_count = diamondNum;
		networkManager.Request_Home_ReportRecharge(request);
	}

	/// <summary>
	/// Success updates the first-payment records and dispatches RefreshPaymentInfo to the UI.
	/// </summary>
	public void OnlineResponse_Home_ReportRecharge(CSDiamondRechargeReportRes data)
	{
		if (data.result == (int)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			UpdatePaymentInfo(data.recharge_stat);
			GUISystemEventObject systemEventObject = new GUISystemEventObject(GUISystemEventType.RefreshPaymentInfo);
			DataManager.Instance.OnDispatchEvent(systemEventObject);
		}
	}

    /// <summary>
    /// Records each recharge entry, passing whether its times count is 0.
    /// </summary>
    private void UpdatePaymentInfo(List<DiamondRechargeStatistic> recharge_stat)
    {
        if (recharge_stat != null && recharge_stat.Count > 0)
        {
            for(int i=0;i<recharge_stat.Count;i++)
            {
                LogicalData.RecordFirstPayment(recharge_stat[i].recharge_count, recharge_stat[i].times == 0);
            }
        }
    }

	// Send Request to Partial update, param is the loadFlag, for detail use see:CSLoadHomeFlags
	public void OnlineRequest_Home_PartialUpdate(int loadFlag)
	{
		// Reason is PartialUpdate. The flags choose which sections the reply fills, and
		// OnlineResponse_Home_PartialUpdate applies them.
		CSLoadHomeReq loadHomeReq = new CSLoadHomeReq();
		loadHomeReq.reason = (int)ELoadHomeReason.PartialUpdate;
		loadHomeReq.load_flags = loadFlag;
		networkManager.Request_Home_LoadHome(loadHomeReq);
	}

	// 拉取同步资源采集信息
	public void OnlineRequest_Home_SyncResourceCollectInfo()
	{
		// Resource and building flags are combined with bitwise OR.
		CSLoadHomeReq loadHomeReq = new CSLoadHomeReq();
		loadHomeReq.reason = (int)ELoadHomeReason.SyncResourceCollectInfo;
		loadHomeReq.load_flags = (int)CSLoadHomeFlags.kCSLoadHomeFlag_ress | (int)CSLoadHomeFlags.kCSLoadHomeFlag_buildings;
		networkManager.Request_Home_LoadHome(loadHomeReq);
	}

	/// <summary>
	/// Ignored unless the game is in Operate mode. Each section is applied only when its flag is
	/// set in load_flags and its data is present. The next building index is applied only when
	/// above 0, and heroes only together with troops. Free speed-ups apply whenever any of the
	/// three is present, whatever the flags. Example: flags ress|buildings update balances and
	/// resync map units but leave profile, research and troops alone.
	/// </summary>
	public void OnlineResponse_Home_PartialUpdate(CSLoadHomeRes data)
	{
		WICore.GeneralLog("OnlineResponse_Home_PartialUpdate Called!");
		if (LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Operate)
		{//exited from operation mode, such as update to outpost mode,we should not update operate mode info;
			return;
		}

		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if ((data.load_flags & (int)CSLoadHomeFlags.kCSLoadHomeFlag_profile ) != 0)
			{
				DataManager.Instance.InitializePlayerProfile(data.nickname, data.portait_url, data.exp,data.victory_point, data.npc_matchmaking_score, data.resbase_matchmaking_score);
			}

			if ((data.load_flags & (int)CSLoadHomeFlags.kCSLoadHomeFlag_ress) != 0 && data.ress != null)
			{
				CheckQueryDiamondFailed(data);
				DataManager.Instance.IntializePlayerResource(data.ress);
			}

			if ((data.load_flags & (int)CSLoadHomeFlags.kCSLoadHomeFlag_buildings) != 0 && null != data.home_map_info)
			{
				if(data.next_build_index > 0)
				{
					DataManager.Instance.InitializeNextBuildingIndex(data.next_build_index);
				}

                var logicalMap = LogicalMapLoader.Instance.TranslateFromPBData(data.home_map_info);
                LogicalMapLoader.Instance.SynchronizeUnitsWithServer(logicalMap);
			}

			if ((data.load_flags & (int)CSLoadHomeFlags.kCSLoadHomeFlag_researchs) != 0 && null != data.researchs)
			{
				DataManager.Instance.UpdateResearchInfoList(data.researchs);
			}

			if ((data.load_flags & (int)CSLoadHomeFlags.kCSLoadHomeFlag_troops) != 0 && null != data.troops)
			{
				DataManager.Instance.InitTransporterInfoList(data.troops);
				if (data.heros != null)
				{
					DataManager.Instance.InitHeroInfoList(data.heros);
				}
			}

			if (null != data.building_speedup || null != data.research_speedup || null != data.troop_speedup)
			{
				DataManager.Instance.UpdateFreeSpeedUpTime(data.building_speedup, data.research_speedup, data.troop_speedup);
			}
		}
	}

	/// <summary>
	/// Handles only the resource and building sections. Map units are synchronised with the extra
	/// argument true.
	/// </summary>
	public void OnlineResponse_Home_SyncResourceCollectInfo(CSLoadHomeRes data)
	{
		WICore.GeneralLog("OnlineResponse_Home_SyncResourceCollectInfo Called!");
		if (LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Operate)
		{//exited from operation mode, such as update to outpost mode,we should not update operate mode info;
			return;
		}

		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if ((data.load_flags & (int)CSLoadHomeFlags.kCSLoadHomeFlag_ress) != 0 && data.ress != null)
			{
				CheckQueryDiamondFailed(data);
				DataManager.Instance.IntializePlayerResource(data.ress);
			}

			if ((data.load_flags & (int)CSLoadHomeFlags.kCSLoadHomeFlag_buildings) != 0 && null != data.home_map_info)
			{
                var logicalMap = LogicalMapLoader.Instance.TranslateFromPBData(data.home_map_info);
                LogicalMapLoader.Instance.SynchronizeUnitsWithServer(logicalMap, true);
			}
		}
	}

	/// <summary>
	/// Signals a failed diamond query when the Diamond entry has balance 0 and a non-zero
	/// diamond_errcode. The first such entry's code goes out with a QueryDiamondFailed event. A
	/// diamond balance above 0 is never treated as failed, whatever its code.
	/// </summary>
	private void CheckQueryDiamondFailed(CSLoadHomeRes data)
	{
		bool isQueryFailed = false;
		int errorCode = 0;
		if (data.ress != null)
		{
			for (int i = 0; i < data.ress.Count; ++i)
			{
				if (data.ress[i].res_type == (int)EResourceType.Diamond 
					&& data.ress[i].res_num == 0
					&& data.ress[i].diamond_errcode != 0)
				{
					errorCode = data.ress[i].diamond_errcode;
					isQueryFailed = true;
					break;
				}
			}
		}
		
		if (isQueryFailed)
		{
			GUISystemEventObject systemEventObject = new GUISystemEventObject(GUISystemEventType.QueryDiamondFailed);
			systemEventObject.SetAdditionalData((System.Object)errorCode);
			DataManager.Instance.OnDispatchEvent(systemEventObject);
		}
	}

	/// <summary>
	/// Decides whether the server's balances are left alone (true) or applied by the caller
	/// (false). When the last received sequence ID differs from the one recorded at the last
	/// prediction, it returns true without comparing. Otherwise each balance is compared with the
	/// client's count, taking Currency from the bag and the other types from resource data. Any
	/// difference returns false and raises EventServerOperationFail with one line per mismatch.
	/// Example: 500 on the server and 480 locally returns false, and the caller applies 500.
	/// </summary>
	private bool CheckResourceConsistency(List<CSTxResUpdate> resourceFromServer)
	{
		if(networkManager.LastReceivedPkgSequenceID != lastUpdateResourceSequenceID)
		{
			return true;
		}
		
		bool canBeUpdated = true;
		string debugString = string.Empty;
		if (resourceFromServer != null && resourceFromServer.Count > 0)
		{
			for (int i = 0; i < resourceFromServer.Count; ++i)
			{
				int count = 0;
				if (resourceFromServer[i].res_type != (sbyte)EResourceType.Currency)
				{
					count = DataManager.Instance.resourceData.GetResourceCount((EResourceType)resourceFromServer[i].res_type);
				}
				else
				{
					count = DataManager.Instance.PlayerBagData.Currency;
				}
                
				if (count != resourceFromServer[i].res_balance)
				{
					debugString += string.Format("ResType:{0}, Server Count:{1}, Client Count:{2}\n",
						resourceFromServer[i].res_type, resourceFromServer[i].res_balance, count);
					canBeUpdated = false;
				}
			}
		}
		if (!canBeUpdated && EventServerOperationFail != null)
		{
			EventServerOperationFail.Invoke(debugString);
		}
        
		return canBeUpdated;
	}

	private void CheckNofityServerError(string msg)
	{
		if (EventServerOperationFail != null)
		{
			EventServerOperationFail.Invoke(msg);
		}
	}

	#endregion

	#region Local Response
	//Exception Handling, in Case of Network Errors AND Despaired(Broken) Local Logic
	private void OnlineClient_LocalResponse_CollectMine(CSCollectMineReq req)
	{
		// Marks each mine as just collected at the estimated server time with nothing left, then
		// adds the deltas without animation.
		if (null != req.collect_mines)
		{
			foreach (CSCollectMineItem item in req.collect_mines)
			{
				Building.UpdateResourceCollectInfo(item.data, item.build_index, 0, GetServerTime(), GetServerTime());
			}
		}

		if (null != req.res_deltas)
		{
			ClientUpdateResource(req.res_deltas, false);
		}
	}

	/// <summary>
	/// Removes the obstacle from the map at once and applies its resource cost from OperationUtil.
	/// </summary>
	private void OnlineClient_LocalResponse_RemoveObstacle(CSRemoveObstacleReq req)
	{
		OperationUtil.RemoveObstacle(req.data, req.x, req.y);

		List<CSTxResDelta> resDeltaList = OperationUtil.GetResDeltaForRemoveObstacle(req.data);
		ClientUpdateResource(resDeltaList);
	}

	/// <summary>
	/// Same as the home obstacle prediction, for an outpost obstacle.
	/// </summary>
	private void OnlineClient_LocalResponse_OutPostRemoveObstacle(CSResBaseRemoveObstacleReq req)
	{
		OperationUtil.RemoveObstacle(req.data, req.x, req.y);

		List<CSTxResDelta> resDeltaList = OperationUtil.GetResDeltaForRemoveObstacle(req.data);
		ClientUpdateResource(resDeltaList);
	}

	/// <summary>
	/// Predicts a new level-1 building at the next building index, timed from the estimated server
	/// time plus the build time, on the highest transporter index. Mines and tank mines take their
	/// level from the matching research and get no timer. The record is stored with both extra
	/// arguments false.
	/// </summary>
	private void OnlineClient_LocalResponse_CreateBuilding(CSCreateBuildingReq req)
	{
		List<CSTxResDelta> resDeltaList = OperationUtil.GetResDeltaForBuildingOperation(req.data, 1, req.instant_finish, req.buy_missing_res);
		ClientUpdateResource(resDeltaList);
		BuildingOperationInfo temp = new BuildingOperationInfo();
		temp.data = req.data;
		temp.index = DataManager.Instance.GetNextBuildingIndex();
		temp.lvl = 1;
		temp.x = req.x;
		temp.y = req.y;
		temp.start_Time = GetServerTime();
		temp.total_Time = (uint)OperationUtil.GetBuildTimeInSeconds(req.data, 1);
		temp.end_Time = temp.start_Time + temp.total_Time;
		temp.TransporterIndex = UnitDataAccessProxy.GetMaxTransporterIndex();

		//MineCollector & tankMineCollector
		if(temp.data == (int)EUnitTypeID.Mine ||
			temp.data == (int)EUnitTypeID.TankMine )
		{
		    //init cache no collect	
			EUnitTypeID researchID = EUnitTypeID.Mine;
			if (temp.data == (int)EUnitTypeID.TankMine)
			{
				researchID = EUnitTypeID.TankMine;
			}
			ResearchUpgradeInfo mineResearchUpgradeInfo = DataManager.Instance.GetResearchUpgradeInfoByID(researchID);
			if(mineResearchUpgradeInfo != null)
			{
				temp.lvl = (int)(mineResearchUpgradeInfo.researchInfo.CurrentLevel);
			}
			temp.start_Time = 0;
			temp.end_Time = 0;			
		}

		DataManager.Instance.UpdateCreateBuildingInfo(temp, false, false);
	}

	/// <summary>
	/// Clears isConcurrentOperation, applies the predicted resource change and marks construction
	/// ended. If a queued operation was waiting on this building, it sets the flag again and starts
	/// that operation, which sends its own request and prediction.
	/// </summary>
	private void OnlineClient_LocalResponse_EndCreateBuilding(CSEndCreateBuildingReq req)
	{
		isConcurrentOperation = false;

		List<CSTxResDelta> resDeltaList = OperationUtil.GetResDeltaListForEndCreatingBuilding(req.build_index, req.end_method);
		ClientUpdateResource(resDeltaList);

		BuildingOperationInfo temp = new BuildingOperationInfo();
		temp.data = req.data;
		temp.index = req.build_index;
		temp.endType = (EndOperateBuildingType)(req.end_method);
		DataManager.Instance.UpdateCreateBuildingInfo(temp, true, false);

		if (IsConcurrentOperation(temp.index))
		{
			isConcurrentOperation = true;
			StartNewBuildingOperation();
		}
	}

	/// <summary>
	/// The cost is computed for the next level. Instant finish stores the next level with no timer;
	/// otherwise the current level with a timer starting at the estimated server time. Example:
	/// level 3 with instant finish gives lvl 4 and all times 0.
	/// </summary>
	private void OnlineClient_LocalResponse_UpgradeBuilding(CSUpgradeBuildingReq req)
	{
		List<CSTxResDelta> resDeltaList = OperationUtil.GetResDeltaForBuildingOperation(req.data, OperationUtil.GetBuildingLevel(req.build_index) + 1, req.instant_finish, req.buy_missing_res);
		ClientUpdateResource(resDeltaList);
		BuildingOperationInfo temp = new BuildingOperationInfo();
		temp.data = req.data;
		temp.index = req.build_index;
		temp.lvl = OperationUtil.GetBuildingLevel(temp.index);
		if (req.instant_finish)
		{
			temp.lvl += 1;
			temp.start_Time = 0;
			temp.end_Time = 0;
			temp.total_Time = 0;
		}
		else
		{
			temp.start_Time = GetServerTime();
			temp.total_Time = OperationUtil.GetUpgradeTimeForBuilding(temp.index);
			temp.end_Time = temp.start_Time + temp.total_Time;
		}

		DataManager.Instance.UpdateUpgradeBuildingInfo(temp, false, false);
	}

	/// <summary>
	/// Costs are computed for the next level. The stored level rises by one only for
	/// CS_BUILD_END_FINISH; other end methods keep the current level. A queued concurrent operation
	/// is started the same way as for construction.
	/// </summary>
	private void OnlineClient_LocalResponse_EndUpgradeBuilding(CSEndUpgradeBuildingReq req)
	{
		isConcurrentOperation = false;

		List<CSTxResDelta> resDeltaList = OperationUtil.GetResDeltaListForEndUpgradingBuilding(req.build_index, OperationUtil.GetBuildingLevel(req.build_index) + 1, req.end_method);
		ClientUpdateResource(resDeltaList);

		BuildingOperationInfo temp = new BuildingOperationInfo();
		temp.data = req.data;
		temp.index = req.build_index;
		temp.lvl = OperationUtil.GetBuildingLevel(temp.index);
		temp.endType = (EndOperateBuildingType)(req.end_method);
		if (req.end_method == (int)ECSBuildingEndMethod.CS_BUILD_END_FINISH)
		{
			temp.lvl += 1;
		}
		DataManager.Instance.UpdateUpgradeBuildingInfo(temp, true, false);

		if (IsConcurrentOperation(temp.index))
		{
			isConcurrentOperation = true;
			StartNewBuildingOperation();
		}
	}

	/// <summary>
	/// Predicts each transporter's troops. When the soldier type is unchanged, the soldiers on
	/// board are kept and the shortfall up to MaxSoldierNum is added to production. Example: a
	/// request of 8 with MaxSoldierNum 12 and 10 soldiers gives num 10 and prod_num 10. The start
	/// time stays that of a running training, otherwise the estimated server time; the length
	/// follows prod_num. Hero troops also move the transport mine time to the predicted end.
	/// </summary>
	private void OnlineClient_LocalResponse_ProduceTroop(CSProduceTroopReq req)
	{
		List<CSTxResDelta> resDeltaList = OperationUtil.GetResDeltaListForProduceTroop(req.prods, req.buy_missing_res);
		ClientUpdateResource(resDeltaList);

		if (req.prods != null)
		{
			List<Troop> troopList = new List<Troop>();
			foreach (CSProduceTroopReqItem troop in req.prods)
			{
				Troop temp = new Troop();
				TransporterInfo transporterInfo = DataManager.Instance.GetTransporterInfoByIndex(troop.boat_index);
				temp.boat_index = troop.boat_index;
				temp.data = troop.data;
				temp.is_hero = troop.is_hero;
				temp.prod_num = troop.prod_num;
				temp.num = 0;
				if (transporterInfo != null && transporterInfo.TroopData != null && !troop.change)
				{
					temp.num = transporterInfo.TroopData.SoldierNum;
					temp.prod_num += transporterInfo.TroopData.MaxSoldierNum - transporterInfo.TroopData.SoldierNum;
				}
                
				if (transporterInfo != null && transporterInfo.TroopData != null && transporterInfo.TroopData.TrainStartTime != 0)
				{
					temp.prod_start_time = transporterInfo.TroopData.TrainStartTime;
				}
				else
				{
					temp.prod_start_time = GetServerTime();
				}
				temp.prod_time_len = (uint)OperationUtil.GetTrainTimeForSoldier((EUnitTypeID)temp.data, temp.prod_num);
				temp.prod_end_time = temp.prod_start_time + temp.prod_time_len;
				troopList.Add(temp);

				//Refresh the Mine times if there is any hero in Show Case (Heroic Shrine)
				if (temp.is_hero)
				{
					UnitManager.UpdateTransportMineTime(temp.boat_index, temp.prod_end_time);
				}
			}
			DataManager.Instance.UpdateTransporterInfoList(troopList, false);
		}
	}

	/// <summary>
	/// Instant finish fills the transporter to MaxSoldierNum and moves a hero's mine time to now;
	/// cancel keeps the current count. Either way the production fields are zeroed. Transporters
	/// without troop data are skipped.
	/// </summary>
	private void OnlineClient_LocalResponse_EndProduceTroop(CSEndProduceTroopReq req)
	{
		List<CSTxResDelta> resDeltaList = OperationUtil.GetResDeltaListForEndProduceTroop(req.boat_indexs, req.end_method);
		ClientUpdateResource(resDeltaList);

		if (req.boat_indexs != null)
		{
			List<Troop> troopList = new List<Troop>();
			foreach (int boatIndex in req.boat_indexs)
			{
				TransporterInfo transporterInfo = DataManager.Instance.GetTransporterInfoByIndex(boatIndex);
				if (transporterInfo != null && transporterInfo.TroopData != null)
				{	
					Troop temp = new Troop();
					temp.boat_index = boatIndex;
					temp.data = (int)(transporterInfo.TroopData.SoldierType);
					temp.is_hero = transporterInfo.TroopData.IsHero;
					temp.prod_num = 0;
					temp.num = transporterInfo.TroopData.SoldierNum;
					if (req.end_method == (int)ECSTroopProductionEndMethod.CS_TROOP_END_INSTANT)
					{
						temp.num = transporterInfo.TroopData.MaxSoldierNum;

						//Refresh the Mine times if there is any hero in Show Case (Heroic Shrine)
						if (temp.is_hero)
						{
							UnitManager.UpdateTransportMineTime(temp.boat_index, GetServerTime());
						}
					}
					temp.prod_start_time = 0;
					temp.prod_end_time = 0;
					temp.prod_time_len = 0;
					troopList.Add(temp);
				}
			}
			DataManager.Instance.UpdateTransporterInfoList(troopList, false);
		}
	}

	/// <summary>
	/// Finds the research by ID. Instant finish stores level + 1 with no timer; otherwise the
	/// current level, with a duration equal to that level's upgrade cost from the estimated server
	/// time. Only the first match is changed.
	/// </summary>
	private void OnlineClient_LocalResponse_Research(CSResearchReq req)
	{
		List<CSTxResDelta> resDeltaList = OperationUtil.GetResDeltaListForResearchUpgrade(req.data, req.instant_finish, req.buy_missing_res);
		ClientUpdateResource(resDeltaList);
        
		var researchUpgradeInfoList = DataManager.Instance.GetResearchUpgradeInfoList();
		foreach (ResearchUpgradeInfo researchInfo in researchUpgradeInfoList)
		{
			if ((int)researchInfo.id == req.data)
			{
				if (req.instant_finish)
				{
					DataManager.Instance.UpdateResearchInfo(req.data, 0, 0, 0, researchInfo.researchInfo.CurrentLevel + 1);
				}
				else
				{
					uint serverTime = GetServerTime();
					uint timeCost = (uint)researchInfo.GetUpgradeTimeCost(researchInfo.researchInfo.CurrentLevel);
					uint endTime = serverTime + timeCost;
					DataManager.Instance.UpdateResearchInfo(req.data, serverTime, endTime, timeCost, researchInfo.researchInfo.CurrentLevel);
				}
				break;
			}
		}
	}

	/// <summary>
	/// The level rises only for the instant end method; a cancel keeps the current level and clears
	/// the timer.
	/// </summary>
	private void OnlineClient_LocalResponse_EndResearch(CSEndResearchReq req)
	{
		List<CSTxResDelta> resDeltaList = OperationUtil.GetResDeltaListForEndResearchUpgrade(req.data, req.end_method);
		ClientUpdateResource(resDeltaList);

		foreach (ResearchInfo researchInfo in DataManager.Instance.GetResearchInfoList())
		{
			if (researchInfo.ResearchItemID == req.data)
			{
				int lvl = researchInfo.CurrentLevel;
				if (req.end_method == (int)ECSTroopProductionEndMethod.CS_TROOP_END_INSTANT)
				{
					lvl += 1;
				}
				DataManager.Instance.UpdateResearchInfo(req.data, 0, 0, 0, lvl);
				break;
			}
		}
	}

	/// <summary>
	/// Predicts one book used. The bag entry for that book gets its current count minus 1, floored
	/// at 0, and the currency is carried over unchanged. Example: 1 book left gives 0.
	/// </summary>
	private void OnlineClient_LocalResponse_LearnBook(CSBookLearnReq req)
	{
		//Update Hero Level
		DataManager.Instance.UpdateHeroTalentInfo(req.hero_data, req.book_pos, req.book_type, req.book_level);

		//Update Bag
		CSBagUpdate bagUpdate = new CSBagUpdate();
		bagUpdate.currency = DataManager.Instance.PlayerBagData.Currency;
		var bookData = LogicalData.GetBookDataByTypeAndLevel(req.book_type, req.book_level);
		if (bookData != null)
		{
			BagItemDelta costItem = new BagItemDelta();
			costItem.data = bookData.ID;
			costItem.num = DataManager.Instance.PlayerBagData.GetPropCount(costItem.data) - 1;
            costItem.num = costItem.num > 0 ? costItem.num : 0;
			bagUpdate.item_deltas.Add(costItem);
		}
		DataManager.Instance.PlayerBagData.UpdatePropInfo(bagUpdate);
	}

	/// <summary>
	/// Each source book's count drops by its recipe amount, floored at 0, and the assembled book's
	/// count rises by 1. The bag values are new absolute counts, not deltas. Example: 5 sources
	/// with a recipe of 3 gives 2; 2 sources with a recipe of 3 gives 0.
	/// </summary>
	private void OnlineClient_LocalResponse_AssembleBook(CSBookAssembleReq req)
	{
		CSBagUpdate bagUpdate = new CSBagUpdate();
		bagUpdate.currency = DataManager.Instance.PlayerBagData.Currency;
		LogicalBookData combinedBookData = LogicalData.GetBookDataByID(req.book_data);
		if (combinedBookData != null)
		{
			// Cost
			if (combinedBookData.CombineSourceList != null)
			{
				foreach (var bookData in combinedBookData.CombineSourceList)
				{
					BagItemDelta costItem = new BagItemDelta();
					costItem.data = bookData.id;
					costItem.num = DataManager.Instance.PlayerBagData.GetPropCount(costItem.data) - bookData.count;
                    costItem.num = costItem.num > 0 ? costItem.num : 0;
					bagUpdate.item_deltas.Add(costItem);
				}
			}
			// Add
			BagItemDelta addItem = new BagItemDelta();
			addItem.data = combinedBookData.ID;
			addItem.num = DataManager.Instance.PlayerBagData.GetPropCount(combinedBookData.ID) + 1;
            addItem.num = addItem.num > 0 ? addItem.num : 0;
			bagUpdate.item_deltas.Add(addItem);
		}
		DataManager.Instance.PlayerBagData.UpdatePropInfo(bagUpdate);
	}

	/// <summary>
	/// Turns deltas into absolute balances and records the last sent sequence ID for
	/// CheckResourceConsistency. Callers send their request first, so the recorded ID belongs to
	/// that request. Each balance is clamped to 0..capacity, where a capacity of 0 means no upper
	/// cap. Types missing from resourceData are skipped, and the animation uses the original
	/// deltas.
	/// </summary>
	private void ClientUpdateResource(List<CSTxResDelta> ResDeltaList, bool playResourceAnim = true)
	{
		lastUpdateResourceSequenceID = networkManager.LastSendPkgSequenceID;

		if (null != ResDeltaList)
		{
			List<CSTxResUpdate> ResList = new List<CSTxResUpdate>();
			foreach (CSTxResDelta ResDelta in ResDeltaList)
			{

				int resType = ResDelta.res_type;
				Resource resource = DataManager.Instance.resourceData.GetResource(resType, false);
				if (null != resource)
				{
					// Example: 900 + 300 with capacity 1000 gives 1000. With capacity 0, 50 - 80
					// gives -30, which Clamp raises to 0.
					int resCount = resource.Count + ResDelta.res_delta;
					int maxCount = resource.StorageCapacity;
					if (maxCount == 0)
					{
						maxCount = resCount;
					}
					resCount = Mathf.Clamp(resCount, 0, maxCount);

					//Build a bundle info
					CSTxResUpdate tempRes = new CSTxResUpdate();
					tempRes.res_type = resType;
					tempRes.res_balance = resCount;
					ResList.Add(tempRes);
				}
			}
			DataManager.Instance.UpdateResource(ResList, false);
			if (playResourceAnim)
			{
				OperationUtil.PlayAddResourceAnimationForLastSelectedUnit(ResDeltaList);
			}
		}
	}

	/// <summary>
	/// Predicts the bag after a sale. It returns early when the prop is not in the bag; otherwise
	/// it applies a new currency value and the remaining count. isFromServer defaults to false for
	/// this local call.
	/// </summary>
	private void LocalResponse_Bag_SaleProp(CSSalePropReq data,bool isFromServer = false)
	{
		PropInfo propInfo = DataManager.Instance.PlayerBagData.GetPropInfo(data.propid);
		if (propInfo == null)
		{
			WICore.GeneralLog(string.Format("Can't find prop ({0}) in player bag", data.propid));
			return;
		}

		if (propInfo != null)
		{
			int currency = DataManager.Instance.PlayerBagData.Currency + propInfo.propCount * propInfo.GetPropPrice();
			int propCount = propInfo.propCount - data.num;
			CSBagUpdate bagChange = new CSBagUpdate();
			bagChange.currency = currency;
			BagItemDelta itemDelta = new BagItemDelta();
			itemDelta.data = data.propid;
			itemDelta.num = propCount;
			bagChange.item_deltas.Add(itemDelta);
			DataManager.Instance.UpdatePropInfoList(bagChange, isFromServer);
		}
	}

	private void OnlineClient_LocalResponse_SpeedUpCreateBuilding(CSSpeedUpCreateBuildingReq req)
	{
		DataManager.Instance.SpeedUpCurrentOperatingBuilding(req.data, req.build_index);
	}

	private void OnlineClient_LocalResponse_SpeedUpUpgradeBuilding(CSSpeedUpUpgradeBuildingReq req)
	{
		DataManager.Instance.SpeedUpCurrentOperatingBuilding(req.data, req.build_index);
	}

	/// <summary>
	/// Speeds up only the first research with a matching ID.
	/// </summary>
	private void OnlineClient_LocalResponse_SpeedUpResearch(CSSpeedUpResearchReq req)
	{
		List<ResearchInfo> list = DataManager.Instance.GetResearchInfoList();
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i].ResearchItemID == req.data)
			{
				DataManager.Instance.SpeedUpResearch(list[i]);
				break;
			}
		}
	}

	/// <summary>
	/// Speeds up every listed transporter that still has troop data.
	/// </summary>
	private void OnlineClient_LocalResponse_SpeedUpProduceTroop(CSSpeedUpProduceTroopReq req)
	{
		for (int i = 0; i < req.boat_indexs.Count; ++i)
		{
			TransporterInfo transporterInfo = DataManager.Instance.GetTransporterInfoByIndex(req.boat_indexs[i]);
			if (null != transporterInfo && null != transporterInfo.TroopData)
			{
				DataManager.Instance.SpeedUpProduceTroop(transporterInfo.TroopData, transporterInfo.TransporterIndex);
			}
		}
	}

	private void OnlineClient_LocalResponse_BuyStamina(BuyStaminaReq req)
	{
		DataManager.Instance.LocalRespose_UpdateStaminaData();
	}

	private void OnlineClient_LocalResponse_HeroUpgradeLv(CSHeroUpgradeLvlReq req)
	{
		//Cost
		DataManager.Instance.UpdatePropInfoList(req.bag_update);

		//Update Level
		DataManager.Instance.officerData.UpdateOfficerRank(req.data, (int)req.lvl);
	}

	/// <summary>
	/// Applies the bag update and the star level that OnlineRequest_Home_UpgradeHeroStar placed in
	/// the request after sending it.
	/// </summary>
	private void OnlineClient_LocalResponse_HeroUpgradeStar(CSHeroUpgradeStarReq req)
	{
		//Cost
		DataManager.Instance.UpdatePropInfoList(req.bag_update);
		//Update StarLevel
		DataManager.Instance.officerData.UpdateOfficerStarLevel(req.data, req.star);
	}

	/// <summary>
	/// Predicts the collected amount from the world and the collect time, clamps it in resource
	/// data, and adds it without animation.
	/// </summary>
	private void OnlineClient_LocalResponse_CollectBoat(CSCollectBoatResourReq req)
	{
		int count = OperationUtil.GetCollectResourceCountFromWorld(req.resour_type, req.boat_collect_time);
		count = DataManager.Instance.resourceData.ClampAddResourceCount(req.resour_type, count);
		WICore.InternalWarning(string.Format("[Kit] OnlineClient_LocalResponse_CollectBoat type: {0}, count: {1}", req.resour_type, count));
		List<CSTxResDelta> res = new List<CSTxResDelta>();
		CSTxResDelta cost = new CSTxResDelta();
		cost.res_type = req.resour_type;
		cost.res_delta = count;
		res.Add(cost);
		ClientUpdateResource(res, false);
	}

	/// <summary>
	/// When diamonds are used, predicts the balance as the current count minus 5. Without diamonds,
	/// nothing changes locally.
	/// </summary>
	private void OnlineClient_LocalResponse_PVESweep_Mopup(CSPVEMopUpReq req)
	{
		if (req.use_diamond_flag)
		{
			List<CSTxResUpdate> resList = new List<CSTxResUpdate>();
			CSTxResUpdate tempRes = new CSTxResUpdate();
			tempRes.res_type = (sbyte)EResourceType.Diamond;
			tempRes.res_balance = (int)DataManager.Instance.resourceData.GetResourceCount(EResourceType.Diamond) - 5;
			resList.Add(tempRes);
			DataManager.Instance.UpdateResource(resList, false);
		}
	}

	/// <summary>
	/// The diamond price depends on how many times the target island's elite was reset today.
	/// </summary>
	private void OnlineClient_LocalResponse_PVESweep_EliteReset(CSPVEEliteResetReq req)
	{
		WorldMapObject worldMapObject = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject((int)req.target_island_id);
		int diamondPriceResetElite = LogicalData.GetDiamondPriceResetElite(worldMapObject.pveEliteAttrib.ResetTimesToday);
		List<CSTxResUpdate> resList = new List<CSTxResUpdate>();
		CSTxResUpdate tempRes = new CSTxResUpdate();
		tempRes.res_type = (sbyte)EResourceType.Diamond;
		tempRes.res_balance = (int)DataManager.Instance.resourceData.GetResourceCount(EResourceType.Diamond) - diamondPriceResetElite;
		resList.Add(tempRes);
		DataManager.Instance.UpdateResource(resList, false);
	}

	#endregion

	#region League method

	public void OnlineRequest_League_GetAwardInfo()
	{
		CSLeagueGetAwardInfoReq data = new CSLeagueGetAwardInfoReq();
		networkManager.Request_League_GetAwardInfo(data);
	}

	public void OnlineRequest_League_VisitIsland(string openId)
	{
		CSLeagueVisitReq data = new CSLeagueVisitReq();
		data.openid = WIStringUtility.StringToUtf8Bytes(openId);
		networkManager.Request_League_VisitIsland(data);
	}

	public void OnlineRequest_League_GetGroupInfo()
	{
		CSLeagueGetGroupInfoReq data = new CSLeagueGetGroupInfoReq();
		networkManager.Request_League_GetGroupInfo(data);
	}

	public void OnlineResponse_League_VisitIsland(CSLeagueVisitRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			BattleData.ParseLeagueVisitIslandData(data.scout_info, data.result);
		}
	}

	/// <summary>
	/// rankDemote is true only for the DEMOTED flag.
	/// </summary>
	public void OnlineResponse_League_GetAwardInfo(CSLeagueGetAwardInfoRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			List<LeagueAwardInfo> awardList = data.award_list;
			int awardTime = (int)data.award_time;
			int seasonEndTime = (int)data.season_end_time;
			int rank = (int)data.rank;
			bool rankDemote = data.rank_demote == (uint)CSLeagueRankChangeFlag.CS_LEAGUE_RANK_DEMOTED;
			DataManager.Instance.SaveLeagueAwardInfo(awardList, awardTime, rank, seasonEndTime, rankDemote);
		}
	}

	public void OnlineResponse_League_GetGroupInfo(CSLeagueGetGroupInfoRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			List<CSGroupMember> memberList = data.members;
			int cup = (int)data.cup;
			int rank = (int)data.rank;
			DataManager.Instance.SaveLeagueGroupInfo(memberList, rank, cup);
		}
	}

	/// <summary>
	/// The change flag is only logged. DataManager receives just the new rank, with false as its
	/// first argument.
	/// </summary>
	public void OnlineResponse_League_NotifyRankChange(CSLeagueNotifyRankChangedReq data)
	{
		int rank = (int)data.rank;
		int flag = data.rank_change_flag;

		CSLeagueRankChangeFlag rankFlag = (CSLeagueRankChangeFlag)flag;
		WICore.GeneralLog(string.Format("NotifyRankChange:{0}", rankFlag));
		DataManager.Instance.NotifyLeagueChanged(false, rank);
	}
	#endregion

	#region Task Method

	public void OnlineRequest_Task_LoadTaskInformation()
	{
		CSMissionFinishMissionReq data = new CSMissionFinishMissionReq();
		networkManager.Request_Task_LoadTaskInformation(data);
	}

	public void OnlineRequest_Task_GetTaskReward(int taskId)
	{
		CSMissionReceiveAwardReq data = new CSMissionReceiveAwardReq();
		data.Id = taskId;
		networkManager.Request_Task_GetTaskReward(data);
	}

	public void OnlineRequest_GetAchievementInfo()
	{
		CSAchievemnetInfoReq data = new CSAchievemnetInfoReq();
		networkManager.Request_GetAchievementInfo(data);
	}

	public void OnlineRequest_GetAchievementReward(int id, int reclaimedRewardTimes)
	{
		CSAchievementGetAwardReq data = new CSAchievementGetAwardReq();
		data.achievement_id = id;
		data.award_times = reclaimedRewardTimes;
		networkManager.Request_GetAchievementReward(data);
	}

	/// <summary>
	/// Task information reaches the UI only on OK and only when the modules controller exists.
	/// </summary>
	public void OnlineResponse_Task_LoadTaskInformation(CSMissionFinishMissionRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if (GUIManager.Instance.GUIModulesController != null)
			{
				GUIManager.Instance.GUIModulesController.EventLoadedTaskInformation(data);
			}
		}
	}

	public void OnlineResponse_Task_GetTaskReward(CSMissionReceiveAwardRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if (GUIManager.Instance.GUIModulesController != null)
			{
				GUIManager.Instance.GUIModulesController.EventGetTaskReward(data);
			}
		}
		else
		{
			//Need To request package resync, in case of  5001 code (package is missing).
			OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_ress);
		}
	}

	public void OnlineResponse_Task_CompleteTask(CSMissionAccomplishNtf data)
	{
		if (GUIManager.Instance.GUIModulesController != null)
		{
			GUIManager.Instance.GUIModulesController.EventCompletedTask(data.Id);
		}
	}

	public void OnlineResponse_GetAchievementInfo(CSAchievementInfoRes data)
	{
		if (GUIManager.Instance.GUIModulesController != null)
		{
			GUIManager.Instance.GUIModulesController.EventGetAchievementInfo(data);
		}
	}

	public void OnlineResponse_GetAchievementReward(CSAchievementGetAwardRes data)
	{
		if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			if (GUIManager.Instance.GUIModulesController != null)
			{
				GUIManager.Instance.GUIModulesController.EventGetAchievementReward(data);
			}
			DataManager.Instance.ReclaimAchievementReward(data.diamond_balance);
		}
		else
		{
			//Need To request package resync, in case of  5001 code (package is missing).
			OnlineRequest_Home_PartialUpdate((int)CSLoadHomeFlags.kCSLoadHomeFlag_ress);
		}
	}

	public void OnlineResponse_AchievementAccomplish(CSAchievementAccomplish data)
	{
		if (GUIManager.Instance.GUIModulesController != null)
		{
			GUIManager.Instance.GUIModulesController.EventAchievementAccomplish(data);
		}
	}

	#endregion

	#region Top rank

	public void OnlineRequest_TopRank_GetTopRank()
	{
		CSGetTopRankReq request = new CSGetTopRankReq();
		networkManager.Request_TopRank_GetTopRank(request);
	}

	public void OnlineRequest_TopRank_GetRewardNotes()
	{
		CSGetRewardNoteReq request = new CSGetRewardNoteReq();
		networkManager.Request_TopRank_GetRewardNote(request);
	}

	public void OnlineResponse_TopRank_GetTopRank(CSGetTopRankRes data)
	{
		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			List<rank_info> neighbour_players = data.neighbour_players;
			List<rank_info> top_players = data.top_players;
			DataManager.Instance.SaveWorldTopRank(top_players, neighbour_players, data.page_count, data.page_no, data.req_player_rank);
		}
	}

	public void OnlineResponse_TopRank_GeRewardNotes(CSGetRewardNoteRes data)
	{
		if (null != data)
		{
			DataManager.Instance.SaveWorldRankAwards(data.infos);
		}
	}

	#endregion

	#region WorldMap

	public void OnlineRequest_World_LoadWorld()
	{
		CSLoadWorldReq request = new CSLoadWorldReq();
		networkManager.Request_World_LoadWorld(request);
	}

	public void OnlineRequest_World_CollectBoatResource(int resType, uint serverTime)
	{
		CSCollectBoatResourReq req = new CSCollectBoatResourReq();
		req.resour_type = resType;
		req.boat_collect_time = serverTime;
		networkManager.Request_World_CollectBoatResource(req);
		OnlineClient_LocalResponse_CollectBoat(req);
	}

	/// <summary>
	/// Allows one change-player request at a time. It returns false while another is in flight;
	/// otherwise it records the island and sends. The reply clears the record in every case.
	/// </summary>
	public bool OnlineRequest_World_ChangePlayer(int islandId)
	{
		if (changePlayerOperatingIslandId > 0)
		{
			return false;
		}

		changePlayerOperatingIslandId = islandId;
		CSChangePlayerReq request = new CSChangePlayerReq();
		request.island_id = islandId;
		networkManager.Request_World_ChangePlayer(request);
		return true;
	}

	public void OnlineRequest_World_ScoutIsland(int islandId, bool isRevenge, int logIndex, byte[] attackerOpenId)
	{
		CSWorldScoutIslandReq request = new CSWorldScoutIslandReq();
		request.target_island_id = islandId;
		request.is_revenge = isRevenge;
		request.revenge_log_index = logIndex;
		request.revenge_player_openid = attackerOpenId;
		networkManager.Request_World_ScoutIsland(request);
	}

	/// <summary>
	/// Optional arguments default to no purchase, no helping friend and friend level 0.
	/// </summary>
	public void OnlineRequest_World_AttackIsland(int islandId, bool isRevenge, int logIndex, byte[] attackerOpenId,
		bool buyMissingRes = false, bool buyFriendHelpTimes = false,
		byte[] friendOpenId = null, int friendLevel = 0)
	{
		CSWorldAttackIslandReq request = new CSWorldAttackIslandReq();
		request.target_island_id = islandId;
		request.is_revenge = isRevenge;
		request.revenge_log_index = logIndex;
		request.revenge_player_openid = attackerOpenId;
		request.buy_missing_res = buyMissingRes;
		request.buy_friend_help_time = buyFriendHelpTimes;
		request.help_friend_openid = friendOpenId;
		request.help_friend_lvl = friendLevel;
		networkManager.Request_World_AttackIsland(request);
	}

	public void OnlineRequest_World_LoadIsland(int islandId)
	{
		CSWorldLoadIslandReq request = new CSWorldLoadIslandReq();
		request.target_island_id = islandId;
		networkManager.Request_World_LoadIsland(request);
	}

	public void OnlineRequest_World_BuyRefreshWorld(int islandType)
	{
		CSBuyRefreshWorldReq request = new CSBuyRefreshWorldReq();
		request.island_type = islandType;
		networkManager.Request_World_BuyRefreshWorld(request);
	}

	public void OnlineRequest_World_BuyRevengeTicket(int buyCount, int revengeCountToday)
	{
		CSBuyRevengeTicketReq request = new CSBuyRevengeTicketReq();
		request.buy_revenge_count = buyCount;
		request.revenge_count_today = revengeCountToday;
		networkManager.Request_World_BuyRevengeTicket(request);
	}

	public void OnlineRequest_World_PVESweep_Attack(int islandID, bool buyFriendHelpTimes, byte[] friendOpenId, int friendLevel)
	{
		CSPVEAttackReq request = new CSPVEAttackReq();
		request.target_island_id = islandID;
		request.buy_friend_help_time = buyFriendHelpTimes;
		request.help_friend_openid = friendOpenId;
		request.help_friend_level = friendLevel;
		networkManager.Request_PVESweep_Attack(request);
	}

	/// <summary>
	/// Applies the predicted diamond cost right after sending.
	/// </summary>
	public void OnlineRequest_World_PVESweep_Mopup(int islandID, bool isUseDiamond = false)
	{
		CSPVEMopUpReq request = new CSPVEMopUpReq();
		request.target_island_id = islandID;
		request.use_diamond_flag = isUseDiamond;
		networkManager.Request_PVESweep_Mopup(request);

		OnlineClient_LocalResponse_PVESweep_Mopup(request);
	}

	public void OnlineRequest_PVESweep_EliteReset(int islandID)
	{
		CSPVEEliteResetReq request = new CSPVEEliteResetReq();
		request.target_island_id = islandID;
		networkManager.Request_PVESweep_EliteReset(request);

		OnlineClient_LocalResponse_PVESweep_EliteReset(request);
	}

	/// <summary>
	/// Updates every boat's info, then, if the world map exists, its occupied timers, endless-level
	/// timers and island data. It stores the revenge counts and finally requests battle logs and
	/// victory points.
	/// </summary>
	public void OnlineResponse_World_LoadWorld(CSLoadWorldRes data)
	{
		IslandsInfo info = data.Islands;
		if (null != data.boats)
		{
			if (null != data.boats.boat_array)
			{
				foreach (var boatinfo in data.boats.boat_array)
				{
					DataManager.Instance.resourceData.UpdateBoatInfo(boatinfo.resour_type, boatinfo.prod_per_hour, boatinfo.collect_time, boatinfo.display_time,
						boatinfo.boat_capacity, boatinfo.uncollect_num, boatinfo.island_num,
						boatinfo.npc_island_prod_per_hour, boatinfo.player_island_prod_per_hour);
				}
			}
		}

        //NOTE: Check null
        if (LogicalWorld.Instance.TheWorldMap != null)
        {
            var npcOccupiedTimer = data.npc_occupied_timer;
            var playerOccupiedTimer = data.player_occupied_timer;
            LogicalWorld.Instance.TheWorldMap.ProcessOccupiedInfo(npcOccupiedTimer, playerOccupiedTimer);
            LogicalWorld.Instance.TheWorldMap.ProcessEndlessLevelInfo(data.infinite_occupied_timer);
            LogicalWorld.Instance.TheWorldMap.ParseWorldMapData(info);
        }

		LogicalWorld.Instance.PlayerRevengeCountToday = data.revenge_count_today;
		LogicalWorld.Instance.PlayerRevengeMaxCountPerDay = data.revenge_max_count_per_day;

		Instance.OnlineRequest_Blog_BattleLog(EBattleLogCategory.Battle);
        Instance.OnlineRequest_Home_LoadVictoryPoint();
	}

	/// <summary>
	/// Updates the boat info when present and reconciles resources through
	/// CheckResourceConsistency.
	/// </summary>
	public void OnlineResponse_World_CollectBoatResource(CSCollectBoatResourRes data)
	{
		if (null != data)
		{
			if (null != data.boat_info)
			{
				DataManager.Instance.resourceData.UpdateBoatInfo(data.boat_info.resour_type, data.boat_info.prod_per_hour, data.boat_info.collect_time, data.boat_info.display_time,
					data.boat_info.boat_capacity, data.boat_info.uncollect_num, data.boat_info.island_num,
					data.boat_info.npc_island_prod_per_hour, data.boat_info.player_island_prod_per_hour);
			}
			if (data.res_updates != null)
			{
				if (!CheckResourceConsistency(data.res_updates))
				{
					DataManager.Instance.UpdateResource(data.res_updates);
				}
			}
		}
	}

	/// <summary>
	/// Success updates that one island's map data; failure logs and shows a message box. The
	/// in-flight change-player record is cleared either way.
	/// </summary>
	public void OnlineResponse_World_ChangePlayer(CSChangePlayerRes data)
	{
		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			LogicalWorld.Instance.TheWorldMap.ParseWorldMapDataItem(data.island);
		}
		else
		{
			WICore.GeneralWarning(string.Format("Change Player Fail for island id {0} with result {1}", changePlayerOperatingIslandId, (null == data ? "null" : data.result.ToString())));
			// display change player error messagebox
			GUIManager.Instance.GUICommonController.ShowMessageBox(
				L10NUtil.GetText("TID_ERROR_POP_UP_CHANGEPLAYER_DEFAULT"),
				null,
				L10NUtil.GetText("TID_ERROR_POP_UP_CHANGEPLAYER_DEFAULT_TITLE"),
				MessageBoxButtonsType.OK,
				true, false);
		}

		World_ResetChangePlayer();
	}

	/// <summary>
	/// True only while a change-player request for this same island is pending.
	/// </summary>
	public bool World_IsChangePlayer(int playerBaseIslandId)
	{
		return changePlayerOperatingIslandId > 0 && playerBaseIslandId == changePlayerOperatingIslandId;
	}

	public void World_ResetChangePlayer()
	{
		changePlayerOperatingIslandId = 0;
	}

	public void OnlineResponse_World_ScoutIsland(CSWorldScoutIslandRes data)
	{
		if (null != data)
		{
			WICore.InternalLog(string.Format("OnlineResponse_World_ScoutIsland, received result {0} and random seed {1}.",
				data.result, data.scout_info));

			BattleData.ParseScoutIslandData(data.scout_info, data.target_island_id, data.resbase_key, data.result, data.is_revenge, true);
		}
	}

	/// <summary>
	/// Resources are applied without animation for every non-null reply, after the attack data is
	/// parsed.
	/// </summary>
	public void OnlineResponse_World_AttackIsland(CSWorldAttackIslandRes data)
	{
		if (null != data)
		{
			WICore.InternalLog(string.Format("OnlineResponse_World_AttackIsland, received result {0} and random seed {1}.",
				data.result, data.attack_info));
			BattleData.ParseAttackIslandData(data.attack_info, data.target_island_id, data.resbase_key, data.result, data.is_revenge);
			DataManager.Instance.UpdateResource(data.res_updates, false);
		}
	}

	public void OnlineResponse_World_LoadIsland(CSWorldLoadIslandRes data)
	{
		if (null != data)
		{
			WICore.InternalLog(string.Format("OnlineResponse_World_LoadIsland, received result {0}.",
				data.result));
            var logicalMapData = LogicalMapLoader.Instance.TranslateFromPBData(data.map_info);
			BattleData.ParseLoadIslandData(logicalMapData, data.target_island_id, 
				data.resbase_key, data.result, data.resbase_island_lvl);
		}
	}

	/// <summary>
	/// islandId is 0 when the reply has no island. Balances are applied before the world map is
	/// told that the refresh finished.
	/// </summary>
	public void OnlineResponse_World_BuyRefreshWorld(CSBuyRefreshWorldRes data)
	{
		if (null != data)
		{
			int islandId = (null != data.island ? data.island.id : 0);
			WICore.InternalLog(string.Format("OnlineResponse_World_BuyRefreshWorld, received result {0}, islandid {1}.",
				data.result, islandId));
			if (null != data.res_updates)
			{
				DataManager.Instance.UpdateResource(data.res_updates, false);
			}
			LogicalWorld.Instance.TheWorldMap.BuyRefreshWorldFinish(data.island_type, islandId);
		}
	}

	/// <summary>
	/// The battle-log window tip is refreshed for every non-null reply, including failures.
	/// </summary>
	public void OnlineResponse_World_BuyRevengeTicket(CSBuyRevengeTicketRes data)
	{
		if (null != data)
		{
			if (data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
			{
				LogicalWorld.Instance.PlayerRevengeCountToday = data.revenge_count_today;
				LogicalWorld.Instance.PlayerRevengeMaxCountPerDay = data.revenge_max_count_per_day;

				if (null != data.res_updates)
				{
					DataManager.Instance.UpdateResource(data.res_updates, false);
				}
			}

			//Update NavBar Revenge Count
			if (GUIManager.Instance.GUIModulesController != null && GUIManager.Instance.GUIModulesController.windowBattleLog != null)
			{
				GUIManager.Instance.GUIModulesController.windowBattleLog.ShowBattleTip();
			}
		}
	}

	/// <summary>
	/// Failed replies are still parsed with their result code, so the battle data sees the failure
	/// as well.
	/// </summary>
	public void OnlineResponse_PVESweep_Attack(CSPVEAttackRes data)
	{
		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			WICore.InternalLog(string.Format("In OnlineResponse_PVESweep_Attack, Island ID is {0},random seed {1}.",
				data.island_id, data.attack_info));
			BattleData.ParseAttackIslandData(data.attack_info, data.island_id, null, data.result, false);
			DataManager.Instance.UpdateStaminaData(data.stamina_update);
			if (data.use_diamond_flag)
			{
				DataManager.Instance.UpdateDiamondOnPVE(data.diamond_balance);
			}
		}
		else
		{
			BattleData.ParseAttackIslandData(data.attack_info, data.island_id, null, data.result, false);
			WICore.InternalLog(string.Format("In OnlineResponse_PVESweep_Attack, PVESweep Attack Error, Error Code is :{0}", data.result));
		}
	}

	/// <summary>
	/// On success, parses the drop data, updates stamina, and sets the diamond balance when
	/// diamonds were used.
	/// </summary>
	public void OnlineResponse_PVESweep_Mopup(CSPVEMopUpRes data)
	{
		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			DataManager.Instance.ParsePVEDropData(data.pve_drop, data.island_id);
			DataManager.Instance.UpdateStaminaData(data.stamina_update);
			if (data.use_diamond_flag)
			{
				DataManager.Instance.UpdateDiamondOnPVE(data.diamond_balance);
			}
		}
	}

	public void OnlineResponse_PVESweep_EliteReset(CSPVEEliteResetRes data)
	{
		if (null != data && data.result == (uint)CSHomeErrCode.CS_HOME_ERR_OK)
		{
			LogicalWorld.Instance.TheWorldMap.ResetEliteRemainTimes(data);
		}
	}
	#endregion
}
