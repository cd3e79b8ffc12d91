/*
 * Defines the per-finger record that InputManager keeps in its slot array and passes to touch
 * handlers. It also defines the group of started, ongoing and finished callbacks that a layer
 * registers. InputManager rewrites a record's fields in place each update and compares groups by
 * value when adding or removing handlers. So two groups built from equal delegates count as the
 * same registration.
 */
using UnityEngine;

public class UnifiedTouch
{
    public int FingerId;
    /// <summary>
    /// Moves from New to Ongoing to Finished; the slot is emptied right after Finished is
    /// delivered.
    /// </summary>
    public UnifiedTouchPhase Phase;
    public float DeltaTime;
    /// <summary>
    /// Screen pixels as read from Input.mousePosition or Touch.position.
    /// </summary>
    public Vector2 Position;
    /// <summary>
    /// For the mouse, this is the movement since the previous ongoing update, and it is zero when
    /// the touch starts.
    /// </summary>
    public Vector2 DeltaPosition;

    #region Optional implementations

    public override string ToString()
    {
        return string.Format("[UnifiedTouch: FingerID={0}, Phase={1}, Position={2}]",
            FingerId, Phase, Position);
    }

    #endregion
}

/// <summary>
/// Data structure to keep track of touch delegates
/// </summary>
public class TouchDelegateGroup
{
    /// <summary>
    /// The handlers are readonly, so the values that equality and hashing depend on cannot change
    /// after registration.
    /// </summary>
    public readonly InputManagerTouchStartedHandler StartedHandler;
    public readonly InputManagerTouchOngoingHandler OngoingHandler;
    public readonly InputManagerTouchFinishedHandler FinishedHandler;

    public TouchDelegateGroup(
        InputManagerTouchStartedHandler startedHandler,
        InputManagerTouchOngoingHandler ongoingHandler,
        InputManagerTouchFinishedHandler finishedHandler)
    {
        this.StartedHandler = startedHandler;
        this.OngoingHandler = ongoingHandler;
        this.FinishedHandler = finishedHandler;
    }

    #region Optional implementations

    public override string ToString()
    {
        string startedStr = null == this.StartedHandler ? "null" : string.Format("[{0}: {1}]", this.StartedHandler.Target, this.StartedHandler.Method);
        string ongoingStr = null == this.OngoingHandler ? "null" : string.Format("[{0}: {1}]", this.OngoingHandler.Target, this.OngoingHandler.Method);
        string finishedStr = null == this.FinishedHandler ? "null" : string.Format("[{0}: {1}]", this.FinishedHandler.Target, this.FinishedHandler.Method);
        return string.Format("[TouchDelegateGroup: SH={0}, OH={1}, FH={2}]",
            startedStr, ongoingStr, finishedStr);
    }

    public override bool Equals(object obj)
    {
        if (object.ReferenceEquals(obj, null))
        {
            return false;
        }
        TouchDelegateGroup rhs = obj as TouchDelegateGroup;
        if (rhs == (TouchDelegateGroup)null)
        {
            return false;
        }

        // Falls through to the overloaded ==, which compares the three delegates pairwise.
        return this == rhs;
    }

    public override int GetHashCode()
    {
        int hash = 0;
        // Each step folds in one handler's hash, with a null handler counting as 0. Equal groups
        // therefore hash alike, as List and dictionary lookups need.
        hash = (hash + 7) * 13 + (null == this.StartedHandler ? 0 : this.StartedHandler.GetHashCode());
        hash = (hash + 7) * 13 + (null == this.OngoingHandler ? 0 : this.OngoingHandler.GetHashCode());
        hash = (hash + 7) * 13 + (null == this.FinishedHandler ? 0 : this.FinishedHandler.GetHashCode());
        return hash;
    }

    public static bool operator ==(TouchDelegateGroup lhs, TouchDelegateGroup rhs)
    {
        if (object.ReferenceEquals(lhs, null) || object.ReferenceEquals(rhs, null))
        {
            return object.ReferenceEquals(lhs, null) && object.ReferenceEquals(rhs, null);
        }

        return lhs.StartedHandler == rhs.StartedHandler &&
            lhs.OngoingHandler == rhs.OngoingHandler &&
            lhs.FinishedHandler == rhs.FinishedHandler;
    }

    public static bool operator !=(TouchDelegateGroup lhs, TouchDelegateGroup rhs)
    {
        if (object.ReferenceEquals(lhs, null) || object.ReferenceEquals(rhs, null))
        {
            return !object.ReferenceEquals(lhs, null) || !object.ReferenceEquals(rhs, null);
        }

        return lhs.StartedHandler != rhs.StartedHandler ||
            lhs.OngoingHandler != rhs.OngoingHandler ||
            lhs.FinishedHandler != rhs.FinishedHandler;
    }

    #endregion
}
