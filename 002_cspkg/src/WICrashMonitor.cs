/*
 * Detects whether the previous session ended without a clean stop by keeping a persisted
 * running-state flag: Init reads the old flag, records a crash if it was not stopped, then writes
 * running; pause, quit and C# exception notifications rewrite the flag; CheckReportCrashEvent
 * sends the recorded crash once. Init must run before CheckReportCrashEvent, or no crash is seen.
 */
using UnityEngine;

/// <summary>
/// RalteRia CrashMonitor
/// </summary>
public class WICrashMonitor {

    public const int GAME_STATE_STOPPED = 0;
    public const int GAME_STATE_RUNNING = 1;
    public const int GAME_STATE_CSharpException = 2;

    /// <summary>
    /// Instance.
    /// </summary>
    public static WICrashMonitor Instance = new WICrashMonitor();

    private int gameRunningState = GAME_STATE_STOPPED;
    /// <summary>
    /// After a detected crash, holds the state the previous session left: 1 for running or 2 for a
    /// C# exception.
    /// </summary>
    private int gameCrashType = GAME_STATE_STOPPED;

    private bool isGameCrashLastTime = false;
    private bool isInitialized = false;

    private WICrashMonitor() { }

	/// <summary>
	/// 尝试从本地存储获取上次游戏是否crash以及进入crash的类型，第一次进入游戏首先调用此方法
	/// </summary>
    public void Init()
    {
        if (!isInitialized)
        {
            isInitialized = true;

            gameRunningState = PersistanceDataManager.Instance.GetGameRunningState();
            if (gameRunningState != GAME_STATE_STOPPED)
            {
                isGameCrashLastTime = true;
                gameCrashType = gameRunningState;
                WICore.GeneralLog("[Cat] Game Crash Detected!");
            }

            gameRunningState = GAME_STATE_RUNNING;
            PersistanceDataManager.Instance.SaveGameRunningFlag(gameRunningState);
        }
    }

    public void NotifyGamePauseStateChanged(bool isPaused)
	{
        // Pausing writes stopped, so a session killed while paused is not counted as a crash.
        gameRunningState = isPaused ? GAME_STATE_STOPPED : GAME_STATE_RUNNING;
        PersistanceDataManager.Instance.SaveGameRunningFlag(gameRunningState);
    }

    public void NotifyGameQuit()
	{
        gameRunningState = GAME_STATE_STOPPED;
        PersistanceDataManager.Instance.SaveGameRunningFlag(gameRunningState);
    }
    
    public void NotifyCSharpExceptionDetected()
	{
        gameRunningState = GAME_STATE_CSharpException;
        PersistanceDataManager.Instance.SaveGameRunningFlag(gameRunningState);
    }

    /// <summary>
    /// 判断游戏是否需要sendCrashEvent , 在GameClient启动的登录第一步会调用一次
    /// </summary>
    public void CheckReportCrashEvent()
    {
        if (isGameCrashLastTime)
        {
            OnlineClient.Instance.OnlineRequest_CrashReport(gameCrashType);
            // Cleared after sending so the report goes out at most once per launch.
            isGameCrashLastTime = false;
        }
    }
}
