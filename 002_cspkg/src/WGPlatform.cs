/*
 * Bridges the Unity game to a Java plugin class, SSGamePluginManager, through AndroidJNI: most
 * public methods look up one of its static methods by name and signature, pack jvalue arguments
 * and call it, covering login, logout, payment, local notifications, sharing, announcements, crash
 * reporting and app updates. Replies arrive as delimited strings at handler methods such as
 * AuthResponse, ShareResponse, WakeupResponse and the Ntf methods, which split and parse them and
 * then invoke the delegate or event stored by the matching request. Instance creates a GameObject
 * that survives scene loads and runs Init, which caches the class and notification method ids.
 * Login state is shared through mTokens, the static LastSelectedPlat and LoginInfo.Instance, so
 * AuthRequest sets the platform before any reply is parsed.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Android特有的接口封装，如果有Android之外的其它平台需要发布的，则可能需要做出调整
/// </summary>
public partial class WGPlatform : MonoBehaviour
{
    #region ======授权相关=========
    /// <summary>
    /// 授权相关，其中OPENSDK需要的appid相关，都在这里定义
    /// </summary>
    public const string kQQAppId = "<QQ_APP_ID>";  // QQ的appid
    public const string kWXAppId = "<WX_APP_ID>";  // 微信的appid

    /// <summary>
    /// 授权结果，成功，失败 
    /// </summary>
    public enum eFlag
    {
        /// <summary>
        /// AuthResponse keeps a result in LoginInfo only when the flag is eFlag_Succ or
        /// eFlag_WX_RefreshTokenSucc; QQ codes sit in the 1000s and WX codes in the 2000s.
        /// </summary>
        eFlag_Succ = 0,                    // 成功
        // 以下直接参考QQapi的定义，有必要的话可以移到某个专门的文件
        eFlag_QQ_NoAcessToken = 1000,      // QQ登录，wtlogin::ON_RELOGIN_TIMEOUT， 大部分open，大部分qq api通过授权的token可直接调用，但是支付，少部分open，少部分qq api需要强行授权才能使用授权的token调用
        eFlag_QQ_UserCancel = 1001,        // QQ登录，wtlogin::ON_USER_CANCEL，用户主动取消登录
        eFlag_QQ_LoginFail = 1002,         // QQ登录 wtlogin::ON_LOGIN_FAIL，用户登录失败
        eFlag_QQ_NetworkErr = 1003,        // QQ登录 wtlogin::ON_NETWORK_ERROR,登录因网络原因失败
        eFlag_QQ_NotInstall = 1004,        // QQ登录未安装
        eFlag_QQ_NotSupportApi = 1005,     // QQ登录安装版本过低，不支持api调用
        eFlag_QQ_AccessTokenExpired = 1006,// QQ登录accesstoken过期
        eFlag_QQ_PayTokenExpired = 1007, // QQ登录paytoken过期
        eFlag_NotInWhiteList=1008,//IOS登录专属是否不在白名单

        eFlag_WX_NotInstall = 2000,        // WX登录未安装
        eFlag_WX_NotSupportApi = 2001,     // WX登录安装版本过低，不支持api调用
        eFlag_WX_UserCancel = 2002,        // WX登录，用户主动取消登录
        eFlag_WX_UserDeny = 2003,          // WX登录，用户拒绝授权
        eFlag_WX_LoginFail = 2004,         // WX登录，失败
        eFlag_WX_RefreshTokenSucc = 2005,  // WX刷新token成功
        eFlag_WX_RefreshTokenFail = 2006,  // WX刷新accesstoken失败 
        eFlag_WX_AccessTokenExpired = 2007,// WX登录accesstoken过期
        eFlag_WX_RefreshTokenExpired = 2008,// WX登录refreshtoken过期


        eFlag_Error = -1,                  // 通用错误
        /// <summary>
        /// AuthResponse sets this when the message is empty, leaving every other field at its
        /// default.
        /// </summary>
        eFlag_NoLogin = 12345,             // 在登录界面尚未触发登录时的错误
    }

    /// <summary>
    /// Receives every AuthRet that AuthResponse builds, failures included, so handlers must check
    /// flag before reading tokens.
    /// </summary>
    public delegate void WGPlatformAuthDelegate(AuthRet ret);
    public delegate void WGPlatformLogoutDelegate();

    /// <summary>
    /// Assigned only in CreateInstance.
    /// </summary>
    private static WGPlatform m_Instance;

    /// 授权结果/退出登陆的回调
    private WGPlatformAuthDelegate mCallback;
    /// <summary>
    /// Filled by InitJavaClasses and reassigned by RankDevice,
    /// DoesDeviceAcceptAutoAdjustGraphicsSettings and GetXGToken; most other methods declare a
    /// local of the same name that hides this field.
    /// </summary>
    private IntPtr clsSSGamePluginManager;
    /// <summary>
    /// Method ids cached by InitJavaClasses; SendNotification, CancelNotification and
    /// CancelAllNotifications compare them with IntPtr.Zero and return -1 or do nothing when Init
    /// has not run or a lookup failed.
    /// </summary>
    private IntPtr methodAddNotification;
    private IntPtr methodRemoveNotification;
    private IntPtr methodRemoveAllNotifications;
    /// <summary>
    /// Non-null while a logout is pending: Logout skips the Java call until OnLogoutFinished
    /// invokes and clears it.
    /// </summary>
    private WGPlatformLogoutDelegate mLogoutCallback;
    /// <summary>
    /// Auth token相关，包含授权的类型和对应取到的token以及token过期时间
    /// --------------------------------
    /// 调用方式:    
    /// Get???( TokenType type) {
    ///     return  token[type]
    /// }
    /// --------------------------------
    /// 获取到的是int,int, string, _int64格式的数组， 里面是由'，'分隔的字符串 其中
    /// 取到的授权的类型，取到的值，过期时间
    /// 保存到token[type],不同的type 在下面定义
    /// 如： type==TokenType.eToken_QQ_Access   token[ TokenType.eToken_QQ_Access ]是QQ登录拿到的Access_Token
    /// </summary>
    private AuthToken[] mTokens = new AuthToken[(int)WGPlatform.TokenType.eToken_Count];
    /// <summary>
    /// Each value doubles as an index into mTokens and AuthRet.tokens, and eToken_Count sizes that
    /// array at 6 so the highest member, 5, fits.
    /// </summary>
    public enum TokenType
    {
        eToken_QQ_Access = 1,   // QQ登录拿到的Access_Token
        eToken_QQ_Pay = 2,   // QQ登录拿到的Pay_token
        eToken_WX_Access = 3,   // WX登录拿到的Access_Token
        eToken_WX_Code = 4,   //WX登录拿到的CODE
        eToken_WX_Refresh = 5,   //WX登录拿到的refresh token
        eToken_Count = 6,
    }

    // 最近一次发起支付的钻石数
    private int RecordedDiamondNumInLastPayment = -1;

    // 记录下最后的授权的平台ID(这个一个static变量)
    private static bool mReleasePay = true;

    /// <summary>
    /// Starts at -1, and Logout resets it to -1.
    /// </summary>
    public static int PlatformAuthState = -1;

    /// <summary>
    /// Static, so it outlives the instance; stays UNKNOWNPLATID until AuthRequest or another caller
    /// of the public setter changes it.
    /// </summary>
    private static ePlat _LastSelectedPlat = ePlat.UNKNOWNPLATID;
    public static ePlat LastSelectedPlat
    {
        get
        {
            return _LastSelectedPlat;
        }
        set
        {
            _LastSelectedPlat = value;
        }
    }

    /// <summary>
    /// Creates the singleton on first access, so merely reading Instance can trigger Init and its
    /// Java calls.
    /// </summary>
    public static WGPlatform Instance
    {
        get
        {
            if (m_Instance == null)
            {
                CreateInstance();
            }
            return m_Instance;
        }
    }

    public static void CreateInstance()
    {
        if (m_Instance == null)
        {
            GameObject go = new GameObject();
            go.name = "WGPlatformGameObject";
            // DontDestroyOnLoad keeps the object and the handler methods on it alive across scene
            // changes.
            DontDestroyOnLoad(go);
            m_Instance = go.AddComponent<WGPlatform>();
            // Unity runs Awake inside AddComponent, so Awake only logs and the Java setup waits
            // for Init here, once per singleton.
            m_Instance.Init();
        }
    }

    private void Awake()
    {
        WICore.GeneralLog("WGPlatform Awake()");
    }

    /// <summary>
    /// 收到平台发来的授权结果
    /// </summary>
    /// <param name="ret">
    /// {int32(返回码) , string(返回码的描述), int32(平台类型) , string(openid }
    /// 直接由简单类型构成
    /// //平台ID
    /// enum ePlat
    /// {
    /// PLATID_MSDK_QQ=2,   //水晶登录平台qq
    /// PLATID_MSDK_WX=1,	//水晶登录平台wx
    /// }
    /// enum {
    /// eFlag_Succ                  = 0 ,    // 成功
    /// eFlag_QQ_NoAcessToken       = 1000,  // 不支持此api调用或未安装手Q或未集成SDK
    /// eFlag_QQ_UserCancel         = 1001,  // 用户取消
    /// eFlag_QQ_LoginFail          = 1002,  // 登录失败
    /// eFlag_QQ_NetworkErr         = 1003,  // 登录失败，网络异常/服务器异常
    /// eFlag_WX_NotInstall         = 2000,  // 微信版本不兼容
    /// eFlag_WX_NotSupportApi      = 2001,  // 不支持此api调用
    /// eFlag_WX_UserCancel         = 2002,   // 用户取消登录
    /// eFlag_WX_UserDeny           = 2003,   // 用户拒绝授权
    /// eFlag_WX_LoginFail          = 2004,   // 登录失败
    /// eFlag_Error                 = -1,   // 请求失败
    /// }
    /// </param>
    public void AuthTokenResponse(string msg)
    {
        // Expects exactly three comma fields, type, value and expiration: "1,abc,7200" stores an
        // AuthToken with type 1, value abc and expiration 7200 in mTokens[1]. Any other field
        // count, including a value that itself contains a comma, is ignored; int.Parse throws on a
        // non-numeric type, while TryParse leaves expiration 0 on a bad number.
        string[] sArray = msg.Split(',');
        if (sArray.Length == 3)
        {
            AuthToken at = new AuthToken();
            at.type = int.Parse(sArray[0]);
            at.value = sArray[1];
            System.UInt64.TryParse(sArray[2], out at.expiration);
            // mTokens is the same array that AuthResponse hands to each AuthRet, so this also
            // updates the tokens seen through results already delivered.
            mTokens[at.type] = at;
        }
    }

    public void AuthResponse(string msg)
    {
        AuthRet ret = new AuthRet();
        string[] sArray = msg.Split(',');
        //split返回的不能为null，只可能为数组
        if (string.IsNullOrEmpty(msg))
        {
            // An empty message becomes eFlag_NoLogin with every other field left at its default.
            ret.flag = (int)eFlag.eFlag_NoLogin;
        }
        else if (sArray.Length != 7)
        {
            // A wrong field count becomes a login failure for the platform in LastSelectedPlat;
            // WXPLATID and UNKNOWNPLATID both give eFlag_WX_LoginFail, and the other fields stay
            // null or 0.
            ret.flag = (LastSelectedPlat == ePlat.QQPLATID) ? (int)WGPlatform.eFlag.eFlag_QQ_LoginFail : (int)WGPlatform.eFlag.eFlag_WX_LoginFail;
        }
        else
        {
            // Field order is flag, desc, platform, open_id, user_id, pf, pf_key, so
            // "0,ok,2,OID,UID,PF,KEY" yields a successful QQ result. Tokens are not in this
            // message; they come from mTokens, so only tokens AuthTokenResponse has already stored
            // are visible.
            ret.flag = int.Parse(sArray[0]);
            ret.desc = sArray[1];
			ret.platform = int.Parse(sArray[2]);
			ret.open_id = sArray[3];
			ret.tokens = mTokens;
			ret.user_id = sArray[4];
			ret.pf = sArray[5];
			ret.pf_key = sArray[6];
			// Only success and WX token refresh success replace LoginInfo's result; any other flag
			// reaches the callback alone.
			if (ret.flag == (int)eFlag.eFlag_Succ || ret.flag == (int)eFlag.eFlag_WX_RefreshTokenSucc)
			{
				LoginInfo.Instance.SetAuthResult(ret);
			}
        }
        if (mCallback != null)
        {
            mCallback(ret);
            // The callback is one-shot: once cleared, a later reply without a new AuthRequest is
            // still built but delivered to no one.
            mCallback = null;
        }
    }

    /// <summary>
    /// Drops the pending login callback, so the next AuthResponse still parses and stores but calls
    /// nothing.
    /// </summary>
    public void ClearCallback()
    {
        mCallback = null;
    }


    /// <summary>
    /// Expects "result,num" with both parts numeric; result 0 reports
    /// RecordedDiamondNumInLastPayment when it is positive and then requests a partial update. num
    /// is only logged: after LaunchAndroidPay(60), "0,60" reports 60, and so would "0,5".
    /// </summary>
    public void RequestGetPayResult( string message ){
        WICore.GeneralLog("RequestGetPayResult!");
        string[] sArray = message.Split(',');
        if(sArray != null && sArray.Length == 2)
        {
            int result = -1;
            int num = -1;
            // If either part fails to parse, the message leaves only the entry log line behind.
            if(int.TryParse(sArray[0], out result) && int.TryParse(sArray[1], out num))
            {
                WICore.GeneralLog(string.Format("RequestGetPayResult, result: {0}, num: {1}", result, num));
                if(result == 0)
                {
                    if(RecordedDiamondNumInLastPayment > 0)
                    {
                        OnlineClient.Instance.OnlineRequest_Home_ReportRecharge(RecordedDiamondNumInLastPayment);
                    }
                    OnlineClient.Instance.OnlineRequest_Home_PartialUpdate(2);
                }
            }
        }
    }

    #endregion
    #region ======授权相关=========
    // Initialize
    public void Init()
    {
        // InitJavaClasses runs first because the GetStaticMethodID below needs the cached class
        // pointer.
        InitJavaClasses();
        jvalue[] argValues = new jvalue[1];

        // Signature (Z)V: one boolean argument, void return.
        IntPtr methodID = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "InitPlatformSDKPlugin", "(Z)V");

        // mReleasePay is a static initialized to true; it is the only argument sent to
        // InitPlatformSDKPlugin.
        argValues[0].z = mReleasePay;
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodID, argValues);

        // 如果一开始就初始化RDM，可以是真正在一开始检测崩溃
        WGEnableCrashReport();
    }
    #endregion

    #region ======主动授权================

    /// <summary>
    /// Can run again on its own; each call overwrites the cached class and the three notification
    /// method ids, where addNotification takes a string and an int and returns an int id.
    /// </summary>
    public void InitJavaClasses()
    {
        clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        methodAddNotification = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "addNotification", "(Ljava/lang/String;I)I");
        methodRemoveNotification = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "RemoveNotification", "(I)V");
        methodRemoveAllNotifications = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "RemoveAllNotifications", "()V");
    }

    //主动获取token
    public void AuthRequest(ePlat platform, WGPlatformAuthDelegate callback)
    {
        // Callback and platform are stored before the Java call, since AuthResponse reads both
        // when the reply is parsed.
        mCallback = callback;
        LastSelectedPlat = platform;

        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodIDSSAuthLogout = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGLogin", "(I)V");
        jvalue[] argValues = new jvalue[1];
        // The ePlat value goes to WGLogin as a plain int: 1 for WX, 2 for QQ.
        argValues[0].i = (int)platform;
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodIDSSAuthLogout, argValues);
    }

    //主动获取
    public ePlat GetLoginRecord()
    {
        // The Java int is cast straight to ePlat, so values other than 0, 1 or 2 come back as
        // unnamed ePlat values.
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodIDSSAuthLogout = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "GetWGLoginRecord", "()I");
        jvalue[] argValues = new jvalue[0];
        return (ePlat)AndroidJNI.CallStaticIntMethod(clsSSGamePluginManager, methodIDSSAuthLogout, argValues);
    }

    public void ProcessPendingWakeup()
    {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr mild = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGProcessPendingWakeup", "()V");
        jvalue[] argValues = new jvalue[0];
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, mild, argValues);
    }

    #endregion
    #region ======退出登录=========
    // LogOut
    public void Logout(WGPlatformLogoutDelegate callback = null)
    {
        // While an earlier logout is pending, a second call neither replaces the callback nor
        // calls Java again, yet PlatformAuthState is still reset. With a null callback nothing is
        // recorded, so repeated calls each reach Java.
        if (mLogoutCallback == null)
        {
            mLogoutCallback = callback;

            IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
            IntPtr methodIDSSAuthLogout = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "Logout", "()V");
            jvalue[] argValues = new jvalue[0];
            AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodIDSSAuthLogout, argValues);

        }
        PlatformAuthState = -1;

    }

    /// <summary>
    /// Invokes the stored logout callback at most once and clears it, which lets Logout reach Java
    /// again on the next request.
    /// </summary>
    private void OnLogoutFinished()
    {
        if (mLogoutCallback != null)
        {
            mLogoutCallback();
            mLogoutCallback = null;
        }
    }
    #endregion

    #region ======经纬度相关=====
    //获取经纬度
    private static LocationResult m_LocationSuccess;
    private static LocationResult m_LocationFail;
    /// <summary>
    /// Both delegates are stored before locating starts and are replaced by each call, so only the
    /// latest pair hears the result through LocationServiceOnSuccess or LocationServiceOnFail.
    /// </summary>
    public static void GetLocationFromPlatform(LocationResult success, LocationResult fail)
    {
        m_LocationSuccess = success;
        m_LocationFail = fail;

        IntPtr clsLS = AndroidJNI.FindClass("com/tencent/RalteRia/LocationService");
        IntPtr mildIns = AndroidJNI.GetStaticMethodID(clsLS, "getInstance", "()Lcom/tencent/game/SSGame/LocationService;");
        // getInstance returns the Java singleton object; startLocating is then looked up as an
        // instance method and called on that object.
        IntPtr objLS = AndroidJNI.CallStaticObjectMethod(clsLS, mildIns, new jvalue[] { });
        IntPtr mildLoc = AndroidJNI.GetMethodID(clsLS, "startLocating", "()V");
        AndroidJNI.CallVoidMethod(objLS, mildLoc, new jvalue[] { });
    }

    /// <summary>
    /// Reads whatever longitude the Java service holds right now; it doesn't start locating itself.
    /// </summary>
    public static double GetLongitude()
    {
        WICore.GeneralLog("GetLongitude");
        IntPtr clsLS = AndroidJNI.FindClass("com/tencent/RalteRia/LocationService");
        IntPtr mildIns = AndroidJNI.GetStaticMethodID(clsLS, "getInstance", "()Lcom/tencent/game/SSGame/LocationService;");
        IntPtr objLS = AndroidJNI.CallStaticObjectMethod(clsLS, mildIns, new jvalue[] { });
        IntPtr mildLon = AndroidJNI.GetMethodID(clsLS, "getLongitude", "()D");
        return AndroidJNI.CallDoubleMethod(objLS, mildLon, new jvalue[] { });
    }

    public static double GetLatitude()
    {
        WICore.GeneralLog("GetLatitude");
        IntPtr clsLS = AndroidJNI.FindClass("com/tencent/RalteRia/LocationService");
        IntPtr mildIns = AndroidJNI.GetStaticMethodID(clsLS, "getInstance", "()Lcom/tencent/game/SSGame/LocationService;");
        IntPtr objLS = AndroidJNI.CallStaticObjectMethod(clsLS, mildIns, new jvalue[] { });
        IntPtr mildLat = AndroidJNI.GetMethodID(clsLS, "getLatitude", "()D");
        return AndroidJNI.CallDoubleMethod(objLS, mildLat, new jvalue[] { });
    }

    public const int RET_CODE_NO_GPS_DATA = 0;
    public const int RET_CODE_HAS_GPS_DATA = 1;
    public const int ERROR_NOT_OPEN_GPS = 0;
    public const int ERROR_GPS_TIMEOUT = 1;

    /// <summary>
    /// Receives the int parsed from the Java result string.
    /// </summary>
    public delegate void LocationResult(int resultCode);

    /// <summary>
    /// int.Parse throws on a non-numeric string, and m_LocationSuccess must have been set by
    /// GetLocationFromPlatform beforehand.
    /// </summary>
    void LocationServiceOnSuccess(string resultCode)
    {
        WICore.GeneralLog("LocationServiceOnSuccess");
        m_LocationSuccess(int.Parse(resultCode));
    }

    void LocationServiceOnFail(string resultCode)
    {
        WICore.GeneralLog("LocationServiceOnFail " + resultCode.ToString());
        m_LocationFail(int.Parse(resultCode));
    }
    #endregion

    #region ======Pay=========
    /// <summary>
    /// Records diamondNum for RequestGetPayResult, then sends pf and the count as two Java strings.
    /// GetAuthRet() must return a stored result here, so a successful login has to come first.
    /// </summary>
    public void LaunchAndroidPay(int diamondNum)
    {
        WICore.GeneralLog(string.Format("LaunchAndroidPay", new object[0]));
        RecordedDiamondNumInLastPayment = diamondNum;
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodLaunchPay = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "LaunchPay" , "(Ljava/lang/String;Ljava/lang/String;)V");
        jvalue[] argValues = new jvalue[2];
        argValues[0].l = AndroidJNI.NewStringUTF(LoginInfo.Instance.GetAuthRet().GetPayPf());
        argValues[1].l = AndroidJNI.NewStringUTF(diamondNum.ToString());
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodLaunchPay, argValues);
    }
    #endregion
    #region ======midas==

    /// <summary>
    /// Sends payChannel as a Java byte, then pf and three strings; like LaunchAndroidPay it needs a
    /// stored login result, but it leaves RecordedDiamondNumInLastPayment unchanged.
    /// </summary>
    public void LaunchAndroidMPPay(byte payChannel, string saveValue, string discountType, string discountUrl)
    {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodLaunchPay = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "LaunchMPPay" , "(BLjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
        jvalue[] argValues = new jvalue[5];
        argValues[0].b = payChannel;
        argValues[1].l = AndroidJNI.NewStringUTF(LoginInfo.Instance.GetAuthRet().GetPayPf());
        argValues[2].l = AndroidJNI.NewStringUTF(saveValue);
        argValues[3].l = AndroidJNI.NewStringUTF(discountType);
        argValues[4].l = AndroidJNI.NewStringUTF(discountUrl);
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodLaunchPay, argValues);
    }

    #endregion
    #region =========本地推送 ============

    /// <summary>
    /// Returns the id the Java side assigns, for later use with CancelNotification, or -1 when the
    /// cached ids are missing.
    /// </summary>
    public int SendNotification(string msg, int delaySeconds)
    {
        if (clsSSGamePluginManager != IntPtr.Zero && methodAddNotification != IntPtr.Zero)
        {
            jvalue[] args = new jvalue[2];
            args[0].l = AndroidJNI.NewStringUTF(msg);
            args[1].i = delaySeconds;
            int id = AndroidJNI.CallStaticIntMethod(clsSSGamePluginManager, methodAddNotification, args);
            return id;
        }
        else
        {
            return -1;
        }
    }
    /// <summary>
    /// Does nothing when the cached ids are missing, so a cancel that cannot run gives no signal.
    /// </summary>
    public void CancelNotification(int id)
    {
        if (clsSSGamePluginManager != IntPtr.Zero && methodRemoveNotification != IntPtr.Zero)
        {
            jvalue[] args = new jvalue[1];
            args[0].i = id;
            AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodRemoveNotification, args);
        }
    }

    public void CancelAllNotifications()
    {
        if (clsSSGamePluginManager != IntPtr.Zero && methodRemoveAllNotifications != IntPtr.Zero)
        {
            jvalue[] args = new jvalue[0];
            AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodRemoveAllNotifications, args);
        }
    }
    public void ClearNotificationNumber()
    {
    }
    #endregion

    #region ======硬件画面相关
    /// <summary>
    /// Overwrites the cached class pointer on each call; returns 0 when the class or method can't
    /// be found.
    /// </summary>
    public int RankDevice()
    {
        clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodID = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "RankDevice", "()I");
        if (clsSSGamePluginManager != IntPtr.Zero && methodID != IntPtr.Zero)
        {
            jvalue[] args = new jvalue[0];
            return AndroidJNI.CallStaticIntMethod(clsSSGamePluginManager, methodID, args);
        }
        return 0;
    }

    /// <summary>
    /// A nonzero Java int means true; when the method can't be reached the answer is also true, so
    /// auto adjustment is allowed by default.
    /// </summary>
    public bool DoesDeviceAcceptAutoAdjustGraphicsSettings()
    {
        clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodID = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "DoesDeviceAcceptAutoAdjustGraphicsSettings", "()I");
        if (clsSSGamePluginManager != IntPtr.Zero && methodID != IntPtr.Zero)
        {
            jvalue[] args = new jvalue[0];
            int result = AndroidJNI.CallStaticIntMethod(clsSSGamePluginManager, methodID, args);
            WICore.GeneralLog(string.Format("DoesDeviceAcceptAutoAdjustGraphicsSettings returned value {0}", result));
            return result != 0;
        }
        else
        {
            WICore.GeneralLog("Cann't call java function DoesDeviceAcceptAutoAdjustGraphicsSettings!");
            return true;
        }
    }
    #endregion   

    #region ====== XG_Token =========

    /// <summary>
    /// Reassigns the cached class pointer, then returns the string from GetXGToken directly.
    /// </summary>
    public string GetXGToken()
    {
        string xgToken = string.Empty;
        clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodID = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "GetXGToken", "()Ljava/lang/String;");
        xgToken = AndroidJNI.CallStaticStringMethod(clsSSGamePluginManager, methodID, new jvalue[0]);
        return xgToken;
    }

    #endregion
    #region ======公告相关=======

    /// <summary>
    /// Sent as the int first argument of HaveAnyAnnouncement and ShowAnnouncement.
    /// </summary>
    public enum eMSG_NOTICETYPE
    {
        eMSG_NOTICETYPE_ALERT = 0, // 弹窗
        eMSG_NOTICETYPE_SCROLL = 1, // 滚动
    }

    /// <summary>
    /// Asks Java whether an announcement of this type exists for the scene string and returns its
    /// boolean.
    /// </summary>
    public bool WGHaveNotice(eMSG_NOTICETYPE type, string scene)
    {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr haveAnnouncementID = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "HaveAnyAnnouncement", "(ILjava/lang/String;)Z");
        jvalue[] argValues = new jvalue[2];
        argValues[0].i = (int)type;
        argValues[1].l = AndroidJNI.NewStringUTF(scene);
        return AndroidJNI.CallStaticBooleanMethod(clsSSGamePluginManager, haveAnnouncementID, argValues);
    }

    /// <summary>
    /// Same argument packing as WGHaveNotice, but calls ShowAnnouncement and returns nothing.
    /// </summary>
    public void WGShowNotice(eMSG_NOTICETYPE type, string scene)
    {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr showAnnouncementID = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "ShowAnnouncement", "(ILjava/lang/String;)V");
        jvalue[] argValues = new jvalue[2];
        argValues[0].i = (int)type;
        argValues[1].l = AndroidJNI.NewStringUTF(scene);
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, showAnnouncementID, argValues);
    }

    public void WGHideScrollNotice()
    {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr hideAnnouncementID = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "HideScrollAnnouncement", "()V");
        jvalue[] argValues = new jvalue[0];
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, hideAnnouncementID, argValues);
    }
    #endregion

    #region ======RDM/MTA统计相关=======

    /// <summary>
    /// 生产包需调用该方法关闭RDM， 默认开
    /// </summary>
    public void WGEnableCrashReport()
    {
        // The no-argument form turns both flags on; Init calls it right after plugin setup.
        WGEnableCrashReport(true, true);
    }

    /// <summary>
    /// 生产包需调用该方法关闭RDM、MTA，， 默认开
    /// </summary>
    public void WGDisableCrashReport()
    {
        // Turns both flags off through the same Java method.
        WGEnableCrashReport(false, false);
    }

    /// <summary>
    /// The two event ids below are gameName plus the _Exception and _Feedback suffixes.
    /// </summary>
    const string gameName = "RalteRia";
    const string exceptionName = gameName + "_Exception";
    const string gameFeedbackName = gameName + "_Feedback";

    /// <summary>
    /// 开启/关闭Bugly上报以及MTA打点统计(暂不提供Bugly关闭接口)
    /// </summary>
    public void WGEnableCrashReport(bool isRdmEnabled, bool isMtaEnabled)
    {
        // Both flags go to the Java WGEnableCrashReport as booleans, in the order isRdmEnabled,
        // isMtaEnabled.
        WICore.GeneralLog(String.Format("WGEnableCrashReport(RDM={0}, MTA={1})", isRdmEnabled, isMtaEnabled));
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGEnableCrashReport = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGEnableCrashReport", "(ZZ)V");
        jvalue[] argValues = new jvalue[2];
        argValues[0].z = isRdmEnabled;
        argValues[1].z = isMtaEnabled;
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodWGEnableCrashReport, argValues);
    }

    /// <summary>
    /// 记录事件日志
    /// </summary>
    public void WGReportEvent(string txt, bool isRealTime = true, bool exception = false)
    {
        // exception picks exceptionName over gameName, but the event is only written through
        // WICore.GeneralLog; nothing is sent to Java.
        string eventID = exception ? exceptionName : gameName;
        WICore.GeneralLog(String.Format("WGReportEvent: [{0}] {1}", eventID, txt));
    }



    /// <summary>
    /// gameFeedbackName goes first, so the Java side receives every feedback text under that fixed
    /// id.
    /// </summary>
    public void WGFeedback(string feedback)
    {
        WICore.GeneralLog(String.Format("WGFeedback: [{0}] {1}", gameFeedbackName, feedback));
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGFeedback = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGFeedback", "(Ljava/lang/String;Ljava/lang/String;)V");

        jvalue[] argValues = new jvalue[2];
        argValues[0].l = AndroidJNI.NewStringUTF(gameFeedbackName);
        argValues[1].l = AndroidJNI.NewStringUTF(feedback);
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodWGFeedback, argValues);
    }

    /// <summary>
    /// Passes reason and stack unchanged as two Java strings.
    /// </summary>
    public void WGThrowException(string reason, string stack)
    {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGReportEvent = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGThrowException", "(Ljava/lang/String;Ljava/lang/String;)V");
        jvalue[] argValues = new jvalue[2];
        argValues[0].l = AndroidJNI.NewStringUTF(reason);
        argValues[1].l = AndroidJNI.NewStringUTF(stack);
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodWGReportEvent, argValues);
    }

    /// <summary>
    /// 设定在手机Home界面（放置后台）情况下的退出任务，Java部分负责
    /// </summary>
    public void WGSetDelayExitTask(int delaySeconds)
    {
        // delaySeconds passes as a Java int to SetDelayExitTask.
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGReportEvent = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "SetDelayExitTask", "(I)V");
        jvalue[] argValues = new jvalue[1];
        argValues[0].i = delaySeconds;
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodWGReportEvent, argValues);
    }

    /// <summary>
    /// 取消超时退出任务
    /// </summary>
    public void WGCancelDelayExitTask()
    {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGReportEvent = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "CancelDelayExitTask", "()V");
        jvalue[] argValues = new jvalue[0];
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodWGReportEvent, argValues);
    }

    /// <summary>
    /// Unlike the other wrappers here, this one frees its local references once the call is done.
    /// </summary>
    public void WGCacheGameLog(string msg)
    {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGReportEvent = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGCacheLog", "(Ljava/lang/String;)V");
        jvalue[] argValues = new jvalue[1];
        argValues[0].l = AndroidJNI.NewStringUTF(msg);
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodWGReportEvent, argValues);
        //防止frame 溢出
        AndroidJNI.DeleteLocalRef((IntPtr)argValues[0].l);
        // The string reference can only go after the call returns, since Java reads it during the
        // call; the class reference goes too because it is fetched fresh each time.
        AndroidJNI.DeleteLocalRef(clsSSGamePluginManager);
    }

    /// <summary>
    /// Returns the Java string from GetTombDir as is.
    /// </summary>
    public string WGGetTombDir()
    {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGReportEvent = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "GetTombDir", "()Ljava/lang/String;");
        jvalue[] argValues = new jvalue[0];
        return AndroidJNI.CallStaticStringMethod(clsSSGamePluginManager, methodWGReportEvent, argValues);
    }
    #endregion
    #region ======设备操作系统版本号获取========


    /// <summary>
    /// 用于iOS写本地通知
    /// </summary>
    [DllImport("__Internal")]
    private static extern void C_AlertMessage(string title, string message);

    /// <summary>
    /// __Internal binds these externs to native functions linked into the app itself, as on iOS;
    /// the IOS wrappers below pass their arguments straight through.
    /// </summary>
    [DllImport("__Internal")]
    private static extern int C_SendLocalNotification(string msg, int delaySeconds);

    [DllImport("__Internal")]
    private static extern void C_CancelLocalNotification(int notificationId);

    [DllImport("__Internal")]
    private static extern void C_CancelAllLocalNotification();

    [DllImport("__Internal")]
    private static extern void C_SetIconBadgeNumber(int number);

    public void AlertMessageIOS(string title, string message)
    {
        C_AlertMessage(title, message);
    }

    /// <summary>
    /// Returns the native id that CancelNotificationIOS takes.
    /// </summary>
    public int SendNotificationIOS(string msg, int delaySeconds)
    {
        return C_SendLocalNotification(msg, delaySeconds);
    }

    public void CancelNotificationIOS(int id)
    {
        C_CancelLocalNotification(id);
    }

    public void CancelAllNotificationsIOS()
    {
        C_CancelAllLocalNotification();
    }

    public void SetIconBadgeNumberIOS(int number)
    {
        C_SetIconBadgeNumber(number);
    }

    /// <summary>
    /// Passes the ePlat value as an int and returns the Java boolean.
    /// </summary>
    public bool WGIsPlatformInstalled(ePlat platform)
    {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGIsPlatformInstalled = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGIsPlatformInstalledPlugin", "(I)Z");
        jvalue[] argValues = new jvalue[1];
        argValues[0].i = (int)platform;
        return AndroidJNI.CallStaticBooleanMethod(clsSSGamePluginManager, methodWGIsPlatformInstalled, argValues);

    }

    public bool WGIsPlatformSupportAPI(ePlat platform)
    {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGIsPlatformSupportAPI = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGIsPlatformSupportAPIPlugin", "(I)Z");
        jvalue[] argValues = new jvalue[1];
        argValues[0].i = (int)platform;
        return AndroidJNI.CallStaticBooleanMethod(clsSSGamePluginManager, methodWGIsPlatformSupportAPI, argValues);
    }

    /// <summary>
    /// GetChannelID and GetRegisterChannelID call different Java methods with the same empty
    /// signature and return their ints unchanged.
    /// </summary>
    public int GetChannelID()
    {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGGetChannelID = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGGetChannelID", "()I");
        jvalue[] argValues = new jvalue[0];
        return AndroidJNI.CallStaticIntMethod(clsSSGamePluginManager, methodWGGetChannelID, argValues);
    }

    public int GetRegisterChannelID()
    {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGGetChannelID = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGGetRegisterChannelID", "()I");
        jvalue[] argValues = new jvalue[0];
        return AndroidJNI.CallStaticIntMethod(clsSSGamePluginManager, methodWGGetChannelID, argValues);
    }

    /// <summary>
    /// Returns 0 when the class or method is missing, otherwise the Java long from GetStorageSize.
    /// </summary>
    public long GetDeviceStorageSize()
    {
        long deviceSize = 0;
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodID = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "GetStorageSize", "()J");
        if (clsSSGamePluginManager != IntPtr.Zero && methodID != IntPtr.Zero)
        {
            jvalue[] args = new jvalue[0];
            deviceSize = AndroidJNI.CallStaticLongMethod(clsSSGamePluginManager, methodID, args);
        }
        return deviceSize;
    }

	/// <summary>
	/// Falls back to false when the Java method can't be found.
	/// </summary>
	public bool IsArtInUse()
	{
		IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
		IntPtr methodWGIsArtInUse = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGIsArtInUse", "()Z");
		if (clsSSGamePluginManager != IntPtr.Zero && methodWGIsArtInUse != IntPtr.Zero) {
			jvalue[] args = new jvalue[0];
			return AndroidJNI.CallStaticBooleanMethod(clsSSGamePluginManager, methodWGIsArtInUse, args);
		}
		return false;
	}

	#endregion
	
	#region ====== 响应分享接口
	
	/// <summary>
	/// Receives the int parsed by ShareResponse.
	/// </summary>
	public delegate void WGPlatformShareDelegate(int result);
	/// <summary>
	/// One slot for all share kinds: each send replaces the callback, and ShareResponse doesn't
	/// clear it, so it can also hear later share results.
	/// </summary>
	private WGPlatformShareDelegate mShareCallBack;
	
	/// <summary>
	/// Sent as the int first argument; QQ uses 2 for the session scene and 1 for the timeline,
	/// unlike WXScene, where the session is 0.
	/// </summary>
	public enum QQScene
	{
		/// <summary>
		/// 发送到好友
		/// </summary>
		QQSceneSession = 2,
		/// <summary>
		/// 分享到"QQ空间"
		/// </summary>
		QQSceneTimeline = 1,
	}

	/// <summary>
	/// 发布与QQ客户端的消息，包含标题、描述、跳转的URL以及缩略图的URL
	/// </summary>
	/// <param name="scene">
	/// QQScene_Session：分享到"QQ好友"
	/// QQScene_Timeline：分享到"QQ空间"
	/// </param>
	/// <param name='title'>
	/// 标题
	/// </param>
	/// <param name='desc'>
	/// 描述
	/// </param>
	/// <param name='url'>
	/// 跳转的URL
	/// </param>
	/// <param name='imgUrl'>
	/// 缩略图的URL
	/// </param>
	public void WGSendToQQ(QQScene scene, string title, string desc, string url, string imgUrl, WGPlatformShareDelegate callback)
	{
		// Stored before the Java call so ShareResponse can reach it.
		mShareCallBack = callback;
		IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
		IntPtr methodWGSendToQQPlugin = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGSendToQQPlugin", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
		jvalue[] argValues = new jvalue[5];
		argValues[0].i = (int)scene;
		argValues[1].l = AndroidJNI.NewStringUTF(title);
		argValues[2].l = AndroidJNI.NewStringUTF(desc);
		argValues[3].l = AndroidJNI.NewStringUTF(url);
		argValues[4].l = AndroidJNI.NewStringUTF(imgUrl);
		AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodWGSendToQQPlugin, argValues);
		return;
	}
	
	/// <summary>
	/// Sends to QQ with photo.
	/// </summary>
	public void WGSendToQQWithPhoto(QQScene scene, string path, WGPlatformShareDelegate callback)
	{
		mShareCallBack = callback;
		IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
		IntPtr methodWGSendToQQWithPhotoPlugin = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGSendToQQWithPhotoPlugin", "(ILjava/lang/String;)V");
		jvalue[] argValues = new jvalue[2];
		argValues[0].i = (int)scene;
		argValues[1].l = AndroidJNI.NewStringUTF(path);
		AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodWGSendToQQWithPhotoPlugin, argValues);
	}
	
	/// <summary>
	/// Sends to QQ game friend
	/// </summary>
	public bool WGSendToQQGameFriend(int act
                                   , string friendOpenId
                                   , string title
                                   , string summary
                                   , string targetUrl
                                   , string imgUrl
                                   , string previewText
                                   , string gameTag
                                   , WGPlatformShareDelegate callback)
	{
		// Unlike the other QQ sends this returns the Java boolean; act goes as an int, then seven
		// strings in parameter order.
		mShareCallBack = callback;
		IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
		IntPtr methodWGSendToQQGameFriendPlugin = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGSendToQQGameFriendPlugin", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
		jvalue[] argValues = new jvalue[8];
		argValues[0].i = (int)act;
		argValues[1].l = AndroidJNI.NewStringUTF(friendOpenId);
		argValues[2].l = AndroidJNI.NewStringUTF(title);
		argValues[3].l = AndroidJNI.NewStringUTF(summary);
		argValues[4].l = AndroidJNI.NewStringUTF(targetUrl);
		argValues[5].l = AndroidJNI.NewStringUTF(imgUrl);
		argValues[6].l = AndroidJNI.NewStringUTF(previewText);
		argValues[7].l = AndroidJNI.NewStringUTF(gameTag);
		return AndroidJNI.CallStaticBooleanMethod(clsSSGamePluginManager, methodWGSendToQQGameFriendPlugin, argValues);
	}

	/************************************************************************/
	/* 微信方法定义
	/************************************************************************/
	public enum WXScene
	{
		/// <summary>
		/// 发送给好友
		/// </summary>
		WXSceneSession = 0,
		/// <summary>
		/// 分享到朋友圈
		/// </summary>
		WXSceneTimeline = 1,
	}

	/// <summary>
	/// 发布与微信客户端的消息，包含标题、描述、跳转的URL以及缩略图的URL。此方法会引起微信客户端切换
	/// </summary>
	/// <param name='scene'>
	/// 发送场景
	/// WXScene_Session：好友
	/// WXScene_Timeline：朋友圈
	/// </param>
	/// <param name='title'>
	/// 标题
	/// </param>
	/// <param name='desc'>
	/// 描述
	/// </param>
	/// <param name='url'>
	/// 跳转的URL
	/// </param>
	/// <param name='mediaTagName'>
	/// 微信终端展示需要用到的信息，会在微信的开放平台上统计信息
	/// </param>
	/// <param name='thumbFileName'>
	/// 本地缩略图文件路径 最大32kb
	/// </param>
	public void WGSendToWeixin(WXScene scene, string title, string desc, string url, string mediaTagName, string thumbFileName, WGPlatformShareDelegate callback)
	{
		// Six arguments: scene as an int, then title, desc, url, mediaTagName and thumbFileName as
		// Java strings.
		mShareCallBack = callback;
		IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
		IntPtr methodWGSendToWeixinPlugin = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGSendToWeixinPlugin", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
		jvalue[] argValues = new jvalue[6];
		argValues[0].i = (int)scene;
		argValues[1].l = AndroidJNI.NewStringUTF(title);
		argValues[2].l = AndroidJNI.NewStringUTF(desc);
		argValues[3].l = AndroidJNI.NewStringUTF(url);
		argValues[4].l = AndroidJNI.NewStringUTF(mediaTagName);
		argValues[5].l = AndroidJNI.NewStringUTF(thumbFileName);
		AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodWGSendToWeixinPlugin, argValues);
	}
	
	/// <summary>
	/// Sends to Weixin with photo.
	/// </summary>
	public void WGSendToWeixinWithPhoto(WXScene scene, string mediaTagName, string path, WGPlatformShareDelegate callback)
	{
		// The Java signature takes three arguments, scene, mediaTagName and path, filled in that
		// order.
		mShareCallBack = callback;
		IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
		IntPtr methodWGSendToWeixinWithPhotoPlugin = AndroidJNI.GetStaticMethodID(
			clsSSGamePluginManager, "WGSendToWeixinWithPhotoPlugin", "(ILjava/lang/String;Ljava/lang/String;)V");
		jvalue[] argValues = new jvalue[6];
		argValues[0].i = (int)scene;
		argValues[1].l = AndroidJNI.NewStringUTF(mediaTagName);
		argValues[2].l = AndroidJNI.NewStringUTF(path);
		AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodWGSendToWeixinWithPhotoPlugin, argValues);
	}

	public bool WGSendToWXGameFriend(string friendOpenId
                                    , string title
                                    , string content
                                    , string imageUrl
                                    , string targetUrl
                                    , string btnName
                                    , string messageExt
                                    , string msdkExtInfo
                                    , WGPlatformShareDelegate callback)
	{
		// Eight strings in parameter order; returns the Java boolean.
		mShareCallBack = callback;
		IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
		IntPtr methodWGSendToWXGameFriendPlugin = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGSendToWXGameFriendPlugin", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
		jvalue[] argValues = new jvalue[8];
		argValues[0].l = AndroidJNI.NewStringUTF(friendOpenId);
		argValues[1].l = AndroidJNI.NewStringUTF(title);
		argValues[2].l = AndroidJNI.NewStringUTF(content);
		argValues[3].l = AndroidJNI.NewStringUTF(imageUrl);
		argValues[4].l = AndroidJNI.NewStringUTF(targetUrl);
		argValues[5].l = AndroidJNI.NewStringUTF(btnName);
		argValues[6].l = AndroidJNI.NewStringUTF(messageExt);
		argValues[7].l = AndroidJNI.NewStringUTF(msdkExtInfo);
		return AndroidJNI.CallStaticBooleanMethod(clsSSGamePluginManager, methodWGSendToWXGameFriendPlugin, argValues);
	}
	
	/// <summary>
	/// 分享回调
	/// </summary>
	/// <param name='msg'>
	/// 对应的响应码
	/// </param>
	private void ShareResponse(string msg)
	{
		// int.TryParse writes 0 to result when parsing fails, so a non-numeric message reaches the
		// callback as 0, not -1.
		int result = -1;
		int.TryParse(msg, out result);
		if (mShareCallBack != null)
		{
			mShareCallBack(result);
		}
	}
	
	#endregion
	#region ====== 被拉起接口

	/// <summary>
	/// Defaults are errCode 0, platform UNKNOWNPLATID and null strings; WakeupResponse overwrites
	/// every field before delivery.
	/// </summary>
	public class WakeupRet
	{
		public int errCode = 0;
		public int platform = (int)ePlat.UNKNOWNPLATID;
		// 来自微信，QQ开放平台分享到游戏里的code
		public string code = null;
		// 来自于微信
		public string media_tag_name = null;
		// 来自于QQ
		public string openId = null;
	}
	
	public delegate void WGPlatformWakeupDelegate(WakeupRet ret);
	/// <summary>
	/// Kept until SetWakeupDelegate replaces it, so it hears every wakeup that parses.
	/// </summary>
	private WGPlatformWakeupDelegate mWakeupCallback;
	
	/// <summary>
	/// Replaces the single wakeup callback; passing null stops delivery.
	/// </summary>
	public void SetWakeupDelegate(WGPlatformWakeupDelegate callback)
	{
		mWakeupCallback = callback;
	}
	
	/// <summary>
	/// 拉起回调
	/// </summary>
	/// <param name='msg'>
	/// 返回登陆结果
	/// json格式{int errCode, char* code}
	/// </param>
	private void WakeupResponse(string msg)
	{
		// Expects five comma fields: errCode, platform, code, media_tag_name, openId.
		// "0,1,CODE,TAG," still splits into five with an empty openId; any other count, or a
		// non-numeric errCode or platform, drops the message silently.
		string[] sArray = msg.Split(',');
		if (sArray.Length == 5)
		{
			WakeupRet ret = new WakeupRet();
			// TryParse writes straight into ret's fields, and a failed parse returns before
			// anything is delivered.
			if(!int.TryParse(sArray[0], out ret.errCode))
			{
				return;
			}
			if(!int.TryParse(sArray[1], out ret.platform))
			{
				return;
			}
			ret.code = sArray[2];
			ret.media_tag_name = sArray[3];
			ret.openId = sArray[4];
			
			if (mWakeupCallback != null)
			{
				mWakeupCallback(ret);
			}
		}
	}
	#endregion
	#region ======更新包======

    /// <summary>
    /// Each update delegate's parameters follow the order of the $-separated fields its Ntf handler
    /// parses.
    /// </summary>
    public delegate void CheckNeedUpdateResponseHandler(long newApkSize
                                                      , string newFeature
                                                      , long patchSize
                                                      , int status
                                                      , string updateDownloadUrl
                                                      , int updateMethod);
    public delegate void DownloadAppProgressChangedHandler(long receiveDataLen
                                                         , long totalDataLen);
    public delegate void DownloadAppStateChangedHandler(int state
                                                      , int errorCode
                                                      , string errorMsg);
    public delegate void DownloadYYBProgressChangedHandler(string url
                                                         , long receiveDataLen
                                                         , long totalDataLen);
    public delegate void DownloadYYBStateChangedHandler(string url
                                                      , int state
                                                      , int errorCode
                                                      , string errorMsg);

    /// <summary>
    /// SetupUpdateCallbacks assigns these with =, replacing any handlers added before, and
    /// ResetUpdateCallbacks sets all five to null.
    /// </summary>
    public event CheckNeedUpdateResponseHandler OnCheckNeedUpdateResponse = null;
    public event DownloadAppProgressChangedHandler OnDownloadAppProgressChanged = null;
    public event DownloadAppStateChangedHandler OnDownloadAppStateChanged = null;
    public event DownloadYYBProgressChangedHandler OnDownloadYYBProgressChanged = null;
    public event DownloadYYBStateChangedHandler OnDownloadYYBStateChanged = null;

    ///WGSDK－检查是否存在更新包
    public void WGCheckNeedUpdate() {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGCheckNeedUpdate = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGCheckNeedUpdate", "()V");
        jvalue[] argValues = new jvalue[0];
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodWGCheckNeedUpdate, argValues);
    }

    ///WGSDK－开始启动更新（资源更新）
    public void WGStartCommonUpdate() {
        // WGStartCommonUpdate and WGStartSaveUpdate differ only in the Java method name they call.
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGStartCommonUpdate = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGStartCommonUpdate", "()V");
        jvalue[] argValues = new jvalue[0];
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodWGStartCommonUpdate, argValues);
    }
    ///WGSDK－开始启动更新（大包更新）
    public void WGStartSaveUpdate() {
        IntPtr clsSSGamePluginManager = AndroidJNI.FindClass("com/tencent/RalteRia/SSGamePluginManager");
        IntPtr methodWGStartSaveUpdate = AndroidJNI.GetStaticMethodID(clsSSGamePluginManager, "WGStartSaveUpdate", "()V");
        jvalue[] argValues = new jvalue[0];
        AndroidJNI.CallStaticVoidMethod(clsSSGamePluginManager, methodWGStartSaveUpdate, argValues);
    }

    /// <summary>
    /// Each call sets all five events, so a null argument clears that event.
    /// </summary>
    public void SetupUpdateCallbacks(CheckNeedUpdateResponseHandler inOnCheckNeedUpdateResponse
                                   , DownloadAppProgressChangedHandler inOnDownloadAppProgressChanged
                                   , DownloadAppStateChangedHandler inOnDownloadAppStateChanged
                                   , DownloadYYBProgressChangedHandler inOnDownloadYYBProgressChanged
                                   , DownloadYYBStateChangedHandler inOnDownloadYYBStateChanged) {
        OnCheckNeedUpdateResponse = inOnCheckNeedUpdateResponse;
        OnDownloadAppProgressChanged = inOnDownloadAppProgressChanged;
        OnDownloadAppStateChanged = inOnDownloadAppStateChanged;
        OnDownloadYYBProgressChanged = inOnDownloadYYBProgressChanged;
        OnDownloadYYBStateChanged = inOnDownloadYYBStateChanged;
    }

	public void ResetUpdateCallbacks() {
		OnCheckNeedUpdateResponse = null;
		OnDownloadAppProgressChanged = null;
		OnDownloadAppStateChanged = null;
		OnDownloadYYBProgressChanged = null;
		OnDownloadYYBStateChanged = null;
	}

    /// <summary>
    /// Splitting on $ lets newFeature and the URL contain commas: "100$fix$20$1$url$2" gives
    /// newApkSize 100, newFeature fix, patchSize 20, status 1, updateDownloadUrl url, updateMethod
    /// 2. A $ inside a text field makes seven parts and the message is dropped, as it is when any
    /// number fails to parse.
    /// </summary>
    private void CheckNeedUpdateResponseNtf(string msg) {
        WICore.InternalLog("[Cat] CheckNeedUpdateResponseNtf Called! " + msg);
        string[] sArray = msg.Split('$');
        if(sArray != null && sArray.Length == 6) {
            long newApkSize = 0;
            long patchSize = 0;
            int status = 0;
            int updateMethod = 0;
            if(long.TryParse(sArray[0], out newApkSize) &&
               long.TryParse(sArray[2], out patchSize) &&
               int.TryParse(sArray[3], out status) &&
               int.TryParse(sArray[5], out updateMethod)) {
                if(OnCheckNeedUpdateResponse != null) {
                    OnCheckNeedUpdateResponse(newApkSize
                                            , sArray[1]
                                            , patchSize
                                            , status
                                            , sArray[4]
                                            , updateMethod);
                }
            }
        }
    }

    /// <summary>
    /// "512$2048" reports 512 of 2048; both parts must parse as long, or nothing is raised.
    /// </summary>
    private void DownloadAppProgressChangedNtf(string msg) {
        string[] sArray = msg.Split('$');
        if(sArray != null && sArray.Length == 2) {
            long receiveDataLen = 0;
            long totalDataLen = 0;
            if(long.TryParse(sArray[0], out receiveDataLen) &&
               long.TryParse(sArray[1], out totalDataLen )) {
                if(OnDownloadAppProgressChanged != null) {
                    OnDownloadAppProgressChanged(receiveDataLen
                                               , totalDataLen);
                }
            }
        }
    }

    /// <summary>
    /// Format is state$errorCode$errorMsg; errorMsg passes through unparsed, but a $ inside it
    /// changes the count and drops the message.
    /// </summary>
    private void DownloadAppStateChangedNtf(string msg) {
        string[] sArray = msg.Split('$');
        if(sArray != null && sArray.Length == 3) {
            int state = 0;
            int errorCode = 0;
            if(int.TryParse(sArray[0], out state) &&
               int.TryParse(sArray[1], out errorCode)) {
                if(OnDownloadAppStateChanged != null) {
                    OnDownloadAppStateChanged(state
                                            , errorCode
                                            , sArray[2]);
                }
            }
        }
    }
 
    /// <summary>
    /// The URL comes first, then received and total lengths, as in "u$512$2048".
    /// </summary>
    private void DownloadYYBProgressChangedNtf(string msg) {
        string[] sArray = msg.Split('$');
        if(sArray != null && sArray.Length == 3) {
            long receiveDataLen = 0;
            long totalDataLen = 0;
            if(long.TryParse(sArray[1], out receiveDataLen) &&
               long.TryParse(sArray[2], out totalDataLen )) {
                if(OnDownloadYYBProgressChanged != null) {
                    OnDownloadYYBProgressChanged(sArray[0]
                                               , receiveDataLen
                                               , totalDataLen);
                }
            }
        }
    }

    /// <summary>
    /// Format is url$state$errorCode$errorMsg; the URL and message pass through as text, and only
    /// the middle two fields must parse as int.
    /// </summary>
    private void DownloadYYBStateChangedNtf(string msg) {
        string[] sArray = msg.Split('$');
        if(sArray != null && sArray.Length == 4) {
            int state = 0;
            int errorCode = 0;
            if(int.TryParse(sArray[1], out state) &&
               int.TryParse(sArray[2], out errorCode)) {
                if(OnDownloadYYBStateChanged != null) {
                    OnDownloadYYBStateChanged(sArray[0]
                                            , state
                                            , errorCode
                                            , sArray[3]);
                }
            }
        }
    }
    #endregion
}
