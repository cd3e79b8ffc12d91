/*
 * Schedules and cancels delayed local notifications for building construction and upgrades,
 * research upgrades and troop readiness through WGPlatform.Instance, keeping the IDs it returns so
 * a later send or cancel can withdraw the earlier one. Building notifications live in a dictionary
 * keyed by building data and index, so each building has at most one pending entry here, while the
 * research and troop notifications each keep a single ID field. Every send first cancels its
 * predecessor of the same kind, and callers reach the shared object through the Instance property.
 */
using System.Collections.Generic;

public class NotificationManager
{
	private static NotificationManager sInstance;
	/// <summary>
	/// Maps the combined key buildingData*100+buildingIndex to the platform's notification ID; an
	/// entry exists only while a building notification scheduled here is pending.
	/// </summary>
	private Dictionary<int, int> buildingIDToNotificationID = new Dictionary<int, int>();
	/// <summary>
	/// -1 means no research notification has been sent yet; the cancel method acts only on a
	/// non-negative ID.
	/// </summary>
	private int ResearchUpgradeFinishedNotificationID = -1;
	private int AllTroopReadyNotificationID = -1;

	public NotificationManager()
	{
	}

	public static NotificationManager Instance
	{
        // Created on first access and reused after that.
        get
        {
            if (sInstance == null)
            {
                sInstance = new NotificationManager();
            }
            return sInstance;
        }
	}

    public void SendBuildingConstructionNotification(int buildingData, int buildingIndex, int delaySeconds)
    {
        CancelBuildingNotification(buildingData, buildingIndex);

        LogicalBuildingData buildingLogicalData = LogicalData.GetBuildingData(buildingData);
        // The previous notification was already cancelled above, so a zero or negative delay or
        // unknown building data leaves none pending.
        if(buildingLogicalData != null && delaySeconds > 0)
        {
            string buildingDisplayName = buildingLogicalData.GetNameL10nKey(1);
            string notificationMsg = L10NUtil.GetBuildingConstructionCompletedMessage(L10NUtil.GetText(buildingDisplayName));

            // Example: building data 12 and index 3 give key 1203; keys stay distinct per building
            // while the index is below 100.
            int notificationKey = buildingData*100 + buildingIndex;
            buildingIDToNotificationID[notificationKey] = WGPlatform.Instance.SendNotification(notificationMsg, delaySeconds);
        }
    }

    public void CancelBuildingNotification(int buildingData, int buildingIndex)
    {
        int notificationKey = buildingData * 100 + buildingIndex;
        if(buildingIDToNotificationID.ContainsKey(notificationKey))
        {
            WGPlatform.Instance.CancelNotification(buildingIDToNotificationID[notificationKey]);
            buildingIDToNotificationID.Remove(notificationKey);
        }
    }

    public void SendBuildingUpgradeNotification(int buildingData, int buildingIndex, int buildingLevel, int delaySeconds)
    {
        CancelBuildingNotification(buildingData, buildingIndex);

        LogicalBuildingData buildingLogicalData = LogicalData.GetBuildingData(buildingData);
        if (buildingLogicalData != null && delaySeconds > 0)
        {
            string buildingDisplayName = buildingLogicalData.GetNameL10nKey(buildingLevel);
            string notificationMsg = L10NUtil.GetBuildingUpgradeCompletedMessage(L10NUtil.GetText(buildingDisplayName), buildingLevel);

            int notificationKey = buildingData * 100 + buildingIndex;
            buildingIDToNotificationID[notificationKey] = WGPlatform.Instance.SendNotification(notificationMsg, delaySeconds);
        }
    }

    public void SendResearchUpgradeFinishedNotification(string itemName, int level, int delaySeconds)
    {
        CancelResearchUpgradeFinishedNotification();

        string notificationMsg = L10NUtil.GetUpgradeCompleteMessage(itemName, level);
        ResearchUpgradeFinishedNotificationID = WGPlatform.Instance.SendNotification(notificationMsg, delaySeconds);
    }

    public void CancelResearchUpgradeFinishedNotification()
    {
        if (ResearchUpgradeFinishedNotificationID >= 0)
        {
            WGPlatform.Instance.CancelNotification(ResearchUpgradeFinishedNotificationID);
        }
    }
    
    public void SendAllTroopReadyNotification(int delaySeconds)
    {
        CancelAllTroopReadyNotification();

        string notificationMsg = L10NUtil.GetText("TID_ALL_TROOPS_READY");
        AllTroopReadyNotificationID = WGPlatform.Instance.SendNotification(notificationMsg, delaySeconds);
    }

    public void CancelAllTroopReadyNotification()
    {
        if (AllTroopReadyNotificationID >= 0)
        {
            WGPlatform.Instance.CancelNotification(AllTroopReadyNotificationID);
        }
    }
}
