// Stand-in for the TssSdk anti-cheat SDK (a native library on the phone): plain, it checks nothing.
// It keeps what the game hands it (init, game status, user info, the anti-data the server pushes)
// and never has a report of its own queued (tss_get_report_data answers 0).
using System;
using System.Runtime.InteropServices;

public static class TssSdk
{
    public enum EGAMESTATUS
    {
        GAME_STATUS_FRONTEND = 1,
        GAME_STATUS_BACKEND = 2,
    }

    public enum EENTRYID
    {
        ENTRY_ID_QZONE = 1,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TmpAntiDataInfo
    {
        public ushort anti_data_len;
        public int anti_data;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct AntiDataInfo
    {
        public ushort anti_data_len;
        public IntPtr anti_data;
    }

    public static bool IsInitialized { get; private set; }
    public static uint GameId { get; private set; }
    public static EGAMESTATUS GameStatus { get; private set; }
    public static EENTRYID EntryId { get; private set; }
    public static string OpenId { get; private set; }
    public static string AppId { get; private set; }
    public static byte[] LastReceivedAntiData { get; private set; }

    public static void TssSdkInit(uint gameId)
    {
        GameId = gameId;
        IsInitialized = true;
        GameStatus = EGAMESTATUS.GAME_STATUS_FRONTEND;
    }

    public static void TssSdkSetGameStatus(EGAMESTATUS status)
    {
        GameStatus = status;
    }

    public static void TssSdkSetUserInfo(EENTRYID entryId, string openId, string appId)
    {
        EntryId = entryId;
        OpenId = openId;
        AppId = appId;
    }

    public static void TssSdkRcvAntiData(byte[] data, ushort length)
    {
        byte[] copy = new byte[length];
        Array.Copy(data, copy, length);
        LastReceivedAntiData = copy;
    }

    public static int tss_get_report_data()
    {
        return 0;
    }

    public static void tss_del_report_data(int data)
    {
    }
}
