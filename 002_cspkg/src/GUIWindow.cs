/*
 * Base class for popup windows. It wires the mask, return and close buttons, shows and hides the
 * window through GUIManager's open-window list, and hosts a grid of NumericalInfo rows made on
 * demand. Show may be deferred by GUIManager; otherwise it clears the grid, activates the object,
 * registers the window and reaches DoShow, either at once or after the open tween. CloseWindow
 * hides the mask and ends in DoCloseWindow, which deactivates the object, runs the OnWindowClosed
 * hook, resets the building icon and removes the window from GUIManager. Subclasses extend
 * RegisterDelegates, UnRegisterDelegates and OnWindowClosed by calling the base version first,
 * which keeps the shared buttons and grid cleanup working.
 */
#region Namespace
using System;
using System.Collections.Generic;

using UnityEngine;
using Object = System.Object;
#endregion


public class GUIWindow : MonoBehaviourBase {
    #region Constants
    /// <summary>
    /// Scales the open tween durations; for example, animationOpenDuration 0.2 gives 0.2 × 0.6 =
    /// 0.12 seconds for the first leg.
    /// </summary>
    public const float PopWindowAniTimeScale = 0.6f;
    #endregion


    #region Field - Editor Only
    public UIButton btnMask;
    public UIButton btnReturn;
    public UIButton btnClose;

    public UISprite spriteIcon;
    public UILabel labelTitle;
    public UILabel labelSubtitle;
    public UILabel labelInfo;

    /// <summary>
    /// Shown again by OnReturnButtonClick after this window closes; when null, the return button
    /// only closes.
    /// </summary>
    public GUIWindow panelToReturn;
    #endregion


    #region Field
    /// <summary>
    /// Set to true every time RegisterDelegates runs, and nothing in this class sets it back to
    /// false.
    /// </summary>
    public bool HasInitialized;

    public EGUIWindowTypeID WindowTypeId;

    public GameObject numericalInfoPrefab;
    public UIGrid numericalInfoGrid;

    /// <summary>
    /// Found once in Awake; when the window has no BuildingIcon, ShowUnitIcon and DoCloseWindow
    /// skip their icon steps.
    /// </summary>
    private BuildingIcon buildingIcon;
    #endregion


    #region Public - Animation
    public bool isAnimationEnable = false;

    public float animationOpenDuration = 0.2f;
    public float animationCloseDuration = 0.1f;
    /// <summary>
    /// Opening scales from 0.5 up past full size to 1.05, then onAnimaitionScaleToMax settles it at
    /// 1; closing runs the first leg in reverse.
    /// </summary>
    public Vector3 tweenScaleFrom = new Vector3(0.5f, 0.5f, 0.5f);
    public Vector3 tweenScaleTo = new Vector3(1.05f, 1.05f, 1.05f);

    public float tweenAlphaFrom = 0.0f;
    public float tweenAlphaTo = 1.0f;

    private TweenScale tweenScale;
    private TweenAlpha tweenAlpha;
    #endregion

    
    #region MonoBehaviour
    protected virtual void Awake() {
        // GetComponentInChildren also checks this object itself and, without an includeInactive
        // argument, skips inactive children.
        this.buildingIcon = transform.GetComponentInChildren<BuildingIcon>();
        if (btnMask != null) {
            UISprite uiSprite = btnMask.GetComponent<UISprite>();
            if (uiSprite != null) {
                // 设置 btnMask 的大小，让它覆盖整个屏幕
                uiSprite.width = GUIFactory.GetPanelWidth();
                uiSprite.height = GUIFactory.GetPanelHeight();
            }
        }
    }

    protected virtual void Start() {
    }

    /// <summary>
    /// Handlers are added on every enable and removed on every disable, so toggling the window with
    /// SetVisible keeps the button subscriptions balanced.
    /// </summary>
    protected virtual void OnEnable() {
        RegisterDelegates();
    }

    protected virtual void OnDisable() {
        UnRegisterDelegates();
    }

    protected virtual void Update() {

    }


    protected virtual void OnDestroy() {
        // Forces a full garbage collection each time any window is destroyed.
        System.GC.Collect();
    }
    #endregion


    #region Window Operations
    protected virtual void RegisterDelegates() {
        if (btnClose != null) {
            EventDelegate.Add(btnClose.onClick, OnCloseButtonClick);
        }
        if (btnMask != null) {
            EventDelegate.Add(btnMask.onClick, OnBtnMaskClick);
        }
        if (btnReturn != null) {
            EventDelegate.Add(btnReturn.onClick, OnReturnButtonClick);
        }
        HasInitialized = true;
    }

    protected virtual void UnRegisterDelegates() {
        if (btnClose != null) {
            EventDelegate.Remove(btnClose.onClick, OnCloseButtonClick);
        }
        if (btnMask != null) {
            EventDelegate.Remove(btnMask.onClick, OnBtnMaskClick);
        }
        if (btnReturn != null) {
            EventDelegate.Remove(btnReturn.onClick, OnReturnButtonClick);
        }
    }

    /// <summary>
    /// Returns null when the prefab or grid is missing or the new child has no NumericalInfo, so
    /// callers must check. Reposition runs right after the add so the grid lays out the new row
    /// with the others. Rows last until the next Show or OnWindowClosed destroys all grid children.
    /// </summary>
    protected NumericalInfo CreateNumericalInfo(string iconName = "") {
        NumericalInfo t_NumericInfo = null;
        if (numericalInfoPrefab != null && numericalInfoGrid != null) {
            GameObject go = NGUITools.AddChild(numericalInfoGrid.gameObject, numericalInfoPrefab);
            go.SetActive(true);

            numericalInfoGrid.Reposition();

            t_NumericInfo = go.GetComponent<NumericalInfo>();
            if (t_NumericInfo != null) {
                t_NumericInfo.SetIcon(iconName);
            }
        }
        return t_NumericInfo;
    }

    /// <summary>
    /// Runs from DoCloseWindow after the window is deactivated; overrides add their own cleanup
    /// after calling this.
    /// </summary>
    protected virtual void OnWindowClosed(EWindowCloseType closeType) {
        // Clean NumericalInfo Instance
        if (numericalInfoGrid != null) {
            GameObjectUtil.DestroyChildren(numericalInfoGrid.gameObject);
        }
    }

    protected virtual void OnCloseButtonClick() {
        OperationUtil.PlayCloseButtonClickedSound();
        CloseWindow();
    }

    /// <summary>
    /// Closes first, then shows panelToReturn with a null target, so it opens with Normal priority
    /// and Exclusive mode.
    /// </summary>
    protected virtual void OnReturnButtonClick() {
        OperationUtil.PlayCommonButtonClickedSound();
        CloseWindow();
        if (panelToReturn != null) {
            panelToReturn.Show(null);
        }
    }

    protected virtual void OnBtnMaskClick() {
        CloseWindow();
    }

    protected void SetVisible(bool visible) {
        gameObject.SetActive(visible);
    }

    protected void SetMaskPanelVisible(bool visible) {
        if (btnMask != null) {
            btnMask.gameObject.SetActive(visible);
        }
    }

    public virtual void Show(
        GameObject target,
        EGUIWindowPriority priority = EGUIWindowPriority.Normal,
        EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive) {
        
        WICore.InternalLog(string.Format("IxroBex: GUIWindow Show: window={0}, target={1}", name, target));

        // When GUIManager decides to defer the window, Show returns here and none of the steps
        // below run.
        if (GUIManager.Instance.CheckDelayShowWindow(this, target, priority, mode)) {
            return;
        }

        /* 
         * 每次显示都要清理numericalInfoGrid
         * 子对象的问题不好解决
         * 父对象的问题还比较好解决
         * 所以我们选择在每次显示、隐藏windw时，都销毁数据结构中的显示对象来解除这个问题
         * 下述类似
         */
        if (numericalInfoGrid != null) {
            GameObjectUtil.DestroyChildren(numericalInfoGrid.gameObject);
        }

        // Activating an inactive window fires OnEnable, which registers the button handlers,
        // before the window joins GUIManager's open list.
        SetVisible(true);
        GUIManager.Instance.AddOpenWindow(this, target, priority, mode);

        GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);

        // DisplayAnimation returns false as it stands, so DoShow runs here; with animation on,
        // onAnimaitionScaleToMax calls DoShow when the first scale leg ends.
        bool animation = DisplayAnimation(true);
        if (!animation) {
            DoShow();
        }
    }

    protected void DoShow() {
        SetMaskPanelVisible(true);
    }

    public virtual void Hide(EWindowCloseType closeType = EWindowCloseType.Close) {
        CloseWindow(closeType);
    }

    /// <summary>
    /// Hides spriteIcon and shows the unit's building icon in its place. target must not be null,
    /// because GetComponent is called on it directly. A logical unit whose data equals 1000017 gets
    /// the six-argument ShowIcon call, and all others pass a seventh true.
    /// </summary>
    protected virtual void ShowUnitIcon(GameObject target) {
        if (spriteIcon != null) {
            spriteIcon.gameObject.SetActive(false);
        }

        Unit unit = target.GetComponent<Unit>();
        LogicalUnit logicalUnit = unit != null ? unit.logicalUnit : null;
        if (logicalUnit != null && this.buildingIcon != null) {
            if (logicalUnit.data == 1000017) {
                this.buildingIcon.ShowIcon(logicalUnit.data, logicalUnit.lvl, target, false, true, true);
            } else {
                this.buildingIcon.ShowIcon(logicalUnit.data, logicalUnit.lvl, target, false, true, true, true);
            }
        }
    }

    /// <summary>
    /// The mask goes first, then either the close tween starts or DoCloseWindow runs at once; with
    /// DisplayAnimation returning false, it is the latter.
    /// </summary>
    public virtual void CloseWindow(EWindowCloseType closeType = EWindowCloseType.Close) {
        SetMaskPanelVisible(false);
        bool animation = DisplayAnimation(false);
        if (!animation)
            DoCloseWindow(closeType);
    }


    /// <summary>
    /// OnWindowClosed runs after deactivation, so OnDisable has already removed the button
    /// handlers. Then GUIManager drops the window, and the player base scene may reopen the popup
    /// menu for its last selected unit.
    /// </summary>
    protected void DoCloseWindow(EWindowCloseType closeType = EWindowCloseType.Close) {
        SetVisible(false);
        OnWindowClosed(closeType);

        if (this.buildingIcon != null)
            this.buildingIcon.ResetUI2DSprite();

        GUIManager.Instance.RemoveOpenWindow(this);

        if (GameClient.Instance.playerBaseGUIScene != null) {
            GameClient.Instance.playerBaseGUIScene.CheckShowPopupMenuForLastSelectedUnit();
        }
    }
    #endregion


    #region Animation
    /* 
     * 打开动画
     * 从早到晚依次为
     * 1. TweenScale 从 from 到 max / min
     * 2. TweenAlpha 从 from(alpha = 0) 到 to(alpha = 1)
     *       与步骤1执行时间一致
     * 3. TweenScale 从 max / min 到 one
     */
    protected bool DisplayAnimation(bool isOpen) {
        
        /* NOTE
         * 由于目前的设计下动画有问题，暂时关掉了 
         */
        isAnimationEnable = false;
        if (!isAnimationEnable)
            return false;


        // Tween components are added to this object on first use and reused after that.
        if (tweenScale == null)
            tweenScale = gameObject.AddComponent<TweenScale>();
        if (tweenAlpha == null)
            tweenAlpha = gameObject.AddComponent<TweenAlpha>();

        // Callbacks are added as one-shot; clearing first leaves only the handler for this run,
        // even if an earlier open or close never finished.
        tweenScale.onFinished.Clear();


        if (isOpen) {
            EnableBoxColiders(false);

            tweenScale.from = tweenScaleFrom;
            tweenScale.to = tweenScaleTo;
            // Scale and alpha share one duration, so the fade ends together with the first scale
            // leg.
            tweenScale.duration = animationOpenDuration * PopWindowAniTimeScale;
            EventDelegate.Add(tweenScale.onFinished, onAnimaitionScaleToMax, true);

            tweenAlpha.from = tweenAlphaFrom;
            tweenAlpha.to = tweenAlphaTo;
            tweenAlpha.duration = animationOpenDuration * PopWindowAniTimeScale;
        }
        else {
            tweenScale.from = tweenScaleTo;
            tweenScale.to = tweenScaleFrom;
            tweenScale.duration = animationOpenDuration * PopWindowAniTimeScale;
            EventDelegate.Add(tweenScale.onFinished, onAnimaitionScaleToMin, true);

            tweenAlpha.from = tweenAlphaTo;
            tweenAlpha.to = tweenAlphaFrom;
            tweenAlpha.duration = animationOpenDuration * PopWindowAniTimeScale;
        }

        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;

        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;
        return true;
    }

    /// <summary>
    /// Second open leg: from 1.05 back to 1 over 0.4 of animationOpenDuration, for example 0.2 ×
    /// 0.4 = 0.08 seconds. Mask input comes back and DoShow runs as this leg starts.
    /// </summary>
    protected void onAnimaitionScaleToMax() {
        tweenScale.from = tweenScaleTo;
        tweenScale.to = Vector3.one;
        tweenScale.duration = animationOpenDuration * 0.4f;

        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;

        EnableBoxColiders(true);
        DoShow();
    }

    protected void onAnimaitionScaleToMin() {
        DoCloseWindow();
    }

    /// <summary>
    /// Only the mask button is toggled, so mask clicks are blocked during the first open leg.
    /// </summary>
    private void EnableBoxColiders(bool enable) {
        if (btnMask != null) {
            btnMask.enabled = enable;
        }
    }
    #endregion
}
