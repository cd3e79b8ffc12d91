// Stand-in for the app-store download SDK's TMAssistantDownloadSDKTaskState: the task states its
// download callbacks report (plain enum; nothing downloads on this platform).
public enum TMAssistantDownloadSDKTaskState
{
    DownloadSDKTaskState_WAITING = 1,
    DownloadSDKTaskState_DOWNLOADING = 2,
    DownloadSDKTaskState_SUCCEED = 4,
    DownloadSDKTaskState_FAILED = 5,
}
