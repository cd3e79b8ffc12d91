/*
 * Turns mouse button 0 on desktop, or Input.touches on mobile, into UnifiedTouch records kept in a
 * slot array indexed by finger id, with the last slot used for the mouse. It routes these records
 * to handler groups registered per input layer. Each Update while Enabled finishes ended touches,
 * updates held ones, starts new ones, then dispatches the scroll wheel. A new touch is offered to
 * the enabled layers in index order and, within a layer, by descending priority. The first
 * StartedHandler that accepts owns that finger until it ends, getting OngoingHandler once per
 * update and FinishedHandler at the end. Init must run on the single Instance before anything
 * else.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputManager : WISubsystem
{
    /// <summary>
    /// enable就会处理输入，disable会立即中断输入的处理
    /// </summary>
    public bool Enabled;

    protected CameraController cameraController;

    /// <summary>
    /// Chosen once in Init from IsMobileDevice: desktop gets mouse emulation and mobile gets
    /// Input.touches. The PC-touch flag is set only to false.
    /// </summary>
    protected bool updatesPcMouse;
    protected bool updatesPcTouch;

    protected bool updatesMobileTouch;

    /// <summary>
    /// Binds a handler group to its priority within one layer and records which finger ids it
    /// currently owns. Equality and hashing use Priority and DelegateGroup, not Fingers.
    /// </summary>
    protected class TouchDelegateProfile
    {
        public int Priority;
        /// <summary>
        /// 触摸的回调函数组
        /// </summary>
        public TouchDelegateGroup DelegateGroup;
        /// <summary>
        /// AttachTouchDelegateOntoFingerId fills this list and DetachTouchDelegateFromFingerId
        /// empties it. While it is non-empty, ProcessOnGoingTouches calls OngoingHandler once per
        /// update, however many fingers it holds.
        /// </summary>
        public List<int> Fingers;

        public TouchDelegateProfile(int priority, TouchDelegateGroup delegateGroup)
        {
            Priority = priority;
            DelegateGroup = delegateGroup;
            Fingers = new List<int>();
        }

        public override string ToString()
        {
            return string.Format("[TouchDelegateProfile: Pri={0}, Grp={1}]", Priority, DelegateGroup);
        }

        public override bool Equals(System.Object obj)
        {
            if (object.ReferenceEquals(obj, null))
            {
                return false;
            }

            TouchDelegateProfile p = obj as TouchDelegateProfile;
            // Goes through the overloaded ==, so equality is by value rather than by reference.
            return p != null && this == p;
        }

        public override int GetHashCode()
        {
            int hash_ = 0;

            // Example: Priority 5 gives (0+7)*13+5 = 96, then (96+7)*13 + group hash = 1339 +
            // group hash. The arithmetic wraps on overflow because C# runs unchecked by default.
            hash_ = (hash_ + 7) * 13 + Priority;
            hash_ = (hash_ + 7) * 13 + (DelegateGroup == null ? 0 : DelegateGroup.GetHashCode());
            return hash_;
        }

        public static bool operator ==(TouchDelegateProfile lhs, TouchDelegateProfile rhs)
        {
            if (object.ReferenceEquals(lhs, null) || object.ReferenceEquals(rhs, null))
            {
                // Two nulls are equal; a null and a non-null are not.
                return object.ReferenceEquals(lhs, null) && object.ReferenceEquals(rhs, null);
            }

            // The group comparison uses TouchDelegateGroup's ==, which compares the three handler
            // delegates.
            return lhs.Priority == rhs.Priority && lhs.DelegateGroup == rhs.DelegateGroup;
        }

        public static bool operator !=(TouchDelegateProfile lhs, TouchDelegateProfile rhs)
        {
            if (object.ReferenceEquals(lhs, null) || object.ReferenceEquals(rhs, null))
            {
                return !object.ReferenceEquals(lhs, null) || !object.ReferenceEquals(rhs, null);
            }

            return lhs.Priority != rhs.Priority || lhs.DelegateGroup != rhs.DelegateGroup;
        }
    }

    /// <summary>
    /// Mouse Scroll Wheel的回调函数的优先级和其本身
    /// </summary>
    protected class WheelDelegateProfile
    {
        public int Priority;
        /// <summary>
        /// Mouse Scroll Wheel的回调函数
        /// </summary>
        public InputManagerWheelHandler TheDelegate;

        public WheelDelegateProfile(int priority, InputManagerWheelHandler theDelegate)
        {
            Priority = priority;
            TheDelegate = theDelegate;
        }

        public override string ToString()
        {
            return string.Format("[WheelDelegateProfile: Pri={0}, Dlg=[{1}: {2}]]",
                Priority,
                TheDelegate.Target,
                TheDelegate.Method);
        }

        public override bool Equals(System.Object obj)
        {
            if (null == obj)
            {
                return false;
            }

            WheelDelegateProfile p = obj as WheelDelegateProfile;
            return p != null && this == p;
        }

        public override int GetHashCode()
        {
            int hash_ = 0;

            hash_ = (hash_ + 7) * 13 + Priority;
            hash_ = (hash_ + 7) * 13 + (TheDelegate == null ? 0 : TheDelegate.GetHashCode());
            return hash_;
        }

        public static bool operator ==(WheelDelegateProfile lhs, WheelDelegateProfile rhs)
        {
            if (object.ReferenceEquals(lhs, null) || object.ReferenceEquals(rhs, null))
            {
                return object.ReferenceEquals(lhs, null) && object.ReferenceEquals(rhs, null);
            }

            // Delegate == is true when both delegates wrap the same method on the same target. So
            // a newly created delegate to the same method matches the one that was registered.
            return lhs.Priority == rhs.Priority && lhs.TheDelegate == rhs.TheDelegate;
        }

        public static bool operator !=(WheelDelegateProfile lhs, WheelDelegateProfile rhs)
        {
            if (object.ReferenceEquals(lhs, null) || object.ReferenceEquals(rhs, null))
            {
                return !object.ReferenceEquals(lhs, null) || !object.ReferenceEquals(rhs, null);
            }

            return lhs.Priority != rhs.Priority || lhs.TheDelegate != rhs.TheDelegate;
        }
    }

    protected int layerCount;
    public int LayerCount
    {
        get { return layerCount; }
    }

    /// <summary>
    /// 是否被启用
    /// </summary>
    protected bool[] enabledLayers;

    /// <summary>
    /// Index i holds (EInputLayer)i. Touches and wheel input are offered to the layers in this
    /// order.
    /// </summary>
    protected EInputLayer[] inputLayers;

    /// <summary>
    /// 一个输入层至少对应0个回调函数:<b>Layer <--> Callbacks List</b>
    /// </summary>
    protected List<TouchDelegateProfile>[] touchDelegateProfiles;

    /// <summary>
    /// Like the touch lists, each layer's wheel list stays null until its first access.
    /// </summary>
    protected List<WheelDelegateProfile>[] wheelDelegateProfiles;

    /// <summary>
    /// Updated on touch or mouse release and on wheel movement. Presses and drags do not update it.
    /// </summary>
    protected float lastInputTime;
    public float LastInputTime
    {
        get { return lastInputTime; }
    }

    /// <summary>
    /// Device fingers use slots 0..19. Slot 20, FingerIdForMouse, carries the emulated mouse touch,
    /// so the touch arrays are 21 long.
    /// </summary>
    public static readonly int UnifiedFingersMax = 20;
    public static int UnifiedTouchesArrayLength
    {
        get { return UnifiedFingersMax + 1; }
    }

    public static int FingerIdForMouse
    {
        get { return UnifiedFingersMax; }
    }

    /// <summary>
    /// Key是手指头Id
    /// </summary>
    protected UnifiedTouch[] unifiedTouches;

    /// <summary>
    /// PC模拟单点触摸
    /// </summary>
    protected bool isMousePressed;
    protected Vector3 previousMousePosition;

    /// <summary>
    /// Key是手指头Id
    /// Value是能够处理触摸事件的Delegate
    /// </summary>
    protected TouchDelegateProfile[] unifiedTouchToProfile;

    /// <summary>
    /// Only Instance is ever created. Every array is allocated in Init, so Init must run before
    /// Update or any handler call.
    /// </summary>
    private InputManager()
    {
    }

    public static readonly InputManager Instance = new InputManager();

    public override void Init()
    {
        Enabled = true;
        cameraController = Camera.main.transform.root.gameObject.GetComponent<CameraController>();

        updatesPcMouse = !LogicalWorld.Instance.IsMobileDevice();
        updatesPcTouch = false;
        updatesMobileTouch = LogicalWorld.Instance.IsMobileDevice();

        // Assumes EInputLayer members are numbered 0..count-1, because each index i is cast back
        // to a layer.
        layerCount = Enum.GetValues(typeof(EInputLayer)).Length;
        enabledLayers = new bool[LayerCount];
        inputLayers = new EInputLayer[LayerCount];

        // 默认情况下所有输入层都是打开的
        for (int i = 0; i < layerCount; ++i)
        {
            enabledLayers[i] = true;
            inputLayers[i] = (EInputLayer)i;
        }
        
        // The per-layer lists start out null and are created on first access by the ...ByLayer
        // helpers.
        touchDelegateProfiles = new List<TouchDelegateProfile>[LayerCount];
        wheelDelegateProfiles = new List<WheelDelegateProfile>[LayerCount];

        unifiedTouches = new UnifiedTouch[UnifiedFingersMax + 1];

        isMousePressed = false;

        unifiedTouchToProfile = new TouchDelegateProfile[UnifiedFingersMax + 1];

        lastInputTime = Time.time;
    }
    
    /// <summary>
    /// Tests whether any layer list exists, not whether any list holds entries. The ...ByLayer
    /// helpers create a list for each layer they are asked about, and ProcessOnGoingTouches asks
    /// about every layer on each enabled Update. Reset sets the lists back to null.
    /// </summary>
    public bool IsTouchDelegateProfilesEmpty()
    {
        for (int i = 0; i < touchDelegateProfiles.Length; ++i)
        {
            if (touchDelegateProfiles[i] != null)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Handler lists are dropped, and new touches get fresh slots. unifiedTouchToProfile is also
    /// cleared here, so no finger stays bound to a profile from before Reset.
    /// </summary>
    public override void Reset()
    {
        Enabled = true;

        for (int i = 0; i < enabledLayers.Length; ++i)
        {
            enabledLayers[i] = true;
        }

        for (int i = 0; i < touchDelegateProfiles.Length; ++i)
        {
            touchDelegateProfiles[i] = null;
        }

        for (int i = 0; i < wheelDelegateProfiles.Length; ++i)
        {
            wheelDelegateProfiles[i] = null;
        }

        // Touches still in progress are dropped without their FinishedHandler being called.
        unifiedTouches = new UnifiedTouch[UnifiedFingersMax + 1];

        isMousePressed = false;

        unifiedTouchToProfile = new TouchDelegateProfile[UnifiedFingersMax + 1];

        lastInputTime = Time.time;
    }

    /// <summary>
    /// The step order matters. Finishing first frees a slot, so a finger id that ends and begins
    /// again in the same frame can be created anew, since CreateUnifiedTouch refuses an occupied
    /// slot. Updating before creating means a new touch's owner gets its first OngoingHandler call
    /// on the next update. A touch that ended this update is already detached, so it causes no
    /// OngoingHandler call.
    /// </summary>
    public override void Update()
    {
        #region process
        if (false == Enabled)
        {
            return;
        }

        // 1. Finished: 释放unifiedTouches中的touch
        ProcessFinishedTouches();

        // 2. Ongoing: 更新unifiedTouches中的touch
        ProcessOnGoingTouches();

        // 3. New: 将新的touch加入unifiedTouches中
        ProcessNewTouches();

        // 处理滚轮
        ProcessMouseWheel();
        #endregion
    }

    /// <summary>
    /// The UI layer is ignored here and in DisableLayer, so it stays enabled from Init on.
    /// </summary>
    public void EnableLayer(EInputLayer inputLayer)
    {
        if (inputLayer != EInputLayer.UI)
        {
            enabledLayers[(int)inputLayer] = true;
        }
    }

    /// <summary>
    /// A disabled layer's handlers are offered no new touch and no wheel; a touch they already
    /// hold goes on to its end.
    /// </summary>
    public void DisableLayer(EInputLayer inputLayer)
    {
        if (inputLayer != EInputLayer.UI)
        {
            enabledLayers[(int)inputLayer] = false;
        }
    }

    /// <summary>
    /// Returns false while the map loader's in-game editor reports a placement in progress, and
    /// true otherwise, including when the loader or editor is null.
    /// </summary>
    private bool CanUpdateCameraInput()
    {
        if (GameClient.Instance.ClientMapLoader != null
            && GameClient.Instance.ClientMapLoader.InGameEditor != null
            && GameClient.Instance.ClientMapLoader.InGameEditor.IsDoingPlacement)
        {
            return false;
        }

        return true;
    }

    #region touch delegates
    // 触摸相关的回调
    public bool AddTouchHandler(EInputLayer inputLayer, int priority, TouchDelegateGroup group)
    {
        // A group with any null handler is refused. Dispatch later calls StartedHandler and
        // OngoingHandler without a null check.
        if (object.ReferenceEquals(group, null)
            || object.ReferenceEquals(group.StartedHandler, null)
            || object.ReferenceEquals(group.OngoingHandler, null)
            || object.ReferenceEquals(group.FinishedHandler, null))
        {
            return false;
        }

        List<TouchDelegateProfile> profiles = GetTouchDelegateProfilesByLayer(inputLayer);
        for (int i = 0; i < profiles.Count; ++i)
        {
            TouchDelegateProfile p = profiles[i];

            // A duplicate is any group equal by value on this layer, whatever its priority.
            if (p.DelegateGroup == group)
            {
                return false;
            }
        }

        // Walks back past lower priorities so the list stays in descending order, with new entries
        // placed after equal ones. Example: adding 7 to [10, 5, 5] stops at index 1, giving [10,
        // 7, 5, 5]; adding 5 to the same list inserts at 3.
        TouchDelegateProfile profile = new TouchDelegateProfile(priority, group);
        int index = profiles.Count;
        while (index > 0 && profiles[index - 1].Priority < priority)
        {
            --index;
        }
        profiles.Insert(index, profile);

        return true;
    }

    /// <summary>
    /// UI-layer handlers can be added but cannot be removed here. A removed profile that still owns
    /// a finger stays mapped in unifiedTouchToProfile. Its FinishedHandler still runs when that
    /// finger ends, but OngoingHandler stops because the profile is no longer in any layer list.
    /// </summary>
    public bool RemoveTouchHandler(EInputLayer inputLayer, TouchDelegateGroup group)
    {
        if (inputLayer == EInputLayer.UI
            || object.ReferenceEquals(group, null)
            || object.ReferenceEquals(group.StartedHandler, null)
            || object.ReferenceEquals(group.OngoingHandler, null)
            || object.ReferenceEquals(group.FinishedHandler, null))
        {
            return false;
        }

        List<TouchDelegateProfile> profiles = GetTouchDelegateProfilesByLayer(inputLayer);

        TouchDelegateProfile profile = null;
        for (int i = 0; i < profiles.Count; ++i)
        {
            TouchDelegateProfile p = profiles[i];

            if (p.DelegateGroup == group)
            {
                profile = p;
                break;
            }

        }

        if (object.ReferenceEquals(profile, null))
        {
            return false;
        }

        bool ret = profiles.Remove(profile);
        if (ret)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clearing does not detach fingers the cleared profiles already own; the same note as for
    /// RemoveTouchHandler applies.
    /// </summary>
    public void ResetTouchHandler(EInputLayer inputLayer)
    {
        if (inputLayer == EInputLayer.UI)
        {
        }
        else
        {
            List<TouchDelegateProfile> profiles = GetTouchDelegateProfilesByLayer(inputLayer);
            profiles.Clear();
        }
    }

    // 这么写是因为之前曾经把所有回调放在一个数组里了，但是后来又按照层划分了.
    // 如果下次继续重构... 见鬼吧。。。
    protected List<TouchDelegateProfile> GetTouchDelegateProfilesByLayer(EInputLayer layer)
    {
        // Creates the layer's list on first request, so callers never get null.
        int i = (int)layer;
        List<TouchDelegateProfile> profiles = touchDelegateProfiles[i];
        if (profiles == null)
        {
            touchDelegateProfiles[i] = new List<TouchDelegateProfile>();
            profiles = touchDelegateProfiles[i];
        }

        return profiles;
    }
    #endregion

    #region wheel delegates
    /// <summary>
    /// Wheel handlers are appended and later called in the order they were added. The UI layer
    /// accepts none, and a delegate already on the layer is refused.
    /// </summary>
    public bool AddWheelHandler(EInputLayer inputLayer, int priority, InputManagerWheelHandler theDelegate)
    {
        if (inputLayer == EInputLayer.UI || theDelegate == null)
        {
            return false;
        }

        List<WheelDelegateProfile> profiles = GetWheelDelegateProfilesByLayer(inputLayer);
        for (int i = 0; i < profiles.Count; ++i)
        {
            WheelDelegateProfile p = profiles[i];

            if (p.TheDelegate == theDelegate)
            {
                return false;
            }
        }

        WheelDelegateProfile profile = new WheelDelegateProfile(priority, theDelegate);
        profiles.Add(profile);

        return true;
    }

    public bool RemoveWheelHandler(EInputLayer inputLayer, InputManagerWheelHandler theDelegate)
    {
        if (inputLayer == EInputLayer.UI || theDelegate == null)
        {
            return false;
        }

        List<WheelDelegateProfile> profiles = GetWheelDelegateProfilesByLayer(inputLayer);

        WheelDelegateProfile profile = null;
        for (int i = 0; i < profiles.Count; ++i)
        {
            WheelDelegateProfile p = profiles[i];

            if (p.TheDelegate == theDelegate)
            {
                profile = p;
                break;
            }

        }

        if (object.ReferenceEquals(profile, null))
        {
            return false;
        }

        bool ret = profiles.Remove(profile);
        if (ret)
        {
            return true;
        }

        return false;
    }

    public void ResetWheelHandler(EInputLayer inputLayer)
    {
        if (inputLayer == EInputLayer.UI)
        {
        }
        else
        {
            List<WheelDelegateProfile> profiles = GetWheelDelegateProfilesByLayer(inputLayer);
            profiles.Clear();
        }
    }

    private List<WheelDelegateProfile> GetWheelDelegateProfilesByLayer(EInputLayer inputLayer)
    {
        int i = (int)inputLayer;
        List<WheelDelegateProfile> profiles = wheelDelegateProfiles[i];
        if (profiles == null)
        {
            wheelDelegateProfiles[i] = new List<WheelDelegateProfile>();
            profiles = wheelDelegateProfiles[i];
        }

        return profiles;
    }
    #endregion

    /// <summary>
    /// Returns false for an id outside 0..20 or for a slot that is already taken; an existing touch
    /// in that slot is left as it is.
    /// </summary>
    protected bool CreateUnifiedTouch(int fingerId, float deltaTime, Vector2 position, Vector2 deltaPosition)
    {
        if (fingerId >= 0 && fingerId < UnifiedTouchesArrayLength)
        {
            if (unifiedTouches[fingerId] == null)
            {
                UnifiedTouch t = new UnifiedTouch();
                t.FingerId = fingerId;
                t.Phase = UnifiedTouchPhase.New;
                t.DeltaTime = deltaTime;
                t.Position = position;
                t.DeltaPosition = deltaPosition;

                unifiedTouches[fingerId] = t;
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Fails on an empty slot, so Moved or Stationary events for a finger whose touch was never
    /// created are dropped.
    /// </summary>
    protected bool UpdateUnifiedTouch(int fingerId,
        float deltaTime,
        Vector2 position,
        Vector2 deltaPosition)
    {
        if (fingerId >= 0 && fingerId < UnifiedTouchesArrayLength)
        {
            if (unifiedTouches[fingerId] != null)
            {
                unifiedTouches[fingerId].Phase = UnifiedTouchPhase.Ongoing;
                unifiedTouches[fingerId].DeltaTime = deltaTime;
                unifiedTouches[fingerId].Position = position;
                unifiedTouches[fingerId].DeltaPosition = deltaPosition;

                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Marks the touch Finished and stores its last data before FinishedHandler reads it.
    /// RemoveUnifiedTouch clears the slot right after.
    /// </summary>
    protected bool FinishUnifiedTouch(int fingerId,
        float deltaTime,
        Vector2 position,
        Vector2 deltaPosition)
    {
        if (fingerId >= 0 && fingerId < UnifiedTouchesArrayLength)
        {
            if (unifiedTouches[fingerId] != null)
            {
                unifiedTouches[fingerId].Phase = UnifiedTouchPhase.Finished;
                unifiedTouches[fingerId].DeltaTime = deltaTime;
                unifiedTouches[fingerId].Position = position;
                unifiedTouches[fingerId].DeltaPosition = deltaPosition;
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    protected bool RemoveUnifiedTouch(int fingerId)
    {
        if (fingerId >= 0 && fingerId < UnifiedTouchesArrayLength)
        {
            if (unifiedTouches[fingerId] != null)
            {
                unifiedTouches[fingerId] = null;
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The first StartedHandler to return true owns the finger. If no handler accepts, the touch
    /// still occupies its slot until it ends, but no handler is called for it.
    /// </summary>
    protected void AttachTouchDelegateOntoFingerId(int fingerId)
    {
        if (fingerId < 0 || fingerId >= UnifiedTouchesArrayLength)
        {
            return;
        }

        for (int i = 0; i < inputLayers.Length; ++i)
        {
            if (enabledLayers[i] == false)
            {
                continue;
            }

            EInputLayer layer = inputLayers[i];
            List<TouchDelegateProfile> delegateGroups = GetTouchDelegateProfilesByLayer(layer);
            for (int j = 0; j < delegateGroups.Count; ++j)
            {
                TouchDelegateProfile delegateProfile = delegateGroups[j];

                // The handler receives the live slot record, which later updates rewrite in place.
                bool ret = delegateProfile.DelegateGroup.StartedHandler(unifiedTouches[fingerId]);
                if (ret)
                {
                    delegateProfile.Fingers.Add(fingerId);
                    unifiedTouchToProfile[fingerId] = delegateProfile;
                    return;
                }
            }

            // UI画在最上层，有了它的坐标之后，就不得不判断是否应该把已经Hit的东西作为输入层
            if (layer == EInputLayer.UI && UICamera.lastHit.collider != null)
            {
                // The UI check comes after the UI layer's own handlers have been tried. A UICamera
                // hit then keeps every later layer from seeing the touch.
                return;
            }
        }
    }

    /// <summary>
    /// Does nothing when no owner is mapped for the finger.
    /// </summary>
    protected void DetachTouchDelegateFromFingerId(int fingerId)
    {
        if (fingerId < 0 || fingerId >= UnifiedTouchesArrayLength)
        {
            return;
        }

        if (unifiedTouchToProfile[fingerId] != null && unifiedTouchToProfile[fingerId].Fingers != null)
        {
            // List<int>.Remove removes by value, and the loop also removes any repeats, so no copy
            // of this id is left in the owner's Fingers.
            while (unifiedTouchToProfile[fingerId].Fingers.Contains(fingerId))
            {
                unifiedTouchToProfile[fingerId].Fingers.Remove(fingerId);
            }

            unifiedTouchToProfile[fingerId] = null;
            return;
        }
    }

    #region process
    /// <summary>
    /// 将unifiedTouches中的touch释放掉
    /// </summary>
    protected void ProcessFinishedTouches()
    {
        // PC-Mouse Emulator
        if (updatesPcMouse)
        {
            if (isMousePressed)
            {
                // Also ends the touch when the button is simply no longer held. A release with no
                // up event seen in this frame still finishes it.
                if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
                {
                    lastInputTime = Time.time;
                    // DeltaPosition is the movement since the last ongoing update. The Vector3
                    // difference is cast to Vector2, which drops z.
                    bool ret = FinishUnifiedTouch(
                        FingerIdForMouse,
                        Time.deltaTime,
                        Input.mousePosition,
                        (Vector2)(Input.mousePosition - previousMousePosition));

                    // 在TouchesBegin之后，可能不会存在符合条件的回调函数
                    if (unifiedTouchToProfile[FingerIdForMouse] != null)
                    {
                        if (unifiedTouchToProfile[FingerIdForMouse].DelegateGroup.FinishedHandler != null)
                        {
                            unifiedTouchToProfile[FingerIdForMouse].DelegateGroup.FinishedHandler(
                            unifiedTouches[FingerIdForMouse]);
                        }
                        else
                        {
                            WICore.GeneralWarning("unifiedTouchToProfile[FingerIdForMouse].DelegateGroup.FinishedHandler is null");
                        }
                    }

                    ret = RemoveUnifiedTouch(FingerIdForMouse);
                    if (unifiedTouchToProfile[FingerIdForMouse] != null)
                    {
                        DetachTouchDelegateFromFingerId(FingerIdForMouse);
                    }
                    
                    isMousePressed = false;
                }
            }
        }
        //PC-Touch
        if (updatesPcTouch)
        {
        }

        // For MobileDevice
        if (updatesMobileTouch)
        {
            for (int i = 0, icnt = Input.touches.Length; i < icnt; ++i)
            {
                Touch touch = Input.touches[i];
                // Finger ids 20 and above are ignored, because slot 20 belongs to the mouse.
                if (touch.fingerId < UnifiedFingersMax)
                {
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        lastInputTime = Time.time;
                        bool ret = FinishUnifiedTouch(touch.fingerId,
                            touch.deltaTime,
                            touch.position,
                            touch.deltaPosition);

                        // 在TouchesBegin之后，可能不会存在符合条件的回调函数
                        if (unifiedTouchToProfile[touch.fingerId] != null)
                        {
                            if (unifiedTouchToProfile[touch.fingerId].DelegateGroup.FinishedHandler != null)
                            {
                                unifiedTouchToProfile[touch.fingerId].DelegateGroup.FinishedHandler(
                                unifiedTouches[touch.fingerId]);
                            }
                            else
                            {
                                WICore.GeneralWarning(string.Format(
                                    "unifiedTouchToProfile[{0}].DelegateGroup.FinishedHandler is null",
                                    touch.fingerId));
                            }
                        }

                        ret = RemoveUnifiedTouch(touch.fingerId);
                        DetachTouchDelegateFromFingerId(touch.fingerId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 更新unifiedTouches中的touch
    /// </summary>
    protected void ProcessOnGoingTouches()
    {
        // PC-Mouse Emulator
        if (updatesPcMouse)
        {
            if (isMousePressed)
            {
                // Runs on every update while the button is held, even without movement, so
                // DeltaPosition can be zero.
                if (Input.GetMouseButton(0))
                {
                    bool ret = UpdateUnifiedTouch(
                        FingerIdForMouse,
                        Time.deltaTime,
                        Input.mousePosition,
                        (Vector2)(Input.mousePosition - previousMousePosition));

                    previousMousePosition = Input.mousePosition;
                }
            }
        }
        //PC-Touch
        if(updatesPcTouch)
        {
        }

        // For MobileDevice
        if (updatesMobileTouch)
        {
            for (int i = 0, icnt = Input.touches.Length; i < icnt; ++i)
            {
                Touch touch = Input.touches[i];
                if (touch.fingerId < UnifiedFingersMax)
                {
                    // Stationary touches are updated too: Phase stays Ongoing and the touch's own
                    // deltaPosition is stored.
                    if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    {
                        bool ret = UpdateUnifiedTouch(touch.fingerId,
                            touch.deltaTime,
                            touch.position,
                            touch.deltaPosition);
                    }
                }
            }
        }

        // 是否存在可供回调的触摸对象
        for (int i = 0; i < inputLayers.Length; ++i)
        {
            // All layers are walked here regardless of enabledLayers. A disabled layer's handlers
            // keep getting OngoingHandler for fingers they already own.
            EInputLayer layer = inputLayers[i];
            List<TouchDelegateProfile> delegateGroups = GetTouchDelegateProfilesByLayer(layer);
            for (int j = 0; j < delegateGroups.Count; ++j)
            {
                TouchDelegateProfile delegateProfile = delegateGroups[j];

                if (delegateProfile.Fingers.Count > 0)
                {
                    delegateProfile.DelegateGroup.OngoingHandler();
                }
            }
        }
    }

    /// <summary>
    /// 将新的touch加入unifiedTouches
    /// </summary>
    protected void ProcessNewTouches()
    {
        // PC-Mouse Emulator
        if (updatesPcMouse)
        {
            if (!isMousePressed)
            {
                // A new mouse touch starts with zero DeltaPosition. previousMousePosition is
                // recorded only after handlers have been offered the touch.
                if (Input.GetMouseButtonDown(0))
                {
                    isMousePressed = true;
                    bool ret = CreateUnifiedTouch(
                        FingerIdForMouse,
                        Time.deltaTime,
                        Input.mousePosition,
                        Vector2.zero);

                    // 如果一个触摸没有涉及处理函数，则此次touch会失效
                    AttachTouchDelegateOntoFingerId(FingerIdForMouse);

                    previousMousePosition = Input.mousePosition;
                }
            }
        }
        //PC-Touch
        if (updatesPcTouch)
        {
        }

        // For MobileDevice
        if (updatesMobileTouch)
        {
            for (int i = 0, icnt = Input.touches.Length; i < icnt; ++i)
            {
                Touch touch = Input.touches[i];
                if (touch.fingerId < UnifiedFingersMax)
                {
                    // Began touches get a slot and are offered to handlers in the same update.
                    if (touch.phase == TouchPhase.Began)
                    {
                        bool ret = CreateUnifiedTouch(touch.fingerId,
                            touch.deltaTime,
                            touch.position,
                            touch.deltaPosition);

                        // 如果一个触摸没有涉及处理函数，则此次touch会失效
                        AttachTouchDelegateOntoFingerId(touch.fingerId);
                    }
                }
            }
        }
    }
    #endregion

    private void UpdateMouse()
    {

    }

    /// <summary>
    /// Only desktop mouse input feeds the wheel. Each wheel handler on every enabled layer before
    /// UI is called with the axis value. On reaching UI, a UICamera hit stops the loop; otherwise
    /// later layers are called too. Unlike touches, every handler on a layer is called, not just
    /// the first.
    /// </summary>
    protected void ProcessMouseWheel()
    {
        if (updatesPcMouse)
        {
            float ms = Input.GetAxis("Mouse ScrollWheel");
            if (ms != 0.0f)
            {
                lastInputTime = Time.time;

                for (int i = 0; i < LayerCount; ++i)
                {
                    if (enabledLayers[i] == false)
                    {
                        continue;
                    }

                    EInputLayer inputLayer = inputLayers[i];
                    if (inputLayer == EInputLayer.UI)
                    {
                        if (UICamera.lastHit.collider != null)
                        {
                            break;
                        }
                    }
                    else
                    {
                        List<WheelDelegateProfile> profiles = GetWheelDelegateProfilesByLayer(inputLayer);
                        foreach (WheelDelegateProfile profile in profiles)
                        {
                            profile.TheDelegate(ms);
                        }
                    }
                }
            }
        }
    }
}
