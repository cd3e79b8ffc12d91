/*
 * A singleton follows one app-update check, and the download that may come after it, through a
 * WIAppUpdateState value that callers poll. CheckAppUpdate registers five callbacks with
 * WGPlatform and sends the check. The response callback either ends the flow with
 * Finished_NoUpdate or moves it to WaitingForDecision, after which StartSaveUpdate or
 * StartCommonUpdate starts a download whose progress and state callbacks update the byte counts
 * and the state. Update must be called each frame: a request with no callback after the timeout
 * ends the check as Finished_NoUpdate. Only that end marks the check finished and clears
 * IsUpdating.
 */
using UnityEngine;

/// <summary>
/// The splash loader reads these values each frame to choose its text or dialog; the three
/// Finished_ values are set only through FinishUpdate.
/// </summary>
public enum WIAppUpdateState
{
    NotChecked = 0, ///// Initial state
    WaitingForDecision, ///// GetNeedUpdate Succeed, need update
    WaitingForDownloading, ///// User made the decision, waiting for downloader to trigger
    DownloadingApp, ///// Application download progress update
    DownloadingYYB, ///// YYB download progress update
    Finished_Succeed, ///// If receive downloader event "SDKTask_SUCCEED", do nothing, download apk will be triggered by downloader
    Finished_Failed, ///// If receive downloader event "SDKTask_Failed", report fail
    Finished_NoUpdate, ///// No need to update
}

public class WIAppUpdateManager
{
    /// <summary>
    /// Created when the type is first used; Instance returns this same object every time.
    /// </summary>
    private static WIAppUpdateManager _instance = new WIAppUpdateManager();
    public static WIAppUpdateManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// The limit is compared with the sum of the deltaTime values passed to Update; the splash
    /// loader passes Time.deltaTime, so this is about three seconds.
    /// </summary>
    private const float AppUpdateTimeOut = 3.0f; // time out for a request of checking need update

    /// <summary>
    /// Set only in FinishUpdate with Finished_NoUpdate, by a timeout or by a no-update response,
    /// and never reset, so the splash loader does not start a second check.
    /// </summary>
    private bool checkUpdateFinished = false;
    public bool CheckUpdateFinished
    {
        get
        {
            return checkUpdateFinished;
        }
    }

    /// <summary>
    /// Set by CheckAppUpdate and cleared only on Finished_NoUpdate, so after a finished download,
    /// successful or failed, it stays true.
    /// </summary>
    private bool isUpdating = false;
    public bool IsUpdating
    {
        get
        {
            return isUpdating;
        }
    }

    /// <summary>
    /// Both byte counts come from the latest progress callback of either download, start at 0 and
    /// are never reset.
    /// </summary>
    private long receivedDataLen = 0;
    public long ReceivedDataLen
    {
        get
        {
            return receivedDataLen;
        }
    }

    private long totalDataLen = 0;
    public long TotalDataLen
    {
        get
        {
            return totalDataLen;
        }
    }

    /// <summary>
    /// True between sending a request and its first callback of any kind, since every callback
    /// clears it; only while it is true does Update count toward the timeout.
    /// </summary>
    private bool isRequestNotAcked = false;
    private float timeSinceRequestSent = 0.0f;

    private WIAppUpdateState state = WIAppUpdateState.NotChecked;
    public WIAppUpdateState State
    {
        get
        {
            return state;
        }
    }

    public void Update(float deltaTime)
    {
        // Example: at a steady deltaTime of 0.016, the sum first passes 3.0 on the 188th frame
        // (188 × 0.016 = 3.008).
        if (!checkUpdateFinished && isRequestNotAcked)
        {
            timeSinceRequestSent += deltaTime;
            if (timeSinceRequestSent > AppUpdateTimeOut)
            {
                // A check that gets no answer is treated as no update, so the splash flow goes on.
                FinishUpdate(WIAppUpdateState.Finished_NoUpdate);
            }
        }
    }

    public void CheckAppUpdate()
    {
        // Callbacks are registered and the timeout armed before the request, so an immediate
        // response is not missed and its ack is not undone.
        isUpdating = true;

        WGPlatform.Instance.SetupUpdateCallbacks(
            OnCheckNeedUpdateResponse,
            OnDownloadAppProgressChanged,
            OnDownloadAppStateChanged,
            OnDownloadYYBProgressChanged,
            OnDownloadYYBStateChanged);

        isRequestNotAcked = true;
        timeSinceRequestSent = 0.0f;

        WGPlatform.Instance.WGCheckNeedUpdate();
    }

    /// <summary>
    /// Unlike StartCommonUpdate, this does not re-arm the timeout, so Update does not count time
    /// while it waits for the first download callback.
    /// </summary>
    public void StartSaveUpdate()
    {
        state = WIAppUpdateState.WaitingForDownloading;
        WGPlatform.Instance.WGStartSaveUpdate(); // Call start
    }

    /// <summary>
    /// Re-arms the timeout: if no download callback arrives within it, the flow ends as
    /// Finished_NoUpdate.
    /// </summary>
    public void StartCommonUpdate()
    {
        isRequestNotAcked = true;
        timeSinceRequestSent = 0.0f;
        state = WIAppUpdateState.WaitingForDownloading;
        WGPlatform.Instance.WGStartCommonUpdate();
    }

    /// <summary>
    /// Resets the callbacks registered in CheckAppUpdate and stops the timeout. For
    /// Finished_Succeed or Finished_Failed only the state changes, so CheckUpdateFinished stays
    /// false and the splash loader keeps reading State.
    /// </summary>
    private void FinishUpdate(WIAppUpdateState endState)
    {
        WGPlatform.Instance.ResetUpdateCallbacks();
        isRequestNotAcked = false;
        state = endState;
        if (state == WIAppUpdateState.Finished_NoUpdate)
        {
            checkUpdateFinished = true;
            isUpdating = false;
        }
    }

    /// <summary>
    /// Any nonzero status, or a zero size for both the full apk and the patch, means no update.
    /// Example: status 0, newApkSize 0, patchSize 5000 leads to WaitingForDecision.
    /// </summary>
    private void OnCheckNeedUpdateResponse(long newApkSize, string newFeature, long patchSize, int status, string updateDownloadUrl, int updateMethod)
    {
        isRequestNotAcked = false;
        if ((status != 0) || ((newApkSize == 0) && (patchSize == 0)))
        {
            FinishUpdate(WIAppUpdateState.Finished_NoUpdate);
        }
        else
        {
            state = WIAppUpdateState.WaitingForDecision;
        }
    }

    private void OnDownloadAppProgressChanged(long inReceiveDataLen, long inTotalDataLen)
    {
        isRequestNotAcked = false;

        receivedDataLen = inReceiveDataLen;
        totalDataLen = inTotalDataLen;

        state = WIAppUpdateState.DownloadingApp;

        // The greater-or-equal test ends the download on the first callback whose counts meet; a 0
        // of 0 report also counts as done.
        if (inReceiveDataLen >= inTotalDataLen)
        {
            FinishUpdate(WIAppUpdateState.Finished_Succeed);
        }
    }

    /// <summary>
    /// Maps the download task state onto this manager's states. Values not listed leave the state
    /// as it is, but they still clear the pending-request flag.
    /// </summary>
    private void OnDownloadAppStateChanged(int inState, int errorCode, string errorMsg)
    {
        isRequestNotAcked = false;

        switch (inState)
        {
            case (int)(TMAssistantDownloadSDKTaskState.DownloadSDKTaskState_SUCCEED):
                FinishUpdate(WIAppUpdateState.Finished_Succeed);
                break;
            case (int)(TMAssistantDownloadSDKTaskState.DownloadSDKTaskState_FAILED):
                FinishUpdate(WIAppUpdateState.Finished_Failed);
                break;
            case (int)(TMAssistantDownloadSDKTaskState.DownloadSDKTaskState_DOWNLOADING):
                state = WIAppUpdateState.DownloadingApp;
                break;
            case (int)(TMAssistantDownloadSDKTaskState.DownloadSDKTaskState_WAITING):
                state = WIAppUpdateState.WaitingForDownloading;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same as the app progress handler, except that the state becomes DownloadingYYB.
    /// </summary>
    private void OnDownloadYYBProgressChanged(string url, long inReceiveDataLen, long inTotalDataLen)
    {
        isRequestNotAcked = false;

        receivedDataLen = inReceiveDataLen;
        totalDataLen = inTotalDataLen;

        state = WIAppUpdateState.DownloadingYYB;

        if (inReceiveDataLen >= inTotalDataLen)
        {
            FinishUpdate(WIAppUpdateState.Finished_Succeed);
        }
    }

    /// <summary>
    /// Mirrors the app state handler, with DownloadingYYB for the downloading case.
    /// </summary>
    private void OnDownloadYYBStateChanged(string url, int inState, int errorCode, string errorMsg)
    {
        isRequestNotAcked = false;

        switch (inState)
        {
            case (int)(TMAssistantDownloadSDKTaskState.DownloadSDKTaskState_SUCCEED):
                FinishUpdate(WIAppUpdateState.Finished_Succeed);
                break;
            case (int)(TMAssistantDownloadSDKTaskState.DownloadSDKTaskState_FAILED):
                FinishUpdate(WIAppUpdateState.Finished_Failed);
                break;
            case (int)(TMAssistantDownloadSDKTaskState.DownloadSDKTaskState_DOWNLOADING):
                state = WIAppUpdateState.DownloadingYYB;
                break;
            case (int)(TMAssistantDownloadSDKTaskState.DownloadSDKTaskState_WAITING):
                state = WIAppUpdateState.WaitingForDownloading;
                break;
            default:
                break;
        }
    }
}
