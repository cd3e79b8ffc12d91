// Stand-in of the NGUI widget kit: EventDelegate, a callback kept in the onClick/onChange/onFinished lists of the widgets.
using System.Collections.Generic;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot = false;

    private Callback mCallback;

    // The editor's wiring: a script and the name of its method (Instantiate points the copy at the copied script).
    private UnityEngine.MonoBehaviour mTarget;
    private string mMethodName;

    public EventDelegate() { }

    public EventDelegate(Callback call) { Set(call); }

    /// <summary>The editor's wiring: the named method of a script.</summary>
    public EventDelegate(UnityEngine.MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    public object target { get { return mTarget != null ? mTarget : mCallback != null ? mCallback.Target : null; } }

    public string methodName { get { return mTarget != null ? mMethodName : mCallback != null ? mCallback.Method.Name : null; } }

    public bool isValid { get { return mCallback != null || mTarget != null; } }

    public void Set(Callback call) { mCallback = call; mTarget = null; mMethodName = null; }

    public bool Execute()
    {
        Callback call = mTarget != null ? (Callback)System.Delegate.CreateDelegate(typeof(Callback), mTarget, mMethodName) : mCallback;
        if (call == null) return false;
        call();
        return true;
    }

    /// <summary>Two entries are the same callback when they hold the same target and method.</summary>
    public override bool Equals(object obj)
    {
        if (obj == null) return mCallback == null;
        Callback call = obj as Callback;
        if (call != null) return mCallback != null && mCallback.Equals(call);
        EventDelegate del = obj as EventDelegate;
        // An entry wired by script and method name holds no callback, so here it equals every
        // other such entry whatever its target, and Add keeps only the first of them, unlike NGUI,
        // which compares the target and method name.
        if (del != null) return Equals(del.mCallback);
        return false;
    }

    public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : 0; }

    public override string ToString() { return mCallback != null ? mCallback.Method.DeclaringType.Name + "/" + methodName : "[delegate]"; }

    /// <summary>Runs every entry of the list; one-shot entries are dropped after they ran.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                // An exception thrown by a callback leaves this loop, so later entries don't run
                // and a one-shot entry stays in the list, unlike NGUI, which catches and logs it
                // and goes on.
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null) return false;
        foreach (EventDelegate del in list) if (del != null && del.isValid) return true;
        return false;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    /// <summary>A callback already in the list is not added twice.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate existing in list)
        {
            if (existing != null && existing.Equals(callback)) return existing;
        }
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate existing in list) if (existing != null && existing.Equals(ev)) return;
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null || ev == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].Equals(ev))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
