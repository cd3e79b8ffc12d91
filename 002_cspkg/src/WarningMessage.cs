/*
 * Shows a countdown warning once today's online time passes a configured limit, counting down to
 * the daily reset hour. Awake loads both thresholds from config and reads the message template.
 * Update rebuilds the text every RefreshFrameCount frames.
 */
using System;
using UnityEngine;

public class WarningMessage : MonoBehaviour 
{
    public const int RefreshFrameCount = 15;
    public UILabel textLabel;
    protected string warningMessageText;
    /// <summary>
    /// The defaults are 14400 seconds (4 hours) and hour 8; Awake overwrites both from config.
    /// </summary>
    public static int OnlineProtectSeconds = 4 * 60 * 60;
    public static int OnlineTimeResetHour = 8;

    void Awake()
    {
        SetMessage(string.Empty);
        OnlineProtectSeconds = WIConfig.GetConfig().GetPropertyInt("onlineprotect_protectedseconds_perday", 4 * 60 * 60);
        OnlineTimeResetHour = WIConfig.GetConfig().GetPropertyInt("onlineprotect_onlinetime_resethour", 8);
        warningMessageText = L10NUtil.GetText("TID_ONLINE_PROTECTION_RUNNING_OUT");
    }
	void Update () 
    {
        // Runs on every 15th frame, which is four times a second at 60 fps.
        if (Time.frameCount % RefreshFrameCount == 0)
        {            
            UpdateWarningLabel();
        }
	}
    public void SetMessage(string text)
    {
        if(textLabel != null)
            textLabel.text = text;
    }
    void UpdateWarningLabel()
    {
        int todayOnlineTime = DataManager.Instance.playerProfile.TodayOnlineTime;
        // No warning is sent until the online time strictly exceeds the limit.
        if (todayOnlineTime > OnlineProtectSeconds)
        {
            DateTime curDateTime = DateTimeUtil.GetCurrentDateTime();
            DateTime resetDateTime;
            //onlinetime will reset in 8:00 am everyday
            if (curDateTime.Hour > OnlineTimeResetHour)
            {
                resetDateTime = new DateTime(curDateTime.Year, curDateTime.Month, curDateTime.Day);
                resetDateTime = resetDateTime.AddDays(1);
                resetDateTime = resetDateTime.AddHours(OnlineTimeResetHour);
            }
            else
            {
                resetDateTime = new DateTime(curDateTime.Year, curDateTime.Month, curDateTime.Day);
                resetDateTime = resetDateTime.AddHours(OnlineTimeResetHour);
            }          
            string text = string.Empty;
            // During the reset hour itself, for example 8:15 with hour 8, the else branch yields a
            // time already passed. The text then stays empty and an empty warning is sent.
            if (resetDateTime > curDateTime)
            {
                string timeText = DateTimeUtil.ConvertDateSpanFormat(DateTimeUtil.GetTimeSpan(resetDateTime, curDateTime),false,true);
                text = StringUtil.ReplaceString(warningMessageText, "<number>", timeText);
            }
            GUIManager.Instance.GUICommonController.DisplayWarningMessage(text);
        }       
    }
}
