/*
 * Watches frame times during Attack mode, and once a rolling 200-frame total shows a slow stretch,
 * asks the settings layer to downgrade graphics and prompts for a restart. It also handles a
 * manual change of the user setting level, offering a restart and restoring the previous level if
 * the player cancels. Update must run every frame to fill the window, and CheckPerformanceIssues
 * acts on it. The low-frame-rate flag stays set until ClearFrameTimeData.
 */
using UnityEngine;
using ProtoBuf;

public class SystemSettingClient
{
    private float[] frameTimeArr = new float[NumFrameToTrack];
    private int frameIndex = 0;
    private float frameTimeSum = 0.0f;
    private bool experienceLowFrameRate = false;

    private static readonly int NumFrameToTrack = 200;

    /// <summary>
    /// Static initializers run in textual order, so NumFrameToTrack is already 200 when this builds
    /// the instance and sizes frameTimeArr. Declaring this field above it would give a zero-length
    /// array.
    /// </summary>
    private static SystemSettingClient _instance = new SystemSettingClient();

    private SystemSettingClient()
    {
    }

    public static SystemSettingClient Instance
    {
        get { return _instance; }
    }

    #region Performance Prompt
    public void CheckPerformanceIssues()
    {
        //  V3 for auto downgrade graphics setting.
        if (SystemSettings.Instance.ShouldPromptSettingBasedOnFPS() && experienceLowFrameRate)
        {
            // Frame data is cleared after the attempt so the same slow stretch does not trigger
            // another downgrade.
            SystemSettings.Instance.TryDowngradeGraphicsRenderingLevel(RestarGameToApplyGraphicsSettings);
            ClearFrameTimeData();
        }
    }

    public void ClearFrameTimeData()
    {
        for (int i = 0; i < NumFrameToTrack; i++)
            frameTimeArr[i] = 0.0f;

        frameTimeSum = 0.0f;
        frameIndex = 0;
        experienceLowFrameRate = false;
    }

    public void Update()
    {
        if (!SystemSettings.Instance.ShouldPromptSettingBasedOnFPS())
            return;

        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack)
        {
            if (frameIndex >= NumFrameToTrack)
                frameIndex = 0;

            // The sum is a sliding window: the newest delta is added and the delta it overwrites
            // is subtracted.
            frameTimeSum = frameTimeSum + Time.deltaTime - frameTimeArr[frameIndex];
            frameTimeArr[frameIndex] = Time.deltaTime;

            frameIndex++;

            // 200 frames times 0.06 gives 12 seconds, so the flag sets once the window averages
            // over 60 ms per frame, which is under about 16.7 frames per second.
            if (frameTimeSum > NumFrameToTrack * 0.06f)
                experienceLowFrameRate = true;
        }
    }

    private void RestarGameToApplyGraphicsSettings()
    {
        UnitManager.Instance.SelectUnit(null, true);

        GUIManager.Instance.CloseAllWindows();
        GUIManager.Instance.GUICommonController.ShowMessageBox(
                L10NUtil.GetText("TID_INFO_POPUP_RESTART_SETTINGCHANGED"),
                RestartAppCallback,
                L10NUtil.GetText("TID_INFO_POPUP_RESTART_SETTINGCHANGED_TITLE"),
                MessageBoxButtonsType.OKCancel,
                true, true, EGUIWindowShowMode.Exclusive, false, false);
    }

    private void RestartAppCallback(MessageBoxResult result)
    {

        if (result == MessageBoxResult.OK)
        {
            LogicalWorld.Instance.RequestRestartApp();
        }
    }
    #endregion

    #region Other User Settings
    public void SetSystemSettingLevelByHand(SystemSettings.UserSettingLevel level)
    {
        if (level != SystemSettings.Instance.GetUserSettingLevel())
        {
            WICore.GeneralLog("User is changing graphics level to [" + level + "].");
            // The previous level is saved before the new one is applied, so
            // RestartAppOrResetSetting can restore it on cancel.
            oldUserSettingLevel = SystemSettings.Instance.GetUserSettingLevel();

            if (SystemSettings.Instance.SetUserSettingLevel(level)) {
                RestarGameToApplyGraphicsSettingsByHand();
            }
        }
    }
    SystemSettings.UserSettingLevel oldUserSettingLevel;

    private void RestarGameToApplyGraphicsSettingsByHand()
    {
        UnitManager.Instance.SelectUnit(null, true);

        GUIManager.Instance.CloseAllWindows();
        GUIManager.Instance.GUICommonController.ShowMessageBox(
                L10NUtil.GetText("TID_INFO_APPLY_USER_SETTING"),
                RestartAppOrResetSetting,
                L10NUtil.GetText("TID_INFO_APPLY_USER_SETTING_TITLE"),
                MessageBoxButtonsType.OKCancel,
                true, true, EGUIWindowShowMode.Exclusive, false, false);
    }

    private void RestartAppOrResetSetting(MessageBoxResult result)
    {

        if (result == MessageBoxResult.OK)
        {
            AssetStore.Instance.ClearResources();
            LogicalWorld.Instance.RequestRestartApp();
        }
        else
        {
            SystemSettings.Instance.SetUserSettingLevel(oldUserSettingLevel);
        }
    }
    #endregion
}
