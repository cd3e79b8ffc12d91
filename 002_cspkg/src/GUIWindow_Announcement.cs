/*
 * Shows system announcements one at a time in a single window. Show resets the cursor to -1 and
 * displays the first eligible announcement. Each ShowNextAnnouncement call advances to the next
 * entry past the cursor whose Type is not 1, and closes the window when none remain. Closing the
 * window tells the tutorial manager that announcements are finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindow_Announcement : GUIWindow
{
    /// <summary>
    /// Index into the announcement list of the entry on screen; -1 means none has been shown yet.
    /// </summary>
    private int currentAnnouncementIdx = -1;
	
	protected override void Awake()
	{
		base.Awake();
		
		// Clear label
		if (labelInfo != null)
		{
			labelInfo.text = string.Empty;
		}
	}
	
	public override void Show(GameObject target
	                          , [System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.DefaultParameterValue(EGUIWindowPriority.Normal)]EGUIWindowPriority priority
	                          , EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
	{
		base.Show(target, priority, mode);

        currentAnnouncementIdx = -1;
        if (HasAnnouncement())
        {
            ShowNextAnnouncement();
        }
	}

    private bool HasAnnouncement()
    {
        List<SystemAnnouncement> allAnnouncements = DataManager.Instance.GetSystemAnnouncements();
        if (allAnnouncements == null || allAnnouncements.Count == 0)
        {
            return false;
        }
        return true;
    }

    public void ShowNextAnnouncement()
    { 
        if (!HasAnnouncement())
        {
            Hide(EWindowCloseType.Close);
            return;
        }

        bool hasNextAnnouncement = false;
        List<SystemAnnouncement> allAnnouncements = DataManager.Instance.GetSystemAnnouncements();
        for (int i = 0; i < allAnnouncements.Count; i++)
        {
            SystemAnnouncement curAnnouncement = allAnnouncements[i];
            // Entries with Type 1 are never shown here.
            if (curAnnouncement.Type == 1)
            {
                continue;
            }
            
            // Example: with types [1, 0, 0] and the cursor at 1, entry 0 is skipped by type, entry
            // 1 is not past the cursor, and entry 2 is shown, which moves the cursor to 2.
            if (i > currentAnnouncementIdx)
            {
                if (labelTitle != null)
                {
                    labelTitle.text = curAnnouncement.Title;
                }
            
                if (labelInfo != null)
                {
                    labelInfo.text = curAnnouncement.Content;
                }
                currentAnnouncementIdx = i;
                hasNextAnnouncement = true;
                break;
            }
        }

        if (!hasNextAnnouncement)
        {
            Hide(EWindowCloseType.Close);
            return;
        }
    }

    protected override void OnWindowClosed(EWindowCloseType closeType)
    {
        base.OnWindowClosed(closeType);
        OnWindowClosed_CheckTutorial();
    }

    private void OnWindowClosed_CheckTutorial()
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.EventAnnouncementFinished();
    }
}
