/// <summary>
/// Process-wide graphics quality settings, reached through the static Instance, that choose a
/// rendering level and turn it into public effect flags for other code to read. Init ranks the
/// device, reads the saved user choice and the saved prompted level, picks a GraphicsRenderingLevel
/// and hands it to ApplyGraphicsSettings. SetUserSettingLevel only records a new user choice and
/// reports whether the level would change. TryDowngradeGraphicsRenderingLevel and
/// PromptGraphicsRenderingLevel actually switch the level at run time. PreInit subscribes to
/// AssetStore's asset-loaded event, and Reset and Shutdown remove that handler.
/// </summary>
public class SystemSettings : WISubsystem
{
    /// <summary>
    /// Ordered from best to worst, so High is 0 and Low is 2. The code casts these to and from int
    /// and treats 2 as the lowest reachable level.
    /// </summary>
    public enum GraphicsRenderingLevel
    {
        High,   Medium,        Low
    }

    /// <summary>
    /// Auto is 0 and the explicit levels follow in rising quality, the reverse order of
    /// GraphicsRenderingLevel. Converting between the two therefore goes through a switch rather
    /// than a cast.
    /// </summary>
    public enum UserSettingLevel
    {
        Auto, Low, Middle, High
    }

    private GraphicsRenderingLevel currentRenderingLevel;
    private UserSettingLevel currentUserSettingLevel;

    // Different level of rendering settings.
    public int  UIPanelLateUpdateFrameGap;
    public bool AllowHitEffect      = true;
    public bool AllowHitGroundEffect    = true;
    public bool AllowMuzzleEffect   = true;
    public bool AllowDeathEffect    = true;
    public bool AllowExplosionEffect = true;
    public bool AllowBulletEffect = true;
    public bool AllowProjecttileEffect = true;
    public bool AllowDotaEffect     = true;
    public bool AllowShowHealthBar  = true;
    public bool AllowTreeAnimation  = true;
    public bool Allow4096Texture    = true;

    /// <summary>
    /// Set in Init from WGPlatform. It decides whether the stored prompted level is used and
    /// whether FPS-based prompting is offered.
    /// </summary>
    public bool AcceptAutoAdjustGraphicsSettings;

    public bool AllowDisplayFPS;

    public bool UseSimplifiedModel;
    public bool IsLoadingSceneForAttacking;
    public bool StandaloneGame;

    protected SystemSettings() {
    }

    public static readonly SystemSettings Instance = new SystemSettings();

    /// <summary>
    /// Saves a changed user level at once, then works out the rendering level it implies and
    /// returns true only if that differs from the current one; it does not apply the level itself.
    /// It returns false when the level is unchanged or when the device's maximum texture size is
    /// under 4096, even though the new choice was already saved in that case.
    /// </summary>
    public bool SetUserSettingLevel(UserSettingLevel level)
    {
        if (currentUserSettingLevel != level)
        {
            currentUserSettingLevel = level;

            PersistanceDataManager.Instance.DebugSystemSettingLevelSave((int)currentUserSettingLevel);

            int finalSettinglevel = WGPlatform.Instance.RankDevice();
            if (UnityEngine.SystemInfo.maxTextureSize < 4096)
            {
                // The device is not match for 4096 texture.
                return false;
            }

            // Auto starts from the device rank and, when auto adjust is accepted, prefers a stored
            // prompted level. For example, a stored 2 becomes level 1, Medium.
            if (level == UserSettingLevel.Auto)
            {
                if (AcceptAutoAdjustGraphicsSettings)
                {
                    int askedGraphicSettings = PersistanceDataManager.Instance.GetPromptedSystemSettingLevel();
                    if (askedGraphicSettings > 0)
                    {
                        finalSettinglevel = askedGraphicSettings - 1;  // PersistanceDataManager uses value setting by 1 
                    }
                }
            }
            else
            {
                switch (currentUserSettingLevel)
                {
                case UserSettingLevel.Low:
                    finalSettinglevel = (int)(GraphicsRenderingLevel.Low);
                    break;
                case UserSettingLevel.Middle:
                    finalSettinglevel = (int)(GraphicsRenderingLevel.Medium);
                    break;
                case UserSettingLevel.High:
                    finalSettinglevel = (int)(GraphicsRenderingLevel.High);
                    break;
                default:
                    break;
                }
            }

            // The levels are compared as ints. For example, choosing Low (rendering level 2) while
            // the current level is High (0) returns true.
            if (finalSettinglevel == (int)currentRenderingLevel)
            {
                // same level, so do nothing
                return false;
            }

            // now require rendering level change.
            return true;
        }
        return false;
    }

    public UserSettingLevel GetUserSettingLevel()
    {
        return currentUserSettingLevel;
    }

    /// <summary>
    /// Removing the handler before adding it keeps it subscribed only once, even if PreInit runs
    /// more than once.
    /// </summary>
    public override void PreInit()
    {
        AssetStore.Instance.EventAssetLoaded -= OnAssetLoaded;
        AssetStore.Instance.EventAssetLoaded += OnAssetLoaded;
    }

    public override void Reset()
    {
        AssetStore.Instance.EventAssetLoaded -= OnAssetLoaded;
    }
    public override void Shutdown()
    {
        AssetStore.Instance.EventAssetLoaded -= OnAssetLoaded;
    }

    private void OnAssetLoaded()
    {
        RalteRiaPlatform.Init();
    }

    /// <summary>
    /// StandaloneGame must be set before this runs, because it decides the config overrides written
    /// first.
    /// </summary>
    public override void Init()
    {

        if (StandaloneGame)
        {
            WIConfig.GetConfig().SetProperty("debug", "true");
            WIConfig.GetConfig().SetProperty("worldmap_create_localislands", "true");
            WIConfig.GetConfig().SetProperty("worldmap_use_network", "false");
        }


        WICore.GeneralLog("------------SysInfo--------------------");
        WICore.GeneralLog(UnityEngine.SystemInfo.maxTextureSize);
        WICore.GeneralLog(UnityEngine.SystemInfo.processorCount);
        WICore.GeneralLog(UnityEngine.SystemInfo.processorType);
        WICore.GeneralLog(UnityEngine.SystemInfo.systemMemorySize);
        WICore.GeneralLog(UnityEngine.SystemInfo.deviceModel);
        WICore.GeneralLog(UnityEngine.SystemInfo.deviceName);
        WICore.GeneralLog("---------------------------------------");
        WILogger.Instance.Flush();

        // Priority order: a maximum texture size under 4096 forces Low. Otherwise a saved explicit
        // user level wins. Otherwise, if auto adjust is accepted, a stored prompted level is used.
        // Otherwise the device rank is kept.
        int finalSettinglevel = WGPlatform.Instance.RankDevice();
        AcceptAutoAdjustGraphicsSettings = WGPlatform.Instance.DoesDeviceAcceptAutoAdjustGraphicsSettings();
        int savedUserSetting = PersistanceDataManager.Instance.DebugSystemSettingLevelGet();
        currentUserSettingLevel = (SystemSettings.UserSettingLevel)(savedUserSetting);

        WICore.GeneralLog(string.Format("AcceptAutoAdjustGraphicsSettings : {0}", AcceptAutoAdjustGraphicsSettings));
        WILogger.Instance.Flush();

        if (UnityEngine.SystemInfo.maxTextureSize < 4096)
        {
            Allow4096Texture = false;
            finalSettinglevel = (int)(GraphicsRenderingLevel.Low);
        }
        else if (savedUserSetting > 0)
        {
            // A savedUserSetting above 0 is a non-Auto choice. Values 1 to 3 match a case below,
            // and any other value keeps the High default.
            SystemSettings.UserSettingLevel userSettingLevel = (SystemSettings.UserSettingLevel)savedUserSetting;
            SystemSettings.GraphicsRenderingLevel userLevel = GraphicsRenderingLevel.High;
            switch (userSettingLevel)
            {
            case SystemSettings.UserSettingLevel.High:
                userLevel = GraphicsRenderingLevel.High;
                break;
            case SystemSettings.UserSettingLevel.Low:
                userLevel = GraphicsRenderingLevel.Low;
                break;
            case SystemSettings.UserSettingLevel.Middle:
                userLevel = GraphicsRenderingLevel.Medium;
                break;
            }
            WICore.GeneralLog(string.Format("User specified setting level [" + userSettingLevel + "]."));
            finalSettinglevel = (int)(userLevel);
        }
        else if (AcceptAutoAdjustGraphicsSettings)
        {
            int askedGraphicSettings = PersistanceDataManager.Instance.GetPromptedSystemSettingLevel();
            if (askedGraphicSettings > 0)
            {
                // Prompted levels are stored as rendering level plus 1 so that 0 can mean none is
                // stored. A stored 3 gives 2, Low.
                finalSettinglevel = askedGraphicSettings - 1; // PersistanceDataManager uses value setting by 1 
            }
        }

        currentRenderingLevel = (SystemSettings.GraphicsRenderingLevel)(finalSettinglevel);

        WICore.GeneralLog(string.Format("Current rendering level is [" + currentRenderingLevel + "], user setting level is [" + currentUserSettingLevel + "]."));

        ApplyGraphicsSettings(currentRenderingLevel);
    }

    /// <summary>
    /// True only when auto adjust is accepted and there is still a lower level to fall to, that is,
    /// when the current level is High or Medium.
    /// </summary>
    public bool ShouldPromptSettingBasedOnFPS()
    {
        return AcceptAutoAdjustGraphicsSettings && (currentRenderingLevel == GraphicsRenderingLevel.High || currentRenderingLevel == GraphicsRenderingLevel.Medium);
    }

    /// <summary>
    /// Only Low clears Allow4096Texture, and Medium and High do not set it back. No level touches
    /// the bullet, projectile, health bar or FPS flags; they keep their field defaults or any value
    /// set elsewhere.
    /// </summary>
    private void ApplyGraphicsSettings(SystemSettings.GraphicsRenderingLevel level)
    {
        switch (level)
        {
        case GraphicsRenderingLevel.Low:
            AllowHitEffect = false;
            AllowHitGroundEffect = false;
            AllowMuzzleEffect = false;
            AllowDeathEffect = false;
            AllowExplosionEffect = false;
            AllowDotaEffect = false;
            AllowTreeAnimation = false;
            UseSimplifiedModel = true;
            UIPanelLateUpdateFrameGap = 0;
            Allow4096Texture = false;
            WICore.GeneralLog("Low level effect.");
            break;
        case GraphicsRenderingLevel.Medium:
            WICore.GeneralLog("middle level effect.");
            AllowHitEffect = true;
            AllowTreeAnimation = false;
            AllowDotaEffect = false;
            AllowHitGroundEffect = false;
            UseSimplifiedModel = true;
            AllowMuzzleEffect = true;
            AllowDeathEffect = true;
            AllowExplosionEffect = true;
            UIPanelLateUpdateFrameGap = 0;
            break;
        case GraphicsRenderingLevel.High:
            WICore.GeneralLog("high level effect.");
            AllowHitEffect = true;
            AllowTreeAnimation = true;
            AllowDotaEffect = true;
            AllowHitGroundEffect = true;
            UseSimplifiedModel = false;
            AllowMuzzleEffect = true;
            AllowDeathEffect = true;
            AllowExplosionEffect = true;
            UIPanelLateUpdateFrameGap = 0;
            break;
        }
    }


    public delegate void ChangeGraphicsSettingLevelCallback();

    /// <summary>
    /// Does nothing unless the user setting is Auto. With a stored prompted level it uses that
    /// value, clamped to at most 2. Otherwise it steps one level down by adding 1, so High goes to
    /// Medium and Medium to Low, while Low stays put and no prompt happens.
    /// </summary>
    public void TryDowngradeGraphicsRenderingLevel(ChangeGraphicsSettingLevelCallback callback)
    {
        if (currentUserSettingLevel != UserSettingLevel.Auto)
        {
            // If user setting is not auto, do nothing.
            return;
        }

        int expectedLevel = PersistanceDataManager.Instance.GetPromptedSystemSettingLevel();
        if (expectedLevel > 0)
        {
            // User expected level is defined. Use it!
            SystemSettings.GraphicsRenderingLevel level = (GraphicsRenderingLevel)((expectedLevel <= 2) ? expectedLevel : 2);
            PromptGraphicsRenderingLevel(level, callback);
        }
        else
        {
            {
                int newLevel = (int)(currentRenderingLevel) + 1;
                if (newLevel > 2)
                {
                    newLevel = 2;
                }

                if (newLevel != (int)currentRenderingLevel)
                {
                    GraphicsRenderingLevel level = (GraphicsRenderingLevel)(newLevel);
                    PromptGraphicsRenderingLevel(level, callback);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing when the level is unchanged. A move into or out of Low stores the level plus 1,
    /// saves immediately and then runs the callback, which may be null. Other moves apply the level
    /// and store it without an immediate save or a callback.
    /// </summary>
    private void PromptGraphicsRenderingLevel(GraphicsRenderingLevel level, ChangeGraphicsSettingLevelCallback callback)
    {
        if (currentRenderingLevel != level)
        {
            if (currentRenderingLevel == GraphicsRenderingLevel.Low || level == GraphicsRenderingLevel.Low)
            {
                // from or to low should reset the whole scene. So always save.
                PersistanceDataManager.Instance.SetPromptedSystemSettingLevel((int)level + 1);
                PersistanceDataManager.Instance.SaveImmediate();
                currentRenderingLevel = level;
                ApplyGraphicsSettings(level);

                if (callback != null)
                {
                    callback();
                }
            }
            else
            {
                // In other circumstances, just change it and save the data.
                currentRenderingLevel = level;
                ApplyGraphicsSettings(level);

                PersistanceDataManager.Instance.SetPromptedSystemSettingLevel((int)level + 1);
            }
        }
    }

    public GraphicsRenderingLevel GetCurrentRenderingLevel()
    {
        return currentRenderingLevel;
    }
}
