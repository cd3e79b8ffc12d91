/*
 * Drives the main game camera for the base, battle and world-map views. It pans, zooms, clamps and
 * shakes a chain of three transforms (a root, a mover parent and the camera itself), and turns raw
 * touches into one- or two-touch camera states or click events. Awake reads the scene, picks a
 * start-up zoom and builds three touch states. Start registers one delegate group with
 * InputManager, whose started, ongoing and finished callbacks first hold a new finger as
 * unconfirmed, then either promote it to a managed drag touch or report it as a click through the
 * public events. ZoomCamera is the hub: it sets FOV or orthographic size, rebuilds the pan
 * boundaries from the visible extent and re-clamps the position through TranslateCamera, which
 * raises the static OnCameraMove. Static fields keep the home base position and FOV across scene
 * loads so a later visit starts where the last one ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake uses Camera.main, that camera's parent and the root of this object as the three transforms
/// it moves, so the main camera needs a parent transform.
/// </summary>
public class CameraController : MonoBehaviour
{
    /// <summary>
    /// When true, the ground directions are the fixed straight-down set, long presses are tested
    /// through OnTestClickForWorldMap, and TranslateCamera does not record the home position;
    /// ToggleWorldMapCamera overwrites this from its params.
    /// </summary>
    public bool IsWorldMap;

    private float mouseWheelSensitivity = 200f;

    /// Max FOV of camera
    public float camMaxFOV = 22.0f;

    /// Min FOV of camera
    public float camMinFOV = 4.0f;

    public float camOverZoomFOV = 3.0f;
    public float camOverZoomSpeed = 2.0f;

    /// <summary>
    /// FOV (or orthographic size) that start-up zoom-ins end at and that the replay branch of
    /// InitializeCamera applies directly.
    /// </summary>
    public float camDefaultFOV = 12.0f;

    /// <summary>
    /// Camera distance at camMinFOV; ZoomCamera lerps the camera's local z between this and
    /// camMaxDistance only when the two differ, so with both at 175 the z position is left alone.
    /// </summary>
    public float camMaxDistance = 175.0f;

    public float camMinDistance = 175.0f;

    /// <summary>
    /// Live pan limits for local x as (min, max); ZoomCamera rebuilds them from _OriginBoundaryH on
    /// every zoom, so runtime edits last only until the next zoom.
    /// </summary>
    public Vector2 _boundaryH = new Vector2(-100f, 100f);

    /// <summary>
    /// Live pan limits for local z as (min, max), rebuilt from _OriginBoundaryV on every zoom.
    /// </summary>
    public Vector2 _boundaryV = new Vector2(-100f, 100f);

    /// <summary>
    /// Unshrunk limits that the visible area may reach; ZoomCamera insets _boundaryH and _boundaryV
    /// from these by the current half view extent.
    /// </summary>
    private Vector2 _OriginBoundaryH = new Vector2(-100f, 100f);
    private Vector2 _OriginBoundaryV = new Vector2(-100f, 100f);

    /// Start up zooming in object
    public float startUpZoomInSourceFov = 23.0f;

    /// <summary>
    /// Seconds after the animation start time before CalcStartUpZoomIn starts changing the FOV; it
    /// is checked for zoom-ins and zoom-outs alike.
    /// </summary>
    public float startUpZoomInDelay = .3f;

    /// <summary>
    /// Speed factor for zoom-ins: at the start of a zoom-in CalcStartUpZoomIn moves the FOV by this
    /// many units per second, slowing as the target nears.
    /// </summary>
    public float startUpZoomInSpeed = 2.2f;

    /// <summary>
    /// Target FOV of the zoom started by SetInitialCameraPositionForWorldMap when a new map loads.
    /// </summary>
    public float StartUpZoomOutTargetFov = 15f;

    public float StartUpZoomOutDelay = 0.3f;

    /// <summary>
    /// Speed factor for zoom-outs in CalcStartUpZoomIn, scaled down by the fraction of the zoom
    /// already done.
    /// </summary>
    public float StartUpZoomOutSpeed = 50f;

    public float CamDecelerationCoefficient = 0.8f;

    public float CamDecelerationExponent = 20f;

    /// Max initial speed when user is moving the camera by sliding
    public float CamDecelerationMaxInitialSpeed = 100f;

    /// Max time before the camera moving stops
    public float CamDecelerationMaxTimeUntilFullStop = 1f;

    /// <summary>
    /// Last value passed to ZoomCamera, whether it went to fieldOfView or to orthographicSize.
    /// </summary>
    protected float _currentFOV;

    /// <summary>
    /// _rootTransform carries the rig's yaw, _camMoveTransform is panned by TranslateCamera and
    /// carries the pitch, and _camShakeTransform (the camera itself) gets shake offsets in local x
    /// and y and the zoom distance in local z.
    /// </summary>
    private Transform _rootTransform;
    private Transform _camMoveTransform;
    private Transform _camShakeTransform;
    private Camera _cam;

    /// <summary>
    /// The four startUpZooming fields form one animation record read by Update and
    /// CalcStartUpZoomIn; setting the flag alone reuses whatever source, target and start time were
    /// left from before.
    /// </summary>
    private bool startUpZooming = false; //是否启动视角动画
    private float startUpZoomingStartTime; //动画开始的时间
    private float startUpZoomingSourceFov; //动画开始时的视角
    private float startUpZoomingTargetFov; //动画结束时候的视角

    /// <summary>
    /// Static rotation holding the camera pitch (x) and root yaw (y) with zero roll; rebuilt by
    /// InitializeCamera and ToggleWorldMapCamera and shared by every instance.
    /// </summary>
    [HideInInspector]
    public static Quaternion cameraRot = Quaternion.identity;
    /// <summary>
    /// Auto-movement record filled by FocusOnGroundPosition; a zero time length marks a move that
    /// was already done instantly.
    /// </summary>
    protected float initialTimeOfAutoMovement;
    protected float timeLengthOfAutoMovement;

    protected Vector3 sourceLocalPositionOfAutoMovement;
    protected Vector3 targetLocalPositionOfAutoMovement;
    /// <summary>
    /// FocusOnGroundPosition assigns OnTargetReached rather than adding to it, so a timed focus
    /// replaces every earlier subscriber.
    /// </summary>
    public delegate void TargetReachedHandler();
    //Event
    public event TargetReachedHandler OnTargetReached;
    /// <summary>
    /// Click events raised from the touch callbacks; the handlers that return bool report whether
    /// they took the touch, which decides whether later handlers in the chain run.
    /// </summary>
    public delegate bool TestClickForWorldMapHandler(UnifiedTouch touch);
    public event TestClickForWorldMapHandler OnTestClickForWorldMap;
    public delegate void ClickForWorldMapHandler(UnifiedTouch touch);
    public event ClickForWorldMapHandler OnClickForWorldMap;
    public delegate void ClickOnNothingForWorldMapHandler(UnifiedTouch touch);
    public event ClickOnNothingForWorldMapHandler OnClickOnNothingForWorldMap;
    public delegate bool ClickForWorldCloudHandler(UnifiedTouch touch);
    public event ClickForWorldCloudHandler OnClickForWorldCloud;
    public delegate bool ClickForPlayerBaseHandler(UnifiedTouch touch);
    public event ClickForPlayerBaseHandler OnClickForPlayerBase;
    public delegate bool ClickForDefencingModeHandler(UnifiedTouch touch);
    public event ClickForDefencingModeHandler OnClickForDefenceMode;
    public delegate void ClickForInGameEditorHandler(UnifiedTouch touch);
    public event ClickForInGameEditorHandler OnClickForInGameEditor;
    public delegate bool TestClickOnSelectedUnitForInGameEditorHandler(UnifiedTouch touch);
    public event TestClickOnSelectedUnitForInGameEditorHandler OnTestClickOnSelectedUnitForInGameEditor;
    /// <summary>
    /// Receives the tap as a point on the y = 0 ground plane, not as a screen point.
    /// </summary>
    public delegate bool ClickForSelectButtonControllerHandler(Vector3 groundPosition);
    public event ClickForSelectButtonControllerHandler OnClickForSelectButtonController;
    /// <summary>
    /// When this returns true for an attack or scout tap, the tap goes only to
    /// OnClickForInGameEditor.
    /// </summary>
    public delegate bool ShouldEditorPreventOtherModuleProcessClick();
    public event ShouldEditorPreventOtherModuleProcessClick EventShouldEditorPreventOtherModuleProcessClick;
    public delegate void CameraMoveHandler();
    /// <summary>
    /// Static, so it fires for moves of any instance; raised by TranslateCamera when the position
    /// changes and by every ZoomCamera call.
    /// </summary>
    public static event CameraMoveHandler OnCameraMove;
    //Event end

    public float CurrentFov
    {
        get { return _currentFOV; }
    }

    /// <summary>
    /// Local position of the panned mover transform; this is the value the boundaries clamp.
    /// </summary>
    public Vector3 CameraLocalPosition
    {
        get { return _camMoveTransform.localPosition; }
    }

    /// <summary>
    /// Read from the shaking camera transform, so during a shake this includes the noise offset and
    /// the zoom distance.
    /// </summary>
    public Vector3 CameraWorldPosition
    {
        get { return _camShakeTransform.position; }
    }

    /// <summary>
    /// Exposes the animation record so other code can start or stop a zoom; Update reads the record
    /// only while this is true.
    /// </summary>
    public bool StartUpZooming
    {
        get { return startUpZooming; }
        set { startUpZooming = value; }
    }
    public float StartUpZoomingStartTime
    {
        get { return startUpZoomingStartTime; }
        set { startUpZoomingStartTime = value; }
    }
    public float StartUpZoomingSourceFov
    {
        get { return startUpZoomingSourceFov; }
        set { startUpZoomingSourceFov = value; }
    }
    public float StartUpZoomingTargetFov
    {
        get { return startUpZoomingTargetFov; }
        set { startUpZoomingTargetFov = value; }
    }

    public float InitialTimeOfAutoMovement
    {
        get
        {
            return initialTimeOfAutoMovement;
        }

        set
        {
            initialTimeOfAutoMovement = value;
        }
    }

    public float TimeLengthOfAutoMovement
    {
        get
        {
            return timeLengthOfAutoMovement;
        }

        set
        {
            timeLengthOfAutoMovement = value;
        }
    }

    public Vector3 SourceLocalPositionOfAutoMovement
    {
        get
        {
            return sourceLocalPositionOfAutoMovement;
        }

        set
        {
            sourceLocalPositionOfAutoMovement = value;
        }
    }

    public Vector3 TargetLocalPositionOfAutoMovement
    {
        get
        {
            return targetLocalPositionOfAutoMovement;
        }

        set
        {
            targetLocalPositionOfAutoMovement = value;
        }
    }

    /// <summary>
    /// Invokes the handler stored by a timed FocusOnGroundPosition; does nothing when none is set.
    /// </summary>
    public void OnTargetReachedEvent()
    {
        if (OnTargetReached != null)
        {
            OnTargetReached();
        }
    }

    public Vector3 CameraFrontDirection
    {
        get
        {
            return cameraFrontDirection;
        }
    }

    public Vector3 CameraUpDirection
    {
        get
        {
            return cameraUpDirection;
        }
    }

    public Vector3 CameraRightDirection
    {
        get
        {
            return cameraRightDirection;
        }
    }

    /// <summary>
    /// 2·tan(FOV/2), the visible height per unit of ray distance; refreshed only by ZoomCamera in
    /// perspective mode.
    /// </summary>
    public float FovToDistanceScale
    {
        get
        {
            return fovToDistanceScale;
        }
    }

    /// <summary>
    /// Sine of the camera pitch; the orthographic branch of ZoomCamera divides by it to turn the
    /// screen half-height into ground depth, so the pitch must not be 0 or 180 degrees.
    /// </summary>
    public float SinCameraRotationX
    {
        get
        {
            return sinCameraRotationX;
        }
    }

    public float ScreenHeight
    {
        get
        {
            return screenHeight;
        }
    }

    /// <summary>
    /// Pixel centre ((width - 1)/2, (height - 1)/2), set only in InitializeCamera, so it keeps the
    /// screen size from that moment.
    /// </summary>
    public Vector2 ScreenCenter
    {
        get
        {
            return screenCenter;
        }
    }

    public float ScreenRatio
    {
        get
        {
            return screenRatio;
        }
    }

    /// The camera direction starting from camera while forming a straight-down vectors after been projected on x-z plane.
    private Vector3 cameraFrontDirection;
    /// The camera direction starting from the lower part of screen towards the upper part while forming a straight-down vectors after been projected on x-z plane.
    private Vector3 cameraUpDirection;
    /// The camera direction starting from the left part of screen towards the right part while forming a straight-down vectors after been projected on x-z plane.
    private Vector3 cameraRightDirection;

    /// Calculated for co-work with CameraOneTouchState
    private float fovToDistanceScale;
    /// Calculated for co-work with CameraOneTouchState
    private float sinCameraRotationX;
    /// Calculated for co-work with CameraOneTouchState
    private float screenHeight;
    /// Calculated for co-work with CameraOneTouchState
    private Vector2 screenCenter;
    /// Calculated for co-work with CameraOneTouchState
    private float screenRatio;


    /// FrameCount, recorded when one leaves CameraTwoTouchesState, for co-work with CameraOneTouchState to ignore the initial transition touch.
    [HideInInspector]
    public int FrameCountWhenLeavingTwoTouchesState;

    [HideInInspector]
    public Vector3 CameraManualMovementSpeed;


    /// A flag used by WorldMap state to enable instant back when the uesr confirms to move the cam back.
    public bool ImmediateDrawBack;

    // last CameraPosition
    private Vector3 lastCameraPosition = Vector3.zero;

    /// This value stores the distance between camera center and ground point calculated from the center of screen.
    protected float _CameraToGroundDistance;

    /// <summary>
    /// Parameters of the current shake, read by the Shake coroutine every frame and replaced by
    /// each PlayShake.
    /// </summary>
    private CameraShakeParam cameraShakeParam;
    
    /// <summary>
    /// Scene objects looked up by path in Awake; AdjustListenerPosition does nothing if either one
    /// is missing.
    /// </summary>
    private GameObject mainCameraGameObject;
    private GameObject listenerGameObject;//fmod music listener
    
    /// <summary>
    /// Snapshot of the non-world-map settings, created on the first switch to the world map,
    /// refreshed on every later one, and re-applied when switching back.
    /// </summary>
    private CameraControllerParams defaultCameraControllerParams;
    /// <summary>
    /// FOV to restore on the next toggle; 0 means no FOV has been saved yet.
    /// </summary>
    private float lastFov = 0;
    
    /// <summary>
    /// Static, so they outlive the scene: TranslateCamera and ZoomCamera record the home base pose
    /// and InitializeCamera restores it on later visits.
    /// </summary>
    private static Vector3 lastCameraPositionInPlayerBase;
    private static float lastCameraFovInPlayerBase;
    /// <summary>
    /// Cleared at the end of the first InitializeCamera on the home map; that first visit is the
    /// only home visit that gets the start-up zoom from InitializeCamera.
    /// </summary>
    private static bool isFirstTimeEnteringPlayerBase = true;
	/// <summary>
	/// Cleared by the first BeginStartupZoomIn call made while the current map is home.
	/// </summary>
	private static bool isFirstTimeZoomingInPlayerBase = true;

    /// <summary>
    /// Bundles the three touch callbacks; built in Awake and registered with InputManager in Start,
    /// so it exists before it is registered.
    /// </summary>
    private TouchDelegateGroup touchDelegateGroup;

    static CameraController()
    {

    }

    /// <summary>
    /// Order matters: the delegate group must exist before Start registers it, and InitializeCamera
    /// reads LogicalWorld.Instance to choose the start pose.
    /// </summary>
    void Awake()
    {
        touchDelegateGroup = new TouchDelegateGroup(OnTouchStarted, OnTouchOngoing, OnTouchFinished);
        InitializeCamera();
        InitializeFmodObjects();
    }

    //camera init
    void InitializeCamera()
    {
        UnityEngine.Camera.main.transparencySortMode = TransparencySortMode.Orthographic;

        _cam = UnityEngine.Camera.main;
        _rootTransform = transform.root.transform;
        _camMoveTransform = _cam.transform.parent;
        _camShakeTransform = _cam.transform;

        // Returning to the home map after the first visit: the mover goes back to where
        // TranslateCamera last recorded it, before any directions or ground distance are computed.
        if(LogicalWorld.Instance.PendingMapID == WorldMapStore.MAPID_HOME && isFirstTimeEnteringPlayerBase == false)
        {
            _camMoveTransform.transform.localPosition = lastCameraPositionInPlayerBase;
        }

        // Keeps only the pitch from the mover and the yaw from the root, dropping roll.
        Vector3 rot = new Vector3(0, 0, 0);
        rot.x = _camMoveTransform.eulerAngles.x;
        rot.y = _rootTransform.eulerAngles.y;
        cameraRot.eulerAngles = rot;

        // Needed by the orthographic branch of ZoomCamera, so it must be set before the ZoomCamera
        // calls below.
        sinCameraRotationX = Mathf.Sin(cameraRot.eulerAngles.x * Mathf.Deg2Rad);

        screenHeight = Screen.height;
        // Centre of the pixel grid: for 1920 x 1080 this is (959.5, 539.5).
        screenCenter = new Vector2((Screen.width - 1) * .5f, (Screen.height - 1) * .5f);
        screenRatio = (float)Screen.width / Screen.height;
        // Three start poses: any non-home map, or the first home visit, animates from
        // startUpZoomInSourceFov down to camDefaultFOV; later home visits outside replay reuse the
        // last home FOV; home replays start at camDefaultFOV. Each branch copies the origin
        // boundaries first because ZoomCamera insets the live boundaries from them.
        if (LogicalWorld.Instance.PendingMapID != WorldMapStore.MAPID_HOME ||
            (isFirstTimeEnteringPlayerBase && LogicalWorld.Instance.PendingMapID == WorldMapStore.MAPID_HOME))
        {
            //do zoom in start up
            startUpZooming = true;
            startUpZoomingStartTime = Time.time;
            // startUpZooming was set just above, so this picks startUpZoomInSourceFov.
            StartUpZoomingSourceFov = (startUpZooming == true) ? startUpZoomInSourceFov : camDefaultFOV;
            StartUpZoomingTargetFov = camDefaultFOV;
            _OriginBoundaryH = _boundaryH;
            _OriginBoundaryV = _boundaryV;
            ZoomCamera(StartUpZoomingSourceFov);
        }
        else if(LogicalWorld.Instance.PendingPreferredGameMode != EGameMode.Replay)
        {
            _OriginBoundaryH = _boundaryH;
            _OriginBoundaryV = _boundaryV;
            ZoomCamera(lastCameraFovInPlayerBase);
        }
        else
        {
            _OriginBoundaryH = _boundaryH;
            _OriginBoundaryV = _boundaryV;
            ZoomCamera(camDefaultFOV);
        }

        // The directions depend on the pitch read above, and the ground conversion below needs
        // them.
        UpdateGroundTestParameters();
        // All three states receive this controller; the touch array holds at most MaxTouchCount
        // touches.
        cameraNoTouchState = new CameraNoTouchState(this);
        cameraOneTouchState = new CameraOneTouchState(this);
        cameraTwoTouchesState = new CameraTwoTouchesState(this);
        currentCameraTouchState = cameraNoTouchState;
        StateManagedTouches = new UnifiedTouch[CameraTouchState.MaxTouchCount];
        StateManagedTouchesCount = 0;
        FrameCountWhenLeavingTwoTouchesState = 0;

        // Distance from the camera to the ground point under the screen centre; ZoomCamera uses it
        // in perspective mode to size the view on the ground.
        Vector3 temp = ConvertScreenPointToGroundPointForCamera(new Vector2(Screen.width / 2.0f, Screen.height / 2.0f));
        _CameraToGroundDistance = Mathf.Sqrt ((CameraWorldPosition - temp).sqrMagnitude);

        // Cleared only after the start-pose choice above, so the first home visit still takes the
        // animated branch.
        if (LogicalWorld.Instance.PendingMapID == WorldMapStore.MAPID_HOME
			&& isFirstTimeEnteringPlayerBase == true)
        {
            isFirstTimeEnteringPlayerBase = false;
        }
    }

    /// <summary>
    /// Absolute scene paths; if the rig is named differently, both lookups return null and the
    /// listener is never moved.
    /// </summary>
    void InitializeFmodObjects()
    {
        mainCameraGameObject = GameObject.Find("Camera/TranslateGO/Main Camera");
        listenerGameObject = GameObject.Find("Camera/TranslateGO/Main Camera/Listener");
    }

    /// <summary>
    /// Switches between the world-map settings and the saved default ones and swaps camera poses.
    /// The position and FOV being left are kept in lastCameraPosition and lastFov and applied on
    /// the next toggle. Example: on the first entry to the world map lastCameraPosition is zero, so
    /// the camera goes to PVP_CAMERA_WORLDMAP_STARTUP_POSITION and the base position is kept;
    /// toggling back moves to that kept position and keeps the world-map one in its place.
    /// </summary>
    public void ToggleWorldMapCamera(bool isWorldMap, CameraControllerParams worldmapParams = null)
    {
        // With isWorldMap false this takes the snapshot saved by an earlier call; if none was
        // saved it is null and nothing is applied.
        CameraControllerParams currentCameraControllerParams = isWorldMap ? worldmapParams : defaultCameraControllerParams;
        //save default camera controller parms
        if (isWorldMap == true)
        {
            // The snapshot is refreshed on every switch to the world map, so it holds the settings
            // in force at that moment.
            if (defaultCameraControllerParams == null)
            {
                defaultCameraControllerParams = new CameraControllerParams();
            }
            defaultCameraControllerParams.IsWorldMap = this.IsWorldMap;
            // Saves the unshrunk boundaries, not the zoom-inset live ones.
            defaultCameraControllerParams._boundaryH = _OriginBoundaryH;
            defaultCameraControllerParams._boundaryV = _OriginBoundaryV;
            defaultCameraControllerParams.CamDecelerationCoefficient = this.CamDecelerationCoefficient;
            defaultCameraControllerParams.CamDecelerationExponent = this.CamDecelerationExponent;
            defaultCameraControllerParams.CamDecelerationMaxInitialSpeed = this.CamDecelerationMaxInitialSpeed;
            defaultCameraControllerParams.CamDecelerationMaxTimeUntilFullStop = this.CamDecelerationMaxTimeUntilFullStop;
            defaultCameraControllerParams.camDefaultFOV = this.camDefaultFOV;
            defaultCameraControllerParams.camMaxDistance = this.camMaxDistance;
            defaultCameraControllerParams.camMinDistance = this.camMinDistance;
            defaultCameraControllerParams.camMaxFOV = this.camMaxFOV;
            defaultCameraControllerParams.camMinFOV = this.camMinFOV;
            defaultCameraControllerParams.camOverZoomFOV = this.camOverZoomFOV;
            defaultCameraControllerParams.camOverZoomSpeed = this.camOverZoomSpeed;
            defaultCameraControllerParams.startUpZoomInDelay = this.startUpZoomInDelay;
            defaultCameraControllerParams.startUpZoomInSourceFov = this.startUpZoomInSourceFov;
            defaultCameraControllerParams.startUpZoomInDelay = this.startUpZoomInDelay;
            defaultCameraControllerParams.StartUpZoomOutDelay = this.StartUpZoomOutDelay;
            defaultCameraControllerParams.StartUpZoomOutSpeed = this.StartUpZoomOutSpeed;
            defaultCameraControllerParams.StartUpZoomOutTargetFov = this.StartUpZoomOutTargetFov;
            defaultCameraControllerParams.CameraControllerLocalPosition = this._rootTransform.gameObject.transform.localPosition;
            defaultCameraControllerParams.CameraControllerLocalRotation = this._rootTransform.gameObject.transform.localRotation.eulerAngles;
            defaultCameraControllerParams.CameraTranslateGoLocalPosition = this._camMoveTransform.gameObject.transform.localPosition;
            defaultCameraControllerParams.CameraTranslateGoLocalRotation = this._camMoveTransform.gameObject.transform.localRotation.eulerAngles;
            defaultCameraControllerParams.MainCameraLocalPosition = this._camShakeTransform.gameObject.transform.localPosition;
            defaultCameraControllerParams.MainCameraLocalRotation = this._camShakeTransform.gameObject.transform.localRotation.eulerAngles;
        }

        if (currentCameraControllerParams != null)
        {
            // Pose being left, captured before anything is overwritten, so it can be restored on
            // the next toggle.
            Vector3 newCameraPosition = this._camMoveTransform.gameObject.transform.localPosition;
            float newFov = this._currentFOV;
            this.IsWorldMap = currentCameraControllerParams.IsWorldMap;
            this._OriginBoundaryH = currentCameraControllerParams._boundaryH;
            this._OriginBoundaryV = currentCameraControllerParams._boundaryV;
            this.CamDecelerationCoefficient = currentCameraControllerParams.CamDecelerationCoefficient;
            this.CamDecelerationExponent = currentCameraControllerParams.CamDecelerationExponent;
            this.CamDecelerationMaxInitialSpeed = currentCameraControllerParams.CamDecelerationMaxInitialSpeed;
            this.CamDecelerationMaxTimeUntilFullStop = currentCameraControllerParams.CamDecelerationMaxTimeUntilFullStop;
            this.camDefaultFOV = currentCameraControllerParams.camDefaultFOV;
            this.camMaxDistance = currentCameraControllerParams.camMaxDistance;
            this.camMinDistance = currentCameraControllerParams.camMinDistance;
            this.camMaxFOV = currentCameraControllerParams.camMaxFOV;
            this.camMinFOV = currentCameraControllerParams.camMinFOV;
            this.camOverZoomFOV = currentCameraControllerParams.camOverZoomFOV;
            this.camOverZoomSpeed = currentCameraControllerParams.camOverZoomSpeed;
            this.startUpZoomInDelay = currentCameraControllerParams.startUpZoomInDelay;
            this.startUpZoomInSourceFov = currentCameraControllerParams.startUpZoomInSourceFov;
            this.startUpZoomInDelay = currentCameraControllerParams.startUpZoomInDelay;
            this.StartUpZoomOutDelay = currentCameraControllerParams.StartUpZoomOutDelay;
            this.StartUpZoomOutSpeed = currentCameraControllerParams.StartUpZoomOutSpeed;
            this.StartUpZoomOutTargetFov = currentCameraControllerParams.StartUpZoomOutTargetFov;
            this._rootTransform.gameObject.transform.localPosition = currentCameraControllerParams.CameraControllerLocalPosition;

            // Reset to identity before Rotate, so the result equals the stored Euler angles
            // instead of being added to the current rotation.
            this._rootTransform.gameObject.transform.localRotation = Quaternion.identity;
            this._rootTransform.gameObject.transform.Rotate(currentCameraControllerParams.CameraControllerLocalRotation);
            this._camMoveTransform.gameObject.transform.localPosition = currentCameraControllerParams.CameraTranslateGoLocalPosition;
            this._camMoveTransform.gameObject.transform.localRotation = Quaternion.identity;
            this._camMoveTransform.gameObject.transform.Rotate(currentCameraControllerParams.CameraTranslateGoLocalRotation);
            this._camShakeTransform.gameObject.transform.localPosition = currentCameraControllerParams.MainCameraLocalPosition;
            this._camShakeTransform.gameObject.transform.localRotation = Quaternion.identity;
            this._camShakeTransform.gameObject.transform.Rotate(currentCameraControllerParams.MainCameraLocalRotation);
            //update camera var
            Vector3 rot = new Vector3(0, 0, 0);
            // Pitch and yaw changed with the rotations above, so the shared rotation and its sine
            // are rebuilt before any zoom.
            rot.x = _camMoveTransform.eulerAngles.x;
            rot.y = _rootTransform.eulerAngles.y;
            cameraRot.eulerAngles = rot;
            sinCameraRotationX = Mathf.Sin(cameraRot.eulerAngles.x * Mathf.Deg2Rad);

            // A zero vector means no world-map position has been kept yet.
            if (lastCameraPosition == Vector3.zero && isWorldMap == true)
            {
                lastCameraPosition = PVP_CAMERA_WORLDMAP_STARTUP_POSITION;
            }
            this.TranslateCamera(lastCameraPosition);
            lastCameraPosition = newCameraPosition;

            // Both views run orthographic after a toggle, so ZoomCamera below sets
            // orthographicSize.
            UnityEngine.Camera.main.isOrthoGraphic = true;
            // The directions must follow the new pitch and IsWorldMap before ZoomCamera clamps the
            // position.
            UpdateGroundTestParameters();
            if (lastFov == 0)
            {
                lastFov = worldmapParams.camDefaultFOV;
            }
            // ZoomCamera also rebuilds the live boundaries from the new origin boundaries and
            // re-clamps the position that was just translated.
            if (lastFov > 0)
            {
                this.ZoomCamera(lastFov);
            }
            lastFov = newFov;
        }
    }

    /// <summary>
    /// Rebuilds the three unit directions used to cast screen points onto the ground. The world map
    /// looks straight down with fixed horizontal up and right vectors. Otherwise front tilts down
    /// by the mover's pitch: at 90 degrees front is (0, -1, 0) and up is horizontal, and at smaller
    /// pitches front gains a horizontal part scaled by cos and up gains a vertical part. Right is
    /// the same horizontal vector in both cases.
    /// </summary>
    void UpdateGroundTestParameters()
    {
        if (IsWorldMap == true)
        {
            cameraFrontDirection = new Vector3(0.0f, -1.0f, 0.0f);
            cameraUpDirection = new Vector3(LogicalCore.MinusSqrt2Over2, 0.0f, LogicalCore.MinusSqrt2Over2);
            cameraRightDirection = new Vector3(LogicalCore.MinusSqrt2Over2, 0.0f, LogicalCore.Sqrt2Over2);
        }
        else
        {
            float angle = _camMoveTransform.localRotation.eulerAngles.x * Mathf.Deg2Rad;
            float sin = Mathf.Sin(angle);
            float cos = Mathf.Cos(angle);
            cameraFrontDirection = new Vector3(LogicalCore.MinusSqrt2Over2 * cos, -sin, LogicalCore.MinusSqrt2Over2 * cos);
            cameraUpDirection = new Vector3(LogicalCore.MinusSqrt2Over2 * sin, cos, LogicalCore.MinusSqrt2Over2 * sin);
            cameraRightDirection = new Vector3(LogicalCore.MinusSqrt2Over2, 0.0f, LogicalCore.Sqrt2Over2);
        }
    }


    /// <summary>
    /// Subscribed only while enabled, so a disabled controller ignores shake requests.
    /// </summary>
    void OnEnable()
    {
        LogicalGame.OnPlayShake += OnPlayShake;
    }

    void OnDisable()
    {
        LogicalGame.OnPlayShake -= OnPlayShake;
    }

    void Start()
    {
        AddCameraTouchHandler();
    }

    /// <summary>
    /// Public so the handler can be added again; called once from Start.
    /// </summary>
    public void AddCameraTouchHandler()
    {
        InputManager.Instance.AddTouchHandler(EInputLayer.Ground, 0, touchDelegateGroup);
    }

    /// <summary>
    /// Converts the screen point to ground.
    /// Note: This, unlike ScreenPointToMapPoint, works fine with parameter outside screen size.
    /// </summary>
    /// <returns>Left-bottom-VECTOR3.zero-included coordinate</returns>
    /// <param name="screenPoint">Screen point.</param>
    public Vector3 ConvertScreenPointToGroundPointForCamera(Vector2 screenPoint)
    {
        // Offset from the screen centre in units of screen height, so the top centre of a
        // 1080-pixel screen gives about (0, 0.5).
        Vector2 offFromCetner = (screenPoint - ScreenCenter) / ScreenHeight;
        Vector3 start;
        Vector3 dir;
        // Orthographic: rays are parallel, so the start point shifts across the view by the offset
        // times the full view height (2 x orthographicSize), and every ray uses the front
        // direction. Perspective: every ray starts at the camera and its direction tilts by the
        // offset times fovToDistanceScale.
        if (_cam.isOrthoGraphic)
        {
            start = CameraWorldPosition + offFromCetner.x * _cam.orthographicSize * 2 * CameraRightDirection + offFromCetner.y * _cam.orthographicSize * 2 * cameraUpDirection;
            dir = cameraFrontDirection;
        }
        else
        {
            start = CameraWorldPosition;
            dir = CameraFrontDirection 
                    + offFromCetner.x * FovToDistanceScale * CameraRightDirection 
                    + offFromCetner.y * FovToDistanceScale * CameraUpDirection;
        }
        // Intersects the ray with the y = 0 plane: subtracting dir scaled by start.y/dir.y makes
        // end.y exactly 0. A direction with zero y, as when looking level, has no intersection.
        Vector3 end = start - dir * start.y / dir.y;

		return end;
    }

    /// <summary>
    /// Advances any start-up or zoom-out animation and stops it once the FOV reaches or passes the
    /// target, snapping to the exact target. The touch state is updated here only when there is no
    /// touch; while touches exist OnTouchOngoing updates it.
    /// </summary>
    public void Update()
    {
        if (startUpZooming == true)
        {
            DoStartUpZoomIn();
            // The direction comes from the record: a target at or below the source is a zoom-in,
            // which ends when the FOV falls to the target.
            if (StartUpZoomingTargetFov <= StartUpZoomingSourceFov)
            {
                if (_currentFOV <= StartUpZoomingTargetFov)
                {
                    ZoomCamera(startUpZoomingTargetFov);
                    startUpZooming = false;
                }
            }
            else
            {
                if (_currentFOV >= StartUpZoomingTargetFov)
                {
                    ZoomCamera(startUpZoomingTargetFov);
                    startUpZooming = false;
                }
            }

        }
        if (CurrentCameraTouchStatus == ECameraTouchStatus.NoTouch)
        {
            CurrentCameraTouchState.Update();
        }
    }

    /// <summary>
    /// Restarts the zoom-in from startUpZoomInSourceFov to camDefaultFOV and jumps to the source
    /// FOV at once. For a pending map other than home this happens on every call; on the home map
    /// only the first call made there does it.
    /// </summary>
    public void BeginStartupZoomIn()
    {
        if (LogicalWorld.Instance.PendingMapID != WorldMapStore.MAPID_HOME ||
            (isFirstTimeZoomingInPlayerBase && LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_HOME))
        {
            ZoomCamera(startUpZoomInSourceFov);
            startUpZoomingSourceFov = startUpZoomInSourceFov;
            startUpZoomingTargetFov = camDefaultFOV;
            startUpZoomingStartTime = Time.time;
            startUpZooming = true;
            if (isFirstTimeZoomingInPlayerBase && LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_HOME)
            {
                isFirstTimeZoomingInPlayerBase = false;
            }
        }
    }

    /// <summary>
    /// Zooms out to max(current, camMaxFOV - 8): with camMaxFOV 22 and a current FOV of 12 it zooms
    /// to 14. If the current FOV is already 14 or more, source equals target, and the next Update
    /// ends the animation at once because the delay has not yet passed.
    /// </summary>
    public void BeginZoomOut()
    {
        startUpZoomingSourceFov = _currentFOV;
        startUpZoomingTargetFov = Mathf.Max(_currentFOV, camMaxFOV - 8.0f);
        startUpZoomingStartTime = Time.time;
        startUpZooming = true;
    }

    /// <summary>
    /// Places the audio listener between the camera and the ground point it looks at. zoomRatio is
    /// 1 at camMinFOV and 0 at camMaxFOV, measured on tan(FOV), so the listener sits on the ground
    /// when fully zoomed in and at the camera when fully zoomed out.
    /// </summary>
    void AdjustListenerPosition()
    {
        if (mainCameraGameObject == null || listenerGameObject == null)
        {
            return;
        }

        Vector3 forward = mainCameraGameObject.transform.forward;
        Vector3 cameraPosition = mainCameraGameObject.transform.position;
        Vector3 groundPoint = new Vector3();
        float distance = 0.0f;
        // A level forward vector never meets the ground, and a camera on the ground gives zero
        // distance; both cases skip the update with a warning.
        if (Mathf.Abs(forward.y) < 0.0001)
        {
            WICore.GeneralWarning("Dev---Invalid divisor!!!");
            return;
        }
        distance = -cameraPosition.y / forward.y;
        if (Mathf.Abs(distance) <= 0.0001)
        {
            WICore.GeneralWarning("Dev---Invalid divisor!!!");
            return;
        }
        groundPoint.x = cameraPosition.x + forward.x * distance;
        groundPoint.z = cameraPosition.z + forward.z * distance;

        float zoomRatio = 1.0f - (Mathf.Tan(_currentFOV * Mathf.PI / 180.0f) - Mathf.Tan(camMinFOV * Mathf.PI / 180.0f))
                                / (Mathf.Tan(camMaxFOV * Mathf.PI / 180.0f) - Mathf.Tan(camMinFOV * Mathf.PI / 180.0f));
        Vector3 listenerPosition = Vector3.Lerp(cameraPosition, groundPoint, zoomRatio);
        listenerGameObject.transform.position = listenerPosition;
    }

    /// <summary>
    /// Clamps only x and z to the live, zoom-inset boundaries; y passes through unchanged.
    /// </summary>
    public Vector3 RestrictCameraPositionWithinBoundary(Vector3 inPosition)
    {
        Vector3 restricted = new Vector3(Mathf.Clamp(inPosition.x, _boundaryH.x, _boundaryH.y),
                                         inPosition.y,
                                         Mathf.Clamp(inPosition.z, _boundaryV.x, _boundaryV.y));
        return restricted;
    }

    /// <summary>
    /// Centres the ground point under screenPoint instantly. On a new map it then animates from
    /// camDefaultFOV to StartUpZoomOutTargetFov (12 to 15 by default, a zoom-out); otherwise it
    /// cancels any animation and sets camDefaultFOV.
    /// </summary>
    public void SetInitialCameraPositionForWorldMap(Vector2 screenPoint, bool isLoadingNewMap)
    {
        FocusOnScreenPosition(ScreenCenter, screenPoint, 0.0f);
        if (isLoadingNewMap)
        {
            startUpZooming = true;
            startUpZoomingStartTime = Time.time;
            StartUpZoomingSourceFov = camDefaultFOV;
            StartUpZoomingTargetFov = StartUpZoomOutTargetFov;
            ZoomCamera(StartUpZoomingSourceFov);
        }
        else
        {
            startUpZooming = false;
            ZoomCamera(camDefaultFOV);
        }
    }

    /// <summary>
    /// Converts both screen points to ground points and passes them on; with the current point at
    /// the screen centre, the target point ends up at the centre.
    /// </summary>
    public void FocusOnScreenPosition(Vector3 currentScreenPosition, Vector3 targetScreenPosition, float timeLength, TargetReachedHandler handler = null)
    {
        Vector3 currentGroundPosition = ConvertScreenPointToGroundPointForCamera(currentScreenPosition);
        Vector3 targetGroundPosition = ConvertScreenPointToGroundPointForCamera(targetScreenPosition);
        FocusOnGroundPosition(currentGroundPosition, targetGroundPosition, timeLength, handler);
    }

    /// <summary>
    /// Moves the camera so that the ground at targetGroundPosition takes the screen place of
    /// currentGroundPosition. The ground offset is mapped into the mover's local x and z by mixing
    /// x and z with MinusSqrt2Over2, the same factor used for the ground directions; y is kept.
    /// </summary>
    public void FocusOnGroundPosition(Vector3 currentGroundPosition, Vector3 targetGroundPosition, float timeLength, TargetReachedHandler handler = null)
    {
        Vector3 offset = currentGroundPosition - targetGroundPosition;
        sourceLocalPositionOfAutoMovement = CameraLocalPosition;
        targetLocalPositionOfAutoMovement = new Vector3(
            CameraLocalPosition.x + offset.z * LogicalCore.MinusSqrt2Over2 - offset.x * LogicalCore.MinusSqrt2Over2,
            CameraLocalPosition.y,
            CameraLocalPosition.z - offset.z * LogicalCore.MinusSqrt2Over2 - offset.x * LogicalCore.MinusSqrt2Over2);

        // A timed move only records the start time, length and handler here, replacing every
        // earlier OnTargetReached subscriber; the move itself is not made in this method. A zero
        // or negative length moves at once to the clamped target and calls the handler
        // synchronously.
        if (timeLength > 0.0f)
        {
            initialTimeOfAutoMovement = Time.time;
            timeLengthOfAutoMovement = timeLength;
            OnTargetReached = handler;
        }
        else
        {
            timeLengthOfAutoMovement = 0.0f;
            TranslateCamera(RestrictCameraPositionWithinBoundary(targetLocalPositionOfAutoMovement));
            if (handler != null)
            {
                handler();
            }
        }
    }

    /// <summary>
    /// An unchanged position returns early, so no OnCameraMove is raised and no home position is
    /// recorded.
    /// </summary>
    public void TranslateCamera(Vector3 newLocalPosition)
    {
        if (_camMoveTransform.localPosition == newLocalPosition)
        {
            return;
        }

        _camMoveTransform.localPosition = newLocalPosition;
        // The home base position is recorded only outside the world-map view while the current map
        // is home; InitializeCamera restores it on the next home visit.
        if (!IsWorldMap && LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_HOME)
        {
            lastCameraPositionInPlayerBase = newLocalPosition;
        }
        NotifyCameraMove();
    }

    /// <summary>
    /// Applies a FOV, shrinks the pan boundaries so the visible area stays inside the origin
    /// boundaries, and re-clamps the camera. The value is not clamped to camMinFOV or camMaxFOV
    /// here.
    /// </summary>
    public void ZoomCamera(float fov)
    {
        _currentFOV = fov;
        float halfHeight;
        float halfWidth;
        if (_cam.isOrthoGraphic)
        {
            _cam.orthographicSize = _currentFOV;
            // Distance interpolation: with min 4, max 22 and fov 13, t is 0.5 and z is minus the
            // midpoint of the two distances. Mathf.Lerp clamps t, so FOVs outside the range use
            // the end distances.
            if (camMinDistance != camMaxDistance)
            {
                _camShakeTransform.localPosition = new Vector3(_camShakeTransform.localPosition.x, _camShakeTransform.localPosition.y,
                    -Mathf.Lerp(camMinDistance, camMaxDistance, (fov - camMinFOV) / (camMaxFOV - camMinFOV)));
            }
            // orthographicSize is the half view height on screen; dividing by the sine of the
            // pitch turns it into half depth on the ground, and the half width is scaled by the
            // aspect ratio.
            halfHeight = _cam.orthographicSize / SinCameraRotationX;
            halfWidth = _cam.orthographicSize * ScreenRatio;
            // The home FOV is recorded only from this orthographic branch.
            if (LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_HOME)
            {
                lastCameraFovInPlayerBase = _currentFOV;
            }
        }
        else
        {
            _cam.fieldOfView = _currentFOV;
            if (camMinDistance != camMaxDistance)
            {
                _camShakeTransform.localPosition = new Vector3(_camShakeTransform.localPosition.x, _camShakeTransform.localPosition.y,
                    -Mathf.Lerp(camMinDistance, camMaxDistance, (fov - camMinFOV) / (camMaxFOV - camMinFOV)));
            }
            // Recomputed here because ConvertScreenPointToGroundPointForCamera uses it for
            // perspective rays.
            fovToDistanceScale = 2.0f * Mathf.Tan(_cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            // Half extents come from the centre ground distance; off the world map the height is
            // also scaled by sqrt(3).
            halfHeight = _CameraToGroundDistance * Mathf.Tan(_cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            halfWidth = _CameraToGroundDistance * Mathf.Tan(_cam.fieldOfView * 0.5f * Mathf.Deg2Rad * ScreenRatio);
            if (!IsWorldMap)
            {
                halfHeight *= Mathf.Sqrt(3.0f);
            }
        }

        // Insets the limits by the half extents. Example: origin (-100, 100) with half width 20
        // gives (-80, 80). With half width 120 the limits would cross (20 > -20), so both collapse
        // to (|100| - |-100|)/2 = 0 and the camera is pinned on that axis.
        _boundaryH.x = _OriginBoundaryH.x + halfWidth;
        _boundaryH.y = _OriginBoundaryH.y - halfWidth;
        if (_boundaryH.x > _boundaryH.y)
        {
            float centerH = (Mathf.Abs(_OriginBoundaryH.y) - Mathf.Abs(_OriginBoundaryH.x)) / 2.0f;
            _boundaryH.x = centerH;
            _boundaryH.y = centerH;
        }

        // Same inset for z, using the half height.
        _boundaryV.x = _OriginBoundaryV.x + halfHeight;
        _boundaryV.y = _OriginBoundaryV.y - halfHeight;
        if (_boundaryV.x > _boundaryV.y)
        {
            float centerV = (Mathf.Abs(_OriginBoundaryV.y) - Mathf.Abs(_OriginBoundaryV.x)) / 2.0f;
            _boundaryV.x = centerV;
            _boundaryV.y = centerV;
        }

        // Re-clamps against the new limits. TranslateCamera notifies only if the camera moved, and
        // the call below notifies again, so listeners always hear of the zoom, possibly twice.
        TranslateCamera(RestrictCameraPositionWithinBoundary(CameraLocalPosition));
        NotifyCameraMove();
    }

    void NotifyCameraMove()
    {
        if (OnCameraMove != null)
        {
            OnCameraMove();
        }
    }

    /// <summary>
    /// Bridge from the LogicalGame.OnPlayShake event.
    /// </summary>
    void OnPlayShake(CameraShakeParam param)
    {
        PlayShake(param);
    }

    /// <summary>
    /// A new shake restarts rather than stacks: StopAllCoroutines ends the running one, along with
    /// any other coroutine started on this component.
    /// </summary>
    void PlayShake(CameraShakeParam param)
    {
        cameraShakeParam = param;
        StopAllCoroutines();
        StartCoroutine("Shake");
    }

    /// <summary>
    /// Offsets the camera in local x and y by Perlin noise for the given duration. damper stays 1
    /// for the first half and falls linearly to 0 at the end; at 75% through it is 0.5. The random
    /// start gives each shake a different noise path. Local z is kept because ZoomCamera writes it,
    /// and x and y are zeroed at the end.
    /// </summary>
    IEnumerator Shake()
    {
        float elapsed = 0.0f;
        float randomStart = UnityEngine.Random.Range(-1000.0f, 1000.0f);

        // A duration of 0 or less skips the loop and only resets the offset.
        while (elapsed < cameraShakeParam.duration)
        {
            elapsed += Time.deltaTime;

            float percent = Mathf.Clamp(elapsed / cameraShakeParam.duration, 0.0f, 1.0f);
            float damper = 1.0f - Mathf.Clamp(2.0f * percent - 1.0f, 0.0f, 1.0f);
            float alpha = randomStart + cameraShakeParam.speed * percent;

            // PerlinNoise returns roughly 0 to 1; the remap gives about -1 to 1 before scaling by
            // magnitude.
            float x = Mathf.PerlinNoise(alpha, 0.0f) * 2.0f - 1.0f;
            float y = Mathf.PerlinNoise(0.0f, alpha) * 2.0f - 1.0f;
            x *= cameraShakeParam.magnitude * damper;
            y *= cameraShakeParam.magnitude * damper;

            _camShakeTransform.localPosition = new Vector3(x, y, _camShakeTransform.localPosition.z);

            yield return null;
        }

        _camShakeTransform.localPosition = new Vector3(0.0f, 0.0f, _camShakeTransform.localPosition.z);
    }

    /// <summary>
    /// One animation frame: applies the next FOV, then, on the home map outside replay or in
    /// non-defence scout or attack games, re-centres instantly on the main base so it stays at the
    /// screen centre while the view and boundaries change.
    /// </summary>
    void DoStartUpZoomIn()
    {
        ZoomCamera(CalcStartUpZoomIn());
        if (!IsWorldMap)
        {
            if (LogicalWorld.Instance.CurrentMapID == WorldMapStore.MAPID_HOME && LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Replay)
            {
                // Taken after ZoomCamera, so it reflects the new zoom.
                Vector3 centerGroundPosition = ConvertScreenPointToGroundPointForCamera(ScreenCenter);
                if (LogicalWorld.Instance.Game.MainBase != null)
                {
                    float centerX;
                    float centerZ;
                    LogicalWorld.Instance.Game.MainBase.GetUnityCenterPosition(out centerX, out centerZ);
                    Vector3 mainBasePosition = new Vector3(centerX, 0.0f, centerZ);
                    FocusOnGroundPosition(centerGroundPosition, mainBasePosition, 0.0f);
                }
            }
            else if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Scout || LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack)
            {
                if (LogicalWorld.Instance.Game.CurrentGameType != EGameplayMode.Defence)
                {
                    Vector3 centerGroundPosition = ConvertScreenPointToGroundPointForCamera(ScreenCenter);
                    if (LogicalWorld.Instance.Game.MainBase != null)
                    {
                        float centerX;
                        float centerZ;
                        LogicalWorld.Instance.Game.MainBase.GetUnityCenterPosition(out centerX, out centerZ);
                        Vector3 mainBasePosition = new Vector3(centerX, 0.0f, centerZ);
                        FocusOnGroundPosition(centerGroundPosition, mainBasePosition, 0.0f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the next FOV of the animation. deltaTime is capped at 0.033 s so a long frame cannot
    /// jump far. Until startUpZoomInDelay has passed, the FOV is unchanged. Each step is the
    /// remaining fraction of the zoom times the speed, with a floor of 0.2 units per second.
    /// Example zoom-in from 23 to 12 with speed 2.2: at 23 the rate is 2.2 per second; at 12.5 it
    /// is 0.1, so the 0.2 floor applies.
    /// </summary>
    float CalcStartUpZoomIn()
    {
        float deltaTime = Time.deltaTime;
        deltaTime = Mathf.Clamp(deltaTime, 0.0f, 0.033f);
        if (startUpZooming && Time.time - startUpZoomingStartTime > startUpZoomInDelay)
        {
            if (StartUpZoomingTargetFov <= StartUpZoomingSourceFov)
            {
                float zoomInStep = Math.Max((_currentFOV - StartUpZoomingTargetFov) / (StartUpZoomingSourceFov - StartUpZoomingTargetFov) * startUpZoomInSpeed, 0.2f) * deltaTime;
                return _currentFOV - zoomInStep;
            }

            // A zoom-out uses StartUpZoomOutSpeed and the remaining fraction (target -
            // current)/(target - source). From 12 to 15 with speed 50 the first rate is 50 units
            // per second, so at most 1.65 per frame with the capped deltaTime; Update then snaps
            // to the target once it is passed.
            float zoomOutStep = Math.Max((StartUpZoomingTargetFov - _currentFOV) / (StartUpZoomingTargetFov - StartUpZoomingSourceFov) * StartUpZoomOutSpeed, 0.2f) * deltaTime;
            return _currentFOV + zoomOutStep;
        }
        return CurrentFov;
    }

    /// <summary>
    /// True whenever the animation flag is clear, including when no animation was ever started.
    /// </summary>
    public bool IsStartUpZoomInFinish()
    {
        return !startUpZooming;
    }

    #region TouchState

    /// This is the set of TouchStates, including cameraNoTouchState, cameraOneTouchState and cameraTwoTouchesState
    public CameraTouchState CurrentCameraTouchState { get { return currentCameraTouchState; } }
    /// This is a simple wrapper to access currentCameraTouchState.Status
    public ECameraTouchStatus CurrentCameraTouchStatus { get { return currentCameraTouchState.Status; } }

    /// <summary>
    /// Use this method to switch TouchState when you don't really care which touch state to switch to.
    /// </summary>
    /// <returns><c>true</c>, if touch state was switched, <c>false</c> otherwise.</returns>
    public virtual bool SwitchCameraTouchState(int toCount)
    {
        // Maps a touch count to its state; counts above 2 return false without logging or
        // switching.
        switch (toCount)
        {
            case 0:
                return SwitchCameraTouchState(cameraNoTouchState);
            case 1:
                return SwitchCameraTouchState(cameraOneTouchState);
            case 2:
                return SwitchCameraTouchState(cameraTwoTouchesState);
            default:
                return false;
        }
    }

    /// <summary>
    /// Use this method to switch TouchState when you want to provide current touchCount as a state.
    /// </summary>
    /// <returns><c>true</c>, if touch state was switched, <c>false</c> otherwise.</returns>
    public virtual bool SwitchCameraTouchState(ECameraTouchStatus toStatus)
    {
        switch (toStatus)
        {
            case ECameraTouchStatus.NoTouch:
                return SwitchCameraTouchState(cameraNoTouchState);
            case ECameraTouchStatus.OneTouch:
                return SwitchCameraTouchState(cameraOneTouchState);
            case ECameraTouchStatus.TwoTouches:
                return SwitchCameraTouchState(cameraTwoTouchesState);
            default:
                return false;
        }
    }

    /// <summary>
    /// The main switching function to work with states.
    /// </summary>
    /// <returns><c>true</c>, if touch state was switched, <c>false</c> otherwise.</returns>
    /// <param name="toState">To state.</param>
    protected virtual bool SwitchCameraTouchState(CameraTouchState toState)
    {
        // Only neighbouring counts may switch: none and one, or one and two. Any other request,
        // including a switch to the current state, logs an internal error and returns false with
        // the state unchanged. On success the old state's Leaving runs before the new state's
        // Entering.
        ECameraTouchStatus from = CurrentCameraTouchStatus;
        ECameraTouchStatus to = toState.Status;

        bool switched = false;
        switch (from)
        {
            case ECameraTouchStatus.NoTouch:
                switch (to)
                {
                    case ECameraTouchStatus.OneTouch:
                        switched = true;
                        break;
                    default:
                        break;
                }
                break;
            case ECameraTouchStatus.OneTouch:
                switch (to)
                {
                    case ECameraTouchStatus.NoTouch:
                    case ECameraTouchStatus.TwoTouches:
                        switched = true;
                        break;
                    default:
                        break;
                }
                break;
            case ECameraTouchStatus.TwoTouches:
                switch (to)
                {
                    case ECameraTouchStatus.OneTouch:
                        switched = true;
                        break;
                    default:
                        break;
                }
                break;

            default:
                break;
        }

        if (switched)
        {
            CurrentCameraTouchState.Leaving();
            currentCameraTouchState = toState;
            CurrentCameraTouchState.Entering();
        }
        else
        {
            WICore.InternalError(string.Format("Error switching from {0} to {1}, in CameraController.", from, to));
        }
        return switched;
    }

    /// <summary>
    /// Hook given the from and to statuses of a switch; the default body does nothing.
    /// </summary>
    protected virtual void BeforeSwitchingTouchState(ECameraTouchStatus fromStatus, ECameraTouchStatus toStatus)
    {
        // Default: do nothing.
    }

    /// <summary>
    /// Counterpart hook for after a switch; the default body does nothing.
    /// </summary>
    protected virtual void AfterSwitchingTouchState(ECameraTouchStatus fromStatus, ECameraTouchStatus toStatus)
    {
        // Default: do nothing.
    }


    /// cameraNoTouchState
    protected CameraNoTouchState cameraNoTouchState;
    /// cameraOneTouchState
    protected CameraOneTouchState cameraOneTouchState;
    /// cameraTwoTouchesState
    protected CameraTwoTouchesState cameraTwoTouchesState;

    /// currentCameraTouchState
    protected CameraTouchState currentCameraTouchState;
    /// The current touch which is still unconfirmed weather it's one touch or first touch in two-touch.
    [HideInInspector]
    public UnifiedTouch UnconfirmedTouch;
    /// The initial touch position of UnconfirmedTouch
    [HideInInspector]
    public Vector2 InitialScreenPosition;
    /// Precent of screen height that's considered insensitive.
    public static readonly float TouchPositionSensitivity = .01f;
    /// The initial touch timestamp of UnconfirmedTouch 
    [HideInInspector]
    public float InitialTouchTimestamp;
    /// Seconds of max time until UnconfirmedTouch must be confirmed as one-touch or first touch in two-touch.
    public static readonly float TouchTimeSensitivity = 1.5f;
    /// For one-touch-state and two-touches-state
    public UnifiedTouch[] StateManagedTouches;
    /// For one-touch-state and two-touches-state
    [HideInInspector]
    public int StateManagedTouchesCount;
    #endregion TouchState


    /// <summary>
    /// Accepts a new finger. A finger already tracked as unconfirmed, editor-managed or
    /// state-managed is skipped. A touch on the editor's selected unit that the editor group
    /// accepts becomes the editor's touch. Otherwise the first finger becomes UnconfirmedTouch,
    /// with its press point and time kept for later confirmation. A further finger confirms the
    /// pending one (reset to its press point) and then joins the state-managed list, switching one
    /// state per added touch. Returns true on every path.
    /// </summary>
    private bool OnTouchStarted(UnifiedTouch touch)
    {
        if (touch.Phase != UnifiedTouchPhase.Finished)
        {
            bool managed = false;
            if (UnconfirmedTouch != null && UnconfirmedTouch.FingerId == touch.FingerId)
            {
                managed = true;
            }
            if (ManagedTouchForInGameEditor != null && ManagedTouchForInGameEditor.FingerId == touch.FingerId)
            {
                managed = true;
            }
            if (!managed)
            {
                for (int i = 0; i < StateManagedTouchesCount; i++)
                {
                    if (StateManagedTouches[i].FingerId == touch.FingerId)
                    {
                        managed = true;
                        break;
                    }
                }
            }
            if (managed)
            {
                return true;
            }

            if (OnTestClickOnSelectedUnitForInGameEditor != null &&
                OnTestClickOnSelectedUnitForInGameEditor(touch) &&
                DelegateGroupForInGameEditor != null &&
                DelegateGroupForInGameEditor.StartedHandler(touch) == true)
            {
                ManagedTouchForInGameEditor = touch;
                return true;
            }

            if (UnconfirmedTouch == null && StateManagedTouchesCount == 0) // ++ no TouchExisted, touch
            {
                UnconfirmedTouch = touch;
                InitialScreenPosition = new Vector2(touch.Position.x, touch.Position.y);
                InitialTouchTimestamp = Time.time;
            }
            else
            {
                // Example: one finger pending and a second lands. The first is stored at index 0
                // and the state goes to one touch, then the second at index 1 and the state goes
                // to two touches. Once the list is full, further fingers are not stored.
                if (UnconfirmedTouch != null && StateManagedTouchesCount < CameraTouchState.MaxTouchCount)
                {
                    UnconfirmedTouch.Position = InitialScreenPosition;
                    StateManagedTouches[StateManagedTouchesCount] = UnconfirmedTouch;
                    StateManagedTouchesCount++;

                    SwitchCameraTouchState(StateManagedTouchesCount);
                    UnconfirmedTouch = null;
                }

                if (StateManagedTouchesCount < CameraTouchState.MaxTouchCount)
                {
                    StateManagedTouches[StateManagedTouchesCount] = touch;
                    StateManagedTouchesCount++;

                    SwitchCameraTouchState(StateManagedTouchesCount);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Called through the delegate group while touches exist. A pending touch is confirmed as a
    /// drag once it moves at least TouchPositionSensitivity of the screen height from its press
    /// point, compared on squared values: on a 1080-pixel screen that is 10.8 pixels. If it is held
    /// still for TouchTimeSensitivity seconds, it becomes a long press whose outcome depends on the
    /// view.
    /// </summary>
    private void OnTouchOngoing()
    {
        if (UnconfirmedTouch != null)
        {
            float touchPositionDif = (UnconfirmedTouch.Position - InitialScreenPosition).sqrMagnitude;
            float touchDuration = Time.time - InitialTouchTimestamp;

            bool confirmed = false;
            if (touchPositionDif >= ScreenHeight * ScreenHeight * (TouchPositionSensitivity * TouchPositionSensitivity))
            {
                confirmed = true;
            }
            else if (touchDuration >= TouchTimeSensitivity)
            {
                // World map: a long press becomes a drag only when OnTestClickForWorldMap is
                // subscribed and returns false; otherwise the touch stays pending. Attack mode: it
                // always becomes a drag. Other modes: it is reported as a base click or, if
                // unhandled, an editor click, and the pending touch is dropped so it is not
                // confirmed below.
                if (IsWorldMap)
                {
                    if (OnTestClickForWorldMap != null)
                    {
                        if (OnTestClickForWorldMap(UnconfirmedTouch) == false)
                        {
                            confirmed = true;
                        }
                    }
                }
                else
                {
                    if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack)
                    {
                        confirmed = true;
                    }
                    else
                    {
                        bool playerBaseHandledTouch = false;
                        if (OnClickForPlayerBase != null)
                        {
                            playerBaseHandledTouch = OnClickForPlayerBase(UnconfirmedTouch);
                        }

                        if (!playerBaseHandledTouch && OnClickForInGameEditor != null)
                        {
                            OnClickForInGameEditor(UnconfirmedTouch);
                            if (DelegateGroupForInGameEditor != null &&
                                DelegateGroupForInGameEditor.StartedHandler(UnconfirmedTouch) == true)
                            {
                                ManagedTouchForInGameEditor = UnconfirmedTouch;
                            }
                        }

                        UnconfirmedTouch = null;
                    }
                }
            }
            if (confirmed)
            {
                // If the list is already full, the pending touch stays pending.
                if (StateManagedTouchesCount < CameraTouchState.MaxTouchCount)
                {
                    //Back to initial position
                    UnconfirmedTouch.Position = InitialScreenPosition;

                    StateManagedTouches[StateManagedTouchesCount] = UnconfirmedTouch;
                    StateManagedTouchesCount++;

                    SwitchCameraTouchState(StateManagedTouchesCount);
                    UnconfirmedTouch = null;
                }
            }
        }

        // The editor's own touch is advanced on each call, before the camera state.
        if (ManagedTouchForInGameEditor != null && DelegateGroupForInGameEditor != null)
        {
            DelegateGroupForInGameEditor.OngoingHandler();
        }

        // Drives the camera state while touches exist; Update drives it only in the no-touch
        // status.
        CurrentCameraTouchState.Update();
    }

    /// Camera start position on the world map
    private static Vector3 PVP_CAMERA_WORLDMAP_STARTUP_POSITION = new Vector3(3f, 0f, 5f);

    /// <summary>
    /// This function handles camera's state transition caused by touches. State flows like this:
    /// TouchStarted -> UnconfirmedTouch, if no prior touch -> StateManagedTouch[0] -> OneTouchState, if is one-touch.
    /// If other Touches also passed TouchStarted, then TouchCount is more than the first UnconfirmedTouch, then UnconfirmedTouch is also passed to OneTwoTouchesState ->
    /// Then with TouchOngoing, TouchChanged if any and TouchFinished
    /// </summary>
    private void OnTouchFinished(UnifiedTouch touch)
    {
        // Only finished touches are handled. They pass three independent checks: a still-pending
        // touch is a tap, an editor-managed touch is finished, and a state-managed touch is
        // removed.
        if (touch.Phase == UnifiedTouchPhase.Finished)
        {
            // A tap: the touch was never confirmed as a drag. World map: an accepted test raises
            // OnClickForWorldMap, and a rejected or missing test raises the nothing and cloud
            // events. Attack or scout: the tooltip is hidden and the click goes to the first taker
            // among editor-prevent, the select-button controller with the ground point, defence
            // mode, then the editor. Other modes: base first, then editor.
            if (UnconfirmedTouch != null && UnconfirmedTouch.FingerId == touch.FingerId)
            {
                if (IsWorldMap)
                {
                    if (OnTestClickForWorldMap != null && OnTestClickForWorldMap(touch))
                    {
                        if (OnClickForWorldMap != null)
                        {
                            OnClickForWorldMap(touch);
                        }
                    }
                    else
                    {
                        if (OnClickOnNothingForWorldMap != null)
                        {
                            OnClickOnNothingForWorldMap(touch);
                        }

						if (OnClickForWorldCloud != null)
						{
							OnClickForWorldCloud(touch);
						}
                    }
                }
                else
				if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack || LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Scout)
                {
                    bool eventHandled = false;

                    if (GUIManager.Instance.GUICommonController != null )
                    {
                        GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);
                    }
                    else
                    {
                        WICore.InternalError ("In CameraController.OnTouchFinished, if, if, if-else, GUIManager.Instance.GUICommonController is null!");
                    }

                    if(EventShouldEditorPreventOtherModuleProcessClick != null && EventShouldEditorPreventOtherModuleProcessClick())
                    {
                        OnClickForInGameEditor(UnconfirmedTouch);
                        eventHandled = true;
                    }

                    // The select-button controller gets the tap as a ground point on y = 0.
                    bool selectButtonControllerHandledTouch = false;
                    if (!eventHandled && OnClickForSelectButtonController != null)
                    {
                        Vector3 touchPosition = ConvertScreenPointToGroundPointForCamera(touch.Position);
                        selectButtonControllerHandledTouch = OnClickForSelectButtonController(touchPosition);
                    }

                    if (!eventHandled && !selectButtonControllerHandledTouch && OnClickForDefenceMode != null)
                    {
                        eventHandled = OnClickForDefenceMode(UnconfirmedTouch);
                    }

                    if (!eventHandled && !selectButtonControllerHandledTouch && OnClickForInGameEditor != null)
                    {
                        OnClickForInGameEditor(UnconfirmedTouch);
                        eventHandled = true;
                    }
                }
                else
                {
                    bool playerBaseHandledTouch = false;
                    if (OnClickForPlayerBase != null)
                    {
                        playerBaseHandledTouch = OnClickForPlayerBase(UnconfirmedTouch);
                    }

                    if (!playerBaseHandledTouch && OnClickForInGameEditor != null)
                    {
                        OnClickForInGameEditor(UnconfirmedTouch);
                    }

                    UnconfirmedTouch = null;
                }
                UnconfirmedTouch = null;
                // Returns so a tapped touch is not also searched for in the state-managed list.
                return;
            }

            // Editor-managed touch released: the base and defence handlers both receive it
            // whatever they return, then the editor group is finished and the touch released.
            if (ManagedTouchForInGameEditor != null && ManagedTouchForInGameEditor.FingerId == touch.FingerId)
            {
                if (GUIManager.Instance.GUICommonController != null )
                {
                    GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);
                }
                else
                {
                    WICore.InternalError ("In CameraController.OnTouchFinished, if, if, GUIManager.Instance.GUICommonController is null!");
                }

                if (OnClickForPlayerBase != null)
                {
                    OnClickForPlayerBase(ManagedTouchForInGameEditor);
                }

                if (OnClickForDefenceMode != null)
                {
                    OnClickForDefenceMode(ManagedTouchForInGameEditor);
                }

                if (DelegateGroupForInGameEditor != null)
                {
                    DelegateGroupForInGameEditor.FinishedHandler(touch);
                }

                ManagedTouchForInGameEditor = null;
            }

            // Removes the finger from the state-managed list by shifting later entries down one,
            // then steps the state down by one touch. Example: with fingers A and B, when A lifts,
            // B moves to index 0, the count drops to 1 and the state switches from two touches to
            // one.
            for (int i = 0; i < currentCameraTouchState.TouchCount; i++)
            {
                if (StateManagedTouches[i].FingerId == touch.FingerId)
                {
                    for (int j = i + 1; j < currentCameraTouchState.TouchCount; j++)
                    {
                        StateManagedTouches[j - 1] = StateManagedTouches[j];
                    }
                    StateManagedTouchesCount--;

                    SwitchCameraTouchState(StateManagedTouchesCount);
                }
            }
        }
    }

    private LogicalInGameEditor logicalEditor;
    /// Delegates for InGameEditor to call, instead of registing InGameEditor with InputManager.
    public TouchDelegateGroup DelegateGroupForInGameEditor;
    /// This represents that touch's unit is managed by LogicalEditor
    /// This is stored here because update function of CameraController checks presence of it.
    public UnifiedTouch ManagedTouchForInGameEditor;




}
