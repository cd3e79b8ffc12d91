/*
 * Runs the loading-screen cloud door as one instance kept across scene loads, sequencing closing,
 * loading progress and opening. CloseCloud triggers the close animation; AnimNotifyCloudClosed
 * marks the door closed and starts the bar, and one Update later the stored callback gets the map
 * id and game mode, after actors are optionally destroyed and waited for. OpenCloud lets the bar
 * reach 100%, when Update triggers the open animation and begin-open callback and fades the bar;
 * AnimNotifyCloudOpended then waits five frames before the finished callback, after which the door
 * hides. curentMaxLoadingProgress caps the bar at each stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewLoadingCloud : MonoBehaviour
{
    Animator animator;
    public FMODAsset openCloudClipAsset;
    public FMODAsset closeCloudClipAsset;

    public delegate void OpeningCloudCallbackHandler();
    public delegate void ClosingCloudCallbackHandler(int mapId, EGameMode gameMode);
    OpeningCloudCallbackHandler callbackBeginOpened;
    OpeningCloudCallbackHandler callbackFinishedOpened;
    ClosingCloudCallbackHandler callbackClosed;
    /// <summary>
    /// Saved by CloseCloud and passed to callbackClosed only once the door has closed and actors
    /// are handled.
    /// </summary>
    int callbackMapId;
    EGameMode callbackGameMode;

    bool cloudStartClosing;
    /// <summary>
    /// 云门是否开始关闭
    /// </summary>
    public bool CloudStartClosing
    {
        get
        {
            return cloudStartClosing;
        }
    }


    /// <summary>
    /// Set by the close animation event or ResetToCloseState and cleared by the open animation
    /// event; OpenCloud does nothing unless it is true, and CloseCloud with it true calls back at
    /// once.
    /// </summary>
    protected bool isCloudClosed = false;
    /// <summary>
    /// 对外提供的属性，表示异步加载的模式切换是否已经完成
    /// </summary>
    public bool IsCloudClosed
    {
        get
        {
            return isCloudClosed;
        }
    }
    /// <summary>
    /// 通知帧数。在滞后一帧的情况下，帧脉冲到来的时候，表明异步加载的模式切换已经完成，则开始准备门开动画。保持开门脉冲。
    /// </summary>
    protected int nNotifyFrameNum;
    /// <summary>
    /// Enabled by OpenCloud and CloseCloud and disabled only after the finished-open callback.
    /// </summary>
    public BoxCollider boxCollider;
    #region instance
    private static NewLoadingCloud mInstance = null;
    /// <summary>
    /// Created on first access from the asset id shown; the component may sit on a child, so the
    /// instantiated root is the object renamed and kept with DontDestroyOnLoad. If the asset is not
    /// found this returns null and tries again on the next access.
    /// </summary>
    public static NewLoadingCloud Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject instance = AssetStore.Instance.FindAsset(100000078);
                if (instance != null)
                {
                    GameObject cloud = Instantiate(instance) as GameObject;
                    mInstance = cloud.GetComponentInChildren<NewLoadingCloud>();
                    cloud.SetActive(true);
                    cloud.name = "LoadingDoor";
                    DontDestroyOnLoad(cloud);
                }
            }
            return mInstance;
        }
    }
    #endregion

    /// <summary>
    /// Trigger hashes are filled in Awake so each SetTrigger avoids hashing the name again.
    /// </summary>
    int openCloudAnimationID = 0;
    int closeCloudAnimationID = 0;
    int closeImmediatlyAnimationID = 0;

    /// <summary>
    /// 是否应该在发送完成回调函数之前删除Actor
    /// 当云门关闭时，应该清除所有Actor
    /// </summary>
    bool ShouldClearActorBeforeCallBack;
    /// <summary>
    /// Copied from the clear flag in CloseCloud; unlike it, nothing in Update resets it after
    /// DestroyAllActors, so Update keeps polling until no actor is left.
    /// </summary>
    bool ShouldWaitForActorToBeDestroyed;

    public UI2DSprite LoadingProgress;
    public SpriteRenderer ProgressHead;
    public SpriteRenderer ProgressTail;
    public UILabel tipsLabel;

    /// <summary>
    /// 当前允许的进度条进度的最大值
    /// </summary>
    public float curentMaxLoadingProgress = 0f;
    /// <summary>
    /// Displayed fill of the bar from 0 to 1; it grows in Update but never past
    /// curentMaxLoadingProgress.
    /// </summary>
    float currentPercent = 0.0f;
    bool beginLoadingProgress;
    bool beginFadeOut;
    float fadeOutPercent;

    /// <summary>
    /// Animator脚本有根据动画状态广播事件的方法，具体是在右侧Inspect的人的右边找到一个列表，点加号选择想要被广播的方法，这些方法将被广播。
    /// </summary>
    private void Awake()
    {
        animator = gameObject.GetComponent<Animator>();
        openCloudAnimationID = Animator.StringToHash("OpenCloud");
        closeCloudAnimationID = Animator.StringToHash("CloseCloud");
        closeImmediatlyAnimationID = Animator.StringToHash("CloseCloudImmediatly");
    }

    void Start()
    {
        // Where the platform needs it, swaps the bar's material for one built from an Android
        // sprite shader and the sprite's separate alpha texture; without an alpha texture the
        // material is left alone.
        if (RalteRiaPlatform.ShouldReplaceSpriteShaderForAndroid()
            && LoadingProgress != null
            && LoadingProgress.sprite2D != null)
        {
            string shaderName = RalteRiaPlatform.GetSpriteShaderForAndroid(LoadingProgress.shader.name);
            Texture2D alphaTexture = RalteRiaPlatform.spriteToAlphaTexture.GetAlphaTexture(LoadingProgress.sprite2D);
            if (alphaTexture != null)
            {
                LoadingProgress.material = RalteRiaPlatform.GetAndroidSpecificMaterialByShader(shaderName, alphaTexture);
            }
        }
    }

    void OnEnable()
    {
        // Each activation starts from the open, idle state; nNotifyFrameNum and the callbacks are
        // kept.
        isCloudClosed = false;
        cloudStartClosing = false;
        beginLoadingProgress = false;
    }

    void StopLoadingProgress()
    {
        if(LoadingProgress != null)
        {
            beginLoadingProgress = false;
            beginFadeOut = false;
            LoadingProgress.gameObject.SetActive(false);
            LoadingProgress.FilledPercent = 0.0f;
            LoadingProgress.SpecialAlpha = 1.0f;
            currentPercent = 0.0f;
            fadeOutPercent = 0.0f;
            curentMaxLoadingProgress = 0.0f;
        }

        if(ProgressHead != null)
        {
            ProgressHead.gameObject.SetActive(false);
        }

        if (ProgressTail != null)
        {
            ProgressTail.gameObject.SetActive(false);
        }
        if (tipsLabel != null)
        {
            tipsLabel.gameObject.SetActive(false);
        }

        // The open-door sound plays here, when the bar has faded out, rather than when OpenCloud
        // is called.
        if (openCloudClipAsset != null)
        {
            FMOD_StudioSystem.instance.PlayOneShot(openCloudClipAsset.id, this.transform.position);
        }
    }

    void BeginLoadingProgress()
    {
        if(LoadingProgress != null)
        {
            beginLoadingProgress = true;
            beginFadeOut = false;
            LoadingProgress.gameObject.SetActive(true);
            LoadingProgress.FilledPercent = 0.0f;
            LoadingProgress.SpecialAlpha = 1.0f;
            currentPercent = 0.0f;
            fadeOutPercent = 0.0f;
            // Resetting the cap to 0 means callers that want movement must raise
            // curentMaxLoadingProgress after this call, as OpenCloud and ResetToCloseState do.
            curentMaxLoadingProgress = 0.0f;
        }

        if (ProgressTail != null)
        {
            ProgressTail.gameObject.SetActive(true);
        }

        if (tipsLabel != null)
        {
            tipsLabel.text = string.Empty;
            tipsLabel.gameObject.SetActive(true);
            // A hint is picked anew each time the bar starts; with none found the label stays
            // empty.
            string tid = GetHintTID();
            if (!string.IsNullOrEmpty(tid))
            {
                tipsLabel.text = L10NUtil.GetText(tid);
            }
        }
    }

    void UpdateLoadingProgress(float progress, float alpha)
    {
        if (LoadingProgress != null)
        {
            progress = progress < curentMaxLoadingProgress ? progress : curentMaxLoadingProgress;
            alpha = Mathf.Clamp01(alpha);
            LoadingProgress.FilledPercent = currentPercent;
            LoadingProgress.SpecialAlpha = alpha;

            if (ProgressHead != null)
            {
                Vector3 headpos = ProgressHead.transform.localPosition;
                float realLength = 14.0f;
                // The head spans 14 local units centred on 0: at 0.25 fill x is -3.5, at 1.0 it is
                // 7.
                headpos.x = realLength * (currentPercent - 0.5f);
                ProgressHead.gameObject.transform.localPosition = headpos;
                
                UIPanel.sForceUpdate = true;

                Color color = ProgressHead.color;
                color.a = alpha;
                ProgressHead.color = color;

                // The head is hidden near both ends, at or below 3% and at or above 98%.
                if (currentPercent <= 0.03f || currentPercent >= 0.98f)
                {
                    ProgressHead.gameObject.SetActive(false);
                }
                else
                {
                    ProgressHead.gameObject.SetActive(true);
                }
            }
            if (ProgressTail != null)
            {

                Color color = ProgressTail.color;
                // Squaring makes the tail fade faster than the bar; alpha 0.5 gives the tail 0.25.
                color.a = alpha * alpha;
                ProgressTail.color = color;
            }
        }
    }


    /// <summary>
    /// 提供外部调用CloudDoor开门动画。执行完毕后会执行函数指针callbackHandler所指的函数。
    /// </summary>
    /// <param name="callbackHandler"></param>
    public void OpenCloud(OpeningCloudCallbackHandler cloudBeginOpencallbackHandler, OpeningCloudCallbackHandler cloudFinishedOpencallbackHandler = null)
    {
        // Ignored until the door is closed, so a call before the close animation event has fired
        // drops the request and both callbacks.
        if (!isCloudClosed)
        {
            return;
        }
        gameObject.SetActive(true);
        callbackBeginOpened = cloudBeginOpencallbackHandler;
        callbackFinishedOpened = cloudFinishedOpencallbackHandler;
        EnableCollider(true);

        if(!beginLoadingProgress)
        {
            BeginLoadingProgress();
        }
        // Raising the cap to 1 is what lets Update finish the bar; the open animation starts only
        // when the bar reaches 1.
        curentMaxLoadingProgress = 1.0f;

        WICore.InternalLog(string.Format("Finish OpenCloud, time is {0}", Time.realtimeSinceStartup));
        cloudStartClosing = false;
    }

    /// <summary>
    /// 提供外部调用的CloudDoor关门动画，执行完毕后会执行函数指针callbackHandler所指的函数。mapID和gameMode是函数指针函数的函数参数，提供给外部调用时确立目标场景用。
    /// </summary>
    /// <param name="callbackHandler"></param>
    /// <param name="mapId"></param>
    /// <param name="gameMode"></param>
    public void CloseCloud(ClosingCloudCallbackHandler callbackHandler, int mapId, EGameMode gameMode, bool shouldClearActorBeforeCallBack = false)
    {
        // Already closed: the callback runs at once, with no animation or sound, and nothing is
        // stored.
        if (isCloudClosed && callbackHandler != null)
        {
            //Notify Switch Map
            callbackHandler(mapId, gameMode);
            return;
        }

        gameObject.SetActive(true);
        EnableCollider(true);
        callbackClosed = callbackHandler;
        callbackMapId = mapId;
        callbackGameMode = gameMode;
        ShouldClearActorBeforeCallBack = shouldClearActorBeforeCallBack;
        ShouldWaitForActorToBeDestroyed = ShouldClearActorBeforeCallBack;
        
        if (closeCloudClipAsset != null)
        {
            FMOD_StudioSystem.instance.PlayOneShot(closeCloudClipAsset.id, this.transform.position);
        }

        if (animator != null)
        {
            animator.SetTrigger(closeCloudAnimationID);
        }
        cloudStartClosing = true;
    }

    void Update()
    {
        // 先行根据上一帧或不跳帧的情况下当前帧根据Update关门的状态便利均匀进度条。
        if(beginLoadingProgress && LoadingProgress != null)
        {
            float tempDeltaTime = Time.deltaTime;
            // Delta time is capped at 0.066 s, so one long frame adds at most 0.099; at 30 fps
            // each frame adds about 0.05 and a full bar from 0 takes about 0.67 s once the cap is
            // 1.
            tempDeltaTime = tempDeltaTime < 0.066f ? tempDeltaTime : 0.066f;
            currentPercent += tempDeltaTime * 1.5f;
            currentPercent = currentPercent < curentMaxLoadingProgress ? currentPercent : curentMaxLoadingProgress;
            UpdateLoadingProgress(currentPercent, 1.0f);

            // Reaching 1 needs OpenCloud's cap of 1; the bar then switches to fading, the open
            // animation is triggered and the begin-open callback runs.
            if (currentPercent >= 1.0f)
            {
                beginLoadingProgress = false;
                beginFadeOut = true;
                if (animator != null)
                {
                    animator.SetTrigger(openCloudAnimationID);
                }
                if (callbackBeginOpened != null)
                {
                    callbackBeginOpened();
                }
            }
        }

        if(beginFadeOut && LoadingProgress != null)
        {
            // Fades over about 0.5 s at 2 per second, then StopLoadingProgress hides and resets
            // the bar.
            fadeOutPercent += Time.deltaTime * 2.0f;
            UpdateLoadingProgress(1.0f, 1.0f - fadeOutPercent);
            if(fadeOutPercent >= 1.0f)
            {
                beginFadeOut = false;
                StopLoadingProgress();
            }
        }

        // 没有减到0的情况下做如下处理
        if (nNotifyFrameNum > 0)
        {
            // Countdown set by the animation events, 1 frame after closing and 5 after opening;
            // the work below runs on the frame it reaches 0.
            nNotifyFrameNum--;
            if (nNotifyFrameNum == 0)
            {
                // 门的状态处于关门
                if (isCloudClosed)
                {
                    if (ShouldClearActorBeforeCallBack)
                    {
                        // Stage caps: 0.3 after ResetToCloseState, 0.7 while actors are destroyed,
                        // 0.9 before the close callback and 1.0 after OpenCloud.
                        curentMaxLoadingProgress = 0.7f;
                        LogicalWorld.Instance.DestroyAllActors();
                        ShouldClearActorBeforeCallBack = false;
                    }
                     // While actors remain, the countdown is re-armed to 1, so the check repeats
                     // every frame and callbackClosed waits until the world is empty.
                     if( ShouldWaitForActorToBeDestroyed
                         && LogicalWorld.Instance.HasAnyActorInWorld()
                         )
                     {
                         nNotifyFrameNum = 1;
                     }else{
                        curentMaxLoadingProgress = 0.9f;
                        if (callbackClosed != null)
                        {
                            callbackClosed(callbackMapId, callbackGameMode);
                            WICore.InternalLog(string.Format("Finish callbackClosed, time is {0}", Time.realtimeSinceStartup));
                        }
                    }
                }
                else
                {
                    // Runs five frames after the open animation event; the door then stops
                    // blocking input and deactivates itself.
                    if (callbackFinishedOpened != null)
                    {
                        callbackFinishedOpened();
                    }
                    EnableCollider(false);
                    DataManager.Instance.CheckLeagueRemote();
                    WICore.InternalLog(string.Format("Finish callbackFinishedOpened, time is {0}", Time.realtimeSinceStartup));
                    gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 动画事件回调函数，设置为云门关闭状态，并设置一级的关门动作滞后帧数，以便预留给待关门动作完成
    /// </summary>
    void AnimNotifyCloudClosed() 
    { 
        isCloudClosed = true;
        nNotifyFrameNum = 1; 
        // The bar starts with its cap at 0 and stays empty until Update raises it to 0.7 or 0.9.
        BeginLoadingProgress();

    }
    /// <summary>
    /// 动画事件回调函数，设置为云门开启状态，并设置一级的开门动作滞后帧数，以便预留给待开门动作完成
    /// </summary>
    /// <returns></returns>
    void AnimNotifyCloudOpended() 
    {
        isCloudClosed = false;
        nNotifyFrameNum = 5;
    }
    /// <summary>
    /// 将碰撞体能力设置为是否响应。传入参数用于控制是否响应
    /// </summary>
    /// <returns></returns>
    private void EnableCollider(bool isEnable)
    {
        if(boxCollider != null) boxCollider.enabled = isEnable;
    }

    /// <summary>
    /// 直接根据配置，强制把状态迁移为关门状态，当试图打开或者关闭云门本身就处在关闭状态时，将不调用动画机设置Trigger，直接播放关门动画
    /// Reset关门，强制关门以避免玩家知道切状态导致的时序错乱问题。
    /// </summary>
    /// <returns></returns>
    public void ResetToCloseState()
    {
        gameObject.SetActive(true);
        // Acts only when the door is open and idle; it marks the door closed at once without
        // waiting for AnimNotifyCloudClosed, so OpenCloud can follow immediately, and shows the
        // bar capped at 0.3.
        if (!isCloudClosed && !cloudStartClosing && !beginLoadingProgress)
        {
            animator.SetTrigger(closeImmediatlyAnimationID);
            isCloudClosed = true;
            cloudStartClosing = true;
            BeginLoadingProgress();
            curentMaxLoadingProgress = 0.3f;
        }
    }

    /// <summary>
    /// 销毁当前的CloudDoor管理器
    /// </summary>
    public static void Shutdown()
    {
        if (mInstance != null)
        {
            // Destroys the parent when there is one, since Instance takes the component from a
            // child of the instantiated root.
            if (mInstance.transform.parent != null)
            {
                Destroy(mInstance.transform.parent.gameObject); 
            }
            else
            {
                Destroy(mInstance.gameObject);
            }
        }
        mInstance = null;
    }

    /// <summary>
    /// 获取新手引导文本
    /// </summary>
    /// <returns></returns>
    public static string GetHintTID()
    {
        Dictionary<int, HintData> hintData = LogicalData.HintDatabase;
        if (hintData == null)
        {
            LogicalData.LoadHintsData(true);
            hintData = LogicalData.HintDatabase;
        }
        if (hintData != null && hintData.Count > 0)
        {
            int logoutLevel = PersistanceDataManager.Instance.ProfileTownHallLevelGet();
            WICore.GeneralLog(string.Format("LoadHint Get Level:{0}", logoutLevel));
            int count = hintData.Count;
            HintData result = null;
            // Level 0 or below gets the entry with key 0; higher levels get random picks matched
            // against each entry's level range.
            if (logoutLevel <= 0)
            {
                result = hintData[0];
            }
            else
            if (logoutLevel > 0)
            {
                int times = 0;
                bool stop = false;
                while (!stop)
                {
                    // Random.Range with int arguments excludes the maximum, so the index runs from
                    // 0 to count-1 and is used directly as a dictionary key.
                    int index = Random.Range(0, count);
                    HintData item = hintData[index];
                    if (item != null && logoutLevel >= item.minLevel && logoutLevel <= item.maxLevel)
                    {
                        result = item;
                        stop = true;
                        break;
                    }
                    WICore.GeneralLog(string.Format("LoadHint:{3} Level:{0}, hitLevel({1}, {2})", 
                        logoutLevel, item.minLevel, item.maxLevel, item.tid));
                    times++;
                    // After more than 20 misses the last non-null pick is used even though its
                    // level range does not match.
                    if (times > 20 && item != null)
                    {
                        WICore.GeneralLog(string.Format("Fail to Load Random Hint after retry 20 times, use default, Level:{0}",
                            logoutLevel));
                        result = item;
                        break;
                    }
                }
            }

            // With no result the empty string is returned and BeginLoadingProgress leaves the
            // label blank.
            string hintTID = string.Empty;
            if (result != null)
            {
                hintTID = result.tid;
            }

            return hintTID;
        }

        return string.Empty;
    }
}
