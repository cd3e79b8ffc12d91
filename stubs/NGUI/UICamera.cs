// Stand-in of the NGUI widget kit: UICamera, the event sender of the UI. Tap(go) plays a touch on an object the way NGUI
// does: it sets currentTouch and lastHit, sends OnPress(true), OnPress(false) and OnClick (a UIButton runs its onClick
// delegates on OnClick).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public Camera pressedCam;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float clickTime = 0f;
        public bool touchBegan = true;
        public bool pressStarted = false;
        public bool dragStarted = false;
    }

    public static List<UICamera> list = new List<UICamera>();

    public static Camera currentCamera;

    public static int currentTouchID = -100;

    public static MouseOrTouch currentTouch;

    public static RaycastHit lastHit;

    Camera mCam;

    public Camera cachedCamera
    {
        get
        {
            if (mCam == null) mCam = GetComponent<Camera>();
            return mCam;
        }
    }

    /// <summary>The camera of the first UICamera, else the main camera.</summary>
    public static Camera mainCamera
    {
        get
        {
            UICamera mouse = list.Count > 0 ? list[0] : null;
            if (mouse != null && mouse.cachedCamera != null) return mouse.cachedCamera;
            return Camera.main;
        }
    }

    void Awake() { if (!list.Contains(this)) list.Add(this); }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }

    void OnDisable() { list.Remove(this); }

    void OnDestroy() { list.Remove(this); }

    /// <summary>Sends funcName with obj to the scripts of go.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Taps go with a touch at screenPosition: the touch goes down on it and comes up on it. An
    /// inactive object, or one whose collider is off or whose button is disabled (isEnabled false),
    /// takes no touch; then false is returned and nothing is sent.
    /// </summary>
    public static bool Tap(GameObject go, Vector2 screenPosition)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled) return false;
        foreach (UIButtonColor button in go.GetComponents<UIButtonColor>())
        {
            if (button.enabled && !button.isEnabled) return false;
        }

        MouseOrTouch touch = new MouseOrTouch();
        touch.pos = screenPosition;
        touch.lastPos = screenPosition;
        touch.current = go;
        touch.last = go;
        touch.pressed = go;
        touch.pressStarted = true;
        touch.clickTime = RealTime.time;
        touch.pressedCam = mainCamera;

        currentTouch = touch;
        currentTouchID = -1;
        currentCamera = touch.pressedCam;
        lastHit = new RaycastHit();
        lastHit.point = go.transform.position;
        lastHit.collider = col;

        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);

        currentTouch = null;
        currentTouchID = -100;
        return true;
    }

    /// <summary>Taps go at the screen point of its position.</summary>
    public static bool Tap(GameObject go)
    {
        if (go == null) return false;
        Camera cam = mainCamera;
        Vector3 screen = cam != null ? cam.WorldToScreenPoint(go.transform.position) : Vector3.zero;
        return Tap(go, new Vector2(screen.x, screen.y));
    }
}
