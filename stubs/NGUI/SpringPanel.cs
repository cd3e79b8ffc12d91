// Stand-in of the NGUI widget kit: SpringPanel, which moves a panel's content to a target position, then fires onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;

    public float strength = 10f;

    public OnFinished onFinished;

    UIPanel mPanel;
    UIScrollView mDrag;

    void Start()
    {
        mPanel = GetComponent<UIPanel>();
        mDrag = GetComponent<UIScrollView>();
    }

    void Update() { AdvanceTowardsPosition(); }

    /// <summary>Steps towards the target; reaches it when closer than 0.01 or when strength asks for the whole way.</summary>
    protected void AdvanceTowardsPosition()
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        if (mDrag == null) mDrag = GetComponent<UIScrollView>();
        float delta = Time.deltaTime;
        Vector3 before = transform.localPosition;
        float t = Mathf.Clamp01(strength * delta);
        Vector3 after = Vector3.Lerp(before, target, t <= 0f ? 1f : t);
        bool trigger = (after - target).sqrMagnitude < 0.0001f;
        if (trigger) after = target;
        Vector3 offset = after - before;
        if (mDrag != null) mDrag.MoveRelative(offset);
        else transform.localPosition = after;
        if (trigger)
        {
            enabled = false;
            if (onFinished != null)
            {
                current = this;
                onFinished();
                current = null;
            }
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
