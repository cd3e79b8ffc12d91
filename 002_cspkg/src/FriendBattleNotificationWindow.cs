/*
 * Exclusive NGUI popup that reports a base attack result with the other player's nickname. Show
 * opens the window, finds the title and content labels under BackgroundPanel, fills them with
 * localized text chosen by the match result, and keeps the handler that OnWindowClosed invokes.
 */
using UnityEngine;
using JsonFx.Json;

public class FriendBattleNotificationWindow : GUIWindow
{
    public delegate void NotificationWindowClosedHandler();
    protected event NotificationWindowClosedHandler OnNotificationWindowClosed;
    
    public UIButton okBtn;
    public UILabel okBtnLabel;

    protected UILabel windowTitleLabel;
    protected UILabel windowPromptLabel;

    protected override void Awake()
    {
        base.Awake();
        
        RegisterDelegates();
    }

    protected override void Start()
    {
        base.Start();
    }
    
    public void Show(GameObject target, EMatchResult matchResult, 
                     string nickname,
                     NotificationWindowClosedHandler handler)
    {
        base.Show(target, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        // This must run before the labels are filled, because it assigns windowTitleLabel and
        // windowPromptLabel.
        InitObjectInfo();

        // A null handler leaves any handler from an earlier Show in place.
        if (handler != null)
        {
            OnNotificationWindowClosed = handler;
        }

        // Only MR_Victory gets the base-was-attacked text; every other result shows the lost-base
        // text.
        if (matchResult == EMatchResult.MR_Victory)
        {
            windowTitleLabel.text = L10NUtil.BaseWasAttacked;
            windowPromptLabel.text = string.Format("{0} {1}", L10NUtil.BaseWasAttackedTitle, nickname);
        }

        else
        {
            windowTitleLabel.text = L10NUtil.YouLostBase;
            windowPromptLabel.text = string.Format("{0} {1}", L10NUtil.YouLostBaseTitle, nickname);
        }
    }

    protected override void OnWindowClosed(EWindowCloseType closeType)
    {
        base.OnWindowClosed(closeType);
        
        if (OnNotificationWindowClosed != null)
        {
            OnNotificationWindowClosed();
        }
    }

    private void InitObjectInfo()
    {
        okBtnLabel.text = L10NUtil.ButtonOkay;
        
        // The labels are found by the child names "title" and "content" under BackgroundPanel.
        GameObject backgroundPanel = transform.FindChild("BackgroundPanel").gameObject;
        if(backgroundPanel != null)
        {
            windowTitleLabel = backgroundPanel.transform.FindChild("title").gameObject.GetComponent<UILabel>();          
            windowPromptLabel = backgroundPanel.transform.FindChild("content").gameObject.GetComponent<UILabel>();
        }
    }
}
