/*
 * Drives the login screen from platform authorization through game-server login to level loading.
 * Update first waits for splash assets, the ART-runtime check and the app-update check. After 0.3
 * s it either tries an automatic login with the recorded platform or shows the login buttons.
 * Login throttles attempts using a persisted failure count and permit time, then asks WGPlatform
 * for auth; MSDKLoginReturn stores the returned tokens and sends the account login, whose result
 * arrives through OnlineClient handlers. Two flags with timers, waitingForAuthResponse and
 * waitingForLoginResponse, mark the pending stage, raise timeout popups and stop replies that
 * arrive after a timeout from advancing the flow.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Responsible for Login Screen UI
/// </summary>
public class LoginGUIController : MonoBehaviour,IGUISubsystem 
{
    #region Fields
    /// <summary>
    /// Seconds to wait for the platform's auth reply when its app is installed; Login copies this
    /// or the 180-second value into AUTH_WAIT_TIME on every call.
    /// </summary>
    private const float AUTH_WAIT_TIME_COMMON = 8f;
    /// <summary>
    /// Longer auth timeout that Login picks when WGIsPlatformInstalled reports the platform app as
    /// not installed.
    /// </summary>
    private const float AUTH_WAIT_TIME_WITHOUT_QQ_WX_INSTALLED = 180f;
    private const float LOGIN_WAIT_TIME = 5f; //game server login time out
    /// <summary>
    /// Failure counts at which RecordLoginFailEvent starts throttling: from the 3rd consecutive
    /// failure the next attempt waits LOGIN_INTERVAL1 seconds, and from the 6th on it waits
    /// LOGIN_INTERVAL2.
    /// </summary>
    private const int LOGIN_TIMES_LIMIT1 = 3;
    private const int LOGIN_TIMES_LIMIT2 = 6;
    /// <summary>
    /// Throttle waits in seconds, added to GetSecondsForNow to form nextLoginPermitTime.
    /// </summary>
    private const int LOGIN_INTERVAL1 = 10;
    private const int LOGIN_INTERVAL2 = 300;

    /// <summary>
    /// Assigned outside this class; GameServerLoginSucc calls StartLoadLevel on it, so it must be
    /// set before a login can succeed.
    /// </summary>
    public SplashSceneGUILoader levelLoader;
    private UIButton wxLoginButton;
    private UIButton qqLoginButton;
    /// <summary>
    /// Last server result code and extra text, kept by GameServerLoginFail so
    /// OnAuthFailPopupCallback can act on them after the popup closes.
    /// </summary>
    private int loginReturnCode;
    private string loginAdditionalInfo;
    /// <summary>
    /// Timeout that Update applies while waitingForAuthResponse is set.
    /// </summary>
    private float AUTH_WAIT_TIME = AUTH_WAIT_TIME_COMMON; // common waiting time.

    #endregion

    #region IGUISubsystem Methods
    
    #region Core

    /// <summary>
    /// Init, Reset, Shutdown and DispatchEvent satisfy IGUISubsystem with empty bodies; setup
    /// happens in Awake and PrepareUIs instead.
    /// </summary>
    public void Init(){                                
      
    }
    
    public void Reset()
    {
      
    }
    
    public void Shutdown()
    {
           
    }
        
    public void DispatchEvent(GUISystemEventObject e)
    {
        
    }
    
    #endregion
    #endregion

    #region Unity Methods
    /// <summary>
    /// Subscribes to OnlineClient login results for the component's lifetime, with OnDestroy
    /// removing them. Also clears OnlineClient.shouldAutoLoginAfterConnect, restores audio volumes
    /// and reloads the persisted throttle state, so the limits carry across restarts.
    /// </summary>
    void Awake()
    {
        WICore.InternalLog(string.Format("[AppLoad] LoginGUIController Awake at {0}", Time.realtimeSinceStartup));

        // Both flags start false, so Update makes one automatic attempt per component instance.
        testedAutoLogin = false;
        isDuringAutoLogin = false;
        OnlineClient.Instance.loginSuccessHandler += GameServerLoginSucc;
        OnlineClient.Instance.loginFailHandler += GameServerLoginFail;
        OnlineClient.shouldAutoLoginAfterConnect = false;

        //Load Sound Setting
        FMOD_StudioSystem.BackgroundMusicVolume = PersistanceDataManager.Instance.GetBackgroundMusicSystemSettingVolume();
        FMOD_StudioSystem.SoundEffectsVolume = PersistanceDataManager.Instance.GetSoundEffectSystemSettingVolume();

        //Load login time record
        nextLoginPermitTime = PersistanceDataManager.Instance.GetNextLoginPermitTime();
        //Load login fail times
        loginFailTimes = PersistanceDataManager.Instance.GetContinuousLoginFailTimes();

        WICore.InternalLog(string.Format("[AppLoad] LoginGUIController End Awake at {0}", Time.realtimeSinceStartup));

        // Read once here; when true, Update shows a one-time notice and then halts all login logic
        // on every frame.
        isArtInUse = WGPlatform.Instance.IsArtInUse();
        hasNotifiedChangeAndroidRuntimeToDalvik = false;
    }
    void OnDestroy()
    {
        OnlineClient.Instance.loginSuccessHandler -= GameServerLoginSucc;
        OnlineClient.Instance.loginFailHandler -= GameServerLoginFail;
        // Removes the click handlers added through PrepareUIs and RegisterDelegates.
        UnRegisterDelegates();
    }

    /// <summary>
    /// Attaches click handlers to whichever login buttons PrepareUIs found; a missing button is
    /// skipped.
    /// </summary>
    private void RegisterDelegates()
    {
        if (qqLoginButton != null)
        {
            EventDelegate.Add(qqLoginButton.onClick, OnQQLoginButtonClicked);
        }

        if (wxLoginButton != null)
        {
            EventDelegate.Add(wxLoginButton.onClick, OnWXLoginButtonClicked);
        }
    }

    private void UnRegisterDelegates()
    {
        if (qqLoginButton != null)
        {
            EventDelegate.Remove(qqLoginButton.onClick, OnQQLoginButtonClicked);
        }

        if (wxLoginButton != null)
        {
            EventDelegate.Remove(wxLoginButton.onClick, OnWXLoginButtonClicked);
        }
    }

    /// <summary>
    /// testedAutoLogin limits the automatic attempt to once, and Login also sets it, so a manual
    /// click before the 0.3 s mark cancels it. isDuringAutoLogin changes how an auth failure is
    /// reported.
    /// </summary>
    bool testedAutoLogin;
    bool isDuringAutoLogin;
    /// <summary>
    /// Accumulates only after all of Update's gates pass, so the 0.3 s delay counts from the moment
    /// login is allowed to run.
    /// </summary>
    float timeSinceStart = 0;
    float authTimer;
    /// <summary>
    /// Each waiting flag pairs with its timer: the flag is set and the timer zeroed when a request
    /// goes out, and the flag is cleared by the reply or by the timeout in Update.
    /// </summary>
    bool waitingForAuthResponse;
    float loginTimer;
    bool waitingForLoginResponse;
    /// <summary>
    /// Consecutive failures and the earliest allowed login time in GetSecondsForNow units, both
    /// persisted; a permit time of 0 imposes no wait.
    /// </summary>
    int loginFailTimes;
    int nextLoginPermitTime = 0;
    bool isArtInUse;
    bool hasNotifiedChangeAndroidRuntimeToDalvik;
    /// <summary>
    /// True while the button-less "server under attack" box is up; this makes Update refresh that
    /// box through CheckUpdateAttackingText.
    /// </summary>
    bool shouldUpdateLoginFailedText;

    /// <summary>
    /// Runs the login screen as a per-frame state machine; each early return below blocks every
    /// later step, including the timeouts.
    /// </summary>
    void Update()
    {
        if (!AssetStore.Instance.SplashAssetsReady())
            return;

        // On the ART runtime the notice is shown once, and the return keeps the rest of the flow
        // from ever running.
        if (isArtInUse)
        {
            if (!hasNotifiedChangeAndroidRuntimeToDalvik)
            {
                hasNotifiedChangeAndroidRuntimeToDalvik = true;
                NotifyChangeAndroidRuntimeToDalvik();
            }

            return;
        }

        if (!WIAppUpdateManager.Instance.CheckUpdateFinished)
            return;

        timeSinceStart += Time.deltaTime;

        if (!testedAutoLogin
            && timeSinceStart > 0.3f)
        {
            testedAutoLogin = true;
            // Auto-login uses the platform recorded from a previous session; with no QQ or WeChat
            // record, the buttons are shown instead.
            if(WGPlatform.Instance.GetLoginRecord() == WGPlatform.ePlat.QQPLATID){
                isDuringAutoLogin = true;
                Login(WGPlatform.ePlat.QQPLATID);
            }else if (WGPlatform.Instance.GetLoginRecord() == WGPlatform.ePlat.WXPLATID){
                isDuringAutoLogin = true;
                Login(WGPlatform.ePlat.WXPLATID);
            }else{
                this.SetLoginButtonVisible(true);
            }
        }

        if (waitingForAuthResponse)
        {
            authTimer += Time.deltaTime;
            // Example: with the 8 s wait, the first frame where authTimer exceeds 8 shows the
            // popup with flag -1, which GetAuthFailTips maps to the generic auth text. Clearing
            // the flag makes a later MSDKLoginReturn ignore the reply.
            if (authTimer > AUTH_WAIT_TIME)
            {
                ShowPopupAuthFailed(-1);
              
                WICore.InternalLog("[LoginFail] Auth Timeout!");
                waitingForAuthResponse = false;
            }
        }

        if (waitingForLoginResponse) 
        {
            loginTimer += Time.deltaTime;
            // Server login timeout; the failure popup also counts toward throttling through
            // ShowPopupLoginFailed.
            if (loginTimer > LOGIN_WAIT_TIME) 
            {
                WICore.InternalLog("[LoginFail] Login Timeout!");
                ShowPopupLoginFailed(L10NUtil.GetText("TID_ERROR_POP_UP_LOGIN_FAILED_TIMEOUT"),
                    L10NUtil.GetText("TID_ERROR_POP_UP_LOGIN_FAILED_TITLE"));
                waitingForLoginResponse = false;
            }
        }

        this.CheckUpdateAttackingText();
    }

    #endregion

    /// <summary>
    /// Fetches the buttons and input panel from GUIManager's login controller and wires them.
    /// SetLoginButtonVisible and the click handlers skip null buttons, so they have no effect until
    /// this runs.
    /// </summary>
    public void PrepareUIs() 
    {
        qqLoginButton = GUIManager.Instance.GUILoginController.QQButton;
        wxLoginButton = GUIManager.Instance.GUILoginController.WXButton;

        if (GUIManager.Instance.GUILoginController.LoginInputPanel != null)
        {
            // The typed-account panel reports its account and password through
            // OnSignInButtonClicked.
            GUIManager.Instance.GUILoginController.LoginInputPanel.OnLoginCallback = OnSignInButtonClicked;
        }
        
        //default show
        if (WGPlatform.Instance.GetLoginRecord() != WGPlatform.ePlat.QQPLATID 
            && WGPlatform.Instance.GetLoginRecord() != WGPlatform.ePlat.WXPLATID)
        {
            this.SetLoginButtonVisible(true);
        }
        if (qqLoginButton == null)
        {
            WICore.GeneralWarning("[Dev] In LoginGUIController.PrepareUIs, qqLoginButton is null");
        }

        RegisterDelegates();
	}

    void OnWXLoginButtonClicked() 
    {
    }

    /// <summary>
    /// A manual tap is not auto-login, so an auth failure shows its actual reason.
    /// </summary>
    void OnQQLoginButtonClicked()
    {
        isDuringAutoLogin = false;
        Login(WGPlatform.ePlat.QQPLATID);     
    }

    /// <summary>
    /// Starts platform authorization unless throttled. Example: with nextLoginPermitTime 1000 and
    /// now 995, 996 &lt; 1000 holds, so the box reports 5 seconds remaining and nothing is sent. At
    /// 999 the test 1000 &lt; 1000 fails and the request goes out, so the last second of the wait
    /// is waived.
    /// </summary>
    void Login(WGPlatform.ePlat platID) 
    {
        // The auth timeout is chosen before the throttle check, so it changes even when the
        // attempt is refused.
        if (WGPlatform.Instance.WGIsPlatformInstalled(platID))
        {
            AUTH_WAIT_TIME = AUTH_WAIT_TIME_COMMON;
        }
        else
        {
            AUTH_WAIT_TIME = AUTH_WAIT_TIME_WITHOUT_QQ_WX_INSTALLED;
        }

        int nowSeconds = GetSecondsForNow();
        if (nowSeconds + 1 < nextLoginPermitTime)
        {
            float remainSeconds = nextLoginPermitTime -nowSeconds;     
            string message = L10NUtil.GetLoginTooFrequentlyTips(remainSeconds);
            GUIManager.Instance.GUICommonController.ShowMessageBox(message, null, L10NUtil.GetText("TID_LOGIN_FREQUENTLY_TITLE"),
                MessageBoxButtonsType.OK,
                true,
                false,
                EGUIWindowShowMode.Exclusive
                );

            return;
        }
        // Network and exit-delay setup come before the request; MSDKLoginReturn restores the
        // common exit delay when a reply is handled.
        OnlineClient.Instance.CheckAndReconnectNetwork();
        GameClient.Instance.DelayTimeForExit = GameClient.DelayTimeForExit_LoginCase;
        // The reply goes to MSDKLoginReturn, which only acts while waitingForAuthResponse, set
        // just below, is still true.
        WGPlatform.Instance.AuthRequest(platID, MSDKLoginReturn);
        authTimer = 0;
        waitingForAuthResponse = true;
        WICore.GeneralWarning("Auth request sent, waiting for response...");
        // Marks auto-login as tried, so Update does not start a second request.
        testedAutoLogin = true;
        // The buttons stay hidden until a failure box is dismissed through
        // OnAuthFailPopupCallback.
        this.SetLoginButtonVisible(false);
	}

    void OnSignInButtonClicked(uint uin, string pswd)
    {
        isDuringAutoLogin = false;
        Login(WGPlatform.ePlat.QQPLATID);
        // On the desktop the typed account signs in through the platform's sign-in service, which
        // answers through WGPlatform's auth messages; MSDKLoginReturn then logs in to the server.
        if (waitingForAuthResponse)
        {
            // The flag is read after Login, which does not set it when throttling refuses the
            // attempt.
            SignInService.Login((int)WGPlatform.ePlat.QQPLATID, uin.ToString(), pswd);
        }
    }

    /// <summary>
    /// Handles the platform's auth reply and ignores it once the auth wait has ended, whether by
    /// timeout or by an earlier reply. On success it stores the credentials and starts the
    /// game-server login; otherwise it shows an auth-failure popup.
    /// </summary>
    void MSDKLoginReturn(WGPlatform.AuthRet ret)
    {
        if (!waitingForAuthResponse)
        {
            return;
        }
        waitingForAuthResponse = false;

        GameClient.Instance.DelayTimeForExit = GameClient.DelayTimeForExit_CommonCase;

        WICore.GeneralWarning(string.Format("MSDKLoginReturn, ret.flag: {0}", ret.flag));
        // Flags 0 and 2005 both take the success path.
        if (ret.flag == 0
            || ret.flag == 2005)
        {
            int platform = ret.platform;
            // Any other platform value skips the server request and shows no popup.
            if (platform == (int)WGPlatform.ePlat.WXPLATID
                || platform == (int)WGPlatform.ePlat.QQPLATID)
            {
                string accessToken = string.Empty;
                string payToken = string.Empty;
                string pf = string.Empty;
                string sessionId = string.Empty;
                string sessionType = string.Empty;
                string refreshToken = string.Empty;

                accessToken = ret.GetAccessToken();
                payToken = ret.GetPayToken();
                pf = ret.GetPayPf();
                sessionId = ret.GetSessionId();
                sessionType = ret.GetSessionType();
                refreshToken = ret.GetWXRefresh();
                // A missing WeChat refresh token is stored as an empty string.
                refreshToken = refreshToken == null ? string.Empty : refreshToken;

                DataManager.Instance.SetPayToken(payToken);
                DataManager.Instance.SetPayPf(pf);
                DataManager.Instance.SetSessionID(sessionId);
                DataManager.Instance.SetSessionType(sessionType);

                //send to game server
                DataManager.Instance.SetAccessToken(accessToken);
                DataManager.Instance.SetOpenID((WGPlatform.ePlat)platform, ret.open_id);
                // Placed after SetOpenID so the byte array is taken once the open id for this
                // reply has been stored.
                DataManager.Instance.SetTeaEncryptionKeyA(DataManager.Instance.GetOpenIdWithPrefixInByteArray());
                DataManager.Instance.SetWxRefreshToken(refreshToken);//set wechat refresh token

                WICore.GeneralWarning(string.Format("Sending login request to game server with prefixed-OpenIdWithPrefix:{0}",
                    DataManager.Instance.playerProfile.OpenIdWithPrefix)
                    );

                // The result arrives through GameServerLoginSucc or GameServerLoginFail,
                // subscribed in Awake; the login timer starts here.
                OnlineClient.Instance.OnlineRequest_Account_AccountLogin(true/*playerInfo*/);

                loginTimer = 0;
                waitingForLoginResponse = true;
            }
        }
        else
        {
            //Auth fails
            int newFlag = ret.flag;
            //for auto login && WXRefreshLogin failed, no more popup login failed
            if(isDuringAutoLogin)
            {
                // During auto-login every auth failure is reported as 1007, which GetAuthFailTips
                // turns into the token-expired text.
                newFlag = 1007;
            }
   
            ShowPopupAuthFailed(newFlag);
            WICore.GeneralLog(string.Format("[LoginFail] Auth failed! flag:{0}, desc:{1}", ret.flag, ret.desc));
        }
    }

    /// <summary>
    /// Maps an auth failure flag to localized text; unlisted flags, including the -1 used for
    /// timeouts, fall to the generic auth-failure text. Several flags share one text: 1006, 1007,
    /// 2007 and 2008 all give the token-expired message.
    /// </summary>
    string GetAuthFailTips(int flag)
    {
        switch (flag)
        {
            case 1004://qq not installed
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED_QQ_NOT_INSTALL");

            case 1005://qq not supported
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED_QQ_NOT_SUPPORT_API");

            case 1001://user cancel
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED_USER_CANCEL");

            case 1003://network error
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED_NETWORK_ERROR");

            case 1002://authentication failure
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED");

            case 1006://token expired
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED_TOKEN_EXPIRED");

            case 1007://QQ refresh token expired
                 return L10NUtil.GetText("TID_ERROR_AUTH_FAILED_TOKEN_EXPIRED");    

            case 2000://weixin not installed
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED_WX_NOT_INSTALL");

            case 2001://weixin not supported
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED_WX_NOT_SUPPORT_API");

            case 2002://user cancel
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED_USER_CANCEL");

            case 2003:
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED_USER_CANCEL");

            case 2004:
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED");

            case 2007:
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED_TOKEN_EXPIRED");

            case 2008://wechat refresh token expired
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED_TOKEN_EXPIRED");

            default:
                return L10NUtil.GetText("TID_ERROR_AUTH_FAILED");
        }
    }

    /// <summary>
    /// Every auth failure counts toward throttling and logs out of the platform. It then shows an
    /// exclusive box whose closing restores the login buttons.
    /// </summary>
    void ShowPopupAuthFailed(int flag)
    {
        this.RecordLoginFailEvent();
        string message = GetAuthFailTips(flag);
        WGPlatform.Instance.Logout(null);

        GUIManager.Instance.GUICommonController.ShowMessageBox(message, OnAuthFailPopupCallback, L10NUtil.GetText("TID_ERROR_AUTH_FAILED_TITLE"),
            MessageBoxButtonsType.OK,
            true,
            true,
            EGUIWindowShowMode.Exclusive);
    }

    /// <summary>
    /// Same box and failure counting as ShowPopupAuthFailed, but with caller-supplied text and no
    /// platform logout.
    /// </summary>
    void ShowPopupLoginFailed(string message, string title)
    {
        this.RecordLoginFailEvent();
        GUIManager.Instance.GUICommonController.ShowMessageBox(message, OnAuthFailPopupCallback, title,
            MessageBoxButtonsType.OK,
            true,
            true,
            EGUIWindowShowMode.Exclusive);
    }

    /// <summary>
    /// Runs when either failure box closes: clears the open id, shows the buttons again and stops
    /// the attack refresh. loginReturnCode holds what GameServerLoginFail stored last, so a
    /// client-update code with a link opens that link, and the attack code quits the app.
    /// </summary>
    void OnAuthFailPopupCallback(MessageBoxResult res)
    {
        OnlineClient.Instance.ResetOpenID();
        this.SetLoginButtonVisible(true);

        this.shouldUpdateLoginFailedText = false;

        if (loginReturnCode == (int)msg.CSLoginErrCode.LOGIN_ERR_CLIENT_NEEDS_UPDATE 
            && !string.IsNullOrEmpty(loginAdditionalInfo))
        {
            Application.OpenURL(loginAdditionalInfo);
        }
        else if (loginReturnCode == (int)msg.CSLoginErrCode.LOGIN_ERR_BE_ATTACKING_FAIL)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Clears the failure streak before the waiting check, so even a reply after the login timeout
    /// resets throttling; only a reply that arrives while waiting loads the next level.
    /// </summary>
    void GameServerLoginSucc(int retCode, string additionalInfo)
    {
        ClearLoginFailEvent();

        if (!waitingForLoginResponse)
        {
            return;
        }

        waitingForLoginResponse = false;

        WICore.GeneralLog("Game server login succeed.");
        levelLoader.StartLoadLevel();
        WICrashMonitor.Instance.CheckReportCrashEvent();
    }

    /// <summary>
    /// Resets the open id even for a late reply, then acts only while the login is still pending.
    /// </summary>
    void GameServerLoginFail(int retCode, string additionalInfo)
    {
        OnlineClient.Instance.ResetOpenID();

        if (!waitingForLoginResponse)
        {
            return;
        }

        waitingForLoginResponse = false;

        WICore.InternalLog(string.Format("[LoginFail] Game server login failed. With server retCode: {0} and additionalInfo: {1}",
            retCode, additionalInfo));

        string title = null;
        string message = null;
        loginReturnCode = retCode;
        loginAdditionalInfo = additionalInfo;

        // Chooses the title and text by server error code; the auth-failure and ban cases also log
        // out of the platform.
        switch ((msg.CSLoginErrCode)loginReturnCode)
        {
            // Returns early: the box has no buttons and no callback, and the failure is not
            // counted. Update keeps the box's text current through shouldUpdateLoginFailedText.
            case msg.CSLoginErrCode.LOGIN_ERR_BE_ATTACKING_FAIL: //服务器处于被攻击状态时不接受玩家主动重新连接
                title = L10NUtil.GetText("TID_ERROR_POP_UP_LOGIN_FAILED_TITLE");
                message = GetLoginFailedAttackingText();
                shouldUpdateLoginFailedText = true;
                GUIManager.Instance.GUICommonController.ShowMessageBox(message, null, title, MessageBoxButtonsType.None, true, true, EGUIWindowShowMode.Exclusive, true);
                return;

            case msg.CSLoginErrCode.LOGIN_ERR_SERVER_MAINTAINING_FAIL: //	服务器维护中
                title = L10NUtil.GetText("TID_ERROR_POP_UP_SERVER_MAINTENANCE_TITLE");
                message = L10NUtil.GetText("TID_ERROR_POP_UP_SERVER_MAINTENANCE");
                break;

            case msg.CSLoginErrCode.LOGIN_ERR_CLIENT_NEEDS_UPDATE://客户端需要更新
                title = L10NUtil.GetText("TID_ERROR_POP_UP_CLIENT_NEEDS_UPDATE_TITLE");
                message = L10NUtil.GetText("TID_ERROR_POP_UP_CLIENT_NEEDS_UPDATE");
                break;

            case msg.CSLoginErrCode.LOGIN_ERR_LOGIN_IS_NOT_ALLOW: //服务器忙-返回该结果,该连接将被暂时禁止登录
                title = L10NUtil.GetText("TID_ERROR_POP_UP_SERVER_MAINTENANCE_TITLE");
                message = L10NUtil.GetText("TID_ERROR_POP_UP_SERVER_MAINTENANCE2");
                break;

            case msg.CSLoginErrCode.LOGIN_ERR_AUTH_FAIL: //登录授权系统 返回授权失败结果
                WICore.InternalWarning("[Dev] Login Failed for LOGIN_ERR_AUTH_FAIL!!");
                //客户端清除帐号信息
                WGPlatform.Instance.Logout(null);
                title = L10NUtil.GetText("TID_ERROR_POP_UP_LOGIN_FAILED_TITLE");
                message = L10NUtil.GetText("TID_ERROR_POP_UP_LOGIN_FAILED");
                break;
            case msg.CSLoginErrCode.LOGIN_ERR_PLAYER_LOGIN_BAN: //封号
                WGPlatform.Instance.Logout(null);
                title = L10NUtil.GetText("TID_ERROR_POP_UP_LOGIN_FAILED_TITLE");
                message = L10NUtil.GetText("TID_ERROR_POP_UP_LOGIN_FAILED_BAN");
                break;
            default:
                title = L10NUtil.GetText("TID_ERROR_POP_UP_LOGIN_FAILED_TITLE");
                message = L10NUtil.GetText("TID_ERROR_POP_UP_LOGIN_FAILED");
                break;
        }


        // Every other code counts as a failure and closes through OnAuthFailPopupCallback.
        ShowPopupLoginFailed(message, title);
    }

    /// <summary>
    /// Combines two localized lines with a time string that DateTimeUtil formats from
    /// AttackRemainTime and the current timestamp.
    /// </summary>
    private string GetLoginFailedAttackingText()
    {
        string dateString = DateTimeUtil.ConvertDateTimeFormat((uint)DataManager.Instance.playerProfile.AttackRemainTime,
            DateTimeUtil.GetCurrentTimeStamp(), false, false);

        string ret = string.Format("{0}\n\n\n{1}\n{2}",
            L10NUtil.GetText("TID_FORCE_DISCONNECT_ATTACK"),
            L10NUtil.GetText("TID_PLAYERBASE_43"),
            dateString);

        return ret;
    }

    //the attack remaining time changes while the message box is still shown,
    //so update it on time
    private void CheckUpdateAttackingText()
    {
        if (!shouldUpdateLoginFailedText)
        {
            return;
        }

        // Once the current timestamp passes AttackRemainTime, the refresh stops and the app
        // restarts with PendingMapID cleared to -1.
        if (DataManager.Instance.playerProfile.AttackRemainTime < DateTimeUtil.GetCurrentTimeStamp())
        {
            shouldUpdateLoginFailedText = false;
            LogicalWorld.Instance.PendingMapID = -1;
            LogicalWorld.Instance.RequestRestartApp();

            return;
        }

        string title = L10NUtil.GetText("TID_ERROR_POP_UP_LOGIN_FAILED_TITLE");
        string message = GetLoginFailedAttackingText();

        // Reopens the box if it was closed, then overwrites its text each frame so the remaining
        // time stays current.
        if (!GUIManager.Instance.GUICommonController.IsMessageBoxShown())
        {
            GUIManager.Instance.GUICommonController.ShowMessageBox(message, null, title, MessageBoxButtonsType.None, true, true, EGUIWindowShowMode.Exclusive, true);
        }

        if (!string.IsNullOrEmpty(message))
        {
            GUIManager.Instance.GUICommonController.UpdateMessageBox(message, title);
        }
    }

    //set qq wx login button visible
    public void SetLoginButtonVisible(bool isShow)
    {
        // Buttons that PrepareUIs has not yet found are skipped, so calls made before it have no
        // effect.
        if (qqLoginButton != null)
        {
            qqLoginButton.gameObject.SetActive(isShow);
        }

        if (wxLoginButton != null)
        {
            wxLoginButton.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Toggles the typed-account panel; does nothing when the controller or the panel is absent.
    /// </summary>
    public void ShowLoginInputPanel(bool isShow)
    {
        if (GUIManager.Instance.GUILoginController != null && GUIManager.Instance.GUILoginController.LoginInputPanel != null)
        {
            GUIManager.Instance.GUILoginController.LoginInputPanel.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Increments and persists the failure streak, then sets a wait from now. Example: the 3rd
    /// failure at time T allows the next login at T+10, and the 6th and each later one at T+300;
    /// the 1st and 2nd leave nextLoginPermitTime unchanged.
    /// </summary>
    private void RecordLoginFailEvent() 
    {
        loginFailTimes++;
        PersistanceDataManager.Instance.SaveContinuousLoginFailTimes(loginFailTimes);
        int newTime = this.GetSecondsForNow();

        if (loginFailTimes >= LOGIN_TIMES_LIMIT2)
        {          
            nextLoginPermitTime = newTime + LOGIN_INTERVAL2;
            PersistanceDataManager.Instance.SaveNextLoginPermitTime(nextLoginPermitTime);
        }
        else if (loginFailTimes >= LOGIN_TIMES_LIMIT1)
        {
            nextLoginPermitTime = newTime + LOGIN_INTERVAL1;
            PersistanceDataManager.Instance.SaveNextLoginPermitTime(nextLoginPermitTime);
        }
    }
    /// <summary>
    /// Called on any server login reply through GameServerLoginSucc; zeroes both values in memory
    /// and in storage.
    /// </summary>
    private void ClearLoginFailEvent() 
    {
        loginFailTimes = 0;
        nextLoginPermitTime = 0; 
        PersistanceDataManager.Instance.SaveNextLoginPermitTime(nextLoginPermitTime);
        PersistanceDataManager.Instance.SaveContinuousLoginFailTimes(loginFailTimes);
    }

    /// <summary>
    /// ToFileTime counts 100-nanosecond ticks, so dividing by 10,000,000 gives whole seconds. The
    /// value is only compared with, or subtracted from, nextLoginPermitTime.
    /// </summary>
    private int GetSecondsForNow()
    {
        System.Int64 now = System.DateTime.Now.ToFileTime() / 10000000;
        return (int)now;
    }

    /// <summary>
    /// Shows the unsupported-runtime notice; its callback quits the app only on OK.
    /// </summary>
    private void NotifyChangeAndroidRuntimeToDalvik()
    {
        string title = L10NUtil.GetText("TID_UNAVAILABLE_ART_RUNTIME_TITLE");
        string message = L10NUtil.GetText("TID_UNAVAILABLE_ART_RUNTIME_MESSAGE");

        GUIManager.Instance.GUICommonController.ShowMessageBox(message, QuitApplicationForUnavailableARTRuntime, title,
        MessageBoxButtonsType.OK,
        true,
        false,
        EGUIWindowShowMode.Exclusive);
    }

    private void QuitApplicationForUnavailableARTRuntime(MessageBoxResult res)
    {
        if (res == MessageBoxResult.OK)
        {
            Application.Quit();
        }
    }
}
