/*
 * Places an arrow sprite, with optional tip text, over a target: a UI element, a world object or a
 * bare world position. PointTo chooses the mode. A UI target gets the indicator attached under it,
 * drawn deeper than its widgets. Other targets keep it under the UI root, and Update projects the
 * world point to the screen every frame. SetIconVisible(false) also clears the target, so hiding
 * and retargeting share one reset. Lazy properties cache the GUI camera, UI root and camera
 * controller on first use.
 */
using UnityEngine;

public class Indicator : MonoBehaviourBase 
{
    public UISprite spriteIcon;
    public UIPanel panel;

    public UILabel labelText;
    public GameObject textRoot;

    protected Camera uiCamera;
    protected CameraController camCtr;
    protected Transform targetTransform;//目标
    protected Transform defaultParent;

    /// <summary>
    /// Only y is set, from PointTo's offset. It is used as the local position under a UI target,
    /// and in world mode it is scaled by the FOV ratio in Update.
    /// </summary>
    protected Vector2 offsetToTarget = Vector2.zero;//偏移
    protected Vector3 targetWorldPosition = new Vector3();//目标坐标
    /// <summary>
    /// Used as the on-screen point the camera focus moves the target to. It is set from the screen
    /// size when the object is created.
    /// </summary>
    protected Vector3 targetScreenPos = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f);

    /// <summary>
    /// Fallback depth when a UI target has no widget with depth above 0.
    /// </summary>
    protected int defaultIndicatorDepth = 100;//默认深度
    protected Vector3 indicatorScale = Vector3.one;//指示器缩放比例
    protected bool pointToWorldPosition = false;//有无目标点
    protected float transitionTime = 0.3f;

    protected bool targetIsUI = false;//是否为UI
    protected bool keepWithinPanel = false;//保持在面板中完全可见
    protected string tipText = null;

    public Transform TargetTransform
    {
        get {
            return targetTransform;
        }
    }

    private Camera GUICamera
    {
        get
        {
            if (uiCamera != null)
            {
                return uiCamera;
            }

            // Assigns and returns in one step, so mainCamera is fetched again only while the cache
            // is null.
            return uiCamera = UICamera.mainCamera;
        }
    }

    private Transform DefaultParent
    {
        get
        {
            if (defaultParent != null)
            {
                return defaultParent;
            }

            // The root of the GUI camera's hierarchy, which becomes the parent for targets that
            // are not attached UI.
            return defaultParent = NGUITools.GetRoot(GUICamera.gameObject).transform;
        }
    }

    private CameraController CamCtr
    {
        get
        {
            if (camCtr != null)
            {
                return camCtr;
            }
            return camCtr = GUIManager.Instance.GetCurrentCameraController();
        }
    }

    private void SetIconVisible(bool visible)  
    {
        // The whole object is activated even when hiding, so only the sprite's own active state
        // marks visibility, which IsVisible reads.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);//显示
        }
        if (spriteIcon != null)
        {
            spriteIcon.gameObject.SetActive(visible);
        }

        if (!visible)
        {
            // Hiding also drops the target and world mode and resets the sorting order. Update
            // then stops moving the arrow, and a later PointTo to the same transform is not
            // ignored.
            pointToWorldPosition = false;
            targetTransform = null;
            panel.SortingOrder = 0;  
        }
    }

    private void SetTextVisible(bool visible)
    {
        if (textRoot != null)
        {
            textRoot.SetActive(visible);
        }
    }

    private bool IsVisible()
    {
        return spriteIcon != null ? spriteIcon.gameObject.activeSelf : false;
    }

    private void AutoDeactivate()
    {
        // The default arguments give a null target and a zero position, which takes the stop path
        // in PointTo.
        PointTo(null);
    }

    /// <summary>
    /// 指向过去
    /// </summary>
    /// <param name="newTarget">新目标</param>
    /// <param name="worldPosition">世界坐标</param>
    /// <param name="tip">tips</param>
    /// <param name="focusOnTarget">是否聚焦</param>
    /// <param name="attachToUITarget">是否附加目标</param>
    /// <param name="duration">持续时间</param>
    /// <param name="angle">角度</param>
    /// <param name="offset">移动</param>
    public void PointTo(Transform newTarget, Vector3 worldPosition = default(Vector3), string tip = null,
        bool focusOnTarget = false, bool attachToUITarget = true, float duration = 0, float angle = 0, float offset = 0)
    {
        //停止显示箭头指示
        if (newTarget == null && worldPosition == default(Vector3))
        {
            CancelInvoke();
            SetIconVisible(false);
            SetTextVisible(false);
            return;
        }

        // A repeat call with the current target returns early and keeps the running timer and
        // layout. A new worldPosition or tip with the same transform is ignored too.
        if (targetTransform != null && targetTransform == newTarget)
        {
            return;
        }

        // Drops any pending AutoDeactivate from an earlier call before a new one may be scheduled.
        CancelInvoke();

        if (duration > 0)
        {
            Invoke("AutoDeactivate", duration);//一段事件后自动取消显示
        }

        // Hidden first. UI targets are shown again at the end of this method; world targets are
        // shown on the next Update, once positioned.
        SetIconVisible(false);
        SetTextVisible(false);
 
        tipText = tip;
        targetTransform = newTarget;
  
        int sortingLayer = defaultIndicatorDepth;
        offsetToTarget.y = offset;

        bool parentChanged = false;
        targetIsUI = IsUIElement(targetTransform);

        if (targetIsUI && attachToUITarget) 
        {
            // Recorded before reparenting, so the sprite refresh below runs only on a real parent
            // change.
            parentChanged = cachedTransform.parent != targetTransform;
            cachedTransform.parent = targetTransform;
            // Takes the target's layer so the GUI camera draws the arrow together with the target.
            GameObjectUtil.SetLayerRecursively(cachedTransform, targetTransform.gameObject.layer);

            cachedTransform.localPosition = offsetToTarget;
            cachedTransform.localScale = Vector3.one;
            // The arrow's depth is set to this maximum plus one further down.
            sortingLayer = GetParentWidgetMaxDepth(targetTransform);

            pointToWorldPosition = false;
        } 
        else 
        {
            // just set the layer to the one of the indicator's default parent
            // so the indicator can still inherit the layer setting from parent
            parentChanged = cachedTransform.parent != DefaultParent;
            cachedTransform.parent = DefaultParent;
            GameObjectUtil.SetLayerRecursively(cachedTransform, DefaultParent.gameObject.layer);

            // we just use the indicator as an arrow ui element of the GUI camera
            pointToWorldPosition = true; 
            targetWorldPosition = worldPosition;

            // The camera focus is used only for targets that are not UI. It takes the transform's
            // position when there is a transform, otherwise worldPosition.
            if (focusOnTarget && !targetIsUI)
            {
                var camCtr = GUIManager.Instance.GetCurrentCameraController();
                var screenPos = Camera.main.WorldToScreenPoint(targetTransform != null ? targetTransform.position : targetWorldPosition);
                camCtr.FocusOnScreenPosition(targetScreenPos, screenPos, transitionTime);
            }

        }

        if (panel != null)
        {
            // UI targets put the panel at depth 100; world targets put it at -1.
            panel.depth = targetIsUI ? 100 : -1;
        }

        if (panel != null && targetTransform != null && targetIsUI)
        {
            var targetPanel = NGUITools.FindInParents<UIPanel>(targetTransform);
            // The target panel's sorting order is copied only when it is positive; otherwise the
            // value already set is kept.
            if (targetPanel != null && targetPanel.SortingOrder > 0)
            {
                panel.SortingOrder = targetPanel.SortingOrder;
            }
        }

        if (spriteIcon != null && parentChanged)
        {
            // with changed parent we should make sure panel can be refound by the indicator
            spriteIcon.ParentHasChanged(); 
            // For example, if the UI target's widgets have depths 5 and 12, the arrow gets 13. A
            // target with no widget above depth 0 gives 100 + 1 = 101.
            spriteIcon.depth = sortingLayer + 1; 
        }

        // Rotates the arrow by angle degrees around the screen's z axis.
        cachedTransform.rotation = Quaternion.Euler(0, 0, angle); 

        if (!pointToWorldPosition)
        {
            SetIconVisible(true);

            if (labelText != null)
            {
                labelText.text = tipText; 
                SetTextVisible(!string.IsNullOrEmpty(tipText));
            }
        }
    }

    private bool IsUIElement(Transform target)
    {
        // A target counts as UI when its layer bit is in the GUI camera's culling mask. For
        // example, layer 5 tests bit 1 << 5 = 32.
        return target != null && GUICamera != null && (GUICamera.cullingMask & (1 << target.gameObject.layer)) > 0;
    }

    // get the max depth of widgets under the parent widget
    // except this spriteIcon's widget
    private int GetParentWidgetMaxDepth(Transform parentWidgetTransform) 
    {
        // Starting at 0 means depths of 0 or below never count, and a result of 0 falls back to
        // the default depth.
        int maxDepth = 0;

        if (parentWidgetTransform != null)
        {
            UIWidget[] widgets = parentWidgetTransform.GetComponentsInChildren<UIWidget>();
            if (widgets != null)
            {
                for (int i = 0; i < widgets.Length; ++i)
                {
                    UIWidget widget = widgets[i];
                    // Skips the arrow's own sprite, which may already be a child of the target
                    // after reparenting.
                    if (widget == spriteIcon)
                    {
                        continue;
                    }
                    if (widget.depth > maxDepth)
                    {
                        maxDepth = widget.depth;
                    }
                }
            }
        }
        return maxDepth == 0 ? defaultIndicatorDepth : maxDepth;
    }

    private void Update()
    {
        if (pointToWorldPosition)//表示目标为坐标
        {
            var targetPoint = targetTransform != null ? targetTransform.position : targetWorldPosition;//目标地点
            // A UI target can reach world mode when attachToUITarget was false; the GUI camera
            // then does the projection.
            var cam = targetIsUI ? GUICamera : Camera.main; //目标所处相机

            if (cam == null)
            {
                return;
            }

            var screenPoint = (Vector2)cam.WorldToScreenPoint(targetPoint);
            float indicatorScaler = 1.0f;

            if (CamCtr != null && !targetIsUI)//相机展示FOV角度
            {
                // For example, a default FOV of 60 and a current FOV of 30 give a scale of 2. The
                // arrow grows when zoomed in, and its offset doubles with it.
                indicatorScaler = CamCtr.camDefaultFOV / CamCtr.CurrentFov;//指向比例
                indicatorScale.x = indicatorScaler;
                indicatorScale.y = indicatorScaler;
            }

            if (GUICamera != null)
            {
                // Turns screen pixels into 0..1 viewport values and clamps them, so an off-screen
                // target pins the arrow to the edge. For example, x = -100 on a 1000-wide screen
                // becomes 0.
                screenPoint.x = Mathf.Clamp01(screenPoint.x / Screen.width);//限制
                screenPoint.y = Mathf.Clamp01(screenPoint.y / Screen.height);

                cachedTransform.position = GUICamera.ViewportToWorldPoint(screenPoint);

                var uiPoint = (Vector2)cachedTransform.localPosition;
                // Rounds the local position to whole units before the offset is added.
                uiPoint.x = Mathf.Round(uiPoint.x);
                uiPoint.y = Mathf.Round(uiPoint.y);

                cachedTransform.localPosition = uiPoint + offsetToTarget * indicatorScaler;
                cachedTransform.localScale = indicatorScale;

                // The first frame that positions the arrow makes it visible. After that the sprite
                // stays active, so this block is skipped.
                if (!IsVisible())
                {
                    SetIconVisible(true);

                    if (labelText != null)
                    {
                        labelText.text = tipText;
                        SetTextVisible(!string.IsNullOrEmpty(tipText));
                    }
                }

                if (keepWithinPanel && spriteIcon != null && spriteIcon.panel != null)
                {
                    // Pushes the arrow back inside the bounds of its sprite's panel.
                    spriteIcon.panel.ConstrainTargetToBounds(cachedTransform, true);
                }
            }
        }
    }
}
