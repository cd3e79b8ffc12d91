/*
 * Manages the registration and activity windows and the animation on the activity navigation
 * button. Init creates both windows up front, but only in the PlayerBase and WorldMap scenes; in
 * other scenes the Open methods request them on first use. The detail and claim-callback methods
 * forward to the activity window or the registration window when it exists, and do nothing, or
 * return false, while it is missing. Reset only drops the cached references, so the next
 * CheckCreate call asks GUIWindowManager again, while Shutdown hands cleanup to
 * LogicalActivityData.
 */
using UnityEngine;

public class GUIActivityController : IGUISubsystem
{
    /// <summary>
    /// Name of the child under the Activity nav button that holds its animation; it is found once
    /// and then cached in activityButtonAnimation.
    /// </summary>
    private const string ActivityButtonAnimationGameObjectName = "ActivityButtonAnimation";

    protected GUIWindow_Registration windowRegistration;

    protected GUIWindow_Activity windowActivity;

    protected GameObject activityButtonAnimation;

    public void Init()
    {
        this.CreateUIs();
    }

    public void Reset()
    {
        this.windowRegistration = null;
        this.windowActivity = null;
        this.activityButtonAnimation = null;
    }

    public void Shutdown()
    {
        LogicalActivityData.Shutdown();
    }

    public void DispatchEvent(GUISystemEventObject e)
    {
    }

    /// <summary>
    /// Nothing is created while GUIFactory.Enable is false. Otherwise the activity button animation
    /// check runs in every scene, even where no window was created.
    /// </summary>
    protected void CreateUIs()
    {
        if (!GUIFactory.Enable)
        {
            return;
        }
        ESceneType currentSceneType = GUIManager.Instance.CurrentSceneType;
        if (currentSceneType == ESceneType.PlayerBase || currentSceneType == ESceneType.WorldMap)
        {
            this.CheckCreateWindowRegistration(true);
            this.CheckCreateWindowActivity(true);
        }
        LogicalActivityData.CheckDisplayActivityButtonAnimation();
    }

    protected void CheckCreateWindowRegistration(bool isAwake)
    {
        if (this.windowRegistration == null)
        {
            // The window is requested only while the cached reference is null. Right after
            // creation it gets the shared MaskAlpha50Button and is deactivated, so it stays hidden
            // until OpenWindowRegistration shows it.
            this.windowRegistration = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_Registration>(EGUIWindowTypeID.WindowRegistration, EAssetTypeID.UIActivityWinRegistration, isAwake, default(Vector3), EGUIAnchor.Center, EGUILayer.CommonGUI, false);
            if (this.windowRegistration)
            {
                this.windowRegistration.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
                this.windowRegistration.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Creates the window on first use with isAwake false, then shows it; displayRewardPanel is
    /// passed straight to the window.
    /// </summary>
    public void OpenWindowRegistration(bool displayRewardPanel)
    {
        this.CheckCreateWindowRegistration(false);
        this.windowRegistration.Show(null, displayRewardPanel);
    }

    public void ShowRegistrationRewardDetail(RegistrationData data, Vector3 worldPosition)
    {
        if (this.windowRegistration != null)
        {
            this.windowRegistration.ShowRegistrationRewardDetail(data, worldPosition);
        }
    }

    public void HideRegistrationRewardDetail()
    {
        if (this.windowRegistration != null)
        {
            this.windowRegistration.HideRegistrationRewardDetail();
        }
    }

    protected void CheckCreateWindowActivity(bool isAwake)
    {
        if (this.windowActivity == null)
        {
            // Unlike the registration window, this one is not deactivated after creation; it only
            // gets the shared mask button.
            this.windowActivity = GUIWindowManager.Instance.CheckCreateWindow<GUIWindow_Activity>(EGUIWindowTypeID.WindowActivity, EAssetTypeID.UIActivityWinActivity, isAwake, default(Vector3), EGUIAnchor.Center, EGUILayer.CommonGUI, false);
            if (this.windowActivity)
            {
                this.windowActivity.btnMask = GUIManager.Instance.GUICommonController.MaskAlpha50Button;
            }
        }
    }

    /// <summary>
    /// Shows the activity list at normal priority in exclusive show mode.
    /// </summary>
    public void OpenWindowActivityList()
    {
        this.CheckCreateWindowActivity(false);
        this.windowActivity.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
    }

    public void DisplayActivityRewardDetail(Vector3 worldPosition, EResourceType resourceType, int resourceNum, int resourcePropId, string rewardText)
    {
        if (this.windowActivity != null)
        {
            this.windowActivity.DisplayRewardDetail(worldPosition, resourceType, resourceNum, resourcePropId, rewardText);
        }
    }

    public void DisplayActivityRewardDetail(Vector3 worldPosition, string name, string description)
    {
        if (this.windowActivity != null)
        {
            this.windowActivity.DisplayRewardDetail(worldPosition, name, description);
        }
    }

    public void ShowActivityRewardDetail(Vector3 worldPosition, ActivityInfoData activityInfo, int rewardIndex)
    {
        if (this.windowActivity != null)
        {
            this.windowActivity.ShowRewardDetail(worldPosition, activityInfo, rewardIndex);
        }
    }

    public void HideActivityRewardDetail(Vector3 worldPosition, ActivityInfoData activityInfo, int rewardIndex)
    {
        if (this.windowActivity != null)
        {
            this.windowActivity.HideRewardDetail();
        }
    }

    public void HideActivityRewardDetail()
    {
        if (this.windowActivity != null)
        {
            this.windowActivity.HideRewardDetail();
        }
    }

    public bool OnClaimRewardCommonCallback(bool isSuccess, int activityId, int userClaimedLevel)
    {
        // Returns false both when no activity window exists and when the window itself returns
        // false.
        return this.windowActivity != null && this.windowActivity.OnClaimRewardCommonCallback(isSuccess, activityId, userClaimedLevel);
    }

    public bool OnClaimRewardStaminaCallback(bool isSuccess, int activityId, int userClaimedLevel)
    {
        return this.windowActivity != null && this.windowActivity.OnClaimRewardStaminaCallback(isSuccess, activityId, userClaimedLevel);
    }

    /// <summary>
    /// Looks up the Activity nav button each call and returns with a warning if it is missing.
    /// </summary>
    public void DisplayActivityButtonAnimation(bool ifDisplay, bool hasReward)
    {
        ESceneType currentSceneType = GUIManager.Instance.CurrentSceneType;
        NavButton button = GUIManager.Instance.GUINavigationController.GetButton(ENavButtonType.Activity);
        if (button == null)
        {
            WICore.GeneralWarning("Fail to find Activity NavButton");
            return;
        }
        // The animation is only shown in the PlayerBase scene; in other scenes it is forced off,
        // but hasReward still sets the button's tips.
        ifDisplay = (ifDisplay && currentSceneType == ESceneType.PlayerBase);
        if (this.activityButtonAnimation == null && button != null)
        {
            // Once found, the child is kept; if it is not found, it is searched for again on the
            // next call.
            this.activityButtonAnimation = GameObjectUtil.GetChildGameObject(button.gameObject, "ActivityButtonAnimation", true);
        }
        // SetActive is only called when the requested state differs from the current one.
        if (this.activityButtonAnimation != null && this.activityButtonAnimation.activeSelf != ifDisplay)
        {
            this.activityButtonAnimation.SetActive(ifDisplay);
        }
        button.SetTipsVisiable(hasReward);
    }

    /// <summary>
    /// Requests the window on first use, then opens the given group tab only if the window is
    /// available.
    /// </summary>
    public void OpenActivityGroupTab(int groupType)
    {
        this.CheckCreateWindowActivity(false);
        if (this.windowActivity != null)
        {
            this.windowActivity.ShowActivityGroup(groupType);
        }
    }
}
