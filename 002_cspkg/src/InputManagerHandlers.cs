/// <summary>
/// The handlers that InputManager calls for a touch delegate group: Started answers whether the
/// group takes the touch, Ongoing runs each frame while it is held, Finished on its release.
/// </summary>
public delegate bool InputManagerTouchStartedHandler(UnifiedTouch touch);
public delegate void InputManagerTouchOngoingHandler();
public delegate void InputManagerTouchFinishedHandler(UnifiedTouch touch);

/// <summary>
/// Called with the mouse wheel's scroll amount of the frame.
/// </summary>
public delegate void InputManagerWheelHandler(float scroll);
